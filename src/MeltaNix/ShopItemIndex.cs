namespace MeltaNix
{
    /// <summary>
    /// The store products, in the order of the store inventory (unibillInventory).
    /// </summary>
    public enum ShopItemIndex
    {
        Item001,
        ComboPack1,
        ComboPack2,
        ComboPack3,
        PayMoney002,
        PayMoney005,
        PayMoney020,
        PayMoney050,
        PayMoney100,
        GameMoney002,
        GameMoney005,
        GameMoney020,
        GameMoney050,
        GameMoney100
    }
}
