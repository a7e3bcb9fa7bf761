namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The ranks, by level; null past the last rank.
    /// </summary>
    public class QuestMissionTable : GConfigDataTable<QuestMissionRecord>
    {
        public QuestMissionTable() : base("ConfigQuestMission")
        {
        }

        public QuestMissionRecord GetMissionRecord(int level)
        {
            return FindRecordByIndex("level", level);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<int>("level");
        }
    }
}
