using System;
using UnityEngine;

/// <summary>
/// A screen or dialog held by MainUIManager: Init builds guiObject from the prefab at
/// PrefabPath + PrefabName, Show and Hide turn it on and off.
/// </summary>
[Serializable]
public class UiPanel
{
    public GameObject guiObject;

    public string PrefabPath;

    public string PrefabName;

    public bool isShowing;

    public virtual GameObject Init()
    {
        if (guiObject == null)
        {
            guiObject = UnityEngine.Object.Instantiate(Resources.Load(PrefabPath + PrefabName)) as GameObject;
        }
        return guiObject;
    }

    public virtual void Show(params object[] args)
    {
        guiObject.SetActive(true);
        isShowing = true;
    }

    public virtual void Hide(params object[] args)
    {
        guiObject.SetActive(false);
        isShowing = false;
    }
}
