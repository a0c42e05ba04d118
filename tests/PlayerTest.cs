using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts examples/Player's scenes (Boot, then Main) in a fresh world and drives them with the
// Player's own commands; Output holds what the Player prints (Debug and android: lines).
public abstract class PlayerTest : IDisposable
{
	protected readonly StringWriter Output = new StringWriter();
	protected readonly string Persistent = Directory.CreateTempSubdirectory("playertest").FullName;
	readonly TextWriter console = Console.Out;

	protected PlayerTest()
	{
		Console.SetOut(Output);
		Restart();
	}

	// Starts the app (again) on the same persistent folder; first: host commands given before the first wait.
	protected void Restart(params string[] first)
	{
		Scenes.Setup(Persistent);
		Scenes.Start();
		Run(first);
		Run("wait 1");
	}

	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Scenes.Command(line);
		}
	}

	protected T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected int Count(string text)
	{
		return Output.ToString().Split(text).Length - 1;
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(Persistent, true);
	}
}
