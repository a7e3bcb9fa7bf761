/*
 * Drives the game through its host from boot to title, map and battle, and after each step checks
 * the game state, labels, the PlayerPrefs file and the engine log. Each test starts on the fresh
 * engine that the base class builds. Tests that boot without newPlayer start from the shared
 * post-tutorial save; newPlayer tests start with no save at all. Small helpers send Unity messages
 * to named objects, read the NPC bubble's text, and press Escape followed by one frame so the key
 * is handled before the test asserts.
 */
using System.IO;
using System.Linq;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J01-J07, J41: boot, title, map, language, local save and reload, wipe, back key, app pause, first-play tutorial.</summary>
public class FlowTests : GameTest
{
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so a wrong name fails here
	/// with a NullReferenceException rather than doing nothing.
	/// </summary>
	static void Send(string name, string method, object arg = null)
	{
		GameObject.Find(name).SendMessage(method, arg);
	}

	/// <summary>The text of the NPC bubble on screen, or null.</summary>
	static string Bubble()
	{
		// The bubble is a prefab instance, so it is looked up by its "(Clone)" name, and its text
		// comes from the first label among its children.
		GameObject bubble = GameObject.Find("NpcBubble(Clone)");
		return bubble == null ? null : bubble.GetComponentInChildren<UILabel>().text;
	}

	static void Escape()
	{
		Run("key Escape");
		// One frame lets the game's update see the key press before the caller asserts on the
		// result.
		Engine.Frame();
	}

	[Fact]
	public void BootShowsTheTitleWithDefaults()
	{
		// A new player with no save file stops in the save-check state, having come there from the
		// requirement check.
		Boot(newPlayer: true);
		Assert.Equal(GameState.GAME_STATE_CHECK_SAVEGAME, Game.gameCurState);
		Assert.Equal(GameState.GAME_STATE_CHECK_REQUIREMENT, Game.gameOldState);
		Assert.NotNull(ConfigManager.instance.configQuestMission);
		Assert.True(Game.goSuperMenu.activeSelf);
		Assert.Equal(DefaultValues.Default_GameMoney, Game.gameMoney);
		Assert.Equal(DefaultValues.Default_PayMoney, Game.payMoney);
		Assert.Equal(1, Game.level);
		Assert.Equal(DefaultValues.Default_AlreadyEqui1, Game.userData.equipedItems[DefaultValues.Default_SlotEqui1]);
	}

	[Fact]
	public void StartInABattleSceneFastLogsInToTheActionPhase()
	{
		// Booting straight into a battle scene skips the title: the game first enters fast login,
		// then reaches the action phase after enough frames.
		Scenes.Boot(SceneId.Hospital);
		Engine.Frames(5);
		Assert.Equal(GameState.GAME_STATE_FASTLOGIN, Game.gameCurState);
		Engine.Frames(150);
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Assert.Equal(GameState.GAME_STATE_FASTLOGIN, Game.gameOldState);
		Assert.NotNull(Game.player);
	}

	[Fact]
	public void PlayLoadsTheMapThroughTheLoadingManager()
	{
		Boot();
		// The Play button moves the game to the map-loading state after one frame; 300 frames is
		// the budget these tests give the loading manager to finish.
		Send("GameController", "SuperMenuPlay");
		Engine.Frame();
		Assert.Equal(GameState.GAME_STATE_LOADING_MAP, Game.gameCurState);
		Engine.Frames(300);
		Assert.Equal(GameState.GAME_STATE_MAP, Game.gameCurState);
		Assert.Equal((int)SceneId.Map, Application.loadedLevel);
		Assert.Contains("Load Scene Map", Engine.Log);
		// The title menu is destroyed when the map loads; the == null check uses Unity's
		// overloaded comparison, which Assert.Null would not, because a destroyed object is not a
		// null reference.
		Assert.True(Game.goSuperMenu == null);
	}

	[Fact]
	public void LanguageChoiceIsStoredAndLabelled()
	{
		Boot();
		Send("GameController", "ChooseLangClick");
		Assert.True(Game.goLangChoose.activeSelf);
		// Choosing FR through the host command updates the country enum, the saved country code
		// and the visible labels in one step.
		Run("send GameController LangClick FR");
		Assert.Equal(LanguageCountry.FR, Game.langUseByCountry);
		Assert.Equal("FR", Game.userData.countryCode);
		Assert.Equal("France", Game.lbLang.text);
		Assert.Equal("Jouer", GameObject.Find("lbPlay").GetComponent<UILabel>().text);
		// Sending the first language option object closes the chooser; the language that option
		// holds is not checked here.
		Send("GameController", "LangClick", Game.arrLangOB[0]);
		Assert.False(Game.goLangChoose.activeSelf);

		// The French choice carries past the map load into the mission texts.
		Run("send GameController SuperMenuPlay", "frames 300", "send MissionInfoPanel ShowMissionInfo 1");
		Assert.Equal("Mission 1 : Nettoyer le hall de l'hôpital", GameObject.Find("MissionInfoPanel").GetComponent<MissionInfoPanel>().descript.text);
	}

