namespace MeltaNix
{
    /// <summary>
    /// The values of a new player, and the equipment slots.
    /// </summary>
    public static class DefaultValues
    {
        public const int Default_Level = 1;
        public const int Default_GameMoney = 5000;
        public const int Default_PayMoney = 10;
        public const int Default_XP = 0;
        public const int Default_Grenades_Count = 3;
        public const int Default_AidKit_Count = 3;
        public const int Default_LevelBossMission = 1;
        public const int Default_CountBattleInit = 0;
        public const int Default_LevelGun = 1;
        public const int Default_Ammo = 60;

        /// <summary>
        /// The rank that grants the first armor.
        /// </summary>
        public const int Default_LevelGetArmor = 2;

        /// <summary>
        /// GunConfig.isDefault values of the guns equipped in slot 1 and slot 2.
        /// </summary>
        public const int Default_AlreadyEqui1 = 1;
        public const int Default_AlreadyEqui2 = 2;

        /// <summary>
        /// The keys of equipedItems.
        /// </summary>
        public const int Default_SlotEqui1 = 1;
        public const int Default_SlotEqui2 = 2;

        public const long Default_SaleInSeconds = 86400;

        /// <summary>
        /// The lost battles after which the map offers a gun sale.
        /// </summary>
        public const int Default_CountLoseToSale = 3;

        /// <summary>
        /// The percent of the rewards paid for a lost battle.
        /// </summary>
        public const int Default_PercentGetMoneyLose = 30;
    }
}
