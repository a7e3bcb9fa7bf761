/*
 * Shows a gun's overheat cooldown and sells an early end to it. Each gun's state lives in
 * userData.inventoryOverHeat as a string holding the EffectPaths.GetNumberOfSecondsFromMilestone
 * value at which cooling ends. SetData turns it into remaining seconds, which Update counts down
 * once a second through RefreshView; RefreshView redraws the time, a price in 10% steps of the
 * full repair cost, and a colored bar. Buying writes the current clock value as the end time,
 * which ends the cooldown. A separate in-game path caches each equipped gun's fraction in
 * dicPercentProgress and derives a damage penalty from it.
 */
using FendaRel;
using System.Collections.Generic;
using UnityEngine;
using System;
using MeltaNix;

public class OverHeatView : MonoBehaviour
{
    public UISprite progressOH;
    public UISprite progressOHEff;
    public UILabel timeLB;
    public GameObject goCD;
    public UILabel priceCD;
    public UISlider myProgress;
    public UISprite backBtnCoolDown;
    public UISprite picSprite;

    public UILabel nameItem;

    public UILabel lbPercentDecr; //Text % giam tong satt thuong khi overheat cao

    /// <summary>
    /// Gun shown by this view. It is 0 until SetData runs, and it is the gun that
    /// OnCoolDownGunClick pays for.
    /// </summary>
    private int idGunOH = 0;
    /// <summary>
    /// Price for cooling now; RefreshView recomputes it whenever the remaining seconds change.
    /// </summary>
    private int coolDownPrice;
    private UpgradeItemConfigRecord upgradeWeaponRecord;
    /// <summary>
    /// Orange as RGB 255, 128, 0, scaled into the 0 to 1 range Color uses.
    /// </summary>
    private Color colorOrange = new Color(255 / 255.0f, 128 / 255.0f, 0 / 255.0f);

    /// <summary>
    /// Cooldown fraction per equipped gun, filled by GetDataIngame; 1 means the full
    /// ThoiGianNguoiOH100 still remains.
    /// </summary>
    private Dictionary<int, float> dicPercentProgress = new Dictionary<int, float>();
    /// <summary>
    /// Damage multiplier per gun, computed once per id and then kept.
    /// </summary>
    private Dictionary<int, float> dicPercentDamage = new Dictionary<int, float>();

    /// <summary>
    /// Whole seconds of cooldown left, counted down locally in RefreshView rather than reread from
    /// the clock each frame.
    /// </summary>
    private long timeRemainCoolDown = 0;
    /// <summary>
    /// Fraction of a second carried between frames toward the next one-second tick.
    /// </summary>
    private float timePast = 0;
    /// <summary>
    /// True from SetData until the countdown reaches zero; Update only refreshes while it is set.
    /// </summary>
    private bool isUpdateUI;
    /// <summary>
    /// Last remaining value drawn; -1 forces a redraw after SetData.
    /// </summary>
    private long lastTimeRemain = -1;

    #region public functions

    void Start()
    {
        if (lbPercentDecr != null)
        {
            lbPercentDecr.text = string.Empty;
        }
    }

