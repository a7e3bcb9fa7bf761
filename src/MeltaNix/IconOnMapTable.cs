namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// The mission icons of the map, by id.
    /// </summary>
    public class IconOnMapTable : GConfigDataTable<IconOnMapConfig>
    {
        public IconOnMapTable() : base("ConfigIconOnMap")
        {
        }

        public IconOnMapConfig GetConfigByID(byte id)
        {
            return FindRecordByIndex("id", id);
        }

        protected override void OnDataLoaded()
        {
            RebuildIndexField<byte>("id");
        }
    }
}
