// The ChooseChallenge scene: no script of its own; its title and a way back to the hub.
using UnityEngine;

public static partial class Scenes
{
	public static void ChooseChallenge()
	{
		Transform canvas = Build.Make("Canvas").transform;
		Build.Label("Title", canvas, "CHALLENGE");
		Build.Button("Back", canvas, () => Manager.Instance.LoadingScene("Upgrade"), "BACK");
	}
}
