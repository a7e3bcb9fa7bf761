namespace MeltaNix
{
    using FendaRel;
    using System.Collections.Generic;

    /// <summary>
    /// The armors: one row per ID and level; the first row of each ID stands for the armor and holds its levels.
    /// </summary>
    public class PlayerArmorTable : GConfigDataTable<ArmorConfigRecord>
    {
        public PlayerArmorTable() : base("ConfigPlayerArmor")
        {
        }

        public List<ArmorConfigRecord> GetAllConfigRecord()
        {
            return records.FindAll(r => r.levels != null);
        }

        public ArmorConfigRecord GetConfigPlayerRecordByID(int id)
        {
            return FindRecordByIndex("ID", id);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<int>("ID");
            foreach (ArmorConfigRecord record in records)
            {
                ArmorConfigRecord armor = GetConfigPlayerRecordByID(record.ID);
                if (armor.levels == null)
                {
                    armor.levels = new List<ArmorConfigRecord>();
                }
                armor.levels.Add(record);
            }
        }
    }
}
