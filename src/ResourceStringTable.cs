using System.Collections.Generic;
using FendaRel;

/// <summary>
/// Resource string config table.
/// </summary>
public class ResourceStringTable : GConfigDataTable<ResourceStringRecord>
{

    public ResourceStringTable()
        : base("ConfigResourceString")
    {

    }

    public ResourceStringRecord GetConfigByID(int id)
    {
        return FindRecordByIndex("id", id);
    }

    /// <summary>
    /// The lookup is case-insensitive because keys are stored lower-cased from the English column.
    /// </summary>
    public ResourceStringRecord GetConfigByTextE(string text)
    {
        text = text.ToLower();

        return FindRecordByIndex("strKey", text);
    }

    /// <summary>
    /// The text for an English key in the current language, or the key itself when the table has none.
    /// </summary>
    public string GetCurLocalizeText(string key)
    {
        ResourceStringRecord record = GetConfigByTextE(key);
        return record == null ? key : record.GetCurText();
    }

    /// <summary>
    /// Every English key with its text in the current language, as NGUI's Localization takes them.
    /// </summary>
    public Dictionary<string, string> GetCurLocalizeTexts()
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();
        foreach (var item in records)
        {
            texts[item.English] = item.GetCurText();
        }
        return texts;
    }

    /// <summary>
    /// strKey must be filled in before its index is rebuilt, or lookups by text find nothing.
    /// </summary>
    protected override void OnDataLoaded()
    {
        foreach (var item in records)
        {
            item.strKey = item.English.ToLower();
        }

        RebuildIndexField("strKey");
        RebuildIndexField("id");
    }
}
