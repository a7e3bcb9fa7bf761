namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The headshot popups; its prefab root carries the ShotPopupPool that spawns them.
    /// </summary>
    public class ShotPopupController : UiPanel
    {
        public ShotPopupPool shotPopup;

        public override GameObject Init()
        {
            base.Init();
            shotPopup = guiObject.GetComponent<ShotPopupPool>();
            return guiObject;
        }
    }
}
