/*
 * Runs the end-of-battle result screen. ShowMe stops combat effects and shows the win or lose
 * panel, then after five seconds calls ShowMainResult unless idShow changed in the meantime.
 * ShowMainResult works out the money rewards from the battle config, records quest and achievement
 * progress, and adds both money rewards to BattleManager's total. It then staggers coroutines that
 * count up the kill and headshot labels and reveal the drop and reward items. The static counters
 * are read here, and dicBulShtCo is passed to IncreaseOverheat and then cleared. OnCloseClick,
 * guarded by isClosing, saves the game and switches to map loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MeltaNix;
using Holoville.HOTween;

public class BulletShotRegistry : MonoBehaviour
{
	public static int zombieKilled = 0;
	public static int headShots = 0;
	public static int headShotContinuously = 0;
	/// <summary>
	/// Passed whole to GameController.IncreaseOverheat at the end of ShowMainResult and then
	/// emptied, so its entries cover a single battle.
	/// </summary>
	public static Dictionary<int, int> dicBulShtCo = new Dictionary<int, int>();

	public UILabel lbtitle;

	public UILabel lbLevel;

	public UILabel lbXp;

	public UILabel lbZBKill;

	public UILabel lbHS;

	public List<GameObject> listLuckyItem;

	public List<GameObject> listBonusItem;

	public List<Sprite> sprites;

	public GameObject goMain;

	public GameObject goWin;

	public UISprite backWin;

	public GameObject goLos;

	public UISprite backLos;

	public GameObject luckyGO;

	public GameObject goBtnQuit;

	public UILabel lbBtnQuit;

	System.Random ran = new System.Random();

	/// <summary>
	/// Resets the headshot label's scale tween at once so it sits at its start pose, then plays it
	/// after the delay. With no TweenScale on the label the coroutine ends and does nothing.
	/// </summary>
	private IEnumerator ChayHitShot(float time)
	{
		TweenScale scaleTween = lbHS.GetComponent<TweenScale>();

		if (scaleTween == null)
		{
			yield break;
		}
		scaleTween.ResetToBeginning();
		yield return new WaitForSeconds(time);
		scaleTween.Play(true);
	}

	/// <summary>
	/// Same reset-then-play as ChayHitShot, for the kill-count label.
	/// </summary>
	private IEnumerator ChaylbZBKill(float time)
	{
		TweenScale scaleTween = lbZBKill.GetComponent<TweenScale>();

		if (scaleTween == null)
		{
			yield break;
		}
		scaleTween.ResetToBeginning();
		yield return new WaitForSeconds(time);
		scaleTween.Play(true);
	}

	[HideInInspector]
	public int anpha;

	[HideInInspector]
	public float anpha2;

	public OverHeatView overHControl1;

	public OverHeatView overHControl2;

	/// <summary>
	/// After the delay every drop object is activated. Each drop then waits a tenth of the delay,
	/// replays its scale tween and is placed at a random offset within ±30 by ±15. For example, a
	/// delay of 1.5 gives 0.15 s between items. Only ExpPlus drops get their label set, in yellow;
	/// other types keep their label text as it is.
	/// </summary>
	public IEnumerator CreateItemDrop(float time)
	{
		yield return new WaitForSeconds(time);

		foreach (GameObject go in SingletonMono<BattleManager>.instance.itemDropGOs)
		{
			go.active = true;
		}

		foreach (RewardData itemDrop in SingletonMono<BattleManager>.instance.itemDrops)
		{
			switch (itemDrop.typeGift)
			{
			case GiftType.ExpPlus:
				UILabel lbTmp = itemDrop.goAct.GetComponentInChildren<UILabel>();
				lbTmp.color = Color.yellow;
				lbTmp.text = itemDrop.number.ToString();
				
				break;
			case GiftType.ExpUsed:
				break;
			case GiftType.GameMoney:
				break;
			case GiftType.PayMoney:
				break;
			case GiftType.ObtainGun:
				break;
			}
			yield return new WaitForSeconds(time / 10f);
			TweenScale ts = itemDrop.goAct.GetComponent<TweenScale>();
			ts.ResetToBeginning();
			ts.Play(true);
			itemDrop.goAct.transform.localPosition = new Vector3(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-15f, 15f), 0f);
		}
		yield break;
	}

	/// <summary>
	/// Follows the same timing as CreateItemDrop, but money labels show formatted amounts. Each
	/// reward sits at x 0, y = Screen.height/2 − 179, so a 1080-pixel-high screen gives y 361.
	/// </summary>
	public IEnumerator CreateTotalReward(float time)
	{
		yield return new WaitForSeconds(time);
		
		foreach (GameObject go in SingletonMono<BattleManager>.instance.goTotalRewards)
		{
			go.active = true;
		}
		yield return new WaitForSeconds(time / 10f);
		foreach (RewardData reward in SingletonMono<BattleManager>.instance.totalReward)
		{
			Debug.LogError(reward.typeGift+" "+reward.value+" "+reward.number);
			switch (reward.typeGift)
			{
			case GiftType.ExpPlus:
				Debug.LogError(reward.number);
				break;
			case GiftType.ExpUsed:
				// The shown amounts are also stored on BattleManager; game money is paid through
				// GamePay and pay money straight away.
				SingletonMono<BattleManager>.instance.xpUsed = reward.number;
				UILabel lbTmpXP = reward.goAct.GetComponentInChildren<UILabel>();
				lbTmpXP.color = Color.red;
				lbTmpXP.text = EffectPaths.GetStringFormatNum(reward.number);
				break;
			case GiftType.GameMoney:
				SingletonMono<BattleManager>.instance.gm = reward.number;
				if (GamePay.instance != null) {
					GamePay.instance.Add(reward.number);
				}
				UILabel lbTmpGM = reward.goAct.GetComponentInChildren<UILabel>();
				lbTmpGM.color = Color.yellow;
				lbTmpGM.text = EffectPaths.GetStringFormatNum(reward.number);
				break;
			case GiftType.PayMoney:
				SingletonMono<BattleManager>.instance.pm = reward.number;
				SingletonMono<GameController>.instance.AddPayMoney(reward.number);
				UILabel lbTmpPM = reward.goAct.GetComponentInChildren<UILabel>();
				lbTmpPM.color = Color.yellow;
				lbTmpPM.text = EffectPaths.GetStringFormatNum(reward.number);
				break;
			case GiftType.ObtainGun:
				break;
			}
			yield return new WaitForSeconds(time / 10f);
			TweenScale ts = reward.goAct.GetComponent<TweenScale>();
			ts.ResetToBeginning();
			ts.Play(true);
			reward.goAct.transform.localPosition = new Vector3(0f, -179 + (float)Screen.height / 2);
		}
		yield break;
	}

	internal void Init()
	{
	}

	/// <summary>
	/// Reset to false by ShowMe, so each result screen accepts one close.
	/// </summary>
	bool isClosing;
	/// <summary>
	/// Incremented by every ShowMainResult. OnCompleteAuto compares a snapshot of it to detect that
	/// the main result was already shown.
	/// </summary>
	int idShow;

	/// <summary>
	/// Completing tweenNum first puts the final number on the counting label before the scene
	/// changes.
	/// </summary>
	private void OnCloseClick()
	{
		if (isClosing)
		{
			return;
		}
		isClosing = true;
		if (tweenNum != null)
		{
			tweenNum.Complete();
		}

		// The check against int.MaxValue keeps the play counter from wrapping to a negative value.
		if (SingletonMono<GameController>.instance.userData.playBatleTime < int.MaxValue) {
			SingletonMono<GameController>.instance.userData.playBatleTime += 1;
		}

		SingletonMono<GameController>.instance.SaveGame();

		// Submit score on win only
		if (SingletonMono<GameController>.instance.gPGSManager.isSignedIn() && SingletonMono<GameController>.instance.IsWin && !SingletonMono<GameController>.instance.isUseCheat) {
			// The score sent is the player's current mission index. The result callback ignores
			// the return code.
			SingletonMono<GameController>.instance.gPGSManager.ReportScoreLeaderboard("YOUR_LEADERBOARD_ID", SingletonMono<GameController>.instance.userData.curIndexMission, delegate(GpgsRetCode ret) {
			});
		}

		SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
		lbBtnQuit.text = "Loading...";
		ReviveController.isNeedPauseZB = false;
        SingletonMono<MainUIManager>.instance.autoShowQ = true;
	}

	bool isEndBattle;

	/// <summary>
	/// isEndBattle is only ever set to true here, so a component instance shows its result screen
	/// once; later calls return at once.
	/// </summary>
	public void ShowMe()
	{
		
		if (isEndBattle)
		{
			return;
		}

		isEndBattle = true;
		SingletonMono<GameController>.instance.isGameEnded = true;
		SingletonMono<MainUIManager>.instance.comboController.combo.EndCombo();
		SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.DisableEffect();
		SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.StopGunAnimation();
		SingletonMono<SoundManager>.instance.StopSoundBack();

		// All three panels are hidden first so that only the chosen win or lose panel appears.
		// goMain stays hidden until ShowMainResult.
		goMain.SetActiveRecursively(false);
		goWin.SetActiveRecursively(false);
		goLos.SetActiveRecursively(false);
		isClosing = false;
		CytarenSdk.Instance.ShowInterstitial();
		if (SingletonMono<GameController>.instance.IsWin)
		{
			SingletonMono<MainUIManager>.instance.Hide<RadarController>(SingletonMono<MainUIManager>.instance.radaController);
			SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.HideAllCrosshairs();
			SingletonMono<SoundManager>.instance.PlayAudio2D(EffectPaths.GetPathEffByID(EffectId.P_Winner));
			goWin.SetActiveRecursively(true);
			PlayerPrefs.SetInt("QuestOpen",1);
			PlayerPrefs.SetInt("Close",0);
			TweenAlpha alphaTween = goWin.GetComponentInChildren<TweenAlpha>();
			if (alphaTween != null)
			{
				alphaTween.active = true;
				alphaTween.ResetToBeginning();
				alphaTween.Play(true);
			}
		}
		else
		{
			SingletonMono<MainUIManager>.instance.Hide<RadarController>(SingletonMono<MainUIManager>.instance.radaController);
			SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.HideAllCrosshairs();
			SingletonMono<SoundManager>.instance.PlayAudio2D(EffectPaths.GetPathEffByID(EffectId.P_Defeat));
			goLos.SetActiveRecursively(true);
		}


		// Whether ShowMainResult runs is decided by the this.idShow snapshot inside
		// OnCompleteAuto, not by the argument.
		StartCoroutine(OnCompleteAuto(5f,idShow));

		#region FIX ANIM Fail
		
		SingletonMono<GameController>.instance.player.gun.isEndBattle = true;
		
		#endregion
	}

	private void OnComplete()
	{
	}

	/// <summary>
	/// The id is captured before waiting. If ShowMainResult ran during the wait, it incremented
	/// idShow, the ids differ and the automatic call is skipped, so the main result is not shown
	/// twice.
	/// </summary>
	private IEnumerator OnCompleteAuto(float timeAlive,int idShow)
	{
		int curID = this.idShow;
		yield return new WaitForSeconds(timeAlive);
		if (curID == this.idShow)
		{
			ShowMainResult();
		}
	}

	/// <summary>
	/// Waits, plays the tick sound, then completes and kills any count already running, because
	/// tempNum and tweenNum are shared. It then tweens tempNum from 0 to numDes over 0.5 s, and
	/// UpdateNumZBK_HS writes each value into lbUI. The kill count starts at 0.5 s and the headshot
	/// count at 1 s, so the second call forces the first to its end if it is still running.
	/// </summary>
	private IEnumerator RunLikeGameZBK_HS(float p, int numDes, UILabel lbUI)
	{
		yield return new WaitForSeconds(p);
		SingletonMono<SoundManager>.instance.PlayAudio2D(EffectPaths.GetPathEffByID(EffectId.TitTitTit));
		if (tweenNum != null)
		{
			tweenNum.Complete();
			tweenNum.Kill();
		}
		
		tempNum = 0;
		tweenNum = HOTween.To(this, 0.5f, new TweenParms()
		                      .Prop("tempNum", numDes)
		                      .OnUpdate(UpdateNumZBK_HS, lbUI));
	}

	public IEnumerator ShowBtnQuit(float time)
	{
		yield return new WaitForSeconds(time);
		goBtnQuit.SetActiveRecursively(true);
	}

	/// <summary>
	/// idShow is incremented first so that a pending OnCompleteAuto sees a changed id. The labels
	/// are preset to zero and "Mission Failed", so a missing config leaves that screen with no
	/// rewards, quests or count-up.
	/// </summary>
	private void ShowMainResult()
	{
		idShow += 1;
		goMain.SetActiveRecursively(true);
		goBtnQuit.SetActiveRecursively(false);

		TweenAlpha alphaTween = goMain.GetComponent<TweenAlpha>();
		if (alphaTween != null)
		{
			alphaTween.active = true;
			alphaTween.ResetToBeginning();
			alphaTween.Play(true);
		}

		lbZBKill.text = "0";
		lbHS.text = "0";
		lbXp.text = string.Empty;
		lbtitle.text = "Mission Failed";

		int payMoney = 0;
		int gameMoney = 0;
		BattleConfig cfg = SingletonMono<GameController>.instance.GetConfigByID(SingletonMono<GameController>.instance.GetCurMissionSelect().battleInfoID);
		if (cfg == null)
		{
			Debug.LogError("if (configBT == null)");
		}
		else
		{
			SingletonMono<GameController>.instance.idGunRecommand = cfg.suggestGun;
			lbLevel.text = cfg.battleInfoID.ToString();
			payMoney = cfg.paymoney;
			// The DoubleGold boost doubles both currencies, for example a config gamemoney of 50
			// becomes 100.
			if (SingletonMono<GameController>.instance.curBoostItemUsed[(int)BoostItemType.DoubleGold])
			{
				payMoney *= 2;
			}
			gameMoney = cfg.gamemoney;
			if (SingletonMono<GameController>.instance.curBoostItemUsed[(int)BoostItemType.DoubleGold])
			{
				gameMoney *= 2;
			}
			if (SingletonMono<GameController>.instance.IsWin)
			{
				PlayerPrefs.SetInt("QuestOpen",1);
				print(SingletonMono<GameController>.instance.IsWin);
				print("已经胜利了");
				lbXp.text = string.Empty;
				lbtitle.text = "Mission Completed";
				// The mission index only advances when the selected mission is the current
				// frontier one. Replaying an earlier mission still removes it but does not advance
				// progress.
				if (SingletonMono<GameController>.instance.curMissionSelect == SingletonMono<GameController>.instance.CurMis)
				{
					SingletonMono<GameController>.instance.CurMis++;
					SingletonMono<GameController>.instance.userData.curIndexMission++;
				}
				SingletonMono<GameController>.instance.RemoveMission(SingletonMono<GameController>.instance.curMissionSelect);
				StartCoroutine(ShowBtnQuit(3.5f));
				SingletonMono<GameController>.instance.questManager.Counter(QuestType.WinBattle);
				SingletonMono<GameController>.instance.consWin++;
				SingletonMono<GameController>.instance.questManager.CheckProperty(QuestType.ConsWin, SingletonMono<GameController>.instance.consWin);
				if (!SingletonMono<BattleManager>.instance.isAttacked)
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.WinWithoutZombieAttacked);
				}
				if ((headShots == 0))
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.WinWithoutHeadShot);
				}
				if ((SingletonMono<BattleManager>.instance.deadByShotBody == 0))
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.WinOnlyHeadShot);
				}
				SingletonMono<GameController>.instance.questManager.CheckPropertyAtMost(QuestType.WinWithXXBullet, SingletonMono<BattleManager>.instance.numberOfShootedAmmo);
				if ((SingletonMono<BattleManager>.instance.numberOfShootedAmmo == 0))
				{
					SingletonMono<GameController>.instance.questManager.Counter(QuestType.WinOnlyUseGrenades);
				}
				if (SingletonMono<GameController>.instance.player.curHP == SingletonMono<GameController>.instance.player.maxHP)
				{
					SingletonMono<GameController>.instance.consWinFullHP++;
					SingletonMono<GameController>.instance.achievementManager.CheckProperty(AchievementType.WinSeriesFullHP, SingletonMono<GameController>.instance.consWinFullHP);
				}
				else
				{
					SingletonMono<GameController>.instance.consWinFullHP = 0;
				}
				// oneAM is today at 01:00. A positive span means the time is between midnight and
				// 1 AM; for example, 00:40 leaves 20 minutes.
				DateTime now = DateTime.Now;
				oneAM = new DateTime(now.Year, now.Month, now.Day, 1, 0, 0);
				TimeSpan ts = this.oneAM - now;
				if (ts.TotalSeconds > 0)
				{
					SingletonMono<GameController>.instance.achievementManager.Counter(AchievementType.WinBattle0amTo1am);
				}
			}
			else
			{
				int totalZombie = SingletonMono<BattleManager>.instance.totalZombie;
				// A zero zombie total pays nothing, which also avoids dividing by zero below.
				if ((totalZombie == 0))
				{
					payMoney = 0;
					gameMoney = 0;
				}
				else
				{
					// On a loss, money is scaled by the lose percentage and the share of zombies
					// killed. If the percentage were 50, a payMoney of 200 with 30 of 60 zombies
					// killed gives 0.5 × 200 × 0.5 = 50. The ushort cast drops the fraction.
					payMoney = (ushort)(DefaultValues.Default_PercentGetMoneyLose / 100f * payMoney * ((float)zombieKilled / totalZombie));
					gameMoney = (ushort)(DefaultValues.Default_PercentGetMoneyLose / 100f * gameMoney * ((float)zombieKilled / totalZombie));
				}
				SingletonMono<GameController>.instance.countLose++;
				SingletonMono<GameController>.instance.countLoseToSale++;
				SingletonMono<GameController>.instance.countLoseToAd++;
				StartCoroutine(ShowBtnQuit(2.5f));
				SingletonMono<GameController>.instance.questManager.Counter(QuestType.Rampage);
				SingletonMono<GameController>.instance.consWin = 0;
				SingletonMono<GameController>.instance.consWinFullHP = 0;
			}
			
			// Accuracy is shots that hit zombies as a percent of shots fired, e.g. 45 of 60 gives
			// 75. A battle won with grenades only has no accuracy.
			if (SingletonMono<BattleManager>.instance.numberOfShootedAmmo > 0)
				SingletonMono<GameController>.instance.questManager.CheckProperty(QuestType.Accuracy, (int)((float)SingletonMono<BattleManager>.instance.numberOfShootedAmmoOnZombie / (float)SingletonMono<BattleManager>.instance.numberOfShootedAmmo * 100f));
			// These counters are reported once and then zeroed so the next battle starts from
			// nothing.
			if ((SingletonMono<BattleManager>.instance.CountZBDeadAtOneReload != 0))
			{
				SingletonMono<GameController>.instance.achievementManager.CheckProperty(AchievementType.KillZBSeriesNoReload, SingletonMono<BattleManager>.instance.CountZBDeadAtOneReload);
				SingletonMono<BattleManager>.instance.CountZBDeadAtOneReload = 0;
			}
			if ((SingletonMono<BattleManager>.instance.CountPlayerBehit != 0))
			{
				SingletonMono<GameController>.instance.achievementManager.CheckProperty(AchievementType.BehitCount, SingletonMono<BattleManager>.instance.CountPlayerBehit);
				SingletonMono<BattleManager>.instance.CountPlayerBehit = 0;
			}

			StartCoroutine(RunLikeGameZBK_HS(0.5f, zombieKilled, lbZBKill));
			StartCoroutine(RunLikeGameZBK_HS(1f, headShots, lbHS));

			// The money rewards are added after the doubling and the loss scaling, so the reward
			// items show the final amounts.
			RewardData moneyReward = new RewardData();
			moneyReward.typeGift = GiftType.GameMoney;
			moneyReward.value = 0;
			moneyReward.number = gameMoney;
			SingletonMono<BattleManager>.instance.AddTotalReward(moneyReward);
			moneyReward = new RewardData();
			moneyReward.typeGift = GiftType.PayMoney;
			moneyReward.value = 0;
			moneyReward.number = payMoney;
			SingletonMono<BattleManager>.instance.AddTotalReward(moneyReward);
			// Both lists are ordered by the byte value of typeGift, so items appear in GiftType
			// enum order.
			SingletonMono<BattleManager>.instance.totalReward.Sort((x, y) => ((byte)x.typeGift).CompareTo((byte)y.typeGift));
			SingletonMono<BattleManager>.instance.itemDrops.Sort((x, y) => ((byte)x.typeGift).CompareTo((byte)y.typeGift));
			StartCoroutine(CreateItemDrop(1.5f));
			// When there are drops, the reward reveal starts at 2.5 s instead of 1.5 s, leaving
			// room for the drop reveal that starts at 1.5 s.
			if (SingletonMono<BattleManager>.instance.itemDrops.Count == 0)
			{
				StartCoroutine(CreateTotalReward(1.5f));
			}
			else
			{
				StartCoroutine(CreateTotalReward(2.5f));
			}
			SingletonMono<GameController>.instance.player.gun.ReAddBullet();
			StartCoroutine(ChaylbZBKill(0.5f));
			StartCoroutine(ChayHitShot(1f));
			SingletonMono<SpawnPoolManager>.instance.DespawnAll();
			SingletonMono<GameController>.instance.IncreaseOverheat(dicBulShtCo);
			dicBulShtCo.Clear();
		}
	}

	/// <summary>
	/// Only meaningful after the win branch of ShowMainResult sets it.
	/// </summary>
	DateTime oneAM = DateTime.MinValue;

	[HideInInspector]
	public float tempNum = 0f;
	Tweener tweenNum;

	private void Start()
	{
		lbBtnQuit.text = "Touch to continue";
	}

	/// <summary>
	/// The label comes from the first parameter given to OnUpdate. The tweened float is truncated,
	/// so 12.8 shows as 12.
	/// </summary>
	private void UpdateNumZBK_HS(TweenEvent p_callbackData)
	{
		UILabel lbC = (UILabel)p_callbackData.parms[0];
		lbC.text = EffectPaths.GetStringFormatNum((int)(tempNum));
	}
}
