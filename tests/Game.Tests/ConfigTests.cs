/*
 * Checks that the ConfigManager tables load and that their lookups answer both found and missing
 * keys. Most tests call Config(), which takes the shared instance and runs Init before any lookup.
 * The gift-drop test boots the whole game instead. The loading-tip test loads its one table alone,
 * through the loader that fills a reference.
 */
using System.Linq;
using MeltaNix;
using Xunit;

/// <summary>J39: the config tables load their files and answer their lookups.</summary>
public class ConfigTests : GameTest
{
	/// <summary>
	/// Init must run before any lookup; the instance is shared, so every test reinitialises it.
	/// </summary>
	static ConfigManager Config()
	{
		ConfigManager config = ConfigManager.instance;
		config.Init();
		return config;
	}

	[Fact]
	public void EveryTableLoadsAndAnswersItsLookups()
	{
		ConfigManager c = Config();
		// Reflection over every public field: each must be non-null after Init, and the field name
		// is the failure message. A new table field that Init leaves unset fails here.
		foreach (var field in typeof(ConfigManager).GetFields())
			Assert.True(field.GetValue(c) != null, field.Name);
		Assert.Equal(1, c.configItem.GetAllConfigDefault().Single().idItem);
		Assert.NotNull(c.configBattle.GetConfigByID(1));
		Assert.NotNull(c.configZombie.GetZombieRecord(1));
		Assert.NotEqual(UnityEngine.Vector3.zero, c.configZombie.GetZombieRecord(1).localScale);
		Assert.NotNull(c.configDailyBonus.GetConfigByDay(5));
		Assert.NotNull(c.configPayment.GetConfigByPaymentIdx(1));
		Assert.Null(c.configPayment.GetConfigByTypeA(250));
		Assert.Null(c.configItem.GetConfigByID(999));
		Assert.NotEmpty(c.configResourceString.records);
	}

	[Fact]
	public void GiftDropsFollowTheZombiesPercentAndTheRowWeights()
	{
		Boot();
		GiftRouteRewardTable gifts = ConfigManager.instance.configGiftReward;
		// At 100 percent each of the 1000 draws must return a row. The 600–800 range leaves room
		// for random spread around row 1's share.
		var picks = Enumerable.Range(0, 1000).Select(i => gifts.GetRandomZombieGiftReward(100f)).ToList();
		Assert.All(picks, p => Assert.NotNull(p));
		Assert.InRange(picks.Count(p => p.ID == 1), 600, 800);
		// At 0 percent no draw gives a gift: null on every one of 200 tries.
		Assert.All(Enumerable.Range(0, 200), i => Assert.Null(gifts.GetRandomZombieGiftReward(0f)));
	}

	[Fact]
	public void UpgradeLevelsPastTheLastRowLoopOnTheTopRow()
	{
		ConfigManager c = Config();
		UpgradeItemConfigRecord top = c.configUpgradeItem.GetConfigByIdLevel(1, 3);
		UpgradeItemConfigRecord past = c.configUpgradeItem.GetConfigByIdLevel(1, 5);
		WeaponLoopUpgradeConfig loop = c.configUpgradeWeaponLoopInfi.GetConfigByID(1);
		// Level 5 is two levels past the top row's level 3, so price and damage are the top row's
		// plus twice the loop row's.
		Assert.Equal(top.price + 2 * loop.price, past.price);
		Assert.Equal(top.damage + 2 * loop.damage, past.damage);
		// The level is set to the one asked for, not the top row's level.
		Assert.Equal(5, past.level);
		Assert.Equal(3, top.level);
		Assert.Null(c.configUpgradeItem.GetConfigByIdLevel(999, 1));
	}

	[Fact]
	public void AchievementChainsMoveOnAndEndUnlessTheyLoop()
	{
		AchievementConfig a = Config().configAchievement;
		// Achievement 1's successor is 2; 3 ends its chain, so its lookup gives null.
		Assert.Equal(2, a.GetNextAchievementById(1).achievementId);
		Assert.Null(a.GetNextAchievementById(3));
	}

	[Fact]
	public void LoadingTipsShowEachTipOnceBeforeRandomPicks()
	{
		LoadingTipConfig tips = null;
		FendaRel.ConfigLoader.LoadDataConfig(ref tips, "Config/ConfigLoadingTip");
		// Calling GetRecord once per record must give every ID once, in table order. The call
		// after that must still return a record.
		var seen = Enumerable.Range(0, tips.records.Count).Select(i => tips.GetRecord().ID).ToList();
		Assert.Equal(tips.records.Select(r => r.ID), seen);
		Assert.NotNull(tips.GetRecord());
	}

	[Fact]
	public void MissionWavesAndHeadshotGoldAreFoundByMissionAndLevel()
	{
		ConfigManager c = Config();
		int mission = c.configBattle.GetConfigByID(1).missionID;
		Assert.NotEmpty(c.configMission.GetConfigByMission(mission));
		Assert.All(c.configMission.GetConfigByMission(mission), w => Assert.Equal(mission, w.Mission));
		// A mission with no waves gives null, not an empty list.
		Assert.Null(c.configMission.GetConfigByMission(-5));
		Assert.True(c.configMoneyHeadShot.GetGoldAtCombo(1) > 0);
		Assert.True(c.configMoneyHeadShot.GetGoldAtCombo(5) >= c.configMoneyHeadShot.GetGoldAtCombo(1));
	}
}
