using System;
using System.Linq;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J23-J33: a battle from its loading to its result; its zombies, skills, menus and effects.</summary>
public class BattleTests : GameTest
{
	static void Send(string obj, string method, object arg = null)
	{
		GameObject.Find(obj).SendMessage(method, arg);
		Engine.Frame();
	}

	static void Until(Func<bool> done, int max = 400)
	{
		for (int i = 0; i < max && !done(); i++)
			Engine.Frame();
		Assert.True(done());
	}

	static string State(ZombieBase z) { return z.animManager.stateData[z.animManager.curStateID].name; }

	static bool Is(ZombieBase z, ZombieStateType state) { return z.stateManager != null && z.stateManager.currentState == state; }

	/// <summary>The quality panel, opened from the pause menu by the settings panel's quality button.</summary>
	static QualitySettingPanel Quality()
	{
		Send("PauseGameDialog(Clone)", "OnSettingCLick");
		Run("send QualityOKBtn OnClick");
		Assert.Null(GameObject.Find("OptionsPanel(Clone)"));
		return MainUIManager.instance.guiSpawnZombieController.guiObject.GetComponent<QualitySettingPanel>();
	}

	[Fact]
	public void AMissionLoadsThroughItsStepsToTheActionPhase()
	{
		BootToMap();
		Scenes.StartMission(1);
		LoadingManager lm = LoadingManager.instance;
		Engine.Frames(65);
		Assert.Equal(GameState.GAME_STATE_LOADING_SENCE, Game.gameCurState);
		Assert.Equal("GameController Init", lm.lbcaption.text);
		Assert.Equal("64%", lm.progressPanel.lbPercent.text);
		Assert.True(lm.goTip.activeSelf && Application.loadedLevel == 2 && Game.player != null);
		Engine.Frames(38);
		Assert.True(Game.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && Time.timeScale == 0f);
		Assert.Equal("Homeless\nWorker\n", TouchPopup.instance.txt.text);
		Send("TouchPopup", "OnTouch");
		Engine.Frame();
		Assert.True(Game.isGameStarted && Time.timeScale == 1f && !lm.goTip.activeSelf);
		Until(() => BattleManager.instance.aliveZombies.Count == 1, 70);
		Assert.Equal(5, BattleManager.instance.totalZombie);
	}

