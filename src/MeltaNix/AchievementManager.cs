namespace MeltaNix
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Counts achievement progress per objective type. Each type has a chain of records; the
    /// current one is the first not yet claimed, and reaching its counter completes it.
    /// </summary>
    public class AchievementManager : MonoBehaviour
    {
        private void Start()
        {
            Dictionary<AchievementType, int> data = GameController.instance.userData.currAchievementData;
            foreach (int type in ConfigManager.instance.configAchievement.ListOfAchievementType())
            {
                if (!data.ContainsKey((AchievementType)type))
                {
                    data[(AchievementType)type] = 0;
                }
            }
        }

        /// <summary>
        /// The current record of the type's chain, or null when the whole chain is claimed.
        /// </summary>
        public static AchievementRecord GetCurrAchievementByType(AchievementType type)
        {
            foreach (AchievementRecord record in ConfigManager.instance.configAchievement.records)
            {
                if (record.objectiveType == (int)type && !GameController.instance.userData.listAchievedId.Contains(record.achievementId))
                {
                    return record;
                }
            }
            return null;
        }

        public void Counter(AchievementType type)
        {
            int progress;
            GameController.instance.userData.currAchievementData.TryGetValue(type, out progress);
            CheckProperty(type, progress + 1);
        }

        /// <summary>
        /// Keeps value as the progress when it is the best so far (e.g. headshots in a row).
        /// </summary>
        public void CheckProperty(AchievementType type, int value)
        {
            int progress;
            Dictionary<AchievementType, int> data = GameController.instance.userData.currAchievementData;
            data.TryGetValue(type, out progress);
            if (value <= progress)
            {
                return;
            }
            data[type] = value;
            AchievementRecord record = GetCurrAchievementByType(type);
            if (record != null && progress < record.counter && value >= record.counter)
            {
                GameController.instance.CallAchievementComplete();
            }
        }
    }
}
