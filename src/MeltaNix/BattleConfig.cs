namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// A battle on the map: its waves (missionID), boss, place, texts, rewards and recommended gun.
    /// type "B" marks a boss battle.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class BattleConfig
    {
        public int battleInfoID;
        public int missionID;
        public int bossID;
        public string type;
        public byte idPosition;
        public int desID;
        public int difficultInfo;
        public string lightmap;
        public int paymoney;
        public int gamemoney;
        public float biasReward;
        public int suggestGun;
        public int suggestGunLevel;
    }
}
