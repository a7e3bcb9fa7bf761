using FileHelpers;

/// <summary>
/// A tutorial step; des holds "EndPhaseONE" on the last step of the first phase; idText is the
/// ConfigResourceString id of the text its bubble shows.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class TutorialConfig
{
	public byte idControl;
	public byte step;
	public string des;
	public int idText;
}
