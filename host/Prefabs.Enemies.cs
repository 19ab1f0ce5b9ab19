// Prefabs: Enemies.
using UnityEngine;

public static partial class Prefabs
{
	static void Enemies()
	{
	}
}
