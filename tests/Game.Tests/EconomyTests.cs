/*
 * Drives the economy as a player would. Each test seeds a save with Saved, boots to the map, sends
 * messages to named objects through Run or SendMessage, and steps frames. It then reads
 * GameController and its userData. RaiseTheRank and LoseTheBattle join many such steps into a rank
 * rise or a lost battle. Engine.Reset separates two scenarios within one test.
 */
using System.Collections.Generic;
using System.Linq;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J08-J14: money, ammo, boosts, inventory, gun sale, armor and overheat.</summary>
public class EconomyTests : GameTest
{
	/// <summary>
	/// Confirms the open message box; a prior step must have opened one.
	/// </summary>
	static void Yes() { GameObject.Find("MessageBox").SendMessage("OnBtnYes"); }

	static string Caption() { return MessageBox.instance.txtCaption.text; }

	/// <summary>The overheat view of the gun's cell in the shop, opened from the briefing with no cell clicked.</summary>
	static OverHeatView ShopHeat(int gun)
	{
		Run("send MissionInfoPanel OnShopClick");
		// First throws if the shop has no cell whose item id matches gun.
		return MainUIManager.instance.bigMap.controlShop.GetComponentsInChildren<ShopItemView>().First(v => v.itemConfig.idItem == gun).overHeat;
	}

	/// <summary>The save of a player at rank 2: gun 2 unlocked, the first armor granted.</summary>
	static readonly string[] rank2 = { "i\tlevel\t2", "i\tlevelQuestMission\t2", "s\tunlockinventory\t1|1|2|2|", "s\tarmor\t1|1|100|", "i\t_curArmor\t1" };

	/// <summary>The save of a player at rank 1 with two quests done and one kill short of the third.</summary>
	static readonly string[] nearRise = { "i\tcurrSkull\t2", "s\tquestMissionData\t1:1;10;10;9;0;-1;5;False;0|2:2;24;5;5;0;-1;5;True;0|3:3;36;2;2;0;-1;10;True;0|" };

	/// <summary>
	/// Battle 1 from the map: its first kill completes the last quest, which raises the rank; then
	/// the player leaves it through the pause menu.
	/// </summary>
	static void RaiseTheRank()
	{
		Play();
		Run("send FireButton OnPress true");
		// Fire stays held until the first kill raises levelQuestMission from 1, for at most 300
		// frames.
		for (int i = 0; i < 300 && Game.levelQuestMission == 1; i++)
			Engine.Frame();
		// Releases fire and confirms the exit; 300 frames let the map load.
		Run("send FireButton OnPress false", "pause", "send PauseGameDialog(Clone) OnExitClick", "send MessageBox OnBtnYes", "frames 300");
	}

	/// <summary>
	/// The battle under way lost as the user sees it: its zombies reach the player and attack until
	/// the player falls, the revive offer runs out, and the result and then the quests are closed.
	/// </summary>
	static void LoseTheBattle()
	{
		// 6000 frames are 200 s of game time at a timeScale of 1: long enough for the zombies to
		// win and the revive offer to run out.
		Run("frames 6000");
		Assert.Equal("Mission Failed", GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>().lbtitle.text);
		// Closes the result, waits for the map, then closes the quest panel that it shows.
		Run("send ResultPanel(Clone) OnCloseClick", "frames 300", "send QuestPanel OnBtnExitClick");
	}