    /// <summary>
    /// Se goi khi click vao 
    /// </summary>
    void OnCoolDownGunClick()
    {
        // The confirm callback hides the box and charges only if the gun has an overheat entry and
        // money covers coolDownPrice; if money is short, it opens the not-enough-money dialog
        // instead. The callback reads the field when the player confirms.
        Action noAction = delegate()
            {
                SingletonMono<MessageBox>.instance.Hide();
            };
        SingletonMono<MessageBox>.instance.Show(
            MessageBoxType.QuestionBuyWithPrice,
            "Notice",
            "Do you want to cool down",
            delegate()
        {
            SingletonMono<MessageBox>.instance.Hide();
            if (GameController.instance.userData.inventoryOverHeat.ContainsKey(idGunOH)
                && GameController.
                    instance.gameMoney >= coolDownPrice)
            {
                SingletonMono<GameController>.instance.AddGameMoney(-
                                                             coolDownPrice);
                // Writing the current clock value as the end time makes the remaining cooldown
                // zero when SetData runs next.
                GameController.instance.userData.inventoryOverHeat[idGunOH] =
                    EffectPaths.GetNumberOfSecondsFromMilestone().ToString();
                ForceRefreshView();
                SingletonMono<MainUIManager>.instance.bigMap.controlShop.RefreshItemLastClick();
            }
            else if (GameController.instance.gameMoney < coolDownPrice)
            {
                SingletonMono<MainUIManager>.instance.Show<NotEnoughMoneyDialog>(SingletonMono<MainUIManager>.instance.dialogNotEnoughController, MoneyTypes.eTypeMoney.GameMoney);
            }
        },
            noAction,
            new ShopItemInfo(
            false),
            coolDownPrice,
            PriceType.PriceTypeGame, idGunOH);
    }

    void OnEnable()
    {
        // Skips the refresh until the upgrade config is loaded, because SetData reads it.
        if (ConfigManager.instance.configUpgradeItem != null)
        {
            ForceRefreshView();
        }
    }
    #endregion



    /// <summary>
    /// The inventory maps a gun id to its level; guns the player does not own are looked up at
    /// level 1.
    /// </summary>
    private int GetLevelItem(int idItem)
    {
        if (GameController.instance.userData.inventory.ContainsKey(idItem))
        {
            return GameController.instance.userData.inventory[idItem];
        }
        else
        {
            return 1;
        }
    }

    #region Ingame

    public enum LevelOverHeat
    {
        Level1, Level2, Level3, Level4
    };

    /// <summary>
    /// Fills dicPercentProgress for every equipped gun from its stored end time: an end time of
    /// 1060, a clock of 1000 and a full time of 120 give 60/120 = 0.5. An expired cooldown is
    /// clamped to 0. The local timeRemainCoolDown shadows the field, so the view's own countdown is
    /// not touched.
    /// </summary>
    public void GetDataIngame()
    {
        foreach (var itemEquiped in GameController.instance.userData.equipedItems)
        {
            int idGunEquiped = itemEquiped.Value;
            int level = GetLevelItem(idGunEquiped);

            UpgradeItemConfigRecord upgradeWeaponRecordLocal = ConfigManager.instance.configUpgradeItem.GetConfigByIdLevel(
                idGunEquiped,
                level);

            string value = "0";
            if (GameController.instance.userData.inventoryOverHeat.ContainsKey(idGunEquiped))
            {
                value = GameController.instance.userData.inventoryOverHeat[idGunEquiped];
            }

            long timeRemainCoolDown = long.Parse(value) - EffectPaths.GetNumberOfSecondsFromMilestone();

            if (timeRemainCoolDown <= 0)
            {
                timeRemainCoolDown = 0;
            }

            float percent = (float)timeRemainCoolDown / (float)upgradeWeaponRecordLocal.ThoiGianNguoiOH100;

            dicPercentProgress[idGunEquiped] = percent;
        }
    }

    /// <summary>
    /// Passes the progress as a 0 to 100 percent to GetOverHeatLevel and stores its damage output
    /// divided by 100, so damage 80 becomes 0.8. A gun without cached progress uses 0.
    /// </summary>
    public float GetPercentDamageIngame(int id)
    {
        if (!dicPercentDamage.ContainsKey(id))
        {
            int damage = 0;
            float valueProgress = 0;
            if (dicPercentProgress.ContainsKey(id))
            {
                valueProgress = dicPercentProgress[id];
            }

            GameController.instance.GetOverHeatLevel(id, out damage, valueProgress * 100);
            dicPercentDamage[id] = damage / 100.0f;
        }

        return dicPercentDamage[id];
    }

