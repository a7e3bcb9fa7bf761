/*
 * Tab-separated transition row format that skips one header line and any line starting with //.
 */
using FileHelpers;

[DelimitedRecord("\t"), IgnoreFirst(1), IgnoreCommentedLines("//")]
public class TransitionRecord {
    public int id;
    public int sourceStateID;
    public int destStateID;
    public string condition;
    public string playMode;
    public float fadeLength;
}
