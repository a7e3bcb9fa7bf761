/*
 * UI panel that loads its prefab from Resources, initializes the ReplayPanel component on it, and
 * shows that panel each time this one is shown.
 */
using UnityEngine;

public class ReplayControl : UiPanel
{
    ReplayPanel guiReplay;
    public override void Hide(params object[] args)
    {
        base.Hide(args);
    }

    public override GameObject Init()
    {
        Debug.Log("UIReplayControl");
        // Init must run before Show, because Show calls the guiReplay reference that is only
        // assigned here.
        guiObject = GameObject.Instantiate (Resources.Load (PrefabPath + PrefabName)) as GameObject;
        this.guiReplay = guiObject.GetComponent<ReplayPanel> ();
		this.guiReplay.Init ();
        return base.Init();
    }

    public override void Show(params object[] args)
    {
        guiReplay.Show();
        base.Show(args);
    }
}