    /// <summary>
    /// Se goi trong ingame
    /// </summary>
    /// <param name="idGunOH">Id gun O.</param>
    internal void RefreshInGame(int idGunOH)
    {
        // The bar shows the cached fraction, or 0 for a gun that was not equipped when
        // GetDataIngame ran.
        if (dicPercentProgress.ContainsKey(idGunOH))
        {
            myProgress.value = dicPercentProgress[idGunOH];
        }
        else
        {
            myProgress.value = 0;
        }

        int damage = 0;

        var level = GameController.instance.GetOverHeatLevel(idGunOH, out damage, myProgress.value * 100);

        switch (level)
        {
            case LevelOverHeat.Level1:
                myProgress.foregroundWidget.color = Color.green;
                break;
            case LevelOverHeat.Level2:
                myProgress.foregroundWidget.color = Color.yellow;
                break;
            case LevelOverHeat.Level3:
                myProgress.foregroundWidget.color = colorOrange;
                break;
            case LevelOverHeat.Level4:
                myProgress.foregroundWidget.color = Color.red;
                    break;
        }

        if (lbPercentDecr != null)
        {
            // damage is the percent of damage kept, so 80 shows -20% DMG and 100 clears the label.
            int percent = 100 - damage;
            if (percent == 0)
            {
                lbPercentDecr.text = string.Empty;
            }
            else
            {
                lbPercentDecr.text = "-" + percent.ToString() + "% DMG";
            }
        }
    }
    #endregion
    #region Coolup

    /// <summary>
    /// Rereads the current gun from saved data, which resets the local countdown to the clock.
    /// </summary>
    public void ForceRefreshView()
    {
        SetData(idGunOH);
    }

