// The gameplay scene (a campaign mission): the level (see Level below: camera, ground, background, pool, hud and
// controls) with GameManager, the timer, kill slider and banners, the star and pause panels, the skill locks and the
// support button, the tutorial overlay of mission 1-1, and ResultManager with its panels.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// Projectiles, coin and item: pooled by PoolingSystem.SpawnArrow under their names.
	static readonly string[] projectiles = { "Arrow", "Axe", "BulletBat", "BulletBoss2", "BulletBoss2Rain", "BulletBoss4", "BulletPhuThuy", "BulletTree", "BulletWarlock", "NocDocRan", "coin", "item" };

	public static void Gameplay()
	{
		GameManager gm = Level<GameManager>(out Transform canvas);
		gm.gameObject.AddComponent<DateTimeUtils>();
		GameObject ui = gm.uiControll;
		Text time = Build.Label("Time", canvas);
		Slider slider = Build.Make("KillSlider", canvas).AddComponent<Slider>();
		GameObject killAll = Build.Make("KillAllEnemies", canvas, false);
		killAll.AddComponent<RectTransform>();
		Build.Label("Text", killAll.transform);
		Build.Label("Status", killAll.transform).gameObject.SetActive(false);
		GameObject itemDrop = Build.Make("ItemDrop", canvas, false);
		Build.Make("Icon", itemDrop.transform).AddComponent<Image>();
		Build.Label("Name", itemDrop.transform);
		gm.starPanel = StarAndPause(canvas, gm.BtnStar, gm.PauseGame);
		for (int i = 0; i < 3; i++) Build.Label("Star" + (i + 1), gm.starPanel.transform, StarConditions[i]);

		// UIControll child 9 shows the support hero's icon.
		GameObject lock2 = Build.Label("LockSkill2", ui.transform, "Level 5").gameObject;
		GameObject lock3 = Build.Label("LockSkill3", ui.transform, "Level 10").gameObject;
		GameObject support = Build.Make("Support", ui.transform);
		support.AddComponent<Image>();
		support.AddComponent<HeroSupportBtn>().time = 30;
		Build.Make("Cooldown", support.transform, false).AddComponent<Image>();
		Build.Label("Time", support.transform).gameObject.SetActive(false);

		gm.pausepanel = PausePanel(canvas, gm.ResumeGame, gm.Restartgame, gm.Home);
		GameObject tutorialPanel = TutorialSteps(canvas);
		gm.resulManager = ResultPanels(canvas, gm);
		gm.sliderEnemyKiller = slider;
		gm.timeCountDown = time;
		gm.panelItemDrop = itemDrop;
		gm.listUiHero[1].gameObject.AddComponent<Covered>().by = lock2;
		gm.listUiHero[2].gameObject.AddComponent<Covered>().by = lock3;
		Build.Fields(gm, "lockSkill2", lock2, "lockSkill3", lock3, "killAllEnemies", killAll, "tutorialPanel", tutorialPanel);
	}

	// The level's parts that GameManager, SurvivalManager and TutorialManager look up alike: the main camera (CameraFollow),
	// the ground (layer and tag "ground": the hero stands on it, poison drops and missed projectiles end on it), the
	// background layers and the enemy portals, PoolingSystem with its pool containers, and the canvas (InfoPlayer, found
	// by MainController, InfoBoss, the shadow, the banners and the controls, shown once the hero has walked in). Then the
	// manager T (an object named after it), its fields set to them (listUiHero and comboHitText where it has them).
	static T Level<T>(out Transform canvas) where T : MonoBehaviour
	{
		GameObject camera = Build.Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow>();
		GameObject ground = Build.Make("Ground");
		ground.layer = LayerMask.NameToLayer("ground");
		ground.tag = "ground";
		ground.transform.position = new Vector3(0, -1.5f, 0);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(60, 1);

		Transform bg = Build.Make("Background").transform;
		var listBG = new SpriteRenderer[3];
		for (int i = 0; i < listBG.Length; i++) listBG[i] = Build.Make(i.ToString(), bg).AddComponent<SpriteRenderer>();
		var sinhQuai = new GameObject[2];
		for (int i = 0; i < sinhQuai.Length; i++)
		{
			sinhQuai[i] = Build.Make("SinhQuai" + (i + 1), bg, false);
			sinhQuai[i].transform.position = new Vector3(i == 0 ? -12 : 15, 0, 1);
			Build.Make("Skeleton", sinhQuai[i].transform).AddComponent<SkeletonAnimation>();
		}

		Transform pool = Build.Make("PoolingSystem").transform;
		pool.gameObject.AddComponent<PoolingSystem>();
		var containers = new List<string>(Prefabs.effects);
		containers.AddRange(projectiles);
		containers.Add("beeson");
		foreach (Map map in Manager.Instance.maps)
			foreach (Mission mission in map.survival != null ? new List<Mission>(map.listMission) { map.survival } : map.listMission)
				foreach (Wave wave in mission.listWave)
					containers.AddRange(wave.listEnemy.FindAll(e => !containers.Contains(e)));
		foreach (string name in containers) Build.Make(name, pool);

		canvas = Build.Make("Canvas").transform;
		GameObject infoPlayer = Build.Make("InfoPlayer", canvas);
		Build.Make("Icon", infoPlayer.transform).AddComponent<Image>();
		Build.Make("Hp", infoPlayer.transform).AddComponent<Image>();
		Build.Label("Name", infoPlayer.transform);
		Build.Make("Frame", infoPlayer.transform);
		Transform supports = Build.Make("Items", infoPlayer.transform).transform;
		for (int i = 0; i < 4; i++) Build.Make("Item" + i, supports).AddComponent<Image>().enabled = false;
		GameObject infoBoss = Build.Make("InfoBoss", canvas);
		infoBoss.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 75);
		Build.Make("Icon", infoBoss.transform).AddComponent<Image>();
		Build.Make("Hp", infoBoss.transform).AddComponent<Image>();
		Image shadow = Build.Make("Shadow", canvas).AddComponent<Image>();
		shadow.color = Color.black;
		Build.Label("Text", shadow.transform);
		GameObject thongBaoBoss = Build.Label("ThongBaoBoss", canvas, "WARNING! BOSS").gameObject;
		thongBaoBoss.SetActive(false);
		GameObject noAction = Build.Make("NoAction", canvas, false);
		GameObject combo = Build.Label("Combo", canvas).gameObject;
		combo.SetActive(false);
		Image blood = Build.Make("Blood", canvas, false).AddComponent<Image>();

		// The controls: the joystick's arrows, attack (a tap: the combo handler, left to the inspector; held down: the hold
		// attacks), jump, and the skill buttons (child 0 the cooldown overlay, 1 its seconds).
		GameObject ui = Build.Make("UIControll", canvas, false);
		Build.Make("Left", ui.transform).AddComponent<Joystick>();
		Build.Make("Right", ui.transform).AddComponent<Joystick>();
		PointerTrigger hold = Build.Button("Attack", ui.transform, () => MainController.Instance.combo(), "Attack").gameObject.AddComponent<PointerTrigger>();
		hold.down = () => MainController.Instance.AttackHold1();
		hold.up = () => MainController.Instance.AttackHold2();
		Build.Make("Jump", ui.transform).AddComponent<JumpBtn>();
		Image[] listUiHero = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject skill = Build.Make("skill" + (i + 1), ui.transform);
			listUiHero[i] = skill.AddComponent<Image>();
			Build.Make("Cooldown", skill.transform, false).AddComponent<Image>();
			Build.Label("Time", skill.transform).gameObject.SetActive(false);
		}
		listUiHero[0].gameObject.AddComponent<SkillFirstBtn>().time = 5;
		listUiHero[1].gameObject.AddComponent<SkillSecondBtn>().time = 8;
		listUiHero[2].gameObject.AddComponent<SkillThirdBtn>().time = 12;

		T manager = Build.Make(typeof(T).Name).AddComponent<T>();
		Build.Fields(manager, "uiControll", ui, "noAction", noAction, "thongBaoBoss", thongBaoBoss, "sinhQuai", sinhQuai,
			"listBG", listBG, "shadow", shadow, "infoBoss", infoBoss, "infoPlayer", infoPlayer, "bloodEffect", blood);
		if (!(manager is TutorialManager)) Build.Fields(manager, "listUiHero", listUiHero, "comboHitText", combo);
		return manager;
	}

	// The star panel (its button opens and closes it) and the pause button; returns the star panel.
	static RectTransform StarAndPause(Transform canvas, UnityAction star, UnityAction pause)
	{
		RectTransform panel = Build.Button("StarPanel", canvas, star).gameObject.AddComponent<RectTransform>();
		panel.anchoredPosition = new Vector2(-50, 0);
		Build.Button("Pause", canvas, pause, "Pause");
		return panel;
	}

	// The hidden pause panel: its board (child 0) slides down from 600.
	static GameObject PausePanel(Transform canvas, UnityAction resume, UnityAction restart, UnityAction home)
	{
		GameObject pause = Build.Make("PausePanel", canvas, false);
		Transform board = Build.Make("Board", pause.transform).transform;
		board.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 600);
		Build.Label("Title", board, "PAUSE");
		Build.Button("Resume", board, resume, "Resume");
		Build.Button("Restart", board, restart, "Restart");
		Build.Button("Home", board, home, "Home");
		return pause;
	}

	// The hidden tutorial overlay (Tutorial): its steps, each with the OK button to the next.
	static GameObject TutorialSteps(Transform parent)
	{
		GameObject panel = Build.Make("Tutorial", parent, false);
		Tutorial tutorial = panel.AddComponent<Tutorial>();
		string[] steps = { "move", "atk", "jump", "skill", "sp", "time" };
		string[] texts = { "Move with the arrows", "Tap Attack to hit, again for a combo", "Tap Jump, twice for a double jump",
			"Use your skills", "Call your support hero", "Kill every wave before the time runs out" };
		UnityAction[] next = { tutorial.Move, tutorial.Attack, tutorial.Jump, tutorial.Skill, tutorial.Support, tutorial.TimeLimit };
		for (int i = 0; i < steps.Length; i++)
		{
			GameObject step = Build.Label(steps[i], panel.transform, texts[i]).gameObject;
			Build.Button("OK", step.transform, next[i], "OK");
			step.SetActive(i == 0);
			Build.Field(tutorial, steps[i], step);
		}
		return panel;
	}

	static readonly string[] StarConditions = { "Complete the mission", "More than 75% HP remain", "Max combo 20" };

	// ResultManager's panels: stage clear, game over (extra bonus), revive, time over and rate.
	static ResultManager ResultPanels(Transform canvas, GameManager gm)
	{
		GameObject go = Build.Make("Result", canvas);
		ResultManager r = go.AddComponent<ResultManager>();

		GameObject clear = Panel("StageClear", go.transform);
		Build.Make("Title", clear.transform).AddComponent<SkeletonGraphic>();
		Transform stars = Build.Make("Stars", clear.transform, false).transform;
		for (int i = 0; i < 3; i++)
		{
			Transform s = Build.Make("Star" + (i + 1), stars, false).transform;
			Build.Make("Effect", s, false);
			Text condition = Build.Label("Condition", s, StarConditions[i]);
			condition.gameObject.SetActive(false);
			Build.Make("Icon", condition.transform).AddComponent<Image>();
		}
		Transform info = Build.Make("Info", clear.transform, false).transform;
		Build.Label("Time", info);
		Build.Label("Exp", info);
		GameObject gold = Build.Label("Gold", info).gameObject;
		Transform level = Build.Make("Level", info).transform;
		Build.Make("Bar", level).AddComponent<Image>();
		Build.Label("Text", level);
		Transform items = Build.Make("Items", info, false).transform;
		var listItemCollect = new GameObject[5];
		for (int i = 0; i < listItemCollect.Length; i++)
		{
			listItemCollect[i] = Build.Make("Item" + (i + 1), items, false);
			Build.Make("Frame", listItemCollect[i].transform);
			Build.Make("Icon", listItemCollect[i].transform).AddComponent<Image>();
			Build.Label("Name", listItemCollect[i].transform);
		}
		Transform buttons = Build.Make("Buttons", clear.transform, false).transform;
		Build.Button("Home", buttons, gm.Home, "Home");
		Build.Button("Restart", buttons, gm.Restartgame, "Restart");
		Build.Button("Next", buttons, gm.Next, "Next");
		Transform extra = Build.Make("Extra", clear.transform).transform;
		GameObject watchAd = Build.Button("WatchAd", extra, r.ForMoreItem, "Watch a video for more").gameObject;
		watchAd.SetActive(false);

		GameObject over = Panel("ExtraBonus", go.transform);
		Build.Label("Title", over.transform, "GAME OVER").gameObject.SetActive(false);
		Transform overButtons = Build.Make("Buttons", over.transform, false).transform;
		Build.Button("MainMenu", overButtons, r.GAMEOVER_MAINMENU, "Main menu");
		Build.Button("Restart", overButtons, gm.Restartgame, "Restart");
		Build.Button("Gold", overButtons, r.ExtraGold, "Video: extra gold");
		Build.Button("Diamond", overButtons, r.ExtraDiamond, "Video: extra diamond");
		Build.Button("Energy", overButtons, r.ExtraEnergy, "Video: extra energy");

		GameObject revive = Panel("Resurrection", go.transform);
		Transform dialog = Build.Label("Dialog", revive.transform, "Revive?").transform;
		dialog.gameObject.SetActive(false);
		Build.Button("Video", dialog, r.ResurrectionOK, "Watch a video");
		Build.Button("Diamond", dialog, r.ResurrectionDiamond, "5 diamonds");
		Build.Button("Close", dialog, r.ResurrectionEXIT, "No");
		Build.Button("Home", dialog, r.ResurrectionExit, "Home");
		Transform confirm = Build.Label("Confirm", revive.transform, "Back to the main menu?").transform;
		confirm.gameObject.SetActive(false);
		Build.Button("Yes", confirm, r.ResurrectionYes, "Yes");
		Build.Button("No", confirm, r.ResurrectionNo, "No");

		GameObject timeOver = Build.Label("TimeOver", go.transform, "TIME OVER! +30 s for 5 diamonds?").gameObject;
		timeOver.SetActive(false);
		Build.Button("Yes", timeOver.transform, gm.TimeOverYes, "Yes");
		Build.Button("No", timeOver.transform, r.GAMEOVER_MAINMENU, "No");

		GameObject rate = Build.Label("RateNow", go.transform, "Do you like the game? Rate it!").gameObject;
		rate.SetActive(false);
		Build.Button("Yes", rate.transform, r.RateYes, "Rate now");
		Build.Button("No", rate.transform, r.RateNo, "Later");

		r.panelStageClear = clear;
		r.panelExtraBonus = over;
		r.panelResurrection = revive;
		r.panelTimeOver = timeOver;
		r.panelRateNow = rate;
		Build.Field(r, "goldReward", gold);
		Build.Field(r, "watchAdBtn", watchAd);
		Build.Field(r, "listItemCollect", listItemCollect);
		Build.Field(r, "starOn", Resources.Load<Sprite>("Syvaza/Gameplay/starOn"));
		Build.Field(r, "starOff", Resources.Load<Sprite>("Syvaza/Gameplay/starOff"));
		return r;
	}

	// A result panel: hidden, its Image fading in from clear.
	static GameObject Panel(string name, Transform parent)
	{
		GameObject panel = Build.Make(name, parent, false);
		panel.AddComponent<Image>().color = Color.clear;
		return panel;
	}
}

// Stand-in for Unity's EventTrigger component, whose entries are set in the inspector: pointer down and up call them.
public class PointerTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public UnityAction down, up;

	public void OnPointerDown(PointerEventData data) { down(); }

	public void OnPointerUp(PointerEventData data) { up(); }
}
