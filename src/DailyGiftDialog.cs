/*
 * Offers a daily gift once the tutorial is finished and at least three battles have been played.
 * ShowMe turns the date into a day number and decides whether today's gift is due. It then derives
 * a 1-based gift index that cycles through countGift days from the streak start, refreshes every
 * gift item and opens the info view. BtnAcceptClick fills the received-item labels and icon from
 * the items that give a gift at that index, switches to the ok view and saves the day as claimed.
 */
using System;
using System.Collections.Generic;
using MeltaNix;
using UnityEngine;

public class DailyGiftDialog : MonoBehaviour
{
    public GiftItem item1;

    public UILabel XLabel;

    public UILabel CountLabel;

    public UILabel PlainCountLabel;

    public UnityEngine.GameObject goDialogInfo;

    public UnityEngine.GameObject goDialogOk;

    public UISprite iconItemGot;

    public UILabel nameItemGot;

    /// <summary>
    /// Length of the gift cycle; the gift index runs from 1 to countGift.
    /// </summary>
    public int countGift = 5;

    private bool isGiveGift;

    private int curGiftIndex;

    private int curDay;

    [HideInInspector] public List<GiftItem> listItem = new List<GiftItem>();

    /// <summary>
    /// For each item giving a gift at the current index: type 1 shows only a plain count with no
    /// name, and other types show "x", the count and a localized name from the payment config. When
    /// several items match, the last one's values remain.
    /// </summary>
    private void BtnAcceptClick()
    {
        foreach (GiftItem gift in listItem)
        {
            if (!gift.GiveGiftAtDay(curGiftIndex))
            {
                continue;
            }
            if (gift.config.type == 1)
            {
                XLabel.text = string.Empty;
                CountLabel.text = string.Empty;
                PlainCountLabel.text = gift.config.num.ToString();
                nameItemGot.text = string.Empty;
            }
            else
            {
                XLabel.text = "x";
                CountLabel.text = gift.config.num.ToString();
                PlainCountLabel.text = string.Empty;
                ShopPriceRecord configByTypeA = Singleton<ConfigManager>.instance.configPayment.GetConfigByTypeA(gift.config.type);
                if (configByTypeA != null && configByTypeA.idText != 0)
                {
                    nameItemGot.text = EffectPaths.GetString(configByTypeA.idText);
                }
                else
                {
                    nameItemGot.text = string.Empty;
                }
            }
            iconItemGot.spriteName = gift.config.icon;
            iconItemGot.MakePixelPerfect();
        }
        goDialogInfo.SetActiveRecursively(false);
        goDialogOk.SetActiveRecursively(true);
        // The day counts as claimed only here, and is saved right after giving.
        GameController.instance.countLastDayGift = curDay;
        GameController.instance.SaveGame();
    }

    private void BtnBackClick()
    {
        MainUIManager.instance.Hide<DailyBonusController>(MainUIManager.instance.dailyBonusGuiController);
    }

    public void HideMe()
    {
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the config if it is not loaded yet, then initializes item1 with the day 1 record, if
    /// there is one.
    /// </summary>
    public void Init()
    {
        if (Singleton<ConfigManager>.instance.configDailyBonus == null)
        {
            Singleton<ConfigManager>.instance.Init();
        }
        DailyBonusRecord configByDay = Singleton<ConfigManager>.instance.configDailyBonus.GetConfigByDay(1);
        if (configByDay != null)
        {
            item1.Init(configByDay, this);
        }
    }

    public void ShowMe(DateTime realDateTime)
    {
        if (!TutorialManager.isTutorialPlay && GameController.instance.userData.tutorialStep >= Singleton<ConfigManager>.instance.configTutorial.GetEndTuto() && GameController.instance.userData.playBatleTime >= 3)
        {
            // Whole days from DateTime.MinValue to the date part of realDateTime, so the time of
            // day is ignored.
            int numberOfDayFromMilestone = (int)(realDateTime.Date.Ticks / TimeSpan.TicksPerDay);
            if (GameController.instance.dayFirstGetGift == 0)
            {
                GameController.instance.dayFirstGetGift = numberOfDayFromMilestone;
            }
            isGiveGift = false;
            // A stored day of 0 means nothing was ever claimed, and a claim on the previous day
            // continues the streak. A claim already made today gives no gift, and nothing is
            // shown.
            if (GameController.instance.countLastDayGift == 0 || GameController.instance.countLastDayGift + 1 == numberOfDayFromMilestone)
            {
                isGiveGift = true;
            }
            else if (GameController.instance.countLastDayGift + 1 < numberOfDayFromMilestone)
            {
                // A gap of more than one day restarts the streak at today, so the index goes back
                // to 1.
                isGiveGift = true;
                GameController.instance.dayFirstGetGift = numberOfDayFromMilestone;
            }
            if (isGiveGift)
            {
                // With the streak started on day 1000, today 1007 and countGift 5, the index is 7
                // % 5 + 1 = 3.
                curGiftIndex = (numberOfDayFromMilestone - GameController.instance.dayFirstGetGift) % countGift + 1;
                curDay = numberOfDayFromMilestone;
                foreach (GiftItem gift in listItem)
                {
                    gift.Refresh(curGiftIndex);
                }
                base.gameObject.SetActiveRecursively(true);
                goDialogOk.SetActiveRecursively(false);
            }
        }
    }
}
