/*
 * Gathers the game's data tables into one shared instance whose public fields other code reads,
 * such as configItem and configUpgradeItem when buying or upgrading a gun, and configMission and
 * configStepDistance when spawning waves. Init hands each field to ConfigLoader with its own
 * Resources path. The field is passed by reference so the loader can assign it. Init must
 * therefore run before any of those reads. VelocityConfig.LoadParam is called last, after every
 * table has been handed to the loader.
 */
namespace MeltaNix
{
    using FendaRel;

    /// <summary>
    /// Holds every config table. Init loads those not yet loaded from Resources/Config.
    /// </summary>
    public class ConfigManager : Singleton<ConfigManager>
    {
        public AchievementConfig configAchievement;
        public BattleConfigTable configBattle;
        public DailyBonusTable configDailyBonus;
        public GiftRouteRewardTable configGiftReward;
        public IconOnMapTable configIconOnMapUI;
        public ItemConfigTable configItem;
        public LevelUpTable configLevelUp;
        public LoadingTipConfig configLoadingTip;
        /// <summary>
        /// Two fields share the type ResourceStringTable but come from different files: this one
        /// from ConfigLocalizeStatic and configResourceString from ConfigResourceString. They are
        /// not interchangeable.
        /// </summary>
        public ResourceStringTable configLocalizeStatic;
        public MissionWaveConfigTable configMission;
        public MoneyHeadShotTable configMoneyHeadShot;
        public PaymentConfigTable configPayment;
        public PlayerArmorTable configPlayerArmor;
        public PositionConfigTable configPosition;
        public QuestConfigTable configQuest;
        public QuestMissionTable configQuestMission;
        public QuestTypeTable configQuestType;
        public ResourceStringTable configResourceString;
        public SkillSpAbConfigTable configSkillSpAb;
        public SkillSpAbEffTable configSkillSpAbEff;
        public StepDistanceConfig configStepDistance;
        public TutorialConfigTable configTutorial;
        public UpgradeItemConfigTable configUpgradeItem;
        public WeaponLoopUpgradeTable configUpgradeWeaponLoopInfi;
        /// <summary>
        /// Holds a ConfigParamTable read from Config/ConfigParam, not from a file named after the
        /// field.
        /// </summary>
        public ConfigParamTable configVelocity;
        public ZombieConfigTable configZombie;

        /// <summary>
        /// Each call below is independent of the others. Adding a table means adding a field and
        /// one more LoadDataConfig line with its path under Config/.
        /// </summary>
        public void Init()
        {
            ConfigLoader.LoadDataConfig(ref configAchievement, "Config/ConfigAchievement");
            ConfigLoader.LoadDataConfig(ref configBattle, "Config/ConfigBattle");
            ConfigLoader.LoadDataConfig(ref configDailyBonus, "Config/ConfigDailyBonus");
            ConfigLoader.LoadDataConfig(ref configGiftReward, "Config/ConfigGiftRouteReward");
            ConfigLoader.LoadDataConfig(ref configIconOnMapUI, "Config/ConfigIconOnMap");
            ConfigLoader.LoadDataConfig(ref configItem, "Config/ConfigItem");
            ConfigLoader.LoadDataConfig(ref configLevelUp, "Config/ConfigLevelUp");
            ConfigLoader.LoadDataConfig(ref configLoadingTip, "Config/ConfigLoadingTip");
            ConfigLoader.LoadDataConfig(ref configLocalizeStatic, "Config/ConfigLocalizeStatic");
            ConfigLoader.LoadDataConfig(ref configMission, "Config/ConfigMission");
            ConfigLoader.LoadDataConfig(ref configMoneyHeadShot, "Config/ConfigMoneyHeadShot");
            ConfigLoader.LoadDataConfig(ref configPayment, "Config/ConfigPayment");
            ConfigLoader.LoadDataConfig(ref configPlayerArmor, "Config/ConfigPlayerArmor");
            ConfigLoader.LoadDataConfig(ref configPosition, "Config/ConfigPosition");
            ConfigLoader.LoadDataConfig(ref configQuest, "Config/ConfigQuest");
            ConfigLoader.LoadDataConfig(ref configQuestMission, "Config/ConfigQuestMission");
            ConfigLoader.LoadDataConfig(ref configQuestType, "Config/ConfigQuestType");
            ConfigLoader.LoadDataConfig(ref configResourceString, "Config/ConfigResourceString");
            ConfigLoader.LoadDataConfig(ref configSkillSpAb, "Config/ConfigSkillSpAb");
            ConfigLoader.LoadDataConfig(ref configSkillSpAbEff, "Config/ConfigSkillSpAbEff");
            ConfigLoader.LoadDataConfig(ref configStepDistance, "Config/ConfigStepDistance");
            ConfigLoader.LoadDataConfig(ref configTutorial, "Config/ConfigTutorial");
            ConfigLoader.LoadDataConfig(ref configUpgradeItem, "Config/ConfigUpgradeItem");
            ConfigLoader.LoadDataConfig(ref configUpgradeWeaponLoopInfi, "Config/ConfigUpgradeWeaponLoopInfi");
            ConfigLoader.LoadDataConfig(ref configVelocity, "Config/ConfigParam");
            ConfigLoader.LoadDataConfig(ref configZombie, "Config/ConfigZombie");
            // Placed after every table is loaded, so it can rely on any of them, including
            // configVelocity loaded just before.
            VelocityConfig.LoadParam();
        }
    }
}