	[Fact]
	public void HoldingFireClearsTheWavesAndTheResultLeadsBackToTheMap()
	{
		BattleManager battle = Play();
		Until(() => battle.aliveZombies.Count > 0 && Is(battle.aliveZombies[0], ZombieStateType.Move));
		ZombieBase first = battle.aliveZombies[0];
		float z = first.transform.position.z;
		Engine.Frames(5);
		Assert.Equal("Normal.Move", State(first));
		Assert.True(first.transform.position.z < z);
		int gold = Game.gameMoney;
		Send("FireButton", "OnPress", true);
		Until(() => Game.isGameEnded, 600);
		Assert.True(Game.IsWin && BulletShotRegistry.zombieKilled == 5 && BulletShotRegistry.headShots > 0);
		Assert.True(battle.numberOfShootedAmmo > 12 && Game.zombilePool.zombiesSpawned.Count < 5);
		Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("_Head(Clone)"))); // one shot off each
		Until(() => GameObject.Find("ResultPanel(Clone)") != null, 70);
		BulletShotRegistry result = GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>();
		Assert.True(result.goWin.activeSelf);
		Engine.Frames(230);
		Assert.Equal("Mission Completed", result.lbtitle.text);
		Assert.Equal("5", result.lbZBKill.text);
		Assert.Equal(BulletShotRegistry.headShots.ToString(), result.lbHS.text);
		// A reload that finds the reserve empty buys a clip for 10 cash.
		int clips = (gold + battle.gm - Game.gameMoney) / 10;
		Assert.Equal(60 + 12 * clips - battle.numberOfShootedAmmo, Game.GetCurBulletGun(1));
		Assert.True(battle.gm > 100);
		Assert.All(Game.zombilePool.zombiesSpawned, d => Assert.Equal(BattleManager.ZOMBIE_HIDDEN_PLACE, d.transform.position));
		Send("ResultPanel(Clone)", "OnCloseClick");
		Assert.Equal(1, PlayerPrefs.GetInt("playBatleTime"));
		Until(() => Game.gameCurState == GameState.GAME_STATE_MAP);
		Assert.Equal(2, Game.CurMis);
		Assert.True(MainUIManager.instance.questPanel.gameObject.activeSelf);
		Send("QuestPanel", "OnBtnExitClick");

		// The zombies met are not previewed again: the touch prompt shows instead.
		Scenes.StartMission(1);
		Engine.Frames(103);
		Assert.True(LoadingManager.instance.touchToPlay.activeSelf);
		Assert.Null(GameObject.Find("TouchPopup"));
	}

	[Fact]
	public void AGiftInTheLineOfFireIsShotAndPaid()
	{
		BattleManager battle = Play(true);
		Transform cam = Game.player.mainCamera.transform;
		Run("drag 200 0");
		Assert.InRange(cam.eulerAngles.y, 1f, 90f);
		SkillEffectRecord gift = ConfigManager.instance.configGiftReward.records[0];
		MainUIManager.instance.giftController.gift.CreateGift(gift, cam.position + cam.forward * 5);
		int gold = Game.gameMoney;
		Send("FireButton", "OnPress", true);
		Until(() => battle.itemDrops.Count == 1, 60);
		Assert.Equal(gold + gift.value, Game.gameMoney);
	}

	[Fact]
	public void AZombieAttackHurtsThePlayerWhoRevivesForGoldOrLoses()
	{
		BattleManager battle = Play();
		Until(() => battle.aliveZombies.Count > 0 && Is(battle.aliveZombies[0], ZombieStateType.Move));
		battle.aliveZombies[0].transform.position = new Vector3(0, 0, 2.05f);
		Until(() => Game.player.curHP < 1000, 40);
		Assert.Equal(995, Game.player.curHP);
		Assert.Equal("Normal.Attack", State(battle.aliveZombies[0]));

		PlayerHealth health = Game.player.GetComponent<PlayerHealth>();
		health.BeHit(2000, ZombieType.None, null);
		Engine.Frames(30);
		ReviveController revive = GameObject.Find("ReviveView(Clone)").GetComponent<ReviveController>();
		Assert.True(Game.isGameAskRevive && revive.priceSP.text == "10" && revive.timeBack.width < 642);
		Send("ReviveView(Clone)", "OkClick");
		Assert.True(Game.payMoney == 0 && Game.player.curHP == 1000 && !Game.isGameAskRevive);

		// Without gold the offer stays until its time runs out: the battle is lost.
		health.BeHit(2000, ZombieType.None, null);
		Send("ReviveView(Clone)", "OkClick");
		Assert.True(revive.gameObject.activeSelf && Game.lbNotify.text == "Not enough money.");
		Until(() => GameObject.Find("ResultPanel(Clone)") != null, 320);
		Engine.Frames(160);
		Assert.Equal("Mission Failed", GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>().lbtitle.text);
		Assert.Equal(0, battle.gm);
	}

	[Fact]
	public void ThePauseMenuResumesChangesSettingsAndQuitsOnConfirm()
	{
		Play();
		Run("pause");
		Assert.True(Game.gameCurState == GameState.GAME_STATE_IGM && Time.timeScale == 0f);
		Send("PauseGameDialog(Clone)", "OnResumeClick");
		Engine.Frame();
		Assert.True(Game.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && Time.timeScale == 1f);

		Run("pause");
		Send("PauseGameDialog(Clone)", "OnSettingCLick");
		SettingsPanel settings = GameObject.Find("OptionsPanel(Clone)").GetComponent<SettingsPanel>();
		Run("send ZombieOKBtn OnClick", "send FenceOKBtn OnClick", "send SoundBkgOKBtn OnClick");
		Assert.Equal(Color.grey, settings.btnzombie.GetComponentInChildren<UILabel>().color);
		Assert.NotNull(GameObject.Find("GAARPSAI"));
		Run("send OptionOKBtn OnClick");
		Engine.Frame();
		Assert.True(GameObject.Find("GAARPSAI") == null && GameObject.Find("Fence") == null && GameObject.Find("Scene") != null && !Game.userData.isEnableSoundBG);
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);

		// A new zombie quality reloads the map.
		Run("pause");
		QualitySettingPanel quality = Quality();
		Run("send LowPoly OnClick");
		Assert.True(quality.cbLowPoly.isChecked && !quality.cbHighPoly.isChecked);
		Run("send GUISpawnZombieController(Clone)/BtnOK OnClick");
		Assert.Equal(ZombieQuality.Low, Game.zombieQuality);
		Until(() => Game.gameCurState == GameState.GAME_STATE_MAP);

		// Quitting asks first; yes leaves for the map with the clip back in the reserve.
		Play();
		Run("pause");
		Send("PauseGameDialog(Clone)", "OnExitClick");
		int reserve = Game.GetCurBulletGun(1);
		Send("MessageBox", "OnBtnYes");
		Assert.Equal(reserve + 12, Game.GetCurBulletGun(1));
		Until(() => Game.gameCurState == GameState.GAME_STATE_MAP);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheBattleStaysOnADeclinedExitAndAnUnchangedQuality()
	{
		Play();
		Run("pause");
		Send("PauseGameDialog(Clone)", "OnExitClick");
		Send("MessageBox", "OnBtnNo");
		Assert.Equal(GameState.GAME_STATE_IGM, Game.gameCurState);
		Quality();
		Run("send GUISpawnZombieController(Clone)/BtnOK OnClick");
		Engine.Frame();
		Assert.True(Game.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && Game.zombieQuality == ZombieQuality.High);
	}

	[Fact]
	public void SpecialZombiesWalkTheirWaysAndThrownObjectsHitThePlayer()
	{
		BattleManager battle = Play(false, 3);
		// The toad throws from 10 m: a shot brings its rock down on the way; the next one lands.
		Zombie rock = null;
		Until(() => (rock = UnityEngine.Object.FindObjectsOfType<Zombie>().FirstOrDefault()) != null, 300);
		Engine.Frames(3);
		Run("send FireButton OnPress true", "send FireButton OnPress false");
		Assert.True(rock.Destroyed() && !rock.gameObject.activeSelf);
		Until(() => rock.gameObject.activeSelf, 60);
		Until(() => !rock.gameObject.activeSelf, 60);
		Assert.Equal(1000 - rock.damage, Game.player.curHP);

		// The shield and hat are worn; the troll comes along its route from the side, the crawler
		// along its own to the player's feet.
		Until(() => battle.aliveZombies.Count == 5, 100);
		ZombieBase shielded = battle.aliveZombies[1], cop = battle.aliveZombies[2], crawler = battle.aliveZombies[3], troll = battle.aliveZombies[4];
		Assert.Equal(new[] { "BringShield.Move", "Normal.Move" }, new[] { shielded, cop }.Select(State));
		Assert.True(shielded.zombieEquipment.hasShield && cop.zombieEquipment.hasHat && troll.transform.position.x < 0);
		Until(() => Is(crawler, ZombieStateType.Attack), 150);
		Assert.Equal(Vector3.zero, crawler.transform.position);

		// Shots take the shield and the hat off before the bodies behind them.
		Run("send FireButton OnPress true");
		Until(() => !shielded.zombieEquipment.hasShield, 200);
		Assert.Equal(100, shielded.curTotalHP);
		Until(() => !cop.zombieEquipment.hasHat, 200);
		Assert.Equal(150, cop.curTotalHP);

		// A barrel to the side breaks under fire and goes back to the scene's props.
		Run("send FireButton OnPress false", "drag 184 -99", "send FireButton OnPress true");
		GameObject barrel = GameObject.Find("Barrel");
		Until(() => !barrel.activeSelf, 60);
		Assert.NotNull(GameObject.Find("BarrelExplosion(Clone)"));
	}

	[Fact]
	public void SkillsAndShockWavesHurtWhatIsAroundThem()
	{
		BattleManager battle = Play(false, 3);
		Until(() => battle.aliveZombies.Count == 5, 400);
		ZombieBase toad = battle.aliveZombies[0], shielded = battle.aliveZombies[1], cop = battle.aliveZombies[2], troll = battle.aliveZombies[4];
		Engine.Frames(10);
		SpecialAbilitySkill fire = new SpecialAbilitySkill();
		fire.Initialize(SkillWeaponType.Fire);
		fire.OnFirstHit(null, troll.transform.position);
		Assert.Equal(new[] { troll, shielded, cop }, fire.zombiesAffected.Select(h => h.zombie));
		Assert.True(shielded.isDead() && cop.isDead() && troll.curTotalHP == 1900 && toad.curTotalHP == 100 && BulletShotRegistry.zombieKilled == 2);
		Engine.Frames(31);
		Assert.Equal(1880, troll.curTotalHP);
		SpecialAbilitySkill ice = new SpecialAbilitySkill();
		ice.Initialize(SkillWeaponType.Ice);
		ice.OnFirstHit(troll.gameObject, troll.transform.position);
		Vector3 at = troll.transform.position;
		Engine.Frames(10);
		Assert.True(troll.beingFrozen && troll.transform.position == at);

		// A shock wave hits zombies, destructible objects, gifts and thrown objects on its way.
		Zombie rock = null;
		Until(() => (rock = UnityEngine.Object.FindObjectsOfType<Zombie>().FirstOrDefault()) != null, 60);
		GameObject wave = HpBarManager.instance.SpawnEff("Effect/ShockWave");
		wave.GetComponent<ShockWave>().Init(toad.transform.position, 500, false);
		DestructibleObject barrel = GameObject.Find("Barrel").GetComponent<DestructibleObject>();
		MainUIManager.instance.giftController.gift.CreateGift(ConfigManager.instance.configGiftReward.GetRadomZombieGiftReward(100), Vector3.zero);
		GameObject gift = GameObject.Find("Gift(Clone)");
		gift.transform.parent = barrel.transform.parent;
		int money = Game.gameMoney + Game.payMoney;
		foreach (Collider hit in new[] { toad.collider, barrel.collider, barrel.collider, gift.collider, rock.obThrow.collider })
			wave.SendMessage("OnTriggerEnter", hit);
		Engine.Frames(5);
		Assert.True(toad.isDead() && wave.GetComponent<ShockWave>().kills == 1);
		Assert.True(!barrel.gameObject.activeSelf && GameObject.Find("BarrelExplosion(Clone)") != null && !rock.gameObject.activeSelf);
		Assert.True(battle.itemDrops.Count == 1 && Game.gameMoney + Game.payMoney > money);
		Engine.Frames(15);
		Assert.False(wave.activeSelf);
	}

	[Fact]
	public void EffectsEmitMoveAndGoAway()
	{
		BattleManager battle = Play();
		// A shot down the empty street flashes at the muzzle and hits a wall at the end of its range.
		Run("send FireButton OnPress true", "send FireButton OnPress false");
		ImpactEffects impact = GameObject.Find("GunHitWall(Clone)").GetComponent<ImpactEffects>();
		Assert.True(Game.player.gun.muzzleEffect.sflash.particleCount == 1 && impact.sflash.particleCount == 1);
		Assert.Equal(100f, impact.transform.position.z, 2);
		Until(() => battle.aliveZombies.Count > 0 && Is(battle.aliveZombies[0], ZombieStateType.Move) && GameObject.Find("trailPrefab(Clone)") == null, 100);
		Send("FireButton", "OnPress", true);
		Send("FireButton", "OnPress", false);
		Transform trail = GameObject.Find("trailPrefab(Clone)").transform;
		float z = trail.position.z;
		Engine.Frame();
		Assert.True(trail.position.z > z);
		Engine.Frames(12);
		Assert.False(trail.gameObject.activeSelf);
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<BloodEffect>().Single().splash.particleCount);

		ShotPopupPool popups = MainUIManager.instance.shotPopupController.shotPopup;
		popups.CreateShotEffect(0, Vector3.one, 20);
		UILabel amount = GameObject.Find("ShotPopups").GetComponentsInChildren<UILabel>().Single(l => l.text == "+20");
		Engine.Frames(29);
		Assert.True(amount.gameObject.activeInHierarchy);
		Engine.Frames(3);
		Assert.False(amount.gameObject.activeInHierarchy);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<BloodEffect>());
	}
}
