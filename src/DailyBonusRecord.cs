using FileHelpers;

/// <summary>
/// The gift of one day of the daily bonus. type 1 is a plain amount; any other type is a
/// ShopPriceRecord.typeA.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class DailyBonusRecord
{
	public byte day;
	public int type;
	public int num;
	public string icon;
}
