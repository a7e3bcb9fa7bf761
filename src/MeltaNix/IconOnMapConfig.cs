namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// A mission icon on the map; type is "E", "M" or "H" (easy, medium, hard).
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class IconOnMapConfig
    {
        public byte id;
        public string type;
    }
}
