// Stand-in for NGUI: tweens that reach their end value over their duration in the frame loop.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public int tweenGroup;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor, last;
	bool forward = true;

	public void Play() { Play(true); }

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = forward ? 0f : 1f;
		Sample(factor);
	}

	protected void OnEnable() { last = Time.realtimeSinceStartup; }

	/// <summary>NGUI tweens ignore the time scale: they run on real time.</summary>
	protected void Update()
	{
		float now = Time.realtimeSinceStartup, step = duration > 0f ? (now - last) / duration : 1f;
		last = now;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor);
		if (factor == (forward ? 1f : 0f))
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
		}
	}

	protected abstract void Sample(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	/// <summary>Fades every widget under the object, not only its own.</summary>
	public bool isEffectAll;

	protected override void Sample(float f)
	{
		UIWidget[] widgets = isEffectAll ? GetComponentsInChildren<UIWidget>() : GetComponents<UIWidget>();
		foreach (UIWidget w in widgets)
		{
			Color c = w.color;
			c.a = from + (to - from) * f;
			w.color = c;
		}
	}
}
