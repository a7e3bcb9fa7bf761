/*
 * PlusCombo counts a kill and restarts the countdown, Update runs it down each frame, and EndCombo
 * pays ConfigCombo's reward to BattleManager and resets. Init must load the table before any combo
 * can end with kills counted.
 */
using MeltaNix;
using FendaRel;
using UnityEngine;

/// <summary>
/// Counts kills that follow each other within comboTime. When a combo ends, ConfigCombo's row
/// for its count adds its reward to the battle's rewards.
/// </summary>
public class Combo : MonoBehaviour
{
    public UILabel lbCombo;

    public float comboTime = 3f;

    private ComboConfigTable config;

    private int count;

    private float timeLeft;

    public void EndCombo()
    {
        if (count > 0)
        {
            // The table is keyed by a byte, so counts above 255 are clamped: a 300-kill combo
            // looks up 255.
            ComboRecord record = config.GetGoldAtCombo((byte)Mathf.Min(count, 255));
            if (record != null)
            {
                RewardData reward = new RewardData();
                reward.typeGift = record.typeGift;
                reward.number = record.value;
                SingletonMono<BattleManager>.instance.AddTotalReward(reward);
            }
        }
        count = 0;
        lbCombo.gameObject.SetActive(false);
    }

    public void Init()
    {
        ConfigLoader.LoadDataConfig(ref config, "Config/ConfigCombo");
    }

    public void PlusCombo()
    {
        count++;
        timeLeft = comboTime;
        // A lone kill shows nothing; the label appears from the second kill, as "Combo x2".
        if (count > 1)
        {
            lbCombo.text = "Combo x" + count;
            lbCombo.gameObject.SetActive(true);
        }
    }

    public void ShowMe()
    {
        count = 0;
        lbCombo.gameObject.SetActive(false);
    }

    private void Update()
    {
        // The countdown only runs while a combo is open, so an idle combo never ends twice.
        if (count > 0)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0f)
            {
                EndCombo();
            }
        }
    }
}