    /// <summary>
    /// On resume, rereads the saved data, because the frame-driven countdown does not advance while
    /// the app is paused.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            ForceRefreshView();
        }
    }

    void Update()
    {
        if (isUpdateUI)
        {
            RefreshView();
        }
    }

    public void SetData(int idGun)
    {
        idGunOH = idGun;
        int level = GetLevelItem(idGunOH);
        // The config for the gun at its current level supplies the full cooldown time and the
        // repair price.
        upgradeWeaponRecord = ConfigManager.instance.configUpgradeItem.GetConfigByIdLevel(
            idGunOH,
            level);

        string value = "0";
        if (GameController.instance.userData.inventoryOverHeat.ContainsKey(idGunOH))
        {
            value = GameController.instance.userData.inventoryOverHeat[idGunOH];
        }

        // An absent entry uses 0, which gives a negative remaining time that RefreshView clamps to
        // 0; long.Parse throws on a stored value that is not a whole number.
        long timeRemain = long.Parse(value);

        timeRemainCoolDown = timeRemain - EffectPaths.GetNumberOfSecondsFromMilestone();
        isUpdateUI = true;
        lastTimeRemain = -1;

        RefreshView();

        if (picSprite != null)
        {
            picSprite.spriteName = "Empty";

            GunConfig itemConfig = ConfigManager.instance.configItem.GetConfigByID(idGunOH);
            if (itemConfig != null)
            {
                picSprite.spriteName = itemConfig.picName;

                EffectPaths.CheckAtlasHaveSprite(picSprite);

                picSprite.MakePixelPerfect();

                if (nameItem != null)
                {
                    nameItem.text = EffectPaths.GetString(itemConfig.idName);
                }
            }
        }
    }

    /// <summary>
    /// Refreshs the view.
    /// </summary>
    private void RefreshView()
    {
        // Without a config for the gun, only the bar is zeroed and the countdown stays where it
        // is.
        if (upgradeWeaponRecord == null)
        {
            if (progressOH != null)
            {
                progressOH.transform.localScale = new Vector3(0, 1, 1);
            }
        }
        else
        {
            timePast += Time.deltaTime;

            // Subtracting 1 rather than zeroing keeps the leftover fraction; a 2.5 s frame ticks
            // once now and once on the next frame.
            if (timePast > 1)
            {
                timeRemainCoolDown--;
                timePast--;
            }

            if (timeRemainCoolDown <= 0)
            {
                timeRemainCoolDown = 0;
                isUpdateUI = false;
            }

            // Drawing runs only when the remaining seconds change, so the work below happens about
            // once per second.
            if (lastTimeRemain != timeRemainCoolDown)
            {
                lastTimeRemain = timeRemainCoolDown;

                if (lbPercentDecr != null)
                {
                    lbPercentDecr.text = string.Empty;
                }

                if (timeRemainCoolDown > 0)
                {
                    if (timeLB != null)
                    {
                        timeLB.text = EffectPaths.TimeToString((int)timeRemainCoolDown);                       
                    }
                }
                else
                {
                    if (timeLB != null)
                    {
                        timeLB.text = string.Empty;
                    }
                }

                // Fraction of the full cooldown left; 30 of 120 seconds gives 0.25.
                float percentCurr = (float)timeRemainCoolDown / (float)upgradeWeaponRecord.ThoiGianNguoiOH100;
                float percentCurr100 = percentCurr * 100;

                int deltaPercent = 10;

                // The price rounds up to the 10% step above the fraction. At 25%, i reaches 10, 20
                // and then 30, and the loop stops at 30% of GiaSuaSungOH100. At 0 remaining the
                // price is still 10%, and at 100% or more the loop ends at 100%.
                for (int i = deltaPercent; i <= 100; i++)
                {
                    if (i % deltaPercent == 0)
                    {
                        coolDownPrice = (int)(i / 100.0f * upgradeWeaponRecord.GiaSuaSungOH100);

                        if (i > percentCurr100)
                        {
                            break;
                        }
                    }
                }

                if (priceCD != null)
                {
                    priceCD.text = EffectPaths.GetStringFormatNum(coolDownPrice);
                }

                // When myProgress is assigned, it only takes the fraction; the bar color, damage
                // label and cooldown icon rotation are updated only on the progressOH path.
                if (myProgress != null)
                {
                    myProgress.value = percentCurr;
                }
                else
                {
                    if (progressOH != null)
                    {
                        progressOH.transform.localScale = new Vector3(percentCurr, 1, 1);
                        if (progressOHEff != null)
                        {
                            progressOHEff.transform.localScale = progressOH.transform.localScale;
                        }
                        int damage = 0;

                        // Unlike the in-game calls, this overload is given no progress value.
                        LevelOverHeat level = GameController.instance.GetOverHeatLevel(idGunOH, out damage);
                        switch (level)
                        {
                            case LevelOverHeat.Level1:
                                progressOH.color = Color.green;
                                break;
                            case LevelOverHeat.Level2:
                                progressOH.color = Color.yellow;
                                break;
                            case LevelOverHeat.Level3:
                                progressOH.color = colorOrange;
                                break;
                            case LevelOverHeat.Level4:
                                progressOH.color = Color.red;
                                break;
                            default:
                                break;
                        }

                        if (backBtnCoolDown != null)
                        {
                            // The button background takes the bar color but keeps its own alpha.
                            backBtnCoolDown.color = new Color(progressOH.color.r, progressOH.color.g, progressOH.color.b, backBtnCoolDown.color.a);
                        }

                        if (lbPercentDecr != null)
                        {
                            int percent = 100 - damage;

                            if (percent == 0)
                            {
                                lbPercentDecr.text = string.Empty;

                                if (goCD != null)
                                {
                                    // At full damage, the cooldown object is turned 90 degrees
                                    // about Y, edge-on; otherwise it faces forward.
                                    goCD.transform.localRotation = Quaternion.Euler(0, 90, 0);
                                }
                            }
                            else
                            {
                                lbPercentDecr.text = "-" + percent.ToString() + "% DMG";

                                if (goCD != null)
                                {
                                    goCD.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                }
                            }
                        }
                    }
                }


            }
        }
    }
    #endregion
}
