namespace MeltaNix
{
    /// <summary>
    /// The zombie graphics quality.
    /// </summary>
    public enum ZombieQuality
    {
        High,
        Mid,
        Low
    }
}
