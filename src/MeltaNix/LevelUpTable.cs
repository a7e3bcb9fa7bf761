namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The rank rewards, by level. Ranks past the last row (maxLevelConfig) get the last row.
    /// </summary>
    public class LevelUpTable : GConfigDataTable<LevelUpgradeData>
    {
        public LevelUpTable() : base("ConfigLevelUp")
        {
        }

        public int maxLevelConfig;

        public LevelUpgradeData GetConfigByLevel(byte level)
        {
            return FindRecordByIndex("level", level > maxLevelConfig ? maxLevelConfig : level);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<byte>("level");
            foreach (LevelUpgradeData record in records)
            {
                if (record.level > maxLevelConfig)
                {
                    maxLevelConfig = record.level;
                }
            }
        }
    }
}
