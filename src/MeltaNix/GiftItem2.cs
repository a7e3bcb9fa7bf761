namespace MeltaNix
{
    /// <summary>
    /// A gift won on the spin wheel; only held in ItemSpawnState's list.
    /// </summary>
    public class GiftItem2
    {
    }
}
