// Prefabs: the menus' item of the hub's warehouse (Torvania/prefabs/itemInventory): its icon Image and Button
// (UIUpgradeManager adds its ItemInventory), child 0 the level badge and child 1 the border of the item picked.
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	static void Menus()
	{
		Resources.RegisterPrefab("Torvania/prefabs/itemInventory", root =>
		{
			root.AddComponent<Image>();
			root.AddComponent<Button>();
			Build.Make("Level", root.transform).AddComponent<Image>();
			Build.Make("Picked", root.transform).AddComponent<Image>().enabled = false;
		});
	}
}
