namespace MeltaNix
{
    /// <summary>
    /// How a transition starts its clip; read by name from the transition files.
    /// </summary>
    public enum TransitionPlayMode
    {
        CrossFade,
        Blend,
        Play
    }
}
