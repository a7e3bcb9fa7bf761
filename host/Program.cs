using System;
using System.Linq;
using MeltaNix;
using UnityEngine;

/// <summary>
/// The start: starts the game server's stand-in, builds scene 0 (or, with a scene name or index as
/// its argument, starts in that scene as the editor does) and runs frames, one command a line from
/// standard input (see Run). At the end of input the app quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		GameServer.Start();
		Scenes.RegisterAll();
		Scenes.Boot(args.Length == 0 ? SceneId.DeathzoneCity : Enum.Parse<SceneId>(args[0], true));
		Engine.Frames(300);
		Console.WriteLine("State: " + GameController.instance.gameCurState);
		while (Run(Console.ReadLine() ?? "quit"))
		{
		}
	}

	/// <summary>
	/// One command; false after quit (Application.Quit):
	/// send OBJECT METHOD [ARG: an object's name, int, bool or text] (a click on OBJECT, active or not) |
	/// key KEYCODE | drag DX DY (a finger on the left half) | pause | resume (the app) |
	/// type OBJECT TEXT (into an input's label) | mission ID (start battle ID from the map) |
	/// frames N | show (the active labels) | quit.
	/// </summary>
	public static bool Run(string line)
	{
		string[] w = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length == 0 ? "" : w[0])
		{
		case "quit":
			Application.Quit();
			return false;
		case "mission":
			Scenes.StartMission(int.Parse(w[1]));
			break;
		case "frames":
			Engine.Frames(int.Parse(w[1]));
			break;
		case "show":
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
				if (label.text != "")
					Console.WriteLine(label.name + ": " + label.text);
			break;
		case "key":
			Input.PressKey(Enum.Parse<KeyCode>(w[1]));
			Engine.Frame();
			break;
		case "drag":
			Vector2 from = new Vector2(Screen.width / 4, Screen.height / 2);
			foreach (Vector2 at in new[] { from, new Vector2(from.x + float.Parse(w[1]), from.y + float.Parse(w[2])) })
			{
				Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = at });
				Engine.Frame();
			}
			Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = from });
			Engine.Frame();
			Input.SetTouches();
			break;
		case "pause":
		case "resume":
			Engine.Broadcast("OnApplicationPause", w[0] == "pause");
			Engine.Frame();
			break;
		case "type":
			GameObject input = Target(w[1]);
			if (input != null)
				input.GetComponent<UILabel>().text = string.Join(" ", w.Skip(2));
			break;
		case "send":
			GameObject target = Target(w[1]), arg = w.Length < 4 ? null : Engine.Find(w[3]);
			int n;
			bool b;
			if (target != null)
				Engine.Click(target, w[2], w.Length < 4 ? null : arg != null ? arg : int.TryParse(w[3], out n) ? n : bool.TryParse(w[3], out b) ? b : (object)w[3]);
			Engine.Frame();
			break;
		}
		return true;
	}

	static GameObject Target(string name)
	{
		GameObject go = Engine.Find(name);
		if (go == null)
			Console.WriteLine("No object " + name);
		return go;
	}
}
