namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// One row of the quest list: the quest text, progress and gold reward, with a done mark.
    /// </summary>
    public class QuestItem : MonoBehaviour
    {
        public float useDelay;

        public float outTimeDelay1;

        public float outTimeDelay2;

        public QuestRecord questRecord;

        public UILabel lbDesc;

        public UILabel lbProgress;

        public UILabel lbReward;

        public GameObject goDone;

        private QuestPanel panel;

        /// <summary>
        /// Puts the row under the panel's grid and fills it from the saved quest.
        /// </summary>
        public void ItemQShow(QuestPanel panel, int questId)
        {
            this.panel = panel;
            transform.parent = panel.gridContainer.transform;
            questRecord = ConfigManager.instance.configQuest.GetQuest(questId);
            QuestMissionData data = GameController.instance.userData.questMissionData[questId];
            QuestRecord2 questType = ConfigManager.instance.configQuestType.GetQuest(questRecord.questType);
            lbDesc.text = string.Format(EffectPaths.GetString(questType.desc), data.counterObjective);
            lbProgress.text = Mathf.Min(data.currCounter, data.counterObjective) + "/" + data.counterObjective;
            goDone.SetActive(data.currCounter >= data.counterObjective);
            ItemQuestUpdateReward();
        }

        public void ItemQuestUpdateReward()
        {
            lbReward.text = GameController.instance.userData.questMissionData[questRecord.questId].rewardPaymentMoney.ToString();
        }

        /// <summary>
        /// The hint button.
        /// </summary>
        private void OnTipClick()
        {
            panel.ShowTip(questRecord);
        }
    }
}
