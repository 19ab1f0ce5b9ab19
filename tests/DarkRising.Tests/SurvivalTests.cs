/*
 * Plays survival mode from the hub's survival panel and the tutorial level from a fresh save, then
 * checks waves, rewards, game over and restart. Fight moves time on in one-second steps and kills
 * each wave once it has fully spawned; the survival and tutorial managers share its wave counters.
 * KillTheFirstAtOnce kills one enemy as soon as it appears and checks that the rest of the wave
 * still comes. Diamonds, gold and energy are checked against the new save's values after each
 * step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Survival mode (from the hub's survival panel) and the tutorial level.
public class SurvivalTests
{
	/// <summary>
	/// Path of the result screen's reward cards; a card's index is appended.
	/// </summary>
	const string Cards = "Canvas/Result/StageClear/Cards/";


	// A player's jord who has cleared map 1 of the campaign (its survival map opens), in the hub, its survival panel open.
	static void Hub()
	{
		TestGame.Start("ChooseHero");
		// A completed mission on map 2 opens survival map 1.
		Data.SaveMissionComplete("map2", "2-1", 0, "normal");
		// Confirms jord, the picker's default, as the first pick, then opens the hub's survival
		// panel.
		TestGame.Do("tap Canvas/ButtonNext", "wait 0.5", "tap Canvas/PanelChooseHero/Box/Yes", "wait 0.5", "tap Panel/Menu/Survival", "wait 2");
	}

	// Each wave, once all its enemies are out, struck down as the hero's weapon does.
	static void Fight(List<GameObject> enemies, System.Func<bool> spawned, System.Func<bool> over)
	{
		// At most 120 one-second rounds, ending early once over() is true. The caller checks the
		// result afterwards.
		for (int i = 0; i < 120 && !over(); i++)
		{
			TestGame.Do("wait 1");
			// Nothing is hit until the current wave has fully spawned, so no enemy is missed.
			if (enemies.Count == 0 || !spawned()) continue;
			TestGame.Do("wait 1");
			// A copy is walked through because each killed enemy leaves the list during the loop.
			foreach (GameObject e in enemies.ToArray()) e.SendMessage("Hit", 100000f);
		}
	}

	static void FightSurvival()
	{
		SurvivalManager s = SurvivalManager.instance;
		// A wave counts as fully spawned when countSpawn matches its enemy count. The mode is over
		// when the wave index passes the last wave.
		Fight(s.listEnemy, () => s.countSpawn == s.mission.listWave[s.wave].listEnemy.Count, () => s.wave >= s.mission.listWave.Count);
	}

	// The first enemy of the first wave struck down as it comes out, before the next: the rest of the wave still comes,
	// each once.
	static void KillTheFirstAtOnce(List<GameObject> enemies, List<string> wave)
	{
		// Steps up to 600 frames until the first enemy appears.
		for (int i = 0; i < 600 && enemies.Count == 0; i++) EngineLoop.Step();
		GameObject first = enemies[0];
		first.SendMessage("Hit", 100000f);
		// Waits up to 60 frames for the kill to take it off the list.
		for (int i = 0; i < 60 && enemies.Contains(first); i++) EngineLoop.Step();
		TestGame.Do("wait 3");
		// Enemy object names are their wave ids. The list must be the rest of the wave in order,
		// with none missing and none repeated.
		Assert.Equal(wave.GetRange(1, wave.Count - 1), enemies.ConvertAll(e => e.name));
		TestGame.NoErrors();
	}

	[Fact]
	public void Survival_FromTheHub_WavesAreFoughtAndThePickedCardGivesTheChosenReward()
	{
		Hub();
		TestGame.Do("tap Panel/Survival/Maps/1", "tap Panel/Survival/Play");
		// Play is refused until a reward type is picked.
		Assert.Equal("<size=36>Please select reward</size>", Popup());
		TestGame.Do("tap Manager/PopUp/Close", "tap Panel/Survival/Buff/Items/hp", "tap Panel/Survival/Reward/Gold", "tap Panel/Survival/Play", "wait 3");
		Assert.Equal("survival", Scene());
		// Three of the 50 diamonds are gone once the mode starts. The picked hp buff shows in the
		// player's item bar.
		Assert.Equal(47, General("diamond"));
		Assert.Contains("Canvas/InfoPlayer/Items/Item0: [Torvania/icon/itemsupport/hp]", TestGame.Do("show"));

		// Level 3 makes the gold reward a multiple of 3000.
		Data.heroSelected.level = 3;
		FightSurvival();
		TestGame.Do("wait 4");
		Assert.Contains(Cards + "2: [Syvaza/Gameplay/card1]", TestGame.Do("show"));
		int gold = General("gold");
		TestGame.Do("tap " + Cards + "2", "wait 1");
		int reward = int.Parse(Text(Cards + "2/Reward/Value"));
		// The card's shown amount is exactly what was added to gold.
		Assert.Contains(reward, new[] { 3000, 6000, 9000, 12000 });   // 1 to 4 x 1000 x the hero's level
		Assert.Equal(gold + reward, General("gold"));

		// Home on the result screen goes back to the hub.
		TestGame.Do("wait 7", "tap Canvas/Result/StageClear/Buttons/Home", "wait 0.2");
		Assert.Equal("Upgrade", Scene());
		TestGame.NoErrors();
	}

	[Fact]
	public void Survival_WeaponOrArmorRewardIsAnItemOfTheHeroAndNoGold()
	{
		Hub();
		TestGame.Do("tap Panel/Survival/Maps/1", "tap Panel/Survival/Reward/Gold", "tap Panel/Survival/Play", "wait 0.2");
		int gold = General("gold");
		foreach (string[] type in new[] { new[] { "Weapon", "weapon", "axe2", "axe3" }, new[] { "Armor", "armor", "shield1", "shield2" } })
		{
			Manager.Instance.reward = type[0];
			Manager.Instance.LoadingScene("survival");
			TestGame.Do("wait 3");
			// The victory event is posted directly, so the result cards come up without a fight.
			ObServerDispatcher.ObServer.Instance.PostEvent(EventID.result_victory, null, null);
			TestGame.Do("wait 5");
			int items = Data.GetWarehouse().Count;
			TestGame.Do("tap " + Cards + "1", "wait 3");
			// The new entry is appended at the end of the warehouse, at index items.
			Dictionary<string, object> taken = Data.GetWarehouse()[items];
			Assert.Equal(items + 1, Data.GetWarehouse().Count);
			Assert.Equal(type[1], taken["type"]);
			Assert.Contains(taken["itemid"].ToString(), new[] { type[2], type[3] });
			Assert.Equal("Torvania/item/" + type[1] + "/" + taken["itemid"], Game.Find(Cards + "1/Reward").GetComponent<Image>().sprite.name);
		}
		// Neither item reward adds gold.
		Assert.Equal(gold, General("gold"));
		TestGame.NoErrors();
	}

	[Fact]
	public void Survival_AnEnemyKilledBeforeTheNextComesOutLeavesTheWaveWhole()
	{
		Hub();
		TestGame.Do("tap Panel/Survival/Maps/1", "tap Panel/Survival/Reward/Gold", "tap Panel/Survival/Play", "wait 0.2");
		KillTheFirstAtOnce(SurvivalManager.instance.listEnemy, SurvivalManager.instance.mission.listWave[0].listEnemy);
	}

	[Fact]
	public void Survival_HeroDeathGivesGameOver_RestartCosts10EnergyOrIsRefused()
	{
		Hub();
		TestGame.Do("tap Panel/Survival/Maps/1", "tap Panel/Survival/Reward/Armor", "tap Panel/Survival/Play", "wait 3",
			"tap Canvas/Pause", "wait 0.5");
		// Pause sets timeScale to 0, and Resume sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		TestGame.Do("tap Canvas/PausePanel/Board/Resume", "wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("Canvas/PausePanel"));

		MainController.Instance.SendMessage("Hit", 100000);
		TestGame.Do("wait 4");
		Assert.Contains("Canvas/Result/GameOver: \"GAME OVER\"", TestGame.Do("show"));
		// Brings energy to 9, one short of the 10 a restart costs. The game-over panel stays up.
		Data.SaveGeneral(0, 0, 9 - General("energy"));
		TestGame.Do("tap Canvas/Result/GameOver/Restart", "wait 0.2");
		Assert.StartsWith("Not enough energy", Popup());
		Assert.True(Shown("Canvas/Result/GameOver"));

		// One more point makes 10, so the restart spends it down to 0 and revives the hero.
		Data.SaveGeneral(0, 0, 1);
		TestGame.Do("tap Manager/PopUp/Close", "tap Canvas/Result/GameOver/Restart", "wait 0.2");
		Assert.Equal(0, General("energy"));
		Assert.False(Shown("Canvas/Result/GameOver"));
		Assert.False(MainController.Instance.isDie);
		TestGame.NoErrors();
	}

	[Fact]
	public void Tutorial_FromTheHostArgument_SpawnsJordRunsItsStepsAndWaves()
	{
		TestGame.NewSave();
		// The engine loop is reset so the tutorial starts from its own host argument on the new
		// save.
		EngineLoop.Reset();
		Game.Start("tutorial");
		TestGame.Do("wait 3");
		Assert.Equal("tutorial", Scene());
		Assert.Equal("Jord", Text("Canvas/InfoPlayer/Name"));
		// The tutorial steps come in this order, each closed by its OK button, and after the last
		// the tutorial panel is gone.
		foreach (string step in new[] { "move", "atk", "jump", "skill", "sp", "time" })
		{
			Assert.Contains("Canvas/UIControll/Tutorial/" + step + ": ", TestGame.Do("show"));
			TestGame.Do("tap Canvas/UIControll/Tutorial/" + step + "/OK");
		}
		Assert.False(Shown("Canvas/UIControll/Tutorial"));

		TutorialManager t = TutorialManager.instance;
		Assert.Equal("skeleton", t.listEnemy[0].name);
		Fight(t.listEnemy, () => t.countSpawn == t.mission.listWave[t.wave].listEnemy.Count, () => t.wave >= t.mission.listWave.Count);
		TestGame.Do("wait 1");
		// When every wave is over the controls are hidden.
		Assert.False(Shown("Canvas/UIControll"));
		TestGame.NoErrors();
	}

	[Fact]
	public void Tutorial_AnEnemyKilledBeforeTheNextComesOutLeavesTheWaveWhole()
	{
		TestGame.NewSave();
		EngineLoop.Reset();
		Game.Start("tutorial");
		TestGame.Do("wait 3");
		// Closes every tutorial step before the first wave is watched.
		foreach (string step in new[] { "move", "atk", "jump", "skill", "sp", "time" }) TestGame.Do("tap Canvas/UIControll/Tutorial/" + step + "/OK");
		KillTheFirstAtOnce(TutorialManager.instance.listEnemy, TutorialManager.instance.mission.listWave[0].listEnemy);
	}
}
