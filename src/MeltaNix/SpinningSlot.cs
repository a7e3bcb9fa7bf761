namespace MeltaNix
{
    /// <summary>
    /// The three lucky spin slots.
    /// </summary>
    public enum SpinningSlot
    {
        Slot1,
        Slot2,
        Slot3
    }
}
