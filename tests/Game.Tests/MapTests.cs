using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J15-J22: the map screens: briefing, quests, achievements, daily gift, shop, message box, gift code, Facebook.</summary>
public class MapTests : GameTest
{
	static T Panel<T>() where T : Component { return MainUIManager.instance.GetComponentsInChildren<T>(true)[0]; }

	static MessageBox Box { get { return MessageBox.instance; } }

	static void NoErrorsSince(int line) { Assert.DoesNotContain(Engine.Log.Skip(line), l => l.StartsWith("Error")); }

	static string[] Quests(QuestPanel q) { return q.gridContainer.GetComponentsInChildren<QuestItem>().Select(i => i.lbProgress.text).ToArray(); }

	static AchievementItem Row(AchievementPanel a, int id) { return a.gridContainer.GetComponentsInChildren<AchievementItem>().First(i => i.achieRecord.achievementId == id); }

	[Fact]
	public void BriefingShowsTheBattleOpensTheShopOnTheGunAndStartsTheMission()
	{
		BootToMap();
		MissionInfoPanel p = Panel<MissionInfoPanel>();
		p.gameObject.SetActive(true);
		p.SendMessage("ShowMissionInfo", 3);
		Assert.Equal("Prison", p.title.text);
		Assert.Equal("Difficulty  [fa6500]medium", p.txtMissionDiff.text);
		Assert.Equal(new[] { "8", "200", "1.5", "Shotgun" }, new[] { p.lbgoldReward.text, p.lbcashReward.text, p.lbBonus.text, p.picGunRecommend.spriteName });
		p.SendMessage("OnBuyClick");
		ShopController shop = MainUIManager.instance.bigMap.controlShop;
		Assert.True(shop.gameObject.activeInHierarchy);
		Assert.Equal("Shotgun", shop.ctrInfoItemShop.infoPanel.namelb.text);

		p.SendMessage("ShowMissionInfo", 1);
		Assert.Equal(Vector3.zero, p.btnBuy.transform.localScale);
		Assert.Equal("Equiped", p.goEquiped_lable.GetComponent<UILabel>().text);
		p.SendMessage("OnBuyClick");
		Assert.False(Game.userData.equipedItems.ContainsKey(2));
		p.SendMessage("OnStartClick");
		Assert.Equal(1, Game.curMissionSelect);
		Engine.Frame();
		Assert.Equal(GameState.GAME_STATE_LOADING_SENCE, Game.gameCurState);
	}

	[Fact]
	public void QuestPanelShowsRankSkullsQuestsAndNextRankRewards()
	{
		BootToMap();
		QuestPanel q = Panel<QuestPanel>();
		q.ShowQuest();
		Engine.Frames(5);
		Assert.Equal(new[] { "1", "Private", "0", "3" }, new[] { q.lbNumRank.text, q.lbNameRank.text, q.lbNumCollected.text, q.lbNumNeed.text });
		Assert.Equal(new[] { "0/10", "0/5", "0/2" }, Quests(q));
		Assert.Equal("Shotgun", q.listUnlockItemControl[0].iconGun.spriteName);
		Assert.Equal("Unlock armor", q.listUnlockItemControl[1].lbInfo.text);
		q.OnBtnExitClick();
		Assert.False(q.gameObject.activeSelf);
		Assert.True(MainUIManager.instance.mapGO.activeSelf);
	}

