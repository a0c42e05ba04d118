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