	[Fact]
	public void SaveIsReadBackTheSameOnTheNextBoot()
	{
		// One line per key in the prefs file's tab-separated format of type tag, key and value;
		// the pipe- and colon-separated values fill list and dictionary fields.
		string[] lines = { "s\tgameMoney\t5321", "s\tpayMoney\t17", "i\tXP\t9", "f\tsensitivity\t1.25", "s\ttimeSaleEnd\t1234567890123", "s\tlastTimeFreeSpin\t5|6|",
			"s\tusedGiftCode\tABC|", "s\tlistAchievementId\t3|", "s\tarmor\t2|2|40|", "s\tinventoryOverHeat\t1|77|", "s\teventItems\tx|4|",
			"s\tcurrAchievementData\t0:0|1:0|2:0|3:5|4:0|5:0|6:0|7:0|8:0|", "s\tquestReceivedStatus\t1:True|", "s\tdicMissionV2\t3|3|2|3|" };
		Saved(lines);
		Boot();
		// Pausing on the map makes the game save, so the file then holds the merged state that the
		// assertions below read.
		Run("send GameController LangClick VN", "send GameController SuperMenuPlay", "frames 300", "pause");
		Assert.Equal((5321, 17, 40), (Game.gameMoney, Game.payMoney, Game.userData.armor[2].durability));
		// Subset: every written line must come back unchanged, while the file may also hold other
		// keys.
		Assert.Subset(File.ReadAllLines(PrefsFile).ToHashSet(), lines.ToHashSet());
		// The next boot raises sessionId by one, so the expected JSON has 1 replaced by 2 before
		// the comparison.
		string saved = Game.userData.ToJsonClass().ToString().Replace("\"sessionId\":1", "\"sessionId\":2");

		// Engine.Reset keeps the prefs path, so the second Boot finds the file just saved and
		// copies nothing from the tutorial save.
		Engine.Reset();
		Boot();
		Assert.Equal(saved, Game.userData.ToJsonClass().ToString());
		Assert.Equal("Việt Nam", Game.lbLang.text);
		Assert.Equal("Chơi", GameObject.Find("lbPlay").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MalformedSaveShowsAnErrorAndIsNeverOverwritten()
	{
		// Writing the file directly, rather than through Saved, leaves only the bad line; Boot
		// then copies nothing because the file already exists.
		File.WriteAllText(PrefsFile, "s\tgameMoney\tabc\n");
		Boot();
		Assert.False(Game.isDataLoadOK);
		Assert.True(MessageBox.instance.mainUI.activeSelf);
		Assert.StartsWith("Something wrong", MessageBox.instance.txtCaption.text);
		// A save attempted after a failed load must leave the file untouched, which the last
		// assertion checks.
		Game.SaveGame();
		Send("MessageBox", "OnBtnOK");
		Assert.Contains("Application.Quit", Engine.Log);
		Assert.Contains("s\tgameMoney\tabc", File.ReadAllLines(PrefsFile));
	}

	[Fact]
	public void ClearDataRemovesTheSavedKeysAndRestoresDefaultsAlsoAfterARestart()
	{
		// The saved inventory holds item 2; ClearData must remove it while the default weapon
		// comes back.
		Saved("s\tgameMoney\t5500", "s\tinventory\t1|1|2|1|");
		BootToMap();
		Run("send GameController ClearData");
		Assert.False(PlayerPrefs.HasKey("gameMoney"));
		Assert.False(PlayerPrefs.HasKey("inventory"));
		Assert.Equal(DefaultValues.Default_GameMoney, Game.gameMoney);
		Assert.False(Game.userData.inventory.ContainsKey(2));
		Assert.True(Game.userData.inventory.ContainsKey(DefaultValues.Default_AlreadyEqui1));
		// The restart after quitting checks that the defaults, not the old keys, are what the game
		// reads back.
		Run("quit");
		Engine.Reset();
		Boot();
		Assert.Equal(DefaultValues.Default_GameMoney, Game.gameMoney);
		Assert.False(Game.userData.inventory.ContainsKey(2));
	}

	[Fact]
	public void BackKeyToastsInTutorialAsksOnTitleAndQuitsOnMap()
	{
		Boot(newPlayer: true);
		// A new player is first asked about cloud data; answering No closes that box so the back
		// key reaches the tutorial check.
		Send("MessageBox", "OnBtnNo"); // the cloud data question
		Escape();
		Assert.Equal("In tutorial mode, can't exit.", Game.lbNotify.text);
		Assert.False(MessageBox.instance.mainUI.activeSelf);
		// The toast hides itself again within 60 frames.
		Run("frames 60");
		Assert.False(Game.lbNotify.gameObject.activeInHierarchy);

		ClickThroughTutorial();
		Escape();
		Assert.True(MessageBox.instance.GroupYesNo.activeSelf);
		// On the title screen the back key opens a yes/no question whose caption is the game's
		// string 3004.
		Assert.Equal(EffectPaths.GetString(3004), MessageBox.instance.txtCaption.text);
		Send("MessageBox", "OnBtnNo");
		Assert.False(MessageBox.instance.mainUI.activeSelf);
		// Yes is sent after No has closed the box, and the test expects it to quit anyway.
		Send("MessageBox", "OnBtnYes");
		Assert.Contains("Application.Quit", Engine.Log);

		Send("GameController", "SuperMenuPlay");
		Engine.Frames(300);
		// Clearing the log means the quit found next comes from the map's back key, not from the
		// title's.
		Engine.Log.Clear();
		Escape();
		Assert.Contains("Application.Quit", Engine.Log);
	}

	[Fact]
	public void AppPauseSavesOnTheMapAndOpensThePauseMenuInBattle()
	{
		BootToMap();
		// The session counter in the file is 0 on reaching the map and rises to 1 when the app
		// pauses there, which shows that pausing on the map saves.
		Assert.Contains("i\tSessionId\t0", File.ReadAllLines(PrefsFile));
		Run("pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("i\tSessionId\t1", File.ReadAllLines(PrefsFile));
		Run("resume");
		Assert.Equal(1, Time.timeScale);

		// Mission 1 waits for a touch on the loading screen and one on the touch popup before the
		// battle counts as started.
		Scenes.StartMission(1);
		Engine.Frames(150);
		Send("LoadingManager", "OnTouchToPlay");
		Send("TouchPopup", "OnTouch");
		Engine.Frames(5);
		Assert.True(Game.isGameStarted);
		Run("pause");
		Assert.Equal(GameState.GAME_STATE_IGM, Game.gameCurState);
		Assert.True(MainUIManager.instance.pauseGameUIController.isShowing);
		Run("resume");
		// Resuming from the app pause leaves time stopped, because the in-game pause menu stays
		// open.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ANewPlayerClicksThroughTheTutorialsBubblesUnderItsRulesAndItsEndSaves()
	{
		Boot(newPlayer: true);
		Assert.Equal("Tap Play, then mission 1 on the map, then Start.", Bubble());

		// During the tutorial the shop still opens and shows item info, but nothing is saved, as
		// the missing file below shows.
		Run("send GameController LangClick FR", "send GameController SuperMenuPlay", "frames 300", "send MissionInfoPanel OnShopClick");
		Run("send ShopItem1 OnClick", "send ShopItem2 OnClick");
		Assert.Equal("Pistolet", MainUIManager.instance.bigMap.controlShop.ctrInfoItemShop.infoPanel.namelb.text);
		Run("send MissionInfoPanel ShowMissionInfo 1", "pause", "resume");
		Assert.StartsWith("Mission 1 :", Engine.Find("MissionInfoPanel").GetComponent<MissionInfoPanel>().descript.text);
		// There is no prefs file yet, so pausing during the tutorial has not saved.
		Assert.False(File.Exists(PrefsFile));

		// Clicking the bubble moves the tutorial on; in battle it then shows the aiming tip in
		// French while the game is paused.
		Run("send NpcBubble(Clone) OnClick", "mission 1", "frames 150", "send TouchPopup OnTouch", "pause");
		Assert.Equal("Glissez pour viser et touchez Feu pour tirer.", Bubble());
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Run("resume", "send NpcBubble(Clone) OnClick");
		Assert.Null(Bubble());

		// Leaving the battle from the pause dialog returns to the map, and the pause there saves
		// tutorial step 3.
		Run("pause", "send PauseGameDialog(Clone) OnExitClick", "send MessageBox OnBtnYes", "frames 300", "pause");
		Assert.Equal(GameState.GAME_STATE_MAP, Game.gameCurState);
		Assert.Contains("i\t_tutorialStep\t3", File.ReadAllLines(PrefsFile));
	}
}
