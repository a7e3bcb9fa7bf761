using System;
using System.IO;
using System.Linq;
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
	/// <summary>The PlayerPrefs file of a new player who played the tutorial through; made once a run.</summary>
	static string tutorialSave;

	protected GameTest()
	{
		if (tutorialSave == null)
		{
			Reset();
			Boot(newPlayer: true);
			ClickThroughTutorial();
			Run("send GameController SuperMenuPlay", "frames 300", "pause", "resume");
			tutorialSave = PrefsFile;
		}
		Reset();
	}

	protected static GameController Game { get { return GameController.instance; } }

	protected static string PrefsFile { get { return Environment.GetEnvironmentVariable("GAME_PREFS_PATH"); } }

	static void Reset()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Engine.Reset();
		StaticCache.Clear();
		Scenes.RegisterAll();
	}

	/// <summary>Runs host commands (Program.Run), as a user types them.</summary>
	protected static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	/// <summary>
	/// Writes the tutorial's save with these lines ("type TAB key TAB value", the file's own format)
	/// in place of its own: a state that only long play gives.
	/// </summary>
	protected static void Save(params string[] lines)
	{
		File.WriteAllLines(PrefsFile, File.ReadAllLines(tutorialSave).Where(l => !lines.Any(n => n.Split('\t')[1] == l.Split('\t')[1])).Concat(lines));
	}

	/// <summary>
	/// Starts scene 0 and runs frames until the title menu is up: a new player, or else a player
	/// past the tutorial (the test's own save if it has one, else the tutorial's).
	/// </summary>
	protected static GameController Boot(int frames = 60, bool newPlayer = false)
	{
		if (!newPlayer && !File.Exists(PrefsFile))
			File.Copy(tutorialSave, PrefsFile);
		Scenes.Boot();
		Engine.Frames(frames);
		return GameController.instance;
	}

	/// <summary>From the title menu to the map: No to the cloud data question, then the Play button.</summary>
	protected static GameController BootToMap()
	{
		Boot();
		GameObject.Find("MessageBox").SendMessage("OnBtnNo");
		GameObject.Find("GameController").SendMessage("SuperMenuPlay");
		Engine.Frames(300);
		return GameController.instance;
	}

	/// <summary>A new player's clicks on the tutorial's NPC bubbles, one a step, until it ends.</summary>
	protected static void ClickThroughTutorial()
	{
		for (int i = 0; i < 10 && TutorialManager.isTutorialPlay; i++)
			Run("send NpcBubble(Clone) OnClick");
	}
}
