// The host's part of the game: as Unity loads a scene and ticks the scripts, this builds the scene named on the command
// line, then reads commands from standard input (see README) and prints every log line and level load.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length != 1 || !Scenes.Known(args[0]))
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SCENE   (SCENE: " + string.Join(", ", Scenes.Names) + ")");
			return 1;
		}
		Engine.Reset();
		Engine.Log += Console.WriteLine;
		Engine.LevelLoaded = level =>
		{
			Console.WriteLine("level " + level);
			Scenes.Load(level);
		};
		Scenes.Load(args[0]);
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Commands.Run(line));
		return 0;
	}
}
