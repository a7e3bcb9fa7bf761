/*
 * Builds the player settings panel from a prefab loaded from Resources at PrefabPath plus
 * PrefabName, then initialises its PlayerSettingGui component. Show forwards to that component
 * before the base panel logic, so Init must run before Show.
 */
namespace MeltaNix
{
    using System;
    using UnityEngine;

    public class PlayerSettingController : UiPanel
    {
        private PlayerSettingGui guiEvent;

        public override void Hide(params object[] args)
        {
            base.Hide(args);
        }

        public override UnityEngine.GameObject Init()
        {
            Debug.Log("GuiPlayerSettingController");
            this.guiObject = UnityEngine.Object.Instantiate(Resources.Load(this.PrefabPath + this.PrefabName)) as UnityEngine.GameObject;
            this.guiEvent = this.guiObject.GetComponent<PlayerSettingGui>();
            this.guiEvent.Init();
            return base.Init();
        }

        public override void Show(params object[] args)
        {
            this.guiEvent.Show();
            base.Show(args);
        }
    }
}
