using System;
using System.IO;
using MeltaNix;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine (no objects, empty PlayerPrefs in a file of its own, the
/// game's static state cleared as on a new start) with the host's scenes and prefabs registered.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Engine.Reset();
		StaticCache.Clear();
		Scenes.RegisterAll();
	}

	protected static GameController Game { get { return GameController.instance; } }

	/// <summary>Runs host commands (Program.Run), as a user types them.</summary>
	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	/// <summary>Starts scene 0 and runs frames until the title menu is up.</summary>
	protected static GameController Boot(int frames = 60)
	{
		Scenes.Boot();
		Engine.Frames(frames);
		return GameController.instance;
	}

	/// <summary>From the title menu to the map, as the Play button does.</summary>
	protected static GameController BootToMap()
	{
		Boot();
		GameObject.Find("GameController").SendMessage("SuperMenuPlay");
		Engine.Frames(300);
		return GameController.instance;
	}
}
