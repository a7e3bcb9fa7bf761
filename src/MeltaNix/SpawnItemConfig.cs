namespace MeltaNix
{
    /// <summary>
    /// A prize of the spin wheel; only held in ItemSpawnState's list.
    /// </summary>
    public class SpawnItemConfig
    {
    }
}
