/*
 * Plays the campaign through its screens with TestGame's tap and wait commands. It covers mission
 * choice and its energy cost, the gameplay scene's tutorial, waves, timer, pause and drops, and
 * the victory, defeat and time-over results. Most tests begin with TestGame.Play, which enters
 * mission 1-1 on normal as jord; some then overwrite Data.missionSelected or GameManager fields
 * before calling the result code. The Stars helper reads back what the victory saved. NoErrors
 * ends each test so logged errors fail it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

// The campaign: ChooseMission, a mission played in the gameplay scene, and its results.
public class CampaignTests
{
	// Once a wave has all come (and its spawning is over, a second later), hits its enemies as the hero's sword
	// does (Sword sends "Hit" to what it touches), until the stage is cleared.
	static void KillAll()
	{
		// The loop gives up after 60 one-second waits if the stage-clear panel never shows.
		GameManager game = GameManager.instance;
		int seen = -1;
		for (int i = 0; i < 60 && !Shown("Canvas/Result/StageClear"); i++)
		{
			// The current wave index once its countSpawn equals its enemy count, otherwise -1.
			// Past the last wave it is also -1.
			int full = game.wave < game.mission.listWave.Count && game.countSpawn == game.mission.listWave[game.wave].listEnemy.Count ? game.wave : -1;
			// Strikes only when the same full wave was seen on the previous pass, that is one
			// second after it finished spawning. The array copy guards against a struck enemy
			// leaving listEnemy during the loop.
			if (full >= 0 && full == seen)
				foreach (GameObject e in game.listEnemy.ToArray()) e.SendMessage("Hit", 100000f, SendMessageOptions.DontRequireReceiver);
			seen = full;
			TestGame.Do("wait 1");
		}
	}

	static int Stars(string difficult, string map, string mission)
	{
		var m = Data.GetDifficultMissionComplete("jord", difficult).Find(x => x["map"].ToString() == map && x["mission"].ToString() == mission);
		// -1 means jord has no record of that mission at that difficulty; 0 is a record opened but
		// not yet starred.
		return m == null ? -1 : int.Parse(m["star"].ToString());
	}

	[Fact]
	public void ChooseMission_PlaysAnOpenMissionForItsEnergy()
	{
		TestGame.Start("ChooseHero");
		// LoadingScene requests the scene, and the Step lets the load take place before the screen
		// is read.
		Manager.Instance.LoadingScene("ChooseMission");
		EngineLoop.Step();
		Assert.Equal("Windmill Valley", Text("Canvas/Map/Name"));
		Assert.True(Shown("Canvas/Levels/Level2/Lock"));
		// Level2 is locked, so tapping it must not open the info panel; hard is not open yet
		// either.
		TestGame.Do("tap Canvas/Levels/Level2");
		Assert.False(Shown("Canvas/Info"));
		TestGame.Do("tap Canvas/Difficult/hard", "tap Canvas/Levels/Level1");
		Assert.False(Shown("Canvas/Info"));
		TestGame.Do("tap Canvas/Difficult/normal", "tap Canvas/Support/blaze", "tap Canvas/Levels/Level1");
		Assert.Equal("Exp: 20  Gold: 100  Energy: 5", Text("Canvas/Info/Reward"));

		// One below the mission's 5 energy: Play must refuse, stay on ChooseMission and show the
		// popup.
		Data.GetGeneral()["energy"] = 4;
		TestGame.Do("tap Canvas/Info/Play");
		Assert.Equal("ChooseMission", Scene());
		Assert.StartsWith("Not enough energy", Popup());

		Data.GetGeneral()["energy"] = 100;
		TestGame.Do("tap Canvas/Info/Play", "wait 1");
		Assert.Equal("gameplay", Scene());
		// 100 - 5 = 95, paid once on entering the mission.
		Assert.Equal(95, General("energy"));
		Assert.Equal("1-1", Manager.Instance.currentMission.id);
		Assert.Equal("normal", Data.missionSelected.mission.difficult);
		Assert.Equal("blaze", GameManager.instance.heroSup.name);
		TestGame.NoErrors();
	}

	[Fact]
	public void Mission_HeroWalksInTutorialOnceThenWavesAndTimer()
	{
		TestGame.Play(tutorial: true);
		// After the walk-in the hero stands between x -6 and -5.
		Assert.InRange(MainController.Instance.transform.position.x, -6f, -5f);
		Assert.Equal("Move with the arrows", Text("Canvas/Tutorial/move"));
		// Each tutorial page is dismissed in this order; the tutorial closes after the last.
		foreach (string step in new[] { "move", "atk", "jump", "skill", "sp", "time" }) TestGame.Do("tap Canvas/Tutorial/" + step + "/OK");
		Assert.False(Shown("Canvas/Tutorial"));
		TestGame.Do("wait 1.5");
		Assert.Equal("03 : 08", Text("Canvas/Time"));
		Assert.Contains("0/3", Text("Canvas/KillAllEnemies/Text"));
		TestGame.Do("wait 2");
		Assert.Equal(new[] { "skeleton", "bat", "goblin" }, GameManager.instance.listEnemy.ConvertAll(e => e.name).ToArray());

		// Restarting the mission must not show the tutorial a second time.
		TestGame.Do("tap Canvas/Pause", "wait 0.5", "tap Canvas/PausePanel/Board/Restart", "wait 3");
		Assert.False(Shown("Canvas/Tutorial"));
		Assert.True(GameManager.startgame);
		TestGame.NoErrors();
	}

	[Fact]
	public void Victory_KillingEveryWaveGivesTheResultAndOpensTheNextMission()
	{
		TestGame.Play();
		int gold = General("gold");
		string save = Path.Combine(Application.persistentDataPath, "dat.dat"), saved = File.ReadAllText(save);
		// The mission's reward of 100 gold plus the coins picked up during play,
		// GameManager.coinValueDrop, is expected both on the result panel and in the general gold.
		KillAll();
		TestGame.Do("wait 10");
		Assert.Equal("Exp: 20", Text("Canvas/Result/StageClear/Info/Exp"));
		Assert.Equal((100 + GameManager.coinValueDrop).ToString(), Text("Canvas/Result/StageClear/Info/Gold"));
		Assert.Equal(gold + 100 + GameManager.coinValueDrop, General("gold"));
		int stars = Stars("normal", "map1", "1-1");
		Assert.InRange(stars, 1, 3);
		// The victory writes the save file, so its contents differ from the copy read before.
		Assert.NotEqual(saved, File.ReadAllText(save));

		TestGame.Do("tap Canvas/Result/StageClear/Buttons/Next", "wait 1");
		// Stars are drawn as "*" per star padded with "-" to three, e.g. 2 stars gives "**-".
		Assert.Equal(new string('*', stars) + new string('-', 3 - stars), Text("Canvas/Levels/Level1/Stars"));
		Assert.False(Shown("Canvas/Levels/Level2/Lock"));
		TestGame.NoErrors();
	}

	// Stars: HP over 75 % of the hero's and a 20-hit combo; exp over level x 500 levels up; a mission newly completed
	// opens the next one, the last of a map the next map, 5-10 the next difficulty; a replay opens nothing.
	[Theory]
	[InlineData("map1", "1-1", "normal", 490, 1f, true, 3, 2, "normal map1 1-2")]
	[InlineData("map1", "1-10", "normal", 0, 0.5f, true, 2, 1, "normal map2 2-1")]
	[InlineData("map5", "5-10", "hard", 0, 0.5f, false, 1, 2, "legend map1 1-1")]
	[InlineData("map1", "1-1", "normal", 0, 1f, false, 2, 1, "replay")]
	public void Victory_StarsLevelAndUnlocks(string map, string mission, string difficult, int exp, float hp, bool combo, int stars, int level, string opened)
	{
		// Rows traced: 490 exp + 20 from 1-1 = 510 > 500 gives level 2, and full hp with the combo
		// gives 3 stars. 1-10 is last of map1, so map2 2-1 opens. The hard 5-10 row opens legend
		// 1-1, and the replay row keeps its saved 3 stars.
		TestGame.Play();
		Data.GetDictCharater("jord")["exp"] = exp;
		// Records the mission beforehand so this victory is a replay.
		if (opened == "replay") Data.SaveMissionComplete(map, mission, 3, difficult);
		int saved = Data.GetDifficultMissionComplete("jord", difficult).Count;
		Data.missionSelected.mission.map = map;
		Data.missionSelected.mission.missionid = mission;
		Data.missionSelected.mission.difficult = difficult;
		// The mission is switched after Play, so its exp must be copied from that mission's
		// definition.
		Data.missionSelected.mission.exp = Manager.Instance.GetMission(map, mission).exp;
		// Sets hp as a fraction of the hero's full hp, the input to the star count.
		MainController.Instance.hp = (int)(hp * Data.missionSelected.hero.hp);
		GameManager.instance.isMaxCombo = combo;
		// The one taken item must add one warehouse entry and be listed by name on the result.
		GameManager.instance.listItemTake.Add(new itemdrop { id = "ring1", type = "ring" });
		int warehouse = Data.GetWarehouse().Count;
		GameManager.instance.resulManager.Victory();
		TestGame.Do("wait 6");

		Assert.Equal(opened == "replay" ? 3 : stars, Stars(difficult, map, mission));
		Assert.Equal(level, int.Parse(Data.GetDictCharater("jord")["level"].ToString()));
		Assert.Equal("Level " + level, Text("Canvas/Result/StageClear/Info/Level/Text"));
		Assert.Equal(warehouse + 1, Data.GetWarehouse().Count);
		Assert.Equal("Bone Ring", Text("Canvas/Result/StageClear/Info/Items/Item1/Name"));
		if (opened == "replay") Assert.Equal(saved, Data.GetDifficultMissionComplete("jord", difficult).Count);
		else { string[] o = opened.Split(' '); Assert.Equal(0, Stars(o[0], o[1], o[2])); }
		TestGame.NoErrors();
	}

	// An enemy struck down before the next of its wave comes out: the rest of the wave still comes once each.
	[Fact]
	public void Waves_AnEnemyKilledBeforeTheNextComesOutLeavesTheWaveWhole()
	{
		// Play with an enemy list returns the first enemy spawned, killed here before the rest of
		// its wave appears.
		GameObject first = TestGame.Play(new[] { "skeleton", "bat", "goblin" });
		first.SendMessage("Hit", 100000f);
		// Steps up to 60 frames until the killed enemy has left listEnemy.
		for (int i = 0; i < 60 && GameManager.instance.listEnemy.Contains(first); i++) EngineLoop.Step();
		TestGame.Do("wait 3");
		Assert.Equal(new[] { "bat", "goblin" }, GameManager.instance.listEnemy.ConvertAll(e => e.name).ToArray());
		// The kill counter counts the early kill, and the other two still spawn exactly once.
		Assert.Contains("1/3", Text("Canvas/KillAllEnemies/Text"));
		TestGame.NoErrors();
	}

	// ResultManager's Init: the stars by the hp left (over two thirds: 3), shown, then saved with the mission.
	[Fact]
	public void Victory_ResultInitShowsTheStarsAndSavesThem()
	{
		TestGame.Play();
		Transform clear = GameManager.instance.resulManager.panelStageClear.transform;
		// Calls Init directly with the hero still at full hp, which earns the third star.
		GameManager.instance.resulManager.Init();
		TestGame.Do("wait 2");
		Assert.True(clear.Find("Stars/Star3/Effect").gameObject.activeSelf);
		Assert.Equal("Exp: 20", clear.Find("Info/Exp").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(3, Stars("normal", "map1", "1-1"));
		TestGame.NoErrors();
	}

	[Fact]
	public void Defeat_ReviveOnceForFiveDiamondsThenGameOverAndHome()
	{
		TestGame.Play();
		// A blow far above any hp kills the hero and leads to the revive offer.
		MainController.Instance.SendMessage("Hit", 100000);
		TestGame.Do("wait 5");
		Assert.Equal("Revive?", Text("Canvas/Result/Resurrection/Dialog"));
		Data.GetGeneral()["diamond"] = 4;
		// Reviving costs 5 diamonds; with 4 it is refused with a popup.
		TestGame.Do("tap Canvas/Result/Resurrection/Dialog/Diamond");
		Assert.Equal("Not enough diamond", Popup());
		Data.GetGeneral()["diamond"] = 50;
		TestGame.Do("tap Canvas/Result/Resurrection/Dialog/Diamond", "wait 0.5");
		Assert.Equal(45, General("diamond"));
		// A revive restores half of full hp and leaves the game paused (timeScale 0) until Resume.
		Assert.Equal(MainController.Instance.fullhp / 2, MainController.Instance.hp);
		Assert.Equal(0, Time.timeScale);
		TestGame.Do("tap Canvas/PausePanel/Board/Resume", "wait 1");
		Assert.Equal(1, Time.timeScale);

		MainController.Instance.SendMessage("Hit", 100000);
		TestGame.Do("wait 5");
		// The revive is offered only once; the second death goes to game over, whose main-menu
		// button leads to Upgrade.
		Assert.False(Shown("Canvas/Result/Resurrection"));
		Assert.Equal("GAME OVER", Text("Canvas/Result/ExtraBonus/Title"));
		TestGame.Do("tap Canvas/Result/ExtraBonus/Buttons/MainMenu", "wait 1");
		Assert.Equal("Upgrade", Scene());
		TestGame.NoErrors();
	}

	[Fact]
	public void TimeOver_ThirtySecondsMoreForFiveDiamondsElseHome()
	{
		TestGame.Play();
		// Half a second left, so the time-over panel shows within the wait.
		GameManager.instance.currTime = 0.5f;
		TestGame.Do("wait 6");
		Assert.True(Shown("Canvas/Result/TimeOver"));
		TestGame.Do("tap Canvas/Result/TimeOver/Yes", "wait 0.5", "tap Canvas/PausePanel/Board/Resume", "wait 1.5");
		// The paid extension took 5 of the 50 diamonds, and the clock was then running again.
		Assert.Equal(45, General("diamond"));
		Assert.Equal("00 : 28", Text("Canvas/Time"));

		// With 4 diamonds Yes is refused; No ends the mission and returns to Upgrade.
		Data.GetGeneral()["diamond"] = 4;
		GameManager.instance.currTime = 0.5f;
		TestGame.Do("wait 6", "tap Canvas/Result/TimeOver/Yes");
		Assert.Equal("Not enough diamond", Popup());
		TestGame.Do("tap Canvas/Result/TimeOver/No", "wait 1");
		Assert.Equal("Upgrade", Scene());
		TestGame.NoErrors();
	}

	[Fact]
	public void Pause_StopsTimeResumeRestartsItRestartCostsEnergy()
	{
		TestGame.Play();
		TestGame.Do("wait 2", "tap Canvas/Pause", "wait 1");
		string time = Text("Canvas/Time");
		TestGame.Do("wait 3");
		Assert.Equal(0, Time.timeScale);
		// While paused the clock text does not change across the 3 s wait.
		Assert.Equal(time, Text("Canvas/Time"));
		TestGame.Do("tap Canvas/PausePanel/Board/Resume", "wait 2");
		Assert.False(Shown("Canvas/PausePanel"));
		Assert.NotEqual(time, Text("Canvas/Time"));

		GameManager game = GameManager.instance;
		Data.GetGeneral()["energy"] = 4;
		TestGame.Do("tap Canvas/Pause", "wait 1", "tap Canvas/PausePanel/Board/Restart");
		// A refused restart keeps the same GameManager; a paid one builds a new one, costing 5
		// energy (10 - 5) and leaving time running.
		Assert.StartsWith("Not enough energy", Popup());
		Assert.Same(game, GameManager.instance);
		Data.GetGeneral()["energy"] = 10;
		TestGame.Do("tap Canvas/PausePanel/Board/Restart", "wait 1");
		Assert.NotSame(game, GameManager.instance);
		Assert.Equal(5, General("energy"));
		Assert.Equal(1, Time.timeScale);
		TestGame.NoErrors();
	}

	// Where an enemy dies: an item of the mission at 1 % (each one once), 1 to 4 coins at 80 %; a boss: every item left
	// at 50 %. They fall to the ground; within 1 of the hero a coin adds its value, an item shows its name.
	[Fact]
	public void Drops_CoinsAndItemsByTheirChancesPickedUpNearTheHero()
	{
		TestGame.Play();
		GameManager game = GameManager.instance;
		// Counts the active pooled coins among the root objects.
		Func<int> coins = () => EngineLoop.Roots().FindAll(o => o.name == "coin" && o.activeSelf).Count;
		game.listItemDrop = new List<itemdrop> { new itemdrop { id = "ring1", type = "ring" }, new itemdrop { id = "boot1", type = "boot" } };
		GameObject enemy = new GameObject("enemy");
		enemy.transform.position = new Vector3(10, 0, 0);
		// A fixed seed makes the 400 draws repeatable, so seeing both 0 and 4 coins is
		// deterministic.
		UnityEngine.Random.InitState(5);
		var drops = new List<int>();
		for (int i = 0; i < 400; i++)
		{
			int before = coins();
			game.ChanceItemDrop(enemy, 7);
			drops.Add(coins() - before);
		}
		Assert.Contains(0, drops);
		Assert.Contains(4, drops);
		Assert.All(drops, n => Assert.InRange(n, 0, 4));
		Assert.NotEmpty(game.listItemTake);
		// Each dropped item moves from listItemDrop to listItemTake, so the two lists always hold
		// the two items between them.
		Assert.Equal(2, game.listItemTake.Count + game.listItemDrop.Count);

		game.listItemTake.Clear();
		game.listItemDrop = new List<itemdrop> { new itemdrop { id = "ring1", type = "ring" }, new itemdrop { id = "boot1", type = "boot" } };
		// Calls the boss drop until something falls, at most 20 times; the first success must drop
		// both items at once.
		for (int i = 0; i < 20 && game.listItemDrop.Count == 2; i++) game.ChanceItemDropBoss(enemy);
		Assert.Empty(game.listItemDrop);
		Assert.Equal(2, game.listItemTake.Count);

		// Earlier coins fell by the enemy at x 10, far from the hero, so none were picked up; they
		// are released before the pick-up check.
		EngineLoop.Roots().FindAll(o => o.name == "coin").ForEach(o => o.SetActive(false));   // back to the pool
		Vector3 above = MainController.Instance.transform.position + new Vector3(0, 1.5f, 0);   // where a bat dies
		PoolingSystem.instance.SpawnArrow(above, "coin").GetComponent<CoinDrop>().coinValue = 7;
		// Both drops fall from 1.5 above the hero to within the pick-up range of 1.
		PoolingSystem.instance.SpawnArrow(above, "item").GetComponent<ItemDrop>().Init("ring", "ring1");
		TestGame.Do("wait 1");
		Assert.Equal(7, GameManager.coinValueDrop);
		Assert.Equal("Bone Ring", Text("Canvas/ItemDrop/Name"));
		TestGame.NoErrors();
	}

	// spawnGift counts the plays down (5 at first, from 1 back to 3); at 3 the gift bat comes during the mission.
	[Fact]
	public void GiftBat_ComesOnTheCountOfThreeAndItsButtonReachesTheAd()
	{
		TestGame.Play(tutorial: true);
		// The count began at 5 and one tutorial play lowered it to 4.
		Assert.Equal(4, PlayerPrefs.GetInt("spawnGift"));
		Action restart = () =>
		{
			// The key is deleted before every restart, and each restart goes through pause because
			// the restart button sits on the pause board.
			PlayerPrefs.DeleteKey("firstmap11");
			TestGame.Do("tap Canvas/Pause", "wait 0.5", "tap Canvas/PausePanel/Board/Restart", "wait 3");
		};
		PlayerPrefs.SetInt("spawnGift", 1);
		restart();
		// From 1 the count goes back to 3, which is the count at which the gift bat comes in the
		// following play.
		Assert.Equal(3, PlayerPrefs.GetInt("spawnGift"));
		Manager.Instance.currentMission.time = 62;
		restart();
		// Waits up to 80 s for the gift bat's Watch button.
		for (int i = 0; i < 80 && !Shown("Gift/Canvas/Watch"); i++) TestGame.Do("wait 1");
		Assert.True(Shown("BatGift(Clone)"));
		Assert.Equal(2, PlayerPrefs.GetInt("spawnGift"));

		int gold = General("gold");
		// Tapping Watch is expected to log the ad bonus call and hide the gift, with no gold
		// granted by the tap itself.
		Assert.Contains("AdmodController.Bonus", Logged("tap Gift/Canvas/Watch"));
		Assert.False(Shown("Gift"));
		Assert.Equal(gold, General("gold"));
		TestGame.NoErrors();
	}
}
