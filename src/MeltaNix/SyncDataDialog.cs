namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Asks before loading from or saving to the cloud. Args: { SyncDialogMode, bool }; the mode
    /// picks which of the children "BtnLoadData" and "BtnSaveData" shows. Confirming starts the
    /// load or save in GameController; "BtnClose" cancels.
    /// </summary>
    public class SyncDataDialog : UiPanel
    {
        public override GameObject Init()
        {
            base.Init();
            PanelButton.Bind(guiObject, "BtnLoadData", () => Confirm(true));
            PanelButton.Bind(guiObject, "BtnSaveData", () => Confirm(false));
            PanelButton.Bind(guiObject, "BtnClose", () => Hide());
            return guiObject;
        }

        public override void Show(params object[] args)
        {
            bool load = (SyncDialogMode)args[0] == SyncDialogMode.BtnLoadData;
            guiObject.transform.Find("BtnLoadData").gameObject.SetActive(load);
            guiObject.transform.Find("BtnSaveData").gameObject.SetActive(!load);
            base.Show(args);
        }

        private void Confirm(bool load)
        {
            GameController.instance.isConfirmedLoadData = load;
            GameController.instance.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADDATA;
            Hide();
        }
    }
}
