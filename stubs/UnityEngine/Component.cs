// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and coroutines
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool Dead { get { return destroyed || gameObject.destroyed; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Behaviour : Component
	{
		bool on = true;

		/// <summary>Enabling runs OnEnable (and a first Awake) on an active object; disabling runs OnDisable.</summary>
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				MonoBehaviour m = this as MonoBehaviour;
				if ((object)m == null) return;
				if (value) { if (gameObject.activeInHierarchy) Engine.Wake(m); }
				else m.Disable();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal List<Coroutine> routines = new List<Coroutine>();

		internal void Disable()
		{
			if (!live) return;
			live = false;
			Engine.Call(this, "OnDisable");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

		/// <summary>Starts the named IEnumerator method (any access level); StopCoroutine(name) stops it.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo mi = Engine.Method(GetType(), methodName, value != null);
			if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Run((IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}

		Coroutine Run(IEnumerator routine, string name)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + this.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { name = name };
			c.stack.Push(routine);
			routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in routines) if (c.name == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
		}

		internal void StepCoroutines()
		{
			foreach (Coroutine c in routines.ToArray()) if (!c.done && c.Due) c.Step();
			routines.RemoveAll(c => c.done);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine: nested enumerators on a stack; waits for a frame, scaled seconds or another coroutine.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal string name;
		internal bool done;
		int frame;
		double until;
		Coroutine waitFor;

		internal bool Due { get { return Time.frameCount >= frame && Time.now >= until - 1e-6 && (waitFor == null || waitFor.done); } }

		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.ToString()); done = true; return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				frame = Time.frameCount + 1;
				// Any yielded value other than an IEnumerator, WaitForSeconds or Coroutine, null
				// included, resumes on the next frame after Update. In Unity, WaitForEndOfFrame
				// resumes later in the same frame and WaitForFixedUpdate resumes after a physics
				// step.
				until = y is WaitForSeconds ? Time.now + ((WaitForSeconds)y).seconds : 0;
				waitFor = y as Coroutine;
				return;
			}
		}
	}
}
