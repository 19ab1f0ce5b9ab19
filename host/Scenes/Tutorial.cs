// The tutorial level (TutorialManager), which only the host's scene argument opens: the level (see Level in
// Gameplay.cs; no support button: its HeroSupportBtn reaches GameManager) with TutorialManager, which spawns jord and
// runs the current mission's waves (mission 1-1 of map 1 when none was picked), and the tutorial steps over the controls.
using UnityEngine;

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
		TutorialManager tm = Level<TutorialManager>(out Transform canvas);
		TutorialSteps(tm.uiControll.transform).SetActive(true);
		tm.StageClearPopup = Build.Make("StageClear", canvas, false);
	}
}
