/*
 * Holds several independent game pieces: a skill table indexed by a "tree_branch_leaf" key and
 * level, a screen crosshair that follows a hit target, a spawn particle burst, a tab-delimited gun
 * record, a panel that instantiates its prefab, a tutorial step table, a splash recolouring helper
 * and a timed paid revive offer. The revive offer runs as a loop. Show freezes the active zombies
 * and starts a countdown. Update shrinks a bar each frame. Either OkClick (pay and revive) or
 * CancleClick (timeout or decline) closes the offer through Hide.
 */
using FendaRel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class SkillSpAbConfigTable : GConfigDataTable<SkillStats>
{
	private Dictionary<string, Dictionary<int, SkillStats>> dicData;

	public SkillSpAbConfigTable() : base("ConfigSkillSpAb")
	{
		dicData = new Dictionary<string, Dictionary<int, SkillStats>>();
	}

	/// <summary>
	/// Groups records by key and then by level, for example tree 2, branch 0, leaf 3 gives "2_0_3".
	/// A later record with the same key and level overwrites the earlier one.
	/// </summary>
	private void FillData()
	{
		foreach (SkillStats record in records)
		{
			string key = record.tree + "_" + record.branch + "_" + record.leaf;
			if (!dicData.ContainsKey(key))
			{
				dicData[key] = new Dictionary<int, SkillStats>();
			}
			dicData[key][record.level] = record;
		}
	}

	/// <summary>
	/// The index is built lazily: a key that is not cached triggers a fill, and then the key is
	/// checked again. Null comes back when either the key or the level is absent.
	/// </summary>
	public SkillStats GetFireSpAb(string key, int level)
	{
		if (!dicData.ContainsKey(key))
		{
			FillData();
		}
		if (dicData.ContainsKey(key) && dicData[key].ContainsKey(level))
		{
			return dicData[key][level];
		}
		return null;
	}

	public SkillStats GetFireSpAb(int tree, int branch, int leaf, int level)
	{
		string key = tree + "_" + branch + "_" + leaf;
		return GetFireSpAb(key, level);
	}

	/// <summary>
	/// Each default record adds "tree_branch_leaf:level;", so one record 1_2_3 at level 4 gives
	/// "1_2_3:4;". Records are taken in their stored order, and the result is empty if none are
	/// default.
	/// </summary>
	public string GetSpAbDefaultData()
	{
		string data = string.Empty;
		foreach (SkillStats record in records)
		{
			if (record.isDefault == 1)
			{
				data = data + record.tree + "_" + record.branch + "_" + record.leaf + ":" + record.level + ";";
			}
		}
		return data;
	}

	public List<SkillStats> GetSpAbDefaultGraph()
	{
		List<SkillStats> result = new List<SkillStats>();
		foreach (SkillStats record in records)
		{
			if (record.level == 1)
			{
				result.Add(record);
			}
		}
		return result;
	}

	protected override void OnDataLoaded()
	{
		RebuildIndexField<byte>("skillId");
	}
}

public class CrosshairTarget : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject crosshair;

	private HitTarget myTarget = null;

	private Holoville.HOTween.Tweener scaleTweener;

	private int zOrder = 0;

	private UnityEngine.Vector3 temp = UnityEngine.Vector3.zero;

	public CrosshairTarget()
	{
	}

	/// <summary>
	/// Runs every frame from Update and releases the marker once the zombie owning the target's
	/// head part is dead. Targets without a HeadPart are never auto-released.
	/// </summary>
	private void AutoDisable()
	{
		if (myTarget != null)
		{
			MeltaNix.HeadPart headPart = myTarget.transform.GetComponent<MeltaNix.HeadPart>();
			if (headPart != null)
			{
				MeltaNix.ZombieBase zombie = headPart.zombieRoot.gameObject.GetComponent<MeltaNix.ZombieBase>();
				if (zombie != null && zombie.isDead())
				{
					DisableTarget(myTarget);
				}
			}
		}
	}

	/// <summary>
	/// Acts only when the given target is the current one, so a stale call for another target is
	/// ignored.
	/// </summary>
	public void DisableTarget(HitTarget target)
	{
		if (myTarget != null && myTarget == target)
		{
			if (scaleTweener != null)
			{
				scaleTweener.Kill();
			}
			myTarget = null;
			crosshair.gameObject.SetActiveRecursively(false);
		}
	}

	public bool isFree()
	{
		return myTarget == null;
	}

	/// <summary>
	/// Takes a target only while free. The marker is placed first and then grows from 0.1 to full
	/// scale over 0.25 s with EaseInQuad, after any running tween is killed.
	/// </summary>
	public void SetTarget(HitTarget target, int zOrder)
	{
		if (myTarget == null)
		{
			myTarget = target;
			this.zOrder = zOrder;
			UpdateTargetPosition();
			if (scaleTweener != null)
			{
				scaleTweener.Kill();
			}
			temp = new UnityEngine.Vector3(0.1f, 0.1f, 0.1f);
			crosshair.transform.localScale = temp;
			crosshair.gameObject.SetActiveRecursively(true);
			scaleTweener = Holoville.HOTween.HOTween.To(crosshair.transform, 0.25f, new Holoville.HOTween.TweenParms().Prop("localScale", UnityEngine.Vector3.one).Ease(Holoville.HOTween.EaseType.EaseInQuad));
		}
	}

	private void Start()
	{
		crosshair.SetActiveRecursively(false);
		myTarget = null;
	}

	private void Update()
	{
		AutoDisable();
	}

	/// <summary>
	/// Projects the first collider node's centre to screen space with the player camera, then back
	/// into world space through the UI camera. z is zOrder × 0.00001, so zOrder 3 gives 0.00003 and
	/// keeps stacked markers apart.
	/// </summary>
	public void UpdateTargetPosition()
	{
		if (myTarget != null)
		{
			UnityEngine.Vector3 position = MeltaNix.GameController.instance.player.mainCamera.WorldToScreenPoint(myTarget.colliderNodes[0].GetWorldCenter());
			position = MeltaNix.MainUIManager.instance._UIcamera.camera.ScreenToWorldPoint(position);
			position.z = zOrder * 1E-05f;
			transform.position = position;
		}
	}

	/// <summary>
	/// Hides the marker but keeps myTarget, so isFree stays false until DisableTarget runs.
	/// </summary>
	public void Hide()
	{
		if (scaleTweener != null)
		{
			scaleTweener.Kill();
		}
		crosshair.gameObject.SetActiveRecursively(false);
	}
}

