/*
 * Tab-separated reward row; ParseData casts the raw Type byte to RewardType and returns the row's
 * percent.
 */
using UnityEngine;
using MeltaNix;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]

public class RewardRecord{
	public byte ID; 
	public byte Type; 	
	
	[FieldIgnored]
	public RewardType typeGiftReward;
	
	public ushort value;
	public float percent; 
	[FieldIgnored]public Vector3 position;
	
	public float ParseData(){
		
		typeGiftReward = (RewardType)Type;
		
		return percent;	
	}
	
	
}
