namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// What each upgrade level past a gun's last listed one adds; param2 (levels per rank step)
    /// must not be 0.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class WeaponLoopUpgradeConfig
    {
        public byte idItem;
        public int price;
        public int damage;
        public int param1;
        public int param2;
        public int param3;
        public int param4;
        public int SoLuongDanTangOH100;
        public int GiaSuaSungOH100;
    }
}
