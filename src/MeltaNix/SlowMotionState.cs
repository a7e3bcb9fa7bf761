namespace MeltaNix
{
    /// <summary>
    /// Set while the battle runs in slow motion; zombies do not change state meanwhile.
    /// </summary>
    public static class SlowMotionState
    {
        public static bool isSlowMotion;
    }
}
