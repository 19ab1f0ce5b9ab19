// Prefabs: Heroes.
using UnityEngine;

public static partial class Prefabs
{
	static void Heroes()
	{
	}
}
