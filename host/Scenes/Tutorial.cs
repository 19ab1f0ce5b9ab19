// The tutorial level (TutorialManager), which only the host's scene argument opens: the level of Survival.cs (no
// support button: its HeroSupportBtn reaches GameManager), the tutorial steps (Tutorial) over the controls, and
// TutorialManager, which spawns jord and runs the current mission's waves (mission 1-1 of map 1 when none was picked).
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes
{
	public static void Tutorial()
	{
		if (Manager.Instance.currentMission == null) Manager.Instance.currentMission = Manager.Instance.GetMission("map1", "1-1");
		if (Data.heroSelected == null)
		{
			hero jord = Data.heros.Find(x => x.id == "jord");
			Data.heroSelected = new heroselected { id = jord.id, level = 1, hp = jord.hp, atk = jord.atk, def = jord.def };
		}
		TutorialManager tm = Build.Make("TutorialManager").AddComponent<TutorialManager>();
		Level level = LevelParts(null);

		GameObject panel = Build.Make("Tutorial", level.ui.transform);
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

		tm.StageClearPopup = Build.Make("StageClear", level.canvas, false);
		tm.uiControll = level.ui;
		tm.noAction = level.noAction;
		tm.sinhQuai = level.sinhQuai;
		tm.listBG = level.listBG;
		tm.shadow = level.shadow;
		tm.infoBoss = level.infoBoss;
		tm.infoPlayer = level.infoPlayer;
		Build.Fields(tm, "thongBaoBoss", level.thongBaoBoss, "bloodEffect", level.blood);
	}
}
