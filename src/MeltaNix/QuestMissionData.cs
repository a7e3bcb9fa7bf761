/*
 * Holds the saved progress of one quest: QuestManager raises currCounter toward counterObjective,
 * sets rewarded once the gold is paid, and raises oneTimeOffer at battle ends.
 */
namespace MeltaNix
{
    /// <summary>
    /// The progress of one active quest of the current rank.
    /// </summary>
    public class QuestMissionData
    {
        public int questId;
        public QuestType questType;
        public int counterObjective;
        public int currCounter;
        public int oldCounter;
        public int idObject;
        public int rewardPaymentMoney;
        public bool rewarded;
        /// <summary>
        /// Counts WinBattle and Rampage events seen while this quest was unfinished.
        /// </summary>
        public int oneTimeOffer;

        /// <summary>
        /// Copies each argument into its field; QuestManager passes 0 for both counters and
        /// oneTimeOffer, and false for rewarded.
        /// </summary>
        public static QuestMissionData createQuestData(int questId, QuestType questType, int counterObjective, int currCounter, int oldCounter, int idObject, int rewardPaymentMoney, bool rewarded, int oneTimeOffer)
        {
            QuestMissionData data = new QuestMissionData();
            data.questId = questId;
            data.questType = questType;
            data.counterObjective = counterObjective;
            data.currCounter = currCounter;
            data.oldCounter = oldCounter;
            data.idObject = idObject;
            data.rewardPaymentMoney = rewardPaymentMoney;
            data.rewarded = rewarded;
            data.oneTimeOffer = oneTimeOffer;
            return data;
        }
    }
}
