namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The shop's card of the selected gun, with its purchase, its ammo and its upgrade.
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
        /// Buys the unlocked gun not owned at its unlock price (its sale price while on sale), in
        /// cash when its unlock price type is 2, else in gold.
        /// </summary>
        public void BuyThisItem()
        {
            GameController gc = GameController.instance;
            if (!gc.userData.unlockinventory.ContainsKey(idItem) || gc.CheckHaveGun(idItem))
            {
                return;
            }
            GunConfig config = ConfigManager.instance.configItem.GetConfigByID(idItem);
            int price = gc.IsGunSale(idItem) ? config.priceSale : config.priceUnlock;
            bool cash = config.priceTypeUnlock == 2;
            bool enough = (cash ? gc.gameMoney : gc.payMoney) >= price;
            // A charge past the balance is refused there, with the not-enough dialog.
            if (cash)
            {
                gc.AddGameMoney(-price);
            }
            else
            {
                gc.AddPayMoney(-price);
            }
            if (!enough)
            {
                return;
            }
            gc.InventoryUpdate(idItem, DefaultValues.Default_LevelGun);
            gc.SaveGame();
            MainUIManager.instance.bigMap.controlShop.RefreshItemLastClick();
        }

        /// <summary>
        /// Buys a clip for the owned gun.
        /// </summary>
        public void BuySomeBullet()
        {
            if (GameController.instance.CheckHaveGun(idItem))
            {
                GameController.instance.BuySomeBullet(idItem);
                GameController.instance.SaveGame();
            }
        }

        /// <summary>
        /// Raises the owned gun one level for the next level's price, in cash when the gun's price
        /// type is 2, else in gold.
        /// </summary>
        public void UpgradeThisItem()
        {
            GameController gc = GameController.instance;
            if (!gc.CheckHaveGun(idItem))
            {
                return;
            }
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
