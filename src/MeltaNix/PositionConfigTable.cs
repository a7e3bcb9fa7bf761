/*
 * Loads the ConfigPosition table and, after loading, indexes its records by the byte field id,
 * which GetConfigByID searches.
 */
namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The mission places, by id.
    /// </summary>
    public class PositionConfigTable : GConfigDataTable<MissionPositionConfig>
    {
        public PositionConfigTable() : base("ConfigPosition")
        {
        }

        public MissionPositionConfig GetConfigByID(byte id)
        {
            return FindRecordByIndex("id", id);
        }

        protected override void OnDataLoaded()
        {
            // GetConfigByID looks records up through this index, so it is rebuilt after the data
            // loads.
            RebuildIndexField<byte>("id");
        }
    }
}
