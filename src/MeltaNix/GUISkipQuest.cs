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

        public override void Show(params object[] args)
        {
            questId = (int)args[0];
            base.Show(args);
        }

        public override void Hide(params object[] args)
        {
            base.Hide(args);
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
