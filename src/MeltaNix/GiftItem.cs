namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The gift card of the daily gift dialog: shows the gift of the current day and gives it.
    /// Type 1 is an amount of cash; any other type is a shop item id.
    /// </summary>
    public class GiftItem : MonoBehaviour
    {
        public DailyBonusRecord config;

        public UISprite icon;

        public UILabel lbNum;

        public void Init(DailyBonusRecord config, DailyGiftDialog dialog)
        {
            dialog.listItem.Add(this);
            Show(config);
        }

        public void Refresh(int giftIndex)
        {
            Show(ConfigManager.instance.configDailyBonus.GetConfigByDay((byte)giftIndex));
        }

        /// <summary>
        /// Gives the gift if it is the one of day giftIndex.
        /// </summary>
        public bool GiveGiftAtDay(int giftIndex)
        {
            if (config.day != giftIndex)
            {
                return false;
            }
            if (config.type == 1)
            {
                GameController.instance.AddGameMoney(config.num);
            }
            else
            {
                GameController.instance.AddBoostItems(config.type, config.num);
            }
            return true;
        }

        private void Show(DailyBonusRecord config)
        {
            this.config = config;
            icon.spriteName = config.icon;
            lbNum.text = config.num.ToString();
        }
    }
}
