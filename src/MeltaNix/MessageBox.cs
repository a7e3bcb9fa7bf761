/*
 * Runs a single NGUI dialog as a singleton. It is hidden by moving it to y 99999 and deactivating
 * mainUI, and Show reverses both steps. Show also enables the UIPanel and picks which button
 * groups appear from the MessageBoxType. The two shorter Show overloads pass default values down
 * to the full one. The callbacks passed to Show are stored in YesAction and NoAction and later run
 * by the button handlers. An optional item panel shows an icon, a name, a price and an amount.
 */
namespace MeltaNix
{
    using System;
    using UnityEngine;

    public class MessageBox : SingletonMono<MessageBox>
    {
        public UILabel txtTitle;
        public UILabel txtCaption;
        public UIButton btnBack;
        public GameObject GroupYesNo;
        public GameObject GroupOK;
        public GameObject mainUI;
        public GameObject goItemShow;
        public GameObject GroupPrice;
        public UILabel lbNameWithThe;
        public UILabel lbOHCaption;
        public UILabel priceLBQuestion;
        public UISprite iconPayMoney;
        public UISprite iconGameMoney;
        public UISprite Icon;
        public UILabel lbInfo;
        public UILabel lbNameItem;
        public UILabel lbAmount;
        public UILabel lbAmountX;
        public UILabel multiplySignLabel;
        public UILabel lbPrice;
        public UISprite iconMoney;
        private event Action NoAction;
        private event Action YesAction;

        public void Hide()
        {
            // The z coordinate is kept so that the panel's depth is unchanged when Show later
            // moves it back to y 0.
            base.gameObject.transform.localPosition = new Vector3(0f, 99999f, base.gameObject.transform.localPosition.z);
            this.mainUI.SetActiveRecursively(false);
        }

        public void Init()
        {
        }

        private void OnBtnBack()
        {
            this.Hide();
        }

        /// <summary>
        /// The buttons run their callback but do not hide the box. The callback must call Hide if
        /// it wants the box closed; only OK with no callback hides it.
        /// </summary>
        private void OnBtnNo()
        {
            if (this.NoAction != null)
            {
                this.NoAction();
            }
        }

        private void OnBtnOK()
        {
            if (this.YesAction != null)
            {
                this.YesAction();
            }
            else
            {
                this.Hide();
            }
        }

        private void OnBtnYes()
        {
            if (this.YesAction != null)
            {
                this.YesAction();
            }
        }

        public void Show(MessageBoxType type, string title, string caption, Action yesAction = null, Action noAction = null)
        {
            // Passes a ShopItemInfo built with false for the item details.
            this.Show(type, title, caption, yesAction, noAction, new ShopItemInfo(false));
        }

        public void Show(MessageBoxType type, string title, string caption, Action yesAction, Action noAction, ShopItemInfo itemInfoShow)
        {
            // A price of 0, PriceType.Unknown and gun ID 0 are the defaults. They are read only by
            // the QuestionBuyWithPrice branch.
            this.Show(type, title, caption, yesAction, noAction, itemInfoShow, 0, PriceType.Unknown, 0);
        }

