namespace MeltaNix
{
    /// <summary>
    /// The special ability kinds; the values are the Type column of ConfigSkillSpAbEff and the
    /// skill branch numbers.
    /// </summary>
    public enum SkillWeaponType : byte
    {
        None = 0,
        Fire = 1,
        Ice = 2,
        Lightning = 3,
        FireEnvir = 4,
        FireMiniGrenade = 5,
        FireSpecal = 6
    }
}
