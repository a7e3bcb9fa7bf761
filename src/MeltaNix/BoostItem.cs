namespace MeltaNix
{
    using System;

    /// <summary>
    /// An amount of one boost.
    /// </summary>
    [Serializable]
    public class BoostItem
    {
        public BoostItemType type;
        public int amount;

        public override string ToString()
        {
            return type + " x" + amount;
        }
    }
}
