namespace MeltaNix
{
    /// <summary>
    /// The panel open over the map.
    /// </summary>
    public enum SubMapState
    {
        MAP_STATE_NONE,
        MAP_STATE_ACHIEVEMENT,
        MAP_STATE_QUEST,
        MAP_STATE_BATLE
    }
}
