/*
 * Revive panel that loads its prefab, keeps the prefab's ReviveController and places the object at
 * y = 1000, then shows or hides that controller alongside the base panel's own Show and Hide.
 */
using UnityEngine;

namespace MeltaNix
{
    public class ReviveView : UiPanel
    {
        private ReviveController reviveUI;

        public ReviveView()
        {
        }

        public override void Hide(params object[] args)
        {
            base.Hide(args);
            reviveUI.Hide();
        }

        public override GameObject Init()
        {
            guiObject =
                Object.Instantiate(Resources.Load(PrefabPath + PrefabName)) as GameObject;

            reviveUI = guiObject.GetComponent<ReviveController>();

            guiObject.transform.position = new Vector3(0, 1000, -0.2436011f);

            return base.Init();
        }

        public override void Show(params object[] args)
        {
            reviveUI.Show();

            base.Show(args);
        }
    }
}
