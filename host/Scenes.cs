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
		{ typeof(RCYEE), typeof(DailyGiftDialog) },
		{ typeof(ResultPanel), typeof(BulletShotRegistry) },
		{ typeof(ReviveView), typeof(ReviveController) },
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
		foreach (string name in new[] { "Homeless", "Worker", "Troll" })
			Engine.RegisterPrefab("Prefab/Zombie/" + name, () => Zombie(name));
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
		Fill(gc);
		Wire(gc, "trackingManager", "sceneManager", "client", "facebookEventManager", "sr_GuiFreeGoldFB", "inputManager", "questManager", "achievementManager");
		Child<UILabel>(gc.goSuperMenu, "lbPlay").text = "Play";
		gc.lbAcceptBtn.transform.parent = gc.lbLang.transform.parent = gc.btnPlus.transform.parent = gc.goSuperMenu.transform;
		gc.arrLangOB = Many(gc.goLangChoose, new[] { "Close" }.Concat(Enum.GetNames(typeof(LanguageCountry))).ToArray());
		gc.goLangChoose.SetActive(false);
		gc.goPopup.SetActive(false);
		gc.lbNotify.transform.parent = gc.tweenAlpha.transform;
		gc.tweenAlpha.gameObject.SetActive(false);
		gc.sr_GuiFreeGoldFB.gameObject.SetActive(false);
		gc.paymentObj.AddComponent<PaymentManager>();
		root.SetActive(true);
	}

	/// <summary>A battle scene: the spawn point, the zombie pool, the scene systems and the battle.</summary>
	static void Battle()
	{
		Child<PlayerSpawnPoint>(null);
		Child<ZombiePool>((GameObject)Child(null, "GAARPSAI", typeof(GameObject)), "ZombiePoolManager");
		Child<BoxCollider>(Child<JHHQAIMTZ_d6>(null).gameObject, "Wall");
		Child(Child<PUCYDRGAD_d13>(null).gameObject, "Hole", typeof(GameObject));
		Route(Child<EPISSQK>(null));
		Route(Child<RouteManager2>(null));
		if (Application.loadedLevel == (int)SceneId.Prison)
			Route(Child<RouteManager>(null));
		Child<BattleManager>(null);
		EnemySpawner spawner = Child<EnemySpawner>(null);
		spawner.spawnPoints = Array.ConvertAll(Many(spawner.gameObject, "spawn0", "spawn1", "spawn2"), g => g.transform);
		for (int i = 0; i < 3; i++)
			spawner.spawnPoints[i].position = new Vector3(0, 0, 15 + i * 2);
		Child<EnvironmentManager>(null);
	}

	/// <summary>A route of two points, from far off to the player, under owner.</summary>
	static void Route(Component owner)
	{
		GameObject route = Child<MovementRoute>(owner.gameObject).gameObject;
		Many(route, "from", "to")[0].transform.position = new Vector3(0, 0, 15);
	}

	/// <summary>Prefab/Player/Player: PlayerController, its health and its gun on the root, with its camera.</summary>
	static GameObject Player()
	{
		PlayerController player = Child<PlayerController>(null, "Player");
		player.gameObject.AddComponent<PlayerHealth>();
		player.gun = player.gameObject.AddComponent<GunController>();
		Fill(player);
		Fill(player.gun);
		BulletTrail trail = player.gun.trailPrefab.AddComponent<BulletTrail>();
		trail.speed = 50f;
		Fill(trail);
		player.mainCamera.transform.localPosition = new Vector3(0, 1.6f, 0);
		return player.gameObject;
	}

	/// <summary>
	/// Prefab/Zombie/NAME: the zombie of that ConfigZombie record, with its collider, animation,
	/// equipment, a HeadPart and FastCollider per body part, its shadow and its model per LOD.
	/// </summary>
	static GameObject Zombie(string name)
	{
		ZombieType type = (ZombieType)Singleton<ConfigManager>.instance.configZombie.records.Find(r => r.name == name).zombieType;
		NormalZombieController zombie = Child<NormalZombieController>(null, name);
		GameObject go = zombie.gameObject;
		go.AddComponent<Animation>();
		go.AddComponent<BoxCollider>();
		zombie.zombieSbApEffControl = go.AddComponent<ZombieSbApEffControl>();
		zombie.zombieEquipment = go.AddComponent<ZombieEquipment>();
		for (int bit = 0; bit <= 10; bit++)
		{
			HeadPart part = Child<HeadPart>(go, ((BodyPart)(1 << bit)).ToString());
			part.part = (BodyPart)(1 << bit);
			part.zombieRoot = go.transform;
			part.transform.localPosition = new Vector3(bit < 3 ? 0 : bit % 2 == 1 ? -0.3f : 0.3f, bit == 0 ? 1.7f : bit < 3 ? 1.2f : bit < 7 ? 1.3f : 0.5f, 0);
			part.gameObject.AddComponent<FastCollider>().height = bit == 0 ? 0.3f : 0.6f;
		}
		zombie.headPart = go.transform.Find("Head").GetComponent<HeadPart>();
		zombie.bodyPart = go.transform.Find("BodyUpper").GetComponent<HeadPart>();
		zombie.headCollider = zombie.headPart.GetComponent<FastCollider>();
		Child<Renderer>(go, "Shadow");
		foreach (string lod in Enum.GetNames(typeof(LodLevel)))
			((GameObject)Child(go, type + "_" + lod + "_" + MeshDetailLevel.Full, typeof(GameObject))).SetActive(false);
		return go;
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

	/// <summary>Prefab/Gift/Gift: a dropped gift that grows in, waits and goes.</summary>
	static GameObject Gift()
	{
		DestructibleObject gift = Child<DestructibleObject>(null, "Gift");
		Fill(gift);
		gift.DienAnim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f));
		gift.timeScale = 0.5f;
		gift.timeAutoDestroy = 5;
		gift.heath = 1;
		gift.gameObject.AddComponent<FastCollider>().radius = 0.5f;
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
		foreach (string button in new[] { "BtnOK", "BtnClose", "BtnLoadData", "BtnSaveData", "BtnSkip" })
			Child(go, button, typeof(GameObject));
		if (panel == typeof(MainUIController))
			Child<FireButtonRelay>(go, "FireButton");
		if (panel == typeof(OptionsPanel))
		{
			foreach (UIButton button in go.GetComponentsInChildren<UIButton>(true))
				Child<UILabel>(button.gameObject, "label");
			Child(go, "QualityOKBtn", typeof(GameObject));
		}
		if (panel == typeof(ShotPopupController))
		{
			GameObject[] popups = go.GetComponent<ShotPopupPool>().popups = Many(go, Enum.GetNames(typeof(ShotEffectType)));
			foreach (GameObject popup in popups)
			{
				popup.AddComponent<ShotPopupLifetime>();
				Child<UILabel>(popup, "amount");
				popup.SetActive(false);
			}
		}
		return go;
	}
}
