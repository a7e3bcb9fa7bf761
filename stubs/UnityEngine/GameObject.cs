// Stand-in for the Unity engine: GameObject (components, active state, Find, SendMessage)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool template;
		internal bool keep;
		internal Func<GameObject> builder;

		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			template = Engine.templating;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (!template) Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value) { ChangeState(() => activeSelf = value); }

		public void SetActiveRecursively(bool state)
		{
			ChangeState(() => { foreach (GameObject g in Tree()) g.activeSelf = state; });
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}

		/// <summary>Runs a change, then OnEnable/OnDisable for the objects whose activeInHierarchy changed.</summary>
		internal void ChangeState(Action change)
		{
			List<GameObject> tree = Tree();
			List<bool> was = tree.ConvertAll(g => g.activeInHierarchy);
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == was[i]) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if ((object)m == null) continue;
					if (now) Engine.Wake(m);
					else { m.Disable(); m.StopAllCoroutines(); }
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Wake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>Calls the named method (any access level) on every MonoBehaviour of an active object (or, for a click, of any object).</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, value, options, false);
		}

		internal void SendMessage(string methodName, object value, SendMessageOptions options, bool evenInactive)
		{
			bool any = false;
			if (evenInactive || activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && Engine.Call((MonoBehaviour)c, methodName, value, true)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}

		/// <summary>An active object by name, or by a path "a/b" from a root.</summary>
		public static GameObject Find(string name) { return Find(name, false); }

		/// <summary>Find, also among inactive objects when evenInactive.</summary>
		internal static GameObject Find(string name, bool evenInactive)
		{
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !evenInactive && !g.activeInHierarchy || g.name != parts[0]) continue;
				if (name.StartsWith("/") && g.transform.parent != null) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && (evenInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// Any tag string is accepted here, so a tag that is not defined just finds nothing,
		/// whereas Unity throws for a tag that is not defined in its tag list.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
		}
	}
}
