using MeltaNix;
using UnityEngine;

/// <summary>
/// Offers to play the selected mission again; its replay button loads the battle.
/// </summary>
public class ReplayPanel : MonoBehaviour
{
    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void OnReplayClick()
    {
        gameObject.SetActive(false);
        GameController.instance.SwitchState(GameState.GAME_STATE_LOADING_SENCE);
    }
}
