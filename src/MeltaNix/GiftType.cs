namespace MeltaNix
{
    /// <summary>
    /// What a battle reward gives; BattleManager sorts rewards by its byte value.
    /// </summary>
    public enum GiftType : byte
    {
        ExpPlus,
        ExpUsed,
        GameMoney,
        PayMoney,
        ObtainGun
    }
}
