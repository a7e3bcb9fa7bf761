// Stand-in for the Unity engine: the frame loop, scene/prefab registry and message dispatch (stand-in only API)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Does the engine's part: the host and tests register scenes and prefabs and run frames.</summary>
	public static class Engine
	{
		public static List<string> Log = new List<string>();
		public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static event Action OnFrame;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static bool templating;
		static int building;
		static double fixedTime;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Awake/OnEnable pending, Start, FixedUpdate, triggers, Update, coroutines, LateUpdate, animations, OnFrame, destroys; then time advances.</summary>
		public static void Frame()
		{
			Input.NextFrame();
			Flush();
			foreach (MonoBehaviour m in Live()) if (!m.started && m.live && !m.Dead) { m.started = true; Call(m, "Start"); }
			for (fixedTime += Time.deltaTime; Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime) Run("FixedUpdate");
			Triggers();
			Run("Update");
			foreach (GameObject g in objects.ToArray())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray()) if (m.routines.Count > 0) m.StepCoroutines();
			Run("LateUpdate");
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy) foreach (Animation a in g.GetComponents<Animation>()) if (a.enabled) a.Advance(Time.deltaTime);
			if (OnFrame != null) OnFrame();
			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			objects.RemoveAll(g => g.destroyed);
			Time.now += Time.deltaTime;
			Time.real += Time.Step;
			Time.frameCount++;
		}

		/// <summary>For tests: destroys every object (also DontDestroyOnLoad ones), resets time, input and PlayerPrefs in memory and the log; keeps registrations.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear();
			toDestroy.Clear();
			touching.Clear();
			pending.Clear();
			building = 0;
			templating = false;
			fixedTime = Time.now = Time.real = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Application.loadedLevel = 0;
			PlayerPrefs.Clear();
			Resources.cache.Clear();
			Input.Clear();
			Social.Clear();
			Log.Clear();
		}

		/// <summary>
		/// The physics step's triggers: where a trigger collider starts to overlap another collider of
		/// the active objects, both objects get OnTriggerEnter with the other; OnTriggerExit when they part.
		/// </summary>
		static void Triggers()
		{
			var boxes = new List<(Collider c, Vector3 min, Vector3 max)>();
			foreach (Collider c in objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled))
			{
				Vector3 min, max;
				if (c.WorldBox(out min, out max)) boxes.Add((c, min, max));
			}
			HashSet<(Collider, Collider)> was = touching;
			touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					var a = boxes[i];
					var b = boxes[j];
					if ((a.c.isTrigger || b.c.isTrigger) && a.c.gameObject != b.c.gameObject
						&& a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z)
						touching.Add((a.c, b.c));
				}
			foreach ((Collider, Collider) pair in touching.Except(was).ToList()) Meet("OnTriggerEnter", pair);
			foreach ((Collider, Collider) pair in was.Except(touching).ToList()) Meet("OnTriggerExit", pair);
		}

		/// <summary>A trigger message to both objects of a pair, unless either collider has gone.</summary>
		static void Meet(string message, (Collider a, Collider b) pair)
		{
			if (pair.a.destroyed || pair.b.destroyed) return;
			pair.a.gameObject.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
			pair.b.gameObject.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Write(string line)
		{
			Log.Add(line);
			Console.WriteLine(line);
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.live).ToList();
		}

		static void Run(string message)
		{
			foreach (MonoBehaviour m in Live()) if (m.started && m.live && !m.Dead) Call(m, message);
		}

		/// <summary>Sends a message to every script of the active objects, as the engine does with OnApplicationPause and OnApplicationQuit.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (MonoBehaviour m in Live()) Call(m, message, arg, true);
		}

		/// <summary>An object by name or path "a/b", an active one first, else an inactive one, as a scene's reference to it reaches it.</summary>
		public static GameObject Find(string name)
		{
			return GameObject.Find(name) ?? GameObject.Find(name, true);
		}

		/// <summary>What a click does: with UICamera.hoveredObject on target, the message goes to target's scripts, active or not, as a scene button reaches its target.</summary>
		public static void Click(GameObject target, string method, object arg = null)
		{
			GameObject was = UICamera.hoveredObject;
			UICamera.hoveredObject = target;
			target.SendMessage(method, arg, SendMessageOptions.RequireReceiver, true);
			UICamera.hoveredObject = was;
		}

		internal static void Load(int index)
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			Action build;
			if (scenes.TryGetValue(index, out build)) Building(build, false);
			else Debug.LogError("Level " + index + " is not registered");
		}

		/// <summary>Runs a builder with Awake/OnEnable held back until it has set every field, as a scene or prefab load does.</summary>
		internal static void Building(Action build, bool template)
		{
			bool was = templating;
			templating = template;
			building++;
			try { build(); }
			finally { templating = was; building--; }
			if (building == 0) Flush();
		}

		internal static GameObject Build(Func<GameObject> build, bool template, bool remember)
		{
			GameObject go = null;
			Building(() => go = build(), template);
			if (remember) go.builder = build;
			return go;
		}

		internal static GameObject CloneTree(GameObject src, Transform parent)
		{
			GameObject g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
			g.SetActive(src.activeSelf);
			g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform) continue;
				Component k = (Component)c.Copy();
				k.gameObject = g;
				MonoBehaviour m = k as MonoBehaviour;
				if ((object)m != null) { m.awoken = m.started = m.live = false; m.routines = new List<Coroutine>(); }
				g.components.Add(k);
				if ((object)m != null && g.activeInHierarchy) Wake(m);
			}
			foreach (Transform t in src.transform.children.ToArray()) CloneTree(t.gameObject, g.transform);
			return g;
		}

		/// <summary>As the engine's Instantiate does: fields of the copies that point into the original tree point at the copies.</summary>
		internal static GameObject Remap(GameObject src, GameObject clone)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Pair(src, clone, map);
			object to;
			foreach (object k in map.Values.ToArray())
				for (Type t = k.GetType(); k is Component && !(k is Transform) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(k);
						Array a = v as Array;
						if (v != null && map.TryGetValue(v, out to)) f.SetValue(k, to);
						else if (a != null && a.Rank == 1 && a.Cast<object>().Any(e => e != null && map.ContainsKey(e)))
						{
							Array b = (Array)a.Clone();
							for (int i = 0; i < b.Length; i++) if (b.GetValue(i) != null && map.TryGetValue(b.GetValue(i), out to)) b.SetValue(to, i);
							f.SetValue(k, b);
						}
					}
			return clone;
		}

		static void Pair(GameObject a, GameObject b, Dictionary<object, object> map)
		{
			map[a] = b;
			for (int i = 0; i < a.components.Count; i++) map[a.components[i]] = b.components[i];
			for (int i = 0; i < a.transform.children.Count; i++) Pair(a.transform.children[i].gameObject, b.transform.children[i].gameObject, map);
		}

		static void Flush()
		{
			while (pending.Count > 0)
			{
				MonoBehaviour[] list = pending.ToArray();
				pending.Clear();
				foreach (MonoBehaviour m in list) Wake(m);
			}
		}

		/// <summary>Awake once, then OnEnable, for a component of an active object (held back while a builder runs).</summary>
		internal static void Wake(MonoBehaviour m)
		{
			if (m.gameObject.template || m.Dead) return;
			if (building > 0) { pending.Add(m); return; }
			if (!m.gameObject.activeInHierarchy) return;
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.enabled && !m.live && !m.Dead && m.gameObject.activeInHierarchy) { m.live = true; Call(m, "OnEnable"); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			Component k = o as Component;
			if ((object)g != null)
			{
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToArray()) Kill(c);
				g.destroyed = true;
				g.transform.Detach();
			}
			else if (k is Transform) Debug.LogError("Can't destroy Transform component of " + k.name);
			else if ((object)k != null) { Kill(k); k.gameObject.components.Remove(k); }
			else o.destroyed = true;
		}

		static void Kill(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if ((object)m != null)
			{
				m.Disable();
				m.StopAllCoroutines();
				if (m.awoken) Call(m, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>The method a message names, any access level, declared on the script's class or a base; one taking an argument is preferred when one is given.</summary>
		internal static MethodInfo Method(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo[] all = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(mi => mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1).ToArray();
				found = all.FirstOrDefault(mi => mi.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault();
			}
			return methods[key] = found;
		}

		/// <summary>Calls a message; like the engine, an exception is logged, not thrown. Returns whether a receiver exists.</summary>
		internal static bool Call(MonoBehaviour m, string name, object arg = null, bool withArg = false)
		{
			MethodInfo mi = Method(m.GetType(), name, withArg && arg != null);
			if (mi == null) return false;
			ParameterInfo[] ps = mi.GetParameters();
			if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
			try
			{
				System.Collections.IEnumerator e = mi.Invoke(m, ps.Length == 0 ? null : new[] { arg }) as System.Collections.IEnumerator;
				if (e != null) m.StartCoroutine(e);
			}
			catch (TargetInvocationException x) { Debug.LogError(x.InnerException); }
			catch (ArgumentException x) { Debug.LogError(name + ": " + x.Message); }
			return true;
		}
	}
}
