using System.IO;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J01-J07, J41: boot, title, map, language, local save and reload, wipe, back key, app pause, first-play tutorial.</summary>
public class FlowTests : GameTest
{
	static void Send(string name, string method, object arg = null)
	{
		GameObject.Find(name).SendMessage(method, arg);
	}

	/// <summary>The text of the NPC bubble on screen, or null.</summary>
	static string Bubble()
	{
		GameObject bubble = GameObject.Find("NpcBubble(Clone)");
		return bubble == null ? null : bubble.GetComponentInChildren<UILabel>().text;
	}

	static void Escape()
	{
		Run("key Escape");
		Engine.Frame();
	}

	[Fact]
	public void BootShowsTheTitleWithDefaults()
	{
		Boot(newPlayer: true);
		Assert.Equal(GameState.GAME_STATE_CHECK_SAVEGAME, Game.gameCurState);
		Assert.Equal(GameState.GAME_STATE_CHECK_REQUIREMENT, Game.gameOldState);
		Assert.NotNull(ConfigManager.instance.configQuestMission);
		Assert.True(Game.goSuperMenu.activeSelf);
		Assert.Equal(DefaultValues.Default_GameMoney, Game.gameMoney);
		Assert.Equal(DefaultValues.Default_PayMoney, Game.payMoney);
		Assert.Equal(1, Game.level);
		Assert.Equal(DefaultValues.Default_AldreadyEqui1, Game.userData.equipedItems[DefaultValues.Default_SlotEqui1]);
	}

	[Fact]
	public void StartInABattleSceneFastLogsInToTheActionPhase()
	{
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
		Send("GameController", "SuperMenuPlay");
		Engine.Frame();
		Assert.Equal(GameState.GAME_STATE_LOADING_MAP, Game.gameCurState);
		Engine.Frames(300);
		Assert.Equal(GameState.GAME_STATE_MAP, Game.gameCurState);
		Assert.Equal((int)SceneId.Map, Application.loadedLevel);
		Assert.Contains("Load Scene Map", Engine.Log);
		Assert.True(Game.goSuperMenu == null);
	}

	[Fact]
	public void LanguageChoiceIsStoredAndLabelled()
	{
		Boot();
		Send("GameController", "ChooseLangClick");
		Assert.True(Game.goLangChoose.activeSelf);
		Run("send GameController LangClick FR");
		Assert.Equal(LanguageCountry.FR, Game.langUseByCountry);
		Assert.Equal("FR", Game.userData.countryCode);
		Assert.Equal("France", Game.lbLang.text);
		Assert.Equal("Jouer", GameObject.Find("lbPlay").GetComponent<UILabel>().text);
		Send("GameController", "LangClick", Game.arrLangOB[0]);
		Assert.False(Game.goLangChoose.activeSelf);

		Run("send GameController SuperMenuPlay", "frames 300", "send MissionInfoPanel ShowMissionInfo 1");
		Assert.Equal("Mission 1 : Nettoyer le hall de l'hôpital", GameObject.Find("MissionInfoPanel").GetComponent<MissionInfoPanel>().descript.text);
	}

