namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The step between the mission briefing and the battle: it starts loading the selected
    /// mission.
    /// </summary>
    public class BattleEquipPanel : MonoBehaviour
    {
        public void ShowMe()
        {
            GameController.instance.SwitchState(GameState.GAME_STATE_LOADING_SENCE);
        }
    }
}
