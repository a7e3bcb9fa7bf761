namespace MeltaNix
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Offers to skip a quest the player is stuck on. Args: { questId }. "BtnSkip" completes the
    /// quest, "BtnClose" declines; either way OnClosed gets the boxed quest id.
    /// </summary>
    public class GUISkipQuest : UiPanel
    {
        public event Action<object> OnClosed;

        private int questId;

        public override GameObject Init()
        {
            base.Init();
            PanelButton.Bind(guiObject, "BtnSkip", Skip);
            PanelButton.Bind(guiObject, "BtnClose", () => Hide());
            return guiObject;
        }

        public override void Show(params object[] params2)
        {
            questId = (int)params2[0];
            base.Show(params2);
        }

        public override void Hide(params object[] params2)
        {
            base.Hide(params2);
            if (OnClosed != null)
            {
                OnClosed(questId);
            }
        }

        private void Skip()
        {
            QuestMissionData quest = GameController.instance.userData.questMissionData[questId];
            quest.currCounter = quest.counterObjective;
            GameController.instance.CallQuestComplete();
            GameController.instance.SaveGame();
            Hide();
        }
    }
}
