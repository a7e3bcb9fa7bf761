using FileHelpers;

/// <summary>
/// A text by id; strKey is the lower-cased English text, filled after load.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class ResourceStringRecord
{
	public int id;
	public string English;
	[FieldIgnored]
	public string strKey;
}
