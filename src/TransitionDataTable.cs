/*
 * Holds the TransitionData rows, indexed by id after loading for GetConfigByID.
 */
using System.Collections.Generic;
using FileHelpers;
using FendaRel;

public class TransitionDataTable : GConfigDataTable<TransitionRecord>
{
    public TransitionDataTable() : base("TransitionData")
    {
    }

    public TransitionRecord GetConfigByID(int ID)
    {
        return FindRecordByIndex<int>("id", ID);
    }

    public List<TransitionRecord> GetListRecord()
    {
        // A new list is returned, so callers can change it without altering the table's records.
        return new List<TransitionRecord>(records);
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
    }
}
