using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeltaNix;
using UnityEngine;

/// <summary>
/// The engine's scenes and prefabs, built in code: scene 0 (title, with the persistent root), 1 (map),
/// 2..6 (battles), and every prefab path the game loads. Tests call RegisterAll, then Boot.
/// </summary>
public static class Scenes
{
	/// <summary>The root script of each panel prefab that MainUIManager loads.</summary>
	static readonly Dictionary<Type, Type> panelScripts = new Dictionary<Type, Type>
	{
		{ typeof(MainUIController), typeof(MainUIEvent) },
		{ typeof(ShotPopupController), typeof(ShotPopupPool) },
		{ typeof(ComboController), typeof(Combo) },
		{ typeof(GiftController), typeof(GiftSpawner) },
		{ typeof(PauseGameDialog), typeof(GameMenuPanel) },
		{ typeof(OptionsPanel), typeof(SettingsPanel) },
		{ typeof(GUISpawnZombieController), typeof(QualitySettingPanel) },
		{ typeof(DailyBonusController), typeof(DailyGiftDialog) },
		{ typeof(ResultPanel), typeof(BulletShotRegistry) },
		{ typeof(ReviveView), typeof(ReviveController) },
	};

	/// <summary>
	/// The buttons of a panel prefab under the names its OnClick dispatches on ("field:Name", or
	/// ":Name" for a new child), each wired to that OnClick as NGUI's UIButtonMessage does.
	/// </summary>
	static readonly Dictionary<Type, string[]> panelButtons = new Dictionary<Type, string[]>
	{
		{ typeof(OptionsPanel), new[] { "btnzombie:ZombieOKBtn", "btnfence:FenceOKBtn", "btnwall:WallOKBtn", "btngun:GunOKBtn", "btnsoundbkg:SoundBkgOKBtn", "btnsoundeff:SoundEffOKBtn", ":OptionOKBtn", ":QualityOKBtn" } },
		{ typeof(GUISpawnZombieController), new[] { "cbHighPoly:HighPoly", "cbMidPoly:MidPoly", "cbLowPoly:LowPoly", ":BtnOK" } },
	};

	/// <summary>The buttons of a panel prefab that its own code binds by name (PanelButton.Bind).</summary>
	static readonly Dictionary<Type, string[]> panelBoundButtons = new Dictionary<Type, string[]>
	{
		{ typeof(CompareDataGui), new[] { "BtnOK", "BtnClose" } },
		{ typeof(SyncDataDialog), new[] { "BtnLoadData", "BtnSaveData", "BtnClose" } },
		{ typeof(NotEnoughMoneyDialog), new[] { "BtnClose" } },
		{ typeof(GUISkipQuest), new[] { "BtnSkip", "BtnClose" } },
	};

	public static void RegisterAll()
	{
		Engine.RegisterScene(0, () => Root(SceneId.DeathzoneCity));
		Engine.RegisterScene(1, () => new GameObject("Map"));
		for (int i = 2; i <= 6; i++)
			Engine.RegisterScene(i, Battle);
		Engine.RegisterPrefab("Prefab/Player/Player", Player);
		Engine.RegisterPrefab("Prefab/Zombie/Explorer", () => new GameObject("Explorer"));
		Engine.RegisterPrefab("Prefab/UI/Result/RewardItem", RewardItem);
		Engine.RegisterPrefab("Prefab/Gift/Gift", Gift);
		Engine.RegisterPrefab("Prefab/UI/Quest/QuestItem", QuestItem);
		Engine.RegisterPrefab("Prefab/UI/Tutorial/NpcBubble", NpcBubble);
		foreach (string name in new[] { "Homeless", "Worker", "Troll", "Shielder", "Cop", "Toad", "Crawler" })
			Engine.RegisterPrefab("Prefab/Zombie/" + name, () => Zombie(name));
		Engine.RegisterPrefab("Effect/BarrelExplosion", () => Effect("BarrelExplosion", null));
		Engine.RegisterPrefab("Effect/ShockWave", ShockWave);
		Engine.RegisterPrefab("Effect/Blood", () => Effect("Blood", typeof(BloodEffect)));
		foreach (string name in new[] { "ExplosionZombie", "IceExplosion" })
			Engine.RegisterPrefab("Effect/" + name, () => Effect(name, typeof(ParticleSystem)));
		foreach (EffectId id in new[] { EffectId.GunHitGround, EffectId.GunHitWall, EffectId.ShotGunHitWall })
			Engine.RegisterPrefab(EffectPaths.GetPathEffByID(id), () => Effect(id.ToString(), typeof(ImpactEffects)));
		SkillSpAbEffTable skills = new SkillSpAbEffTable();
		skills.LoadFromAssetPath("Config/ConfigSkillSpAbEff");
		foreach (SkillWeaponType skill in Enum.GetValues(typeof(SkillWeaponType)))
			foreach (SkillEffectStep step in new[] { SkillEffectStep.Step3, SkillEffectStep.Step4 })
			{
				string path = skills.GetSkillSpAbEff(skill, step);
				float life = step == SkillEffectStep.Step3 ? 1f : 0f;
				if (path != "")
					Engine.RegisterPrefab(path, () => Effect(path.Substring(path.LastIndexOf('/') + 1), typeof(ParticleSystem), life));
			}
		foreach (ZombieType type in new[] { ZombieType.Machinist, ZombieType.Policeman, ZombieType.Homeless })
			foreach (ZombiePartSlot slot in Enum.GetValues(typeof(ZombiePartSlot)))
				Engine.RegisterPrefab("Prefab/Zombie/Parts/" + type + "_" + slot, () => Effect(type + "_" + slot, null, 0f));
		foreach (Type t in typeof(UiPanel).Assembly.GetTypes())
			if (t.IsSubclassOf(typeof(UiPanel)))
				Engine.RegisterPrefab("Prefab/UI/" + t.Name, () => Panel(t));
	}

