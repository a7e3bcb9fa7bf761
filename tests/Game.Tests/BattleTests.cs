using System;
using System.Linq;
using System.Reflection;
using MeltaNix;
using UnityEngine;
using Xunit;

/// <summary>J23-J33: a battle from its loading to its result, its zombies, skills, menus and effects.</summary>
public class BattleTests : GameTest
{
	static void Send(string obj, string method, object arg = null)
	{
		GameObject.Find(obj).SendMessage(method, arg);
		Engine.Frame();
	}

	static void FramesUntil(Func<bool> done, int max = 400)
	{
		for (int i = 0; i < max && !done(); i++)
			Engine.Frame();
		Assert.True(done());
	}

	/// <summary>From the map into battle id, past its zombie preview, with the spawner stopped if still.</summary>
	static BattleManager Play(int id, bool still = false)
	{
		BootToMap();
		Scenes.StartMission(id);
		Engine.Frames(103);
		Send("TouchPopup", "OnTouch");
		Engine.Frame();
		if (still)
			EnemySpawner.instance.StopAllCoroutines();
		return BattleManager.instance;
	}

	/// <summary>A zombie of the record spawned and started as EnemySpawner does, at z.</summary>
	static ZombieBase Spawn(ZombieRecord rec, float z)
	{
		ZombieBase zombie = Game.zombilePool.SpawnZombie(rec.zombieId, new Vector3(0, 0, z));
		zombie.Init(rec.zombieId, 1f);
		zombie.zombieConfig = rec;
		zombie.SetOriginalSpeed(1f);
		zombie.StartAction(AppearType.None, zombie.transform.position);
		return zombie;
	}

	static ZombieRecord Record(int id) { return ConfigManager.instance.configZombie.GetZombieRecord(id); }

	static string State(ZombieBase z) { return z.animManager.stateData[z.animManager.curStateID].name; }