	[Fact]
	public void SkipDialogDeclinedKeepsTheQuestAndSkippingTheLastQuestRaisesTheRank()
	{
		BootToMap();
		int line = Engine.Log.Count;
		QuestPanel q = Panel<QuestPanel>();
		Dictionary<int, QuestMissionData> quests = Game.userData.questMissionData;
		quests[1].oneTimeOffer = 3;
		q.ShowQuest();
		Engine.Frames(5);
		GameObject.Find("GUISkipQuest(Clone)/BtnClose").SendMessage("OnClick");
		Assert.Equal(new[] { "0/10", "0/5", "0/2" }, Quests(q));

		quests[1].currCounter = 10;
		quests[2].currCounter = 5;
		Game.CallQuestComplete();
		quests[3].oneTimeOffer = 3;
		int pay = Game.payMoney;
		q.OnBtnExitClick();
		q.ShowQuest();
		Engine.Frames(5);
		GameObject.Find("GUISkipQuest(Clone)/BtnSkip").SendMessage("OnClick");
		Assert.Equal(pay + 10, Game.payMoney);
		Assert.Equal(2, Game.level);
		Assert.Equal("2", q.lbNumRank.text);
		Assert.Equal(new[] { "0/1", "0/30", "0/3" }, Quests(q));
		NoErrorsSince(line);
	}

	[Fact]
	public void AchievementsListClaimableFirstAndAClaimPaysAndMovesTheChainOnOrLoops()
	{
		BootToMap();
		AchievementPanel a = Panel<AchievementPanel>();
		Game.userData.currAchievementData[(AchievementType)0] = 50;
		Game.userData.currAchievementData[(AchievementType)3] = 25;
		a.Show();
		Engine.Frames(5);
		Assert.Equal(new[] { "Zombie Killer", "50/50" }, new[] { Row(a, 1).lbName.text, Row(a, 1).lbProgress.text });
		Assert.Equal(-113, Row(a, 5).transform.localPosition.y);
		Assert.Equal(new[] { true, false }, new[] { Row(a, 5).btnClaim.activeSelf, Row(a, 3).btnClaim.activeSelf });
		int pay = Game.payMoney;
		Row(a, 1).SendMessage("OnClaimClick");
		Engine.Frames(60);
		Assert.Equal(pay + 100, Game.payMoney);
		Assert.Equal("0/500", Row(a, 2).lbProgress.text);

		a.OnBtnExitClick();
		Game.userData.currAchievementData[(AchievementType)0] = 500;
		Run("send AchievementPanel Show", "send AchievementPanel Show", "frames 5");
		Row(a, 2).SendMessage("OnClaimClick");
		Engine.Frames(60);
		Assert.Equal(pay + 600, Game.payMoney);
		Assert.Equal(1, Game.userData.achievementLoopCount[2]);
		Assert.Equal(new[] { "Zombie Killer 2", "0/500" }, new[] { Row(a, 2).lbName.text, Row(a, 2).lbProgress.text });
	}

	/// <summary>The app started again on the saved player and taken to the map.</summary>
	static DailyGiftDialog RestartToMap()
	{
		Engine.Reset();
		Boot();
		Run("send GameController SuperMenuPlay", "frames 300");
		return MainUIManager.instance.dailyBonusGuiController.guiObject.GetComponent<DailyGiftDialog>();
	}

	[Fact]
	public void DailyGiftIsShownOnArrivalGivenOnAcceptOnceADaySavedAndRestartsAfterAGap()
	{
		BootToMap();
		Game.userData.playBatleTime = 3;
		Run("pause");
		DailyGiftDialog d = RestartToMap();
		Assert.True(d.gameObject.activeSelf);
		Assert.Equal("500", d.item1.lbNum.text);
		int cash = Game.gameMoney;
		Run("send RCYEE(Clone) BtnAcceptClick", "send RCYEE(Clone) BtnBackClick");
		Assert.Equal(cash + 500, Game.gameMoney);
		Assert.False(d.gameObject.activeSelf);

		d = RestartToMap();
		Assert.False(d.gameObject.activeSelf);
		d.ShowMe(DateTime.Now.AddDays(1));
		Assert.Equal("NoLimitBullet", d.item1.icon.spriteName);
		d.SendMessage("BtnAcceptClick");
		Assert.Equal(1, Game.userData.inventoryBoostItem[(int)BoostItemType.NoLimitBullet]);
		Assert.Equal("x1 Unlimited Ammo", d.XLabel.text + d.CountLabel.text + " " + d.nameItemGot.text);
		d.ShowMe(DateTime.Now.AddDays(4));
		Assert.Equal("500", d.item1.lbNum.text);
	}

