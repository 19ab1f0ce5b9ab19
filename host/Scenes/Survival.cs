// The survival scene (Manager.PlaySurvival from the hub's survival panel): the level (camera, ground, background, pool,
// hud and controls, see Level below) with the support hero that SurvivalManager.HeroSupport calls in, the star and
// pause panels, SurvivalManager, and ResultSurvival with its stage-clear cards (the reward chosen in the hub) and
// game-over panel.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Survival()
	{
		SurvivalManager sm = Build.Make("SurvivalManager").AddComponent<SurvivalManager>();
		Level level = LevelParts(sm.HeroSupport);
		Transform canvas = level.canvas;

		string sup = Data.missionSelected.herosupportid ?? (Data.heroidSelected == "jord" ? "ruin" : "jord");
		sm.heroSup = Object.Instantiate(Resources.Load<GameObject>("Syvaza/Gameplay/HeroSup/" + sup));
		sm.heroSup.name = "HeroSup";
		sm.heroSup.SetActive(false);

		Button star = Build.Button("StarPanel", canvas, sm.BtnStar);
		sm.starPanel = star.gameObject.AddComponent<RectTransform>();
		sm.starPanel.anchoredPosition = new Vector2(-50, 0);
		Build.Label("Mission", star.transform, Manager.Instance.currentMission.des);
		Build.Button("Pause", canvas, sm.PauseGame, "Pause");
		GameObject pause = Build.Make("PausePanel", canvas, false);
		Transform board = Build.Make("Board", pause.transform).transform;
		board.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 600);
		Build.Label("Title", board, "PAUSE");
		Build.Button("Resume", board, sm.ResumeGame, "Resume");
		Build.Button("Restart", board, sm.Restartgame, "Restart");
		Build.Button("Home", board, sm.Home, "Home");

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
		sm.pausepanel = pause;
		sm.uiControll = level.ui;
		sm.noAction = level.noAction;
		sm.sinhQuai = level.sinhQuai;
		sm.listBG = level.listBG;
		sm.shadow = level.shadow;
		sm.infoBoss = level.infoBoss;
		sm.infoPlayer = level.infoPlayer;
		sm.listUiHero = level.listUiHero;
		Build.Fields(sm, "thongBaoBoss", level.thongBaoBoss, "bloodEffect", level.blood, "comboHitText", level.combo);
	}

	// The level's objects that SurvivalManager and TutorialManager look up, laid out as in the gameplay scene.
	public class Level
	{
		public Transform canvas;
		public SpriteRenderer[] listBG;
		public GameObject[] sinhQuai;
		public GameObject infoPlayer, infoBoss, thongBaoBoss, noAction, combo, ui;
		public Image shadow, blood;
		public Image[] listUiHero;
	}

	// The camera, ground, background and portals, PoolingSystem with its containers, and the canvas: InfoPlayer (found
	// by MainController), InfoBoss, the shadow, the banners and the controls (the support button calls `support`).
	static Level LevelParts(UnityAction support)
	{
		var l = new Level();
		GameObject camera = Build.Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow>();
		GameObject ground = Build.Make("Ground");
		ground.layer = LayerMask.NameToLayer("ground");
		ground.transform.position = new Vector3(0, -1.5f, 0);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(60, 1);
		Transform bg = Build.Make("Background").transform;
		l.listBG = new SpriteRenderer[3];
		for (int i = 0; i < l.listBG.Length; i++) l.listBG[i] = Build.Make(i.ToString(), bg).AddComponent<SpriteRenderer>();
		l.sinhQuai = new[] { Build.Make("SinhQuai1", bg, false), Build.Make("SinhQuai2", bg, false) };

		Transform pool = Build.Make("PoolingSystem").transform;
		pool.gameObject.AddComponent<PoolingSystem>();
		var containers = new List<string>(Prefabs.effects);
		containers.AddRange(projectiles);
		containers.Add("beeson");
		foreach (Map map in Manager.Instance.maps)
			foreach (Mission mission in map.survival != null ? new List<Mission>(map.listMission) { map.survival } : map.listMission)
				foreach (Wave wave in mission.listWave)
					containers.AddRange(wave.listEnemy.FindAll(e => !containers.Contains(e)));
		foreach (string name in containers) if (pool.Find(name) == null) Build.Make(name, pool);

		l.canvas = Build.Make("Canvas").transform;
		l.infoPlayer = Build.Make("InfoPlayer", l.canvas);
		Build.Make("Icon", l.infoPlayer.transform).AddComponent<Image>();
		Build.Make("Hp", l.infoPlayer.transform).AddComponent<Image>();
		Build.Label("Name", l.infoPlayer.transform);
		Build.Make("Frame", l.infoPlayer.transform);
		Transform supports = Build.Make("Items", l.infoPlayer.transform).transform;
		for (int i = 0; i < 4; i++) Build.Make("Item" + i, supports).AddComponent<Image>().enabled = false;
		l.infoBoss = Build.Make("InfoBoss", l.canvas);
		l.infoBoss.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 75);
		Build.Make("Icon", l.infoBoss.transform).AddComponent<Image>();
		Build.Make("Hp", l.infoBoss.transform).AddComponent<Image>();
		l.shadow = Build.Make("Shadow", l.canvas).AddComponent<Image>();
		l.shadow.color = Color.black;
		l.thongBaoBoss = Build.Label("ThongBaoBoss", l.canvas, "WARNING! BOSS").gameObject;
		l.thongBaoBoss.SetActive(false);
		l.noAction = Build.Make("NoAction", l.canvas, false);
		l.combo = Build.Label("Combo", l.canvas).gameObject;
		l.combo.SetActive(false);
		l.blood = Build.Make("Blood", l.canvas, false).AddComponent<Image>();

		// The controls (skill buttons: child 0 cooldown, 1 seconds), shown when the hero has walked in.
		l.ui = Build.Make("UIControll", l.canvas, false);
		Build.Make("Left", l.ui.transform).AddComponent<Joystick>();
		Build.Make("Right", l.ui.transform).AddComponent<Joystick>();
		Build.Button("Attack", l.ui.transform, () => MainController.Instance.combo(), "Attack");
		Build.Make("Jump", l.ui.transform).AddComponent<JumpBtn>();
		l.listUiHero = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject skill = Build.Make("skill" + (i + 1), l.ui.transform);
			l.listUiHero[i] = skill.AddComponent<Image>();
			Build.Make("Cooldown", skill.transform, false).AddComponent<Image>();
			Build.Label("Time", skill.transform).gameObject.SetActive(false);
		}
		l.listUiHero[0].gameObject.AddComponent<SkillFirstBtn>().time = 5;
		l.listUiHero[1].gameObject.AddComponent<SkillSecondBtn>().time = 8;
		l.listUiHero[2].gameObject.AddComponent<SkillThirdBtn>().time = 12;
		if (support != null) Build.Button("Support", l.ui.transform, support, "Support");
		return l;
	}
}
