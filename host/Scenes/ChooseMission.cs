// The ChooseMission scene: UIChooseMissionManager with its top bar, map name and arrows, the difficulty and support hero
// buttons, ten SelectLevel buttons (label, lock, stars) and the info panel of the mission picked, with Play.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void ChooseMission()
	{
		Transform canvas = Build.Make("Canvas").transform;
		// The manager's fields are set at the end with Build.Field, by names that must match its
		// fields, after all their objects exist.
		UIChooseMissionManager manager = canvas.gameObject.AddComponent<UIChooseMissionManager>();

		Transform top = Build.Make("Top", canvas).transform;
		Build.Label("Gold", top);
		Build.Label("Diamond", top);
		Build.Label("Energy", top);
		// Back is parented to the canvas, not to Top, so Top holds only the Gold, Diamond and
		// Energy labels.
		Build.Button("Back", canvas, manager.ButtonBack, "Back");

		Transform map = Build.Make("Map", canvas).transform;
		Text mapName = Build.Label("Name", map);
		Build.Button("Prev", map, manager.ButtonPrevMap, "<");
		Build.Button("Next", map, manager.ButtonNextMap, ">");

		Transform difficult = Build.Make("Difficult", canvas).transform;
		Text difficultText = Build.Label("Current", difficult);
		// Each foreach iteration has its own d, so every lambda keeps its own value: the "hard"
		// button calls ButtonDifficult("hard").
		foreach (string d in new[] { "normal", "hard", "legend" })
			Build.Button(d, difficult, () => manager.ButtonDifficult(d), d);

		Transform support = Build.Make("Support", canvas).transform;
		Text supportText = Build.Label("Current", support);
		// Likewise id is fresh per iteration, so each support button passes its own hero id to
		// ButtonSupport.
		foreach (string id in Build.HeroIds)
			Build.Button(id, support, () => manager.ButtonSupport(id), id);

		Transform levels = Build.Make("Levels", canvas).transform;
		// Exactly ten entries, named Level1 to Level10 from i + 1; each button gets no click
		// action here and holds Text, Lock and Stars in that order before SelectLevel is added.
		SelectLevel[] listLevel = new SelectLevel[10];
		for (int i = 0; i < listLevel.Length; i++)
		{
			GameObject level = Build.Button("Level" + (i + 1), levels).gameObject;
			Build.Label("Text", level.transform);
			Build.Label("Lock", level.transform, "locked");
			Build.Label("Stars", level.transform);
			listLevel[i] = level.AddComponent<SelectLevel>();
		}

		// Info is built hidden and becomes panelInfo; Play inside it calls ButtonPlay.
		Transform info = Build.Make("Info", canvas, false).transform;
		Build.Label("Name", info);
		Build.Label("Des", info);
		Build.Label("Reward", info);
		Build.Button("Play", info, manager.ButtonPlay, "Play");

		Build.Field(manager, "Top", top);
		Build.Field(manager, "mapName", mapName);
		Build.Field(manager, "listLevel", listLevel);
		Build.Field(manager, "panelInfo", info);
		Build.Field(manager, "difficultText", difficultText);
		Build.Field(manager, "supportText", supportText);
	}
}
