namespace MeltaNix
{
    using FendaRel;
    using System.Collections.Generic;

    /// <summary>
    /// The guns, by idItem.
    /// </summary>
    public class ItemConfigTable : GConfigDataTable<GunConfig>
    {
        public ItemConfigTable() : base("ConfigItem")
        {
        }

        public List<GunConfig> GetAllConfig()
        {
            return records;
        }

        /// <summary>
        /// The guns a new player owns (isDefault tells the slot they are equipped in).
        /// </summary>
        public List<GunConfig> GetAllConfigDefault()
        {
            return records.FindAll(r => r.isDefault != 0);
        }

        public GunConfig GetConfigByID(int idItem)
        {
            return FindRecordByIndex("idItem", idItem);
        }

        /// <summary>
        /// The picture of the gun that unlocks at rank level + 1, or empty when none does.
        /// </summary>
        public string GetNextNameGunpicGunUnlock(int level, out int idItem)
        {
            GunConfig gun = records.Find(r => r.levelUnlock == level + 1);
            idItem = gun == null ? 0 : gun.idItem;
            return gun == null ? string.Empty : gun.picName;
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<int>("idItem");
        }
    }
}
