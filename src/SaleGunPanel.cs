/*
 * Shows a time-limited weapon sale popup and counts its remaining time down. ShowSale starts a
 * sale only when GameController holds no sale id. It stores the id, plus an end time a default
 * number of seconds from now, in the user data, then fills the icon, name, price icons, prices and
 * discount from the weapon config. Every frame, Update compares that stored end time with the
 * current seconds and shows either the localized remaining time or a time-out text. Once the time
 * runs out it enables DisBuyGO. The shop button opens the shop on the stored sale weapon and
 * closes the panel.
 */
using UnityEngine;
public class SaleGunPanel : MonoBehaviour {
    public UISprite iconGun;
    public UILabel namegun;
    public UILabel remainTime;
    public GameObject DisBuyGO;
    public GameObject iconGameMoney;
    public GameObject iconPayMoney;
    public UILabel price; //----> Sale

    public UILabel percent;
    public GameObject iconGameMoneyOld;
    public GameObject iconPayMoneyOld;
    public UILabel priceOld; //-----> Origin

    void BtnCloseSlick()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    void BtnShopClick()
    {
        MeltaNix.MainUIManager.instance.bigMap.controlShop.ShowShop(MeltaNix.GameController.instance.idGunSale);
        BtnCloseSlick();
    }

    public void ShowSale(int id)
    {

        // A sale that is already running is left as it is, so repeat calls neither extend it nor
        // change the weapon.
        if (MeltaNix.GameController.instance.idGunSale == 0)
        {
            MeltaNix.GameController.instance.idGunSale = id;
            MeltaNix.GameController.instance.userData.timeSaleEnd = EffectPaths.GetNumberOfSecondsFromMilestone() + MeltaNix.DefaultValues.Default_SaleInSeconds;
            GunConfig WeaponInfo = MeltaNix.ConfigManager.instance.configItem.GetConfigByID(id);
            // The id and end time are already stored at this point, even when no config is found
            // for the id.
            if (WeaponInfo != null)
            {
                this.gameObject.SetActiveRecursively(true);
                iconGun.spriteName = WeaponInfo.picName;
                EffectPaths.CheckAtlasHaveSprite(iconGun);
                iconGun.MakePixelPerfect();
                namegun.text = EffectPaths.GetString(WeaponInfo.idName);
                // A price type of 2 shows the game-money icons; any other value shows the
                // pay-money icons, for both the sale price and the original price.
                if (WeaponInfo.priceTypeUnlock == 2)
                {
                    iconGameMoney.SetActiveRecursively(true);
                    iconPayMoney.SetActiveRecursively(false);
                }
                else
                {
                    iconPayMoney.SetActiveRecursively(true);
                    iconGameMoney.SetActiveRecursively(false);
                }
                price.text = WeaponInfo.priceSale.ToString();
                if (WeaponInfo.priceTypeUnlock == 2)
                {
                    iconGameMoneyOld.SetActiveRecursively(true);
                    iconPayMoneyOld.SetActiveRecursively(false);
                }
                else
                {
                    iconPayMoneyOld.SetActiveRecursively(true);
                    iconGameMoneyOld.SetActiveRecursively(false);
                }
                priceOld.text = WeaponInfo.priceUnlock.ToString();
                // Discount is the share taken off the original price, truncated to a whole
                // percent: original 200 and sale 150 give 0.25, shown as 25%.
                float discount = ((float)(WeaponInfo.priceUnlock - WeaponInfo.priceSale) / WeaponInfo.priceUnlock);
                discount *= 100;
                percent.text = ((int)discount).ToString() + "%";
            }
        }
    }
    void Update()
    {
        long remain = (int)(MeltaNix.GameController.instance.userData.timeSaleEnd - EffectPaths.GetNumberOfSecondsFromMilestone());

        // At exactly zero seconds left, the sale still counts as running.
        if (remain >= 0)
        {
            // Seconds are turned into TimeSpan ticks before formatting.
            remainTime.text = MeltaNix.ConfigManager.instance.configLocalizeStatic.GetCurLocalizeText("Remain Time") + " : " + EffectPaths.TimeToString(remain * System.TimeSpan.TicksPerSecond);
            DisBuyGO.SetActiveRecursively(false);
        }
        else
        {
            remainTime.text = "Time Out.";
            DisBuyGO.SetActiveRecursively(true);
        }
    }
}
