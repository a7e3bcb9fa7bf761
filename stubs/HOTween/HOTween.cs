// Stand-in for HOTween: a small tween engine moving named fields/properties over scaled time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}

namespace Holoville.HOTween.Plugins
{
	internal static class PluginsPlaceholder { }
}

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInCubic, EaseOutCubic }

	public class TweenEvent
	{
		public object[] parms;
	}

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete, onUpdate;
		internal TweenDelegate.TweenCallbackWParms onUpdateW;
		internal object[] updateParms;

		public TweenParms Prop(string name, object endValue) { props.Add(new KeyValuePair<string, object>(name, endValue)); return this; }
		public TweenParms Ease(EaseType e) { ease = e; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback f) { onUpdate = f; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms f, params object[] p) { onUpdateW = f; updateParms = p; return this; }
	}

	public class Tweener
	{
		class Prop { public MemberInfo member; public object from, to; }

		public float timeScale = 1f;
		public bool isComplete;
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly List<Prop> props = new List<Prop>();
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			foreach (KeyValuePair<string, object> p in parms.props)
			{
				MemberInfo m = null;
				for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
				{
					BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					m = (MemberInfo)t.GetField(p.Key, f) ?? t.GetProperty(p.Key, f);
				}
				object from = Get(m);
				props.Add(new Prop { member = m, from = from is Quaternion ? ((Quaternion)from).eulerAngles : from, to = p.Value });
			}
		}

		object Get(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target); }

		void Set(MemberInfo m, object v)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v);
		}

		float Eased(float t)
		{
			switch (parms.ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInQuad: return t * t;
				case EaseType.EaseInCubic: return t * t * t;
				case EaseType.EaseOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				default: return 1f - (1f - t) * (1f - t);
			}
		}

		internal void Advance(float dt)
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			if (!ReferenceEquals(o, null) && o == null) { Kill(); return; }
			elapsed = Math.Min(duration, elapsed + dt);
			float e = Eased(duration > 0f ? elapsed / duration : 1f);
			foreach (Prop p in props)
			{
				Type type = p.member is FieldInfo ? ((FieldInfo)p.member).FieldType : ((PropertyInfo)p.member).PropertyType;
				if (p.from is Vector3)
				{
					Vector3 v = (Vector3)p.from + ((Vector3)p.to - (Vector3)p.from) * e;
					Set(p.member, type == typeof(Quaternion) ? (object)Quaternion.Euler(v) : v);
				}
				else
				{
					// This stub handles only Vector3, Quaternion and numeric members, while
					// HOTween also tweens other types such as Color through its plugins.
					float a = Convert.ToSingle(p.from), v = a + (Convert.ToSingle(p.to) - a) * e;
					Set(p.member, type == typeof(int) ? (object)(int)Math.Round(v) : v);
				}
			}
			if (parms.onUpdate != null) parms.onUpdate();
			if (parms.onUpdateW != null) parms.onUpdateW(new TweenEvent { parms = parms.updateParms });
			if (elapsed >= duration)
			{
				isComplete = true;
				Kill();
				if (parms.onComplete != null) parms.onComplete();
			}
		}

		public void Complete()
		{
			if (!isComplete && HOTween.tweens.Contains(this)) Advance(duration);
		}

		public void Kill() { HOTween.tweens.Remove(this); }
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms);
			tweens.Add(t);
			Engine.OnFrame -= Step;
			Engine.OnFrame += Step;
			return t;
		}

		static void Step()
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (tweens.Contains(t)) t.Advance(Time.deltaTime * t.timeScale);
			}
		}
	}
}
