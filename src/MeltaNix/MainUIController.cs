namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The battle HUD; its prefab root carries the MainUIEvent that runs it.
    /// </summary>
    public class MainUIController : UiPanel
    {
        public MainUIEvent mainUIEvent;

        public override GameObject Init()
        {
            base.Init();
            mainUIEvent = guiObject.GetComponent<MainUIEvent>();
            return guiObject;
        }
    }
}
