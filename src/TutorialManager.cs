using MeltaNix;
using UnityEngine;

/// <summary>
/// The first-play tutorial: it plays while GameController.isShowFirstPlay is set and the saved
/// step is below the end step. The current step shows as an NPC bubble; a click on the NPC on
/// screen (the one AddIDNpcNext named last) moves the tutorial past that NPC's step.
/// </summary>
public class TutorialManager : SingletonMono<TutorialManager>
{
	public static bool isTutorialPlay;

	private static int idNpcNext;

	public static void AddIDNpcNext(int idControl)
	{
		idNpcNext = idControl;
	}

	public void AddNpc()
	{
		TutorialConfig config = ConfigManager.instance.configTutorial.GetConfigByIdControl((byte)idNpcNext);
		DataNetworkTransfer.UserSaveData data = GameController.instance.userData;
		data.tutorialStep = config != null ? config.step + 1 : data.tutorialStep + 1;
		isTutorialPlay = data.tutorialStep < ConfigManager.instance.configTutorial.GetEndTuto();
		ShowNpc();
	}

	private void Start()
	{
		DataNetworkTransfer.UserSaveData data = GameController.instance.userData;
		isTutorialPlay = GameController.instance.isShowFirstPlay && data.tutorialStep < ConfigManager.instance.configTutorial.GetEndTuto();
		if (isTutorialPlay)
		{
			// A new player begins at the first step, with no NPC named yet.
			data.tutorialStep = Mathf.Max(data.tutorialStep, 1);
			idNpcNext = 0;
			// A battle's loading hides the bubbles (MissionInfoPanel); each loaded scene shows the step again.
			SingletonMono<LoadingManager>.instance.LoadingSceneEnd += ShowNpc;
			ShowNpc();
		}
	}

	/// <summary>
	/// Shows the current step's text, in the chosen language, as an NPC bubble whose button names
	/// the next step's NPC; past the last step no bubble is left.
	/// </summary>
	private void ShowNpc()
	{
		int step = GameController.instance.userData.tutorialStep;
		TutorialConfig config = ConfigManager.instance.configTutorial.GetConfigByStep((byte)step);
		TutorialConfig next = ConfigManager.instance.configTutorial.GetConfigByStep((byte)(step + 1));
		SingletonMono<NpcDialogController>.instance.OnBtnQuit();
		if (config != null)
		{
			SingletonMono<NpcDialogController>.instance.ShowNpc(EffectPaths.GetString(config.idText), next != null ? next.idControl : 0);
		}
	}
}
