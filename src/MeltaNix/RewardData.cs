namespace MeltaNix
{
    using FileHelpers;
    using UnityEngine;

    /// <summary>
    /// A reward: its type, an object id (value, e.g. the gun of ObtainGun) and an amount (number).
    /// Also the row of ConfigLuckyMissionGift, where percent is the chance.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class RewardData
    {
        public byte ID;
        public byte Type;
        [FieldIgnored]
        public GiftType typeGift;
        public int value;
        public int number;
        public float percent;
        [FieldIgnored]
        public GameObject goAct;

        public float ParseData()
        {
            typeGift = (GiftType)Type;
            return percent;
        }
    }
}
