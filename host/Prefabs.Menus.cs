// Prefabs: Menus.
using UnityEngine;

public static partial class Prefabs
{
	static void Menus()
	{
	}
}
