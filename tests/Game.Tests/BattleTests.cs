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

	/// <summary>Drags the view onto a point, 0.1° a pixel, as the player's finger does.</summary>
	static void Aim(Vector3 at)
	{
		Transform cam = Game.player.mainCamera.transform;
		Vector3 to = at - cam.position;
		double yaw = Math.Atan2(to.x, to.z) * 180 / Math.PI - cam.eulerAngles.y, pitch = cam.eulerAngles.x > 180f ? cam.eulerAngles.x - 360f : cam.eulerAngles.x;
		double up = Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI + pitch;
		Run("drag " + Math.Round(((yaw + 540) % 360 - 180) * 10) + " " + Math.Round(up * 10));
	}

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

	/// <summary>
	/// Battle 3 with a shotgun (bought and upgraded in long play): the toad is shot first, so that
	/// no rock comes in the way; then the troll, which drops its gift (it always does), and the
	/// view is turned onto the gift.
	/// </summary>
	static GameObject ATrollsGiftInSight()
	{
		Saved("s\tinventory\t1|1|2|3|", "s\tammoInventory\t1|48|2|60|", "s\tequipedItems\t1|2|2|1|");
		BattleManager battle = Play(3);
		Until(() => battle.aliveZombies.Count == 5, 400);
		ZombieBase toad = battle.aliveZombies[0], troll = battle.aliveZombies[4];
		Run("send FireButton OnPress true");
		Until(() => toad.isDead(), 100);
		Run("send FireButton OnPress false", "frames 30", "drag -113 0", "send FireButton OnPress true");
		Until(() => troll.isDead(), 300);
		Run("send FireButton OnPress false");
		GameObject gift = UnityEngine.Object.FindObjectsOfType<DestructibleObject>().First(d => d.name == "Gift(Clone)" && Vector3.Distance(d.transform.position, troll.transform.position) < 1).gameObject;
		Aim(gift.transform.position);
		return gift;
	}

	[Fact]
	public void AGiftInTheLineOfFireIsShotAndPaid()
	{
		ATrollsGiftInSight();
		Engine.Frames(30);
		int money = Game.gameMoney + Game.payMoney;
		Run("send FireButton OnPress true", "send FireButton OnPress false", "frames 2");
		Assert.True(Game.gameMoney + Game.payMoney > money && BattleManager.instance.itemDrops.Count == 1);
		Assert.NotNull(GameObject.Find("ShotGunHitWall(Clone)"));

		// A gift left until it has shrunk to nothing is gone: a shot passes it.
		Engine.Reset();
		ATrollsGiftInSight();
		Engine.Frames(210);
		money = Game.gameMoney + Game.payMoney;
		Run("send FireButton OnPress true", "send FireButton OnPress false", "frames 2");
		Assert.True(Game.gameMoney + Game.payMoney == money && BattleManager.instance.itemDrops.Count == 0);
	}

	[Fact]
	public void AZombieAttackHurtsThePlayerWhoRevivesForGoldOrLoses()
	{
		BattleManager battle = Play();
		// Left alone, the zombies walk up and attack: a homeless hits for 5.
		Until(() => Game.player.curHP < 1000, 1000);
		Assert.Equal(995, Game.player.curHP);
		Assert.Contains(battle.aliveZombies, z => State(z) == "Normal.Attack");

		Until(() => Game.isGameAskRevive, 7000);
		Engine.Frames(30);
		ReviveController revive = GameObject.Find("ReviveView(Clone)").GetComponent<ReviveController>();
		Assert.True(revive.priceSP.text == "10" && revive.timeBack.width < 642);
		Send("ReviveView(Clone)", "OkClick");
		Assert.True(Game.payMoney == 0 && Game.player.curHP == 1000 && !Game.isGameAskRevive);

		// Without gold the offer stays until its time runs out: the battle is lost.
		Until(() => Game.isGameAskRevive, 7000);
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
		Assert.Null(GameObject.Find("PauseGameDialog(Clone)"));
		SettingsPanel settings = GameObject.Find("OptionsPanel(Clone)").GetComponent<SettingsPanel>();
		Run("send ZombieOKBtn OnClick", "send FenceOKBtn OnClick", "send SoundBkgOKBtn OnClick");
		Assert.Equal(Color.grey, settings.btnzombie.GetComponentInChildren<UILabel>().color);
		Assert.NotNull(GameObject.Find("GAARPSAI"));
		Run("send OptionOKBtn OnClick");
		Engine.Frame();
		Assert.True(GameObject.Find("GAARPSAI") == null && GameObject.Find("Fence") == null && GameObject.Find("Scene") != null && !Game.userData.isEnableSoundBG);
		Assert.True(Game.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && GameObject.Find("PauseGameDialog(Clone)") == null);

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
		BattleManager battle = Play(3);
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
		Run("send FireButton OnPress false");
		Until(() => State(shielded) == "Normal.Move", 60);
		Assert.IsType<ZombieStandState>(shielded.stateManager);
		Run("send FireButton OnPress true");
		Until(() => !cop.zombieEquipment.hasHat, 200);
		Assert.Equal(150, cop.curTotalHP);

		// A barrel to the side breaks under fire and goes back to the scene's props.
		Run("send FireButton OnPress false", "drag 184 -99", "send FireButton OnPress true");
		GameObject barrel = GameObject.Find("Barrel");
		Until(() => !barrel.activeSelf, 60);
		Assert.NotNull(GameObject.Find("BarrelExplosion(Clone)"));

		// The troll, grown to 1.5, takes a shot where it is aimed: at its upper body on the body's
		// HP, not the head's; at a lower leg on that leg's.
		Run("send FireButton OnPress false");
		int head = troll.curHeadHP, body = troll.curBodyHP, leg = troll.curRLegHP;
		Aim(troll.transform.Find("BodyUpper").position);
		Run("send FireButton OnPress true", "send FireButton OnPress false");
		Assert.True(troll.curHeadHP == head && troll.curBodyHP < body);
		Run("frames 30");
		Aim(troll.transform.Find("RightLegBelow").position);
		Run("send FireButton OnPress true", "send FireButton OnPress false");
		Assert.True(troll.curRLegHP < leg);
	}

	[Fact]
	public void SkillsAndShockWavesHurtWhatIsAroundThem()
	{
		BattleManager battle = Play(3);
		Until(() => battle.aliveZombies.Count == 5, 400);
		ZombieBase toad = battle.aliveZombies[0], shielded = battle.aliveZombies[1], cop = battle.aliveZombies[2], crawler = battle.aliveZombies[3], troll = battle.aliveZombies[4];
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

		// A shock wave from the player hits what it meets on its way: a rock in flight, the crawler
		// and the rock's thrower; the troll, whose gift it picks up; a barrel, which breaks at the second.
		ShockWave Wave(Vector3 to)
		{
			ShockWave wave = HpBarManager.instance.SpawnEff("Effect/ShockWave").GetComponent<ShockWave>();
			wave.Init(to, 5000, false);
			Engine.Frames(20);
			return wave;
		}
		Zombie rock = null;
		Until(() => (rock = UnityEngine.Object.FindObjectsOfType<Zombie>().FirstOrDefault()) != null, 60);
		ShockWave first = Wave(toad.transform.position);
		Assert.True(toad.isDead() && crawler.isDead() && first.kills == 2 && !rock.gameObject.activeSelf && !first.gameObject.activeSelf);
		int money = Game.gameMoney + Game.payMoney;
		Wave(troll.transform.position);
		Assert.True(troll.isDead() && battle.itemDrops.Count > 0 && Game.gameMoney + Game.payMoney > money);
		GameObject barrel = GameObject.Find("Barrel");
		Wave(barrel.transform.position);
		Assert.True(barrel.activeSelf);
		Wave(barrel.transform.position);
		Assert.True(!barrel.activeSelf && GameObject.Find("BarrelExplosion(Clone)") != null);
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
		// The bullet's trail arcs on its way; a headshot pops its gold up for a second.
		Transform trail = GameObject.Find("trailPrefab(Clone)").transform;
		UILabel amount = GameObject.Find("ShotPopups").GetComponentsInChildren<UILabel>().Single(l => l.name == "amount" && l.gameObject.activeInHierarchy);
		Assert.StartsWith("+", amount.text);
		float z = trail.position.z, peak = 0;
		for (int i = 0; i < 13; i++, Engine.Frame())
			peak = Mathf.Max(peak, trail.GetComponent<BulletTrail>().child.localPosition.y);
		Assert.True(trail.position.z > z && peak > 0.5f && trail.GetComponent<BulletTrail>().child.localPosition.y == 0);
		Assert.False(trail.gameObject.activeSelf);
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<BloodEffect>().Single().splash.particleCount);
		Engine.Frames(14);
		Assert.True(amount.gameObject.activeInHierarchy);
		Engine.Frames(3);
		Assert.False(amount.gameObject.activeInHierarchy);
		Engine.Frames(15);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<BloodEffect>());
	}
}
