namespace MeltaNix
{
    /// <summary>
    /// The type of a gift dropped by a zombie (the Type column of ConfigGiftRouteReward).
    /// </summary>
    public enum RewardType : byte
    {
        None,
        GameMoney,
        PayMoney
    }
}
