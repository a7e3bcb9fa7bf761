namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// A gun at one upgrade level: price, damage, ammo and overheat figures. DamageDesOH lists
    /// "heat percent:damage percent" pairs such as "30:100;60:80;100:50".
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class UpgradeItemConfigRecord
    {
        public int idItem;
        public int level;
        public int price;
        public int damage;
        public int lockUpByRank;
        public byte ammoPriceType;
        public int ammoPrice;
        public int clipSize;
        public float dame_taken;
        public int SoLuongDanTangOH100;
        public int ThoiGianNguoiOH100;
        public uint GiaSuaSungOH100;
        public string DamageDesOH;

        public UpgradeItemConfigRecord Clone()
        {
            return (UpgradeItemConfigRecord)MemberwiseClone();
        }
    }
}
