namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The zombies, by zombieId; each row's scale is parsed after load.
    /// </summary>
    public class ZombieConfigTable : GConfigDataTable<ZombieRecord>
    {
        public ZombieConfigTable() : base("ConfigZombie")
        {
        }

        public ZombieRecord GetZombieRecord(int zombieId)
        {
            return FindRecordByIndex("zombieId", zombieId);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<int>("zombieId");
            foreach (ZombieRecord record in records)
            {
                record.ParseData();
            }
        }
    }
}
