namespace MeltaNix
{
    /// <summary>
    /// The boosts, by their index in the boost inventory and in curBoostItemUsed.
    /// </summary>
    public enum BoostItemType
    {
        NoLimitBullet = 0,
        NeverReload = 1,
        IncreaseDamage50 = 2,
        IncreaseFireSpeed30 = 3,
        DoubleGold = 4,
        DoubleXP = 5,
        DoubleFatalRate = 6,
        Unknow = 7
    }
}
