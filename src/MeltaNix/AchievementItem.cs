namespace MeltaNix
{
    using System;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// One row of the achievement list: name, icon and progress, and a claim button once the goal
    /// is reached. After a claim the row moves on to the next achievement of its chain.
    /// </summary>
    public class AchievementItem : MonoBehaviour
    {
        public event Action<int> onRewardedAchievement;

        public event Action<int> onReceivedAchievement;

        public AchievementRecord achieRecord;

        public UILabel lbName;

        public UILabel lbProgress;

        public UISprite icon;

        public GameObject btnClaim;

        /// <summary>
        /// The child holding what is drawn; it is turned off while the row is out of view.
        /// </summary>
        public GameObject content;

        public void Show(int achievementId, int progress)
        {
            achieRecord = ConfigManager.instance.configAchievement.GetAchievement(achievementId);
            lbName.text = EffectPaths.GetNameAchievement(achieRecord.nameId, achievementId, achieRecord.skull);
            icon.spriteName = achieRecord.iconName;
            lbProgress.text = Mathf.Min(progress, achieRecord.counter) + "/" + achieRecord.counter;
            btnClaim.SetActive(progress >= achieRecord.counter && !GameController.instance.userData.listAchievedId.Contains(achievementId));
        }

        public void HideForPerformance()
        {
            content.SetActive(false);
        }

        public void ShowForPerformance()
        {
            content.SetActive(true);
        }

        /// <summary>
        /// Plays the row's tweens, then shows the next achievement of the chain in it (or drops the
        /// row when the chain is done) and raises onReceivedAchievement.
        /// </summary>
        public void MoveOut()
        {
            StartCoroutine(MoveOutThenNext(achieRecord.achievementId));
        }

        private IEnumerator MoveOutThenNext(int achievementId)
        {
            foreach (UITweener tweener in GetComponentsInChildren<UITweener>())
            {
                tweener.ResetToBeginning();
                tweener.Play(true);
            }
            yield return new WaitForSeconds(0.5f);
            AchievementRecord next = ConfigManager.instance.configAchievement.GetNextAchievementById(achievementId);
            if (next != null)
            {
                Show(next.achievementId, GameController.instance.userData.currAchievementData[(AchievementType)next.objectiveType]);
            }
            else
            {
                gameObject.SetActive(false);
            }
            onReceivedAchievement(achievementId);
        }

        /// <summary>
        /// The claim button: marks the achievement achieved and pays its gold.
        /// </summary>
        private void OnClaimClick()
        {
            btnClaim.SetActive(false);
            GameController.instance.userData.listAchievedId.Add(achieRecord.achievementId);
            GameController.instance.AddPayMoney(achieRecord.rewardGold);
            GameController.instance.SaveGame();
            onRewardedAchievement(achieRecord.achievementId);
        }
    }
}
