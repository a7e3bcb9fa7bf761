/*
 * Tab-separated name and type row; header and // lines are skipped.
 */
using FileHelpers;

[IgnoreFirst(1)]
[DelimitedRecord("\t")]
[IgnoreCommentedLines("//")]
public class NameTypeRecord
{

    public string name;

    public string type;


}
