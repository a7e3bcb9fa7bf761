namespace MeltaNix
{
    /// <summary>
    /// An owned armor: its upgrade level and what is left of its durability.
    /// </summary>
    public class ArmorData
    {
        public int level;
        public int durability;
    }
}
