/*
 * Maps each tab-separated row to these fields in declaration order; the first line is skipped.
 */
using FileHelpers;
using UnityEngine;

[IgnoreFirst(1)]
[DelimitedRecord("\t")]
public class EquipmentRecord  {
	public ushort EquipmentId;

	public byte Tier;

	public string SourceName;
	
	public ushort Hp;

	public ushort Damage;
}
