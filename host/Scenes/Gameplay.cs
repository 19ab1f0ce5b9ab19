// The Gameplay scene.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Gameplay()
	{
	}
}
