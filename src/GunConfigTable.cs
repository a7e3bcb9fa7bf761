/*
 * Loads the StateData table of AnimationRecord rows, indexes it by id and by name once loaded, and
 * answers lookups by either key.
 */
using System.Collections.Generic;
using MeltaNix;
using FendaRel;

public class GunConfigTable : GConfigDataTable<AnimationRecord>
{
    public GunConfigTable()
        : base("StateData")
    {
    }

    public AnimationRecord GetConfigGunByID(int ID)
    {
        return FindRecordByIndex("id", ID);
    }

    public AnimationRecord GetConfigGunByName(string name)
    {
        return FindRecordByIndex("name", name);
    }

    public List<AnimationRecord> GetListRecord()
    {
        // A new list, so callers can add or remove entries without changing the table's own list.
        return new List<AnimationRecord>(records);
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
        RebuildIndexField<string>("name");
    }
}