public class SpawnEffect : EffectBase
{
	public UnityEngine.ParticleSystem sflash;

	public UnityEngine.ParticleSystem smoke;

	public UnityEngine.ParticleSystem spawn;

	public UnityEngine.ParticleSystem spawn_b;

	public SpawnEffect()
	{
	}

	/// <summary>
	/// One flash, two smoke particles and five from each spawn system per call.
	/// </summary>
	public override void Emit()
	{
		sflash.Emit(1);
		smoke.Emit(2);
		spawn.Emit(5);
		spawn_b.Emit(5);
	}
}

/// <summary>
/// FileHelpers reads each tab-separated line after the header into these fields in declaration
/// order, so the column order must match.
/// </summary>
[FileHelpers.IgnoreFirst(1), FileHelpers.DelimitedRecord("\t")]
public class GunConfig
{
	public int idItem;

	public ushort idName;

	public byte levelUnlock;

	public string picName;

	public ushort maxDMG;

	public ushort maxACC;

	public ushort maxCLIP;

	public int price;

	public byte priceType;

	public ushort priceSale;

	public byte isDefault;

	public ushort idDes;

	public ushort priceUnlock;

	public byte priceTypeUnlock;

	public byte gunType;

	public GunConfig()
	{
	}
}

public class PrefabGuiPanel : UiPanel
{
	private PanelController guiEvent;

	public PrefabGuiPanel()
	{
	}

	public override void Hide(params object[] args)
	{
		base.Hide(args);
	}

	/// <summary>
	/// The prefab is loaded from PrefabPath + PrefabName and instantiated, and its PanelController
	/// is initialised before base.Init runs.
	/// </summary>
	public override UnityEngine.GameObject Init()
	{
		guiObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(base.PrefabPath + base.PrefabName)) as UnityEngine.GameObject;
		guiEvent = guiObject.GetComponent<PanelController>();
		guiEvent.Init();
		return base.Init();
	}

	/// <summary>
	/// When args is non-null, args[0] must be a boxed int panel index. Calling with no arguments
	/// still passes an empty array, and args[0] would then be out of range.
	/// </summary>
	public override void Show(params object[] args)
	{
		if (null != args)
		{
			int panelIndex = (int)args[0];
			guiEvent.Show(panelIndex);
		}
		base.Show(args);
	}
}

public class TutorialConfigTable : GConfigDataTable<TutorialConfig>
{
	private int stepEndPhase1 = 0;

	public TutorialConfigTable() : base("ConfigTutorial")
	{
	}

	public List<TutorialConfig> GetAllConfig()
	{
		return records;
	}

	public TutorialConfig GetConfigByIdControl(byte idControl)
	{
		return FindRecordByIndex<byte>("idControl", idControl);
	}

	public TutorialConfig GetConfigByStep(byte step)
	{
		return FindRecordByIndex<byte>("step", step);
	}

	/// <summary>
	/// One past the last step, so 12 records give 13.
	/// </summary>
	internal int GetEndTuto()
	{
		return records.Count + 1;
	}

	/// <summary>
	/// Caches the step of the first record whose des contains "EndPhaseONE", with 0 meaning not
	/// cached. The fallback end value is not cached and is recomputed on each call.
	/// </summary>
	internal int GetEndTutoPhaseONE()
	{
		if (stepEndPhase1 != 0)
		{
			return stepEndPhase1;
		}
		foreach (TutorialConfig config in records)
		{
			if (config.des.Contains("EndPhaseONE"))
			{
				stepEndPhase1 = config.step;
				return stepEndPhase1;
			}
		}
		return GetEndTuto();
	}

