// Stands in for the Unity player and the native host: starts the scenes, then reads the host's commands, one a line, and runs frames.
using System;
using System.IO;

static class Program
{
	static void Main(string[] args)
	{
		Scenes.Setup(args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory("player").FullName);
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null && Scenes.Command(line))
		{
		}
	}
}
