/*
 * Loads the ConfigLuckyMissionGift records, parses each one on load, and picks up to four gifts,
 * each with at most one gift per type.
 */
using System;
using System.Collections.Generic;
using MeltaNix;
using FendaRel;

public class LuckyMissionGiftTable : GConfigDataTable<RewardData>
{
    public float sumPercent;

    public LuckyMissionGiftTable()
        : base("ConfigLuckyMissionGift")
    {
    }

    public List<RewardData> GetRandomListLuckyMissionGift()
    {
        var gifts = new List<RewardData>();
        var pickedTypes = new List<int>();
        foreach (RewardData gift in records)
        {
            // Next() is never negative, so the roll is 0 to 99 and a percent of 100 always passes.
            // Records are tried in table order, so an earlier pick of a type blocks later records
            // of the same type.
            int roll = GameController.instance.random.Next() % 100;
            if (roll < gift.percent && !pickedTypes.Contains((int)gift.typeGift))
            {
                gifts.Add(gift);
                pickedTypes.Add((int)gift.typeGift);
            }
            if (gifts.Count >= 4)
            {
                return gifts;
            }
        }
        return gifts;
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<byte>("ID");
        foreach (RewardData gift in records)
        {
            gift.ParseData();
        }
    }
}
