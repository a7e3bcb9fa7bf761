/*
 * Builds a scrollable list of achievement items from a spawn pool and keeps it in order as
 * achievements are completed and claimed. Show clears the pool and spawns one item per achievement
 * type that has a current record, putting completed but unclaimed ones first and the rest after.
 * It subscribes to each item's reward and receive events. Those events call Resort, which lays
 * rows out in the same order, and RefreshSkull, which updates the skull counter and medal sprite.
 * Update hides items outside the two boundary objects whenever the list scrolls or a scheduled
 * refresh frame arrives, and Hide unsubscribes and despawns every item.
 */
using System.Collections.Generic;
using MeltaNix;
using UnityEngine;

public class AchievementPanel : SingletonMono<AchievementPanel>
{
    public UIGrid gridContainer;

    public UIScrollView draggablePanel;

    public UILabel completedCounter;

    public UISprite spMedal;

    public SpawnPool poolAchi;

    public Transform itemTrans;

    public GameObject TopBoundaryObject;

    public GameObject BottomBoundaryObject;

    public UnityEngine.GameObject bttShare;

    /// <summary>
    /// Number of medal levels used by RefreshSkull, which divides the total skulls by numMedal - 1
    /// to get the skulls needed per level.
    /// </summary>
    public int numMedal = 6;

    /// <summary>
    /// Last seen local y of the scroll panel, times 1000 and truncated, so Update reacts to any
    /// move of a thousandth of a unit or more.
    /// </summary>
    private int saveY;

    /// <summary>
    /// Frame number set by Show and OnAchievementReceived; Update runs a visibility check on the
    /// frame after this one.
    /// </summary>
    private int needRefreshframe;

    /// <summary>
    /// Skulls per medal level, set by RefreshSkull just before RefreshMedal uses it as a divisor.
    /// </summary>
    private int numMedalChange;

    /// <summary>
    /// Achievement types placed by the first pass of Show, so the second pass skips them.
    /// </summary>
    private List<AchievementType> listAdded = new List<AchievementType>();

    /// <summary>
    /// Items spawned by the second pass of Show only; DestroyAllChild destroys exactly these.
    /// </summary>
    private List<UnityEngine.GameObject> list_achiObj = new List<UnityEngine.GameObject>();

    /// <summary>
    /// Returns the sub-map state to none only if the achievement state is current. Before each item
    /// goes back to the pool, both handlers are removed, so a respawned item does not call this
    /// panel twice.
    /// </summary>
    public void Hide()
    {
        if (GameController.instance.subMapState == SubMapState.MAP_STATE_ACHIEVEMENT)
        {
            GameController.instance.subMapState = SubMapState.MAP_STATE_NONE;
            GameController.instance.CheckForShowingAd();
        }
        foreach (AchievementItem item in gridContainer.GetComponentsInChildren<AchievementItem>())
        {
            item.onRewardedAchievement -= OnAchievementRewarded;
            item.onReceivedAchievement -= OnAchievementReceived;
            poolAchi.Despawn(item.transform, false);
        }
        MainUIManager.instance.HideSubPanel(base.gameObject);
    }

    public void OnBtnExitClick()
    {
        GameController.instance.SaveGame();
        UIPageManager.instance.OnBtnQuit();
        ItemManager.instance.frames[2].SetActive(false);
    }