	[Fact]
	public void SaveIsReadBackTheSameOnTheNextBoot()
	{
		Boot();
		Run("send GameController LangClick VN");
		Send("GameController", "SuperMenuPlay");
		Engine.Frames(300);
		var d = Game.userData;
		Game.AddGameMoney(321);
		Game.AddPayMoney(7);
		d.XP = 9;
		d.sensitivity = 1.25f;
		d.isAutoBuyAmmo = true;
		d.timeSaleEnd = 1234567890123L;
		d.lastTimeFreeSpin = new[] { 5L, 6L };
		d.usedGiftCode.Add("ABC");
		d.listAchievedId.Add(3);
		d.armor[2] = new ArmorData { level = 2, durability = 40 };
		d.inventoryOverHeat[1] = "77";
		d.eventItems["x"] = 4;
		d.currAchievementData[AchievementType.Headshot] = 5;
		d.questReceivedStatus[1] = true;
		Game.AddMissionToData(3, 2, 4);
		Game.SaveGame();
		string saved = d.ToJsonClass().ToString().Replace("\"sessionId\":1", "\"sessionId\":2");

		Engine.Reset();
		Boot();
		Assert.Equal(saved, Game.userData.ToJsonClass().ToString());
		Assert.Equal("Việt Nam", Game.lbLang.text);
		Assert.Equal("Chơi", GameObject.Find("lbPlay").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MalformedSaveShowsAnErrorAndIsNeverOverwritten()
	{
		File.WriteAllText(PrefsFile, "s\tgameMoney\tabc\n");
		Boot();
		Assert.False(Game.isDataLoadOK);
		Assert.True(MessageBox.instance.mainUI.activeSelf);
		Assert.StartsWith("Something wrong", MessageBox.instance.txtCaption.text);
		Game.SaveGame();
		Send("MessageBox", "OnBtnOK");
		Assert.Contains("Application.Quit", Engine.Log);
		Assert.Contains("s\tgameMoney\tabc", File.ReadAllLines(PrefsFile));
	}

	[Fact]
	public void ClearDataRemovesTheSavedKeysAndRestoresDefaultsAlsoAfterARestart()
	{
		BootToMap();
		Game.AddGameMoney(500);
		Game.userData.inventory[2] = 1;
		Game.SaveGame();
		Run("send GameController ClearData");
		Assert.False(PlayerPrefs.HasKey("gameMoney"));
		Assert.False(PlayerPrefs.HasKey("inventory"));
		Assert.Equal(DefaultValues.Default_GameMoney, Game.gameMoney);
		Assert.False(Game.userData.inventory.ContainsKey(2));
		Assert.True(Game.userData.inventory.ContainsKey(DefaultValues.Default_AldreadyEqui1));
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
		Send("MessageBox", "OnBtnNo"); // the cloud data question
		Escape();
		Assert.Equal("In tutorial mode, can't exit.", Game.lbNotify.text);
		Assert.False(MessageBox.instance.mainUI.activeSelf);
		Run("frames 60");
		Assert.False(Game.lbNotify.gameObject.activeInHierarchy);

		ClickThroughTutorial();
		Escape();
		Assert.True(MessageBox.instance.GroupYesNo.activeSelf);
		Assert.Equal(EffectPaths.GetString(3004), MessageBox.instance.txtCaption.text);
		Send("MessageBox", "OnBtnNo");
		Assert.False(MessageBox.instance.mainUI.activeSelf);
		Send("MessageBox", "OnBtnYes");
		Assert.Contains("Application.Quit", Engine.Log);

		Send("GameController", "SuperMenuPlay");
		Engine.Frames(300);
		Engine.Log.Clear();
		Game.listBtnBack.Add(Game.gameObject);
		Escape();
		Assert.DoesNotContain("Application.Quit", Engine.Log);
		Game.listBtnBack.Clear();
		Escape();
		Assert.Contains("Application.Quit", Engine.Log);
	}

	[Fact]
	public void AppPauseSavesOnTheMapAndOpensThePauseMenuInBattle()
	{
		BootToMap();
		Game.AddGameMoney(40);
		Run("pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("s\tgameMoney\t5040", File.ReadAllLines(PrefsFile));
		Run("resume");
		Assert.Equal(1, Time.timeScale);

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
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void ANewPlayerClicksThroughTheTutorialsBubblesUnderItsRulesAndItsEndSaves()
	{
		Boot(newPlayer: true);
		Assert.Equal("Tap Play, then mission 1 on the map, then Start.", Bubble());

		Run("send GameController LangClick FR", "send GameController SuperMenuPlay", "frames 300", "send MissionInfoPanel OnShopClick");
		Run("send ShopItem1 OnClick", "send ShopItem2 OnClick");
		Assert.Equal("Pistolet", MainUIManager.instance.bigMap.controlShop.ctrInfoItemShop.infoPanel.namelb.text);
		Run("send MissionInfoPanel ShowMissionInfo 1", "pause", "resume");
		Assert.StartsWith("Mission 1 :", Engine.Find("MissionInfoPanel").GetComponent<MissionInfoPanel>().descript.text);
		Assert.False(File.Exists(PrefsFile));

		Run("send NpcBubble(Clone) OnClick", "mission 1", "frames 150", "send TouchPopup OnTouch", "pause");
		Assert.Equal("Glissez pour viser et touchez Feu pour tirer.", Bubble());
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Run("resume", "send NpcBubble(Clone) OnClick");
		Assert.Null(Bubble());

		Run("pause", "send PauseGameDialog(Clone) OnExitClick", "send MessageBox OnBtnYes", "frames 300", "pause");
		Assert.Equal(GameState.GAME_STATE_MAP, Game.gameCurState);
		Assert.Contains("i\t_tutorialStep\t3", File.ReadAllLines(PrefsFile));
	}
}
