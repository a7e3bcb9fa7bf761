// Stand-in for the Unity engine: Object (identity, destroyed == null, Instantiate, Destroy, Find*)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }
		internal virtual bool Dead { get { return destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.Dead, bn = (object)b == null || b.Dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && Dead; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Uses the short type name, as "Player (GameObject)", where Unity gives the full name, as
		/// "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		/// <summary>A GameObject made by a prefab builder is rebuilt by it; any other is copied shallowly.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original is Component ? ((Component)original).gameObject : original as GameObject;
			if ((object)go == null) return original.Copy();
			GameObject clone = go.builder != null ? Engine.Build(go.builder, false, true) : Engine.Build(() => Engine.Remap(go, Engine.CloneTree(go, null)), false, false);
			clone.name = go.name + "(Clone)";
			return original is Component ? clone.GetComponent(original.GetType()) : (Object)clone;
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null && !Engine.toDestroy.Contains(obj)) Engine.toDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			go.transform.root.gameObject.keep = true;
		}

		static IEnumerable<Object> All(Type t)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components) if (t.IsInstanceOfType(c)) yield return c;
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = All(type).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return All(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
		public static Object FindObjectOfType(Type type) { return All(type).FirstOrDefault(); }
	}
}