    private void OnChallengeFriend()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            int totalSkull = 0;
            foreach (int achievedId in GameController.instance.userData.listAchievedId)
            {
                AchievementRecord achievement = Singleton<ConfigManager>.instance.configAchievement.GetAchievement(achievedId);
                if (achievement != null)
                {
                    totalSkull += achievement.skull;
                }
            }
        }
    }

    /// <summary>
    /// Turns scrolling back on, which OnAchievementRewarded turned off, and lays the rows out
    /// again.
    /// </summary>
    private void OnAchievementReceived(int achieveId)
    {
        base.gameObject.SetActive(true);
        draggablePanel.enableMove = true;
        Resort();
        if (achieveId == 0)
        {
            // Update tests needRefreshframe + 1 == Time.frameCount, so adding 2 here makes the
            // recheck run three frames after this call.
            needRefreshframe = Time.frameCount + 2;
            Debug.Log("needRefreshframe");
        }
    }

    /// <summary>
    /// Only the first item with the matching id is handled. Its objective type's progress is set to
    /// 0, and the indexer adds the key if it is missing. If no item matches, nothing is zeroed, but
    /// scrolling is still locked and skulls are still refreshed.
    /// </summary>
    private void OnAchievementRewarded(int achieveId)
    {
        AchievementItem[] items = gridContainer.GetComponentsInChildren<AchievementItem>();
        Dictionary<AchievementType, int> currAchievementData = GameController.instance.userData.currAchievementData;
        foreach (AchievementItem item in items)
        {
            if (item.achieRecord.achievementId == achieveId)
            {
                currAchievementData[(AchievementType)item.achieRecord.objectiveType] = 0;
                item.MoveOut();
                break;
            }
        }
        base.gameObject.SetActive(true);
        draggablePanel.enableMove = false;
        RefreshSkull();
    }

    /// <summary>
    /// Scans the children of draggablePanel, not gridContainer, and switches each item's
    /// performance visibility.
    /// </summary>
    private void RecheckShowHide()
    {
        float itemY = 0f;
        AchievementItem[] items = draggablePanel.GetComponentsInChildren<AchievementItem>();
        for (int i = 0; i < items.Length; i++)
        {
            itemY = items[i].gameObject.transform.position.y;
            // Compares world y values, so the list's scroll counts. An item exactly on a boundary
            // stays shown.
            if (itemY < BottomBoundaryObject.transform.position.y || itemY > TopBoundaryObject.transform.position.y)
            {
                items[i].HideForPerformance();
            }
            else
            {
                items[i].ShowForPerformance();
            }
        }
    }

    /// <summary>
    /// Maps skulls to a medal level clamped to 1..6, whatever numMedal is. With numMedalChange 20:
    /// 0 to 19 skulls give level 1, 45 gives 45/20+1 = 3, and 100 or more gives 6.
    /// </summary>
    private void RefreshMedal(int sumSkull)
    {
        int medalLevel = sumSkull / numMedalChange;
        medalLevel++;
        if (medalLevel > 6)
        {
            medalLevel = 6;
        }
        if (medalLevel <= 0)
        {
            medalLevel = 1;
        }
        spMedal.spriteName = "KillZombies" + medalLevel;
        spMedal.MakePixelPerfect();
    }

    /// <summary>
    /// Achieved ids with no config record add nothing. With total skulls 100 and numMedal 6,
    /// numMedalChange is 100/5 = 20, so owning every skull reaches level 100/20+1 = 6.
    /// </summary>
    public void RefreshSkull()
    {
        int achievedSkull = 0;
        foreach (int achievedId in GameController.instance.userData.listAchievedId)
        {
            AchievementRecord achievement = Singleton<ConfigManager>.instance.configAchievement.GetAchievement(achievedId);
            if (achievement != null)
            {
                achievedSkull += achievement.skull;
            }
        }
        int totalSkull = 0;
        foreach (AchievementRecord record in Singleton<ConfigManager>.instance.configAchievement.records)
        {
            totalSkull += record.skull;
        }
        completedCounter.text = achievedSkull.ToString();
        numMedalChange = totalSkull / (numMedal - 1);
        RefreshMedal(achievedSkull);
    }

    /// <summary>
    /// Two passes over the grid items give consecutive rows, each 113 units lower. The first pass
    /// takes unclaimed items whose progress has reached their counter, and the second takes
    /// unclaimed items still below it. For example, A done, B pending and C done end up as A row 0,
    /// C row 1, B row 2. Items that are claimed or have no progress entry keep their old position
    /// but still take part in the visibility check.
    /// </summary>
    private void Resort()
    {
        AchievementItem[] items = gridContainer.GetComponentsInChildren<AchievementItem>();
        Dictionary<AchievementType, int> currAchievementData = GameController.instance.userData.currAchievementData;
        int progress = 0;
        int row = 0;
        for (int i = 0; i < items.Length; i++)
        {
            progress = 0;
            AchievementRecord achieRecord = items[i].achieRecord;
            if (currAchievementData.ContainsKey((AchievementType)achieRecord.objectiveType))
            {
                progress = currAchievementData[(AchievementType)achieRecord.objectiveType];
                if (progress >= achieRecord.counter && !GameController.instance.userData.listAchievedId.Contains(achieRecord.achievementId))
                {
                    items[i].gameObject.transform.localPosition = new Vector3(0f, row * -113, -50f);
                    row++;
                }
            }
        }
        for (int j = 0; j < items.Length; j++)
        {
            progress = 0;
            AchievementRecord achieRecord = items[j].achieRecord;
            if (currAchievementData.ContainsKey((AchievementType)achieRecord.objectiveType))
            {
                progress = currAchievementData[(AchievementType)achieRecord.objectiveType];
                if (progress < achieRecord.counter && !GameController.instance.userData.listAchievedId.Contains(achieRecord.achievementId))
                {
                    items[j].gameObject.transform.localPosition = new Vector3(0f, row * -113, -50f);
                    row++;
                }
            }
        }
        RecheckShowHide();
    }

    /// <summary>
    /// The pool is looked up by name only on first use and is emptied before respawning. The state
    /// is set to achievement only when coming from none, which also hides ads.
    /// </summary>
    public void Show()
    {
        if (poolAchi == null)
        {
            poolAchi = PoolManager.Pools["PoolAchievementItem"];
        }
        poolAchi.ClearAll();
        list_achiObj.Clear();
        if (GameController.instance.subMapState == SubMapState.MAP_STATE_NONE)
        {
            GameController.instance.subMapState = SubMapState.MAP_STATE_ACHIEVEMENT;
            GameController.instance.CheckForHidingAd();
        }
        MainUIManager.instance.ShowSubPanel(base.gameObject);
        RefreshSkull();
        if (listAdded == null)
        {
            listAdded = new List<AchievementType>();
        }
        else
        {
            listAdded.Clear();
        }
        int row = 0;
        // Iterates a copy, so changes to the live dictionary during the loops cannot break
        // enumeration.
        Dictionary<AchievementType, int> achievementData = new Dictionary<AchievementType, int>(GameController.instance.userData.currAchievementData);
        // First pass: types whose current achievement has reached its counter and is not yet
        // claimed. Their object names are prefixed with the running index.
        foreach (AchievementType achievementType in achievementData.Keys)
        {
            AchievementRecord currAchievement = AchievementManager.GetCurrAchievementByType(achievementType);
            if (currAchievement == null)
            {
                continue;
            }
            int progress = achievementData[achievementType];
            AchievementRecord achievement = Singleton<ConfigManager>.instance.configAchievement.GetAchievement(currAchievement.achievementId);
            if (achievement != null && progress >= achievement.counter && !GameController.instance.userData.listAchievedId.Contains(achievement.achievementId))
            {
                UnityEngine.GameObject itemObject = poolAchi.Spawn(itemTrans).gameObject;
                itemObject.name = listAdded.Count + "AchievementItem" + currAchievement.achievementId;
                AchievementItem item = itemObject.GetComponent<AchievementItem>();
                item.transform.parent = gridContainer.transform;
                item.transform.localPosition = new Vector3(0f, row * -113, -50f);
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.Show(currAchievement.achievementId, achievementData[achievementType]);
                // Removing each handler before adding it keeps a reused pooled item subscribed
                // exactly once.
                item.onRewardedAchievement -= OnAchievementRewarded;
                item.onReceivedAchievement -= OnAchievementReceived;
                item.onRewardedAchievement += OnAchievementRewarded;
                item.onReceivedAchievement += OnAchievementReceived;
                listAdded.Add(achievementType);
                row++;
            }
        }
        // Second pass: every other type with a current record, including claimed ones and those
        // whose config lookup failed. This places them below the completed ones.
        foreach (AchievementType achievementType in achievementData.Keys)
        {
            AchievementRecord currAchievement = AchievementManager.GetCurrAchievementByType(achievementType);
            if (currAchievement != null && !listAdded.Contains(achievementType))
            {
                UnityEngine.GameObject itemObject = poolAchi.Spawn(itemTrans).gameObject;
                itemObject.name = "AchievementItem" + currAchievement.achievementId;
                AchievementItem item = itemObject.GetComponent<AchievementItem>();
                item.transform.parent = gridContainer.transform;
                item.transform.localPosition = new Vector3(0f, row * -113, -50f);
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.Show(currAchievement.achievementId, achievementData[achievementType]);
                item.onRewardedAchievement -= OnAchievementRewarded;
                item.onReceivedAchievement -= OnAchievementReceived;
                item.onRewardedAchievement += OnAchievementRewarded;
                item.onReceivedAchievement += OnAchievementReceived;
                list_achiObj.Add(itemObject);
                row++;
            }
        }
        base.gameObject.SetActive(true);
        // Every tweener under the panel restarts from its beginning and plays forward.
        foreach (UITweener tweener in base.gameObject.transform.GetComponentsInChildren<UITweener>())
        {
            tweener.ResetToBeginning();
            tweener.Play(forward: true);
        }
        // Update fires the visibility check when frameCount reaches this value + 1, two frames
        // after Show.
        needRefreshframe = Time.frameCount + 1;
        Debug.Log("needRefreshframe");
        draggablePanel.verticalScrollBar.value = 0f;
    }

    /// <summary>
    /// Instantiates obj and copies its scale, local position and rotation before giving the copy
    /// the same parent.
    /// </summary>
    private UnityEngine.GameObject CloneSingleObj(UnityEngine.GameObject obj)
    {
        UnityEngine.GameObject clone = Object.Instantiate(obj) as UnityEngine.GameObject;
        clone.transform.localScale = obj.transform.localScale;
        clone.transform.localPosition = obj.transform.localPosition;
        clone.transform.eulerAngles = obj.transform.eulerAngles;
        clone.transform.parent = obj.transform.parent;
        return clone;
    }

    /// <summary>
    /// Destroys at once only the objects recorded in list_achiObj, then empties the list.
    /// </summary>
    private void DestroyAllChild()
    {
        int count = list_achiObj.Count;
        for (int i = 0; i < count; i++)
        {
            Object.DestroyImmediate(list_achiObj[i]);
        }
        list_achiObj.Clear();
    }

    /// <summary>
    /// A change in the truncated y × 1000 means the list scrolled; for example, y moving from
    /// 1.2345 to 1.2356 changes 1234 to 1235. The frame test performs the check scheduled by Show
    /// or OnAchievementReceived.
    /// </summary>
    private void Update()
    {
        if (saveY != (int)(draggablePanel.gameObject.transform.localPosition.y * 1000f) || needRefreshframe + 1 == Time.frameCount)
        {
            saveY = (int)(draggablePanel.gameObject.transform.localPosition.y * 1000f);
            RecheckShowHide();
        }
    }
}
