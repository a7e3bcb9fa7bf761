/*
 * Tab-separated row with ID, Type, value and percent; typeGiftReward and position are not read
 * from the file.
 */
using UnityEngine;
using FileHelpers;
using MeltaNix;

//Type	value	percent	position	
[DelimitedRecord("\t"), IgnoreFirst()]
public class SkillEffectRecord
{
    public int ID;
    public int Type;
    [FieldIgnored]
    public RewardType typeGiftReward;   
    public int value;         
    public float percent;     
    [FieldIgnored]
    public Vector3 position;

    /// <summary>
    /// Fills typeGiftReward from Type, narrowed to a byte first, and returns percent.
    /// </summary>
    public float ParseData()
    {
        typeGiftReward = (RewardType)(byte)Type;
        return percent;
    }
}
