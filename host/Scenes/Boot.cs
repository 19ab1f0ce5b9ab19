// The boot scene: the game's data (InitGameData), Manager with its popup, SoundManager, the intro title and TapToPlay.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Manager's popup is made first and handed to Manager.popup below, so the Manager component
	/// never exists without a popup; its Title, Message and Close children come in that order.
	/// </summary>
	public static void Boot()
	{
		Build.Make("GameData").AddComponent<InitGameData>();
		GameObject manager = Build.Make("Manager");
		GameObject popup = Build.Make("PopUp", manager.transform, false);
		Build.Label("Title", popup.transform);
		Build.Label("Message", popup.transform);
		Build.Button("Close", popup.transform, null, "OK");
		manager.AddComponent<Manager>().popup = popup;
		Build.Make("SoundManager").AddComponent<SoundManager>();

		Transform canvas = Build.Make("Canvas").transform;
		Intro intro = Build.Make("Intro", canvas).AddComponent<Intro>();
		intro.content = "DARK RISING";
		intro.displayText = intro.gameObject.AddComponent<Text>();
		// The click reads Manager.Instance only when pressed, after the Manager added above
		// exists; the same button object also carries TapToPlay.
		GameObject tap = Build.Button("TapToPlay", canvas, () => Manager.Instance.LoadingScene("ChooseHero"), "Tap to play").gameObject;
		tap.AddComponent<TapToPlay>();
	}
}
