// The survival scene (Manager.PlaySurvival from the hub's survival panel): the level (see Level in Gameplay.cs) with
// SurvivalManager, the support hero that SurvivalManager.HeroSupport calls in, the star and pause panels, and
// ResultSurvival with its stage-clear cards (the reward chosen in the hub) and game-over panel.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Survival()
	{
		SurvivalManager sm = Level<SurvivalManager>(out Transform canvas);
		string sup = Data.missionSelected.herosupportid ?? (Data.heroidSelected == "jord" ? "ruin" : "jord");
		sm.heroSup = Object.Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/HeroSup/" + sup));
		sm.heroSup.name = "HeroSup";
		sm.heroSup.SetActive(false);
		Build.Button("Support", sm.uiControll.transform, sm.HeroSupport, "Support");

		sm.starPanel = StarAndPause(canvas, sm.BtnStar, sm.PauseGame);
		sm.pausepanel = PausePanel(canvas, sm.ResumeGame, sm.Restartgame, sm.Home);

		// ResultSurvival: stage clear (0 title, 1 the cards, 2 the buttons, 3 the pick effect) and game over.
		ResultSurvival rs = Build.Make("Result", canvas).AddComponent<ResultSurvival>();
		GameObject clear = Build.Make("StageClear", rs.transform, false);
		SkeletonGraphic title = Build.Make("Title", clear.transform, false).AddComponent<SkeletonGraphic>();
		title.AnimationState.SetAnimation(0, "1", false);
		Transform cards = Build.Make("Cards", clear.transform).transform;
		Build.Label("Text", cards, "Pick a card");
		rs.card1 = Resources.Load<Sprite>("Syvaza/Gameplay/card1");
		rs.card2 = Resources.Load<Sprite>("Syvaza/Gameplay/card2");
		rs.card3 = Resources.Load<Sprite>("Syvaza/Gameplay/card3");
		rs.frontCard = Resources.Load<Sprite>("Syvaza/Gameplay/frontCard");
		rs.listCard = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			int n = i + 1;
			GameObject card = Build.Button(n.ToString(), cards, () => rs.PickCard2(n)).gameObject;
			card.GetComponent<Image>().sprite = rs.card1;
			Image reward = Build.Make("Reward", card.transform, false).AddComponent<Image>();
			reward.enabled = false;
			Build.Label("Value", reward.transform);
			Build.Make("Glow", card.transform).AddComponent<Image>().color = Color.clear;
			rs.listCard[i] = card;
		}
		Transform buttons = Build.Make("Buttons", clear.transform, false).transform;
		Build.Button("Home", buttons, sm.Home, "Home");
		Build.Button("Restart", buttons, sm.Restartgame, "Restart");
		Build.Button("Next", buttons, sm.Next, "Next");
		rs.effect = Build.Make("Effect", clear.transform, false);
		rs.effect.AddComponent<Image>();
		rs.panelStageClear = sm.StageClearPopup = clear;
		rs.panelGameOver = Build.Label("GameOver", rs.transform, "GAME OVER").gameObject;
		rs.panelGameOver.SetActive(false);
		Build.Button("Restart", rs.panelGameOver.transform, sm.Restartgame, "Restart");
		Build.Button("Home", rs.panelGameOver.transform, sm.Home, "Home");
		foreach (string hero in new[] { "Jord", "Ruin", "Blaze" }) // the weapons and armors of the hero's catalogue
		{
			Build.Field(rs, "weaponDrop" + hero, Data.weapons.FindAll(x => x.hero == hero.ToLower()).ConvertAll(x => new itemdrop { id = x.itemid, type = "weapon" }));
			Build.Field(rs, "armorDrop" + hero, Data.armors.FindAll(x => x.hero == hero.ToLower()).ConvertAll(x => new itemdrop { id = x.itemid, type = "armor" }));
		}

		sm.resultSurvival = rs;
	}
}