	protected override void OnDataLoaded()
	{
		RebuildIndexField<byte>("idControl");
		RebuildIndexField<byte>("step");
	}
}

public class SplashColorizer : UnityEngine.MonoBehaviour
{
	public List<SplashColorizer.particleColor> ParticlesColor = new List<SplashColorizer.particleColor>();

	public SplashColorizer()
	{
	}

	/// <summary>
	/// Each entry takes the colour at colorIndex only if its Color1 array is long enough; other
	/// entries keep their current start colour.
	/// </summary>
	public void SetColor(int colorIndex)
	{
		for (int i = 0; i < ParticlesColor.Count; i++)
		{
			if (colorIndex < ParticlesColor[i].Color1.Length)
			{
				ParticlesColor[i].SplashParticle.startColor = ParticlesColor[i].Color1[colorIndex];
			}
		}
	}

	[Serializable]
	public class particleColor
	{
		public UnityEngine.ParticleSystem SplashParticle;

		public UnityEngine.Color[] Color1;

		public particleColor()
		{
		}
	}
}

public class ReviveController : UnityEngine.MonoBehaviour
{
	public int price = 10;

	public static bool isNeedPauseZB = false;

	public float timeAlive = 10f;

	public float currTime = 10f;

	public UILabel priceSP;

	public UISprite timeBack;

	public static bool isUsingRevive = false;

	public float maxWid = 642f;

	private int deadCount;

	private int curShow;

	private bool isCheckAutoDie;

	public ReviveController()
	{
	}

	private void CalculateRevive()
	{
		priceSP.text = EffectPaths.GetStringFormatNum(price).ToString();
	}

	/// <summary>
	/// The decline path, also reached when the countdown expires. It ends the mission as lost and
	/// bumps deadCount, which blocks later offers.
	/// </summary>
	private void CancleClick()
	{
		isCheckAutoDie = false;
		MeltaNix.GameController.instance.player.CameraLose();
		Hide();
		deadCount++;
		MeltaNix.MainUIManager.instance.Show<ResultPanel>(MeltaNix.MainUIManager.instance.uiResultControl);
		MeltaNix.GameController.instance.trackingManager.EndMission(AnalyticsTracker.BattleResult.LOST);
	}

	/// <summary>
	/// Clears the isGameAskRevive flag that Show sets.
	/// </summary>
	internal void Hide()
	{
		gameObject.SetActiveRecursively(false);
		MeltaNix.GameController.instance.isGameAskRevive = false;
	}

	/// <summary>
	/// With too little payMoney, only a notice is shown; the offer stays open and the countdown
	/// keeps running. isUsingRevive is true only for the duration of player.Revive.
	/// </summary>
	private void OkClick()
	{
		if (MeltaNix.GameController.instance.payMoney >= price)
		{
			MeltaNix.GameController.instance.AddPayMoney(-price);
		}
		else
		{
			MeltaNix.MainUIManager.instance.ShowNotice();
			return;
		}
		isCheckAutoDie = false;
		isNeedPauseZB = false;
		isUsingRevive = true;
		Hide();
		ResumeAllZombie();
		MeltaNix.GameController.instance.player.Revive();
		isUsingRevive = false;
		MeltaNix.GameController.instance.trackingManager.RevivePurchased();
	}

	/// <summary>
	/// A slow-motion factor of 0 freezes every active spawned zombie while the offer is open.
	/// </summary>
	private void PauseAllZombie()
	{
		foreach (MeltaNix.ZombieBase zombie in MeltaNix.GameController.instance.zombilePool.zombiesSpawned)
		{
			if (zombie.gameObject.activeInHierarchy)
			{
				zombie.SetSlowMotion(0f);
			}
		}
	}

	private void ResumeAllZombie()
	{
		foreach (MeltaNix.ZombieBase zombie in MeltaNix.GameController.instance.zombilePool.zombiesSpawned)
		{
			if (zombie.gameObject.activeInHierarchy)
			{
				zombie.ResumeSlowMotion();
			}
		}
	}

	internal void Show()
	{
		// curShow is set only in Start and deadCount grows on each decline, so after the first
		// decline the offer is not shown again.
		if (curShow == deadCount)
		{
			currTime = timeAlive;
			isCheckAutoDie = true;
			CalculateRevive();
			isNeedPauseZB = true;
			PauseAllZombie();
			gameObject.SetActiveRecursively(true);
			MeltaNix.BattleManager.instance.CountPlayerBehit = 0;
			MeltaNix.GameController.instance.isGameAskRevive = true;
		}
	}

	private void Start()
	{
		priceSP.text = "10";
		curShow = deadCount;
	}

	/// <summary>
	/// The bar width tracks the remaining fraction; timeAlive 10, currTime 2.5 and maxWid 642 give
	/// (int)160.5 = 160. At zero or below the offer declines itself.
	/// </summary>
	private void Update()
	{
		if (isCheckAutoDie)
		{
			currTime -= UnityEngine.Time.deltaTime;
			timeBack.SetDimensions((int)(currTime / timeAlive * maxWid), timeBack.height);
			if (currTime <= 0f)
			{
				CancleClick();
			}
		}
	}
}
