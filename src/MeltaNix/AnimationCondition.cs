namespace MeltaNix
{
    /// <summary>
    /// Base of the typed transition conditions.
    /// </summary>
    public class AnimationCondition
    {
    }
}