	/// <summary>Starts the app in a scene: the title (0), or a battle scene for a fast login.</summary>
	public static void Boot(SceneId scene = SceneId.DeathzoneCity)
	{
		Application.LoadLevel((int)scene);
		if (scene != SceneId.DeathzoneCity)
			Root(scene);
	}

	/// <summary>What a mission icon and the briefing's Start button do: the mission loads (LOADING_SENCE).</summary>
	public static void StartMission(int battleId)
	{
		MissionInfoPanel panel = MainUIManager.instance.mapGO.GetComponentsInChildren<MissionInfoPanel>(true)[0];
		panel.gameObject.SetActive(true);
		panel.SendMessage("ShowMissionInfo", battleId);
		panel.SendMessage("OnStartClick");
	}

	/// <summary>A new child of parent (or a root) carrying type; a GameObject or Transform for those types.</summary>
	public static object Child(GameObject parent, string name, Type type)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)go.AddComponent(type);
	}

	public static T Child<T>(GameObject parent, string name = null) where T : Component
	{
		return (T)Child(parent, name ?? typeof(T).Name, typeof(T));
	}

	/// <summary>
	/// As the editor's loading of a scene or prefab does: an empty public field of c gets "", an
	/// empty list, or a new serializable object (a UiPanel with the prefab "Prefab/UI/" + its type);
	/// a GameObject or engine/NGUI component field (with all, also a game component other than a
	/// scene singleton) not hidden from the inspector gets a new child (under parent, default c's
	/// object) carrying it, filled likewise, and an array of them five; other arrays are empty.
	/// </summary>
	public static void Fill(Component c, GameObject parent = null, bool all = false)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			Type e = t.IsArray ? t.GetElementType() : t;
			if (f.GetValue(c) != null || t.IsAbstract)
				continue;
			if (t == typeof(string))
				f.SetValue(c, "");
			else if ((e == typeof(GameObject) || e.IsSubclassOf(typeof(Component)) && !e.IsAbstract && (e.Assembly == typeof(GameObject).Assembly
				|| all && !(e.BaseType.IsGenericType && e.BaseType.GetGenericTypeDefinition() == typeof(SingletonMono<>)))) && !f.IsDefined(typeof(HideInInspector)))
			{
				Array parts = Array.CreateInstance(e, t.IsArray ? 5 : 1);
				for (int i = 0; i < parts.Length; i++)
				{
					parts.SetValue(Child(parent ?? c.gameObject, f.Name + (t.IsArray ? i.ToString() : ""), e), i);
					if (parts.GetValue(i) is Component)
						Fill((Component)parts.GetValue(i), null, all);
				}
				f.SetValue(c, t.IsArray ? parts : parts.GetValue(0));
			}
			else if (t.IsArray)
				f.SetValue(c, Array.CreateInstance(e, 0));
			else if (t.IsSubclassOf(typeof(UiPanel)) || t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null || t == typeof(AnimationCurve))
			{
				object value = t == typeof(AnimationCurve) ? new AnimationCurve() : Activator.CreateInstance(t);
				UiPanel panel = value as UiPanel;
				if (panel != null)
				{
					panel.PrefabPath = "Prefab/UI/";
					panel.PrefabName = t.Name;
				}
				f.SetValue(c, value);
			}
		}
	}

	static GameObject[] Many(GameObject parent, params string[] names)
	{
		return Array.ConvertAll(names, name => (GameObject)Child(parent, name, typeof(GameObject)));
	}

	/// <summary>Sets the named fields of c to new children carrying their types, each filled.</summary>
	static void Wire(Component c, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = c.GetType().GetField(name);
			Component part = (Component)Child(c.gameObject, name, f.FieldType);
			Fill(part, null, true);
			f.SetValue(c, part);
		}
	}

	/// <summary>The persistent root of scene 0: the game's managers and UI.</summary>
	static void Root(SceneId scene)
	{
		GameObject root = new GameObject("Game");
		root.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(root);
		Child<CurrentSceneTracker>(root).sceneID = scene;

		LoadingManager lm = Child<LoadingManager>(root);
		Fill(lm, null, true);
		lm.progressPanel.loadingTipController.tip.AddRange(Many(lm.progressPanel.loadingTipController.gameObject, "tip1", "tip2", "tip3"));
		Child<UILabel>(lm.touchToPlay, "lbTouch").text = "Touch to play";
		lm.progressPanel.gameObject.SetActive(false);
		lm.touchToPlay.SetActive(false);
		lm.goTip.SetActive(false);
		Fill(Child<FadeManager>(root));
		Child<FontManager>(root).labels = new[] { lm.progressPanel.curLoadText };

		MessageBox box = Child<MessageBox>(root);
		box.gameObject.AddComponent<UIPanel>();
		box.mainUI = (GameObject)Child(box.gameObject, "mainUI", typeof(GameObject));
		Fill(box, box.mainUI);

		MainUIManager ui = Child<MainUIManager>(root);
		ui.saleGunPanel = Child<SaleGunPanel>(ui.gameObject);
		Fill(ui, null, true);
		ui.damageLabel.gameObject.SetActive(false);
		ShopItemView cell = Child<ShopItemView>(ui.bigMap.controlShop.gameObject, "ShopItem");
		cell.gameObject.AddComponent<UIDragScrollView>();
		Fill(cell, null, true);
		cell.gameObject.SetActive(false);
		ui.bigMap.controlShop.itemTemplate = cell;
		TouchPopup preview = Child<TouchPopup>(root);
		Fill(preview);
		ui.uiZombie3DController.guiObject = preview.gameObject;
		MissionInfoPanel mission = Child<MissionInfoPanel>(ui.mapGO);
		Fill(mission);
		mission.lbBonus.transform.parent = mission.dailyBonusOB.transform;
		mission.lbNameZB.transform.parent = mission.picZB.transform.parent = mission.picZB2.transform.parent = mission.goWarning.transform;
		mission.bigmap = ui.bigMap;
		mission.goEquiped_lable.AddComponent<UILabel>();

		foreach (Type t in new[] { typeof(SoundManager), typeof(TutorialManager), typeof(SpawnPoolManager), typeof(CountryCodeDetector),
			typeof(ServerConfig), typeof(GlobalCoroutineHost), typeof(EffectManager), typeof(HpBarManager), typeof(MissionSelector), typeof(NpcDialogController), typeof(HttpManager) })
			Fill((Component)Child(root, t.Name, t));
		QuestPanel quests = ui.questPanel = Child<QuestPanel>(ui.gameObject);
		AchievementPanel achievements = Child<AchievementPanel>(ui.gameObject);
		AchievementItem item = Child<AchievementItem>(achievements.gameObject);
		achievements.itemTrans = item.transform;
		Child<UIPageManager>(root).pages = new[] { quests.gameObject, achievements.gameObject };
		foreach (Component panel in new Component[] { quests, achievements, item, Child<GiftCodePanel>(ui.gameObject), ui.saleGunPanel })
		{
			Fill(panel, null, true);
			panel.gameObject.SetActive(false);
		}
		ItemManager items = Child<ItemManager>(root);
		items.frames = Many(items.gameObject, "frame0", "frame1", "frame2", "frame3");

		GameController gc = Child<GameController>(root);
		gc.isShowFirstPlay = gc.isLoadData = true;
		Fill(gc);
		Wire(gc, "trackingManager", "sceneManager", "client", "facebookEventManager", "sr_GuiFreeGoldFB", "inputManager", "questManager", "achievementManager");
		UILabel play = Child<UILabel>(gc.goSuperMenu, "lbPlay");
		play.text = play.key = "Play";
		gc.lbAcceptBtn.transform.parent = gc.lbLang.transform.parent = gc.btnPlus.transform.parent = gc.goSuperMenu.transform;
		gc.arrLangOB = Many(gc.goLangChoose, new[] { "Close" }.Concat(Enum.GetNames(typeof(LanguageCountry))).ToArray());
		gc.goLangChoose.SetActive(false);
		gc.goPopup.SetActive(false);
		gc.lbNotify.transform.parent = gc.tweenAlpha.transform;
		gc.tweenAlpha.duration = 2f;
		gc.tweenAlpha.to = 0f;
		gc.tweenAlpha.eventReceiver = gc.gameObject;
		gc.tweenAlpha.callWhenFinished = "NotifyEnd";
		gc.tweenAlpha.gameObject.SetActive(false);
		gc.sr_GuiFreeGoldFB.gameObject.SetActive(false);
		gc.paymentObj.AddComponent<PaymentManager>();
		root.SetActive(true);
	}

	/// <summary>A battle scene: the spawn point, the zombie pool, the scene systems, the battle and a barrel to break.</summary>
	static void Battle()
	{
		Child<PlayerSpawnPoint>(null);
		Child<ZombiePool>((GameObject)Child(null, "GAARPSAI", typeof(GameObject)), "ZombiePoolManager");
		Child<BoxCollider>(Child<ColliderWallGroup>(null).gameObject, "Wall");
		Child(Child<HoleGroup>(null).gameObject, "Hole", typeof(GameObject));
		Route(Child<FlyRouteManager>(null));
		Route(Child<RouteManager2>(null));
		if (Application.loadedLevel == (int)SceneId.Prison)
			Route(Child<RouteManager>(null), -3f);
		Child<BattleManager>(null);
		EnemySpawner spawner = Child<EnemySpawner>(null);
		spawner.spawnPoints = Array.ConvertAll(Many(spawner.gameObject, "spawn0", "spawn1", "spawn2"), g => g.transform);
		for (int i = 0; i < 3; i++)
			spawner.spawnPoints[i].position = new Vector3(0, 0, 15 + i * 2);
		DestructibleObject barrel = Child<DestructibleObject>(Child<EnvironmentManager>(null).gameObject, "Barrel");
		barrel.transform.position = new Vector3(2, 0.5f, 6);
		barrel.heath = 2;
		barrel.strCreateEffect = "";
		barrel.strDestroyEffect = "Effect/BarrelExplosion";
		barrel.gameObject.AddComponent<FastCollider>().radius = 0.5f;
		barrel.gameObject.AddComponent<BoxCollider>();
		Many(null, "Fence", "Scene");
	}

	/// <summary>A route of two points, from far off (x to the side) to the player, under owner.</summary>
	static void Route(Component owner, float x = 0)
	{
		GameObject route = Child<MovementRoute>(owner.gameObject).gameObject;
		Many(route, "from", "to")[0].transform.position = new Vector3(x, 0, 15);
	}

	/// <summary>Prefab/Player/Player: PlayerController, its health and its gun (a trail that arcs, a shotgun's throw) on the root, with its camera.</summary>
	static GameObject Player()
	{
		PlayerController player = Child<PlayerController>(null, "Player");
		player.gameObject.AddComponent<PlayerHealth>();
		player.gun = Child<GunController>(player.gameObject, "Gun");
		Fill(player);
		Fill(player.gun, null, true);
		BulletTrail trail = player.gun.trailPrefab.AddComponent<BulletTrail>();
		trail.speed = 50f;
		trail.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		Fill(trail);
		player.gun.gunConfig.ragdollDistance = 5f;
		player.gun.gunConfig.ragdollForce = 5000f;
		player.mainCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
		return player.gameObject;
	}

	/// <summary>
	/// Prefab/Zombie/NAME: the zombie of that ConfigZombie record (a crawler walks its route), with
	/// its collider, animation, equipment (the record's shield and hat), a HeadPart and FastCollider
	/// per body part, its shadow, its model per LOD, and a toad's thrown object.
	/// </summary>
	static GameObject Zombie(string name)
	{
		ZombieRecord record = Singleton<ConfigManager>.instance.configZombie.records.Find(r => r.name == name);
		ZombieType type = (ZombieType)record.zombieType;
		ZombieBase zombie = (ZombieBase)Child(null, name, type == ZombieType.CrawlCeiling ? typeof(RouteZombieController) : typeof(NormalZombieController));
		GameObject go = zombie.gameObject;
		go.AddComponent<Animation>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 0.9f, 0);
		box.size = new Vector3(1, 1.8f, 1);
		zombie.zombieSbApEffControl = go.AddComponent<ZombieSbApEffControl>();
		zombie.zombieEquipment = go.AddComponent<ZombieEquipment>();
		for (int bit = 0; bit <= 10; bit++)
		{
			HeadPart part = Child<HeadPart>(go, ((BodyPart)(1 << bit)).ToString());
			part.part = (BodyPart)(1 << bit);
			part.zombieRoot = go.transform;
			part.transform.localPosition = new Vector3(bit < 3 ? 0 : (bit < 7 ? 0.4f : 0.15f) * (bit == 3 || bit == 4 || bit == 7 || bit == 8 ? -1 : 1),
				new[] { 1.7f, 1.3f, 0.95f, 1.35f, 1.05f, 1.35f, 1.05f, 0.65f, 0.25f, 0.65f, 0.25f }[bit], 0);
			part.gameObject.AddComponent<FastCollider>().height = bit == 0 ? 0.3f : 0.6f;
		}
		zombie.headPart = go.transform.Find("Head").GetComponent<HeadPart>();
		zombie.bodyPart = go.transform.Find("BodyUpper").GetComponent<HeadPart>();
		zombie.headCollider = zombie.headPart.GetComponent<FastCollider>();
		Child<Renderer>(go, "Shadow");
		foreach (string lod in Enum.GetNames(typeof(LodLevel)))
			((GameObject)Child(go, type + "_" + lod + "_" + MeshDetailLevel.Full, typeof(GameObject))).SetActive(false);
		if (record.shieldId != 0)
		{
			ShieldRagdoll shield = Piece<ShieldRagdoll>(go, BodyPart.Shield, 30, new Vector3(0, 1.2f, -0.4f));
			FastCollider body = shield.gameObject.AddComponent<FastCollider>();
			body.radius = 0.5f;
			body.height = 1.2f;
			Animation anim = shield.gameObject.AddComponent<Animation>();
			foreach (string clip in Enum.GetNames(typeof(ShieldAnimation)))
				anim.AddClip(new AnimationClip(), clip);
			zombie.zombieEquipment.ShieldObject = shield.gameObject;
		}
		if (record.hatId != 0)
		{
			EquipmentItem hat = Piece<EquipmentItem>(go, BodyPart.Hat, 20, new Vector3(0, 1.9f, 0));
			hat.gameObject.AddComponent<HatCollider>().rigidCollider = hat.gameObject.AddComponent<BoxCollider>();
			zombie.zombieEquipment.HatObject = hat.gameObject;
		}
		if (type == ZombieType.Toad)
			((NormalZombieController)zombie).thrownObject = Thrown(go);
		return go;
	}

	/// <summary>A hat or shield of a zombie, hidden until worn: its HP and the part a bullet hits there.</summary>
	static T Piece<T>(GameObject zombie, BodyPart part, int hp, Vector3 at) where T : EquipmentItem
	{
		T piece = Child<T>(zombie, part.ToString());
		piece.totalHp = hp;
		piece.transform.localPosition = at;
		piece.gameObject.layer = LayerMask.NameToLayer("Equipment");
		HeadPart hit = piece.gameObject.AddComponent<HeadPart>();
		hit.part = part;
		hit.zombieRoot = zombie.transform;
		piece.gameObject.SetActive(false);
		return piece;
	}

	/// <summary>What a thrower throws, hidden in its hand until thrown: a rock that the gun and shock waves hit.</summary>
	static Zombie Thrown(GameObject zombie)
	{
		Zombie thrown = Child<Zombie>(zombie, "Thrown");
		thrown.obThrow = (GameObject)Child(thrown.gameObject, "Rock", typeof(GameObject));
		thrown.obThrow.AddComponent<BoxCollider>();
		FastCollider body = thrown.obThrow.AddComponent<FastCollider>();
		body.radius = 0.5f;
		body.height = 1f;
		thrown.posEffect = thrown.obThrow.transform;
		thrown.nameEffectDestroyed = "";
		thrown.speed = 8f;
		thrown.amountY = 0.5f;
		thrown.health = 10;
		thrown.damage = 10;
		thrown.gameObject.SetActive(false);
		return thrown;
	}

	/// <summary>An effect (or a dropped part): its script, filled; a one-shot one (life above 0) destroyed after life seconds.</summary>
	static GameObject Effect(string name, Type script, float life = 1f)
	{
		GameObject go = new GameObject(name);
		if (script != null)
			Fill((Component)go.AddComponent(script));
		if (life > 0)
			go.AddComponent<TimedDestroy>().time = life;
		return go;
	}

	/// <summary>Effect/ShockWave: a skill's wave along the ground, 2 m across and high, that passes its target and goes after half a second.</summary>
	static GameObject ShockWave()
	{
		ShockWave wave = Child<ShockWave>(null);
		wave.lifeTime = 0.5f;
		wave.speed = 3f;
		BoxCollider box = wave.gameObject.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(2, 2, 2);
		box.isTrigger = true;
		return wave.gameObject;
	}

	/// <summary>Prefab/UI/Result/RewardItem: a reward line of the result screen.</summary>
	static GameObject RewardItem()
	{
		GameObject go = new GameObject("RewardItem");
		go.AddComponent<TweenScale>();
		Child<UILabel>(go, "label");
		return go;
	}

	/// <summary>Prefab/UI/Quest/QuestItem: a quest line with its tween.</summary>
	static GameObject QuestItem()
	{
		QuestItem item = Child<QuestItem>(null);
		Fill(item);
		Child<TweenScale>(item.gameObject, "tween");
		return item.gameObject;
	}

	/// <summary>Prefab/UI/Tutorial/NpcBubble: an NPC's speech bubble, its text and its tutorial button.</summary>
	static GameObject NpcBubble()
	{
		TutorialNpcButton bubble = Child<TutorialNpcButton>(null, "NpcBubble");
		Child<UILabel>(bubble.gameObject, "text");
		return bubble.gameObject;
	}

	/// <summary>Prefab/Gift/Gift: a dropped gift that grows in, waits and goes; shots and shock waves hit it.</summary>
	static GameObject Gift()
	{
		DestructibleObject gift = Child<DestructibleObject>(null, "Gift");
		Fill(gift);
		gift.DienAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f));
		gift.timeScale = 0.5f;
		gift.timeAutoDestroy = 5;
		gift.heath = 1;
		gift.gameObject.AddComponent<FastCollider>().radius = 0.5f;
		gift.gameObject.AddComponent<BoxCollider>();
		return gift.gameObject;
	}

	/// <summary>A panel prefab: its root script, filled, and a label.</summary>
	static GameObject Panel(Type panel)
	{
		GameObject go = new GameObject(panel.Name);
		Type script;
		if (panelScripts.TryGetValue(panel, out script))
			Fill((Component)go.AddComponent(script), null, true);
		Child<UILabel>(go, "label");
		string[] buttons;
		if (panelBoundButtons.TryGetValue(panel, out buttons))
			Many(go, buttons);
		if (panel == typeof(MainUIController))
			Child<FireButtonRelay>(go, "FireButton");
		if (panel == typeof(ResultPanel))
			go.GetComponent<BulletShotRegistry>().goBtnQuit.SetActive(false);
		if (panel == typeof(OptionsPanel))
			foreach (UIButton button in go.GetComponentsInChildren<UIButton>(true))
				Child<UILabel>(button.gameObject, "label");
		if (panelButtons.TryGetValue(panel, out buttons))
			foreach (string[] b in buttons.Select(b => b.Split(':')))
			{
				GameObject button = b[0] == "" ? (GameObject)Child(go, b[1], typeof(GameObject)) : go.transform.Find(b[0]).gameObject;
				button.name = b[1];
				UIButtonMessage message = button.AddComponent<UIButtonMessage>();
				message.target = go;
				message.functionName = "OnClick";
			}
		if (panel == typeof(ShotPopupController))
		{
			GameObject[] popups = go.GetComponent<ShotPopupPool>().popups = Many(go, Enum.GetNames(typeof(ShotEffectType)));
			foreach (GameObject popup in popups)
			{
				popup.AddComponent<ShotPopupLifetime>().timeAlive = 1f;
				Child<UILabel>(popup, "amount");
				popup.SetActive(false);
			}
		}
		return go;
	}
}
