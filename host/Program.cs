using System;
using UnityEngine;

/// <summary>
/// The start: starts the game server's stand-in, builds scene 0 and runs frames, one command a line from standard input:
/// send OBJECT METHOD [ARG: int, bool or text] | frames N | show (the active labels) |
/// mission ID (start battle ID from the map) | quit.
/// With no input it boots to the title menu and stops.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameServer.Start();
		Scenes.RegisterAll();
		Scenes.Boot();
		Engine.Frames(300);
		Console.WriteLine("State: " + MeltaNix.GameController.instance.gameCurState);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			switch (w.Length == 0 ? "" : w[0])
			{
			case "quit":
				return;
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
			case "send":
				int n;
				bool b;
				GameObject target = GameObject.Find(w[1]);
				if (target == null)
					Console.WriteLine("No active object " + w[1]);
				else if (w.Length < 4)
					target.SendMessage(w[2]);
				else
					target.SendMessage(w[2], int.TryParse(w[3], out n) ? n : bool.TryParse(w[3], out b) ? b : (object)w[3]);
				Engine.Frame();
				break;
			}
		}
	}
}
