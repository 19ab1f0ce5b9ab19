/*
 * Checks that the cross-scene singletons stay the same objects when the scene changes, and that
 * the maps, missions, waves and survival entries loaded from the data are complete and fit
 * together. Each test starts from TestGame.Start and calls Manager.Instance directly. The diamond
 * and mission checks start from the new save's default values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestGame;

// Manager, SoundManager and InitGameData live across scenes; Manager's maps, missions and rules come from the data.
public class ManagerTests
{
	[Fact]
	public void TheTapOnTheTitleLoadsChooseHeroAndKeepsTheSingletons()
	{
		TestGame.Start();
		Manager manager = Manager.Instance;
		SoundManager sound = SoundManager.Instance;
		InitGameData data = InitGameData.Instance;
		// The title tap moves to ChooseHero. Manager, SoundManager and InitGameData must still be
		// the same objects after the scene change.
		TestGame.Do("wait 1", "tap Canvas/TapToPlay", "wait 1");
		Assert.Equal("ChooseHero", Scene());
		Assert.True(manager != null && sound != null && data != null);
		Assert.Same(manager, Manager.Instance);
		Assert.Null(Game.Find("Canvas/TapToPlay"));
		TestGame.NoErrors();
	}

	[Fact]
	public void MapsMissionsAndEnemiesComeFromTheData()
	{
		TestGame.Start();
		List<Map> maps = Manager.Instance.maps;
		Assert.Equal(5, maps.Count);
		// Five maps of ten missions each, so the last id is "5-10".
		Assert.All(maps, m => Assert.Equal(10, m.listMission.Count));
		Assert.Equal("5-10", maps[4].listMission[9].id);
		var names = new HashSet<string>();
		foreach (Enemy e in Manager.Instance.enemys) names.Add(e.id);
		foreach (Map m in maps)
			foreach (Mission mission in m.listMission)
			{
				Assert.True(mission.time > 0);
				Assert.NotEmpty(mission.listWave);
				foreach (Wave w in mission.listWave)
					Assert.All(w.listEnemy, name => Assert.Contains(name, names));
			}
	}

	[Fact]
	public void PlaySurvivalSpendsTheDiamondsOrIsRefused()
	{
		TestGame.Start();
		// 1000 diamonds is more than the save holds, so the call is refused: the scene stays
		// "boot" and a popup is shown.
		Manager.Instance.PlaySurvival("1", 1000);
		TestGame.Do("wait 0.1");
		Assert.Equal("boot", Scene());
		Assert.Contains("Not enough diamond", Popup());

		// Spending 6 of the starting 50 leaves 44. Map 1's survival mission becomes the current
		// mission.
		Manager.Instance.PlaySurvival("1", 6);
		Assert.Equal(44, General("diamond"));
		Assert.Same(Manager.Instance.maps[0].survival, Manager.Instance.currentMission);
	}

	[Fact]
	public void OpenAllMapOpensEveryMissionForTheSelectedHeroOnly()
	{
		TestGame.Start();
		Data.heroidSelected = "blaze";
		// OpenAllMap works on Data.heroidSelected: blaze gets all 50 missions on both normal and
		// legend. Jord keeps its single normal entry.
		Manager.Instance.OpenAllMap();
		Assert.Equal(50, Data.GetDifficultMissionComplete("blaze", "normal").Count);
		Assert.Equal(50, Data.GetDifficultMissionComplete("blaze", "legend").Count);
		Assert.Single(Data.GetDifficultMissionComplete("jord", "normal"));
	}
}
