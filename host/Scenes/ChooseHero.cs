// The ChooseHero scene: the four hero toggles (Left), the hero's level, exp and stats (Right/Info), the heroes' Spine
// figures, the Next/buy button and the confirm, buy and quit panels of UIChooseHeroManager.
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static partial class Scenes
{
	public static void ChooseHero()
	{
		Transform canvas = Build.Make("Canvas").transform;
		// UIChooseHeroManager sits on the canvas itself; its fields are filled only at the end by
		// name, once every object they point to is built.
		UIChooseHeroManager ui = canvas.gameObject.AddComponent<UIChooseHeroManager>();
		Transform left = Build.Make("Left", canvas).transform;
		var heroes = new List<Toggle>();
		// One toggle per entry of Build.HeroIds, each calling ToggleSelectHero and collected in
		// heroes, labelled with the id in upper case ("jord" gives "JORD").
		foreach (string id in Build.HeroIds) Build.Toggle(id, left, ui.ToggleSelectHero, heroes, id.ToUpper());

		Transform right = Build.Make("Right", canvas).transform;
		// The Pad calls push the next children to later child indexes: Info follows one pad in
		// Right, Level follows one pad in Info, and Speed comes after eight more, past Exp, Def,
		// Hp and Atk.
		Build.Pad(right, 1);
		Transform info = Build.Make("Info", right).transform;
		Build.Pad(info, 1);
		Build.Label("Level", info);
		Build.Values(info, "Exp", "Def", "Hp", "Atk");
		Build.Pad(info, 8);
		Build.Values(info, "Speed");

		// ButtonNext starts with the next sprite; both nextSprite and buySprite go to the manager,
		// and the hidden Buy child holds the Price label.
		Transform next = Build.Effect("ButtonNext", canvas).transform;
		Sprite nextSprite = Resources.Load<Sprite>("Torvania/sprites/next");
		next.GetComponent<Image>().sprite = nextSprite;
		Build.Label("Price", Build.Make("Buy", next, false).transform);

		// Only panelQuitGame gets actions here (QuitNo, QuitYes); the buy and choose dialogs are
		// built with null actions.
		Build.Fields(ui, "Left", left, "Right", right, "ButtonNext", next, "nextSprite", nextSprite,
			"buySprite", Resources.Load<Sprite>("Torvania/sprites/buy"),
			"buttonNoAds", Build.Effect("ButtonNoAds", canvas, null, false).transform,
			"heroType", Build.Make("HeroType", canvas).AddComponent<Image>(),
			"listHero", Build.Heroes(Build.Make("Heroes", canvas).transform),
			"panelBuyHero", Build.Dialog("PanelBuyHero", canvas, "BUY HERO", "Unlock this hero for 1000000 golds?", "Close", "Buy", null, null),
			"panelChooseHero", Build.Dialog("PanelChooseHero", canvas, "CHOOSE HERO", "Play with this hero? The other heroes stay locked.", "No", "Yes", null, null),
			"panelQuitGame", Build.Dialog("PanelQuitGame", canvas, "QUIT", "Do you want to quit the game?", "No", "Yes", ui.QuitNo, ui.QuitYes));
	}
}
