/*
 * A tab-separated row for FileHelpers; the header line and lines starting with // are skipped.
 */
using UnityEngine;
using FileHelpers;


[FileHelpers.DelimitedRecordAttribute("\t")]
[FileHelpers.IgnoreFirstAttribute(1)]
[FileHelpers.IgnoreCommentedLinesAttribute("//")]
public class AnimationRecord
{
    public int id;
    public string name;
    public int animID;
    public string type;
}
