/*
 * Loads the ConfigGiftRouteReward table, adds each record's parsed weight to sumPercent and draws
 * one record with a chance proportional to its percent.
 */
using MeltaNix;
using FendaRel;

public class GiftRouteRewardTable : GConfigDataTable<SkillEffectRecord>
{
    public float sumPercent;

    public GiftRouteRewardTable()
        : base("ConfigGiftRouteReward")
    {
    }

    public SkillEffectRecord GetRandomReward()
    {
        if (records.Count != 0)
        {
            // The roll is an integer from 0 up to sumPercent truncated. With percents 30 and 70,
            // rolls 0 to 29 pick the first record and 30 to 99 the second.
            float roll = GameController.instance.random.Next(0, (int)sumPercent);
            float lowerBound = 0f;
            foreach (SkillEffectRecord record in records)
            {
                if (lowerBound <= roll && roll < lowerBound + record.percent)
                {
                    return record;
                }
                lowerBound += record.percent;
            }
        }
        return null;
    }

    public SkillEffectRecord GetRandomZombieGiftReward(float percent)
    {
        // The roll is 0..99, so a percent of 100 always reaches the weighted draw and 0 never.
        if (GameController.instance.random.Next(0, 100) >= percent)
        {
            return null;
        }
        return GetRandomReward();
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("ID");
        foreach (SkillEffectRecord record in records)
        {
            // sumPercent takes the value returned by each record's ParseData.
            sumPercent += record.ParseData();
        }
    }
}
