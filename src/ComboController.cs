/*
 * Creates the combo panel by loading its prefab from Resources and initializing its Combo
 * component. Each Show calls the combo's ShowMe before the base Show, so Init must run first.
 */
using UnityEngine;

public class ComboController : UiPanel
{
    public Combo combo;

    public override void Hide(params object[] args)
    {
        base.Hide(args);
    }

    public override GameObject Init()
    {
        guiObject = Object.Instantiate(Resources.Load(PrefabPath + PrefabName)) as GameObject;
        combo = guiObject.GetComponent<Combo>();
        combo.Init();
        return base.Init();
    }

    public override void Show(params object[] args)
    {
        combo.ShowMe();
        base.Show(args);
    }
}
