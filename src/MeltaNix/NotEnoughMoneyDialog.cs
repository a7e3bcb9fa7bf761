namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Tells which currency is short. Args: { MoneyTypes.eTypeMoney }. Its child "BtnClose"
    /// closes it.
    /// </summary>
    public class NotEnoughMoneyDialog : UiPanel
    {
        public override GameObject Init()
        {
            base.Init();
            PanelButton.Bind(guiObject, "BtnClose", () => Hide());
            return guiObject;
        }

        public override void Show(params object[] params2)
        {
            base.Show(params2);
            bool gold = (MoneyTypes.eTypeMoney)params2[0] == MoneyTypes.eTypeMoney.PayMoney;
            guiObject.GetComponentInChildren<UILabel>().text = EffectPaths.GetString(gold ? 3014 : 3015);
        }
    }
}
