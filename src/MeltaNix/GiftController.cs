namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The battle gift drops; its prefab root carries the GiftSpawner that creates them.
    /// </summary>
    public class GiftController : UiPanel
    {
        public GiftSpawner gift;

        public override GameObject Init()
        {
            base.Init();
            gift = guiObject.GetComponent<GiftSpawner>();
            return guiObject;
        }
    }
}
