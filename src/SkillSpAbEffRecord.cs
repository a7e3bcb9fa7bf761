using FileHelpers;

/// <summary>
/// Effect paths of a special ability: Folder + the name of each step.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class SkillSpAbEffRecord
{
	public byte Type;
	public string Folder;
	public string Step1;
	public string Step2;
	public string Step3;
	public string Step4;
	public string Step5;
	public string Step6;
}
