namespace MeltaNix
{
    /// <summary>
    /// How fast a zombie moves; the speedType digit of a ConfigStepDistance id.
    /// </summary>
    public enum SpeedKind
    {
        Slow,
        Normal,
        Fast
    }
}
