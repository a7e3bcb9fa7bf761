namespace MeltaNix
{
    /// <summary>
    /// The achievement objectives (AchievementRecord.objectiveType); saved as numbers.
    /// </summary>
    public enum AchievementType
    {
        KillZombie,
        KillZBSeriesZBType,
        KillZBSeriesNoReload,
        Headshot,
        HeadshotContinuously,
        HeadShotXXXIn1Battle,
        BehitCount,
        WinBattle0amTo1am,
        WinSeriesFullHP
    }
}
