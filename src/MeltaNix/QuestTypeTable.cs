namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The quest types with their text, by questType.
    /// </summary>
    public class QuestTypeTable : GConfigDataTable<QuestRecord2>
    {
        public QuestTypeTable() : base("ConfigQuestType")
        {
        }

        public QuestRecord2 GetQuest(byte questType)
        {
            return FindRecordByIndex("questType", questType);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<byte>("questType");
        }
    }
}
