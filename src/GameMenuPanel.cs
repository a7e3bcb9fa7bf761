/*
 * Runs the in-battle pause menu. On Start it shows the build version and timestamp read from a
 * resources text asset, and showing the menu pauses background sound. Resume restores the main UI
 * and the action state. Exit is refused during the tutorial; otherwise a confirmation box runs a
 * teardown that ends the battle, stops coroutines on several singletons, switches to map loading,
 * records the mission as cancelled and deactivates open UI pages.
 */
using System;
using System.Text;
using UnityEngine;
using MeltaNix;

public class GameMenuPanel : MonoBehaviour
{
    const string versionFile = "Version/Build";

    public UILabel versionNumber;
    public UILabel buildNumber;

    VersionConfigLoader buildConfig;

    internal void Hide()
    {
        gameObject.SetActiveRecursively(false);

    }

    private void InitVersion()
    {
        // The asset is released by UnloadAsset below, only after LoadConfig has read it and both
        // labels are filled.
        TextAsset t = Resources.Load(versionFile) as TextAsset;
        buildConfig = new VersionConfigLoader();
        buildConfig.LoadConfig(t);

        versionNumber.text = EffectPaths.GetString("Version: ") + buildConfig.currentConfigStore.buildVersion;
        buildNumber.text = EffectPaths.GetString("Build: ") + buildConfig.currentConfigStore.timeStamp;

        Resources.UnloadAsset(t);
    }

    private void OnExitClick()
    {
        if (TutorialManager.isTutorialPlay)
        {
            SingletonMono<MessageBox>.instance.Show(MessageBoxType.Information, "information", "Can't exit. You must complete the tutorial first.", null, null);
            return;
        }


        // The first delegate runs on confirm and the second on cancel; cancelling only hides the
        // box and leaves the pause menu as it was.
        SingletonMono<MessageBox>.instance.Show(MessageBoxType.Question, "Confirm", "Your progress will not be saved. Do you want to exit the mission ?", delegate()
        {
            // The battle-end flags on the controller and the gun are set before coroutines are
            // stopped and the state switches to map loading.
            SingletonMono<GameController>.instance.endBattle = true;
            SingletonMono<MainUIManager>.instance.comboController.combo.EndCombo();
            SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.DisableEffect();
            SingletonMono<SoundManager>.instance.StopSoundBack();
            SingletonMono<GameController>.instance.player.gun.isEndBattle = true;

            SingletonMono<EnemySpawner>.instance.StopAllCoroutines();
            SingletonMono<GameController>.instance.player.StopAllCoroutines();
            SingletonMono<GlobalCoroutineHost>.instance.StopAllCoroutines();
            SingletonMono<MainUIManager>.instance.bigMap.botexture.StopAllCoroutines();
            SingletonMono<GameController>.instance.player.gun.ReAddBullet();
            SingletonMono<MessageBox>.instance.Hide();
            SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
            SingletonMono<GameController>.instance.trackingManager.EndMission(AnalyticsTracker.BattleResult.CANCELLED);

            // Deactivates every non-null page that is still active, so no page stays visible over
            // map loading.
            for (int i = 0; i < SingletonMono<UIPageManager>.instance.pages.Length; i++)
            {
                if (SingletonMono<UIPageManager>.instance.pages[i] != null && SingletonMono<UIPageManager>.instance.pages[i].activeSelf)
                    SingletonMono<UIPageManager>.instance.pages[i].SetActive(false) ;
            }
        }, delegate() { SingletonMono<MessageBox>.instance.Hide(); });
    }

    private void OnResumeClick()
    {
        SingletonMono<MainUIManager>.instance.Show<MainUIController>(SingletonMono<MainUIManager>.instance.mainUIController);
        SingletonMono<MainUIManager>.instance.Hide<PauseGameDialog>(SingletonMono<MainUIManager>.instance.pauseGameUIController);

        SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_ACTION_PHRASE);

        SingletonMono<SoundManager>.instance.SetEnableSoundBG();
        // The player can be null here, so the gun flag is set only when a player exists.
        if (SingletonMono<GameController>.instance.player != null)
        {
            SingletonMono<GameController>.instance.player.gun.isChangeBulletNum = true;
     
        }
      
    }

    private void OnSettingCLick()
    {
        // Hides this menu before opening options; Hide deactivates this whole object tree.
        Hide();
        SingletonMono<MainUIManager>.instance.Show<OptionsPanel>(SingletonMono<MainUIManager>.instance.optionControllerController);
      
    }
    internal void Show()
    {
        // Resets local position before activating, so the panel appears at its parent's origin
        // wherever it had been moved.
        this.transform.localPosition = Vector3.zero;
		gameObject.SetActiveRecursively(true);
		
		SingletonMono<SoundManager>.instance.PauseSoundBack();
	}
	
	private void Start()
	{
		InitVersion();
    }

}
