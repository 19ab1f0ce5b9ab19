// The start: plays the Unity player's part. Starts the game at the boot scene (or the scene named as the argument),
// reads the player's input from standard input, one command a line (see README.md), and quits at the end of it.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Game.Start(args.Length > 0 ? args[0] : "boot");
		string line;
		while (!UnityEngine.Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Game.Command(line);
			if (output != null) Console.Write(output);
		}
		Game.Quit();
		return 0;
	}
}
