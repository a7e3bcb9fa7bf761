/*
 * Holds one tab-separated zombie row, with the header line skipped. localScale is not read from
 * the file; ParseData builds it from the strLocalScale column.
 */
using FileHelpers;
using UnityEngine;
using System.Globalization;

[IgnoreFirst(1)]
[DelimitedRecord("\t")]
public class ZombieRecord {
	public int zombieId = 0;

	public ushort zombieType = 0;

	public string name;
	
	public int totalHP;

	public int headHP;

	public int bodyHP;

	public int lArmHP;

	public int rArmHP;

	public int lLegHP;

	public int rLegHP;

	public int damage;

	public int attackSpeed;

	public ushort hatId;

	public ushort shieldId;
	
	public string strLocalScale;

	[FieldIgnored]
	public Vector3 localScale;

	public float giftPercent;

	public float endurance;

	public int armor;

	public float speedRegenArmor;

	public float rightAimBoss;

	/// <summary>
	/// Splits on ';' and parses with the invariant culture, so "1.2;1;0.8" gives (1.2, 1, 0.8) on
	/// any locale. Fewer than three parts leave localScale unchanged, and extra parts are ignored.
	/// </summary>
	public void ParseData() {
		string[] parts = strLocalScale.Split(';');
		if (parts.Length >= 3) {
			localScale.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
			localScale.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
			localScale.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
		}
	}
}
