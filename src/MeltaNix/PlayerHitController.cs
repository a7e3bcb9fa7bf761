namespace MeltaNix
{
    /// <summary>
    /// The overlay that flashes when the player is hit; it is only shown and hidden.
    /// </summary>
    public class PlayerHitController : UiPanel
    {
    }
}
