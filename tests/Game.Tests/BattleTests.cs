using System;
using System.Linq;
using System.Reflection;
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

	/// <summary>From the map into battle 1, past its zombie preview; still stops the spawner.</summary>
	static BattleManager Play(bool still = false)
	{
		BootToMap();
		Scenes.StartMission(1);
		Engine.Frames(103);
		Send("TouchPopup", "OnTouch");
		Engine.Frame();
		if (still)
			EnemySpawner.instance.StopAllCoroutines();
		return BattleManager.instance;
	}

	/// <summary>A zombie of record id (its kind as rec says) set up at z as EnemySpawner does.</summary>
	static ZombieBase Spawn(int id, float z, ZombieRecord rec = null)
	{
		ZombieBase zombie = Game.zombilePool.SpawnZombie(id, new Vector3(0, 0, z));
		zombie.Init(id, 1f);
		zombie.zombieConfig = rec ?? zombie.zombieConfig;
		zombie.SetOriginalSpeed(1f);
		zombie.StartAction(AppearType.None, zombie.transform.position);
		return zombie;
	}

	static T Make<T>(string name, Component parent = null) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		c.transform.parent = parent == null ? null : parent.transform;
		return c;
	}

	/// <summary>An object the zombie throws from 8 m ahead at the player.</summary>
	static Zombie Throw(ZombieBase by, bool go = true)
	{
		Zombie rock = Make<Zombie>("Thrown");
		rock.obThrow = Make<BoxCollider>("Rock", rock).gameObject;
		rock.nameEffectDestroyed = "";
		rock.speed = 16f;
		Engine.Frame();
		rock.Create(by, 20);
		if (go)
			typeof(Zombie).GetMethod("ZombieThrow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rock, new object[] { new Vector3(0, 1, 8), Vector3.up });
		return rock;
	}

	static string State(ZombieBase z) { return z.animManager.stateData[z.animManager.curStateID].name; }

	static bool Is(ZombieBase z, ZombieStateType state) { return z.stateManager != null && z.stateManager.currentState == state; }

	static void Click(Component panel, string button, GameObject go = null)
	{
		UICamera.hoveredObject = go ?? new GameObject();
		UICamera.hoveredObject.name = button;
		panel.SendMessage("OnClick");
		Engine.Frame();
	}

	/// <summary>The quality panel, opened from the pause menu by the settings panel's quality button.</summary>
	static QualitySettingPanel Quality()
	{
		Send("PauseGameDialog(Clone)", "OnSettingCLick");
		Click(GameObject.Find("OptionsPanel(Clone)").GetComponent<SettingsPanel>(), "QualityOKBtn", GameObject.Find("OptionsPanel(Clone)/QualityOKBtn"));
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
		Assert.True(revive.gameObject.activeSelf && Game.lbNotify.text == "Not enough money");
		Until(() => GameObject.Find("ResultPanel(Clone)") != null, 320);
		Engine.Frames(160);
		Assert.Equal("Mission Failed", GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>().lbtitle.text);
		Assert.Equal(0, battle.gm);
	}

	[Fact]
	public void ThePauseMenuResumesChangesSettingsAndQuitsOnConfirm()
	{
		Play();
		Send("GameController", "OnApplicationPause", true);
		Assert.True(Game.gameCurState == GameState.GAME_STATE_IGM && Time.timeScale == 0f);
		Send("PauseGameDialog(Clone)", "OnResumeClick");
		Engine.Frame();
		Assert.True(Game.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && Time.timeScale == 1f);

		Send("GameController", "OnApplicationPause", true);
		Send("PauseGameDialog(Clone)", "OnSettingCLick");
		SettingsPanel settings = GameObject.Find("OptionsPanel(Clone)").GetComponent<SettingsPanel>();
		Click(settings, "ZombieOKBtn", settings.btnzombie.gameObject);
		Click(settings, "SoundBkgOKBtn", settings.btnsoundbkg.gameObject);
		Assert.Equal(Color.grey, settings.btnzombie.GetComponentInChildren<UILabel>().color);
		Assert.NotNull(GameObject.Find("GAARPSAI"));
		Click(settings, "OptionOKBtn");
		Engine.Frame();
		Assert.True(GameObject.Find("GAARPSAI") == null && !Game.userData.isEnableSoundBG);
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);

		// A new zombie quality reloads the map.
		Send("GameController", "OnApplicationPause", true);
		QualitySettingPanel quality = Quality();
		Click(quality, "LowPoly");
		Assert.True(quality.cbLowPoly.isChecked && !quality.cbHighPoly.isChecked);
		Click(quality, "BtnOK");
		Assert.Equal(ZombieQuality.Low, Game.zombieQuality);
		Until(() => Game.gameCurState == GameState.GAME_STATE_MAP);

		// Quitting asks first; yes leaves for the map with the clip back in the reserve.
		Play();
		Send("GameController", "OnApplicationPause", true);
		Send("PauseGameDialog(Clone)", "OnExitClick");
		int reserve = Game.GetCurBulletGun(1);
		Send("MessageBox", "OnBtnYes");
		Assert.Equal(reserve + 12, Game.GetCurBulletGun(1));
		Until(() => Game.gameCurState == GameState.GAME_STATE_MAP);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheBattleStaysOnARefusedOrDeclinedExitAndAnUnchangedQuality()
	{
		Play();
		Send("GameController", "OnApplicationPause", true);
		TutorialManager.isTutorialPlay = true;
		Send("PauseGameDialog(Clone)", "OnExitClick");
		TutorialManager.isTutorialPlay = false;
		Assert.Equal("Can't exit. You must complete the tutorial first.", MessageBox.instance.txtCaption.text);
		Send("PauseGameDialog(Clone)", "OnExitClick");
		Send("MessageBox", "OnBtnNo");
		Assert.Equal(GameState.GAME_STATE_IGM, Game.gameCurState);
		Click(Quality(), "BtnOK");
		Engine.Frame();
		Assert.True(Game.gameCurState == GameState.GAME_STATE_ACTION_PHRASE && Game.zombieQuality == ZombieQuality.High);
	}

	[Fact]
	public void SpecialZombiesWalkTheirWaysAndThrownObjectsHitThePlayer()
	{
		Play(true);
		ZombieBase toad = Spawn(1, 2.5f, new ZombieRecord { zombieType = (ushort)ZombieType.Toad, localScale = Vector3.one });
		ZombieBase shielded = Spawn(1, 6, new ZombieRecord { zombieType = 1, shieldId = 1, localScale = Vector3.one });
		ShieldRagdoll shield = Make<ShieldRagdoll>("Shield", shielded);
		shield.transform.localPosition = new Vector3(0, 1.6f, -0.3f);
		shield.totalHp = 30;
		shield.gameObject.AddComponent<FastCollider>().height = 1f;
		HeadPart part = shield.gameObject.AddComponent<HeadPart>();
		part.part = BodyPart.Shield;
		part.zombieRoot = shielded.transform;
		Animation anim = shield.gameObject.AddComponent<Animation>();
		foreach (string clip in Enum.GetNames(typeof(ShieldAnimation)))
			anim.AddClip(new AnimationClip(), clip);
		shielded.zombieEquipment.ShieldObject = shield.gameObject;

		// A crawler: a zombie body driven along its route.
		GameObject body = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Zombie/Homeless")) as GameObject;
		NormalZombieController normal = body.GetComponent<NormalZombieController>();
		RouteZombieController crawler = body.AddComponent<RouteZombieController>();
		crawler.headPart = normal.headPart;
		crawler.bodyPart = normal.bodyPart;
		crawler.headCollider = normal.headCollider;
		UnityEngine.Object.DestroyImmediate(normal);
		Game.zombilePool.zombiesSpawned.Add(crawler);
		crawler.Init(1, 1f);
		crawler.SetRoute(0);
		crawler.SetOriginalSpeed(5f);
		crawler.StartAction(AppearType.None, Vector3.zero);
		Engine.Frames(12);
		Assert.Equal(new[] { "Toad.Move", "BringShield.Move", "Normal.Move" }, new[] { toad, shielded, crawler }.Select(State));
		Assert.InRange(crawler.transform.position.z, 10f, 14.9f);
		Until(() => Is(toad, ZombieStateType.Attack), 30);

		Send("FireButton", "OnPress", true);
		Until(() => State(toad) == "DeadToad.BodyUpper", 60);
		Until(() => !shielded.zombieEquipment.hasShield, 60);
		Assert.Equal(100, shielded.curTotalHP);
		Send("FireButton", "OnPress", false);
		Until(() => Is(crawler, ZombieStateType.Attack), 120);
		Assert.Equal(Vector3.zero, crawler.transform.position);

		// A thrown object cannot be shot down before its throw; flying, it reaches the player.
		Zombie rock = Throw(toad, false);
		rock.Behit(Vector3.zero, 30, false);
		Assert.True(rock.Destroyed() && rock.gameObject.activeSelf);
		int hp = Game.player.curHP;
		rock = Throw(toad);
		Engine.Frames(20);
		Assert.True(!rock.gameObject.activeSelf && Game.player.curHP <= hp - rock.damage);
	}

	[Fact]
	public void SkillsAndShockWavesHurtWhatIsAroundThem()
	{
		BattleManager battle = Play(true);
		ZombieBase near = Spawn(1, 4.5f), troll = Spawn(3, 6.5f), far = Spawn(1, 14);
		Engine.Frames(10);
		SpecialAbilitySkill fire = new SpecialAbilitySkill();
		fire.Initialize(SkillWeaponType.Fire);
		fire.OnFirstHit(null, new Vector3(0, 0, 5));
		Assert.Equal(new[] { near, troll }, fire.zombiesAffected.Select(h => h.zombie));
		Assert.True(near.isDead() && troll.curTotalHP == 1900 && far.curTotalHP == 100 && BulletShotRegistry.zombieKilled == 1);
		Engine.Frames(31);
		Assert.Equal(1880, troll.curTotalHP);
		SpecialAbilitySkill ice = new SpecialAbilitySkill();
		ice.Initialize(SkillWeaponType.Ice);
		ice.OnFirstHit(troll.gameObject, troll.transform.position);
		float z = troll.transform.position.z;
		Engine.Frames(10);
		Assert.True(troll.beingFrozen && troll.transform.position.z == z);

		// A shock wave hits zombies, destructible objects, gifts and thrown objects on its way.
		Engine.RegisterPrefab("Effect/Wave", () => new GameObject("Wave").AddComponent<ShockWave>().gameObject);
		Engine.RegisterPrefab("Effect/Smoke", () => new GameObject("Smoke"));
		GameObject wave = HpBarManager.instance.SpawnEff("Effect/Wave");
		wave.GetComponent<ShockWave>().lifeTime = 0.5f;
		wave.GetComponent<ShockWave>().Init(far.transform.position, 500, false);
		Transform props = new GameObject("Props").transform;
		DestructibleObject barrel = Make<DestructibleObject>("Barrel", props);
		barrel.heath = 2;
		barrel.strCreateEffect = "";
		barrel.strDestroyEffect = "Effect/Smoke";
		barrel.Init(SpawnKind.Environment);
		MainUIManager.instance.giftController.gift.CreateGift(ConfigManager.instance.configGiftReward.GetRadomZombieGiftReward(100), Vector3.zero);
		GameObject gift = GameObject.Find("Gift(Clone)");
		gift.transform.parent = props;
		Zombie rock = Throw(far);
		int money = Game.gameMoney + Game.payMoney;
		foreach (Collider hit in new[] { far.collider, barrel.gameObject.AddComponent<BoxCollider>(), barrel.collider, gift.AddComponent<BoxCollider>(), rock.obThrow.collider })
			wave.SendMessage("OnTriggerEnter", hit);
		Engine.Frames(5);
		Assert.True(far.isDead() && wave.GetComponent<ShockWave>().kills == 1);
		Assert.True(!barrel.gameObject.activeSelf && GameObject.Find("Smoke(Clone)") != null && !rock.gameObject.activeSelf);
		Assert.True(battle.itemDrops.Count == 1 && Game.gameMoney + Game.payMoney > money);
		Engine.Frames(15);
		Assert.False(wave.activeSelf);
	}

	[Fact]
	public void EffectsEmitMoveAndGoAway()
	{
		Play(true);
		Spawn(1, 5);
		Engine.RegisterPrefab("Effect/Blood", () => { BloodEffect b = Make<BloodEffect>("Blood"); b.splash = b.gameObject.AddComponent<ParticleSystem>(); return b.gameObject; });
		Engine.Frames(10);
		Send("FireButton", "OnPress", true);
		Send("FireButton", "OnPress", false);
		Transform trail = GameObject.Find("trailPrefab(Clone)").transform;
		float z = trail.position.z;
		Engine.Frame();
		Assert.True(trail.position.z > z);
		Engine.Frames(10);
		Assert.False(trail.gameObject.activeSelf);
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<BloodEffect>().Single().splash.particleCount);

		ShotPopupPool popups = MainUIManager.instance.shotPopupController.shotPopup;
		popups.popups[0].GetComponent<ShotPopupLifetime>().timeAlive = 0.2f;
		popups.CreateShotEffect(0, Vector3.one, 20);
		UILabel amount = GameObject.Find("ShotPopups").GetComponentsInChildren<UILabel>().Single(l => l.text == "+20");
		Engine.Frames(8);
		Assert.False(amount.gameObject.activeInHierarchy);

		Make<TimedDestroy>("Timed").time = 0.1f;
		Engine.Frames(6);
		Assert.Null(GameObject.Find("Timed"));
	}
}
