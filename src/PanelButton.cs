using System;
using UnityEngine;

/// <summary>
/// A button on a UiPanel prefab: the OnClick that NGUI sends runs the action its panel bound.
/// </summary>
public class PanelButton : MonoBehaviour
{
    public Action onClick;

    /// <summary>
    /// Binds the child button called name of a panel's root to action.
    /// </summary>
    public static void Bind(GameObject root, string name, Action action)
    {
        root.transform.Find(name).gameObject.AddComponent<PanelButton>().onClick = action;
    }

    private void OnClick()
    {
        onClick();
    }
}
