namespace MeltaNix
{
    using UnityEngine;

    /// <summary>
    /// The step between the mission briefing and the battle: it puts one of each boost the player
    /// holds into the battle, then starts loading the selected mission.
    /// </summary>
    public class BattleEquipPanel : MonoBehaviour
    {
        public void ShowMe()
        {
            GameController gc = GameController.instance;
            for (int i = 0; i < gc.curBoostItemUsed.Length; i++)
            {
                gc.curBoostItemUsed[i] = gc.CheckHaveBoostItems((BoostItemType)i) && gc.SubBoostItems((BoostItemType)i, 1);
            }
            gc.SwitchState(GameState.GAME_STATE_LOADING_SENCE);
        }
    }
}
