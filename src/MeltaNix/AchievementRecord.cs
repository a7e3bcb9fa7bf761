namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// One achievement of a chain (rows of one objectiveType, in id order); counter is the goal,
    /// skull the medal points it gives, and a non-zero loop makes the last one repeat.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class AchievementRecord
    {
        public int achievementId;
        public int objectiveType;
        public int counter;
        public int skull;
        public int loop;
        public int nameId;
        public string iconName;
        public int rewardGold;
        public bool isFeedFB;
        public int feedFBPayMoney;
        public int IdObject;
    }
}
