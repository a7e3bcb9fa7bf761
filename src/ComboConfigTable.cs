/*
 * Table of combo records loaded from the ConfigCombo source; each record is parsed after loading,
 * and lookups return a copy of the record whose range covers a combo count.
 */
using FendaRel;
using System.Collections.Generic;
/// <summary>
/// Combo config table.
/// </summary>
public class ComboConfigTable : GConfigDataTable<ComboRecord>
{
    public ComboConfigTable()
        : base("ConfigCombo")
    {
    }

    public List<ComboRecord> GetAll()
    {
        return records;
    }

    public ComboRecord GetGoldAtCombo(byte combo)
    {
        // Scans backwards, so it relies on ascending from values: with froms 0, 5 and 10, combo 7
        // yields a copy of the 5 record, and a combo below every from yields null.
        for (int i = records.Count - 1; i >= 0; i--)
        {
            if (combo >= records[i].from)
            {
                return ComboRecord.CreateConfigComboRecord(records[i]);
            }
        }

        return null;
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField("ID");
        foreach (ComboRecord item in records)
        {
            item.ParseData();
        }
    }
}
