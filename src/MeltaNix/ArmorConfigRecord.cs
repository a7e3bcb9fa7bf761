namespace MeltaNix
{
    using System.Collections.Generic;
    using FileHelpers;

    /// <summary>
    /// One level of an armor (one row per ID and level). The table gives the first row of each
    /// armor the list of all its levels. price is the cost of the next level, paid in pay money
    /// when priceType is 0 and in game money otherwise; repairGold is the cost per missing point.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class ArmorConfigRecord
    {
        public int ID;
        public int level;
        public int totalArmor;
        public int repairGold;
        public byte priceType;
        public int price;
        [FieldIgnored]
        public List<ArmorConfigRecord> levels;

        public ArmorConfigRecord GetConfig(int level)
        {
            return levels.Find(r => r.level == level);
        }

        public int GetTotalArmor(int level)
        {
            return GetConfig(level).totalArmor;
        }

        public int GoldRepair(int durability, int level)
        {
            ArmorConfigRecord config = GetConfig(level);
            return (config.totalArmor - durability) * config.repairGold;
        }

        public int GetMaxLevelUpgrade()
        {
            int maxLevel = 0;
            foreach (ArmorConfigRecord record in levels)
            {
                if (record.level > maxLevel)
                {
                    maxLevel = record.level;
                }
            }
            return maxLevel;
        }

        /// <summary>
        /// Below the top level and the next level is affordable.
        /// </summary>
        public bool CanUpgrade(int level)
        {
            if (level >= GetMaxLevelUpgrade())
            {
                return false;
            }
            ArmorConfigRecord config = GetConfig(level);
            GameController game = SingletonMono<GameController>.instance;
            return (config.priceType == 0 ? game.payMoney : game.gameMoney) >= config.price;
        }
    }
}
