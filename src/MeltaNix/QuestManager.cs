namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// Counts progress on the quests of the current rank. A finished quest pays its gold and a
    /// skull; enough skulls raise the rank, which brings the quests of the new rank and pays its
    /// rewards (ConfigLevelUp).
    /// </summary>
    public class QuestManager : MonoBehaviour
    {
        private void Start()
        {
            GameController.instance.QuestComplete += RewardQuests;
            if (GameController.instance.userData.questMissionData.Count == 0)
            {
                ReceiveQuests();
            }
        }

        /// <summary>
        /// Adds amount to the unfinished quests of the type whose object matches (-1 matches any).
        /// WinBattle and Rampage are counted once per battle end, which also counts towards
        /// offering to skip every unfinished quest.
        /// </summary>
        public void Counter(QuestType type, int idObject = -1, int amount = 1)
        {
            bool completed = false;
            foreach (QuestMissionData quest in GameController.instance.userData.questMissionData.Values)
            {
                if (quest.currCounter >= quest.counterObjective)
                {
                    continue;
                }
                if (type == QuestType.WinBattle || type == QuestType.Rampage)
                {
                    quest.oneTimeOffer++;
                }
                if (quest.questType == type && (idObject == -1 || quest.idObject == -1 || quest.idObject == idObject))
                {
                    quest.currCounter += amount;
                    completed |= quest.currCounter >= quest.counterObjective;
                }
            }
            if (completed)
            {
                GameController.instance.CallQuestComplete();
            }
        }

        /// <summary>
        /// A quest of the type is done once value reaches its objective (e.g. headshots in one
        /// battle); its progress is the best value so far.
        /// </summary>
        public void CheckProperty(QuestType type, int value)
        {
            SetProgress(type, value, true);
        }

        /// <summary>
        /// A quest of the type is done when value is at most its objective (e.g. bullets fired).
        /// </summary>
        public void CheckPropertyAtMost(QuestType type, int value)
        {
            SetProgress(type, value, false);
        }

        private void SetProgress(QuestType type, int value, bool atLeast)
        {
            bool completed = false;
            foreach (QuestMissionData quest in GameController.instance.userData.questMissionData.Values)
            {
                if (quest.questType != type || quest.currCounter >= quest.counterObjective)
                {
                    continue;
                }
                if (atLeast ? value >= quest.counterObjective : value <= quest.counterObjective)
                {
                    quest.currCounter = quest.counterObjective;
                    completed = true;
                }
                else if (atLeast && value > quest.currCounter)
                {
                    quest.currCounter = value;
                }
            }
            if (completed)
            {
                GameController.instance.CallQuestComplete();
            }
        }

        private void RewardQuests()
        {
            GameController gc = GameController.instance;
            foreach (QuestMissionData quest in gc.userData.questMissionData.Values)
            {
                if (!quest.rewarded && quest.currCounter >= quest.counterObjective)
                {
                    quest.rewarded = true;
                    gc.AddPayMoney(quest.rewardPaymentMoney);
                    gc.currSkull++;
                    gc.trackingManager.QuestCompleted(ConfigManager.instance.configQuest.GetQuest(quest.questId));
                }
            }
            QuestMissionRecord rank = ConfigManager.instance.configQuestMission.GetMissionRecord(gc.levelQuestMission);
            if (rank != null && gc.currSkull >= rank.numberOfSkull && ConfigManager.instance.configQuestMission.GetMissionRecord(gc.levelQuestMission + 1) != null)
            {
                gc.currSkull -= rank.numberOfSkull;
                gc.levelQuestMission++;
                ReceiveQuests();
                LevelUpgradeData reward = ConfigManager.instance.configLevelUp.GetConfigByLevel((byte)gc.levelQuestMission);
                gc.AddBoostItems(reward.boostID, reward.boostNum);
                gc.AddPayMoney(reward.payMoney);
                gc.AddGameMoney(reward.gameMoney);
            }
        }

        private void ReceiveQuests()
        {
            GameController gc = GameController.instance;
            gc.userData.questMissionData.Clear();
            foreach (QuestRecord record in ConfigManager.instance.configQuest.records)
            {
                if (record.level == gc.levelQuestMission)
                {
                    gc.userData.questMissionData[record.questId] = QuestMissionData.createQuestData(record.questId, (QuestType)record.questType, record.counterObjective, 0, 0, record.idObject, record.rewardPaymentMoney, false, 0);
                    gc.trackingManager.QuestReceived(record);
                }
            }
        }
    }
}
