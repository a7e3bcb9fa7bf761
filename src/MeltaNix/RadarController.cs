namespace MeltaNix
{
    /// <summary>
    /// The battle radar; it is only shown and hidden.
    /// </summary>
    public class RadarController : UiPanel
    {
    }
}
