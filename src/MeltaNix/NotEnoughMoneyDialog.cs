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

        public override void Show(params object[] args)
        {
            base.Show(args);
            bool gold = (MoneyTypes.eTypeMoney)args[0] == MoneyTypes.eTypeMoney.PayMoney;
            guiObject.GetComponentInChildren<UILabel>().text = EffectPaths.GetString(gold ? 3014 : 3015);
        }
    }
}
