using FileHelpers;

/// <summary>
/// A tutorial step; des holds "EndPhaseONE" on the last step of the first phase.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class TutorialConfig
{
	public byte idControl;
	public byte step;
	public string des;
}
