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

	/// <summary>
	/// Writes the test's PlayerPrefs file as long play leaves it: the tutorial's save, with these
	/// lines in its format ("s\tgameMoney\t19") in place of its own for the same keys.
	/// </summary>
	protected static void Saved(params string[] lines)
	{
		Func<string, string> key = l => l.Substring(0, l.LastIndexOf('\t'));
		File.WriteAllLines(PrefsFile, File.ReadAllLines(tutorialSave).Where(l => !lines.Any(s => key(s) == key(l))).Concat(lines));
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

	/// <summary>
	/// From the map into a battle (1 by default), past its zombie preview or touch prompt; a game
	/// not started yet boots to the map first.
	/// </summary>
	protected static BattleManager Play(int mission = 1)
	{
		if (GameController.instance == null)
			BootToMap();
		Run("mission " + mission, "frames 103", "send TouchPopup OnTouch", "send LoadingManager OnTouchToPlay", "frames 2");
		return BattleManager.instance;
	}

	/// <summary>A new player's clicks on the tutorial's NPC bubbles, one a step, until it ends.</summary>
	protected static void ClickThroughTutorial()
	{
		for (int i = 0; i < 10 && TutorialManager.isTutorialPlay; i++)
			Run("send NpcBubble(Clone) OnClick");
	}
}
