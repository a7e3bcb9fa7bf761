namespace MeltaNix
{
    using FileHelpers;

    /// <summary>
    /// A quest: its type (a QuestType number), target object, the rank that offers it, goal and
    /// reward, and the battles after which skipping is offered.
    /// </summary>
    [DelimitedRecord("\t"), IgnoreFirst(1)]
    public class QuestRecord
    {
        public int questId;
        public byte questType;
        public int idObject;
        public int battleSkip;
        public int level;
        public int counterObjective;
        public int rewardPaymentMoney;
    }
}
