namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// A mission place: its scene (2..6), picture prefix and name text id.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class MissionPositionConfig
    {
        public byte id;
        public int idScene;
        public string picAtPos;
        public int nameIDAtPos;
    }
}