	/// <summary>
	/// Only lines that Debug.LogError writes start with "Error:"; warnings and plain logs pass.
	/// </summary>
	static void NoErrors() { Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error:")); }

	[Fact]
	public void CurrenciesChangeAndAChargePastTheBalanceShowsTheNotEnoughDialog()
	{
		GameController g = BootToMap();
		int changes = 0;
		g.GamemoneyChange += () => changes++;
		NotEnoughMoneyDialog dialog = MainUIManager.instance.dialogNotEnoughController;
		g.AddGameMoney(250);
		g.AddPayMoney(5);
		// The save starts at 5000 cash and 10 gold: 5000+250=5250 and 10+5=15. The counter shows
		// the change event fired once over both calls.
		Assert.Equal((5250, 15, 1), (g.gameMoney, g.payMoney, changes));
		g.AddGameMoney(-6000);
		// A charge beyond the balance leaves it unchanged and shows the dialog.
		Assert.Equal((5250, true, "Not enough cash."), (g.gameMoney, dialog.isShowing, dialog.guiObject.GetComponentInChildren<UILabel>().text));
		dialog.guiObject.transform.Find("BtnClose").SendMessage("OnClick");
		Assert.False(dialog.isShowing);
		// Taking 16 gold from 15 is refused the same way, with the gold message.
		g.AddPayMoney(-16);
		Assert.Equal((15, "Not enough gold."), (g.payMoney, dialog.guiObject.GetComponentInChildren<UILabel>().text));
	}

	[Fact]
	public void TheCardBuysAClipAndAnEmptyReloadBuysOneWhileTheCashLasts()
	{
		Saved("s\tgameMoney\t20");
		GameController g = BootToMap();
		Run("send MissionInfoPanel OnShopClick", "send ShopItem1 OnClick", "send ctrInfoItemShop BuySomeBullet");
		// 20 cash buys one 10-cash clip: 60+12=72 bullets, 10 cash left.
		Assert.Equal((10, 72), (g.gameMoney, g.GetCurBulletGun(1)));
		Play();
		// Starting the battle loads one 12-bullet clip into the gun, so the reserve reads 60.
		Assert.Equal(60, g.GetCurBulletGun(1));
		// Aimed over the zombies, the gun fires its 72 bullets and one clip bought for the last 10 cash.
		Run("drag 0 600", "send FireButton OnPress true", "frames 600");
		// At 0 cash no further clip can be bought, so firing stops at 84 shots.
		Assert.Equal((0, 0, 84), (g.gameMoney, g.GetCurBulletGun(1), BattleManager.instance.numberOfShootedAmmo));
		NoErrors();
	}

	[Fact]
	public void AmmoIsRefusedWhenTheCashIsShort()
	{
		Saved("s\tgameMoney\t9");
		GameController g = BootToMap();
		Assert.False(g.CheckCanBuySomeBullet(1));
		g.BuySomeBullet(1);
		// 9 cash is one short of a clip: the reserve stays at 60 and the notify label explains.
		Assert.Equal((9, 60, "Not enough money."), (g.gameMoney, g.GetCurBulletGun(1), g.lbNotify.text));
		// An unknown gun id cannot buy ammo either.
		Assert.False(g.CheckCanBuySomeBullet(99));
	}

	[Fact]
	public void ABoostHeldGoesIntoTheNextBattleAndDoubleGoldDoublesItsMoney()
	{
		Saved("s\tinventoryBoostItem\t6|0|4|2|5|0|2|0|3|0|1|0|0|0|");
		Play();
		GameController g = Game;
		Run("send FireButton OnPress true");
		// Once the battle is under way, one DoubleGold is still counted and no DoubleXP is held.
		Assert.Equal(1, g.userData.inventoryBoostItem[(int)BoostItemType.DoubleGold]);
		Assert.False(g.CheckHaveBoostItems(BoostItemType.DoubleXP));
		Run("frames 900");
		Assert.Equal("10", BattleManager.instance.totalReward.Find(r => r.typeGift == GiftType.PayMoney).goAct.GetComponentInChildren<UILabel>().text);
		Run("send ResultPanel(Clone) OnCloseClick", "frames 300");
		// After the result closes, no boost is left marked in use.
		Assert.DoesNotContain(true, g.curBoostItemUsed);
	}

	[Fact]
	public void RankRiseUnlocksItsGunWhichTheCardBuysAndEquipsAndGrantsArmorAndEquippedGunsSwap()
	{
		Saved(nearRise.Append("s\tgameMoney\t19").ToArray());
		GameController g = BootToMap();
		Run("send ctrInfoItemShop UpgradeThisItem", "send controlShop EquipItem 3");
		// With 19 cash, neither the upgrade nor the equip changes equipped slot 1.
		Assert.Equal(1, g.userData.equipedItems[1]);
		Assert.False(g.userData.unlockinventory.ContainsKey(2));
		Assert.Empty(g.userData.armor);
		RaiseTheRank();
		// The rank rise unlocks gun 2 at level 2, lists it for sale, and leaves gun 3 locked.
		Assert.Equal(2, g.userData.unlockinventory[2]);
		Assert.Contains(2, GunSaleManager.listIDGun);
		Assert.False(g.userData.unlockinventory.ContainsKey(3));
		// It also grants armor 1 at level 1 with 100 durability, and makes it current.
		Assert.Equal((1, 1, 100), (g.userData.curArmor, g.userData.armor[1].level, g.userData.armor[1].durability));
		Run("send MissionInfoPanel ShowMissionInfo 3", "send MissionInfoPanel OnBuyClick", "send ctrInfoItemShop BuyThisItem");
		// Buying gun 2 is refused, showing the not-enough-cash dialog.
		Assert.Equal((false, "Not enough cash."), (g.userData.inventory.ContainsKey(2), MainUIManager.instance.dialogNotEnoughController.guiObject.GetComponentInChildren<UILabel>().text));

		// Back with 20 cash and 210 gold, the player buys the gun and upgrades the first.
		Engine.Reset();
		Saved(rank2.Concat(new[] { "s\tgameMoney\t20", "s\tpayMoney\t210" }).ToArray());
		g = BootToMap();
		Run("send MissionInfoPanel ShowMissionInfo 3", "send MissionInfoPanel OnBuyClick", "send ctrInfoItemShop BuyThisItem", "send controlShop EquipItem 2");
		// 20 cash buys gun 2 with 0 left, and equipping puts it in slot 1.
		Assert.Equal((1, 0, 2), (g.userData.inventory[2], g.gameMoney, g.userData.equipedItems[1]));
		Run("send ShopItem1 OnClick", "send ctrInfoItemShop UpgradeThisItem");
		// Upgrading gun 1 to level 2 costs 200 gold: 210−200=10.
		Assert.Equal((2, 10), (g.userData.inventory[1], g.payMoney));
		Run("send MissionInfoPanel ShowMissionInfo 1", "send MissionInfoPanel OnBuyClick");
		// The briefing's buy for mission 1 leaves gun 2 in slot 1 and gun 1 in slot 2.
		Assert.Equal((2, 1), (g.userData.equipedItems[1], g.userData.equipedItems[2]));
		GameObject.Find("GameController").SendMessage("SwitchItemsEquiped");
		Assert.Equal((1, 2), (g.userData.equipedItems[1], g.userData.equipedItems[2]));
		NoErrors();
	}

	[Fact]
	public void LostBattlesOfferATimedSaleOnAnUnlockedGunThatTheShopSellsAtTheSalePrice()
	{
		Saved(nearRise);
		GameController g = BootToMap();
		SaleGunPanel sale = MainUIManager.instance.saleGunPanel;
		RaiseTheRank();
		// The sale panel must stay hidden before each of the losses and appear only after the
		// last.
		for (int i = 0; i < DefaultValues.Default_CountLoseToSale; i++)
		{
			Assert.False(sale.gameObject.activeSelf);
			Play();
			LoseTheBattle();
		}
		Assert.True(sale.gameObject.activeSelf);
		// The offer names gun 2 and resets the loss counter to 0.
		Assert.Equal((2, true, 0), (g.idGunSale, g.IsGunSale(2), g.countLoseToSale));
		// 25% off 20 gives the sale price 15.
		Assert.Equal(("Shotgun", "15", "20", "25%"), (sale.namegun.text, sale.price.text, sale.priceOld.text, sale.percent.text));
		// 23:59:59 is allowed because a second may tick before the label is read.
		Assert.Matches("^Remain Time : (24:00:00|23:59:59)$", sale.remainTime.text);
		int cash = g.gameMoney;
		Run("send SaleGunPanel BtnShopClick", "send ctrInfoItemShop BuyThisItem");
		// Through the panel, the shop charges the sale price, 15.
		Assert.Equal((1, cash - 15), (g.userData.inventory[2], g.gameMoney));

		// A sale that ended an hour ago sells at the full price.
		Engine.Reset();
		Saved(rank2.Concat(new[] { "i\tidGunSale\t2", "s\ttimeSaleEnd\t" + (EffectPaths.GetNumberOfSecondsFromMilestone() - 3600), "s\tgameMoney\t20" }).ToArray());
		g = BootToMap();
		Run("send MissionInfoPanel OnShopClick", "send ShopItem2 OnClick", "send ctrInfoItemShop BuyThisItem");
		// After the sale has ended, gun 2 costs the full 20, which leaves 0.
		Assert.Equal((1, 0), (g.userData.inventory[2], g.gameMoney));
	}

	[Fact]
	public void ArmorRepairAndUpgradeChargeCashOrAreRefusedWithTheirMessages()
	{
		Saved(rank2.Concat(new[] { "s\tarmor\t1|1|40|", "s\tgameMoney\t570" }).ToArray());
		GameController g = BootToMap();
		ArmorData armor = g.userData.armor[1];
		g.RepairCurrentArmor();
		Yes();
		// Repairing durability from 40 to 100 costs 60 cash: 570−60=510.
		Assert.Equal((100, 510), (armor.durability, g.gameMoney));
		g.RepairCurrentArmor();
		// Repairing a full armor is refused with message 3011.
		Assert.Equal(EffectPaths.GetString(3011), Caption());
		g.UpgradeCurrentArmor();
		Assert.Equal(EffectPaths.GetString(3007), Caption());
		Yes();
		// The confirmed upgrade gives level 2 and 150 durability for 500 cash: 510−500=10.
		Assert.Equal((2, 150, 10), (armor.level, armor.durability, g.gameMoney));
		g.UpgradeCurrentArmor();
		// With 10 cash, the next upgrade shows message 3012.
		Assert.Equal(EffectPaths.GetString(3012), Caption());

		// A worn-out armor at the top level, with 10 cash.
		Engine.Reset();
		Saved(rank2.Concat(new[] { "s\tarmor\t1|4|0|", "s\tgameMoney\t10" }).ToArray());
		g = BootToMap();
		g.UpgradeCurrentArmor();
		// At level 4 the upgrade shows message 3010.
		Assert.Equal(EffectPaths.GetString(3010), Caption());
		g.RepairCurrentArmor();
		// The repair shows message 3012 and changes neither durability nor cash.
		Assert.Equal((EffectPaths.GetString(3012), 0, 10), (Caption(), g.userData.armor[1].durability, g.gameMoney));
	}

	[Fact]
	public void ShotsHeatTheGunAtBattleEndAndTheShopCountsDownAndCoolsForCash()
	{
		Play();
		GameController g = Game;
		GameObject.Find("FireButton").SendMessage("OnPress", true);
		Engine.Frames(100);
		Run("pause");
		GameObject.Find("PauseGameDialog(Clone)").SendMessage("OnExitClick");
		Yes();
		Engine.Frames(300);
		Assert.Equal(GameState.GAME_STATE_MAP, g.gameCurState);
		// The save holds the second at which the gun cools, so the remaining heat is that minus
		// now. The 47–48 range allows for a second's tick.
		long heat = long.Parse(g.userData.inventoryOverHeat[1]) - EffectPaths.GetNumberOfSecondsFromMilestone();
		Assert.InRange(heat, 47, 48);
		OverHeatView view = ShopHeat(1);
		Assert.Equal(EffectPaths.TimeToString((int)heat), view.timeLB.text);
		Assert.Equal("5", view.priceCD.text);
		Engine.Frames(31);
		// 31 frames of 1/30 s cross at least one second, so the countdown drops by one.
		Assert.Equal(EffectPaths.TimeToString((int)heat - 1), view.timeLB.text);
		int cash = g.gameMoney;
		view.SendMessage("OnCoolDownGunClick");
		Assert.Equal("5", MessageBox.instance.priceLBQuestion.text);
		Yes();
		// Paying 5 clears the countdown; at level 1 the gun keeps its full 100 damage.
		Assert.Equal((cash - 5, ""), (g.gameMoney, view.timeLB.text));
		Assert.Equal(OverHeatView.LevelOverHeat.Level1, g.GetOverHeatLevel(1, out int damage));
		Assert.Equal(100, damage);
		NoErrors();
	}

	[Fact]
	public void HeatIsCappedAtOneCooldownAndCutsDamageByItsLevel()
	{
		Saved("s\tgameMoney\t10");
		GameController g = BootToMap();
		g.IncreaseOverheat(new Dictionary<int, int> { { 1, 1000 }, { 99, 5 } });
		// 1000 seconds of heat are capped at 600; gun 99 has no entry and gets none.
		Assert.InRange(long.Parse(g.userData.inventoryOverHeat[1]) - EffectPaths.GetNumberOfSecondsFromMilestone(), 599, 600);
		Assert.False(g.userData.inventoryOverHeat.ContainsKey(99));
		Assert.Equal(OverHeatView.LevelOverHeat.Level4, g.GetOverHeatLevel(1, out int damage));
		Assert.Equal(40, damage);
		// With 45 as the optional argument, the level reads 2 and the damage 80.
		Assert.Equal(OverHeatView.LevelOverHeat.Level2, g.GetOverHeatLevel(1, out damage, 45));
		Assert.Equal(80, damage);
		string coolAt = g.userData.inventoryOverHeat[1];
		OverHeatView view = ShopHeat(1);
		Assert.Equal("50", view.priceCD.text);
		view.SendMessage("OnCoolDownGunClick");
		Yes();
		// 10 cash cannot pay the 50 for cooling, so cash and cool time are unchanged and the
		// not-enough dialog shows.
		Assert.Equal((10, coolAt), (g.gameMoney, g.userData.inventoryOverHeat[1]));
		Assert.True(MainUIManager.instance.dialogNotEnoughController.isShowing);
	}
}