	static string Prefab(string path, Type script = null)
	{
		Engine.RegisterPrefab(path, () => { GameObject go = new GameObject(path.Substring(7)); if (script != null) go.AddComponent(script); return go; });
		return path;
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
		Assert.True(lm.goTip.activeSelf && lm.progressPanel.gameObject.activeSelf);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(Game.player);
		Engine.Frames(38);
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Homeless\nWorker\n", TouchPopup.instance.txt.text);
		Send("TouchPopup", "OnTouch");
		Engine.Frame();
		Assert.True(Game.isGameStarted && Time.timeScale == 1f && !lm.goTip.activeSelf);
		Assert.True(MainUIManager.instance.mainUIController.guiObject.activeSelf);
		FramesUntil(() => BattleManager.instance.aliveZombies.Count == 1, 70);
		Assert.Equal(5, BattleManager.instance.totalZombie);

		// A fast login loads the battle of the scene the app started in, without loading a level.
		Engine.Reset();
		Scenes.RegisterAll();
		Scenes.Boot(SceneId.Bridge);
		Engine.Frames(103);
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1, Game.curMissionSelect);
	}

	[Fact]
	public void HoldingFireClearsTheWavesAndTheResultLeadsBackToTheMap()
	{
		BattleManager battle = Play(1);
		FramesUntil(() => battle.aliveZombies.Count > 0);
		ZombieBase first = battle.aliveZombies[0];
		FramesUntil(() => first.stateManager != null && first.stateManager.currentState == ZombieStateType.Move);
		float z = first.transform.position.z;
		Engine.Frames(5);
		Assert.Equal("Normal.Move", State(first));
		Assert.True(first.transform.position.z < z);
		int gold = Game.gameMoney;
		Send("FireButton", "OnPress", true);
		FramesUntil(() => Game.isGameEnded, 600);
		Assert.True(Game.IsWin);
		Assert.Equal(5, BulletShotRegistry.zombieKilled);
		Assert.True(BulletShotRegistry.headShots > 0 && battle.numberOfShootedAmmo > 12);
		Assert.True(Game.zombilePool.zombiesSpawned.Count < 5);
		FramesUntil(() => GameObject.Find("ResultPanel(Clone)") != null, 70);
		BulletShotRegistry result = GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>();
		Assert.True(result.goWin.activeSelf);
		Engine.Frames(230);
		Assert.Equal("Mission Completed", result.lbtitle.text);
		Assert.Equal("5", result.lbZBKill.text);
		Assert.Equal(BulletShotRegistry.headShots.ToString(), result.lbHS.text);
		Assert.Equal(60 - battle.numberOfShootedAmmo, Game.GetCurBulletGun(1));
		Assert.Equal(gold + battle.gm, Game.gameMoney);
		Assert.True(battle.gm > 100);
		Assert.All(Game.zombilePool.zombiesSpawned, d => Assert.True(!d.gameObject.activeSelf && d.transform.position == BattleManager.ZOMBIE_HIDDEN_PLACE));
		Send("ResultPanel(Clone)", "OnCloseClick");
		Assert.Equal(1, PlayerPrefs.GetInt("playBatleTime"));
		FramesUntil(() => Game.gameCurState == GameState.GAME_STATE_MAP);
		Assert.Equal(2, Game.CurMis);

		// The zombies met are not previewed again: the touch prompt shows instead.
		Scenes.StartMission(1);
		Engine.Frames(103);
		Assert.True(LoadingManager.instance.touchToPlay.activeSelf);
		Assert.Null(GameObject.Find("TouchPopup"));
	}

	[Fact]
	public void AZombieAttackHurtsThePlayerWhoRevivesForGoldOrLoses()
	{
		BattleManager battle = Play(1);
		FramesUntil(() => battle.aliveZombies.Count > 0 && battle.aliveZombies[0].stateManager != null && battle.aliveZombies[0].stateManager.currentState == ZombieStateType.Move);
		ZombieBase zombie = battle.aliveZombies[0];
		zombie.transform.position = new Vector3(0, 0, 2.05f);
		FramesUntil(() => Game.player.curHP < 1000, 40);
		Assert.Equal(1000 - Record(1).damage, Game.player.curHP);
		Assert.Equal("Normal.Attack", State(zombie));

		PlayerHealth health = Game.player.GetComponent<PlayerHealth>();
		health.BeHit(2000, ZombieType.None, null);
		Engine.Frame();
		ReviveController revive = GameObject.Find("ReviveView(Clone)").GetComponent<ReviveController>();
		Assert.True(Game.isGameAskRevive);
		Assert.Equal("10", revive.priceSP.text);
		Engine.Frames(30);
		Assert.True(revive.currTime < 10f && revive.timeBack.width < 642);
		Send("ReviveView(Clone)", "OkClick");
		Assert.Equal(0, Game.payMoney);
		Assert.Equal(1000, Game.player.curHP);
		Assert.False(Game.isGameAskRevive || revive.gameObject.activeSelf);

		// Without gold the offer stays until its time runs out: the battle is lost.
		health.BeHit(2000, ZombieType.None, null);
		Send("ReviveView(Clone)", "OkClick");
		Assert.True(revive.gameObject.activeSelf);
		Assert.Equal("Not enough money", Game.lbNotify.text);
		FramesUntil(() => GameObject.Find("ResultPanel(Clone)") != null, 320);
		Assert.False(Game.IsWin);
		Engine.Frames(160);
		Assert.Equal("Mission Failed", GameObject.Find("ResultPanel(Clone)").GetComponent<BulletShotRegistry>().lbtitle.text);
		Assert.Equal(0, battle.gm);
	}

	[Fact]
	public void ThePauseMenuResumesChangesSettingsAndQuitsOnConfirm()
	{
		Play(1);
		Send("GameController", "OnApplicationPause", true);
		Assert.Equal(GameState.GAME_STATE_IGM, Game.gameCurState);
		Assert.Equal(0f, Time.timeScale);
		Send("PauseGameDialog(Clone)", "OnResumeClick");
		Engine.Frame();
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Assert.Equal(1f, Time.timeScale);

		Send("GameController", "OnApplicationPause", true);
		Send("PauseGameDialog(Clone)", "OnSettingCLick");
		SettingsPanel settings = GameObject.Find("OptionsPanel(Clone)").GetComponent<SettingsPanel>();
		Click(settings, settings.btnzombie.gameObject, "ZombieOKBtn");
		Click(settings, settings.btnsoundbkg.gameObject, "SoundBkgOKBtn");
		Assert.Equal(Color.grey, settings.btnzombie.GetComponentInChildren<UILabel>().color);
		Assert.NotNull(GameObject.Find("GAARPSAI"));
		Click(settings, new GameObject(), "OptionOKBtn");
		Engine.Frame();
		Assert.Null(GameObject.Find("GAARPSAI"));
		Assert.False(Game.userData.isEnableSoundBG);
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);

		// A new zombie quality reloads the map.
		MainUIManager.instance.Show(MainUIManager.instance.guiSpawnZombieController);
		QualitySettingPanel quality = MainUIManager.instance.guiSpawnZombieController.guiObject.GetComponent<QualitySettingPanel>();
		Engine.Frame();
		Click(quality, new GameObject(), "LowPoly");
		Assert.True(quality.cbLowPoly.isChecked && !quality.cbHighPoly.isChecked);
		Click(quality, new GameObject(), "BtnOK");
		Assert.Equal(ZombieQuality.Low, Game.zombieQuality);
		FramesUntil(() => Game.gameCurState == GameState.GAME_STATE_MAP);

		// Quitting asks first; yes leaves for the map with the clip back in the reserve.
		Play(1);
		Send("GameController", "OnApplicationPause", true);
		Send("PauseGameDialog(Clone)", "OnExitClick");
		Assert.True(MessageBox.instance.mainUI.activeSelf);
		int reserve = Game.GetCurBulletGun(1);
		Send("MessageBox", "OnBtnYes");
		Assert.Equal(reserve + 12, Game.GetCurBulletGun(1));
		FramesUntil(() => Game.gameCurState == GameState.GAME_STATE_MAP);
		Assert.Equal(1f, Time.timeScale);
	}

	static void Click(Component panel, GameObject button, string name)
	{
		button.name = name;
		UICamera.hoveredObject = button;
		panel.SendMessage("OnClick");
		Engine.Frame();
	}

	[Fact]
	public void PauseMenuRefusalsAndUnchangedChoicesKeepTheBattle()
	{
		Play(1);
		Send("GameController", "OnApplicationPause", true);
		TutorialManager.isTutorialPlay = true;
		Send("PauseGameDialog(Clone)", "OnExitClick");
		TutorialManager.isTutorialPlay = false;
		Assert.Equal("Can't exit. You must complete the tutorial first.", MessageBox.instance.txtCaption.text);
		Send("PauseGameDialog(Clone)", "OnExitClick");
		Send("MessageBox", "OnBtnNo");
		Assert.Equal(GameState.GAME_STATE_IGM, Game.gameCurState);
		MainUIManager.instance.Show(MainUIManager.instance.guiSpawnZombieController);
		Engine.Frame();
		Click(MainUIManager.instance.guiSpawnZombieController.guiObject.GetComponent<QualitySettingPanel>(), new GameObject(), "BtnOK");
		Engine.Frame();
		Assert.Equal(GameState.GAME_STATE_ACTION_PHRASE, Game.gameCurState);
		Assert.Equal(ZombieQuality.High, Game.zombieQuality);
	}

	[Fact]
	public void SpecialZombiesWalkTheirWaysAndThrownObjectsHitThePlayer()
	{
		Play(1, true);
		ZombieRecord homeless = Record(1);
		ZombieBase toad = Spawn(new ZombieRecord { zombieId = 1, zombieType = (ushort)ZombieType.Toad, localScale = Vector3.one }, 2.5f);
		ZombieBase shielded = Spawn(new ZombieRecord { zombieId = 1, zombieType = 1, shieldId = 1, localScale = Vector3.one }, 6);
		GameObject shield = new GameObject("Shield");
		foreach (Type t in new[] { typeof(ShieldRagdoll), typeof(FastCollider), typeof(HeadPart), typeof(Animation) })
			shield.AddComponent(t);
		shield.transform.parent = shielded.transform;
		shield.transform.localPosition = new Vector3(0, 1.6f, -0.3f);
		shield.GetComponent<ShieldRagdoll>().totalHp = 30;
		shield.GetComponent<FastCollider>().height = 1f;
		shield.GetComponent<HeadPart>().part = BodyPart.Shield;
		shield.GetComponent<HeadPart>().zombieRoot = shielded.transform;
		foreach (string clip in Enum.GetNames(typeof(ShieldAnimation)))
			shield.animation.AddClip(new AnimationClip(), clip);
		shielded.zombieEquipment.ShieldObject = shield;

		// A crawler: the same body driven along its route.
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
		Assert.IsType<ZombieDeadState>(toad.stateManager);
		Assert.Equal("Toad.Move", State(toad));
		Assert.Equal("BringShield.Move", State(shielded));
		Assert.Equal("Normal.Move", State(crawler));
		Assert.InRange(crawler.transform.position.z, 10f, 14.9f);
		FramesUntil(() => toad.stateManager.currentState == ZombieStateType.Attack, 30);

		Send("FireButton", "OnPress", true);
		FramesUntil(() => State(toad) == "DeadToad.BodyUpper", 60);
		FramesUntil(() => !shielded.zombieEquipment.hasShield, 60);
		Assert.Equal(Record(1).totalHP, shielded.curTotalHP);
		Send("FireButton", "OnPress", false);
		FramesUntil(() => crawler.stateManager.currentState == ZombieStateType.Attack, 120);
		Assert.Equal(Vector3.zero, crawler.transform.position);

		// A thrown object cannot be shot down before its throw; flying, it reaches the player.
		Zombie thrown = new GameObject("Thrown").AddComponent<Zombie>();
		thrown.obThrow = new GameObject("Rock");
		thrown.obThrow.transform.parent = thrown.transform;
		thrown.speed = 16f;
		Engine.Frame();
		thrown.Create(toad, 20);
		thrown.Behit(Vector3.zero, 30, false);
		Assert.True(thrown.Destroyed() && thrown.gameObject.activeSelf);
		int hp = Game.player.curHP;
		Throw(thrown);
		Engine.Frames(20);
		Assert.False(thrown.gameObject.activeSelf);
		Assert.True(Game.player.curHP <= hp - thrown.damage);
	}

	static void Throw(Zombie thrown)
	{
		typeof(Zombie).GetMethod("ZombieThrow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(thrown, new object[] { new Vector3(0, 1, 8), Vector3.up });
	}

	[Fact]
	public void SkillsAndShockWavesHurtWhatIsAroundThem()
	{
		BattleManager battle = Play(1, true);
		ZombieBase near = Spawn(Record(1), 4.5f);
		ZombieBase troll = Spawn(Record(3), 6.5f);
		ZombieBase far = Spawn(Record(1), 14);
		Engine.Frames(10);
		SpecialAbilitySkill fire = new SpecialAbilitySkill();
		fire.Initialize(SkillWeaponType.Fire);
		bool finished = false;
		fire.onfinishedUserSpAb = () => finished = true;
		fire.OnFirstHit(null, new Vector3(0, 0, 5));
		Assert.Equal(new[] { near, troll }, fire.zombiesAffected.Select(h => h.zombie));
		Assert.True(finished && near.isDead());
		Assert.Equal(1900, troll.curTotalHP);
		Assert.Equal(100, far.curTotalHP);
		Assert.Equal(1, BulletShotRegistry.zombieKilled);
		Engine.Frames(31);
		Assert.Equal(1880, troll.curTotalHP);
		SpecialAbilitySkill ice = new SpecialAbilitySkill();
		ice.Initialize(SkillWeaponType.Ice);
		ice.OnFirstHit(troll.gameObject, troll.transform.position);
		float z = troll.transform.position.z;
		Engine.Frames(10);
		Assert.True(troll.beingFrozen);
		Assert.Equal(z, troll.transform.position.z);

		// A shock wave hits zombies, destructible objects, gifts and thrown objects on its way.
		GameObject waveGo = HpBarManager.instance.SpawnEff(Prefab("Effect/Wave", typeof(ShockWave)));
		ShockWave wave = waveGo.GetComponent<ShockWave>();
		wave.lifeTime = 0.5f;
		wave.Init(far.transform.position, 500, false);
		GameObject props = new GameObject("Props");
		DestructibleObject barrel = new GameObject("Barrel").AddComponent<DestructibleObject>();
		barrel.transform.parent = props.transform;
		barrel.heath = 2;
		barrel.strCreateEffect = "";
		barrel.strDestroyEffect = Prefab("Effect/Smoke");
		barrel.Init(SpawnKind.Environment);
		MainUIManager.instance.giftController.gift.CreateGift(ConfigManager.instance.configGiftReward.GetRadomZombieGiftReward(100), Vector3.zero);
		DestructibleObject gift = GameObject.Find("Gift(Clone)").GetComponent<DestructibleObject>();
		gift.transform.parent = props.transform;
		Zombie thrown = new GameObject("Thrown").AddComponent<Zombie>();
		thrown.obThrow = new GameObject("Rock");
		thrown.obThrow.transform.parent = thrown.transform;
		thrown.nameEffectDestroyed = "";
		Engine.Frames(5);
		thrown.Create(far, 20);
		Throw(thrown);
		int gold = Game.gameMoney + Game.payMoney;
		foreach (Collider hit in new[] { far.collider, barrel.gameObject.AddComponent<BoxCollider>(), barrel.collider, gift.gameObject.AddComponent<BoxCollider>(), thrown.obThrow.AddComponent<BoxCollider>() })
			waveGo.SendMessage("OnTriggerEnter", hit);
		Engine.Frames(5);
		Assert.True(far.isDead());
		Assert.Equal(1, wave.kills);
		Assert.False(barrel.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("Smoke(Clone)"));
		Assert.False(thrown.gameObject.activeSelf);
		Assert.Single(battle.itemDrops);
		Assert.True(Game.gameMoney + Game.payMoney > gold);
		Engine.Frames(15);
		Assert.False(waveGo.activeSelf);
	}

	[Fact]
	public void EffectsEmitMoveAndGoAway()
	{
		Play(1, true);
		ZombieBase zombie = Spawn(Record(1), 5);
		Engine.RegisterPrefab("Effect/Blood", () => { BloodEffect b = new GameObject("Blood").AddComponent<BloodEffect>(); b.splash = b.gameObject.AddComponent<ParticleSystem>(); return b.gameObject; });
		Engine.Frames(10);
		Send("FireButton", "OnPress", true);
		Send("FireButton", "OnPress", false);
		BulletTrail trail = GameObject.Find("trailPrefab(Clone)").GetComponent<BulletTrail>();
		Vector3 from = trail.transform.position;
		Engine.Frame();
		Assert.True(trail.transform.position.z > from.z);
		Engine.Frames(10);
		Assert.False(trail.gameObject.activeSelf);
		BloodEffect splash = UnityEngine.Object.FindObjectsOfType<BloodEffect>().Single();
		Assert.Equal(1, splash.splash.particleCount);

		MuzzleEffects muzzle = new GameObject("Muzzle").AddComponent<MuzzleEffects>();
		ImpactEffects impact = new GameObject("Impact").AddComponent<ImpactEffects>();
		Scenes.Fill(muzzle);
		Scenes.Fill(impact);
		muzzle.Emit();
		impact.Emit();
		Assert.Equal(5, muzzle.spawn.particleCount);
		Assert.Equal(7, impact.spawm_c.particleCount);
		Assert.True(impact.smoke.isPlaying);

		ShotPopupPool popups = MainUIManager.instance.shotPopupController.shotPopup;
		popups.popups[(int)ShotEffectType.HeadShort10].GetComponent<ShotPopupLifetime>().timeAlive = 0.2f;
		popups.CreateShotEffect(ShotEffectType.HeadShort10, Vector3.one, 20);
		UILabel amount = GameObject.Find("ShotPopups").GetComponentsInChildren<UILabel>().Single(l => l.text == "+20");
		Engine.Frames(8);
		Assert.False(amount.gameObject.activeInHierarchy);

		TimedDestroy timed = new GameObject("Timed").AddComponent<TimedDestroy>();
		timed.time = 0.1f;
		DelayedEffectSpawner delayed = new GameObject("Delayed").AddComponent<DelayedEffectSpawner>();
		delayed.Effect = new GameObject("Spark");
		delayed.DelayPlay = 0.1f;
		Engine.Frames(6);
		Assert.Null(GameObject.Find("Timed"));
		Assert.Single(delayed.transform.Cast<Transform>());
	}
}
