// Stand-in for the Unity engine: enums
namespace UnityEngine
{
	/// <summary>
	/// Numbered 0, 1, 2 here; Unity numbers Moved, Ended and Canceled 1, 3 and 4.
	/// </summary>
	public enum AnimationCullingType { AlwaysAnimate }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { PlayNow = 2 }
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Moved, Ended, Canceled }
	public enum FullScreenMovieControlMode { Hidden }
	public enum RuntimePlatform { OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 18 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
}
