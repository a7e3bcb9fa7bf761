/*
 * Loads the battle table and rebuilds its battleInfoID index after every load, so GetConfigByID
 * can find a battle; an unknown id gives null.
 */
namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The battles, by battleInfoID.
    /// </summary>
    public class BattleConfigTable : GConfigDataTable<BattleConfig>
    {
        public BattleConfigTable() : base("ConfigBattle")
        {
        }

        public BattleConfig GetConfigByID(int id)
        {
            return FindRecordByIndex("battleInfoID", id);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<int>("battleInfoID");
        }
    }
}
