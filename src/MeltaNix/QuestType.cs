/*
 * QuestRecord stores these numbers as a byte and QuestManager casts them back, so every value must
 * fit in a byte.
 */
namespace MeltaNix
{
    /// <summary>
    /// The quest objectives (QuestRecord.questType); saved as numbers, so the values are fixed.
    /// </summary>
    public enum QuestType
    {
        AmmoGun = 1,
        RepairArmor = 2,
        UpgradeArmor = 3,
        GameMoney = 4,
        /// <summary>
        /// The numbering has gaps; a cast from an unlisted number gives a value with no name.
        /// </summary>
        KillZombies = 10,
        KillZombieInRageMode = 11,
        KillingFree_ByGun = 12,
        OneShotKillZBCount = 13,
        KillZB_LowHP = 14,
        KillingZombie_Type = 18,
        KillingZombie_Type_Head = 19,
        BossKiller = 22,
        KillingFree_Boss_Grenades = 23,
        Headshot = 24,
        HeadshotPerBattle = 25,
        HeadshotZBByGunId = 26,
        Accuracy = 27,
        /// <summary>
        /// WinBattle and Rampage also raise oneTimeOffer on every unfinished quest in
        /// QuestManager.Counter.
        /// </summary>
        WinBattle = 36,
        ConsWin = 37,
        WinWithoutZombieAttacked = 38,
        WinWithoutHeadShot = 39,
        WinOnlyHeadShot = 40,
        Rampage = 41,
        WinWithXXBullet = 42,
        WinOnlyUseGrenades = 46,
        ShotOffShield = 48,
        ShotOffHat = 49,
        GetQuest = 50
    }
}
