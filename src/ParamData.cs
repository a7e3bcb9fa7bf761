using FileHelpers;

/// <summary>
/// A numeric parameter by id (ConfigParam).
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class ParamData
{
	public int paramId;
	public float value;
}
