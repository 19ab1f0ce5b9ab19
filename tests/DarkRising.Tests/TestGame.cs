using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, each test in a fresh save folder and a fresh engine; and what the tests read of it.
public static class TestGame
{
	public static string NewSave()
	{
		// A new GUID folder per test keeps one test's save out of the next.
		string dir = Path.Combine(Path.GetTempPath(), "DarkRisingTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("DARKRISING_DATA", dir);
		return dir;
	}

	// A new player's first start at the scene, after the boot scene has loaded the data.
	public static void Start(string scene = "boot", bool newSave = true)
	{
		if (newSave) NewSave();
		// The engine is reset before starting, so no scene object or singleton carries over from
		// the previous test.
		EngineLoop.Reset();
		Game.Start(scene);
	}

	public static void Restart()
	{
		// Quits and boots again on the same save folder, so only what was persisted survives.
		EngineLoop.Quit();
		Start("boot", false);
	}

	// Mission 1-1 played by a new player's jord from ChooseMission, with its one wave made of these enemies if any are
	// named, its tutorial only if asked, after the save is changed as the test asks. The hero has walked in after 3 s;
	// returns the first enemy of the wave once it has come out.
	public static GameObject Play(string[] wave = null, bool tutorial = false, Action before = null)
	{
		Start("ChooseHero");
		// Marking "firstmap11" keeps mission 1-1's tutorial from running.
		if (!tutorial) PlayerPrefs.SetInt("firstmap11", 1);
		if (before != null) before();
		Manager.Instance.LoadingScene("ChooseMission");
		EngineLoop.Step();
		if (wave != null)
		{
			Mission mission = Manager.Instance.GetMission("map1", "1-1");
			// The loaded mission's waves are replaced in memory after ChooseMission and before
			// Play, so the level spawns only the given enemies.
			mission.listWave.Clear();
			mission.listWave.Add(new Wave());
			mission.listWave[0].listEnemy.AddRange(wave);
		}
		Do("tap Canvas/Levels/Level1", "tap Canvas/Info/Play", "wait 3");
		if (wave == null) return null;
		while (GameManager.instance.listEnemy.Count == 0) EngineLoop.Step();
		return GameManager.instance.listEnemy[0];
	}

	public static string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Game.Command(c);
		return output;
	}

	// Carries out the commands; returns what the game wrote to the console meanwhile (the services' stand-ins say there
	// what was asked of them).
	public static string Logged(params string[] commands)
	{
		// The console is restored in finally, so a failing command cannot leave the output
		// redirected.
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { Do(commands); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	public static void NoErrors()
	{
		Assert.Empty(EngineLoop.Errors);
	}

	public static int General(string key) => int.Parse(Data.GetGeneral()[key].ToString());
	public static string Text(string path) => Game.Find(path).GetComponent<Text>().text;
	public static string Popup() => Text("Manager/PopUp/Message");
	/// <summary>
	/// An object that is present but inactive in the hierarchy counts as not shown.
	/// </summary>
	public static bool Shown(string path) => Game.Find(path) != null && Game.Find(path).activeInHierarchy;
	public static string Scene() => SceneManager.GetActiveScene().name;
}
