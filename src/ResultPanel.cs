using UnityEngine;

/// <summary>
/// The battle result screen; its prefab root carries the BulletShotRegistry that fills it.
/// </summary>
public class ResultPanel : UiPanel
{
    private BulletShotRegistry result;

    public override GameObject Init()
    {
        base.Init();
        result = guiObject.GetComponent<BulletShotRegistry>();
        return guiObject;
    }

    public override void Show(params object[] args)
    {
        base.Show(args);
        result.ShowMe();
    }
}
