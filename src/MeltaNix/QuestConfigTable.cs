/*
 * Loads the ConfigQuest table and indexes its records by the int field questId, which GetQuest
 * searches.
 */
namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The quests, by questId.
    /// </summary>
    public class QuestConfigTable : GConfigDataTable<QuestRecord>
    {
        public QuestConfigTable() : base("ConfigQuest")
        {
        }

        public QuestRecord GetQuest(int questId)
        {
            return FindRecordByIndex("questId", questId);
        }

        protected override void OnDataLoaded()
        {
            // The index type int matches both the questId field and GetQuest's key.
            RebuildIndexField<int>("questId");
        }
    }
}
