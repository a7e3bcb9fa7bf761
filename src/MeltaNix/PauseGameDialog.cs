namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The in-battle pause menu; its prefab root carries the GameMenuPanel.
    /// </summary>
    public class PauseGameDialog : UiPanel
    {
        private GameMenuPanel gameMenu;

        public override GameObject Init()
        {
            base.Init();
            gameMenu = guiObject.GetComponent<GameMenuPanel>();
            return guiObject;
        }

        public override void Show(params object[] args)
        {
            base.Show(args);
            gameMenu.Show();
        }
    }
}
