using FileHelpers;

/// <summary>
/// The header line is skipped. Fields map to tab-separated columns in declaration order.
/// </summary>
[DelimitedRecord("\t"), IgnoreFirst()]
public class ShieldLevelRecord {
    public int level;                               // level of shield
    public byte treeUpgrade;                        // level of tree
    public int valueArmor;                          // value armor
    public int percentReduce;                       // percent reduce damage
    public byte priceType;                          // price use to buy
    public int price;                               // price

    /// <summary>
    /// Shallow copy. Every field is a value type, so the clone shares nothing with the source.
    /// </summary>
    public ShieldLevelRecord CloneMe() {
        return (ShieldLevelRecord)this.MemberwiseClone();
    }
}
