/*
 * Shows a popup with text and, on touch, hides it and runs the stored action. Show moves it to
 * showPos and replaces the action, Hide moves it off to hidePos and deactivates it, and Start
 * hides it at first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class TouchPopup : SingletonMono<TouchPopup>
{
    public UILabel txt;

    private Action touchAction;

	/// <summary>
	/// Add and remove combine the handler into touchAction under a lock; Show overwrites whatever
	/// they built.
	/// </summary>
	private event Action action
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			touchAction = (Action)Delegate.Combine(touchAction, value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			touchAction = (Action)Delegate.Remove(touchAction, value);
		}
	}

    private static Vector3 showPos = new Vector3(0f, 0f, -800f);

    private static Vector3 hidePos = new Vector3(0f, 1000f, -800f);

    public void Hide()
    {
        base.gameObject.transform.localPosition = hidePos;
        base.gameObject.SetActiveRecursively(false);
    }

    public void Init()
    {
    }

    private void OnTouch()
    {
        Debug.Log("Here");
        // With no action stored, a touch does nothing and the popup stays open.
        if (touchAction != null)
        {
            // Hiding first lets the action call Show again without the new popup being hidden
            // afterwards.
            Hide();
            touchAction();
        }
    }

    public void Show(string _txt, Action _action)
    {
        base.gameObject.transform.localPosition = showPos;
        txt.text = _txt;
        touchAction = _action;
        base.gameObject.SetActiveRecursively(true);
    }

    private void Start()
    {
        Hide();
    }
}
