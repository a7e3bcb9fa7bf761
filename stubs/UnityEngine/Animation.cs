// Stand-in for the Unity engine: legacy Animation (states by name, clip events fired by SendMessage), AnimationCurve
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<string> queued = new List<string>();
		public AnimationCullingType cullingType;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}

		/// <summary>The fade is not modelled: the others of the layer stop at once.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			// targetWeight and fadeLength are ignored; Unity fades the state's weight toward
			// targetWeight.
			AnimationState s = this[animation];
			if (s == null) return;
			s.enabled = true;
		}

		/// <summary>
		/// fadeLength is ignored: there is no crossfade, unlike Unity.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }

		/// <summary>PlayNow plays from the start at once (the engine plays a fresh copy); CompleteOthers waits until nothing plays.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			if (queue == QueueMode.PlayNow && this[animation] != null) this[animation].time = 0;
			if (queue == QueueMode.PlayNow || !states.Any(s => s.enabled)) Play(animation);
			else queued.Add(animation);
			// Gives the named state itself, whereas Unity gives the queued copy it made.
			return this[animation];
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
			queued.Clear();
		}

		/// <summary>
		/// Does nothing, whereas Unity applies the animations' current state to the objects.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				float from = s.time, len = s.length;
				s.time += dt * s.speed;
				// PingPong wraps forward like Loop here, whereas Unity plays it back and forth.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
				{
					while (len > 0 && s.time >= len)
					{
						Fire(s, from, len, true);
						s.time -= len;
						from = 0;
					}
					Fire(s, from, s.time, false);
				}
				else if (s.time >= len)
				{
					Fire(s, from, len, true);
					if (mode == WrapMode.ClampForever) s.time = len;
					else { s.enabled = false; s.time = 0; }
				}
				else Fire(s, from, s.time, false);
			}
			if (queued.Count > 0 && !states.Any(s => s.enabled)) { Play(queued[0]); queued.RemoveAt(0); }
		}

		void Fire(AnimationState s, float from, float to, bool toInclusive)
		{
			foreach (AnimationEvent e in s.clip.events.ToArray())
			{
				float t = Mathf.Max(e.time, 0);
				if (t < from || t > to || t == to && !toInclusive) continue;
				bool any = false;
				// Passes floatParameter whatever the receiver's parameter type, whereas Unity
				// matches string, int, float, object or AnimationEvent parameters.
				foreach (MonoBehaviour m in gameObject.GetComponents<MonoBehaviour>()) if (Engine.Call(m, e.functionName, e.floatParameter, true)) any = true;
				if (!any) Debug.LogError("AnimationEvent '" + e.functionName + "' on " + name + " has no receiver!");
			}
		}
	}

	public sealed class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f, time;
		public int layer;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	/// <summary>A stand-in clip lasts 1 s unless length is set.</summary>
	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; set; } = 1f;

		/// <summary>Stores a copy, as the engine does.</summary>
		public void AddEvent(AnimationEvent evt)
		{
			events.Add(new AnimationEvent { functionName = evt.functionName, time = evt.time, floatParameter = evt.floatParameter });
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time, floatParameter;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys, clamped at the ends.</summary>
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}
}
