/*
 * Tab-separated quest type row, read with the first file line skipped as a header.
 */
using FileHelpers;

[DelimitedRecord("\t"), IgnoreFirst()]
public class QuestRecord2 {
    public byte questType;
    public string typeName;
    public string desc;
    public byte questHintIDString;
}