        public void Show(MessageBoxType type, string title, string caption, Action yesAction, Action noAction, ShopItemInfo itemInfoShow, int priceQuestion, PriceType priceTypeQuestion, int idGun)
        {
            // isClickPlay is saved, forced to true while the dialog is being set up, and restored
            // after the labels are filled in. The item panel is set up after it has been restored.
            bool isClickPlay = GameController.instance.isClickPlay;
            GameController.instance.isClickPlay = true;
            base.GetComponent<UIPanel>().enabled = true;
            this.mainUI.SetActiveRecursively(true);
            base.gameObject.transform.localPosition = new Vector3(0f, 0f, base.gameObject.transform.localPosition.z);
            // The price group is hidden for every type first. Only QuestionBuyWithPrice turns it
            // back on.
            this.GroupPrice.SetActiveRecursively(false);
            // Information shows only the back button, OKBtnOnly shows only the OK group, and
            // Question shows only the Yes/No group. Blank shows no buttons at all. Any other type
            // leaves the buttons as the last Show left them.
            if (type == MessageBoxType.Information)
            {
                this.btnBack.gameObject.SetActiveRecursively(true);
                this.GroupYesNo.SetActiveRecursively(false);
                this.GroupOK.SetActiveRecursively(false);
            }
            else if (type == MessageBoxType.OKBtnOnly)
            {
                this.btnBack.gameObject.SetActiveRecursively(false);
                this.GroupYesNo.SetActiveRecursively(false);
                this.GroupOK.SetActiveRecursively(true);
            }
            else if (type == MessageBoxType.Question)
            {
                this.btnBack.gameObject.SetActiveRecursively(false);
                this.GroupYesNo.SetActiveRecursively(true);
                this.GroupOK.SetActiveRecursively(false);
            }
            else if (type == MessageBoxType.Blank)
            {
                this.btnBack.gameObject.SetActiveRecursively(false);
                this.GroupYesNo.SetActiveRecursively(false);
                this.GroupOK.SetActiveRecursively(false);
            }
            else if (type == MessageBoxType.QuestionBuyWithPrice)
            {
                this.btnBack.gameObject.SetActiveRecursively(false);
                this.GroupYesNo.SetActiveRecursively(true);
                this.GroupOK.SetActiveRecursively(false);
                this.GroupPrice.SetActiveRecursively(true);
                this.priceLBQuestion.text = priceQuestion.ToString();
                EffectPaths.GetString("The");
                // If no gun config matches idGun, the name stays empty and the label shows only
                // the word fetched for "The".
                GunConfig gunConfig = ConfigManager.instance.configItem.GetConfigByID(idGun);
                string nameGun = string.Empty;
                if (gunConfig != null)
                {
                    nameGun = EffectPaths.GetString(gunConfig.idName);
                }
                // NGUI colour tags in square brackets give the gun name its own colour, and the
                // text after it returns to the first colour.
                this.lbNameWithThe.text = "[ffffff]" + EffectPaths.GetString("The") + "  [ffbf3a]" + nameGun + "[ffffff]";
                // Only one of the two currency icons is switched off here. The icon for the
                // currency not used by the price is the one hidden.
                if (priceTypeQuestion == PriceType.PriceTypeGame)
                {
                    this.iconPayMoney.gameObject.SetActiveRecursively(false);
                }
                else
                {
                    this.iconGameMoney.gameObject.SetActiveRecursively(false);
                }
                // The caption is moved to the price label and then cleared. For this type,
                // txtCaption and lbInfo therefore end up empty.
                this.lbOHCaption.text = caption;
                caption = string.Empty;
            }
            // Both callbacks replace those from any earlier Show. A null argument clears the old
            // callback, so a stale action cannot fire.
            this.YesAction = yesAction;
            this.NoAction = noAction;
            this.txtTitle.text = title;
            this.txtCaption.text = caption;
            this.lbInfo.text = string.Empty;
            GameController.instance.isClickPlay = isClickPlay;
            // When the item panel is shown, the caption moves from txtCaption to lbInfo.
            if (itemInfoShow.isShow)
            {
                this.goItemShow.SetActiveRecursively(true);
                this.txtCaption.text = string.Empty;
                this.lbInfo.text = caption;
                this.Icon.spriteName = itemInfoShow.nameIcon;
                this.Icon.MakePixelPerfect();
                this.lbNameItem.text = itemInfoShow.nameItem;
                this.lbPrice.text = itemInfoShow.price.ToString();
                if (itemInfoShow.priceType == PriceType.PriceTypeGame)
                {
                    // A game-currency price uses the money sprite, and every other price type uses
                    // the gold sprite.
                    this.iconMoney.spriteName = "Icon_Money0";
                }
                else
                {
                    this.iconMoney.spriteName = "Icon_Gold0";
                }
                // With no multiplier text, the amount goes in lbAmount. Otherwise the amount goes
                // in lbAmountX and strX in the sign label; for example, amount 5 with strX "x"
                // shows "5" beside "x". A null strX is not equal to string.Empty, so it takes the
                // second branch.
                if (itemInfoShow.strX == string.Empty)
                {
                    this.lbAmount.text = itemInfoShow.amount.ToString();
                    this.lbAmountX.text = string.Empty;
                    this.multiplySignLabel.text = string.Empty;
                }
                else
                {
                    this.lbAmount.text = string.Empty;
                    this.lbAmountX.text = itemInfoShow.amount.ToString();
                    this.multiplySignLabel.text = itemInfoShow.strX;
                }
            }
            else
            {
                this.goItemShow.SetActiveRecursively(false);
            }
        }

        private void Start()
        {
            // The box hides at start unless data loading is on and has not yet succeeded. In that
            // one case it keeps whatever state it was placed in.
            if (GameController.instance.isLoadData)
            {
                if (GameController.instance.isDataLoadOK)
                {
                    this.Hide();
                }
            }
            else
            {
                this.Hide();
            }
        }
    }
}
