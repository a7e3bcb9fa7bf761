namespace MeltaNix
{
    /// <summary>
    /// Slot of AnimConfigTable.animCof whose animation data a controller plays.
    /// </summary>
    public enum GlobalState
    {
        Alive
    }
}
