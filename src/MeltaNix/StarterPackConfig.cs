namespace MeltaNix
{
    /// <summary>
    /// The combo pack extras: bullets with its gun, and extra gold when bought within timeShowing
    /// (ticks) of opening the offer.
    /// </summary>
    public static class StarterPackConfig
    {
        public const int numOfBullet = 100;
        public const long timeShowing = 24 * System.TimeSpan.TicksPerHour;
        public const int extraGold = 20;
    }
}
