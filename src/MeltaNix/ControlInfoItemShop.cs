namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The shop's card of the selected gun, with its upgrade.
    /// </summary>
    public class ControlInfoItemShop : MonoBehaviour
    {
        public ItemInfoPanel infoPanel;

        private int idItem;

        public void SetItem(int idItem)
        {
            this.idItem = idItem;
            infoPanel.SetInfoGun(idItem);
        }

        /// <summary>
        /// Raises the owned gun one level for the next level's price, in cash when the gun's price
        /// type is 2, else in gold.
        /// </summary>
        public void UpgradeThisItem()
        {
            GameController gc = GameController.instance;
            int level = gc.userData.inventory[idItem];
            int price = ConfigManager.instance.configUpgradeItem.GetConfigByIdLevel(idItem, level + 1).price;
            bool cash = ConfigManager.instance.configItem.GetConfigByID(idItem).priceType == 2;
            if ((cash ? gc.gameMoney : gc.payMoney) < price)
            {
                MainUIManager.instance.ShowNotice();
                return;
            }
            if (cash)
            {
                gc.AddGameMoney(-price);
            }
            else
            {
                gc.AddPayMoney(-price);
            }
            gc.InventoryUpdate(idItem, level + 1);
            gc.SaveGame();
            MainUIManager.instance.bigMap.controlShop.RefreshItemLastClick();
        }
    }
}
