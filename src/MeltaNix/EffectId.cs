namespace MeltaNix
{
    /// <summary>
    /// The sounds (up to Grenades_Explose) and hit effects found by EffectPaths.GetPathEffByID.
    /// </summary>
    public enum EffectId
    {
        P_Winner,
        P_Defeat,
        TitTitTit,
        GetGift,
        Grenades_Explose,
        GunHitGround,
        GunHitWall,
        ShotGunHitWall
    }
}
