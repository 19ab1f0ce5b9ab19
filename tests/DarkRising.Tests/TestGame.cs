using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, each test in a fresh save folder and a fresh engine.
public static class TestGame
{
	public static string NewSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "DarkRisingTests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("DARKRISING_DATA", dir);
		return dir;
	}

	// A new player's first start at the scene, after the boot scene has loaded the data.
	public static void Start(string scene = "boot", bool newSave = true)
	{
		if (newSave) NewSave();
		EngineLoop.Reset();
		Game.Start(scene);
	}

	public static void Restart()
	{
		EngineLoop.Quit();
		Start("boot", false);
	}

	public static string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Game.Command(c);
		return output;
	}

	public static void NoErrors()
	{
		Assert.Empty(EngineLoop.Errors);
	}
}
