// The prefabs, registered by their Resources path, each with the components that its scripts use.
using UnityEngine;

public static partial class Prefabs
{
	public static void Register()
	{
		Menus();
		Heroes();
		Gameplay();
		Enemies();
	}
}
