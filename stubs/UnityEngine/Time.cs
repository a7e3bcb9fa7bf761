// Stand-in for the Unity engine: Time, Debug, Screen, Input, Application, Handheld, SystemInfo
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	/// <summary>Each frame is a fixed step of 1/30 s, scaled by timeScale.</summary>
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static double now, real;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return Step * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message + ""); }
		public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
		public static void LogError(object message) { Engine.Write("Error: " + message); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	/// <summary>No device input: touches and key presses are set through the stand-in setters; axes read 0.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static void ResetInputAxes() { down.Clear(); }

		/// <summary>Stand-in only: the touches reported until set again.</summary>
		public static void SetTouches(params Touch[] t) { touches.Clear(); touches.AddRange(t); }
		/// <summary>Stand-in only: the key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		internal static void NextFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
		internal static void Clear() { touches.Clear(); pressed.Clear(); down.Clear(); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Destroys every root not kept by DontDestroyOnLoad and runs the scene builder the host registered.</summary>
		public static void LoadLevel(int index) { loadedLevel = index; Engine.Load(index); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class SystemInfo
	{
		/// <summary>A hash of the machine and user names: stable on one machine, like a device id.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("PlayFullScreenMovie " + path);
			return true;
		}
	}
}
