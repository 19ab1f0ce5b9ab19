// Prefabs: Gameplay.
using UnityEngine;

public static partial class Prefabs
{
	static void Gameplay()
	{
	}
}
