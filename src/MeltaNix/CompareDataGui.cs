namespace MeltaNix
{
    using SimpleJSON;
    using UnityEngine;

    /// <summary>
    /// Shows the save data to be synchronised with the cloud in its UILabel. "BtnOK" starts the
    /// load or save in GameController, "BtnClose" cancels.
    /// </summary>
    public class CompareDataGui : UiPanel
    {
        private bool isConfirmedLoadData;

        public override GameObject Init()
        {
            base.Init();
            PanelButton.Bind(guiObject, "BtnOK", Confirm);
            PanelButton.Bind(guiObject, "BtnClose", () => Hide());
            return guiObject;
        }

        public void SetData(bool isConfirmedLoadData, JsonNode cloudData)
        {
            this.isConfirmedLoadData = isConfirmedLoadData;
            guiObject.GetComponentInChildren<UILabel>().text = cloudData.ToString();
        }

        private void Confirm()
        {
            GameController.instance.isConfirmedLoadData = isConfirmedLoadData;
            GameController.instance.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADDATA;
            Hide();
        }
    }
}
