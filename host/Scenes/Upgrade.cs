// The Upgrade scene (the hub) of UIUpgradeManager ("Panel", found by ItemInventory): the top bar (gold, diamond,
// energy with its TimedChest, back), the menu, the hero on display, and the upgrade, shop, survival, setting and
// yes/no panels, laid out at the child indexes that the scripts look up.
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static partial class Scenes
{
	/// <summary>
	/// Every child below is made in a fixed order, because the scripts find parts by child index
	/// rather than by name.
	/// </summary>
	public static void Upgrade()
	{
		Transform panel = Build.Make("Panel").transform;
		panel.gameObject.AddComponent<DateTimeUtils>();
		// DateTimeUtils and UIUpgradeManager share the root object, with DateTimeUtils added
		// first.
		UIUpgradeManager ui = panel.gameObject.AddComponent<UIUpgradeManager>();

		Transform top = Build.Make("Top", panel).transform;
		// Each entry gets Plus, Icon and Value as children 0, 1 and 2, in the order Gold, Diamond,
		// Energy.
		foreach (string s in new[] { "Gold", "Diamond", "Energy" })
		{
			Transform t = Build.Make(s, top).transform;
			Build.Effect("Plus", t, "+");
			Build.Make("Icon", t);
			Build.Label("Value", t);
		}
		// top.GetChild(2) is Energy, the third entry the loop made; the timer becomes its child 3,
		// needs its own Text, and gets ui through its uiUpgrade field.
		TimedChest chest = Build.Make("Timer", top.GetChild(2)).AddComponent<TimedChest>();
		chest.gameObject.AddComponent<Text>();
		Build.Field(chest, "uiUpgrade", ui);
		// Back is made after the three entries, so it is Top's child 3.
		Build.Effect("Back", top, "HEROES");

		Transform menu = Build.Make("Menu", panel).transform;
		// Campaign, Challenge, Setting and Heroes are only wired to handlers; the Upgrade, Shop
		// and Survival transforms are also kept on ui.
		Build.Button("Campaign", menu, ui.Campaign_Button, "CAMPAIGN");
		Build.Button("Challenge", menu, ui.Challenge_Button, "CHALLENGE");
		ui.buttonUpgrade = Build.Button("Upgrade", menu, ui.ButtonUpgradeEvent, "UPGRADE").transform;
		ui.buttonShop = Build.Button("Shop", menu, ui.ButtonShopEvent, "SHOP").transform;
		ui.buttonSurvival = Build.Button("Survival", menu, ui.ButtonSurvivalEvent, "SURVIVAL").transform;
		Build.Button("Setting", menu, ui.Setting_Open, "SETTING");
		Build.Button("Heroes", menu, ui.Button_BackChooseHero, "HEROES");
		ui.panelMenu = menu;

		var tabs = new List<Toggle>();
		Transform tabBar = Build.Make("Tabs", panel).transform;
		// The array holds name and label pairs, read two at a time: i = 0 gives ToggleUpgrade with
		// "UPGRADE", i = 2 ToggleSurvivalMode, i = 4 ToggleShop; all three call ToggleEvent and
		// share tabs.
		string[] panels = { "ToggleUpgrade", "UPGRADE", "ToggleSurvivalMode", "SURVIVAL", "ToggleShop", "SHOP" };
		for (int i = 0; i < panels.Length; i += 2) Build.Toggle(panels[i], tabBar, ui.ToggleEvent, tabs, panels[i + 1]);

		// HeroDisplay is filled with the hero figures only at the final Fields call, through
		// Build.Heroes.
		GameObject display = Build.Make("HeroDisplay", panel);
		ui.PanelUpgrade = UpgradePanel(panel, ui);
		ui.panelShop = ShopPanel(panel, ui);
		// SurvivalPanel also returns its five map toggles through maps, later handed over as
		// listMapChallenge.
		ui.panelSurvival = SurvivalPanel(panel, ui, out GameObject[] maps);
		// Setting is built hidden; its Box holds Sound, Music, Credit, Close and Fanpage in that
		// order, Sound and Music with no label text.
		ui.panelSetting = Build.Make("Setting", panel, false).transform;
		Transform box = Build.Make("Box", ui.panelSetting).transform;
		Build.Button("Sound", box, ui.Setting_SoundButton);
		Build.Button("Music", box, ui.Setting_MusicButton);
		Build.Effect("Credit", box, "CREDITS");
		Build.Button("Close", box, ui.Setting_Close, "CLOSE");
		Build.Button("Fanpage", box, ui.FanpageFB, "FANPAGE");
		// The Credits button is a hidden sibling of Box with no action.
		Build.Button("Credits", ui.panelSetting, null, "DARK RISING").gameObject.SetActive(false);
		// The YesNo dialog starts with an empty message and null actions for Yes and No.
		ui.panelYesNo = Build.Dialog("YesNo", panel, "SHOP", "", "Yes", "No", null, null).transform;
		GameObject ads = Build.Label("AnyRemoveAds", panel, "Any purchase removes the ads").gameObject;
		ads.SetActive(false);

		// The string names must match UIUpgradeManager's field names; the sound and music on and
		// off sprites are passed here as well.
		Build.Fields(ui, "Top", top, "heroDisplay", display, "listHero", Build.Heroes(display.transform), "listMapChallenge", maps,
			"anyRemoveAds", ads,
			"soundON", Resources.Load<Sprite>("Torvania/sprites/soundOn"), "soundOFF", Resources.Load<Sprite>("Torvania/sprites/soundOff"),
			"musicON", Resources.Load<Sprite>("Torvania/sprites/musicOn"), "musicOFF", Resources.Load<Sprite>("Torvania/sprites/musicOff"));
	}

	// PanelUpgrade: 0 the hero (equipped slots, stats), 1 the item picked, 2 the warehouse by tab.
	static Transform UpgradePanel(Transform panel, UIUpgradeManager ui)
	{
		// Upgrade is built hidden; after Hero, Detail and Inventory (children 0 to 2), Back
		// follows as child 3.
		Transform up = Build.Make("Upgrade", panel, false).transform;
		Transform hero = Build.Make("Hero", up).transform;
		Transform slots = Build.Make("Slots", hero).transform;
		// Six slots, Slot0 to Slot5, each with a Border (child 0, disabled at start) and a Level
		// image (child 1).
		for (int i = 0; i < 6; i++)
		{
			Button slot = Build.Button("Slot" + i, slots);
			Build.Make("Border", slot.transform).AddComponent<Image>().enabled = false;
			Build.Make("Level", slot.transform).AddComponent<Image>();
		}
		// After Slots, the Atk, Def, Hp and Level labels are Hero's children 1 to 4, then six pads
		// before Exp, Type and Speed.
		foreach (string s in new[] { "Atk", "Def", "Hp", "Level" }) Build.Label(s, hero);
		Build.Pad(hero, 6);
		// Exp holds Fill, then two pads, then the Value label.
		Transform exp = Build.Make("Exp", hero).transform;
		Build.Make("Fill", exp).AddComponent<Image>();
		Build.Pad(exp, 2);
		Build.Label("Value", exp);
		Build.Make("Type", hero).AddComponent<Image>();
		Build.Label("Speed", hero);

		Transform detail = Build.Make("Detail", up).transform;
		Transform item = Build.Make("Item", detail).transform;
		Build.Make("Icon", Build.Make("Frame", item).transform).AddComponent<Image>();
		Build.Label("Text", Build.Make("Name", item).transform);
		Build.Label("Stat", item);
		Build.Make("StatIcon", item).AddComponent<Image>();
		Build.Label("Text", Build.Make("Level", item).transform);
		Build.Effect("Equip", detail);
		// Upgrade gets a Button added here, unlike Equip, and carries its Cost label as a child.
		GameObject upgrade = Build.Effect("Upgrade", detail);
		upgrade.AddComponent<Button>();
		Build.Label("Cost", upgrade.transform);
		Build.Make("Gold", detail).AddComponent<Image>();
		Build.Label("Only", detail).gameObject.SetActive(false);

		Transform inventory = Build.Make("Inventory", up).transform;
		Build.Make("Content", Build.Make("Viewport", Build.Make("Scroll", inventory).transform).transform);
		Transform tabs = Build.Make("Tabs", inventory).transform;
		var group = new List<Toggle>();
		foreach (string s in new[] { "ToggleWeapon", "ToggleArmor", "ToggleAccesories" })
		{
			Toggle t = Build.Toggle(s, tabs, ui.ToggleInventory, group);
			Build.Pad(t.transform, 1);
			// Substring(6) drops the six letters of "Toggle": "ToggleWeapon" gives "WEAPON",
			// "ToggleAccesories" gives "ACCESORIES"; the label follows one pad.
			Build.Label("Label", t.transform, s.Substring(6).ToUpper());
		}
		Build.Button("Back", up, ui.Button_BackUpgrade, "BACK");
		return up;
	}

	// panelShop: 0 the packs (gold, diamond, energy pages), 1 paper, 2 the bar with the page tabs; back, ad bonus.
	static Transform ShopPanel(Transform panel, UIUpgradeManager ui)
	{
		Transform shop = Build.Make("Shop", panel, false).transform;
		Transform packs = Build.Make("Packs", shop).transform;
		// Both Packs and, below, Bar start with their images' fillAmount at 0.
		packs.gameObject.AddComponent<Image>().fillAmount = 0;
		Transform gold = Build.Make("Gold", packs).transform, diamond = Build.Make("Diamond", packs).transform, energy = Build.Make("Energy", packs).transform;
		// golds and energies are read at the same index, four packs per page.
		int[] golds = { 50, 100, 200, 500 }, energies = { 20, 100, 500, 1500 };
		for (int i = 0; i < 4; i++)
		{
			// Copies made inside the loop give each lambda its own values; capturing i would give
			// 4 to every click. For i = 2: Pack200 calls BuyGold(200), diamond_pack3, Pack500
			// calls BuyEnergy(500).
			int g = golds[i], e = energies[i];
			string product = "diamond_pack" + (i + 1);
			// All twelve pack buttons start hidden.
			Build.Button("Pack" + g, gold, () => ui.BuyGold(g), g.ToString()).gameObject.SetActive(false);
			Build.Button(product, diamond, () => ui.SetEventButtonBuyDiamond(product), "BUY").gameObject.SetActive(false);
			Build.Button("Pack" + e, energy, () => ui.BuyEnergy(e), e.ToString()).gameObject.SetActive(false);
		}
		Build.Make("Paper", shop);
		Transform bar = Build.Make("Bar", shop).transform;
		bar.gameObject.AddComponent<Image>().fillAmount = 0;
		Transform tabs = Build.Make("Tabs", bar).transform;
		var group = new List<Toggle>();
		// Pairs read as in the hub's tabs, with the name "ToggleDiamon" as it stands.
		string[] pages = { "ToggleGold", "GOLD", "ToggleDiamon", "DIAMOND", "ToggleEnergy", "ENERGY" };
		for (int i = 0; i < pages.Length; i += 2) Build.Toggle(pages[i], tabs, ui.ToggleShop, group, pages[i + 1]);
		Build.Button("Back", shop, ui.Button_BackShop, "BACK");
		Build.Button("Bonus", shop, ui.BonusGold, "FREE GOLD");
		return shop;
	}

	// panelSurvival: 0 the rewards, 1 the item supports, 2 the maps (locked until reached in the campaign), 3 play.
	static Transform SurvivalPanel(Transform panel, UIUpgradeManager ui, out GameObject[] maps)
	{
		Transform survival = Build.Make("Survival", panel, false).transform;
		Transform reward = Build.Make("Reward", survival).transform;
		var rewards = new List<Toggle>();
		// The three reward toggles share rewards and call ToggleReward.
		foreach (string s in new[] { "Gold", "Weapon", "Armor" }) Build.Toggle(s, reward, ui.ToggleReward, rewards, s.ToUpper());
		Transform items = Build.Make("Items", Build.Make("Buff", survival).transform).transform;
		for (int i = 0; i < 4; i++)
		{
			// The item toggles pass null instead of a group list; each holds Cost, two pads, then
			// a hidden "+" Picked label.
			Toggle t = Build.Toggle("Item" + i, items, ui.ToggleItemSupport, null);
			Build.Label("Cost", t.transform);
			Build.Pad(t.transform, 2);
			Build.Label("Picked", t.transform, "+").gameObject.SetActive(false);
		}
		Transform level = Build.Make("Maps", survival).transform;
		maps = new GameObject[5];
		var group = new List<Toggle>();
		// Maps are named "1" to "5" with labels "MAP 1" to "MAP 5"; each is Covered by a Lock
		// button that calls LockMapChallenge.
		for (int i = 0; i < 5; i++)
		{
			Toggle t = Build.Toggle((i + 1).ToString(), level, ui.ToggleMap, group, "MAP " + (i + 1));
			t.gameObject.AddComponent<Covered>().by = Build.Button("Lock", t.transform, ui.LockMapChallenge, "LOCKED").gameObject;
			maps[i] = t.gameObject;
		}
		// Play starts hidden, with Back after it.
		Build.Button("Play", survival, ui.PlaySurvival, "PLAY").gameObject.SetActive(false);
		Build.Button("Back", survival, ui.Button_BackChallenge, "BACK");
		return survival;
	}
}
