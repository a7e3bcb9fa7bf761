namespace MeltaNix
{
    /// <summary>
    /// The currency of a price.
    /// </summary>
    public enum PriceType
    {
        Unknown,
        PriceTypeGame,
        PriceTypePay
    }
}
