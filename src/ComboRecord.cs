using FileHelpers;
using MeltaNix;

/// <summary>
/// A reward from a count on: from combo (or level) upward it gives value of the gift Type.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class ComboRecord
{
	public int ID;
	public byte from;
	public byte Type;
	public int value;
	[FieldIgnored]
	public GiftType typeGift;

	public void ParseData()
	{
		typeGift = (GiftType)Type;
	}

	public static ComboRecord CreateConfigComboRecord(ComboRecord record)
	{
		return (ComboRecord)record.MemberwiseClone();
	}
}
