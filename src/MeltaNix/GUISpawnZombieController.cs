/*
 * Wraps the zombie quality picker: Init takes the QualitySettingPanel from the prefab root and
 * sets it up, and Show and Hide pass through to it alongside the base panel.
 */
namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The zombie quality picker; its prefab root carries the QualitySettingPanel.
    /// </summary>
    public class GUISpawnZombieController : UiPanel
    {
        private QualitySettingPanel quality;

        public override GameObject Init()
        {
            base.Init();
            quality = guiObject.GetComponent<QualitySettingPanel>();
            quality.Init();
            return guiObject;
        }

        public override void Show(params object[] args)
        {
            base.Show(args);
            quality.Show();
        }

        /// <summary>
        /// The picker is hidden before the base panel, the reverse of Show's order.
        /// </summary>
        public override void Hide(params object[] args)
        {
            quality.Hide();
            base.Hide(args);
        }
    }
}
