namespace MeltaNix
{
    /// <summary>
    /// The headshot gold popup: normal, or with the doubled battle bonus.
    /// </summary>
    public enum ShotEffectType
    {
        HeadShort10,
        HeadShort20
    }
}
