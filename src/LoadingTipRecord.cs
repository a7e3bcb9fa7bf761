using FileHelpers;

/// <summary>
/// A loading tip: ID is 1-based (TipSwitcher shows tip[ID-1]); Percent is its weight.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class LoadingTipRecord
{
	public byte ID;
	public int Percent;
}
