namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// What reaching a rank gives (a boost item of shop typeA boostID, gold, cash) and its name id.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class LevelUpgradeData
    {
        public byte level;
        public string iconName;
        public int boostNum;
        public int boostID;
        public int payMoney;
        public int gameMoney;
        public int idNameRank;
    }
}
