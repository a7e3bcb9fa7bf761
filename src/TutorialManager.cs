using MeltaNix;

/// <summary>
/// The first-play tutorial: it plays while GameController.isShowFirstPlay is set and the saved
/// step is below the end step. A click on the NPC on screen (the one AddIDNpcNext named last)
/// moves the tutorial past that NPC's step.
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
	}

	private void Start()
	{
		isTutorialPlay = GameController.instance.isShowFirstPlay && GameController.instance.userData.tutorialStep < ConfigManager.instance.configTutorial.GetEndTuto();
	}
}
