namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// A rank and the skulls needed to finish it.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class QuestMissionRecord
    {
        public int level;
        public int numberOfSkull;
    }
}
