/*
 * Looks up upgrade item records by item id and level from the ConfigUpgradeItem table. The level
 * map and the maximum level for each id are built on first use and cached. A level missing from
 * the map is built from the id's top record plus per-level increments from the weapon loop config,
 * then cached like a real one.
 */
namespace MeltaNix
{
    using FendaRel;
    using System.Collections.Generic;

    public class UpgradeItemConfigTable : GConfigDataTable<UpgradeItemConfigRecord>
    {
        private Dictionary<int, Dictionary<int, UpgradeItemConfigRecord>> dicIDItemLevelConfig;
        private Dictionary<int, int> maxLevelById;

        public UpgradeItemConfigTable() : base("ConfigUpgradeItem")
        {
            this.dicIDItemLevelConfig = new Dictionary<int, Dictionary<int, UpgradeItemConfigRecord>>();
            this.maxLevelById = new Dictionary<int, int>();
        }

        public UpgradeItemConfigRecord GetConfigByIdLevel(int idItem, int level)
        {
            // Ids of 0 or below give null.
            if (idItem <= 0)
            {
                return null;
            }
            Dictionary<int, UpgradeItemConfigRecord> levelConfigs;
            if (this.dicIDItemLevelConfig.ContainsKey(idItem))
            {
                levelConfigs = this.dicIDItemLevelConfig[idItem];
            }
            else
            {
                // The first request for an id scans every record once and fills its level map.
                levelConfigs = new Dictionary<int, UpgradeItemConfigRecord>();
                this.dicIDItemLevelConfig[idItem] = levelConfigs;
                foreach (UpgradeItemConfigRecord record in base.records)
                {
                    if (record.idItem == idItem)
                    {
                        levelConfigs[record.level] = record;
                    }
                }
            }
            if (levelConfigs.ContainsKey(level))
            {
                return levelConfigs[level];
            }
            // An id with no records has a maximum of 0, and a missing level for it gives null.
            int maxLevelByIdConfig = this.GetMaxLevelByIdConfig(idItem);
            if (maxLevelByIdConfig == 0)
            {
                return null;
            }
            // The recursive call finds the top level already in the map, so it returns at once.
            // The copy is then relabelled with the requested level.
            UpgradeItemConfigRecord config = this.GetConfigByIdLevel(idItem, maxLevelByIdConfig).Clone();
            config.level = level;
            WeaponLoopUpgradeConfig loopConfig = Singleton<ConfigManager>.instance.configUpgradeWeaponLoopInfi.GetConfigByID((byte)idItem);
            if ((config == null) || (loopConfig == null))
            {
                return null;
            }
            // Example: with max 10, level 13 and a loop price of 50, the price grows by 150. A
            // negative sum, as from int overflow, is pinned to int.MaxValue.
            config.price += (level - maxLevelByIdConfig) * loopConfig.price;
            if (config.price < 0)
            {
                config.price = int.MaxValue;
            }
            config.damage += (level - maxLevelByIdConfig) * loopConfig.damage;
            if (config.damage < 0)
            {
                config.damage = int.MaxValue;
            }
            // A nonzero param3 moves the start of rank steps up by param4.
            int levelOffset = 0;
            if (loopConfig.param3 != 0)
            {
                levelOffset = loopConfig.param4;
            }
            int steps = 0;
            if ((level - (maxLevelByIdConfig + levelOffset)) > 0)
            {
                // Example: with max 10, offset 0, param2 5 and param1 2, level 13 has an excess of
                // 3, so steps is (3-1)/5 = 0 and lockUpByRank gains 2. Level 16 has an excess of
                // 6, so steps is 1 and it gains 4.
                steps = ((level - (maxLevelByIdConfig + levelOffset)) - 1) / loopConfig.param2;
                config.lockUpByRank += (steps + 1) * loopConfig.param1;
            }
            config.SoLuongDanTangOH100 += (level - maxLevelByIdConfig) * loopConfig.SoLuongDanTangOH100;
            if (config.SoLuongDanTangOH100 < 0)
            {
                config.SoLuongDanTangOH100 = int.MaxValue;
            }
            // steps is reused here for the repair increment. A negative product is treated as
            // overflow and sets the field to int.MaxValue.
            steps = (level - maxLevelByIdConfig) * loopConfig.GiaSuaSungOH100;
            if (steps < 0)
            {
                steps = int.MaxValue;
                config.GiaSuaSungOH100 = int.MaxValue;
            }
            else
            {
                config.GiaSuaSungOH100 += (uint)steps;
            }
            // The built record is cached, so later calls for this level return the same object.
            levelConfigs[level] = config;
            return config;
        }

        public int GetConfigLevelMaxById(int idItem)
        {
            // Returns int.MaxValue for every id, so no level cap is applied.
            return int.MaxValue;
        }

        /// <summary>
        /// Returns the highest level among the records for idItem, or 0 if there are none. The
        /// result is cached, including 0.
        /// </summary>
        public int GetMaxLevelByIdConfig(int idItem)
        {
            int maxLevel = 0;
            if (this.maxLevelById.ContainsKey(idItem))
            {
                return this.maxLevelById[idItem];
            }
            foreach (UpgradeItemConfigRecord record in base.records)
            {
                if ((record.idItem == idItem) && (maxLevel < record.level))
                {
                    maxLevel = record.level;
                }
            }
            this.maxLevelById[idItem] = maxLevel;
            return maxLevel;
        }
    }
}
