namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The battle settings; its prefab root carries the SettingsPanel, which is given the scene
    /// parts it toggles when the panel is built in the battle scene.
    /// </summary>
    public class OptionsPanel : UiPanel
    {
        private SettingsPanel settings;

        public override GameObject Init()
        {
            base.Init();
            settings = guiObject.GetComponent<SettingsPanel>();
            settings.Init();
            settings.goAllZombie = GameObject.Find("GAARPSAI");
            settings.goFence = GameObject.Find("Fence");
            settings.goScene = GameObject.Find("Scene");
            settings.goGun = GameController.instance.player.gun.gameObject;
            return guiObject;
        }

        public override void Show(params object[] args)
        {
            base.Show(args);
            settings.Show();
        }
    }
}
