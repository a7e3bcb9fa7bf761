/*
 * Drives the quest screen, which shows the player's active quests, the rank, skull progress toward
 * the next rank and the rewards that rank unlocks. ShowQuest opens the panel and may first offer a
 * quest-skip dialog instead of loading the list. It then calls RefreshInfo and plays intro tweens
 * picked by tweenGroup number. RefreshInfo fills the reward slots in order, and with two or more
 * slots ShowUnlockArmor scrolls the strip between them. Start hooks a controller skull event and
 * the skip dialog's close event, and PlayerPrefs flags read in OnEnable and Update also decide
 * whether the panel stays visible.
 */
using System;
using System.Collections.Generic;
using MeltaNix;
using FileHelpers;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class QuestPanel : SingletonMono<QuestPanel>
{
	public GameObject gridContainer;

	public Transform container;

	private Tweener tweener;

	public RankIconControl rankIconControl;

	public UILabel lbNumRank;

	public UILabel lbNameRank;

	public UILabel lbNumNeed;

	public UILabel lbNumCollected;

	public UILabel lbTotalSkull;

	public GameObject overReward;

	public GameObject goLockNextRank;

	public GameObject tipGO;

	public UILabel lbNameZBTip;

	public UISprite spPic;

	public UnlockItemControl[] listUnlockItemControl;

	public UILabel lbTip;

	public UISlider progressBarSkull;

	/// <summary>
	/// Rank last passed to RefreshInfo; CurrSkullChange updates the skull display only while this
	/// equals the controller's level.
	/// </summary>
	private int curLevelShow;

	/// <summary>
	/// Number of reward slots filled by the last RefreshInfo, also the modulus that wraps strip
	/// scrolling.
	/// </summary>
	private int indexRewardControl;

	/// <summary>
	/// Scroll steps since the last RefreshInfo; its remainder modulo indexRewardControl picks the
	/// visible reward slot.
	/// </summary>
	private int tempPosShowIndex;

	/// <summary>
	/// Quest id whose tip was last built, letting InitInfoTip skip rebuilding for the same quest.
	/// </summary>
	private int curTipquestid;

	public UnlockItem unlockitemUI;

	/// <summary>
	/// One pooled item object per quest slot, kept across loads so each slot's prefab is
	/// instantiated only once.
	/// </summary>
	public GameObject[] uiItems = new GameObject[3];

	private int temptemp = -1;

	private bool isreset = true;

	private float timeMove = 0.5f;

	/// <summary>
	/// Returns false and leaves the list untouched when the current mission level has no config
	/// record. Otherwise it binds each quest in the user's quest data, in dictionary order, to one
	/// pooled item.
	/// </summary>
	private bool _LoadItem()
	{
		int levelQuestMission = SingletonMono<GameController>.instance.levelQuestMission;
		if (Singleton<ConfigManager>.instance.configQuestMission.GetMissionRecord(levelQuestMission) == null)
		{
			return false;
		}
		int slot = 0;
		foreach (QuestMissionData questData in SingletonMono<GameController>.instance.userData.questMissionData.Values)
		{
			GameObject itemObject;
			if (uiItems[slot] == null)
			{
				itemObject = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/UI/Quest/QuestItem")) as GameObject);
				uiItems[slot] = itemObject;
			}
			else
			{
				itemObject = uiItems[slot];
			}
			QuestItem questItem = itemObject.GetComponent<QuestItem>();
			// First-load delay; guiSkipQuest_OnClosed reshows the skipped quest with outTimeDelay2
			// instead.
			questItem.useDelay = questItem.outTimeDelay1;
			questItem.ItemQShow(this, questData.questId);
			slot++;
		}
		return true;
	}

	/// <summary>
	/// Hides the foreground when the value truncated at five decimals is zero, e.g. 0.000004 *
	/// 100000 = 0.4, which truncates to 0 and hides it.
	/// </summary>
	public void AutoHideSlider(UISlider slider)
	{
		if (slider.foregroundWidget != null)
		{
			if ((int)(slider.sliderValue * 100000f) == 0)
			{
				slider.foregroundWidget.gameObject.SetActiveRecursively(false);
			}
			else
			{
				slider.foregroundWidget.gameObject.SetActiveRecursively(true);
			}
		}
	}

	/// <summary>
	/// Refreshes the collected and needed skull labels and the bar, but only when the panel shows
	/// the player's current level.
	/// </summary>
	private void CurrSkullChange()
	{
		if (curLevelShow != SingletonMono<GameController>.instance.level)
		{
			return;
		}
		lbNumCollected.text = SingletonMono<GameController>.instance.currSkull.ToString();
		QuestMissionRecord missionRecord = Singleton<ConfigManager>.instance.configQuestMission.GetMissionRecord(SingletonMono<GameController>.instance.levelQuestMission);
		if (missionRecord == null)
		{
			return;
		}
		lbTotalSkull.text = missionRecord.numberOfSkull.ToString();
		// The old fill is kept so the grow tween can start from the previous bar length.
		float sliderValue = progressBarSkull.sliderValue;
		progressBarSkull.sliderValue = (float)SingletonMono<GameController>.instance.currSkull / (float)missionRecord.numberOfSkull;
		foreach (TweenScale tweenScale in gameObject.transform.GetComponentsInChildren<TweenScale>())
		{
			if (tweenScale.tweenGroup == 101)
			{
				// The x start scale is old fill over new fill, e.g. old 0.2 and new 0.4 give 0.5,
				// so the bar grows from its former length. A new fill that truncates to zero at
				// seven decimals uses 0 instead of dividing by it.
				tweenScale.from = new Vector3((int)(progressBarSkull.sliderValue * 1E+07f) == 0 ? 0f : (sliderValue / progressBarSkull.sliderValue), 1f, 1f);
				tweenScale.ResetToBeginning();
				tweenScale.Play(true);
			}
		}
	}

	/// <summary>
	/// Runs when the skip dialog closes, receiving the quest id. It reloads the list and rank, then
	/// reshows only that quest's item with the second delay and restarts its group 0 tweens,
	/// stopping at the first match.
	/// </summary>
	private void guiSkipQuest_OnClosed(object idQuest)
	{
		// The list was not loaded while the dialog was up, and a skip may have raised the rank.
		_LoadItem();
		RefreshInfo(SingletonMono<GameController>.instance.level);
		foreach (QuestItem questItem in gridContainer.GetComponentsInChildren<QuestItem>())
		{
			if (questItem.questRecord != null && questItem.questRecord.questId == (int)idQuest)
			{
				questItem.useDelay = questItem.outTimeDelay2;
				questItem.ItemQShow(this, (int)idQuest);
				foreach (UITweener tween in questItem.gameObject.transform.GetComponentsInChildren<UITweener>())
				{
					if (tween.tweenGroup == 0)
					{
						tween.ResetToBeginning();
						tween.Play(true);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Clears the sub-map state only when the quest state is the active one, so another panel's
	/// state is left alone. It then hides the panel and drops the rate flag.
	/// </summary>
	public void Hide()
	{
		if (SingletonMono<GameController>.instance.subMapState == SubMapState.MAP_STATE_QUEST)
		{
			SingletonMono<GameController>.instance.subMapState = SubMapState.MAP_STATE_NONE;
			SingletonMono<GameController>.instance.CheckForShowingAd();
		}
		SingletonMono<MainUIManager>.instance.HideSubPanel(gameObject);
		if (SingletonMono<GameController>.instance.isShowRate)
		{
			SingletonMono<GameController>.instance.isShowRate = false;
		}
	}

	internal void HideTip()
	{
		tipGO.SetActiveRecursively(false);
	}

	/// <summary>
	/// Builds the tip picture and text for a quest and returns whether there is anything to show,
	/// judged by a non-empty sprite name. A repeat call for the same quest returns that answer
	/// without rebuilding.
	/// </summary>
	public bool InitInfoTip(QuestRecord questRecord)
	{
		if (curTipquestid == questRecord.questId)
		{
			if (spPic.spriteName == string.Empty)
			{
				return false;
			}
			return true;
		}
		// Cleared first so that a quest type with no case below yields false, and the picture
		// scaled back up after a text-only hint scaled it to zero.
		spPic.spriteName = string.Empty;
		lbTip.text = string.Empty;
		spPic.gameObject.transform.localScale = Vector3.one;
		// Localized hint id from the quest-type config; it is applied only to the text-only hints
		// below, replacing their literal text.
		int hintTextId = 0;
		bool isTextHint = false;
		QuestRecord2 quest = Singleton<ConfigManager>.instance.configQuestType.GetQuest(questRecord.questType);
		if (quest != null)
		{
			hintTextId = quest.questHintIDString;
		}
		if (questRecord.questType == (int)QuestType.KillingZombie_Type || questRecord.questType == (int)QuestType.KillingZombie_Type_Head)
		{
			// idObject picks the zombie art, and several ids share one picture. Any id not listed
			// leaves the sprite empty, so the method returns false and the tip stays hidden.
			switch (questRecord.idObject)
			{
			case 1:
			case 11:
			case 12:
				spPic.spriteName = "homeless";
				lbNameZBTip.text = "homeless zombie";
				spPic.width = 268;
				spPic.height = 400;
				break;
			case 2:
			case 16:
				spPic.spriteName = "Venom";
				lbNameZBTip.text = "Venom zombie";
				spPic.MakePixelPerfect();
				break;
			case 13:
				spPic.spriteName = "Dog";
				lbNameZBTip.text = "Dog zombie";
				spPic.MakePixelPerfect();
				break;
			case 6:
				spPic.spriteName = "Spider";
				lbNameZBTip.text = "spider zombie";
				spPic.MakePixelPerfect();
				break;
			case 9:
				spPic.spriteName = "ROCKY";
				lbNameZBTip.text = "ROCKY zombie";
				spPic.MakePixelPerfect();
				break;
			case 20:
				spPic.spriteName = "Toad";
				lbNameZBTip.text = "Toad zombie";
				spPic.MakePixelPerfect();
				break;
			case 14:
				spPic.spriteName = "Machinist";
				lbNameZBTip.text = "Machinist zombie";
				spPic.width = 268;
				spPic.height = 400;
				break;
			case 17:
				spPic.spriteName = "Policeman";
				lbNameZBTip.text = "Police zombie";
				spPic.width = 208;
				spPic.height = 400;
				break;
			case 15:
				spPic.spriteName = "Desmodus";
				lbNameZBTip.text = "Desmodus Zombie";
				spPic.MakePixelPerfect();
				break;
			case 18:
				spPic.spriteName = "Boomer";
				lbNameZBTip.text = "Boomer zombie";
				spPic.MakePixelPerfect();
				break;
			case 19:
				spPic.spriteName = "Troll";
				lbNameZBTip.text = "Troll zombie";
				spPic.MakePixelPerfect();
				break;
			}
		}
		if (questRecord.questType == (int)QuestType.KillingFree_Boss_Grenades || questRecord.questType == (int)QuestType.BossKiller)
		{
			spPic.spriteName = "ROCKY";
			lbNameZBTip.text = "Rocky The Boss";
			spPic.MakePixelPerfect();
		}
		// Barrel and nitro-tank quest types are compared as raw numbers, 32/34 and 33/35.
		if (questRecord.questType == 32 || questRecord.questType == 34)
		{
			spPic.spriteName = "fueltank";
			lbNameZBTip.text = "barrel";
			spPic.MakePixelPerfect();
		}
		if (questRecord.questType == 33 || questRecord.questType == 35)
		{
			spPic.spriteName = "nitrotank";
			lbNameZBTip.text = "nitro tank";
			spPic.MakePixelPerfect();
		}
		// Text-only hints set a non-empty sprite name so the method returns true, and scale the
		// picture to zero so only the text is visible.
		if (questRecord.questType == (int)QuestType.Rampage)
		{
			lbNameZBTip.text = "Hint";
			isTextHint = true;
			lbTip.text = "Kill 2 or more zombies at the same time. Tip: use shotgun, magnum with boost or use grenade.";
			spPic.spriteName = "123";
			spPic.gameObject.transform.localScale = Vector3.zero;
		}
		if (questRecord.questType == (int)QuestType.WinOnlyUseGrenades)
		{
			lbNameZBTip.text = "Hint";
			isTextHint = true;
			lbTip.text = "after using gun, throw grenade to kill all remaining zombies";
			spPic.spriteName = "123";
			spPic.gameObject.transform.localScale = Vector3.zero;
		}
		if (questRecord.questType == (int)QuestType.ShotOffHat)
		{
			lbNameZBTip.text = "Hint";
			isTextHint = true;
			lbTip.text = "shoot the hat off before killing them";
			spPic.spriteName = "123";
			spPic.gameObject.transform.localScale = Vector3.zero;
		}
		if (questRecord.questType == (int)QuestType.ShotOffShield)
		{
			lbNameZBTip.text = "Hint";
			isTextHint = true;
			lbTip.text = "don't use Magnum, it can pierce through shield";
			spPic.spriteName = "123";
			spPic.gameObject.transform.localScale = Vector3.zero;
		}
		if (questRecord.questType == (int)QuestType.GameMoney)
		{
			lbNameZBTip.text = "Hint";
			isTextHint = true;
			lbTip.text = "FreeGold";
			spPic.spriteName = "123";
			spPic.gameObject.transform.localScale = Vector3.zero;
		}
		// A configured hint string overrides the built-in text, but only for the text-only quest
		// types.
		if (hintTextId != 0 && isTextHint)
		{
			lbTip.text = EffectPaths.GetString(hintTextId);
		}
		// The cached id is recorded only after a full build, so the early return above reuses this
		// result.
		curTipquestid = questRecord.questId;
		if (spPic.spriteName == string.Empty)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Restarts the group 2 tweens across the panel and groups 2 and 4 on the rank icon; it changes
	/// no panel state by itself.
	/// </summary>
	public void MoveAllOut()
	{
		foreach (UITweener tween in gameObject.transform.GetComponentsInChildren<UITweener>())
		{
			if (tween.tweenGroup == 2)
			{
				tween.ResetToBeginning();
				tween.Play(true);
			}
		}
		foreach (UITweener tween in rankIconControl.transform.GetComponentsInChildren<UITweener>())
		{
			if (tween.tweenGroup == 2 || tween.tweenGroup == 4)
			{
				tween.ResetToBeginning();
				tween.Play(true);
			}
		}
	}

	/// <summary>
	/// Saves first, then loads the map scene when opened outside the map, or just hides the panel
	/// when already on the map.
	/// </summary>
	public void OnBtnExitClick()
	{
		SingletonMono<GameController>.instance.SaveGame();
		if (SingletonMono<GameController>.instance.curSceneID != SceneId.Map)
		{
			SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
			ReviveController.isNeedPauseZB = false;
		}
		else
		{
			Hide();
		}
	}

	public void QuestPanelUpdateReward()
	{
		foreach (QuestItem questItem in gridContainer.GetComponentsInChildren<QuestItem>())
		{
			questItem.ItemQuestUpdateReward();
		}
	}

	/// <summary>
	/// Fills the rank labels, skull progress and reward slots for a level. The placeholder, lock
	/// marker and tip are reset first and turned back on only as the data requires.
	/// </summary>
	public void RefreshInfo(int level)
	{
		curLevelShow = level;
		lbNumRank.text = level.ToString();
		overReward.SetActiveRecursively(true);
		goLockNextRank.SetActiveRecursively(false);
		tipGO.SetActiveRecursively(false);
		rankIconControl.InitIcon(level);
		lbNameRank.text = string.Empty;
		QuestMissionRecord missionRecord = Singleton<ConfigManager>.instance.configQuestMission.GetMissionRecord(SingletonMono<GameController>.instance.levelQuestMission);
		if (missionRecord != null)
		{
			lbNumNeed.text = missionRecord.numberOfSkull.ToString();
		}
		// With no mission record past the current one, the rank counts as maximal: the lock shows
		// and the controller flag is set.
		if (Singleton<ConfigManager>.instance.configQuestMission.GetMissionRecord(SingletonMono<GameController>.instance.levelQuestMission + 1) == null)
		{
			goLockNextRank.SetActiveRecursively(true);
			SingletonMono<GameController>.instance.isMaxRank = true;
		}
		CurrSkullChange();
		// Slots fill in the fixed order gun, armor, boost, payMoney, gameMoney, each shown reward
		// advancing the index, so at most five slots are used.
		indexRewardControl = 0;
		int typeItem = 0;
		string nextGunPic = Singleton<ConfigManager>.instance.configItem.GetNextNameGunpicGunUnlock(level, out typeItem);
		// The next gun is offered only when the config names one and the player has not already
		// unlocked its type.
		if (nextGunPic != string.Empty && !SingletonMono<GameController>.instance.userData.unlockinventory.ContainsKey(typeItem))
		{
			listUnlockItemControl[indexRewardControl].ShowGun(nextGunPic);
			indexRewardControl++;
		}
		// Armor appears only on the rank just before the armor level; if Default_LevelGetArmor
		// were 10, it would show at level 9.
		if (level + 1 == DefaultValues.Default_LevelGetArmor)
		{
			listUnlockItemControl[indexRewardControl].ShowArmor();
			indexRewardControl++;
		}
		LevelUpgradeData nextLevelData = Singleton<ConfigManager>.instance.configLevelUp.GetConfigByLevel((byte)(level + 1));
		if (nextLevelData != null)
		{
			if (nextLevelData.iconName != string.Empty && nextLevelData.boostNum != 0)
			{
				ShopPriceRecord boostPrice = Singleton<ConfigManager>.instance.configPayment.GetConfigByTypeA(nextLevelData.boostID);
				string textNotice = "unlock";
				if (boostPrice != null)
				{
					textNotice = EffectPaths.GetString(boostPrice.idText);
				}
				listUnlockItemControl[indexRewardControl].ShowBoost(nextLevelData.iconName, nextLevelData.boostNum, textNotice);
				indexRewardControl++;
			}
			if (nextLevelData.payMoney != 0)
			{
				listUnlockItemControl[indexRewardControl].ShowMoney("jinbi2", nextLevelData.payMoney);
				indexRewardControl++;
			}
			if (nextLevelData.gameMoney != 0)
			{
				listUnlockItemControl[indexRewardControl].ShowMoney("chaopiao2", nextLevelData.gameMoney);
				indexRewardControl++;
			}
			// Beyond the last configured level the rank name gets a numeric suffix, e.g.
			// maxLevelConfig 50 and level 52 give 53 - 50 = 3.
			if (level + 1 > Singleton<ConfigManager>.instance.configLevelUp.maxLevelConfig)
			{
				lbNameRank.text = EffectPaths.GetString(nextLevelData.idNameRank) + (level + 1 - Singleton<ConfigManager>.instance.configLevelUp.maxLevelConfig);
			}
			else
			{
				lbNameRank.text = EffectPaths.GetString(nextLevelData.idNameRank);
			}
		}
		// overReward stays active only when no reward slot was filled.
		if (indexRewardControl > 0)
		{
			overReward.SetActiveRecursively(false);
		}
		// Snaps the reward strip to its first slot before any scrolling, and counts slots from it.
		tempPosShowIndex = 0;
		foreach (TweenPosition tweenPosition in gameObject.transform.GetComponentsInChildren<TweenPosition>())
		{
			if (tweenPosition.tweenGroup == 100)
			{
				tweenPosition.from = Vector3.zero;
				tweenPosition.to = Vector3.zero;
				tweenPosition.ResetToBeginning();
				tweenPosition.Play(true);
				break;
			}
		}
		// With two or more rewards the first scroll step runs at once, moving the strip to slot 1
		// at x = -300.
		if (indexRewardControl >= 2)
		{
			ShowUnlockArmor();
		}
	}

	/// <summary>
	/// Opens the panel, marking the quest sub-map state only when no other sub-map state is active.
	/// </summary>
	public void ShowQuest()
	{
		if (SingletonMono<GameController>.instance.subMapState == SubMapState.MAP_STATE_NONE)
		{
			SingletonMono<GameController>.instance.subMapState = SubMapState.MAP_STATE_QUEST;
			SingletonMono<GameController>.instance.CheckForHidingAd();
		}
		// OnEnable keeps the panel open only with QuestOpen set.
		PlayerPrefs.SetInt("QuestOpen", 1);
		SingletonMono<MainUIManager>.instance.ShowSubPanel(gameObject);
		gameObject.SetActiveRecursively(true);
		rankIconControl.InitPos();
		// Each slider's value is set away and back, so it ends unchanged but passes through its
		// setter twice after activation.
		foreach (UISlider slider in gameObject.GetComponentsInChildren<UISlider>())
		{
			float sliderValue = slider.sliderValue;
			slider.sliderValue += 1f;
			slider.sliderValue = sliderValue;
		}
		bool isSkipOffered = false;
		foreach (QuestMissionData questData in SingletonMono<GameController>.instance.userData.questMissionData.Values)
		{
			QuestRecord quest = Singleton<ConfigManager>.instance.configQuest.GetQuest(questData.questId);
			// The first unfinished quest whose offer counter reached its battleSkip threshold
			// opens the skip dialog. Its counter is reset so the offer is shown once, and loading
			// the list is left to the dialog's close handler.
			if (questData.oneTimeOffer >= quest.battleSkip && questData.currCounter < questData.counterObjective)
			{
				SingletonMono<MainUIManager>.instance.Show<GUISkipQuest>(SingletonMono<MainUIManager>.instance.guiSkipQuest, quest.questId);
				isSkipOffered = true;
				SingletonMono<GameController>.instance.userData.questMissionData[questData.questId].oneTimeOffer = 0;
				break;
			}
		}
		if (!isSkipOffered)
		{
			_LoadItem();
		}
		RefreshInfo(SingletonMono<GameController>.instance.level);
		// Every matching intro tween is disabled before any is restarted, so all of them begin
		// together from their start.
		UITweener[] tweens = gameObject.transform.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup == 0 || tween.tweenGroup == 1 || tween.tweenGroup == 12)
			{
				tween.enabled = false;
			}
		}
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup == 0 || tween.tweenGroup == 1 || tween.tweenGroup == 12)
			{
				tween.ResetToBeginning();
				tween.Play(true);
			}
		}
		foreach (UITweener tween in rankIconControl.transform.GetComponentsInChildren<UITweener>())
		{
			if (tween.tweenGroup == 0 || tween.tweenGroup == 1)
			{
				tween.ResetToBeginning();
				tween.Play(true);
			}
		}
		// Hides the map and shows the item frame at index 3 only if the panel ended up active,
		// since OnEnable may have deactivated it.
		SingletonMono<MainUIManager>.instance.mapGO.SetActive(false);
		if (gameObject.activeSelf)
		{
			SingletonMono<ItemManager>.instance.frames[3].SetActive(true);
		}
		else
		{
			SingletonMono<ItemManager>.instance.frames[3].SetActive(false);
		}
	}

	/// <summary>
	/// Activates the tip only when InitInfoTip produced a picture or a text hint.
	/// </summary>
	internal void ShowTip(QuestRecord questRecord)
	{
		if (InitInfoTip(questRecord))
		{
			tipGO.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Advances the reward strip one 300-unit slot and wraps around: with three rewards, successive
	/// calls move it to -300, -600, then 0. Each move tweens from the previous target.
	/// </summary>
	public void ShowUnlockArmor()
	{
		if (indexRewardControl >= 2)
		{
			tempPosShowIndex++;
			foreach (TweenPosition tweenPosition in gameObject.transform.GetComponentsInChildren<TweenPosition>())
			{
				if (tweenPosition.tweenGroup == 100)
				{
					tweenPosition.from = tweenPosition.to;
					tweenPosition.to = new Vector3(tempPosShowIndex % indexRewardControl * -300, 0f, 0f);
					tweenPosition.ResetToBeginning();
					tweenPosition.Play(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Subscribes to the skip dialog's close event and the controller's skull event; the skull
	/// event only starts group 11 tweens.
	/// </summary>
	private void Start()
	{
		rankIconControl.InitIcon(SingletonMono<GameController>.instance.level);
		SingletonMono<MainUIManager>.instance.guiSkipQuest.OnClosed += guiSkipQuest_OnClosed;
		SingletonMono<GameController>.instance.CurrSkullChange += UpdateNumSkullDelay;
	}

	private void UpdateNumSkull()
	{
		CurrSkullChange();
	}

	/// <summary>
	/// Reacts to a skull count change by restarting the group 11 tweens rather than setting labels
	/// directly.
	/// </summary>
	private void UpdateNumSkullDelay()
	{
		foreach (UITweener tween in gameObject.transform.GetComponentsInChildren<UITweener>())
		{
			if (tween.tweenGroup == 11)
			{
				tween.ResetToBeginning();
				tween.Play(true);
			}
		}
	}

	/// <summary>
	/// Decides visibility on every activation. An active map hides the panel and the map. A
	/// QuestOpen flag of 1 then reshows the panel and is consumed, while any other value keeps it
	/// hidden and brings the map back. A Close flag of 1 finally hides an active panel and is
	/// consumed.
	/// </summary>
	private void OnEnable()
	{
		if (SingletonMono<MainUIManager>.instance.mapGO.activeSelf)
		{
			base.gameObject.SetActive(false);
			SingletonMono<MainUIManager>.instance.mapGO.SetActive(false);
		}
		if (PlayerPrefs.GetInt("QuestOpen") == 1)
		{
			base.gameObject.SetActive(true);
			PlayerPrefs.SetInt("QuestOpen", 0);
		}
		else
		{
			base.gameObject.SetActive(false);
			SingletonMono<MainUIManager>.instance.mapGO.SetActive(true);
		}
		if (PlayerPrefs.GetInt("Close") == 1 && base.gameObject.activeSelf)
		{
			PlayerPrefs.SetInt("Close", 0);
			base.transform.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Polls PlayerPrefs every frame; when this key holds 33, it hides all item frames and the
	/// panel and resets the key to 0, so it acts once.
	/// </summary>
	public void Update()
	{
		if (PlayerPrefs.GetInt("Alright") == 33)
		{
			PlayerPrefs.SetInt("Alright", 0);
			SingletonMono<ItemManager>.instance.HideAll();
			base.gameObject.SetActive(false);
		}
	}
}
