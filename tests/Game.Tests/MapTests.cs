/*
 * Exercises the map screens by sending host commands and UI messages, then reading labels, sprites
 * and game values. Most tests write a save with Saved, which overlays keys on the tutorial save,
 * and then boot to the map. RestartToMap resets the engine and boots again on the same prefs file,
 * so a test can check what persisted. The helpers find panels even when they are inactive, collect
 * label texts, find achievement rows by id and compute the day number the daily gift compares
 * against. The gift code test talks to a local server that it starts and stops itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J15-J22: the map screens: briefing, quests, achievements, daily gift, shop, message box, gift code, Facebook.</summary>
public class MapTests : GameTest
{
	/// <summary>
	/// The true argument includes inactive objects, so a panel can be fetched before it is shown;
	/// the first match is taken.
	/// </summary>
	static T Panel<T>() where T : Component { return MainUIManager.instance.GetComponentsInChildren<T>(true)[0]; }

	static MessageBox Box { get { return MessageBox.instance; } }

	/// <summary>
	/// Only log lines written after the given count are checked, so errors logged during boot do
	/// not fail the test.
	/// </summary>
	static void NoErrorsSince(int line) { Assert.DoesNotContain(Engine.Log.Skip(line), l => l.StartsWith("Error")); }

	static string[] Quests(QuestPanel q) { return q.gridContainer.GetComponentsInChildren<QuestItem>().Select(i => i.lbProgress.text).ToArray(); }

	/// <summary>
	/// First throws when no row has the id, so a missing row fails the test at once.
	/// </summary>
	static AchievementItem Row(AchievementPanel a, int id) { return a.gridContainer.GetComponentsInChildren<AchievementItem>().First(i => i.achieRecord.achievementId == id); }

	/// <summary>The text of every active label, as the host's show prints it.</summary>
	static string[] Shown() { return UnityEngine.Object.FindObjectsOfType<UILabel>().Select(l => l.text).ToArray(); }

	/// <summary>Today as the game counts days (DailyGiftDialog.ShowMe).</summary>
	static int Today { get { return (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay); } }

	[Fact]
	public void BriefingShowsTheBattleOpensTheShopOnTheGunAndStartsTheMission()
	{
		BootToMap();
		MissionInfoPanel p = Panel<MissionInfoPanel>();
		// Mission 3 shows its rewards and recommends the shotgun; the bonus and hat-and-shield
		// labels appear only for missions that have them, as mission 1 shows below.
		Run("send MissionInfoPanel ShowMissionInfo 3");
		Assert.Equal("Prison", p.title.text);
		Assert.Equal("Difficulty  [fa6500]medium", p.txtMissionDiff.text);
		Assert.Equal(new[] { "8", "200", "1.5", "Shotgun" }, new[] { p.lbgoldReward.text, p.lbcashReward.text, p.lbBonus.text, p.picGunRecommend.spriteName });
		Assert.Equal(new[] { true, true }, new[] { Shown().Contains("1.5"), Shown().Contains("Hat And Shield") });
		// Buy opens the shop on the recommended gun.
		Run("send MissionInfoPanel OnBuyClick");
		ShopController shop = MainUIManager.instance.bigMap.controlShop;
		Assert.True(shop.gameObject.activeInHierarchy);
		Assert.Equal("Shotgun", shop.ctrInfoItemShop.infoPanel.namelb.text);

		Run("send MissionInfoPanel ShowMissionInfo 1");
		Assert.Equal(new[] { false, false }, new[] { Shown().Contains("1.5"), Shown().Contains("Hat And Shield") });
		// For a gun that is owned and equipped, the buy button is scaled to zero rather than
		// deactivated, and Buy changes nothing.
		Assert.Equal(Vector3.zero, p.btnBuy.transform.localScale);
		Assert.Equal("Equiped", p.goEquiped_lable.GetComponent<UILabel>().text);
		Run("send MissionInfoPanel OnBuyClick");
		Assert.False(Game.userData.equipedItems.ContainsKey(2));
		Run("send MissionInfoPanel OnStartClick");
		Assert.Equal(1, Game.curMissionSelect);
		// Start records the chosen mission and moves the game to scene loading.
		Assert.Equal(GameState.GAME_STATE_LOADING_SENCE, Game.gameCurState);
	}

	[Fact]
	public void QuestPanelShowsRankSkullsQuestsAndNextRankRewards()
	{
		BootToMap();
		QuestPanel q = Panel<QuestPanel>();
		Run("send QuestPanel ShowQuest", "frames 5");
		// A fresh rank-1 player: rank number, rank name, skulls collected and skulls needed.
		Assert.Equal(new[] { "1", "Private", "0", "3" }, new[] { q.lbNumRank.text, q.lbNameRank.text, q.lbNumCollected.text, q.lbNumNeed.text });
		Assert.Equal(new[] { "0/10", "0/5", "0/2" }, Quests(q));
		Assert.Equal("Shotgun", q.listUnlockItemControl[0].iconGun.spriteName);
		Assert.Equal("Unlock armor", q.listUnlockItemControl[1].lbInfo.text);
		Run("send QuestPanel OnBtnExitClick");
		Assert.False(q.gameObject.activeSelf);
		Assert.True(MainUIManager.instance.mapGO.activeSelf);
	}

	[Fact]
	public void SkipDialogDeclinedKeepsTheQuestAndSkippingTheLastQuestRaisesTheRankAndPaysItsRewardsOnce()
	{
		// The first quest's last field is 3, so the skip dialog opens at once; closing it must
		// leave all three quests unchanged.
		Saved("s\tquestMissionData\t1:1;10;10;0;0;-1;5;False;3|2:2;24;5;0;0;-1;5;False;0|3:3;36;2;0;0;-1;10;False;0|");
		BootToMap();
		Run("send QuestPanel ShowQuest", "frames 5", "send GUISkipQuest(Clone)/BtnClose OnClick");
		Assert.Equal(new[] { "0/10", "0/5", "0/2" }, Quests(Panel<QuestPanel>()));

		// The first two quests done; the third offered for skipping after three battles.
		Saved("s\tpayMoney\t10", "s\tgameMoney\t5000", "i\tcurrSkull\t2", "s\tquestMissionData\t1:1;10;10;10;0;-1;5;True;0|2:2;24;5;5;0;-1;5;True;0|3:3;36;2;0;0;-1;10;False;3|");
		RestartToMap();
		// The log position is taken before the skip, so NoErrorsSince covers only the rank-up.
		int line = Engine.Log.Count;
		QuestPanel q = Panel<QuestPanel>();
		Run("send QuestPanel ShowQuest", "frames 5", "send GUISkipQuest(Clone)/BtnSkip OnClick");
		Assert.Equal(new[] { "2", "Corporal" }, new[] { q.lbNumRank.text, q.lbNameRank.text });
		// Rank 2 brings a new set of three quests, each at zero.
		Assert.Equal(new[] { "0/1", "0/30", "0/3" }, Quests(q));
		NoErrorsSince(line);
		// The quest's 10 gold and rank 2's NoLimitBullet and 10 gold, saved.
		RestartToMap();
		// Gold: 10 from the save, plus 10 for the quest, plus 10 for the rank, gives 30; cash
		// stays at 5000.
		Assert.Equal((2, 30, 5000, 1), (Game.level, Game.payMoney, Game.gameMoney, Game.userData.inventoryBoostItem[(int)BoostItemType.NoLimitBullet]));
		// Rank 3 reached likewise pays its 500 cash.
		Saved("s\tgameMoney\t5000", "i\tlevelQuestMission\t2", "i\tcurrSkull\t2", "s\tquestMissionData\t4:4;1;1;1;0;-1;5;True;0|5:5;10;30;30;0;-1;10;True;0|6:6;25;3;0;0;-1;10;False;3|");
		RestartToMap();
		Run("send QuestPanel ShowQuest", "frames 5", "send GUISkipQuest(Clone)/BtnSkip OnClick");
		// Cash of 5000 plus the 500 for the rank gives 5500.
		Assert.Equal((3, 5500), (Game.level, Game.gameMoney));
	}

	/// <summary>A click on the claim button of the achievement's row.</summary>
	static void Claim(AchievementPanel a, int id) { Run("send " + Row(a, id).name + " OnClaimClick", "frames 60"); }

	[Fact]
	public void AchievementsListClaimableFirstAndAClaimPaysAndMovesTheChainOnOrLoops()
	{
		Saved("s\tpayMoney\t10", "s\tcurrAchievementData\t0:50|1:0|2:0|3:25|4:0|5:0|6:0|7:0|8:0|");
		BootToMap();
		AchievementPanel a = Panel<AchievementPanel>();
		Run("send AchievementPanel Show", "frames 5");
		Assert.Equal(new[] { "Zombie Killer", "50/50" }, new[] { Row(a, 1).lbName.text, Row(a, 1).lbProgress.text });
		Assert.Equal(-113, Row(a, 5).transform.localPosition.y);
		// Row 5 can be claimed and row 3 cannot; together with row 5's position, this checks the
		// claimable-first order.
		Assert.Equal(new[] { true, false }, new[] { Row(a, 5).btnClaim.activeSelf, Row(a, 3).btnClaim.activeSelf });
		// Claiming row 1 adds 100 gold (10 to 110) and moves the chain on to row 2 with a 0/500
		// target.
		Claim(a, 1);
		Assert.Equal(110, Game.payMoney);
		Assert.Equal("0/500", Row(a, 2).lbProgress.text);
		Run("send AchievementPanel OnBtnExitClick");

		// The first claimed, then 500 more zombies killed.
		Saved("s\tpayMoney\t110", "s\tlistAchievementId\t1|", "s\tcurrAchievementData\t0:500|1:0|2:0|3:25|4:0|5:0|6:0|7:0|8:0|");
		RestartToMap();
		a = Panel<AchievementPanel>();
		Run("send AchievementPanel Show", "frames 5");
		// Row 2 loops instead of moving on: the claim pays 500 gold (110 to 610), counts one loop
		// and restarts the row as "Zombie Killer 2" at 0/500.
		Claim(a, 2);
		Assert.Equal(610, Game.payMoney);
		Assert.Equal(1, Game.userData.achievementLoopCount[2]);
		Assert.Equal(new[] { "Zombie Killer 2", "0/500" }, new[] { Row(a, 2).lbName.text, Row(a, 2).lbProgress.text });
	}

	/// <summary>The app started again on the saved player and taken to the map.</summary>
	static DailyGiftDialog RestartToMap()
	{
		// The prefs path is kept, so this boot reads what the previous run saved.
		Engine.Reset();
		Boot();
		Run("send GameController SuperMenuPlay", "frames 300");
		// The daily gift dialog is returned so callers can check whether arriving on the map
		// showed it.
		return MainUIManager.instance.dailyBonusGuiController.guiObject.GetComponent<DailyGiftDialog>();
	}

	[Fact]
	public void DailyGiftIsShownOnArrivalGivenOnAcceptOnceADaySavedAndRestartsAfterAGap()
	{
		Saved("i\tplayBatleTime\t3", "s\tgameMoney\t5000");
		DailyGiftDialog d = RestartToMap();
		Assert.True(d.gameObject.activeSelf);
		Assert.Equal("500", d.item1.lbNum.text);
		Run("send DailyBonusController(Clone) BtnAcceptClick", "send DailyBonusController(Clone) BtnBackClick");
		// Accepting adds 500 cash: 5000 becomes 5500.
		Assert.Equal(5500, Game.gameMoney);
		Assert.False(d.gameObject.activeSelf);

		// A restart on the same day does not show the dialog again.
		d = RestartToMap();
		Assert.False(d.gameObject.activeSelf);
		// With the first day and the last gift both set to yesterday, today is the next day of the
		// run, whose gift is one NoLimitBullet.
		Saved("i\tplayBatleTime\t3", "i\tdayFirstGetGift\t" + (Today - 1), "i\tcurGiftGot\t" + (Today - 1));
		d = RestartToMap();
		Assert.Equal("NoLimitBullet", d.item1.icon.spriteName);
		Run("send DailyBonusController(Clone) BtnAcceptClick");
		Assert.Equal(1, Game.userData.inventoryBoostItem[(int)BoostItemType.NoLimitBullet]);
		Assert.Equal("x1 Unlimited Ammo", d.XLabel.text + d.CountLabel.text + " " + d.nameItemGot.text);
		// A last gift three days ago, after a start four days ago, leaves a gap, so the run starts
		// over at the 500-cash gift.
		Saved("i\tplayBatleTime\t3", "i\tdayFirstGetGift\t" + (Today - 4), "i\tcurGiftGot\t" + (Today - 3));
		Assert.Equal("500", RestartToMap().item1.lbNum.text);
	}

	[Fact]
	public void ShopCellsShowOwnedEquippedLockedAndSaleBadgesAndTheInfoCard()
	{
		// The sale ends 1000 seconds after now, counted from the game's milestone, so the AK-47
		// shows its sale badge.
		Saved("i\tidGunSale\t3", "s\ttimeSaleEnd\t" + (EffectPaths.GetNumberOfSecondsFromMilestone() + 1000));
		BootToMap();
		ShopController shop = MainUIManager.instance.bigMap.controlShop;
		Run("send MissionInfoPanel ShowMissionInfo 1", "send MissionInfoPanel OnShopClick");
		// Only cells that hold an item config count; they come in the shop's own order, pistol
		// first.
		ShopItemView[] cells = shop.GetComponentsInChildren<ShopItemView>(true).Where(c => c.itemConfig != null).ToArray();
		// Joins name, sprite, owned, equipped, locked, sale and unlock rank into one string per
		// cell.
		Func<ShopItemView, string> badges = c => string.Join(",", c.name.text, c.pic.spriteName, c.spOnwer.gameObject.activeSelf, c.spEquipped.gameObject.activeSelf, c.goLockIcon.activeSelf, c.obSale.activeSelf, c.lbLevelUnlock.text);
		Assert.Equal("Pistol,Pistol,True,True,False,False,RANK 1", badges(cells[0]));
		Assert.Equal("Shotgun,Shotgun,False,False,True,False,RANK 2", badges(cells[1]));
		Assert.Equal("AK-47,AK47,False,False,True,True,RANK 3", badges(cells[2]));
		Run("send ShopItem4 OnClick");
		ItemInfoPanel info = shop.ctrInfoItemShop.infoPanel;
		Assert.Equal("Sniper Rifle Sniper", info.namelb.text + " " + info.picsp.spriteName);
	}

	[Fact]
	public void MessageBoxFormsShowTheirButtonsAndRunTheirActions()
	{
		Boot();
		GameObject box = GameObject.Find("MessageBox");
		int yes = 0, no = 0;
		// A question shows only yes and no; each press runs its action once and, as checked below,
		// leaves the box open.
		Box.Show(MessageBoxType.Question, "Quit", "Sure?", () => yes++, () => no++);
		Assert.Equal(new[] { true, false, false }, new[] { Box.GroupYesNo.activeSelf, Box.GroupOK.activeSelf, Box.btnBack.gameObject.activeSelf });
		Assert.Equal("Quit Sure?", Box.txtTitle.text + " " + Box.txtCaption.text);
		Run("send MessageBox OnBtnYes");
		Run("send MessageBox OnBtnNo");
		Assert.Equal(new[] { 1, 1 }, new[] { yes, no });
		Assert.True(Box.mainUI.activeSelf);

		Box.Show(MessageBoxType.OKBtnOnly, "Notice", "Done");
		Assert.True(Box.GroupOK.activeSelf);
		Run("send MessageBox OnBtnOK");
		Assert.False(Box.mainUI.activeSelf);
		// Closing the box both hides it and moves it far off screen to y 99999.
		Assert.Equal(99999f, box.transform.localPosition.y);

		// With a price, the text moves to the price caption and the main caption is empty; a
		// game-money price hides the pay-money icon, and item 2 is named as the shotgun.
		Box.Show(MessageBoxType.QuestionBuyWithPrice, "Buy", "Buy it?", () => yes++, null, new ShopItemInfo(false), 800, PriceType.PriceTypeGame, 2);
		Assert.Equal(new[] { "800", "Buy it?", "" }, new[] { Box.priceLBQuestion.text, Box.lbOHCaption.text, Box.txtCaption.text });
		Assert.Contains("Shotgun", Box.lbNameWithThe.text);
		Assert.False(Box.iconPayMoney.gameObject.activeSelf);
		Run("send MessageBox OnBtnYes");
		Assert.Equal(2, yes);

		// A boost item shows its name, a multiply sign, its amount and the cash icon for its
		// game-money price, again with an empty main caption.
		Box.Show(MessageBoxType.OKBtnOnly, "Got", "Boost", null, null, new ShopItemInfo(true, "DoubleGold", "Double gold", 2, "x", 30, PriceType.PriceTypeGame));
		Assert.Equal(new[] { "", "Boost", "x", "2", "Icon_Money0" }, new[] { Box.txtCaption.text, Box.lbInfo.text, Box.multiplySignLabel.text, Box.lbAmountX.text, Box.iconMoney.spriteName });
	}

	/// <summary>Types the code, presses OK and waits for the server's answer in the message box.</summary>
	static string EnterCode(string code)
	{
		Run("type inCode " + code, "send GiftCodePanel BtnOKClick");
		// Polls up to 1000 frames with a 5 ms sleep each, about five seconds, while the box reads
		// "Please wait", because the server's answer arrives in real time.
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
		// The game takes its server port from this variable; no server is listening yet, so the
		// first code reports that it cannot connect.
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", "5121");
		BootToMap();
		Run("send GiftCodePanel ShowMe");
		int pay = Game.payMoney, cash = Game.gameMoney;
		const string invalid = "This gift code is invalid or already used.";
		Assert.Equal("Cannot connect to the server. Please try again later.", EnterCode("NEW"));
		GameServer.Start();
		try
		{
			Assert.Equal("You received 10 gold!", EnterCode("GOLD10"));
			Assert.Equal("You received 300 cash!", EnterCode("CASH300"));
			Assert.Equal(new[] { pay + 10, cash + 300 }, new[] { Game.payMoney, Game.gameMoney });
			Assert.True(Game.CheckUsedGiftCode("GOLD10"));
			Assert.Equal(invalid, EnterCode("GOLD10"));
			// Five wrong codes lock entry, so even the next code is refused with a 30-minute wait.
			for (int i = 0; i < 5; i++)
				Assert.Equal(invalid, EnterCode("WRONG"));
			Assert.Equal("Too many wrong codes. Try again in 30 minute(s).", EnterCode("CASH300"));
		}
		finally
		{
			// Stopping in finally frees the port even when an assertion fails, so later tests can
			// start the server again.
			GameServer.Stop();
		}
	}

	[Fact]
	public void FacebookLikeRewardIsPaidOnceOnResumeAndEachFriendInvitedPaysGoldThenCashUpToFive()
	{
		BootToMap();
		FreeGoldFacebookDialog dialog = Game.sr_GuiFreeGoldFB;
		int pay = Game.payMoney, cash = Game.gameMoney;
		for (int i = 0; i < 2; i++)
		{
			// The loop runs twice: the like reward pays 10 gold on the first pause and resume and
			// nothing on the second.
			Run("send GameController FBLikeClick");
			Assert.Equal("Like us 10", dialog.lbTitle.text + " " + dialog.lbAmount.text);
			Run("send sr_GuiFreeGoldFB OnBtnOK");
			Run("pause", "resume");
			Assert.Equal(pay + 10, Game.payMoney);
			Assert.False(dialog.isChecking);
		}
		Assert.True(Game.isReceiveGoldLiked);
		Assert.False(Box.mainUI.activeSelf);

		Run("send GameController FBAddFriendClick");
		Assert.Equal("Invited 0/5 friends 10 Icon_Gold0", dialog.lbText.text + " " + dialog.lbAmount.text + " " + dialog.iconMoney.spriteName);
		// The invite reaches the local user's six friends; five count, the first paying gold and the others cash.
		Run("send sr_GuiFreeGoldFB OnBtnOK");
		// Five invites count: the first pays 10 gold (20 in all with the like) and the other four
		// pay 5000 cash each, 20000 in all.
		Assert.Equal((5, pay + 20, cash + 20000), (Game.numPeopleInvited, Game.payMoney, Game.gameMoney));
		Assert.Equal("You received cash for inviting friends: 5000", Box.txtCaption.text);
		Run("send GameController FBAddFriendClick");
		// At 5/5 the dialog shows the cash amount, and another OK pays nothing more.
		Assert.Equal("Invited 5/5 friends 5000 Icon_Money0", dialog.lbText.text + " " + dialog.lbAmount.text + " " + dialog.iconMoney.spriteName);
		Run("send sr_GuiFreeGoldFB OnBtnOK");
		Assert.Equal((pay + 20, cash + 20000), (Game.payMoney, Game.gameMoney));
	}
}