	[Fact]
	public void ShopCellsShowOwnedEquippedLockedAndSaleBadgesAndTheInfoCard()
	{
		BootToMap();
		Game.idGunSale = 3;
		Game.userData.timeSaleEnd = EffectPaths.GetNumberOfSecondsFromMilestone() + 1000;
		ShopController shop = MainUIManager.instance.bigMap.controlShop;
		shop.ShowShop();
		ShopItemView[] cells = shop.GetComponentsInChildren<ShopItemView>(true).Where(c => c.itemConfig != null).ToArray();
		Func<ShopItemView, string> badges = c => string.Join(",", c.name.text, c.pic.spriteName, c.spOnwer.gameObject.activeSelf, c.spEquipped.gameObject.activeSelf, c.goLockIcon.activeSelf, c.obSale.activeSelf, c.lbLevelUnlock.text);
		Assert.Equal("Pistol,Pistol,True,True,False,False,RANK 1", badges(cells[0]));
		Assert.Equal("Shotgun,Shotgun,False,False,True,False,RANK 2", badges(cells[1]));
		Assert.Equal("AK-47,AK47,False,False,True,True,RANK 3", badges(cells[2]));
		cells[3].SendMessage("OnClick");
		ItemInfoPanel info = shop.ctrInfoItemShop.infoPanel;
		Assert.Equal("Sniper Rifle Sniper", info.namelb.text + " " + info.picsp.spriteName);
		info.SetInfoAch(2);
		Assert.Equal("Zombie Killer KillZombies2", info.namelb.text + " " + info.picsp.spriteName);
		info.SetInfoGun(999);
		Assert.Equal("", info.namelb.text);
	}

	[Fact]
	public void MessageBoxFormsShowTheirButtonsAndRunTheirActions()
	{
		Boot();
		GameObject box = GameObject.Find("MessageBox");
		int yes = 0, no = 0;
		Box.Show(MessageBoxType.Question, "Quit", "Sure?", () => yes++, () => no++);
		Assert.Equal(new[] { true, false, false }, new[] { Box.GroupYesNo.activeSelf, Box.GroupOK.activeSelf, Box.btnBack.gameObject.activeSelf });
		Assert.Equal("Quit Sure?", Box.txtTitle.text + " " + Box.txtCaption.text);
		box.SendMessage("OnBtnYes");
		box.SendMessage("OnBtnNo");
		Assert.Equal(new[] { 1, 1 }, new[] { yes, no });
		Assert.True(Box.mainUI.activeSelf);

		Box.Show(MessageBoxType.OKBtnOnly, "Notice", "Done");
		Assert.True(Box.GroupOK.activeSelf);
		box.SendMessage("OnBtnOK");
		Assert.False(Box.mainUI.activeSelf);
		Assert.Equal(99999f, box.transform.localPosition.y);

		Box.Show(MessageBoxType.QuestionBuyWithPrice, "Buy", "Buy it?", () => yes++, null, new ShopItemInfo(false), 800, PriceType.PriceTypeGame, 2);
		Assert.Equal(new[] { "800", "Buy it?", "" }, new[] { Box.priceLBQuestion.text, Box.lbOHCaption.text, Box.txtCaption.text });
		Assert.Contains("Shotgun", Box.lbNameWithThe.text);
		Assert.False(Box.iconPayMoney.gameObject.activeSelf);
		box.SendMessage("OnBtnYes");
		Assert.Equal(2, yes);

		Box.Show(MessageBoxType.OKBtnOnly, "Got", "Boost", null, null, new ShopItemInfo(true, "DoubleGold", "Double gold", 2, "x", 30, PriceType.PriceTypeGame));
		Assert.Equal(new[] { "", "Boost", "x", "2", "Icon_Money0" }, new[] { Box.txtCaption.text, Box.lbInfo.text, Box.multiplySignLabel.text, Box.lbAmountX.text, Box.iconMoney.spriteName });
	}

