using FileHelpers;

/// <summary>
/// One level of a special-ability skill node (tree, branch, leaf); the numbers are summed per
/// branch.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst(1)]
public class SkillStats
{
	public byte skillId;
	public int tree;
	public int branch;
	public int leaf;
	public int level;
	public int isDefault;
	public float totalDam;
	public float areaOfEffect;
	public float numChain;
	public float timeAlive;
	public float damPerSecond;
	public float HP;
	public float specialEff;
}
