namespace MeltaNix
{
    /// <summary>
    /// The phase of the spin wheel.
    /// </summary>
    public enum SpinPhase
    {
        None
    }
}