	/// <summary>Types the code, presses OK and waits for the server's answer in the message box.</summary>
	static string EnterCode(string code)
	{
		Run("type inCode " + code, "send GiftCodePanel BtnOKClick");
		for (int i = 0; i < 1000 && Box.txtCaption.text == "Please wait"; i++)
		{
			Engine.Frame();
			Thread.Sleep(5);
		}
		return Box.txtCaption.text;
	}

	[Fact]
	public void GiftCodesPayOnceAreRefusedWhenUsedOrInvalidLockAfterFiveFailuresAndReportNoServer()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "5121");
		BootToMap();
		Run("send GiftCodePanel ShowMe");
		int pay = Game.payMoney, cash = Game.gameMoney;
		const string invalid = "This gift code is invalid or already used.";
		GameServer.Start();
		try
		{
			Assert.Equal("You received 10 gold!", EnterCode("GOLD10"));
			Assert.Equal("You received 300 cash!", EnterCode("CASH300"));
			Assert.Equal(new[] { pay + 10, cash + 300 }, new[] { Game.payMoney, Game.gameMoney });
			Assert.True(Game.CheckUsedGiftCode("GOLD10"));
			Assert.Equal(invalid, EnterCode("GOLD10"));
			for (int i = 0; i < 5; i++)
				Assert.Equal(invalid, EnterCode("WRONG"));
			Assert.Equal("Too many wrong codes. Try again in 30 minute(s).", EnterCode("CASH300"));
		}
		finally
		{
			GameServer.Stop();
		}
		Game.enterGiftCodeFailed = 0;
		Assert.Equal("Cannot connect to the server. Please try again later.", EnterCode("NEW"));
		Assert.Equal(pay + 10, Game.payMoney);
	}

	[Fact]
	public void FacebookLikeRewardIsPaidOnceOnResumeAndEachFriendInvitedPaysGoldThenCashUpToFive()
	{
		BootToMap();
		GameObject gc = GameObject.Find("GameController");
		FreeGoldFacebookDialog dialog = Game.sr_GuiFreeGoldFB;
		int pay = Game.payMoney, cash = Game.gameMoney;
		for (int i = 0; i < 2; i++)
		{
			gc.SendMessage("FBLikeClick");
			Assert.Equal("Like us 10", dialog.lbTitle.text + " " + dialog.lbAmount.text);
			dialog.SendMessage("OnBtnOK");
			Run("pause", "resume");
			Assert.Equal(pay + 10, Game.payMoney);
			Assert.False(dialog.isChecking);
		}
		Assert.True(Game.isReceiveGoldLiked);
		Assert.False(Box.mainUI.activeSelf);

		gc.SendMessage("FBAddFriendClick");
		Assert.Equal("Invited 0/5 friends 10 Icon_Gold0", dialog.lbText.text + " " + dialog.lbAmount.text + " " + dialog.iconMoney.spriteName);
		// The invite reaches the local user's six friends; five count, the first paying gold and the others cash.
		dialog.SendMessage("OnBtnOK");
		Assert.Equal((5, pay + 20, cash + 20000), (Game.numPeopleInvited, Game.payMoney, Game.gameMoney));
		Assert.Equal("You received cash for inviting friends: 5000", Box.txtCaption.text);
		gc.SendMessage("FBAddFriendClick");
		Assert.Equal("Invited 5/5 friends 5000 Icon_Money0", dialog.lbText.text + " " + dialog.lbAmount.text + " " + dialog.iconMoney.spriteName);
		dialog.SendMessage("OnBtnOK");
		Assert.Equal((pay + 20, cash + 20000), (Game.payMoney, Game.gameMoney));
	}
}
