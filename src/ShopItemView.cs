/*
 * Shop list cell for one gun. SetDataView stores the config and the scroll view to drag, hands the
 * gun id to the attached overheat view, and then calls Refresh. Refresh fills in the name, picture
 * and the owned, equipped, lock and sale markers from user data. Clicks are forwarded to the shop
 * controller; during the tutorial, only item 1 responds.
 */
using UnityEngine;
using MeltaNix;

public class ShopItemView : SingletonMono<ShopItemView>
{
    [HideInInspector]
    public ShopController controlShop;
    public UILabel name;
    public UISprite pic;
    public GameObject goLockIcon;
    public UISprite spEquipped;
    public UISprite spOnwer;
    public UILabel lbLevelUnlock;
    public GameObject obSale;
    public OverHeatView overHeat;
    
    public GunConfig itemConfig;

    public void OnClick()
    {
        if (!TutorialManager.isTutorialPlay || itemConfig.idItem == 1)
        {
            controlShop.OnClickItemShop(itemConfig, this);

            controlShop.AdjustBarSliderByItem(this);
        }

    }

    public void Refresh()
    {
        // The name reads NULL when no config is set, and the other widgets keep their previous
        // state.
        name.text = "NULL";

        if (itemConfig != null)
        {
            pic.spriteName = itemConfig.picName;

            EffectPaths.CheckAtlasHaveSprite(pic);


            // The sprite is sized to its pixels only if the atlas has it after the check.
            if (pic.atlas.GetSprite(pic.spriteName) != null)
            {
                pic.MakePixelPerfect();
            }
            name.text = EffectPaths.GetString(itemConfig.idName);

            if (GameController.instance.userData.inventory.ContainsKey(itemConfig.idItem))
            {
                spOnwer.gameObject.SetActiveRecursively(true);
            }
            else
            {
                spOnwer.gameObject.SetActiveRecursively(false);
            }

            if (GameController.instance.userData.equipedItems.ContainsValue(itemConfig.idItem))
            {
                spEquipped.gameObject.SetActiveRecursively(true);
            }
            else
            {
                spEquipped.gameObject.SetActiveRecursively(false);
            }
            // The lock shows only for guns that are neither unlocked nor owned.
            if (!GameController.instance.userData.unlockinventory.ContainsKey(itemConfig.idItem)
                && !GameController.instance.userData.inventory.ContainsKey(itemConfig.idItem))
            {
                goLockIcon.gameObject.SetActiveRecursively(true);
            }
            else
            {
                goLockIcon.gameObject.SetActiveRecursively(false);
            }

            lbLevelUnlock.text = string.Format(ConfigManager.instance.configLocalizeStatic.GetCurLocalizeText("RANK {0}"),
                itemConfig.levelUnlock.ToString());

            obSale.SetActiveRecursively(false);

            // The sale marker shows only for a gun that is on sale and that the player does not
            // have.
            if (GameController.instance.IsGunSale(itemConfig.idItem) &&
                !GameController.instance.CheckHaveGun(itemConfig.idItem))
            {
                obSale.SetActiveRecursively(true);
            }

            if (overHeat != null)
            {
                overHeat.ForceRefreshView();
            }
        }
    }

    public void SetDataView(GunConfig itemConfig, UIScrollView dragablePanel)
    {
        // A null config clears the item and returns before Refresh, so the widgets are not
        // updated.
        if (itemConfig == null)
        {
            this.itemConfig = null;
            return;
        }

        this.itemConfig = itemConfig;
        GetComponent<UIDragScrollView>().scrollView = dragablePanel;
        if (overHeat != null)
        {
            // SetData runs here, and Refresh repeats it with the same id through ForceRefreshView.
            overHeat.SetData(itemConfig.idItem);
        }

        Refresh();
    }
}
