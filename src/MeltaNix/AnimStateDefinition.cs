namespace MeltaNix
{
    /// <summary>
    /// Base of AnimStateBase.
    /// </summary>
    public class AnimStateDefinition
    {
    }
}
