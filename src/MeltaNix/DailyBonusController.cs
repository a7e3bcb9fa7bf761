namespace MeltaNix
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The daily bonus; its prefab root carries the DailyGiftDialog, which shows itself only on a
    /// day that has a gift.
    /// </summary>
    public class DailyBonusController : UiPanel
    {
        private DailyGiftDialog dialog;

        public override GameObject Init()
        {
            base.Init();
            dialog = guiObject.GetComponent<DailyGiftDialog>();
            dialog.Init();
            return guiObject;
        }

        public override void Show(params object[] args)
        {
            guiObject.SetActive(false);
            dialog.ShowMe(DateTime.Now);
            isShowing = guiObject.activeSelf;
        }
    }
}
