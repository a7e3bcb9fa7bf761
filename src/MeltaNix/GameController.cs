/*
 * Acts as the game's single long-lived controller: it holds the player's record in userData behind
 * properties that raise change events, and it persists that record to PlayerPrefs as
 * delimiter-joined strings. It also runs a frame-polled state machine that moves from splash
 * through the save check to the map and battles. Awake builds defaults and then overlays the local
 * save, and Start queues the first state. Update applies whichever state SwitchState last queued,
 * and on the save-check screen it also steps a small cloud load/save sub-flow driven by dialog and
 * sign-in callbacks. Currency, ammo, boosts, armor, missions and gun overheat change through its
 * methods, which fire the matching events and quest counters, and saving refuses to run after a
 * failed load.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using SimpleJSON;
using UnityEngine;

#endregion Using Directives

namespace MeltaNix
{
    /// <summary>
    /// Contain all information of game, player...
    /// </summary>
    public class GameController : SingletonMono<GameController>
    {
        #region Public Fields

        /// <summary>
        /// Assigned PaymentStore2.GoogleStore as the first step of Awake.
        /// </summary>
        [HideInInspector]
        public PaymentStore2 paymentStore;
        /// <summary>
        /// Update compares gameNextState with gameCurState every frame. When they differ it copies
        /// the current value into gameOldState, adopts the next one and runs that state's entry
        /// code once. Several entry blocks read gameOldState to tell a fresh battle start apart
        /// from a return from the in-game menu.
        /// </summary>
        public GameState gameCurState;
        /// <summary>
        /// SwitchState writes this field. Nothing is applied until Update runs, so if several calls
        /// happen in one frame only the last one takes effect.
        /// </summary>
        public GameState gameNextState;
        public GameState gameOldState;
        [HideInInspector]
        public SubMapState subMapState;
        /// <summary>
        /// Mirrors the last OnApplicationPause argument, and the IGM, LOADING_MAP and ACTION_PHRASE
        /// entries also update it whenever they change the time scale.
        /// </summary>
        [HideInInspector]
        public bool isGamePaused;
        /// <summary>
        /// isGameStarted, isGameEnded and isGameAskRevive together gate the battle pause dialog in
        /// OnApplicationPause. The dialog appears only for a started, unfinished battle that is not
        /// waiting on a revive prompt. Each fresh entry to the action phase from a scene load
        /// clears isGameStarted.
        /// </summary>
        [HideInInspector]
        public bool isGameStarted;
        [HideInInspector]
        public bool isGameEnded;
        [HideInInspector]
        public bool isGameAskRevive;
        /// <summary>
        /// Init points inputManager.player at the player object it spawns.
        /// </summary>
        public TouchCameraController inputManager;
        public PlayerController player;
        public ZombieBase boss;
        public PrefabPool explorerPool;
        public PrefabPool meshPool;
        /// <summary>
        /// When the inspector leaves this empty, Init looks up the component along the scene path
        /// GAARPSAI/ZombiePoolManager.
        /// </summary>
        public ZombiePool zombilePool;
        public SceneController sceneManager;
        /// <summary>
        /// Cloud transfer client. SaveGame and the save-check flow react only to the callback codes
        /// 1 (success) and -3 (failure).
        /// </summary>
        public CloudSaveClient client;
        public FacebookRewardController facebookEventManager;
        public AchievementManager achievementManager;
        public QuestManager questManager;
        public AnalyticsTracker trackingManager;
        public AdmobManager admobManager;
        public AdColonyManager adColonyManager;
        public FreeGoldFacebookDialog sr_GuiFreeGoldFB;
        /// <summary>
        /// EndSceneLoading compares this with SceneId.Map to decide whether the battle's shot
        /// counts are folded into gun overheat.
        /// </summary>
        public SceneId curSceneID;
        [HideInInspector]
        public Transform explorerPrefab;
        /// <summary>
        /// Holds one Time.realtimeSinceStartup mark for each of the three free-spin timers.
        /// SaveGameLocal subtracts the real time elapsed since each mark from
        /// userData.remainFreeSpinTime and then moves the mark to now.
        /// </summary>
        [HideInInspector]
        public float[] lastRealTimeFreeSpin;
        /// <summary>
        /// Three fixed reward bundles. Only the second and third name a gun, and only the third
        /// adds a boost: three uses of DoubleGold.
        /// </summary>
        [HideInInspector]
        public PromoPack promoPacks1 = new PromoPack { goldAmount = 50, cashAmount = 5000, aidKidAmount = 2, grenadeAmount = 2 };
        [HideInInspector]
        public PromoPack promoPacks2 = new PromoPack { gunID = 2, goldAmount = 100, cashAmount = 10000, aidKidAmount = 3, grenadeAmount = 3 };
        [HideInInspector]
        public PromoPack promoPacks3 = new PromoPack { gunID = 3, goldAmount = 200, cashAmount = 20000, aidKidAmount = 5, grenadeAmount = 5, listBoost = { new BoostItem { type = BoostItemType.DoubleGold, amount = 3 } } };
        /// <summary>
        /// Start sets this to true when the quest config has no record for levelQuestMission + 1.
        /// </summary>
        public bool isMaxRank;
        /// <summary>
        /// Accumulated minutes played. DoPreApplicationQuit adds the rounded minutes since
        /// realTimeStartPlayingGame and moves that baseline forward. The total is saved as text so
        /// the long value fits in PlayerPrefs.
        /// </summary>
        [HideInInspector]
        public long playingTimeInMin;
        [HideInInspector]
        public float realTimeStartPlayingGame;
        [HideInInspector]
        public int playingTimeInDay;
        /// <summary>
        /// The stored count is read during Awake's load and then incremented once in Awake, so each
        /// launch that later saves raises the stored count by one.
        /// </summary>
        [HideInInspector]
        public int playingSession;
        [HideInInspector]
        public int enterGiftCodeFailed;
        [HideInInspector]
        public float realTimeLockGiftCode;
        public bool isOpenIntroNewZombie;
        public int consWin;
        public int consWinFullHP;
        public int curMissionSelect;
        public bool endBattle;
        public int countLose;
        /// <summary>
        /// Once this reaches DefaultValues.Default_CountLoseToSale, entering the map state shows a
        /// gun sale when an eligible gun exists and resets the count to 0.
        /// </summary>
        public int countLoseToSale;
        public int countLoseToAd;
        public int idGunRecommand;
        public AnimationLoader animLoader;
        /// <summary>
        /// When false, Awake skips reading the local save and marks the load as successful. The
        /// game then starts from defaults, and saving stays allowed.
        /// </summary>
        public bool isLoadData;
        /// <summary>
        /// Combined with an unfinished tutorial step, this blocks saving in SaveGame and
        /// DoPreApplicationQuit. When it is false, saves go ahead even in the middle of the
        /// tutorial.
        /// </summary>
        public bool isShowFirstPlay;
        public bool isUseCheat;
        public GameObject paymentObj;
        public GameObject goSuperMenu;
        public GameObject goLangChoose;
        public GameObject goPopup;
        public GameObject btnLoad;
        public GameObject btnPlus;
        public GameObject btnSave;
        public GameObject btnSyned;
        public UILabel lbLang;
        /// <summary>
        /// Flag objects indexed by the numeric LanguageCountry value. LangClick treats the flag at
        /// index 0 as the close button, and the goOver marker is placed on the entry for the
        /// current language.
        /// </summary>
        public GameObject[] arrLangOB;
        public GameObject goOver;
        public UILabel lbAcceptBtn;
        public LogoController logoController;
        public UITexture popupTex;
        public GameObject btnGoToPopup;
        [HideInInspector]
        public bool isClickPlay;
        /// <summary>
        /// Sub-state of the cloud save-check flow. Update polls it only while gameCurState is
        /// CHECK_SAVEGAME. Each handled step resets it to NONE before acting, and later callbacks
        /// or dialogs set the next step.
        /// </summary>
        [HideInInspector]
        public CheckLoadDataState checkingLoadDataState;
        /// <summary>
        /// When false and the local load succeeded, AutoShowPopup opens the cloud-load question.
        /// The CHECK_SAVEGAME entry forces it true once any battle has been played; otherwise it
        /// reads the stored isAskedLoadData key.
        /// </summary>
        [HideInInspector]
        public bool isAskedLoadData;
        /// <summary>
        /// False after a failed local load. SaveGameLocal then writes nothing, so a partly read
        /// record cannot replace the stored save, and SaveGame also skips the cloud upload.
        /// </summary>
        [HideInInspector]
        public bool isDataLoadOK;
        /// <summary>
        /// CheckSystemInfo fills this from the device performance level, with the best detail level
        /// first.
        /// </summary>
        public static LodLevel[] supportedLODs;
        /// <summary>
        /// LoadGameLocal sets this after it reads the language and country keys. ResetLang does
        /// nothing until both this and isAutoCountry are true.
        /// </summary>
        [HideInInspector]
        public bool isLoadedCountry;
        [HideInInspector]
        public bool isAutoCountry;
        /// <summary>
        /// AddMissionToData raises this for battle ids 8, 13 and 19 unless userData.isRate5OK is
        /// already set.
        /// </summary>
        [HideInInspector]
        public bool isShowRate;
        public UILabel lbNotify;
        public TweenAlpha tweenAlpha;
        /// <summary>
        /// Becomes true only after the server config POST succeeds and SetCommonConfig has
        /// processed its commonconfig.
        /// </summary>
        [HideInInspector]
        public bool isDownloadConfig;
        /// <summary>
        /// SetCommonConfig fills both version fields: buildVersion from the bundled Version/Build
        /// resource, and serverVersion from the platform's slot in the downloaded version array.
        /// </summary>
        [HideInInspector]
        public int buildVersion;
        [HideInInspector]
        public int serverVersion;
        /// <summary>
        /// Taken from the downloaded config for this platform. When it is true and imageURL is not
        /// empty, the popup picture is downloaded and shown later.
        /// </summary>
        [HideInInspector]
        public bool isHasPopup;
        /// <summary>
        /// Reward figures used by the social dialogs. The like dialog and the first-invite dialog
        /// both show receiveGoldLiked, later invites show receiveCashInvited, and
        /// numPeopleInvitedMax is the target in the invite progress text.
        /// </summary>
        public readonly int receiveGoldLiked = 10;
        public readonly int numPeopleInvitedMax = 5;
        public readonly int receiveGoldInvited = 10;
        public readonly int receiveCashInvited = 5000;
        /// <summary>
        /// Sign-in helper. InitDataPlayerDefault copies its user id into userData.ggid, and the
        /// save-check entry shows btnPlus only while it reports not signed in.
        /// </summary>
        [HideInInspector]
        public GPGSManager gPGSManager = new GPGSManager();
        /// <summary>
        /// The whole player record. The properties below read and write it, LoadGameLocal fills it
        /// from PlayerPrefs, and InitGameData swaps it for a new instance. References to its
        /// collections taken earlier keep pointing at the old record after a reset.
        /// </summary>
        public DataNetworkTransfer.UserSaveData userData = new DataNetworkTransfer.UserSaveData();
        /// <summary>
        /// Seven per-battle flags, all cleared in one call each time the state machine enters
        /// LOADING_MAP.
        /// </summary>
        [HideInInspector]
        public bool[] curBoostItemUsed = new bool[7];
        [HideInInspector]
        public string linkRateInStore = "market://details?id=com.example.zombie";
        [HideInInspector]
        public string idFanpapeFacebook = "YOUR_FACEBOOK_PAGE_ID";
        /// <summary>
        /// Bounds of the linear map between the 0..1 slider and userData.sensitivity, used by both
        /// GetValueSliderSen and SetSensitivity.
        /// </summary>
        public float minSensitivity = 0.1f;
        public float maxSensitivity = 3f;
        /// <summary>
        /// Starts at 2. When the headshot money config is loaded, every level change replaces it
        /// with that config's value for the new level.
        /// </summary>
        public ushort headShotPlusGold = 2;
        public int shotOffHatGold = 2;
        public int shotOffShieldGold = 2;
        public int biasMultiKill = 2;
        public int biasMegaKill = 5;
        /// <summary>
        /// Map positions that currently hold a mission. AddMissionToData adds a position at most
        /// once, and RemoveMission takes it out. This list is not saved.
        /// </summary>
        public List<int> listCurPosMission = new List<int>();
        public float percentLoseReward = DefaultValues.Default_PercentGetMoneyLose;
        /// <summary>
        /// While this list holds any entry, Update ignores the Escape key completely.
        /// </summary>
        public List<GameObject> listBtnBack = new List<GameObject>();
        public bool cameraAnim = true;
        /// <summary>
        /// Seeded with only the low 16 bits of the tick count, so the seed is one of 65536 values.
        /// For example, ticks whose low bits are 0x0005 give seed 5.
        /// </summary>
        public System.Random random = new System.Random((int)System.DateTime.Now.Ticks & 65535);
        /// <summary>
        /// ResetLang copies this into userData.countryCode only when that code is still empty; an
        /// empty value here leaves the country unset.
        /// </summary>
        public string countryAutoDetect = string.Empty;
        /// <summary>
        /// Direction of the cloud flow: true means load from the cloud, false means save to it.
        /// LoadFromCloud and SaveToCloud set it. The sync dialog mode and every result message in
        /// Update and OnCheckSaveGameComplete branch on it.
        /// </summary>
        [HideInInspector]
        public bool isConfirmedLoadData = true;
        /// <summary>
        /// The popup picture and its target link for this platform, both taken from the server
        /// config. GoToPopup opens destURL only when it is not empty.
        /// </summary>
        [HideInInspector]
        public string imageURL = string.Empty;
        [HideInInspector]
        public string destURL = string.Empty;
        public static readonly LodLevel[] defaultLODs = new LodLevel[1];

        #endregion Public Fields

        #region Private Fields

        private bool isWin;

        /// <summary>
        /// The marker tween currently running, kept so MoveOverSelect can finish it before starting
        /// a new one.
        /// </summary>
        private Tweener tweenerMoveOver;

        /// <summary>
        /// My zombie quality.
        /// </summary>
        private ZombieQuality _zombieQuality = ZombieQuality.High;

        /// <summary>
        /// Caches summed skill stats per branch. Entries are filled on first request and never
        /// cleared, so a branch total reflects the skill config as it was on first use.
        /// </summary>
        private Dictionary<int, SkillStats> dicSkillConfig = new Dictionary<int, SkillStats>();

        /// <summary>
        /// Lookup cache for battle configs. GetConfigByID empties it whenever it holds more than
        /// ten entries.
        /// </summary>
        private Dictionary<int, BattleConfig> dicBattleConfig = new Dictionary<int, BattleConfig>();

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Parameterless notifications, each raised after the matching value in userData changes;
        /// listeners must read the new value themselves. The two Invi events are raised only by
        /// AddGameMoneyInvi and AddPayMoneyInvi, which bypass the normal money properties.
        /// </summary>
        public event System.Action AchievementComplete;

        public event System.Action AidKitCountChange;

        public event System.Action AmmoChange;

        public event System.Action ArmorItemChange;

        public event System.Action CurrSkullChange;

        public event System.Action DicMissionChange;

        public event System.Action EquipedItemsChange;

        public event System.Action GamemoneyChange;

        public event System.Action GamemoneyChangeInvi;

        public event System.Action GrenadesCountChange;

        public event System.Action idGunSaleChange;

        public event System.Action InventoryBoostItemChange;

        public event System.Action InventoryChange;

        public event System.Action LevelChange;

        public event System.Action OnZombieQualityChanged;

        public event System.Action PaymoneyChange;

        public event System.Action PaymoneyChangeInvi;

        public event System.Action QuestComplete;

        public event System.Action XPChange;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Gets or sets the aid kit count.
        /// </summary>
        /// <value>The aid kit count.</value>
        [HideInInspector]
        public int aidKitCount
        {
            get
            {
                return userData.aidKitCount;
            }
            // The value is stored without a range check, and AidKitCountChange fires even when the
            // count did not change.
            set
            {
                userData.aidKitCount = value;
                // Status change
                if (AidKitCountChange != null)
                {
                    AidKitCountChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the countLastDayGift.
        /// </summary>
        /// <value>The countLastDayGift code.</value>
        public int countLastDayGift
        {
            // Saved and loaded under the PlayerPrefs key curGiftGot rather than under its own
            // name.
            get
            {
                return this.userData.countLastDayGift;
            }

            set
            {
                this.userData.countLastDayGift = value;
            }
        }

        /// <summary>
        /// My curr skull.
        /// </summary>
        /// <value>My curr skull.</value>
        public int currSkull
        {
            get
            {
                return userData.currSkull;
            }

            set
            {
                userData.currSkull = value;
                // Status change
                if (CurrSkullChange != null)
                {
                    CurrSkullChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the dayFirstGetGift.
        /// </summary>
        /// <value>The dayFirstGetGift code.</value>
        public int dayFirstGetGift
        {
            get
            {
                return this.userData.dayFirstGetGift;
            }

            set
            {
                this.userData.dayFirstGetGift = value;
            }
        }

        /// <summary>
        /// Gets or sets the dayGetFreeFB.
        /// </summary>
        /// <value>The dayGetFreeFB code.</value>
        public int dayGetFreeFB
        {
            get
            {
                return this.userData.dayGetFreeFB;
            }

            set
            {
                this.userData.dayGetFreeFB = value;
            }
        }

        /// <summary>
        /// Gets or sets the game money.
        /// </summary>
        /// <value>
        /// The game money.
        /// </value>
        [HideInInspector]
        public int gameMoney
        {
            // Reading the stored value can throw sexy_falcon_failtodecrypt. The getter then resets
            // cash to 5000, shows an error and stops analytics tracking. Any read that sees more
            // than 25,000,000 also stops tracking, and this check repeats on every read.
            get
            {
                int real = 0;
                try
                {
                    real = userData.gameMoney;
                }
                catch (sexy_falcon_failtodecrypt)
                {
                    userData.gameMoney = real = 5000;
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                            "Error", EffectPaths.GetString("Fail to retrieve data from your device.\n\nYour cash has been reset to 5000."));
                    SingletonMono<GameController>.instance.trackingManager.StopTracking(AnalyticsTracker.StopTrackingReason.FAIL_TO_DECRYPT_GAMEMONEY);
                }
                if (real > 25000000)
                {
                    SingletonMono<GameController>.instance.trackingManager.StopTracking(AnalyticsTracker.StopTrackingReason.GAMEMONEY_OVER_25M);
                }
                return real;
            }

            // Writes first and clamps afterwards, so assigning -30 stores 0. GamemoneyChange fires
            // on every assignment, including one that stores the same value.
            set
            {
                const int minValue = 0;
                userData.gameMoney = value;
                if (userData.gameMoney < minValue)
                {
                    userData.gameMoney = minValue;
                }
                if (GamemoneyChange != null)
                {
                    GamemoneyChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the grenades count.
        /// </summary>
        /// <value>The grenades count.</value>
        [HideInInspector]
        public int grenadesCount
        {
            get
            {
                return userData.grenadesCount;
            }
            set
            {
                userData.grenadesCount = value;
                // Status change
                if (GrenadesCountChange != null)
                {
                    GrenadesCountChange();
                }
            }
        }

        /// <summary>
        /// The id gun sale.
        /// </summary> 
        /// <value> The id gun sale. </value>
        [HideInInspector]
        public int idGunSale
        {
            get
            {
                return userData.idGunSale;
            }

            // Setting this raises idGunSaleChange. IsGunSale, AutoUnlockInventory and
            // UnlockItemGun end a sale by setting it to 0.
            set
            {
                userData.idGunSale = value;
                // Status change
                if (idGunSaleChange != null)
                {
                    idGunSaleChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the first invite was done.
        /// </summary>
        /// <value> Is first invite OK .</value>
        public bool isFirstInvited
        {
            get
            {
                return this.userData.isFirstInvited;
            }

            set
            {
                this.userData.isFirstInvited = value;
            }
        }

        /// <summary>
        /// Gets or sets the isReceiveGoldInvited.
        /// </summary>
        /// <value>The isReceiveGoldInvited code.</value>
        public bool isReceiveGoldInvited
        {
            get
            {
                return this.userData.isReceiveGoldInvited;
            }

            set
            {
                this.userData.isReceiveGoldInvited = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the gold for liking was received.
        /// </summary>
        /// <value> Is receive gold like .</value>
        public bool isReceiveGoldLiked
        {
            get
            {
                return this.userData.isReceiveGoldLiked;
            }

            set
            {
                this.userData.isReceiveGoldLiked = value;
            }
        }

        /// <summary>
        /// Gets or sets the current mission.
        /// </summary>
        /// <value> Current mission.</value>
        public int CurMis
        {
            // Lives directly in PlayerPrefs under CurMis with a default of 1, outside userData.
            // SaveGameLocal, LoadGameLocal and ClearDataLocal therefore never touch it. Start sets
            // it back to 1 while the tutorial is unfinished.
            get { return PlayerPrefs.GetInt("CurMis", 1); }
            set { PlayerPrefs.SetInt("CurMis", value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GameController"/> is win.
        /// </summary>
        /// <value>
        ///   <c>true</c> if win; otherwise, <c>false</c>.
        /// </value>
        public bool IsWin
        {
            get { return isWin; }
            // Setting true also asks the main UI event handler to record the last hit; setting
            // false only stores the flag.
            set
            {
                isWin = value;
                if (isWin)
                {
                    SingletonMono<MainUIManager>.instance.mainUIController.mainUIEvent.SetLastHit();
                }
            }
        }

        /// <summary>
        /// Gets or sets the lang use by country.
        /// </summary>
        /// <value>
        /// The lang use by country.
        /// </value>
        public LanguageCountry langUseByCountry
        {
            // Stored as an int in userData.langUse and cast on the way out. The same number also
            // serves as the index into arrLangOB.
            get
            {
                return (LanguageCountry)userData.langUse;
            }

            set
            {
                userData.langUse = (int)value;
            }
        }

        /// <summary>
        /// Player level
        /// </summary>
        [HideInInspector]
        public int level
        {
            get
            {
                return userData.level;
            }
            // Each assignment runs AddArmor and AutoUnlockInventory against the new level,
            // refreshes headShotPlusGold from the headshot money config, and then raises
            // LevelChange. Because of this, InitDataPlayerDefault and LoadGameLocal trigger the
            // armor and unlock checks simply by assigning level.
            set
            {
                userData.level = value;
                AddArmor();
                AutoUnlockInventory();

                if (Singleton<ConfigManager>.instance.configMoneyHeadShot != null)
                {
                    this.headShotPlusGold = Singleton<ConfigManager>.instance.configMoneyHeadShot.GetGoldAtCombo(value);
                }
                // Status change
                if (LevelChange != null)
                {
                    LevelChange();
                }
            }
        }

        /// <summary>
        /// My level quest mission.
        /// </summary>
        /// <value>My level quest mission.</value>
        public int levelQuestMission
        {
            get { return userData.levelQuestMission; }
            // Copies the value into level through the level setter. In LoadGameLocal this runs
            // after the level key was read, so a saved levelQuestMission wins: a save holding
            // level 7 and levelQuestMission 5 loads as level 5.
            set
            {
                userData.levelQuestMission = value;
                level = levelQuestMission;
            }
        }

        /// <summary>
        /// Gets or sets the moneyGameReward.
        /// </summary>
        /// <value>The moneyGameReward.</value>
        public int moneyGameRewardLimit
        {
            get
            {
                return this.userData.moneyGameRewardLimit;
            }

            set
            {
                this.userData.moneyGameRewardLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the numPeopleInvited.
        /// </summary>
        /// <value>The number of people invited.</value>
        public int numPeopleInvited
        {
            get
            {
                return this.userData.numPeopleInvited;
            }

            set
            {
                this.userData.numPeopleInvited = value;
            }
        }

        /// <summary>
        /// Gets or sets the pay money.
        /// </summary>
        /// <value>
        /// The pay money.
        /// </value>
        [HideInInspector]
        public int payMoney
        {
            // Same recovery pattern as gameMoney, except gold is reset to 0 and the analytics stop
            // threshold is 50,000.
            get
            {
                int real = 0;
                try
                {
                    real = userData.payMoney;
                }
                catch (sexy_falcon_failtodecrypt)
                {
                    SingletonMono<GameController>.instance.trackingManager.StopTracking(AnalyticsTracker.StopTrackingReason.FAIL_TO_DECRYPT_PAYMONEY);
                    userData.payMoney = real = 0;
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                            "Error", EffectPaths.GetString("Fail to retrieve data from your device.\nYour gold has been reset to 0."));
                }
                if (real > 50000)
                {
                    SingletonMono<GameController>.instance.trackingManager.StopTracking(AnalyticsTracker.StopTrackingReason.PAYMONEY_OVER_50K);
                }
                return real;
            }

            // Unlike the gameMoney setter, this one does not clamp, so a negative value is stored
            // as given. AddPayMoney is the path that checks the balance before a spend.
            set
            {
                userData.payMoney = value;

                // Status change
                if (PaymoneyChange != null)
                {
                    PaymoneyChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tapjoy money.
        /// </summary>
        /// <value>
        /// The tapjoy money.
        /// </value>
        [HideInInspector]
        public int tapjoyMoney
        {
            get
            {
                return userData.tapjoyMoney;
            }

            set
            {
                userData.tapjoyMoney = value;
            }
        }

        /// <summary>
        /// Player XP
        /// </summary>
        [HideInInspector]
        public int XP
        {
            get
            {
                return userData.XP;
            }
            set
            {
                userData.XP = value;
                // Status change
                if (XPChange != null)
                {
                    XPChange();
                }
            }
        }

        /// <summary>
        /// Gets or sets my zombie quality.
        /// </summary>
        /// <value>My zombie quality.</value>
        public ZombieQuality zombieQuality
        {
            get
            {
                return _zombieQuality;
            }
            // Any assignment queues LOADING_MAP, so the map reloads even when the same quality is
            // set again.
            set
            {
                _zombieQuality = value;
                // Status change
                if (OnZombieQualityChanged != null)
                {
                    OnZombieQualityChanged();
                }
                SwitchState(GameState.GAME_STATE_LOADING_MAP);
            }
        }

        #endregion Public Properties

        /// <summary>
        /// Grants a first armor piece once. It acts only when the player owns no armor and has
        /// reached DefaultValues.Default_LevelGetArmor. It walks the armor config in its stored
        /// order, adds the first record not already owned at level 1 with level-1 full durability,
        /// equips it and stops after that one. The checks read the singleton instance rather than
        /// this object.
        /// </summary>
        private void AddArmor()
        {
            if (SingletonMono<GameController>.instance.userData.armor.Count == 0 && SingletonMono<GameController>.instance.level >= DefaultValues.Default_LevelGetArmor)
            {
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    // The level setter reaches this method from Awake through
                    // InitDataPlayerDefault, so the armor config is loaded here if it is still
                    // missing.
                    Singleton<ConfigManager>.instance.Init();
                }
                foreach (ArmorConfigRecord recordArmor in Singleton<ConfigManager>.instance.configPlayerArmor.GetAllConfigRecord())
                {
                    if (!userData.armor.ContainsKey(recordArmor.ID))
                    {
                        Debug.Log("AddArmor " + recordArmor.ID);
                        // Add new record in dictionary
                        ArmorData infoArmor = new ArmorData();
                        infoArmor.level = 1;
                        infoArmor.durability = recordArmor.GetTotalArmor(1);
                        userData.armor.Add(recordArmor.ID, infoArmor);
                        userData.curArmor = recordArmor.ID;
                        if (ArmorItemChange != null)
                        {
                            ArmorItemChange();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds uses of a boost, stored under the boost's enum value. Unknow and NeverReload behave
        /// as owned-or-not: once the stored amount is above 0, further grants are dropped. Other
        /// types add without a cap, so 2 DoubleGold plus 3 gives 5.
        /// </summary>
        public void AddBoostItems(BoostItemType boostItems, int amount)
        {
            int boostIndex = (int)boostItems;
            int curAmount = 0;
            if (userData.inventoryBoostItem.ContainsKey(boostIndex))
            {
                curAmount = userData.inventoryBoostItem[boostIndex];
            }

            if (boostItems == BoostItemType.Unknow || boostItems == BoostItemType.NeverReload)
            {
                if (curAmount > 0)
                {
                    return;
                }
            }

            curAmount += amount;

            // Indexer assignment creates the entry when this boost was never stored before.
            userData.inventoryBoostItem[boostIndex] = curAmount;

            if (InventoryBoostItemChange != null)
            {
                InventoryBoostItemChange();
            }
        }

        /// <summary>
        /// Maps shop item ids 10 to 16 onto boost types in enum order. Any other id is ignored with
        /// no signal to the caller.
        /// </summary>
        public void AddBoostItems(int itemID, int amount)
        {
            switch (itemID)
            {
                case 10:
                    AddBoostItems(BoostItemType.NoLimitBullet, amount);
                    break;

                case 11:
                    AddBoostItems(BoostItemType.NeverReload, amount);
                    break;

                case 12:
                    AddBoostItems(BoostItemType.IncreaseDamage50, amount);
                    break;

                case 13:
                    AddBoostItems(BoostItemType.IncreaseFireSpeed30, amount);
                    break;

                case 14:
                    AddBoostItems(BoostItemType.DoubleGold, amount);
                    break;

                case 15:
                    AddBoostItems(BoostItemType.DoubleXP, amount);
                    break;

                case 16:
                    AddBoostItems(BoostItemType.DoubleFatalRate, amount);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Adds spare ammo for a gun, starting from 0 when the gun has no entry. bulletAdd may be
        /// negative, and the result is not clamped here.
        /// </summary>
        public void AddBulletGun(int idGun, int bulletAdd)
        {
            int currentBullet = 0;
            if (userData.ammoInventory.ContainsKey(idGun))
            {
                currentBullet = userData.ammoInventory[idGun];
            }
            userData.ammoInventory[idGun] = currentBullet + bulletAdd;
            if (AmmoChange != null)
            {
                AmmoChange();
            }
        }

        /// <summary>
        /// Adds each stat of config into configTotal in place. GetTotalSkillByBranch uses it to
        /// build branch totals.
        /// </summary>
        private void AddConfig(SkillStats configTotal, SkillStats config)
        {
            configTotal.totalDam += config.totalDam;
            configTotal.areaOfEffect += config.areaOfEffect;
            configTotal.numChain += config.numChain;
            configTotal.timeAlive += config.timeAlive;
            configTotal.damPerSecond += config.damPerSecond;
            configTotal.HP += config.HP;
            configTotal.specialEff += config.specialEff;
        }

        /// <summary>
        /// Gains go through the gameMoney setter and advance the GameMoney quest counter by the
        /// full amount. Spends apply only when the balance covers them: with 100 cash, -80 leaves
        /// 20, while -120 changes nothing and opens the not-enough-money dialog unless it is
        /// already showing. A value of 0 does nothing, and decrypt failures are caught and ignored.
        /// </summary>
        public void AddGameMoney(int value)
        {
            try
            {
                if (value > 0)
                {
                    // add money
                    gameMoney += value;
                    if (gameMoney < 0)
                    {
                        gameMoney = int.MaxValue;
                    }
                    GameController.instance.questManager.Counter(QuestType.GameMoney, -1, value);
                }
                else if (value < 0)
                {
                    // substract money
                    if (gameMoney + value >= 0)
                        gameMoney += value;
                    else
                    {
                        if (!SingletonMono<MainUIManager>.instance.dialogNotEnoughController.isShowing)
                            SingletonMono<MainUIManager>.instance.Show<NotEnoughMoneyDialog>(SingletonMono<MainUIManager>.instance.dialogNotEnoughController, MoneyTypes.eTypeMoney.GameMoney);
                    }
                }
            }
            catch (sexy_falcon_failtodecrypt)
            {
            }
        }

        /// <summary>
        /// Changes cash through the stored data directly, bypassing the property. That means
        /// GamemoneyChange does not fire, and only the separate "Invi" event tells listeners.
        /// </summary>
        public void AddGameMoneyInvi(int value)
        {
            try
            {
                userData.gameMoney += value;
                // A negative result after adding a gain is overflow and is pinned to int.MaxValue;
                // after a spend past the balance it is clamped to 0.
                if (userData.gameMoney < 0)
                {
                    userData.gameMoney = value > 0 ? int.MaxValue : 0;
                }
                // Status change
                if (GamemoneyChangeInvi != null)
                {
                    GamemoneyChangeInvi();
                }
                // The quest counter receives the signed value, so a spend made through this method
                // passes a negative amount.
                GameController.instance.questManager.Counter(QuestType.GameMoney, -1, value);
            }
            catch (sexy_falcon_failtodecrypt)
            {
                // A decrypt failure here wipes local storage and resets the record to defaults
                // through ClearData.
                GameController.instance.ClearData();
            }
        }

        /// <summary>
        /// Places a mission on the map keyed by its position, replacing any mission already stored
        /// there. A battleInfoID of 0 is ignored. iconID and idPosition are cast to byte, so values
        /// above 255 wrap; for example, 260 becomes 4.
        /// </summary>
        public void AddMissionToData(int battleInfoID, int iconID, int idPosition)
        {
            if (battleInfoID != 0)
            {
                BattleIconSlot mission = new BattleIconSlot(battleInfoID, (byte)iconID, (byte)idPosition);
                userData.dicMission[mission.idPosition] = mission;
                if (!listCurPosMission.Contains(idPosition))
                {
                    listCurPosMission.Add(idPosition);
                }

                // Show rate
                if (battleInfoID == 8 || battleInfoID == 13 || battleInfoID == 19)
                {
                    // For these battles, isShowRate ends up as the inverse of userData.isRate5OK.
                    isShowRate = true && !SingletonMono<GameController>.instance.userData.isRate5OK;
                }
            }
        }

        /// <summary>
        /// Gold counterpart of AddGameMoney, without the quest counter. A spend larger than the
        /// balance is refused and opens the not-enough dialog for PayMoney. A decrypt failure
        /// clears all local data.
        /// </summary>
        public void AddPayMoney(int value)
        {
            try
            {
                if (value > 0)
                {
                    // add gold
                    payMoney += value;
                }
                else if (value < 0)
                {
                    // substract gold
                    if (payMoney + value >= 0)
                        payMoney += value;
                    else
                    {
                        if (!SingletonMono<MainUIManager>.instance.dialogNotEnoughController.isShowing)
                            SingletonMono<MainUIManager>.instance.Show<NotEnoughMoneyDialog>(SingletonMono<MainUIManager>.instance.dialogNotEnoughController, MoneyTypes.eTypeMoney.PayMoney);
                    }
                }
            }
            catch (sexy_falcon_failtodecrypt)
            {
                GameController.instance.ClearData();
            }
        }

        /// <summary>
        /// Writes gold straight into userData, skipping the payMoney getter's checks and its
        /// setter. PaymoneyChange therefore does not fire, only PaymoneyChangeInvi tells listeners,
        /// and the result is not clamped.
        /// </summary>
        public void AddPayMoneyInvi(int value)
        {
            userData.payMoney += value;
            // Status change
            if (PaymoneyChangeInvi != null)
            {
                PaymoneyChangeInvi();
            }
        }

        /// <summary>
        /// Keeps a rolling list of at most 100 codes: when 100 are stored, the oldest is dropped
        /// before the new one is appended. Duplicate codes are not filtered here.
        /// </summary>
        public void AddUsedGiftCode(string value)
        {
            while (this.userData.usedGiftCode.Count >= 100)
            {
                this.userData.usedGiftCode.RemoveAt(0);
            }

            this.userData.usedGiftCode.Add(value);
        }

        /// <summary>
        /// After the delay, a player who has not been asked is asked about loading cloud data; a
        /// save that failed to load keeps its error box instead.
        /// </summary>
        private IEnumerator AutoShowPopup(float time)
        {
            yield return new WaitForSeconds(time);
            if (!this.isAskedLoadData && this.isDataLoadOK)
            {
                LoadFromCloud();
            }
        }

        /// <summary>
        /// Marks every gun whose levelUnlock is at or below the current level as unlocked, storing
        /// the level at which it unlocked. Each newly unlocked gun joins GunSaleManager.listIDGun,
        /// the pool the map state draws sales from, and a sale running on that gun ends. Guns
        /// already in unlockinventory are skipped, so repeated level changes do not add them again.
        /// </summary>
        private void AutoUnlockInventory()
        {
            if (Singleton<ConfigManager>.instance.configItem == null)
            {
                Singleton<ConfigManager>.instance.Init();
            }
            foreach (GunConfig record in Singleton<ConfigManager>.instance.configItem.GetAllConfig())
            {
                if (record.levelUnlock <= this.level)
                {
                    if (!this.userData.unlockinventory.ContainsKey(record.idItem))
                    {
                        this.userData.unlockinventory[record.idItem] = this.level;
                        GunSaleManager.listIDGun.Add(record.idItem);
                        if (this.idGunSale == record.idItem)
                        {
                            this.idGunSale = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unity method that called first.
        /// </summary>
        void Awake()
        {
            // Order matters here. Defaults are built first so every collection exists, then the
            // local save overlays them, and only after that is the sale pool cleared.
            paymentStore = PaymentStore2.GoogleStore;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // The intro movie plays only when no SessionId has been saved or the saved one is
            // negative, which is the case on a fresh install or after ClearDataLocal.
            if (!PlayerPrefs.HasKey("SessionId") || PlayerPrefs.GetInt("SessionId") < 0)
            {
                Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.Hidden);
            }
            // Sets supportedLODs and the physics step before any other setup runs.
            CheckSystemInfo();
            gameCurState = GameState.GAME_STATE_SPLASH;
            gameNextState = GameState.GAME_STATE_SPLASH;
            // The load that follows writes only keys that exist in PlayerPrefs, so any key that
            // was never saved keeps the default set here.
            InitDataPlayerDefault();
            // The default-building and loading steps assign level, which runs AutoUnlockInventory
            // and fills GunSaleManager.listIDGun. Clearing that list right after the load means
            // only guns unlocked later in this session become sale candidates.
            if (isLoadData)
            {
                // A failed load leaves isDataLoadOK false, which blocks every later save.
                isDataLoadOK = SingletonMono<GameController>.instance.LoadGame();
            }
            else
            {
                isDataLoadOK = true;
            }

            // sale gun config
            GunSaleManager.listIDGun.Clear();

            animLoader = new AnimationLoader();
            CurrentSceneTracker sceneTracker = SingletonMono<CurrentSceneTracker>.instance;
            // Starting in any scene other than DeathzoneCity or Map queues FASTLOGIN. That state
            // reloads the open battle scene, and Start then leaves the state as it is.
            if (sceneTracker.sceneID != SceneId.DeathzoneCity && sceneTracker.sceneID != SceneId.Map)
            {
                gameNextState = GameState.GAME_STATE_FASTLOGIN;
            }

            // Loading events feed analytics and EndSceneLoading; the latter folds battle shot
            // counts into overheat when the map finishes loading.
            SingletonMono<LoadingManager>.instance.LoadingSceneStart += trackingManager.StartSceneLoading;
            SingletonMono<LoadingManager>.instance.LoadingSceneEnd += EndSceneLoading;

            // Baseline for playingTimeInMin. playingSession was already loaded above, so this
            // increment counts the current launch.
            realTimeStartPlayingGame = Time.realtimeSinceStartup;
            playingSession++;
        }

        /// <summary>
        /// Buy many bullet and add to gun.
        /// </summary>
        /// <param name="idItem"></param>
        public void BuySomeBullet(int idItem)
        {
            // The price comes from the upgrade record for the gun's owned level, or level 1 when
            // the gun is not owned. ammoPriceType 2 charges cash (gameMoney); any other value
            // charges gold (payMoney). If money is short, a notice shows and nothing is bought.
            // Otherwise one clipSize of spare ammo is added, analytics logs the purchase and the
            // AmmoGun quest counter advances.
            int curLevelItem = 1;
            if (SingletonMono<GameController>.instance.userData.inventory.ContainsKey(idItem))
            {
                curLevelItem = SingletonMono<GameController>.instance.userData.inventory[idItem];
            }
            UpgradeItemConfigRecord record = Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(idItem, curLevelItem);

            if (record != null)
            {
                try
                {
                    if (record.ammoPriceType == 2)
                    {
                        if (SingletonMono<GameController>.instance.gameMoney < record.ammoPrice)
                        {
                            SingletonMono<MainUIManager>.instance.ShowNotice();
                            return;
                        }

                        SingletonMono<GameController>.instance.AddGameMoney(-record.ammoPrice);
                    }
                    else
                    {
                        if (SingletonMono<GameController>.instance.payMoney < record.ammoPrice)
                        {
                            SingletonMono<MainUIManager>.instance.ShowNotice();
                            return;
                        }

                        SingletonMono<GameController>.instance.AddPayMoney(-record.ammoPrice);
                    }
                }
                catch (sexy_falcon_failtodecrypt)
                {
                    GameController.instance.ClearData();
                }

                AddBulletGun(idItem, record.clipSize);
                trackingManager.AmmoPurchased(record);

                GameController.instance.questManager.Counter(QuestType.AmmoGun, idItem);
            }
        }

        /// <summary>
        /// Calls the achivement complete.
        /// </summary>
        public void CallAchievementComplete()
        {
            if (AchievementComplete != null)
            {
                AchievementComplete();
            }
        }

        /// <summary>
        /// Calls the quest complete.
        /// </summary>
        public void CallQuestComplete()
        {
            if (QuestComplete != null)
            {
                QuestComplete();
            }
        }

        /// <summary>
        /// Check whether ammo can be bought for the gun.
        /// </summary>
        /// <param name="idItem"></param>
        public bool CheckCanBuySomeBullet(int idItem)
        {
            // Applies the same price choice as BuySomeBullet without charging. Returns false when
            // no record exists for the gun and level, when the chosen currency is short, or after
            // a decrypt failure, which also wipes local data.
            int curLevelItem = 1;
            if (SingletonMono<GameController>.instance.userData.inventory.ContainsKey(idItem))
            {
                curLevelItem = SingletonMono<GameController>.instance.userData.inventory[idItem];
            }
            UpgradeItemConfigRecord record = Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(idItem, curLevelItem);

            if (record == null)
            {
                return false;
            }
            else
            {
                try
                {
                    if (record.ammoPriceType == 2)
                    {
                        if (SingletonMono<GameController>.instance.gameMoney < record.ammoPrice)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (SingletonMono<GameController>.instance.payMoney < record.ammoPrice)
                        {
                            return false;
                        }
                    }
                }
                catch (sexy_falcon_failtodecrypt)
                {
                    GameController.instance.ClearData();
                    return false;
                }
            }
            return true;
        }

        public void CheckForHidingAd()
        {
            if (SingletonMono<GameController>.instance.userData.userType == 1)
            {
                if (gameCurState == GameState.GAME_STATE_MAP || gameNextState == GameState.GAME_STATE_MAP)
                {
                    if (SingletonMono<GameController>.instance.subMapState != SubMapState.MAP_STATE_NONE)
                    {
                        return;
                    }
                }
            }
        }

        public void CheckForShowingAd()
        {
            if (SingletonMono<GameController>.instance.userData.userType == 1)
            {
                if (gameCurState == GameState.GAME_STATE_MAP || gameNextState == GameState.GAME_STATE_MAP)
                {
                    if (SingletonMono<GameController>.instance.subMapState == SubMapState.MAP_STATE_NONE)
                    {
                        Debug.Log("<color=yellow>Check for showing ad !!!</color>");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for a positive stored amount; a missing entry counts as 0.
        /// </summary>
        public bool CheckHaveBoostItems(BoostItemType boostItems)
        {
            int boostIndex = (int)boostItems;
            int curAmount = 0;
            if (userData.inventoryBoostItem.ContainsKey(boostIndex))
            {
                curAmount = userData.inventoryBoostItem[boostIndex];
            }

            if (curAmount <= 0)
            {
                return false;
            }

            return true;
        }

        internal bool CheckHaveGun(int idGunRecommend)
        {
            // Ownership means having an entry in inventory at any level. AutoUnlockInventory and
            // UnlockItemGun write only unlockinventory, so unlocking alone does not make a gun
            // owned.
            return userData.inventory.ContainsKey(idGunRecommend);
        }

        public static void CheckSystemInfo()
        {
            // High-performance devices get Hi and Med detail with a 0.02 s physics step, which is
            // 50 steps per second. Medium devices get Med and Lo, and all others only Lo, both
            // with 0.03 s, about 33 steps per second. The method is static, so it runs without an
            // instance.
            DevicePerformance.PerformanceLevel level = DevicePerformance.instance.performanceLevel;

            if (level == DevicePerformance.PerformanceLevel.High)
            {
                supportedLODs = new LodLevel[] { LodLevel.Hi, LodLevel.Med };
                Time.fixedDeltaTime = 0.02f;
            }
            else if (level == DevicePerformance.PerformanceLevel.Medium)
            {
                supportedLODs = new LodLevel[] { LodLevel.Med, LodLevel.Lo };
                Time.fixedDeltaTime = 0.03f;
            }
            else
            {
                supportedLODs = new LodLevel[] { LodLevel.Lo };
                Time.fixedDeltaTime = 0.03f;
            }
        }

        /// <summary>
        /// Check usedGiftCode
        /// </summary>
        /// <returns>True if used</returns>
        public bool CheckUsedGiftCode(string value)
        {
            // Linear, case-sensitive exact match over the stored codes, of which AddUsedGiftCode
            // keeps at most 100.
            foreach (string s in this.userData.usedGiftCode)
            {
                if (s.Equals(value))
                {
                    return true;
                }
            }

            return false;
        }

        public void ChooseLangClick()
        {
            // Opens the language chooser and snaps the marker, without animation, onto the flag at
            // the current language's index.
            goLangChoose.SetActive(true);
            goOver.transform.position = arrLangOB[(int) langUseByCountry].transform.position;
        }

        public void ClearData()
        {
            // Clears only local storage and the in-memory record; the cloud client is not called.
            ClearDataLocal();
        }

        /// <summary>
        /// Clear all local data.
        /// </summary>
        public void ClearDataLocal()
        {
            // Deletes every key that SaveGameLocal writes, then rebuilds userData from defaults
            // through InitGameData. The CurMis and isAskedLoadData keys are not in the list, so
            // they keep their values. The last group calls DeleteKey without HasKey, which
            // PlayerPrefs accepts for keys that are absent.
            if (PlayerPrefs.HasKey("udid"))
            {
                PlayerPrefs.DeleteKey("udid");
            }
            if (PlayerPrefs.HasKey("fbid"))
            {
                PlayerPrefs.DeleteKey("fbid");
            }
            if (PlayerPrefs.HasKey("twid"))
            {
                PlayerPrefs.DeleteKey("twid");
            }
            if (PlayerPrefs.HasKey("ggid"))
            {
                PlayerPrefs.DeleteKey("ggid");
            }
            if (PlayerPrefs.HasKey("userType"))
            {
                PlayerPrefs.DeleteKey("userType");
            }

            if (PlayerPrefs.HasKey("isSynchonized"))
            {
                PlayerPrefs.DeleteKey("isSynchonized");
            }

            if (PlayerPrefs.HasKey("gameMoney"))
            {
                PlayerPrefs.DeleteKey("gameMoney");
            }

            if (PlayerPrefs.HasKey("payMoney"))
            {
                PlayerPrefs.DeleteKey("payMoney");
            }

            if (PlayerPrefs.HasKey("tapjoyMoney"))
            {
                PlayerPrefs.DeleteKey("tapjoyMoney");
            }

            if (PlayerPrefs.HasKey("level"))
            {
                PlayerPrefs.DeleteKey("level");
            }

            if (PlayerPrefs.HasKey("XP"))
            {
                PlayerPrefs.DeleteKey("XP");
            }

            if (PlayerPrefs.HasKey("grenadesCount"))
            {
                PlayerPrefs.DeleteKey("grenadesCount");
            }

            if (PlayerPrefs.HasKey("aidKitCount"))
            {
                PlayerPrefs.DeleteKey("aidKitCount");
            }

            if (PlayerPrefs.HasKey("curLevelBossMission"))
            {
                PlayerPrefs.DeleteKey("curLevelBossMission");
            }

            if (PlayerPrefs.HasKey("inventory"))
            {
                PlayerPrefs.DeleteKey("inventory");
            }

            if (PlayerPrefs.HasKey("equipedItems"))
            {
                PlayerPrefs.DeleteKey("equipedItems");
            }

            if (PlayerPrefs.HasKey("dicMissionV2"))
            {
                PlayerPrefs.DeleteKey("dicMissionV2");
            }

            if (PlayerPrefs.HasKey("armor"))
            {
                PlayerPrefs.DeleteKey("armor");
            }

            if (PlayerPrefs.HasKey("_curArmor"))
            {
                PlayerPrefs.DeleteKey("_curArmor");
            }

            if (PlayerPrefs.HasKey("inventoryBoostItem"))
            {
                PlayerPrefs.DeleteKey("inventoryBoostItem");
            }

            if (PlayerPrefs.HasKey("listAchievementId"))
            {
                PlayerPrefs.DeleteKey("listAchievementId");
            }

            if (PlayerPrefs.HasKey("currAchievementData"))
            {
                PlayerPrefs.DeleteKey("currAchievementData");
            }

            if (PlayerPrefs.HasKey("unlockinventory"))
            {
                PlayerPrefs.DeleteKey("unlockinventory");
            }

            if (PlayerPrefs.HasKey("levelQuestMission"))
            {
                PlayerPrefs.DeleteKey("levelQuestMission");
            }

            if (PlayerPrefs.HasKey("questMissionData"))
            {
                PlayerPrefs.DeleteKey("questMissionData");
            }

            if (PlayerPrefs.HasKey("currSkull"))
            {
                PlayerPrefs.DeleteKey("currSkull");
            }

            if (PlayerPrefs.HasKey("questReceivedStatus"))
            {
                PlayerPrefs.DeleteKey("questReceivedStatus");
            }

            if (PlayerPrefs.HasKey("questLoopCount"))
            {
                PlayerPrefs.DeleteKey("questLoopCount");
            }

            if (PlayerPrefs.HasKey("achievementLoopCount"))
            {
                PlayerPrefs.DeleteKey("achievementLoopCount");
            }

            if (PlayerPrefs.HasKey("lastTimeOpenStarterPack"))
            {
                PlayerPrefs.DeleteKey("lastTimeOpenStarterPack");
            }

            if (PlayerPrefs.HasKey("lastTimeFreeSpin"))
            {
                PlayerPrefs.DeleteKey("lastTimeFreeSpin");
            }

            if (PlayerPrefs.HasKey("remainFreeSpinTime"))
            {
                PlayerPrefs.DeleteKey("remainFreeSpinTime");
            }

            if (PlayerPrefs.HasKey("playBatleTime"))
            {
                PlayerPrefs.DeleteKey("playBatleTime");
            }

            if (PlayerPrefs.HasKey("isShowedStarterPack"))
            {
                PlayerPrefs.DeleteKey("isShowedStarterPack");
            }

            if (PlayerPrefs.HasKey("isBoughtStarterPack"))
            {
                PlayerPrefs.DeleteKey("isBoughtStarterPack");
            }

            if (PlayerPrefs.HasKey("playFreeSpinTime"))
            {
                PlayerPrefs.DeleteKey("playFreeSpinTime");
            }

            if (PlayerPrefs.HasKey("langUse2"))
            {
                PlayerPrefs.DeleteKey("langUse2");
            }

            if (PlayerPrefs.HasKey("countryCode2"))
            {
                PlayerPrefs.DeleteKey("countryCode2");
            }

            if (PlayerPrefs.HasKey("dayFirstGetGift"))
            {
                PlayerPrefs.DeleteKey("dayFirstGetGift");
            }

            if (PlayerPrefs.HasKey("curGiftGot"))
            {
                PlayerPrefs.DeleteKey("curGiftGot");
            }

            if (PlayerPrefs.HasKey("isRate5OK"))
            {
                PlayerPrefs.DeleteKey("isRate5OK");
            }

            if (PlayerPrefs.HasKey("isReceiveGoldLiked"))
            {
                PlayerPrefs.DeleteKey("isReceiveGoldLiked");
            }
            if (PlayerPrefs.HasKey("isFirstInvited"))
            {
                PlayerPrefs.DeleteKey("isFirstInvited");
            }
            if (PlayerPrefs.HasKey("isReceiveGoldInvited"))
            {
                PlayerPrefs.DeleteKey("isReceiveGoldInvited");
            }
            if (PlayerPrefs.HasKey("numPeopleInvited"))
            {
                PlayerPrefs.DeleteKey("numPeopleInvited");
            }
            if (PlayerPrefs.HasKey("dayGetFreeFB"))
            {
                PlayerPrefs.DeleteKey("dayGetFreeFB");
            }
            if (PlayerPrefs.HasKey("usedGiftCode"))
            {
                PlayerPrefs.DeleteKey("usedGiftCode");
            }

            if (PlayerPrefs.HasKey("SessionId"))
            {
                PlayerPrefs.DeleteKey("SessionId");
            }
            if (PlayerPrefs.HasKey("IsFirstIAPSession"))
            {
                PlayerPrefs.DeleteKey("IsFirstIAPSession");
            }
            if (PlayerPrefs.HasKey("NumberOf100Pack"))
            {
                PlayerPrefs.DeleteKey("NumberOf100Pack");
            }
            if (PlayerPrefs.HasKey("NumberOf50Pack"))
            {
                PlayerPrefs.DeleteKey("NumberOf50Pack");
            }
            if (PlayerPrefs.HasKey("SkipTracking"))
            {
                PlayerPrefs.DeleteKey("SkipTracking");
            }
            if (PlayerPrefs.HasKey("playingTimeInMin"))
            {
                PlayerPrefs.DeleteKey("playingTimeInMin");
            }
            if (PlayerPrefs.HasKey("playingTimeInDay"))
            {
                PlayerPrefs.DeleteKey("playingTimeInDay");
            }
            if (PlayerPrefs.HasKey("playingSession"))
            {
                PlayerPrefs.DeleteKey("playingSession");
            }
            if (PlayerPrefs.HasKey("enterGiftCodeFailed"))
            {
                PlayerPrefs.DeleteKey("enterGiftCodeFailed");
            }
            if (PlayerPrefs.HasKey("realTimeLockGiftCode"))
            {
                PlayerPrefs.DeleteKey("realTimeLockGiftCode");
            }
            PlayerPrefs.DeleteKey("_tutorialStep");
            PlayerPrefs.DeleteKey("ammoInventory");
            PlayerPrefs.DeleteKey("countBattleInit");
            PlayerPrefs.DeleteKey("curIndexMission");
            PlayerPrefs.DeleteKey("dataEvent");
            PlayerPrefs.DeleteKey("dataPreviewZombie");
            PlayerPrefs.DeleteKey("dayHaveBonusMission");
            PlayerPrefs.DeleteKey("eventItems");
            PlayerPrefs.DeleteKey("idGunSale");
            PlayerPrefs.DeleteKey("inventoryOverHeat");
            PlayerPrefs.DeleteKey("isAutoBuyAmmo");
            PlayerPrefs.DeleteKey("isEnableSoundBG");
            PlayerPrefs.DeleteKey("isEnableSoundEffect");
            PlayerPrefs.DeleteKey("listBattleWaitInit");
            PlayerPrefs.DeleteKey("moneyGameRewardLimit");
            PlayerPrefs.DeleteKey("sensitivity");
            PlayerPrefs.DeleteKey("showDamageType");
            PlayerPrefs.DeleteKey("timeSaleEnd");
            // Resetting the in-memory record keeps the running session in step with the wiped
            // storage; otherwise the next save would write the old values back.
            InitGameData();
        }

        public void ClosePopupClick()
        {
            // The texture the popup download created is destroyed explicitly, because hiding the
            // popup object does not free it.
            if (popupTex.mainTexture != null)
            {
                Destroy(popupTex.mainTexture);
            }
            if (goPopup != null)
            {
                goPopup.SetActive(false);
            }
        }

        private IEnumerator DelayShowPopup(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);

            // The popup shows only after the tutorial, outside map loading and in states up to the
            // action phase. Until then it checks again every second for as long as the popup
            // object exists.
            if (goPopup != null)
            {
                if ((SingletonMono<GameController>.instance.userData.tutorialStep >= Singleton<ConfigManager>.instance.configTutorial.GetEndTuto()) &&
                    (SingletonMono<GameController>.instance.gameCurState != GameState.GAME_STATE_LOADING_MAP) &&
                    (SingletonMono<GameController>.instance.gameCurState <= GameState.GAME_STATE_ACTION_PHRASE))
                {
                    goPopup.SetActive(true);
                }
                else
                {
                    StartCoroutine(DelayShowPopup(1f));
                }
            }
        }

        public IEnumerator DestroyedGame(float waitingTime)
        {
            // After the wait, destroys every active GameObject, including this controller's own
            // object, clears StaticCache and loads DeathzoneCity by its build index, which
            // restarts the game from scratch.
            yield return new WaitForSeconds(waitingTime);
            foreach (GameObject o in FindObjectsOfType<GameObject>())
            {
                Destroy(o);
            }
            StaticCache.Clear();
            Application.LoadLevel((int)SceneId.DeathzoneCity);
        }

        /// <summary>
        /// Quit path used by the error and exit dialogs. It skips saving in the same cases as
        /// SaveGame: an unfinished first-play tutorial, or the INIT or SPLASH state. It still
        /// updates the played time first, and it saves only locally, never to the cloud.
        /// </summary>
        public void DoPreApplicationQuit()
        {
            //In tutorial, skip saving.
            bool isSave = true;
            if (userData.tutorialStep < Singleton<ConfigManager>.instance.configTutorial.GetEndTuto() && isShowFirstPlay)
            {
                Debug.LogWarning("Should not save this time : undone tutorial.");
                isSave = false;
            }
            if (gameCurState == GameState.GAME_STATE_INIT || gameCurState == GameState.GAME_STATE_SPLASH)
            {
                Debug.LogWarning("Should not save this time : " + gameCurState);
                isSave = false;
            }

            // Minutes are rounded: 100 s since the baseline adds 2 and 20 s adds 0. The baseline
            // then moves to now so the same span is not counted twice.
            int minutes = Mathf.RoundToInt((Time.realtimeSinceStartup - realTimeStartPlayingGame) / 60f);
            playingTimeInMin += minutes;
            realTimeStartPlayingGame = Time.realtimeSinceStartup;

            //Save data to local
            if (isSave)
            {
                SaveGameLocal();
            }

            // Coroutines stop before the quit, so pending popup or download coroutines do not
            // resume during shutdown.
            StopAllCoroutines();
            Application.Quit();
        }

        public void DownloadConfig(string serverLink)
        {
            StartCoroutine(DownloadText(serverLink));
        }

        /// <summary>
        /// Fetches the popup's picture into popupTex; once it is here the popup waits to be shown.
        /// </summary>
        private IEnumerator DownloadPopup(string popupImageURL)
        {
            WWW www = new WWW(popupImageURL);
            yield return www;
            // A failed picture download leaves the popup hidden, and nothing retries it.
            if (www.error == null)
            {
                popupTex.mainTexture = www.texture;
                StartCoroutine(DelayShowPopup(1f));
            }
        }

        public void DownloadResourceForEvent(string mapIcon, string eventItemIcon)
        {
            StartCoroutine(DownloadSprite(mapIcon, eventItemIcon));
        }

        private IEnumerator DownloadSprite(string strEventIconMap, string strEventIcon)
        {
            yield return null;
        }

        private IEnumerator DownloadText(string serverLink)
        {
            // Posts an empty JSON object to the server link. The coroutine itself only yields one
            // frame; the result arrives in the callback. On success the callback feeds
            // ServerConfig, applies its commonconfig through SetCommonConfig and sets
            // isDownloadConfig. On failure isDownloadConfig stays false.
            Hashtable header = new Hashtable();
            header.Add("ContentType", "application/json");
            HttpManager.instance.RequestDataPOSTResponseJson(serverLink, header, "{}", (code, json) =>
            {
                if (code == ResultCode.SUCCESS)
                {
                    SingletonMono<ServerConfig>.instance.InitData(json.ToString());
                    SetCommonConfig(SingletonMono<ServerConfig>.instance.commonconfig);
                    isDownloadConfig = true;
                }
            });
            yield return null;
        }

        private void EndSceneLoading()
        {
            // Runs when LoadingManager reports a finished scene load. On the map, the per-gun
            // shots that BulletShotRegistry.dicBulShtCo counted during the battle become overheat
            // time. The registry is then emptied so those shots are not counted again.
            if (curSceneID == SceneId.Map)
            {
                IncreaseOverheat(BulletShotRegistry.dicBulShtCo);
                BulletShotRegistry.dicBulShtCo.Clear();
            }
            trackingManager.EndSceneLoading();
            ShowIconFacebook();
        }

        internal void EquipedItems(int indexEquip, int curItemID)
        {
            // Sets the item id for an equip slot, creating the slot if needed, and raises
            // EquipedItemsChange.
            userData.equipedItems[indexEquip] = curItemID;
            if (EquipedItemsChange != null)
            {
                EquipedItemsChange();
            }
        }

        public void FBAddFriendClick()
        {
            Debug.Log("FBAddFriendClick");

            // Both branches show the same invite progress text, built from numPeopleInvited and
            // numPeopleInvitedMax. Before the first invite, the dialog opens with its second flag
            // true and the receiveGoldLiked figure; afterwards, with the flag false and
            // receiveCashInvited.
            if (!isFirstInvited)
            {
                string strFB = string.Format(EffectPaths.GetString(5075), numPeopleInvited.ToString(), numPeopleInvitedMax.ToString());
                sr_GuiFreeGoldFB.Show(false, true, EffectPaths.GetString(5078), strFB, receiveGoldLiked.ToString());
            }
            else
            {
                string strFB = string.Format(EffectPaths.GetString(5075), numPeopleInvited.ToString(), numPeopleInvitedMax.ToString());
                sr_GuiFreeGoldFB.Show(false, false, EffectPaths.GetString(5078), strFB, receiveCashInvited.ToString());
            }
        }

        public void FBLikeClick()
        {
            // Opens the same dialog in its like mode, with the receiveGoldLiked reward.
            sr_GuiFreeGoldFB.Show(true, true, EffectPaths.GetString(5077), EffectPaths.GetString(5076), receiveGoldLiked.ToString());
        }

        private void FillDataMissionToDic(string listMission, Dictionary<int, BattleIconSlot> dicMission)
        {
            // Parses battle:icon:position entries joined by semicolons; "5:2:7;9:1:3;" gives
            // missions at positions 7 and 3. Empty pieces are skipped, missing trailing fields
            // keep the BattleIconSlot(0) values, and a later entry for the same position replaces
            // an earlier one. Null or empty text leaves the dictionary untouched, while any other
            // text clears it first. A bad number throws from Parse.
            if (!string.IsNullOrEmpty(listMission) && dicMission != null)
            {
                dicMission.Clear();
                char[] delimiterChars = { ';' };

                var arrM = listMission.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
                if (arrM != null && arrM.Length > 0)
                {
                    foreach (string m in arrM)
                    {
                        char[] delimiterC = { ':' };
                        var arrC = m.Split(delimiterC, System.StringSplitOptions.RemoveEmptyEntries);
                        if (arrC != null && arrC.Length > 0)
                        {
                            BattleIconSlot mission = new BattleIconSlot(0);
                            if (arrC.Length > 0)
                            {
                                mission.battleInfoID = ushort.Parse(arrC[0]);
                            }
                            if (arrC.Length > 1)
                            {
                                mission.iconID = byte.Parse(arrC[1]);
                            }
                            if (arrC.Length > 2)
                            {
                                mission.idPosition = byte.Parse(arrC[2]);
                            }
                            dicMission[mission.idPosition] = mission;
                        }
                    }
                }
            }
        }

        private void FillDataMissionToString(out string listMission, Dictionary<string, BattleIconSlot> dicMission)
        {
            // Writes the battle:icon:position; format that FillDataMissionToDic reads, from a
            // string-keyed dictionary. The keys themselves are not written, and null or empty
            // input gives an empty string.
            listMission = string.Empty;
            if (dicMission != null)
            {
                if (dicMission.Count != 0)
                {
                    foreach (KeyValuePair<string, BattleIconSlot> e in dicMission)
                    {
                        listMission += e.Value.battleInfoID + ":" + e.Value.iconID + ":" +
                                       e.Value.idPosition + ";";
                    }
                }
            }
        }

        public Color32 GetColorArmor(out string hpShow)
        {
            // Returns a tint that runs from white to red as the equipped armor wears. Red and
            // alpha stay at 255 while green and blue are 255 times the durability fraction: at 150
            // of 300 the colour is 255,127,127 and hpShow reads 150/300. With no equipped armor or
            // no config record, the tint stays white and hpShow stays empty.
            hpShow = string.Empty;
            Color32 result = new Color32();
            result.r = 255;
            result.a = 255;
            float percent = 1f;
            if (userData.armor.ContainsKey(userData.curArmor))
            {
                int level = userData.armor[userData.curArmor].level;
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                ArmorConfigRecord record = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(userData.curArmor);

                if (record != null)
                {
                    percent = userData.armor[userData.curArmor].durability / (float)record.GetTotalArmor(level);
                    hpShow = userData.armor[userData.curArmor].durability + "/" + record.GetTotalArmor(level);
                }
            }

            result.g = (byte)(255 * percent);
            result.b = (byte)(255 * percent);
            return result;
        }

        internal BattleConfig GetConfigByID(int id)
        {
            // The cache is reset all at once rather than evicting entries: once it holds more than
            // ten ids, it is emptied before the lookup. A missing config is cached as null, so
            // repeated lookups of that id return null from the cache until the next reset.
            if (dicBattleConfig.Count > 10)
            {
                dicBattleConfig.Clear();
            }

            if (!dicBattleConfig.ContainsKey(id))
            {
                if (Singleton<ConfigManager>.instance.configBattle == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                dicBattleConfig[id] = Singleton<ConfigManager>.instance.configBattle.GetConfigByID(id);
            }
            if (dicBattleConfig.ContainsKey(id))
            {
                return dicBattleConfig[id];
            }

            return null;
        }

        /// <summary>
        /// The get cur armor price repair.
        /// </summary>
        /// <returns> The <see cref="int"/>. </returns>
        public int GetCurArmorPriceRepair()
        {
            // Returns the repair cost in cash, which the config record computes from current
            // durability and level. Returns 0 when nothing is equipped or the armor has no record.
            if (this.userData.armor.ContainsKey(this.userData.curArmor))
            {
                int level = this.userData.armor[userData.curArmor].level;
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                ArmorConfigRecord record = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(userData.curArmor);
                if (record != null)
                {
                    return record.GoldRepair(this.userData.armor[userData.curArmor].durability, level);
                }
            }

            return 0;
        }

        /// <summary>
        /// The get cur armor price upgrade.
        /// </summary>
        /// <param name="typePrice"> The type price. </param>
        /// <returns> The <see cref="int"/>. </returns>
        public int GetCurArmorPriceUpgrade(out PriceType typePrice)
        {
            // A level config priceType of 0 means gold (PriceTypePay); anything else means cash
            // (PriceTypeGame). With no equipped armor or no record, typePrice stays Unknown and
            // the price is 0, which UpgradeCurrentArmorOK treats as nothing to do.
            typePrice = PriceType.Unknown;
            if (this.userData.armor.ContainsKey(this.userData.curArmor))
            {
                int level = this.userData.armor[userData.curArmor].level;
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                ArmorConfigRecord record = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(userData.curArmor);

                if (record != null)
                {
                    typePrice = record.GetConfig(level).priceType == 0 ? PriceType.PriceTypePay : PriceType.PriceTypeGame;

                    return record.GetConfig(level).price;
                }
            }

            return 0;
        }

        public int GetCurBulletGun(int idGun)
        {
            // Spare ammo for a gun, 0 when it has no entry.
            int currentBullet = 0;
            if (userData.ammoInventory.ContainsKey(idGun))
            {
                currentBullet = userData.ammoInventory[idGun];
            }
            return currentBullet;
        }

        /// <summary>
        /// The get cur equiped gun.
        /// </summary>
        /// <param name="indexEquip"></param>
        /// <returns> The <see cref="UpgradeItemConfigRecord"/>. </returns>
        public UpgradeItemConfigRecord GetCurEquipedGun(int indexEquip)
        {
            // Resolves slot to item id to gun config, then returns the upgrade record for the
            // owned level. Returns null when the slot is empty, the id has no config, or the gun
            // is not in inventory.
            if (userData.equipedItems.ContainsKey(indexEquip))
            {
                GunConfig itemRecord = Singleton<ConfigManager>.instance.configItem.GetConfigByID(userData.equipedItems[indexEquip]);
                if (itemRecord != null)
                {
                    if (userData.inventory.ContainsKey(itemRecord.idItem))
                    {
                        int currLevel = userData.inventory[itemRecord.idItem];
                        return Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(itemRecord.idItem, currLevel);
                    }
                }
            }
            return null;
        }

        public BattleIconSlot GetCurMissionSelect()
        {
            // Builds the slot from curMissionSelect alone with the one-argument constructor. It
            // does not read dicMission, so the icon and position are whatever that constructor
            // gives.
            return new BattleIconSlot(SingletonMono<GameController>.instance.curMissionSelect);
        }

        public UpgradeItemConfigRecord GetDefaultGun()
        {
            // The default gun is item 1 at level 1.
            return Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(1, 1);
        }

        public int GetIDBattleTutorial()
        {
            // Picks a non-boss mission for the tutorial in three passes by icon type: first E,
            // then M, then H. Each match also needs a battle config with bossID 0, and icons
            // without config are skipped. If none match, the first key in the dictionary's
            // enumeration order is returned; with no missions at all the result is 0.
            foreach (KeyValuePair<int, BattleIconSlot> missD in userData.dicMission)
            {
                IconOnMapConfig iconRecord = Singleton<ConfigManager>.instance.configIconOnMapUI.GetConfigByID(missD.Value.iconID);
                if (iconRecord != null)
                {
                    BattleConfig record = SingletonMono<GameController>.instance.GetConfigByID(missD.Value.battleInfoID);
                    if (record != null && iconRecord.type == "E" && record.bossID == 0)
                    {
                        return missD.Key;
                    }
                }
            }

            foreach (KeyValuePair<int, BattleIconSlot> missD in userData.dicMission)
            {
                IconOnMapConfig iconRecord = Singleton<ConfigManager>.instance.configIconOnMapUI.GetConfigByID(missD.Value.iconID);
                if (iconRecord != null)
                {
                    BattleConfig record = SingletonMono<GameController>.instance.GetConfigByID(missD.Value.battleInfoID);
                    if (record != null && iconRecord.type == "M" && record.bossID == 0)
                    {
                        return missD.Key;
                    }
                }
            }

            foreach (KeyValuePair<int, BattleIconSlot> missD in userData.dicMission)
            {
                IconOnMapConfig iconRecord = Singleton<ConfigManager>.instance.configIconOnMapUI.GetConfigByID(missD.Value.iconID);
                if (iconRecord != null)
                {
                    BattleConfig record = SingletonMono<GameController>.instance.GetConfigByID(missD.Value.battleInfoID);
                    if (record != null && iconRecord.type == "H" && record.bossID == 0)
                    {
                        return missD.Key;
                    }
                }
            }

            foreach (KeyValuePair<int, BattleIconSlot> missD in userData.dicMission)
            {
                return missD.Key;
            }
            return 0;
        }

        private int GetLevelItem(int idItem)
        {
            // Owned level of an item, or 1 when it is not owned, so config lookups always get a
            // valid level.
            int curLevelItem = 1;
            if (SingletonMono<GameController>.instance.userData.inventory.ContainsKey(idItem))
            {
                curLevelItem = SingletonMono<GameController>.instance.userData.inventory[idItem];
            }
            return curLevelItem;
        }

        public OverHeatView.LevelOverHeat GetOverHeatLevel(int gunID, out int percentDam)
        {
            // Converts the stored overheat end time into a percentage of the gun's full overheat
            // span and passes it to the other overload. inventoryOverHeat holds absolute seconds
            // from EffectPaths' milestone, and the remaining seconds divided by
            // ThoiGianNguoiOH100, times 100, give the percent. An end time 30 s ahead with
            // ThoiGianNguoiOH100 60 gives 50. A gun with no entry uses 0, which yields a large
            // negative percent.
            percentDam = 100;
            OverHeatView.LevelOverHeat result = OverHeatView.LevelOverHeat.Level1;
            UpgradeItemConfigRecord gunRecord = null;
            int itemLevel = GetLevelItem(gunID);

            gunRecord = Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(gunID, itemLevel);

            if (gunRecord == null)
            {
                // With no upgrade record, the result is Level1 at full damage.
                return result;
            }

            string strTimeOH = "0";
            if (SingletonMono<GameController>.instance.userData.inventoryOverHeat.ContainsKey(gunID))
            {
                strTimeOH = SingletonMono<GameController>.instance.userData.inventoryOverHeat[gunID];
            }

            // A negative remainder, once the end time has passed, gives a negative percent, which
            // the other overload matches against the first threshold pair.
            long timeOH = long.Parse(strTimeOH) - EffectPaths.GetNumberOfSecondsFromMilestone();

            int percentProgress = (int)((float)timeOH / gunRecord.ThoiGianNguoiOH100 * 100);

            return GetOverHeatLevel(gunID, out percentDam, percentProgress);
        }

        public OverHeatView.LevelOverHeat GetOverHeatLevel(int gunID, out int percentDam, float percentProgress)
        {
            // DamageDesOH lists threshold:damage pairs separated by semicolons. The scan runs from
            // the last pair to the first and overwrites on every match, which leaves the first
            // pair whose threshold is at or above the progress. With 30:100;60:80;100:50 and
            // progress 45, pairs 2 and then 1 match, giving index 1 and 80 percent damage. Above
            // every threshold the defaults Level1 and 100 remain.
            percentDam = 100;
            OverHeatView.LevelOverHeat result = OverHeatView.LevelOverHeat.Level1;
            UpgradeItemConfigRecord gunRecord = null;
            int itemLevel = GetLevelItem(gunID);
            gunRecord = Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(gunID, itemLevel);

            if (gunRecord != null)
            {
                char[] delimiterC = { ';' };
                string[] strOHParse = gunRecord.DamageDesOH.Split(delimiterC);
                int[] percentOHParse = new int[strOHParse.Length];
                int[] percentDamParse = new int[strOHParse.Length];
                for (int i = 0; i < strOHParse.Length; i++)
                {
                    char[] delimiterD = { ':' };
                    string[] dmgOH = strOHParse[i].Split(delimiterD);
                    percentOHParse[i] = int.Parse(dmgOH[0]);
                    percentDamParse[i] = int.Parse(dmgOH[1]);
                }

                for (int i = strOHParse.Length - 1; i >= 0; i--)
                {
                    if (percentProgress <= percentOHParse[i])
                    {
                        percentDam = percentDamParse[i];
                        // The level is the pair's index cast to the enum, so the pairs in the
                        // config must follow the enum's order.
                        result = (OverHeatView.LevelOverHeat)i;
                    }
                }
            }
            return result;
        }

        public float GetSensitivity()
        {
            return userData.sensitivity;
        }

        internal SkillStats GetTotalFireEnvirSkill()
        {
            return GetTotalSkillByBranch(4);
        }

        internal SkillStats GetTotalFireMiniGrenadeSkill()
        {
            return GetTotalSkillByBranch(5);
        }

        internal SkillStats GetTotalFireSkill()
        {
            return GetTotalSkillByBranch(1);
        }

        internal SkillStats GetTotalFireSpecialSkill()
        {
            return GetTotalSkillByBranch(6);
        }

        internal SkillStats GetTotalIceSkill()
        {
            return GetTotalSkillByBranch(2);
        }

        internal SkillStats GetTotalLightningSkill()
        {
            return GetTotalSkillByBranch(3);
        }

        internal SkillStats GetTotalSkill()
        {
            return GetTotalSkillByBranch(0);
        }

        internal SkillStats GetTotalSkillByBranch(int branch)
        {
            // The first call for a branch builds and caches its total; every later call returns
            // the same SkillStats object. A caller that changes the returned object therefore
            // changes the cached total too.
            if (dicSkillConfig.ContainsKey(branch))
            {
                return dicSkillConfig[branch];
            }

            SkillStats totalSkill = new SkillStats();

            foreach (SkillStats skill in Singleton<ConfigManager>.instance.configSkillSpAb.records)
            {
                // Branch 0 sums every record across all trees, skipping null ones. Any other
                // branch sums only tree-1 records of that branch.
                if ((skill == null) || ((branch != 0) && ((skill.tree != 1) || (skill.branch != branch))))
                {
                    continue;
                }
                AddConfig(totalSkill, skill);
            }

            dicSkillConfig[branch] = totalSkill;
            return totalSkill;
        }

        public float GetValueSliderSen()
        {
            // Inverse of SetSensitivity, mapping sensitivity back onto 0..1. The default
            // sensitivity of 1 with bounds 0.1 and 3 gives (1 - 0.1) / 2.9, about 0.31.
            return (userData.sensitivity - minSensitivity) / (maxSensitivity - minSensitivity);
        }

        public void GoToPopup()
        {
            // Hides the popup first, so it closes even when no target link is set.
            if (goPopup != null)
            {
                goPopup.SetActive(false);
            }

            // Open url to discover link
            if (destURL != null && destURL != string.Empty)
            {
                Application.OpenURL(destURL);
            }
        }

        public void GPlusClick()
        {
            Debug.Log("GPlusClick");
            // Shows a wait box and starts sign-in. On success, the sign-in button is hidden once
            // the player closes the success message; on failure, only a message appears. The
            // callback's message box replaces the wait box.
            if (this.gPGSManager != null)
            {
                SingletonMono<MessageBox>.instance.Show(MessageBoxType.Blank, "Notice", "Please wait");

                this.gPGSManager.SignIn((GpgsRetCode ret) =>
                {
                    if (ret == GpgsRetCode.SUCCESS)
                    {
                        SingletonMono<MessageBox>.instance.Show(
                            MessageBoxType.OKBtnOnly, "Notice", "Login google successful.", () =>
                                {
                                    if (this.btnPlus != null)
                                    {
                                        this.btnPlus.SetActive(false);
                                    }

                                    SingletonMono<MessageBox>.instance.Hide();
                                });
                    }
                    else
                    {
                        SingletonMono<MessageBox>.instance.Show(
                                MessageBoxType.OKBtnOnly, "Notice", "Failed to login google.", () =>
                                {
                                    SingletonMono<MessageBox>.instance.Hide();
                                });
                    }
                });
            }
        }

        public void IncreaseOverheat(Dictionary<int, int> dicBulletCount)
        {
            // For each gun, the battle's bullet count pushes its overheat end time forward. A gun
            // with no entry, or one whose end time has already passed, starts from now. The added
            // time is bulletCount / SoLuongDanTangOH100 * ThoiGianNguoiOH100 seconds, capped so
            // the end time is at most one full span ahead. Guns without an upgrade record are
            // skipped.
            if (dicBulletCount != null && dicBulletCount.Count > 0)
            {
                string strTimeOH = string.Empty;
                long timeOH = 0L;
                int gunID = 0;
                int bulletCount = 0;
                int itemLevel = 1;
                UpgradeItemConfigRecord record = null;
                foreach (KeyValuePair<int, int> d in dicBulletCount)
                {
                    gunID = d.Key;
                    bulletCount = d.Value;
                    itemLevel = GetLevelItem(gunID);

                    record = Singleton<ConfigManager>.instance.configUpgradeItem.GetConfigByIdLevel(gunID, itemLevel);

                    if (record != null)
                    {
                        if (!SingletonMono<GameController>.instance.userData.inventoryOverHeat.ContainsKey(gunID))
                        {
                            SingletonMono<GameController>.instance.userData.inventoryOverHeat[gunID] = EffectPaths.GetNumberOfSecondsFromMilestone().ToString();
                        }

                        strTimeOH = SingletonMono<GameController>.instance.userData.inventoryOverHeat[gunID];
                        timeOH = long.Parse(strTimeOH);

                        if (timeOH < EffectPaths.GetNumberOfSecondsFromMilestone())
                        {
                            timeOH = EffectPaths.GetNumberOfSecondsFromMilestone();
                        }

                        // 50 bullets with SoLuongDanTangOH100 200 and ThoiGianNguoiOH100 60 add
                        // 0.25 * 60 = 15 s. The float division keeps fractions until the final
                        // cast to long.
                        long increaseTimeOH = (long)((float)bulletCount / record.SoLuongDanTangOH100 * record.ThoiGianNguoiOH100);

                        timeOH += increaseTimeOH;
                        // 400 bullets in the same example would add 120 s, but this cap keeps the
                        // end time at now + 60.
                        if (timeOH > EffectPaths.GetNumberOfSecondsFromMilestone() + record.ThoiGianNguoiOH100)
                        {
                            timeOH = EffectPaths.GetNumberOfSecondsFromMilestone() + record.ThoiGianNguoiOH100;
                        }

                        SingletonMono<GameController>.instance.userData.inventoryOverHeat[gunID] = timeOH.ToString();
                    }
                }
            }
        }

        public void Init()
        {
            // Spawns the battle player from Resources, places it on PlayerSpawnPoint and wires the
            // input manager to it, so the loaded scene must contain a PlayerSpawnPoint. The zombie
            // pool is looked up only when not already assigned. The battle HUD controllers are
            // shown last.
            player =
                (Instantiate(Resources.Load("Prefab/Player/Player")) as GameObject).GetComponent<PlayerController>();
            explorerPrefab = (Resources.Load("Prefab/Zombie/Explorer") as GameObject).transform;

            Vector3 spawnPosition = SingletonMono<PlayerSpawnPoint>.instance.transform.position;

            player.transform.position = spawnPosition;

            player.transform.localEulerAngles = SingletonMono<PlayerSpawnPoint>.instance.transform.localEulerAngles;

            if (zombilePool == null)
            {
                zombilePool = GameObject.Find("GAARPSAI").transform.Find("ZombiePoolManager").gameObject.GetComponent<ZombiePool>();
            }
            inputManager.player = player.gameObject;

            SingletonMono<MainUIManager>.instance.Show<MainUIController>(SingletonMono<MainUIManager>.instance.mainUIController);
            SingletonMono<MainUIManager>.instance.Show<PlayerHitController>(SingletonMono<MainUIManager>.instance.playerBehitController);
            SingletonMono<MainUIManager>.instance.Show<ShotPopupController>(SingletonMono<MainUIManager>.instance.shotPopupController);
            SingletonMono<MainUIManager>.instance.Show<ComboController>(SingletonMono<MainUIManager>.instance.comboController);
            SingletonMono<MainUIManager>.instance.Show<GiftController>(SingletonMono<MainUIManager>.instance.giftController);
            SingletonMono<MainUIManager>.instance.Show<RadarController>(SingletonMono<MainUIManager>.instance.radaController);

            Debug.Log("GAARPSAI Initbase.transform.localEulerAngles====" + player.transform.localEulerAngles);
        }

        /// <summary>
        /// All default stats
        /// </summary>
        private void InitDataPlayerDefault()
        {
            // Builds a complete default record. Ids come from the device and the sign-in helper.
            // Starting currencies and stats go through the property setters, which raise their
            // events. Collections are created or cleared, the default guns are added, boosts are
            // zeroed and settings are reset. It ends with AutoUnlockInventory so guns unlocked at
            // the default level are recorded.
            userData.udid = EffectPaths.UDID.deviceUniqueID;
            userData.fbid = string.Empty;
            userData.twid = string.Empty;
            string ggid = SingletonMono<GameController>.instance.gPGSManager.GetUserID();
            if (ggid != null)
            {
                userData.ggid = ggid;
            }
            else
            {
                userData.ggid = string.Empty;
            }

            if (this.trackingManager != null)
            {
                this.trackingManager.SetUserId(this.userData.udid);
            }
            userData.isSynchonized = false;
            // Assigned through properties, so each change event fires with the default value.
            level = DefaultValues.Default_Level;
            gameMoney = DefaultValues.Default_GameMoney;
            payMoney = DefaultValues.Default_PayMoney;
            XP = DefaultValues.Default_XP;
            grenadesCount = DefaultValues.Default_Grenades_Count;
            aidKitCount = DefaultValues.Default_AidKit_Count;
            userData.curLevelBossMission = DefaultValues.Default_LevelBossMission;
            userData.countBattleInit = DefaultValues.Default_CountBattleInit;
            userData.curIndexMission = 0;
            if (Singleton<ConfigManager>.instance.configSkillSpAb == null)
            {
                Singleton<ConfigManager>.instance.Init();
            }

            // Armor
            if (userData.armor == null)
            {
                userData.armor = new Dictionary<int, ArmorData>();
            }
            else
            {
                userData.armor.Clear();
            }

            // Gun 
            if (userData.inventory == null)
            {
                userData.inventory = new Dictionary<int, int>();
            }
            else
            {
                userData.inventory.Clear();
            }

            // Gun 
            if (this.userData.unlockinventory == null)
            {
                this.userData.unlockinventory = new Dictionary<int, int>();
            }
            else
            {
                this.userData.unlockinventory.Clear();
            }
            
            //Ammo
            if (userData.ammoInventory == null)
            {
                userData.ammoInventory = new Dictionary<int, int>();
            }
            else
            {
                userData.ammoInventory.Clear();
            }

            // Weapons Equiped
            if (userData.equipedItems == null)
            {
                userData.equipedItems = new Dictionary<int, int>();
            }
            else
            {
                userData.equipedItems.Clear();
            }

            // Current on game
            if (userData.dicMission == null)
            {
                userData.dicMission = new Dictionary<int, BattleIconSlot>();
            }
            else
            {
                userData.dicMission.Clear();
            }

            // Boost items
            if (userData.inventoryBoostItem == null)
            {
                userData.inventoryBoostItem = new Dictionary<int, int>();
            }
            else
            {
                userData.inventoryBoostItem.Clear();
            }
            // data event
            userData.dataEvent = string.Empty;

            // Event item
            if (userData.eventItems == null)
            {
                userData.eventItems = new Dictionary<string, int>();
            }
            else
            {
                userData.eventItems.Clear();
            }

            // Each default gun is owned at Default_LevelGun, unlocked at the current level and
            // given Default_Ammo spare bullets. Its isDefault value decides which of the two equip
            // slots, if either, it fills.
            foreach (GunConfig itemRecord in Singleton<ConfigManager>.instance.configItem.GetAllConfigDefault())
            {
                // Add data
                userData.inventory[itemRecord.idItem] = DefaultValues.Default_LevelGun;
                userData.unlockinventory[itemRecord.idItem] = this.level;
                userData.ammoInventory[itemRecord.idItem] = DefaultValues.Default_Ammo;

                if (itemRecord.isDefault == DefaultValues.Default_AlreadyEqui1)
                {
                    userData.equipedItems[DefaultValues.Default_SlotEqui1] = itemRecord.idItem;
                }

                if (itemRecord.isDefault == DefaultValues.Default_AlreadyEqui2)
                {
                    userData.equipedItems[DefaultValues.Default_SlotEqui2] = itemRecord.idItem;
                }
            }

            // Misc
            userData.inventoryBoostItem[(int)BoostItemType.DoubleFatalRate] = 0;
            userData.inventoryBoostItem[(int)BoostItemType.DoubleGold] = 0;
            userData.inventoryBoostItem[(int)BoostItemType.DoubleXP] = 0;
            userData.inventoryBoostItem[(int)BoostItemType.IncreaseDamage50] = 0;
            userData.inventoryBoostItem[(int)BoostItemType.IncreaseFireSpeed30] = 0;
            userData.inventoryBoostItem[(int)BoostItemType.NeverReload] = 0;
            userData.inventoryBoostItem[(int)BoostItemType.NoLimitBullet] = 0;

            // Sensitivity 1 lies inside the 0.1..3 slider range. The three free-spin slots start
            // at zero, both for the saved times and for the in-memory real-time marks.
            userData.sensitivity = 1f;
            userData.lastTimeFreeSpin = new long[3];
            for (int i = 0; i < userData.lastTimeFreeSpin.Length; i++)
            {
                userData.lastTimeFreeSpin[i] = 0L;
            }
            lastRealTimeFreeSpin = new float[3];
            for (int i = 0; i < lastRealTimeFreeSpin.Length; i++)
            {
                lastRealTimeFreeSpin[i] = 0f;
            }
            userData.remainFreeSpinTime = new float[3];
            for (int i = 0; i < userData.remainFreeSpinTime.Length; i++)
            {
                userData.remainFreeSpinTime[i] = 0f;
            }
            userData.lastTimeOpenStarterPack = 0L;
            userData.isEnableSoundBG = true;
            userData.isEnableSoundEffect = true;
            userData.isAutoBuyAmmo = true;
            userData.showDamageType = 0;
            userData.playBatleTime = 0;
            userData.isShowedStarterPack = false;
            userData.isBoughtStarterPack = false;
            userData.playFreeSpinTime = 0;
            userData.isRate5OK = false;
            userData.dataPreviewZombie = string.Empty;

            //OverHeat
            if (userData.inventoryOverHeat == null)
            {
                userData.inventoryOverHeat = new Dictionary<int, string>();
            }
            else
            {
                userData.inventoryOverHeat.Clear();
            }
            // A fresh record has not been asked about cloud data yet.
            this.isAskedLoadData = false;
            AutoUnlockInventory();
        }

        public void InitGameData()
        {
            // Replaces userData with a new instance before filling defaults, so collections from
            // the old record are not reused.
            userData = new DataNetworkTransfer.UserSaveData();
            InitDataPlayerDefault();
        }

        internal void InventoryUpdate(int itemID, int level)
        {
            // Sets an item's owned level, adding the item when new, and raises InventoryChange.
            userData.inventory[itemID] = level;
            if (InventoryChange != null)
            {
                InventoryChange();
            }
        }

        private bool IsBossMission(BattleIconSlot missionInfo)
        {
            // A mission counts as a boss mission when its battle config has type B or a nonzero
            // bossID; a missing config counts as not a boss.
            BattleConfig config = Singleton<ConfigManager>.instance.configBattle.GetConfigByID(missionInfo.battleInfoID);
            if (config != null && (config.type == "B" || config.bossID != 0))
            {
                return true;
            }
            return false;
        }

        public bool IsBossMissionCur()
        {
            return IsBossMission(GetCurMissionSelect());
        }

        public bool IsGunSale(int id)
        {
            // True while the gun is the one on sale, is not owned, and the sale has not run out.
            // Times are seconds from EffectPaths' milestone. With timeSaleEnd 1000, at 990 the
            // delta is 10 and the sale holds; at 1001 the delta is -1 and the sale ends by setting
            // idGunSale to 0. An owned gun returns false without ending the sale.
            if (SingletonMono<GameController>.instance.idGunSale == id)
            {
                if (!SingletonMono<GameController>.instance.CheckHaveGun(id))
                {
                    long timeDelta = (int)(SingletonMono<GameController>.instance.userData.timeSaleEnd - EffectPaths.GetNumberOfSecondsFromMilestone());
                    if (timeDelta >= 0)
                    {
                        return true;
                    }
                    if (SingletonMono<GameController>.instance.idGunSale != 0)
                    {
                        SingletonMono<GameController>.instance.idGunSale = 0;
                    }
                }
            }
            return false;
        }

        public void LangClick(object obj)
        {
            // Handles a tap on a language flag. The flag at index 0 only closes the chooser. Any
            // other flag sets the language to that index and the country code to its enum name,
            // then slides the marker over. A null argument changes nothing but the label refresh
            // at the end; the CHECK_SAVEGAME entry calls it that way.
            if (obj != null)
            {
                GameObject flag = (GameObject)obj;
                for (int i = 0; i < arrLangOB.Length; i++)
                {
                    if (arrLangOB[i] == flag)
                    {
                        if (i == 0)
                        {
                            goLangChoose.SetActive(false);
                            return;
                        }
                        else
                        {
                            langUseByCountry = (LanguageCountry)i;
                            userData.countryCode = langUseByCountry.ToString();
                            MoveOverSelect(flag.transform.position);
                        }
                        break;
                    }
                }
            }

            string strCountryName = EffectPaths.GetNameCountryByCode(langUseByCountry.ToString());
            RefreshSuperMenuLang(strCountryName);
        }

        private Dictionary<AchievementType, int> LoadAchievementData(string name)
        {
            // Reads type:count pairs joined by |. The trailing empty piece, and any piece without
            // exactly two parts, is skipped, and a later duplicate type overwrites an earlier one.
            // There is no HasKey check, so a missing key reads as an empty string and gives an
            // empty result.
            string data = PlayerPrefs.GetString(name);
            Dictionary<AchievementType, int> newData = new Dictionary<AchievementType, int>();
            char[] delimiterA = { '|' };
            var arrayData = data.Split(delimiterA);

            foreach (var s in arrayData)
            {
                char[] delimiterC = { ':' };
                string[] questArray = s.Split(delimiterC);
                if (questArray.Length == 2)
                {
                    AchievementType id = (AchievementType)int.Parse(questArray[0]);
                    int count = int.Parse(questArray[1]);
                    newData[id] = count;
                }
            }

            return newData;
        }

        private Dictionary<int, ArmorData> LoadDictionaryIntInfoArmor(string name)
        {
            // Parses id|level|durability triples. Empty pieces are removed first and only whole
            // triples are read, so "3|2|150|" gives armor 3 at level 2 with 150 durability. A
            // missing key returns null, an empty string returns an empty dictionary, and a
            // repeated id throws from Add.
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            string data = PlayerPrefs.GetString(name);
            Dictionary<int, ArmorData> newData = new Dictionary<int, ArmorData>();
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);
                int lenArray = arrayData.Length / 3;
                for (int i = 0; i < lenArray; i++)
                {
                    int key = int.Parse(arrayData[3 * i]);
                    ArmorData newValueB = new ArmorData();
                    newValueB.level = int.Parse(arrayData[3 * i + 1]);
                    newValueB.durability = int.Parse(arrayData[3 * i + 2]);
                    newData.Add(key, newValueB);
                }
            }

            return newData;
        }

        private Dictionary<int, int> LoadDictionaryIntInt(string name)
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            // Saved text is key|value| repeated, so the split leaves one empty piece at the end
            // and (Length - 1) / 2 counts the pairs. "1|5|2|7|" splits into five pieces and gives
            // {1:5, 2:7}. A missing key returns null and an empty string an empty dictionary. A
            // repeated key or a bad number throws, which LoadGameLocal catches.
            string data = PlayerPrefs.GetString(name);
            Dictionary<int, int> newData = new Dictionary<int, int>();
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter);
                int len = (arrayData.Length - 1) / 2;
                for (int i = 0; i < len; i++)
                {
                    newData.Add(int.Parse(arrayData[2 * i]), int.Parse(arrayData[2 * i + 1]));
                }
            }

            return newData;
        }

        private Dictionary<int, string> LoadDictionaryIntString(string name)
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            // Same pair layout as LoadDictionaryIntInt, with string values. A value containing |
            // would shift every pair after it.
            string data = PlayerPrefs.GetString(name);
            Dictionary<int, string> newData = new Dictionary<int, string>();
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter);
                int len = (arrayData.Length - 1) / 2;
                for (int i = 0; i < len; i++)
                {
                    newData.Add(int.Parse(arrayData[2 * i]), arrayData[2 * i + 1]);
                }
            }

            return newData;
        }

        /// <summary>
        /// Load Dictionary<string, int> data from PlayerPrefs
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Dictionary<string, int> LoadDictionaryStringInt(string name)
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            // Same pair layout with string keys. A key containing | would shift every pair after
            // it.
            string data = PlayerPrefs.GetString(name);
            Dictionary<string, int> newData = new Dictionary<string, int>();
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter);
                int len = (arrayData.Length - 1) / 2;
                for (int i = 0; i < len; i++)
                {
                    newData.Add(arrayData[2 * i], int.Parse(arrayData[2 * i + 1]));
                }
            }

            return newData;
        }

        private float[] LoadFloatArrayData(string name)
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            // Each value is written followed by |, so the last split piece is empty and skipped:
            // "0|12.5|0|" gives three floats. A missing key, an empty string or text with no
            // separator returns null.
            string data = PlayerPrefs.GetString(name);
            float[] floatData = null;
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter);
                int len = arrayData.Length - 1;
                if (len <= 0)
                {
                    return floatData;
                }
                floatData = new float[len];
                for (int i = 0; i < len; i++)
                {
                    floatData[i] = float.Parse(arrayData[i]);
                }
            }
            return floatData;
        }

        public void LoadFromCloud()
        {
            // Asks whether to fetch cloud data. Yes switches the flow to load mode and sets the
            // LOGIN step, which Update handles on the save-check screen, and hides the menu
            // buttons meanwhile. No stores isAskedLoadData so the question is not repeated.
            string msg = "Do you want to check and load saved data on cloud ?";
            SingletonMono<MessageBox>.instance.Show(
                MessageBoxType.Question, "Notice", msg, () =>
                {
                    SingletonMono<MessageBox>.instance.Hide();
                    this.isConfirmedLoadData = true;
                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOGIN;
                    this.btnLoad.SetActive(false);
                    this.btnSave.SetActive(false);
                    this.btnSyned.SetActive(false);
                }, () =>
                {
                    PlayerPrefs.SetInt("isAskedLoadData", 1);
                    SingletonMono<MessageBox>.instance.Hide();
                });
        }

        public bool LoadGame()
        {
            return LoadGameLocal();
        }

        public bool LoadGameLocal()
        {
            try
            {
                // Overlays stored values onto the defaults key by key, skipping keys that were
                // never saved. Some values go through properties and raise events; others are
                // written into userData directly. Money and long values are stored as text and
                // parsed. Any exception stops the load partway, keeps what was already read, shows
                // an error whose OK button quits, and returns false.
                if (PlayerPrefs.HasKey("udid"))
                {
                    userData.udid = PlayerPrefs.GetString("udid");
                }
                if (PlayerPrefs.HasKey("fbid"))
                {
                    userData.fbid = PlayerPrefs.GetString("fbid");
                }
                if (PlayerPrefs.HasKey("twid"))
                {
                    userData.twid = PlayerPrefs.GetString("twid");
                }
                if (PlayerPrefs.HasKey("ggid"))
                {
                    userData.ggid = PlayerPrefs.GetString("ggid");
                }

                // Analytics receives the stored device id before the remaining keys are read.
                this.trackingManager.SetUserId(this.userData.udid);

                if (PlayerPrefs.HasKey("userType"))
                {
                    userData.userType = PlayerPrefs.GetInt("userType");
                }
                if (PlayerPrefs.HasKey("isSynchonized"))
                {
                    userData.isSynchonized = PlayerPrefs.GetInt("isSynchonized") == 1;
                }
                if (PlayerPrefs.HasKey("gameMoney"))
                {
                    userData.gameMoney = int.Parse(PlayerPrefs.GetString("gameMoney"));
                }
                // A negative cash balance, whether stored or left from before, is raised to 0.
                if (userData.gameMoney < 0)
                {
                    userData.gameMoney = 0;
                }

                if (PlayerPrefs.HasKey("payMoney"))
                {
                    userData.payMoney = int.Parse(PlayerPrefs.GetString("payMoney"));
                }

                if (PlayerPrefs.HasKey("tapjoyMoney"))
                {
                    userData.tapjoyMoney = PlayerPrefs.GetInt("tapjoyMoney");
                }

                if (PlayerPrefs.HasKey("level"))
                {
                    // Assigned through the level setter; reading levelQuestMission further down
                    // sets level again.
                    level = PlayerPrefs.GetInt("level");
                }
                if (PlayerPrefs.HasKey("XP"))
                {
                    XP = PlayerPrefs.GetInt("XP");
                }
                if (PlayerPrefs.HasKey("grenadesCount"))
                {
                    grenadesCount = PlayerPrefs.GetInt("grenadesCount");
                }
                if (PlayerPrefs.HasKey("aidKitCount"))
                {
                    aidKitCount = PlayerPrefs.GetInt("aidKitCount");
                }
                if (PlayerPrefs.HasKey("curLevelBossMission"))
                {
                    userData.curLevelBossMission = PlayerPrefs.GetInt("curLevelBossMission");
                }

                if (PlayerPrefs.HasKey("curIndexMission"))
                {
                    userData.curIndexMission = PlayerPrefs.GetInt("curIndexMission");
                }
                if (PlayerPrefs.HasKey("countBattleInit"))
                {
                    userData.countBattleInit = PlayerPrefs.GetInt("countBattleInit");
                }

                if (PlayerPrefs.HasKey("sensitivity"))
                {
                    userData.sensitivity = PlayerPrefs.GetFloat("sensitivity");
                }
                if (PlayerPrefs.HasKey("isEnableSoundBG"))
                {
                    userData.isEnableSoundBG = PlayerPrefs.GetInt("isEnableSoundBG") == 1;
                }
                if (PlayerPrefs.HasKey("isEnableSoundEffect"))
                {
                    userData.isEnableSoundEffect = PlayerPrefs.GetInt("isEnableSoundEffect") == 1;
                }
                if (PlayerPrefs.HasKey("isAutoBuyAmmo"))
                {
                    userData.isAutoBuyAmmo = PlayerPrefs.GetInt("isAutoBuyAmmo") == 1;
                }
                if (PlayerPrefs.HasKey("showDamageType"))
                {
                    userData.showDamageType = PlayerPrefs.GetInt("showDamageType");
                }
                if (PlayerPrefs.HasKey("_tutorialStep"))
                {
                    userData.tutorialStep = PlayerPrefs.GetInt("_tutorialStep");
                }

                if (PlayerPrefs.HasKey("dayHaveBonusMission"))
                {
                    userData.dayHaveBonusMission = PlayerPrefs.GetInt("dayHaveBonusMission");
                }

                if (PlayerPrefs.HasKey("idGunSale"))
                {
                    // Goes through the idGunSale property, so idGunSaleChange fires.
                    idGunSale = PlayerPrefs.GetInt("idGunSale");
                }
                if (PlayerPrefs.HasKey("timeSaleEnd"))
                {
                    userData.timeSaleEnd = long.Parse(PlayerPrefs.GetString("timeSaleEnd"));
                }

                // The collection loaders replace the default collections outright, so an entry
                // absent from the stored text is gone after loading rather than kept at its
                // default.
                if (PlayerPrefs.HasKey("inventory"))
                {
                    userData.inventory = LoadDictionaryIntInt("inventory");
                }

                if (PlayerPrefs.HasKey("unlockinventory"))
                {
                    userData.unlockinventory = LoadDictionaryIntInt("unlockinventory");
                }

                if (PlayerPrefs.HasKey("ammoInventory"))
                {
                    userData.ammoInventory = LoadDictionaryIntInt("ammoInventory");
                }

                if (PlayerPrefs.HasKey("equipedItems"))
                {
                    userData.equipedItems = LoadDictionaryIntInt("equipedItems");
                }

                // Missions are read from the "dicMissionV2" key.
                if (PlayerPrefs.HasKey("dicMissionV2"))
                {
                    // dicMission is replaced wholesale, and listeners are told immediately.
                    userData.dicMission = LoadMission("dicMissionV2");
                    if (DicMissionChange != null)
                    {
                        DicMissionChange();
                    }
                }

                if (PlayerPrefs.HasKey("armor"))
                {
                    userData.armor = LoadDictionaryIntInfoArmor("armor");
                }

                if (PlayerPrefs.HasKey("_curArmor"))
                {
                    userData.curArmor = PlayerPrefs.GetInt("_curArmor");
                }

                if (PlayerPrefs.HasKey("inventoryBoostItem"))
                {
                    userData.inventoryBoostItem = LoadDictionaryIntInt("inventoryBoostItem");
                }

                if (PlayerPrefs.HasKey("dataEvent"))
                {
                    userData.dataEvent = PlayerPrefs.GetString("dataEvent");
                }

                if (PlayerPrefs.HasKey("eventItems"))
                {
                    userData.eventItems = LoadDictionaryStringInt("eventItems");
                }
                //Load list id of achievement completed at
                if (PlayerPrefs.HasKey("listAchievementId"))
                {
                    userData.listAchievedId = LoadListInt("listAchievementId");
                }
                //Load list id of battle want to initialized
                if (PlayerPrefs.HasKey("listBattleWaitInit"))
                {
                    userData.listBattleWaitInit = LoadListInt("listBattleWaitInit");
                }
                //Load achievement counter
                if (PlayerPrefs.HasKey("currAchievementData"))
                {
                    userData.currAchievementData = LoadAchievementData("currAchievementData");
                }
                //Load level of quest progress
                if (PlayerPrefs.HasKey("levelQuestMission"))
                {
                    // Through its setter, this assignment also sets level to the same value.
                    levelQuestMission = PlayerPrefs.GetInt("levelQuestMission");
                }
                //Load skull number change progress
                if (PlayerPrefs.HasKey("currSkull"))
                {
                    currSkull = PlayerPrefs.GetInt("currSkull");
                }
                //Load id of quest progress
                if (PlayerPrefs.HasKey("questMissionData"))
                {
                    userData.questMissionData = LoadQuestMissionData("questMissionData");
                }
                //Load status of received quest
                if (PlayerPrefs.HasKey("questReceivedStatus"))
                {
                    userData.questReceivedStatus = LoadQuestReceivedStatus("questReceivedStatus");
                }
                //Load quest loop count
                if (PlayerPrefs.HasKey("questLoopCount"))
                {
                    userData.questLoopCount = LoadDictionaryIntInt("questLoopCount");
                }
                //Load achievement loop count
                if (PlayerPrefs.HasKey("achievementLoopCount"))
                {
                    userData.achievementLoopCount = LoadDictionaryIntInt("achievementLoopCount");
                }
                if (PlayerPrefs.HasKey("lastTimeFreeSpin"))
                {
                    userData.lastTimeFreeSpin = LoadLongArrayData("lastTimeFreeSpin");
                }
                if (PlayerPrefs.HasKey("remainFreeSpinTime"))
                {
                    userData.remainFreeSpinTime = LoadFloatArrayData("remainFreeSpinTime");
                }
                if (PlayerPrefs.HasKey("lastTimeOpenStarterPack"))
                {
                    userData.lastTimeOpenStarterPack = long.Parse(PlayerPrefs.GetString("lastTimeOpenStarterPack"));
                }
                if (PlayerPrefs.HasKey("playBatleTime"))
                {
                    userData.playBatleTime = PlayerPrefs.GetInt("playBatleTime");
                }
                if (PlayerPrefs.HasKey("isShowedStarterPack"))
                {
                    userData.isShowedStarterPack = PlayerPrefs.GetInt("isShowedStarterPack") == 1;
                }
                if (PlayerPrefs.HasKey("isBoughtStarterPack"))
                {
                    userData.isBoughtStarterPack = PlayerPrefs.GetInt("isBoughtStarterPack") == 1;
                }

                if (PlayerPrefs.HasKey("playFreeSpinTime"))
                {
                    userData.playFreeSpinTime = PlayerPrefs.GetInt("playFreeSpinTime");
                }

                if (PlayerPrefs.HasKey("langUse2"))
                {
                    userData.langUse = PlayerPrefs.GetInt("langUse2");
                }

                if (PlayerPrefs.HasKey("countryCode2"))
                {
                    userData.countryCode = PlayerPrefs.GetString("countryCode2");
                }

                if (PlayerPrefs.HasKey("dayFirstGetGift"))
                {
                    userData.dayFirstGetGift = PlayerPrefs.GetInt("dayFirstGetGift");
                }

                if (PlayerPrefs.HasKey("curGiftGot"))
                {
                    userData.countLastDayGift = PlayerPrefs.GetInt("curGiftGot");
                }

                // Placed after the language and country keys. An exception before this point
                // leaves it false, which keeps ResetLang from applying auto-detection.
                this.isLoadedCountry = true;

                if (PlayerPrefs.HasKey("isRate5OK"))
                {
                    userData.isRate5OK = PlayerPrefs.GetInt("isRate5OK") == 1;
                }

                if (PlayerPrefs.HasKey("isReceiveGoldLiked"))
                {
                    userData.isReceiveGoldLiked = PlayerPrefs.GetInt("isReceiveGoldLiked") == 1;
                }
                if (PlayerPrefs.HasKey("isFirstInvited"))
                {
                    userData.isFirstInvited = PlayerPrefs.GetInt("isFirstInvited") == 1;
                }
                if (PlayerPrefs.HasKey("isReceiveGoldInvited"))
                {
                    userData.isReceiveGoldInvited = PlayerPrefs.GetInt("isReceiveGoldInvited") == 1;
                }
                if (PlayerPrefs.HasKey("numPeopleInvited"))
                {
                    userData.numPeopleInvited = PlayerPrefs.GetInt("numPeopleInvited");
                }
                if (PlayerPrefs.HasKey("dayGetFreeFB"))
                {
                    userData.dayGetFreeFB = PlayerPrefs.GetInt("dayGetFreeFB");
                }
                if (PlayerPrefs.HasKey("usedGiftCode"))
                {
                    userData.usedGiftCode = LoadListString("usedGiftCode");
                }

                if (PlayerPrefs.HasKey("SessionId"))
                {
                    // The session id becomes one more than the stored value, so each launch that
                    // saves advances it by one.
                    userData.sessionId = PlayerPrefs.GetInt("SessionId") + 1;
                }
                if (PlayerPrefs.HasKey("IsFirstIAPSession"))
                {
                    userData.isFirstIAPSession = PlayerPrefs.GetInt("IsFirstIAPSession") == 1;
                }
                if (PlayerPrefs.HasKey("NumberOf100Pack"))
                {
                    userData.numberOf100Pack = PlayerPrefs.GetInt("NumberOf100Pack");
                }
                if (PlayerPrefs.HasKey("NumberOf50Pack"))
                {
                    userData.numberOf50Pack = PlayerPrefs.GetInt("NumberOf50Pack");
                }
                if (PlayerPrefs.HasKey("SkipTracking"))
                {
                    userData.skipTracking = PlayerPrefs.GetInt("SkipTracking") == 1;
                }
                if (PlayerPrefs.HasKey("playingTimeInMin"))
                {
                    playingTimeInMin = long.Parse(PlayerPrefs.GetString("playingTimeInMin"));
                }
                if (PlayerPrefs.HasKey("playingTimeInDay"))
                {
                    playingTimeInDay = PlayerPrefs.GetInt("playingTimeInDay");
                }
                if (PlayerPrefs.HasKey("playingSession"))
                {
                    playingSession = PlayerPrefs.GetInt("playingSession");
                }
                if (PlayerPrefs.HasKey("enterGiftCodeFailed"))
                {
                    enterGiftCodeFailed = PlayerPrefs.GetInt("enterGiftCodeFailed");
                }
                if (PlayerPrefs.HasKey("realTimeLockGiftCode"))
                {
                    realTimeLockGiftCode = PlayerPrefs.GetFloat("realTimeLockGiftCode");
                }

                if (PlayerPrefs.HasKey("dataPreviewZombie"))
                {
                    userData.dataPreviewZombie = PlayerPrefs.GetString("dataPreviewZombie");
                }

                if (PlayerPrefs.HasKey("inventoryOverHeat"))
                {
                    userData.inventoryOverHeat = LoadDictionaryIntString("inventoryOverHeat");
                }

                if (PlayerPrefs.HasKey("moneyGameRewardLimit"))
                {
                    userData.moneyGameRewardLimit = PlayerPrefs.GetInt("moneyGameRewardLimit");
                }

                return true;
            }
            catch (System.Exception ex)
            {
                // OK calls DoPreApplicationQuit. By then Awake has set isDataLoadOK to false from
                // this method's return value, so SaveGameLocal writes nothing during that quit.
                Debug.LogError("Loi ne: " + ex.Message.ToString());
                SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                            "Error", EffectPaths.GetString("Something wrong when loading your saved file.\nSome data may not be incorrect."), () =>
                            {
                                this.DoPreApplicationQuit();
                            });
                return false;
            }
        }

        private List<int> LoadListInt(string name)
        {
            // Reads |-joined integers, dropping empty and non-numeric pieces instead of failing. A
            // missing key reads as an empty string and gives an empty list.
            string data = PlayerPrefs.GetString(name);
            List<int> newData = new List<int>();
            char[] delimiterA = { '|' };
            var arrayData = data.Split(delimiterA);

            foreach (string s in arrayData)
            {
                int val;
                if (!string.IsNullOrEmpty(s) && int.TryParse(s, out val))
                {
                    newData.Add(val);
                }
            }

            return newData;
        }

        private List<string> LoadListString(string name)
        {
            // Reads |-joined strings, dropping empty pieces, so an empty code could not survive a
            // save and load.
            string data = PlayerPrefs.GetString(name);
            List<string> newData = new List<string>();
            char[] delimiterA = { '|' };
            var arrayData = data.Split(delimiterA);

            foreach (string s in arrayData)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    newData.Add(s);
                }
            }

            return newData;
        }

        private long[] LoadLongArrayData(string name)
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            // Same layout as LoadFloatArrayData: "10|20|0|" gives three longs. A missing key, an
            // empty string or text with no separator returns null.
            string data = PlayerPrefs.GetString(name);
            long[] longData = null;
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter);
                int len = arrayData.Length - 1;
                if (len <= 0)
                {
                    return longData;
                }
                longData = new long[len];
                for (int i = 0; i < len; i++)
                {
                    longData[i] = long.Parse(arrayData[i]);
                }
            }
            return longData;
        }

        private Dictionary<int, BattleIconSlot> LoadMission(string name)
        {
            if (!PlayerPrefs.HasKey(name))
            {
                return null;
            }
            // Each mission takes four fields, key|battle|icon|position|. The key at 4i is not
            // read; the position becomes the key. "7|5|2|7|" splits into five pieces, and (5 - 1)
            // / 4 = 1 mission with battle 5 and icon 2 at position 7. When missions share a
            // position, the last one read is kept.
            string data = PlayerPrefs.GetString(name);
            Dictionary<int, BattleIconSlot> newData = new Dictionary<int, BattleIconSlot>();
            if (data.Length > 0)
            {
                char[] delimiter = { '|' };
                string[] arrayData = data.Split(delimiter);
                int len = (arrayData.Length - 1) / 4;
                for (int i = 0; i < len; i++)
                {
                    BattleIconSlot mission = new BattleIconSlot(
                        ushort.Parse(arrayData[4 * i + 1]),
                        byte.Parse(arrayData[4 * i + 2]),
                        byte.Parse(arrayData[4 * i + 3])
                    );
                    if (newData.ContainsKey(mission.idPosition))
                    {
                        newData[mission.idPosition] = mission;
                    }
                    else
                    {
                        newData.Add(mission.idPosition, mission);
                    }
                }
            }

            return newData;
        }

        private Dictionary<int, QuestMissionData> LoadQuestMissionData(string name)
        {
            // Each entry is key:fields|, with nine semicolon-separated fields in the order
            // SaveQuestMissionData writes them: quest id, quest type, objective, current counter,
            // old counter, object id, reward, rewarded flag and one-time offer. Empty pieces are
            // skipped. An entry with fewer fields throws, which LoadGameLocal catches.
            string data = PlayerPrefs.GetString(name);
            Dictionary<int, QuestMissionData> newData = new Dictionary<int, QuestMissionData>();
            char[] delimiterA = { '|' };
            var arrayData = data.Split(delimiterA);

            foreach (var s in arrayData)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    char[] delimiterC = { ':' };
                    string[] questArray = s.Split(delimiterC);
                    int key = int.Parse(questArray[0]);
                    char[] delimiterD = { ';' };
                    string[] strValue = questArray[1].Split(delimiterD);
                    QuestMissionData value = QuestMissionData.createQuestData(
                                            int.Parse(strValue[0]),
                                            (QuestType)int.Parse(strValue[1]),
                                            int.Parse(strValue[2]),
                                            int.Parse(strValue[3]),
                                            int.Parse(strValue[4]),
                                            int.Parse(strValue[5]),
                                            int.Parse(strValue[6]),
                                            bool.Parse(strValue[7]),
                                            int.Parse(strValue[8]));
                    newData[key] = value;
                }
            }

            return newData;
        }

        private Dictionary<int, bool> LoadQuestReceivedStatus(string name)
        {
            // Reads id:True|id:False| pairs as SaveQuestReceivedStatus wrote them; bool.Parse
            // accepts the True and False text that bool.ToString produced.
            string data = PlayerPrefs.GetString(name);
            Dictionary<int, bool> newData = new Dictionary<int, bool>();
            char[] delimiterA = { '|' };
            var arrayData = data.Split(delimiterA);

            foreach (var s in arrayData)
            {
                char[] delimiterC = { ':' };
                string[] statusArray = s.Split(delimiterC);
                if (statusArray.Length == 2)
                {
                    int id = int.Parse(statusArray[0]);
                    bool value = bool.Parse(statusArray[1]);
                    newData[id] = value;
                }
            }

            return newData;
        }

        private void MoveOverSelect(Vector3 position)
        {
            // A tween still running is finished first, so the marker lands on its old target
            // before the new 0.1 s linear move begins and only one tween drives its position at a
            // time.
            if (tweenerMoveOver != null && !tweenerMoveOver.isComplete)
            {
                tweenerMoveOver.Complete();
            }
            tweenerMoveOver = HOTween.To(goOver.transform, 0.1f, new TweenParms().Prop("position", position).Ease(EaseType.Linear));
        }

        public void NotifyEnd()
        {
            tweenAlpha.gameObject.SetActive(false);
        }

        private void OnApplicationFocus(bool focusStatus)
        {
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Unity calls this with true when the app goes to the background and false when it
            // returns. Going to the background saves when on the map; during a live battle past
            // the tutorial, it opens the pause dialog and switches straight to IGM. In every case
            // time then freezes. On return, time restarts unless the state is IGM, where the
            // player must resume from the dialog.
            isGamePaused = pauseStatus;
            if (isGamePaused)
            {
                Debug.Log("Call game pause !!!");
                //Save data
                if (gameCurState == GameState.GAME_STATE_MAP)
                {
                    SaveGame();
                }
                else if (gameCurState == GameState.GAME_STATE_ACTION_PHRASE && isGameStarted && !isGameEnded && !isGameAskRevive)
                {
                    if (userData.tutorialStep >= Singleton<ConfigManager>.instance.configTutorial.GetEndTuto() || !isShowFirstPlay)
                    {
                        SingletonMono<MainUIManager>.instance.Hide<MainUIController>(SingletonMono<MainUIManager>.instance.mainUIController);
                        SingletonMono<MainUIManager>.instance.Show<PauseGameDialog>(
                            SingletonMono<MainUIManager>.instance.pauseGameUIController);
                        // Both state fields are set together, so Update sees no pending change and
                        // the IGM entry code does not run for this switch.
                        gameNextState = GameState.GAME_STATE_IGM;
                        gameOldState = gameCurState;
                        gameCurState = gameNextState;
                    }
                }
                PauseGame();
            }
            else
            {
                Debug.Log("Call game resume !!!");
                if (gameCurState != GameState.GAME_STATE_IGM)
                {
                    ResumeGame();
                }
                // If the free gold dialog is waiting on a like check, returning to the app runs
                // that check when the player is logged in.
                if (SingletonMono<GameController>.instance.sr_GuiFreeGoldFB.isChecking)
                    if (facebookEventManager.facebookManager.IsLoggedIn())
                    {
                        facebookEventManager.CheckLikedPageExc();
                    }
            }
        }

        private void OnApplicationQuit()
        {
        }

        /// <summary>
        /// Raises the cash, gold and level events together, for listeners that must redraw after
        /// the whole record changed. No other events are raised here.
        /// </summary>
        public void OnChangeAllData()
        {
            //Status change
            if (GamemoneyChange != null)
            {
                GamemoneyChange();
            }
            if (PaymoneyChange != null)
            {
                PaymoneyChange();
            }

            //Status change
            if (LevelChange != null)
            {
                LevelChange();
            }
        }

        public void OnCheckSaveGameComplete(CheckSaveGameResult ret)
        {
            // Ends the save-check screen. SUCCESS and FAILED remove the super menu and language
            // chooser immediately and queue LOADING_MAP. CANCEL first shows a message that names
            // save or load according to isConfirmedLoadData, and does the same once it is closed.
            // Any other result is ignored.
            switch (ret)
            {
                case CheckSaveGameResult.SUCCESS:
                case CheckSaveGameResult.FAILED:
                    if (goSuperMenu != null)
                    {
                        DestroyImmediate(goSuperMenu);
                    }
                    if (goLangChoose != null)
                    {
                        DestroyImmediate(goLangChoose);
                    }
                    isClickPlay = true;
                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                    break;

                case CheckSaveGameResult.CANCEL:
                    if (!isConfirmedLoadData)
                    {
                        string msg = "Save data was canceled.";
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                                "Notice", msg, () =>
                                {
                                    if (goSuperMenu != null)
                                    {
                                        DestroyImmediate(goSuperMenu);
                                    }
                                    if (goLangChoose != null)
                                    {
                                        DestroyImmediate(goLangChoose);
                                    }
                                    SingletonMono<MessageBox>.instance.Hide();
                                    isClickPlay = true;
                                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                                });
                    }
                    else
                    {
                        string msg = "Load data was canceled.";
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                                "Notice", msg, () =>
                                {
                                    if (goSuperMenu != null)
                                    {
                                        DestroyImmediate(goSuperMenu);
                                    }
                                    if (goLangChoose != null)
                                    {
                                        DestroyImmediate(goLangChoose);
                                    }
                                    SingletonMono<MessageBox>.instance.Hide();
                                    isClickPlay = true;
                                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                                });
                    }

                    break;
            }
        }

        public string ParseMillisecond(float second)
        {
            // Returns the hundredths of the fractional part without padding. A whole number of
            // seconds gives 00, and 12.5 gives 50.
            float remainMillisecond = second % 1;
            if (remainMillisecond != 0)
                return "" + (int)((remainMillisecond * 100));
            else
                return "00";
        }

        public string ParseMinute(float second)
        {
            // Whole minutes padded to two digits: 125 seconds gives 02 and 600 gives 10.
            float minute = second / 60;
            if (minute < 10)
            {
                return "0" + (int)minute;
            }
            return "" + (int)minute;
        }

        public string ParseSecond(float second)
        {
            // Seconds within the minute, padded to two digits: 125 gives 05.
            float result = (second % 60);
            if (result < 10)
            {
                return "0" + (int)result;
            }
            return "" + (int)result;
        }

        public string ParseToMSMS(float second)
        {
            // Joins minutes, seconds and hundredths as mm:ss:hh, so 125.5 gives 02:05:50. The
            // hundredths part is not padded.
            string result = "";

            float minute = second / 60;
            if (minute < 10)
            {
                result += "0" + (int)minute;
            }
            else
            {
                result += "" + (int)minute;
            }

            float remainSecond = second % 60;
            if (remainSecond < 10)
            {
                result += ":0" + (int)remainSecond;
            }
            else
            {
                result += ":" + (int)remainSecond;
            }

            float remainMillisecond = second % 1;
            result += ":" + (int)(remainMillisecond * 100);

            return result;
        }

        public void PauseGame()
        {
            // Freezes time by setting the time scale to 0, in any state except INIT.
            if (gameCurState != GameState.GAME_STATE_INIT)
            {
                Time.timeScale = 0;
            }
        }

        private void RefreshSuperMenuLang(string nameCountry)
        {
            // Switches Localization to the current language and refreshes every label under the
            // super menu plus the accept button, then shows the given country name. isClickPlay is
            // true only while the labels refresh and is set back to false afterwards.
            UILabel[] allLabel = goSuperMenu.GetComponentsInChildren<UILabel>();
            Localization.Set(langUseByCountry.ToString(), Singleton<ConfigManager>.instance.configLocalizeStatic.GetCurLocalizeTexts());
            isClickPlay = true;
            foreach (UILabel lb in allLabel)
            {
                lb.RefreshLocalize();
            }

            lbAcceptBtn.RefreshLocalize();

            isClickPlay = false;

            lbLang.text = nameCountry;
        }

        internal int ReloadAmmo(int currentBullet, int clipSize, int idGun)
        {
            // Fills a clip from spare ammo plus the bullets still loaded, and returns the new clip
            // count. With 20 spare, 3 loaded and a clip of 10, the total of 23 gives a full clip
            // and leaves 13 spare. With 4 spare and 3 loaded, the clip gets 7 and spare drops to
            // 0. A gun with no ammo entry returns 0 and nothing changes.
            int result = 0;

            if (userData.ammoInventory.ContainsKey(idGun))
            {
                int inventory = userData.ammoInventory[idGun] + currentBullet;
                if (inventory >= clipSize)
                {
                    result = clipSize;
                    inventory -= clipSize;
                    userData.ammoInventory[idGun] = inventory;
                }
                else
                {
                    result = inventory;
                    userData.ammoInventory[idGun] = 0;
                }
                if (AmmoChange != null)
                {
                    AmmoChange();
                }
            }

            return result;
        }

        public void RemoveAfterEndMission(int keyRemove)
        {
            // Keeps the mission entry but sets its iconID to 255; the slot is read, changed and
            // written back under the same key.
            if (userData.dicMission.ContainsKey(keyRemove))
            {
                BattleIconSlot value = userData.dicMission[keyRemove];
                value.iconID = 255;
                userData.dicMission[keyRemove] = value;
            }
        }

        public void RemoveMission(int keyRemove)
        {
            // Removes a mission for good. It appends the temporary zombie preview data to the
            // saved preview, raises curLevelBossMission for a boss mission, frees the position in
            // listCurPosMission and deletes the entry. An unknown key does nothing.
            if (userData.dicMission.ContainsKey(keyRemove))
            {
                userData.dataPreviewZombie = userData.dataPreviewZombie + userData.dataPreviewZombieTemp;
                if (IsBossMission(userData.dicMission[keyRemove]))
                {
                    userData.curLevelBossMission++;
                }

                BattleIconSlot mission = userData.dicMission[keyRemove];
                if (listCurPosMission.Contains(mission.idPosition))
                {
                    listCurPosMission.Remove(mission.idPosition);
                }

                userData.dicMission.Remove(keyRemove);
            }
        }

        /// <summary>
        /// The repair current armor.
        /// </summary>
        public void RepairCurrentArmor()
        {
            // Checks before asking: too little cash, or durability already full, shows an
            // information box and stops. Otherwise a confirmation box calls RepairCurrentArmorOK
            // on yes. Nothing changes here.
            if (this.userData.armor.ContainsKey(this.userData.curArmor))
            {
                int level = this.userData.armor[this.userData.curArmor].level;
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                ArmorConfigRecord record = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(this.userData.curArmor);
                if (record != null)
                {
                    int gold = record.GoldRepair(this.userData.armor[this.userData.curArmor].durability, level);
                    if (gold > GameController.instance.gameMoney)
                    {
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.Information,
                                EffectPaths.GetString(3009), EffectPaths.GetString(3012));
                        Debug.Log("Cant RepairCurrentArmor");
                        return;
                    }

                    if (this.userData.armor[this.userData.curArmor].durability >= record.GetTotalArmor(level))
                    {
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.Information,
                                EffectPaths.GetString(3009), EffectPaths.GetString(3011));
                        Debug.Log("Cant RepairCurrentArmor");
                        return;
                    }

                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.Question,
                            EffectPaths.GetString(3005), EffectPaths.GetString(3013), () =>
                            {
                                this.RepairCurrentArmorOK();
                                SingletonMono<MessageBox>.instance.Hide();
                            }, () =>
                            {
                                SingletonMono<MessageBox>.instance.Hide();
                            });
                }
            }
        }

        /// <summary>
        /// The repair current armor ok.
        /// </summary>
        public void RepairCurrentArmorOK()
        {
            // Checks cost and durability again, since the balance or armor may have changed while
            // the dialog was open. It then charges the repair cost in cash, restores durability to
            // the full value for the armor's level, raises ArmorItemChange, counts the RepairArmor
            // quest and logs the repair with the durability it had before.
            if (this.userData.armor.ContainsKey(this.userData.curArmor))
            {
                int level = this.userData.armor[this.userData.curArmor].level;
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                ArmorConfigRecord record = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(this.userData.curArmor);
                if (record != null)
                {
                    try
                    {
                        int gold = record.GoldRepair(this.userData.armor[this.userData.curArmor].durability, level);
                        if (gold <= SingletonMono<GameController>.instance.gameMoney)
                        {
                            if (this.userData.armor[this.userData.curArmor].durability < record.GetTotalArmor(level))
                            {
                                Debug.Log("RepairCurrentArmor");
                                SingletonMono<GameController>.instance.AddGameMoney(-gold);
                                ArmorData info = this.userData.armor[this.userData.curArmor];

                                int durBefore = info.durability;

                                info.durability = record.GetTotalArmor(level);
                                if (this.ArmorItemChange != null)
                                {
                                    this.ArmorItemChange();
                                }

                                SingletonMono<GameController>.instance.questManager.Counter(QuestType.RepairArmor);

                                SingletonMono<GameController>.instance.trackingManager.ArmorRepaired(durBefore, info, gold, PriceType.PriceTypeGame);
                            }
                        }
                    }
                    catch (System.InvalidCastException)
                    {
                        // An InvalidCastException during the repair wipes local data through
                        // ClearData.
                        SingletonMono<GameController>.instance.ClearData();
                    }
                }
            }
        }

        public void ResetLang(long timeGet)
        {
            // Applies the auto-detected country only when the saved language and country have been
            // loaded, auto detection is on, the language chooser is closed or destroyed, and no
            // country code is set yet. An empty detected code leaves everything unchanged.
            if (this.isLoadedCountry)
            {
                if (this.isAutoCountry)
                {
                    if (this.goLangChoose == null || !this.goLangChoose.active)
                    {
                        if (this.userData.countryCode == string.Empty)
                        {
                            this.userData.countryCode = countryAutoDetect;
                            if (this.userData.countryCode != string.Empty)
                            {
                                string strCountryName = EffectPaths.GetNameCountryByCode(this.userData.countryCode);
                                this.langUseByCountry = EffectPaths.GetLangCountryByCode(this.userData.countryCode);
                                this.RefreshSuperMenuLang(strCountryName);
                            }
                        }
                    }
                }

            }
        }

        public void RestartGame(float waitingTime)
        {
            // The coroutine is started by name, so StopCoroutine with the same name can cancel the
            // restart while it waits.
            StartCoroutine("DestroyedGame", waitingTime);
        }

        public void ResumeGame()
        {
            // Restores normal time, in any state except INIT.
            if (gameCurState != GameState.GAME_STATE_INIT)
            {
                Time.timeScale = 1;
            }
        }

        private void SaveAchievementData(string name, Dictionary<AchievementType, int> currData)
        {
            // Writes type:count| for each entry, the format LoadAchievementData reads. An empty
            // dictionary stores an empty string.
            string data = "";
            foreach (KeyValuePair<AchievementType, int> d in currData)
            {
                data += ((int)d.Key).ToString() + ":" + d.Value.ToString() + "|";
            }

            PlayerPrefs.SetString(name, data);
        }

        private void SaveDictionaryIntInfoArmor(string name, Dictionary<int, ArmorData> inData)
        {
            // Writes id|level|durability| for each armor, matching LoadDictionaryIntInfoArmor.
            // Null input leaves the stored key as it was.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (KeyValuePair<int, ArmorData> item in inData)
                {
                    data += item.Key.ToString();
                    data += "|";
                    data += item.Value.level.ToString();
                    data += "|";
                    data += item.Value.durability.ToString();
                    data += "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        private void SaveDictionaryIntInt(string name, Dictionary<int, int> inData)
        {
            // Writes key|value| for each entry, so the text always ends with | and the loader's
            // (Length - 1) / 2 counts the pairs. Null input leaves the stored key as it was.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (KeyValuePair<int, int> item in inData)
                {
                    data += item.Key.ToString();
                    data += "|";
                    data += item.Value.ToString();
                    data += "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        private void SaveDictionaryIntString(string name, Dictionary<int, string> inData)
        {
            // Writes key|value| with string values, matching LoadDictionaryIntString.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (KeyValuePair<int, string> item in inData)
                {
                    data += item.Key.ToString();
                    data += "|";
                    data += item.Value.ToString();
                    data += "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        /// <summary>
        /// Save item Dictionary<string, int> to PlayerPrefs
        /// </summary>
        /// <param name="name"></param>
        /// <param name="inData"></param>
        private void SaveDictionaryStringInt(string name, Dictionary<string, int> inData)
        {
            // Writes key|value| with string keys, matching LoadDictionaryStringInt.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (KeyValuePair<string, int> item in inData)
                {
                    data += item.Key;
                    data += "|";
                    data += item.Value.ToString();
                    data += "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        private void SaveFloatArrayData(string name, float[] inData)
        {
            // Writes each float followed by |, matching LoadFloatArrayData.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (float f in inData)
                {
                    data += f.ToString() + "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        /// <summary>
        /// Save game when user quits playing in offline mode
        /// </summary>
        public void SaveGame()
        {
            //In tutorial, skip saving.
            if (userData.tutorialStep < Singleton<ConfigManager>.instance.configTutorial.GetEndTuto() && isShowFirstPlay)
            {
                // A first-play tutorial that is not finished is never saved. When isShowFirstPlay
                // is false, this check does not apply.
                Debug.LogWarning("Should not save this time : undone tutorial.");
                return;
            }
            if (gameCurState == GameState.GAME_STATE_INIT || gameCurState == GameState.GAME_STATE_SPLASH)
            {
                Debug.LogWarning("Should not save this time : " + gameCurState);
                return;
            }
            
            // Saves locally first. For a synchronised player whose local load succeeded, it then
            // uploads the record; the callback only logs results 1 and -3.
            SaveGameLocal();

            //Save to cloud
            if (userData.isSynchonized && isDataLoadOK)
            {
                SingletonMono<GameController>.instance.client.SaveUserData((result) =>
                {
                    if (result == 1)
                    {
                        Debug.Log("[SUCCESS] Save UserData By Google.");
                    }
                    else if (result == -3)
                    {
                        Debug.Log("[FAILED] Save UserData By Google.");
                    }
                });
            }
        }

        public void SaveGameLocal()
        {
            // Writes the whole record to PlayerPrefs and flushes it at the end. It refuses to run
            // after a failed load, so a partly read record cannot replace the stored save.
            if (!isDataLoadOK)
            {
                Debug.Log("Load fail, can't save.");
                return;
            }

            // Thoi gian bi giam dang nhien
            for (int i = 0; i < userData.remainFreeSpinTime.Length; i++)
            {
                // Running free-spin timers only count down here: each loses the real time since
                // its last mark, and the mark moves to now. A timer at 300 s, marked at 100 s and
                // saved at 160 s, becomes 240 s; one that would drop below zero stops at 0.
                if (userData.remainFreeSpinTime[i] > 0)
                {
                    float curRealTime = Time.realtimeSinceStartup;
                    userData.remainFreeSpinTime[i] -= (curRealTime - lastRealTimeFreeSpin[i]);
                    lastRealTimeFreeSpin[i] = curRealTime;
                    if (userData.remainFreeSpinTime[i] < 0)
                    {
                        userData.remainFreeSpinTime[i] = 0;
                    }
                }
            }

            PlayerPrefs.SetString("udid", userData.udid);
            PlayerPrefs.SetString("fbid", userData.fbid);
            PlayerPrefs.SetString("twid", userData.twid);
            PlayerPrefs.SetString("ggid", userData.ggid);
            PlayerPrefs.SetInt("userType", userData.userType);
            PlayerPrefs.SetInt("isSynchonized", userData.isSynchonized ? 1 : 0);
            // Money is stored as text, and LoadGameLocal parses it back with int.Parse.
            PlayerPrefs.SetString("gameMoney", userData.gameMoney.ToString());
            PlayerPrefs.SetString("payMoney", userData.payMoney.ToString());
            PlayerPrefs.SetInt("tapjoyMoney", userData.tapjoyMoney);
            PlayerPrefs.SetInt("level", userData.level);
            PlayerPrefs.SetInt("XP", userData.XP);
            PlayerPrefs.SetInt("grenadesCount", userData.grenadesCount);
            PlayerPrefs.SetInt("aidKitCount", userData.aidKitCount);
            PlayerPrefs.SetInt("curLevelBossMission", userData.curLevelBossMission);
            PlayerPrefs.SetInt("curIndexMission", userData.curIndexMission);
            PlayerPrefs.SetInt("countBattleInit", userData.countBattleInit);
            PlayerPrefs.SetFloat("sensitivity", userData.sensitivity);
            PlayerPrefs.SetInt("isEnableSoundBG", userData.isEnableSoundBG ? 1 : 0);
            PlayerPrefs.SetInt("isEnableSoundEffect", userData.isEnableSoundEffect ? 1 : 0);
            PlayerPrefs.SetInt("isAutoBuyAmmo", userData.isAutoBuyAmmo ? 1 : 0);
            PlayerPrefs.SetInt("showDamageType", userData.showDamageType);
            PlayerPrefs.SetInt("_tutorialStep", userData.tutorialStep);

            PlayerPrefs.SetInt("dayHaveBonusMission", userData.dayHaveBonusMission);

            // sale gun
            PlayerPrefs.SetInt("idGunSale", idGunSale);
            // The sale end time is a long, so it is stored as text.
            PlayerPrefs.SetString("timeSaleEnd", userData.timeSaleEnd.ToString());

            if (userData.inventory != null)
            {
                SaveDictionaryIntInt("inventory", userData.inventory);
            }
            if (this.userData.unlockinventory != null)
            {
                this.SaveDictionaryIntInt("unlockinventory", this.userData.unlockinventory);
            }
            if (userData.ammoInventory != null)
            {
                SaveDictionaryIntInt("ammoInventory", userData.ammoInventory);
            }
            if (userData.equipedItems != null)
            {
                SaveDictionaryIntInt("equipedItems", userData.equipedItems);
            }
            if (userData.dicMission != null)
            {
                // Missions are written under dicMissionV2, the same key LoadGameLocal reads and
                // ClearDataLocal deletes.
                SaveMission("dicMissionV2", userData.dicMission);
            }

            if (userData.armor != null)
            {
                SaveDictionaryIntInfoArmor("armor", userData.armor);
            }

            if (userData.inventoryBoostItem != null)
            {
                SaveDictionaryIntInt("inventoryBoostItem", userData.inventoryBoostItem);
            }
            if (userData.dataEvent != null)
            {
                PlayerPrefs.SetString("dataEvent", userData.dataEvent);
            }
            if (userData.eventItems != null)
            {
                SaveDictionaryStringInt("eventItems", userData.eventItems);
            }

            PlayerPrefs.SetInt("_curArmor", userData.curArmor);

            //Save list id of achievement completed at
            if (userData.listAchievedId != null)
            {
                SaveListInt("listAchievementId", userData.listAchievedId);
            }

            //Save list id of battle waiting for init
            if (userData.listBattleWaitInit != null)
            {
                SaveListInt("listBattleWaitInit", userData.listBattleWaitInit);
            }

            //Save achievement counter
            if (userData.currAchievementData != null)
            {
                SaveAchievementData("currAchievementData", userData.currAchievementData);
            }

            //Save level of quest progress
            PlayerPrefs.SetInt("levelQuestMission", levelQuestMission);

            //Save skull number change progress
            PlayerPrefs.SetInt("currSkull", currSkull);

            //Save id of quest progress
            if (userData.questMissionData != null)
            {
                SaveQuestMissionData("questMissionData", userData.questMissionData);
            }

            //Save status of received quest
            if (userData.questReceivedStatus != null)
            {
                SaveQuestReceivedStatus("questReceivedStatus", userData.questReceivedStatus);
            }

            //Save quest loop count
            if (userData.questLoopCount != null)
            {
                SaveDictionaryIntInt("questLoopCount", userData.questLoopCount);
            }

            //Save achievement loop count
            if (userData.achievementLoopCount != null)
            {
                SaveDictionaryIntInt("achievementLoopCount", userData.achievementLoopCount);
            }

            if (userData.lastTimeFreeSpin != null)
            {
                SaveLongArrayData("lastTimeFreeSpin", userData.lastTimeFreeSpin);
            }
            if (userData.remainFreeSpinTime != null)
            {
                SaveFloatArrayData("remainFreeSpinTime", userData.remainFreeSpinTime);
            }
            PlayerPrefs.SetString("lastTimeOpenStarterPack", userData.lastTimeOpenStarterPack.ToString());
            PlayerPrefs.SetInt("playBatleTime", userData.playBatleTime);
            PlayerPrefs.SetInt("isShowedStarterPack", userData.isShowedStarterPack ? 1 : 0);
            PlayerPrefs.SetInt("isBoughtStarterPack", userData.isBoughtStarterPack ? 1 : 0);
            PlayerPrefs.SetInt("playFreeSpinTime", userData.playFreeSpinTime);

            PlayerPrefs.SetInt("langUse2", userData.langUse);
            PlayerPrefs.SetString("countryCode2", userData.countryCode);
            PlayerPrefs.SetInt("dayFirstGetGift", userData.dayFirstGetGift);
            PlayerPrefs.SetInt("curGiftGot", userData.countLastDayGift);

            PlayerPrefs.SetInt("isRate5OK", userData.isRate5OK ? 1 : 0);

            PlayerPrefs.SetInt("isReceiveGoldLiked", userData.isReceiveGoldLiked ? 1 : 0);
            PlayerPrefs.SetInt("isFirstInvited", userData.isFirstInvited ? 1 : 0);
            PlayerPrefs.SetInt("isReceiveGoldInvited", userData.isReceiveGoldInvited ? 1 : 0);
            PlayerPrefs.SetInt("numPeopleInvited", userData.numPeopleInvited);
            PlayerPrefs.SetInt("dayGetFreeFB", userData.dayGetFreeFB);

            if (userData.usedGiftCode != null)
            {
                SaveListString("usedGiftCode", userData.usedGiftCode);
            }

            // This writes the incremented session id from LoadGameLocal.
            PlayerPrefs.SetInt("SessionId", userData.sessionId);
            PlayerPrefs.SetInt("IsFirstIAPSession", userData.isFirstIAPSession ? 1 : 0);
            PlayerPrefs.SetInt("NumberOf100Pack", userData.numberOf100Pack);
            PlayerPrefs.SetInt("NumberOf50Pack", userData.numberOf50Pack);
            PlayerPrefs.SetInt("SkipTracking", userData.skipTracking ? 1 : 0);
            PlayerPrefs.SetString("playingTimeInMin", playingTimeInMin.ToString());
            PlayerPrefs.SetInt("playingTimeInDay", playingTimeInDay);
            PlayerPrefs.SetInt("playingSession", playingSession);
            PlayerPrefs.SetInt("enterGiftCodeFailed", enterGiftCodeFailed);
            PlayerPrefs.SetFloat("realTimeLockGiftCode", realTimeLockGiftCode);

            PlayerPrefs.SetString("dataPreviewZombie", userData.dataPreviewZombie);

            //Overheat
            if (userData.inventoryOverHeat != null)
            {
                SaveDictionaryIntString("inventoryOverHeat", userData.inventoryOverHeat);
            }

            PlayerPrefs.SetInt("moneyGameRewardLimit", userData.moneyGameRewardLimit);

            // Flushes all the writes above to disk in one step.
            PlayerPrefs.Save();
        }

        private void SaveListInt(string name, List<int> listId)
        {
            // Writes each value followed by |. The list must not be null; SaveGameLocal checks
            // that before calling.
            string data = string.Empty;
            foreach (int i in listId)
            {
                data += i.ToString() + "|";
            }

            PlayerPrefs.SetString(name, data);
        }

        private void SaveListString(string name, List<string> listId)
        {
            // Entries must not contain |, because LoadListString splits on it.
            string data = string.Empty;
            foreach (string i in listId)
            {
                data += i + "|";
            }

            PlayerPrefs.SetString(name, data);
        }

        private void SaveLongArrayData(string name, long[] inData)
        {
            // Writes each long followed by |, matching LoadLongArrayData.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (long l in inData)
                {
                    data += l.ToString() + "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        private void SaveMission(string name, Dictionary<int, BattleIconSlot> inData)
        {
            // Writes key|battle|icon|position| for each mission. The key repeats the position, and
            // LoadMission skips it.
            if (inData != null)
            {
                string data = string.Empty;
                foreach (KeyValuePair<int, BattleIconSlot> item in inData)
                {
                    data += item.Key.ToString();
                    data += "|";
                    data += item.Value.battleInfoID.ToString();
                    data += "|";
                    data += item.Value.iconID.ToString();
                    data += "|";
                    data += item.Value.idPosition.ToString();
                    data += "|";
                }

                PlayerPrefs.SetString(name, data);
            }
        }

        private void SaveQuestMissionData(string name, Dictionary<int, QuestMissionData> questMissionData)
        {
            // One entry per quest:
            // key:id;type;objective;current;old;object;reward;rewarded;oneTimeOffer|. The type is
            // written as its int value and the rewarded flag as True or False text.
            string data = string.Empty;
            foreach (KeyValuePair<int, QuestMissionData> q in questMissionData)
            {
                data += q.Key + ":" + q.Value.questId + ";" + ((int)q.Value.questType)
                        + ";" + q.Value.counterObjective + ";" + q.Value.currCounter
                        + ";" + q.Value.oldCounter + ";" + q.Value.idObject + ";"
                        + q.Value.rewardPaymentMoney + ";" + q.Value.rewarded + ";" + q.Value.oneTimeOffer + "|";
            }

            PlayerPrefs.SetString(name, data);
        }

        private void SaveQuestReceivedStatus(string name, Dictionary<int, bool> questReceivedStatus)
        {
            // Writes id:True| or id:False| for each quest, the text LoadQuestReceivedStatus
            // parses.
            string data = "";
            foreach (KeyValuePair<int, bool> q in questReceivedStatus)
            {
                data += q.Key + ":" + q.Value + "|";
            }

            PlayerPrefs.SetString(name, data);
        }

        public void SaveToCloud()
        {
            // Same flow as LoadFromCloud in the save direction. Yes sets isConfirmedLoadData to
            // false and starts the LOGIN step; no closes the box and records nothing.
            string msg = "Do you want to save data to cloud ?";
            SingletonMono<MessageBox>.instance.Show(
                MessageBoxType.Question, "Notice", msg, () =>
                {
                    SingletonMono<MessageBox>.instance.Hide();
                    this.isConfirmedLoadData = false;
                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOGIN;
                    this.btnLoad.SetActive(false);
                    this.btnSave.SetActive(false);
                    this.btnSyned.SetActive(false);
                }, () =>
                {
                    SingletonMono<MessageBox>.instance.Hide();
                });
        }

        public void SetCommonConfig(string strData)
        {
            // Each config key holds a per-platform array: index 0 for Android and the Windows
            // editor, 1 for iPhone and 2 for WP8. Other platforms get version 0 and no popup. A
            // popup with an image link starts the picture download. The build version always comes
            // from the bundled resource. Null or empty input does nothing.
            if (strData != null && strData != string.Empty)
            {
                JsonNode configNode = JsonParser.Parse(strData.Trim());
                JsonNode admobsNode = JsonNode.Parse(configNode["admob"].ToString());

                JsonNode versionNode = JsonNode.Parse(configNode["version"].ToString());
                JsonNode popupNode = JsonNode.Parse(configNode["popup"].ToString());
                JsonNode imageurlNode = JsonNode.Parse(configNode["imageurl"].ToString());
                JsonNode desturlNode = JsonNode.Parse(configNode["desturl"].ToString());

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    serverVersion = versionNode[0].AsInt;
                    isHasPopup = popupNode[0].AsBool;
                    imageURL = (string)imageurlNode[0];
                    destURL = (string)desturlNode[0];
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    serverVersion = versionNode[1].AsInt;
                    isHasPopup = popupNode[1].AsBool;
                    imageURL = (string)imageurlNode[1];
                    destURL = (string)desturlNode[1];
                }
                else if (Application.platform == RuntimePlatform.WP8Player)
                {
                    serverVersion = versionNode[2].AsInt;
                    isHasPopup = popupNode[2].AsBool;
                    imageURL = (string)imageurlNode[2];
                    destURL = (string)desturlNode[2];
                }
                else
                {
                    serverVersion = 0;
                    isHasPopup = false;
                    imageURL = string.Empty;
                    destURL = string.Empty;
                }

                // The popup is shown only when the config enables it and gives a picture; its link
                // alone is not enough.
                if (isHasPopup && imageURL != string.Empty)
                {
                    StartCoroutine(DownloadPopup(imageURL));
                }


                // Build config in resource assign.
                VersionConfigLoader buildConfig = new VersionConfigLoader();
                buildConfig.LoadConfig(Resources.Load("Version/Build") as TextAsset);
                // int.Parse throws if the bundled build version text is not numeric.
                this.buildVersion = int.Parse(buildConfig.currentConfigStore.buildVersion);
            }
        }

        public void SetSensitivity(float valueSlider)
        {
            // Maps the 0..1 slider onto minSensitivity..maxSensitivity: 0.5 gives 0.5 * 2.9 + 0.1
            // = 1.55.
            userData.sensitivity = valueSlider * (maxSensitivity - minSensitivity) + minSensitivity;
        }

        public void ShowIconFacebook()
        {
        }

        public void ShowNotify(int idString)
        {
            // Shows the text for the id and restarts the fade from its beginning, so a second
            // notice replaces the first immediately.
            this.tweenAlpha.gameObject.SetActive(true);
            this.lbNotify.text = EffectPaths.GetString(idString);
            this.tweenAlpha.isEffectAll = true;
            this.tweenAlpha.ResetToBeginning();
            this.tweenAlpha.Play();
        }

        public void ShowNotify(string strText)
        {
            // The string overload still passes its text through EffectPaths.GetString before
            // display.
            this.tweenAlpha.gameObject.SetActive(true);
            this.lbNotify.text = EffectPaths.GetString(strText);
            this.tweenAlpha.isEffectAll = true;
            this.tweenAlpha.ResetToBeginning();
            this.tweenAlpha.Play();
        }

        private void Start()
        {
            // Unless Awake chose FASTLOGIN, this queues CHECK_REQUIREMENT, which Update forwards
            // to CHECK_SAVEGAME on the following frame.
            if (gameNextState != GameState.GAME_STATE_FASTLOGIN)
                SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_CHECK_REQUIREMENT);

            if (Singleton<ConfigManager>.instance.configQuestMission == null)
            {
                Singleton<ConfigManager>.instance.Init();
            }

            // isMaxRank becomes true when the quest config has no record for the next quest level.
            QuestMissionRecord missionRecord = Singleton<ConfigManager>.instance.configQuestMission.GetMissionRecord(SingletonMono<GameController>.instance.levelQuestMission + 1);
            isMaxRank = false;
            if (missionRecord == null)
            {
                isMaxRank = true;
            }

            // Country detection and the server config download start here; their results arrive
            // later.
            SingletonMono<CountryCodeDetector>.instance.StartGetCountryCode();
            SingletonMono<GameController>.instance.DownloadConfig(SingletonMono<ServerConfig>.instance.serverLink);

            // Until the tutorial ends, the mission counter is forced back to 1.
            if (SingletonMono<GameController>.instance.userData.tutorialStep < Singleton<ConfigManager>.instance.configTutorial.GetEndTuto())
            {
                SingletonMono<GameController>.instance.CurMis = 1;
            }
        }

        public void StartCoroutine_Temp(IEnumerator ienumerator)
        {
            // Lets code without a MonoBehaviour of its own run a coroutine on this controller; the
            // coroutine stops when this object does.
            StartCoroutine(ienumerator);
        }

        public bool SubBoostItems(BoostItemType boostItems, int amount)
        {
            // Consumes boost uses and reports success. Unknow and NeverReload are not consumed:
            // any positive stock returns true and stays unchanged. Other types fail without change
            // when stock is short: with 2 stored, taking 3 returns false and 2 remain, while
            // taking 2 leaves 0 and raises InventoryBoostItemChange.
            int boostIndex = (int)boostItems;
            int curAmount = 0;
            if (userData.inventoryBoostItem.ContainsKey(boostIndex))
            {
                curAmount = userData.inventoryBoostItem[boostIndex];
            }

            if (boostItems == BoostItemType.Unknow || boostItems == BoostItemType.NeverReload)
            {
                if (curAmount > 0)
                {
                    return true;
                }
            }

            curAmount -= amount;
            if (curAmount < 0)
            {
                return false;
            }

            userData.inventoryBoostItem[boostIndex] = curAmount;

            if (InventoryBoostItemChange != null)
            {
                InventoryBoostItemChange();
            }
            return true;
        }

        public void SuperMenuPlay()
        {
            // Removes the super menu and language chooser immediately and queues the map load.
            if (goSuperMenu != null)
            {
                DestroyImmediate(goSuperMenu);
            }
            if (goLangChoose != null)
            {
                DestroyImmediate(goLangChoose);
            }
            SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
            isClickPlay = true;
        }

        internal void SwitchItemsEquiped()
        {
            MonoBehaviour.print("切换了装备");
            // Swaps the two equip slots only when both are filled, then raises EquipedItemsChange.
            if (userData.equipedItems.ContainsKey(DefaultValues.Default_SlotEqui1) &&
                userData.equipedItems.ContainsKey(DefaultValues.Default_SlotEqui2))
            {
                int temp = userData.equipedItems[DefaultValues.Default_SlotEqui1];
                userData.equipedItems[DefaultValues.Default_SlotEqui1] = userData.equipedItems[DefaultValues.Default_SlotEqui2];
                userData.equipedItems[DefaultValues.Default_SlotEqui2] = temp;

                if (EquipedItemsChange != null)
                {
                    EquipedItemsChange();
                }
            }
        }

        public void SwitchState(GameState nextState)
        {
            // Only records the request; Update applies it on its next run and runs the entry code
            // then.
            gameNextState = nextState;
        }

        public float TimePlayZombieAppear(ZombieAppearType type)
        {
            // Returns the delay before a spawning zombie appears: a fixed time for its entry type
            // plus a random 0 to 1 s. A ClimbUp zombie therefore waits 4 to 5 s, and a type not
            // listed waits 0 to 1 s.
            float randomDelay = UnityEngine.Random.Range(0f, 1f);
            switch (type)
            {
                case ZombieAppearType.Normal:
                    return 1.0f + randomDelay;

                case ZombieAppearType.ClimbUp:
                case ZombieAppearType.ClimbUpRightLeft:
                    return 4.0f + randomDelay;

                case ZombieAppearType.Falldown:
                case ZombieAppearType.FalldownLeft:
                    return 4.0f + randomDelay;

                case ZombieAppearType.JumpLeft:
                case ZombieAppearType.JumpRight:
                    return 3.5f + randomDelay;

                case ZombieAppearType.CreepOutTop:
                case ZombieAppearType.CreepOutButtom:
                case ZombieAppearType.CreepOutLeft:
                case ZombieAppearType.CreepOutRight:
                    return 3.5f + randomDelay;

                default:
                    return 0 + randomDelay;
            }
        }

        public void UnlockItemGun(int idGun)
        {
            // Unlocks one gun at the current level and ends any sale on it. Unlike
            // AutoUnlockInventory, it does not add the gun to GunSaleManager.listIDGun.
            if (!this.userData.unlockinventory.ContainsKey(idGun))
            {
                this.userData.unlockinventory[idGun] = this.level;
                if (this.idGunSale == idGun)
                {
                    this.idGunSale = 0;
                }
            }
        }

        /// <summary>
        /// Update is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            // Escape is ignored during the tutorial (a notice is shown) and while any back button
            // is registered, and it has no effect here during battle. On the map it opens the SDK
            // quit prompt, but only while the map object is active. On the save-check screen it
            // asks before quitting through DoPreApplicationQuit.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (TutorialManager.isTutorialPlay)
                {
                    SingletonMono<GameController>.instance.ShowNotify("In tutorial mode, can't exit.");
                    return;
                }

                if (this.listBtnBack.Count > 0)
                {
                    return;
                }

                if (this.gameCurState != GameState.GAME_STATE_ACTION_PHRASE)
                {
                    if (this.gameCurState == GameState.GAME_STATE_MAP)
                    {
                        if (SingletonMono<MainUIManager>.instance.mapGO.active)
                        {
                            SochoSdk.Instance.OpenQuitGame();
                        }
                    }
                    else if (this.gameCurState == GameState.GAME_STATE_CHECK_SAVEGAME)
                    {
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.Question,
                                EffectPaths.GetString(3003),
                                EffectPaths.GetString(3004),
                                () =>
                                {
                                    this.DoPreApplicationQuit();
                                }, () =>
                                {
                                    SingletonMono<MessageBox>.instance.Hide();
                                });
                    }
                }
            }

            // On a state change, the old state is remembered, the new one adopted, and its entry
            // code runs once. States without their own case unload the player.
            if (gameNextState != gameCurState)
            {
                gameOldState = gameCurState;
                gameCurState = gameNextState;
                switch (gameNextState)
                {
                    case GameState.GAME_STATE_SPLASH:
                        break;

                    case GameState.GAME_STATE_CHECK_REQUIREMENT:
                        // CHECK_REQUIREMENT passes straight on, so the save check begins on the
                        // following frame.
                        SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_CHECK_SAVEGAME);
                        break;

                    case GameState.GAME_STATE_CHECK_SAVEGAME:
                        // Entry to the save-check screen. It hides the map and splash, refreshes
                        // labels in the current language, rereads the synchronised flag and works
                        // out isAskedLoadData. It shows the sign-in button only when not signed
                        // in, and after 0.1 s may ask about cloud data.
                        this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_NONE;
                        SingletonMono<MainUIManager>.instance.bigMap.Hide();
                        SingletonMono<MainUIManager>.instance.lockAllControl.SetActive(false);
                        this.sceneManager.HideSplash();
                        this.LangClick(null);
                        goOver.transform.position = arrLangOB[(int)langUseByCountry].transform.position;
                        if (PlayerPrefs.HasKey("isSynchonized"))
                        {
                            userData.isSynchonized = PlayerPrefs.GetInt("isSynchonized") == 1;
                        }

                        int battleCount = 0;
                        if (PlayerPrefs.HasKey("playBatleTime"))
                        {
                            battleCount = PlayerPrefs.GetInt("playBatleTime");
                        }

                        // A player with no recorded battles uses the stored answer; anyone with at
                        // least one battle counts as already asked.
                        if (battleCount == 0)
                        {
                            if (PlayerPrefs.HasKey("isAskedLoadData"))
                            {
                                this.isAskedLoadData = PlayerPrefs.GetInt("isAskedLoadData") == 1;
                            }
                        }
                        else
                        {
                            this.isAskedLoadData = true;
                        }

                        if (this.gPGSManager != null && this.gPGSManager.isSignedIn())
                        {
                            this.btnPlus.SetActive(false);
                        }
                        else
                        {
                            this.btnPlus.SetActive(true);
                        }

                        StartCoroutine(AutoShowPopup(0.1f));
                        break;

                    case GameState.GAME_STATE_LOADING_MAP:
                        //First enter map, need to check old state
                        if (gameOldState == GameState.GAME_STATE_IGM)
                        {
                            // Going from the in-game menu to the map restarts time, which the
                            // pause had stopped.
                            this.ResumeGame();
                            this.isGamePaused = false;
                        }

                        if (gameOldState == GameState.GAME_STATE_SPLASH && this.sceneManager != null)
                        {
                            this.sceneManager.HideSplash();
                        }
                        // Leaving for the map marks the battle as over and takes its boosts off,
                        // and entering the action phase clears this flag again.
                        this.endBattle = true;
                        System.Array.Clear(this.curBoostItemUsed, 0, this.curBoostItemUsed.Length);
                        SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Map);
                        break;

                    // Map entry resets the sub-map state, shows the big map, returns all pooled
                    // spawns to their pools, re-enables the payment object if it is inactive and
                    // shows the daily bonus.
                    case GameState.GAME_STATE_MAP:
                        SingletonMono<GameController>.instance.subMapState = SubMapState.MAP_STATE_NONE;
                        SingletonMono<MainUIManager>.instance.bigMap.gameObject.SetActive(true);
                        SingletonMono<SpawnPoolManager>.instance.DespawnAll();
                        if (this.paymentObj != null && !this.paymentObj.activeSelf)
                        {
                            paymentObj.SetActive(true);
                        }

                        SingletonMono<MainUIManager>.instance.Show<DailyBonusController>(SingletonMono<MainUIManager>.instance.dailyBonusGuiController);
                        // A closed result screen asks for the quests once.
                        if (SingletonMono<MainUIManager>.instance.autoShowQ)
                        {
                            SingletonMono<MainUIManager>.instance.autoShowQ = false;
                            SingletonMono<MainUIManager>.instance.questPanel.ShowQuest();
                        }
                        // Enough lost battles offer a sale on a gun unlocked in this session and
                        // not owned, and the count starts again.
                        List<int> gunsToSale = GunSaleManager.listIDGun.FindAll(id => !CheckHaveGun(id));
                        if (countLoseToSale >= DefaultValues.Default_CountLoseToSale && gunsToSale.Count > 0)
                        {
                            countLoseToSale = 0;
                            SingletonMono<MainUIManager>.instance.saleGunPanel.ShowSale(gunsToSale[UnityEngine.Random.Range(0, gunsToSale.Count)]);
                        }
                        break;

                    case GameState.GAME_STATE_LOADING_SENCE:
                        // The selected mission's position config picks the battle scene: scene ids
                        // 2 to 6 map to Hospital, Bridge, Prison, Subway_Station and City_Corner.
                        // A mission with battleInfoID 0 loads Hospital. A position without config,
                        // or with any other scene id, loads nothing.
                        BattleIconSlot curMission = SingletonMono<GameController>.instance.GetCurMissionSelect();
                        if (curMission.battleInfoID == 0)
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Hospital);
                        }
                        else
                        {
                            MissionPositionConfig position = Singleton<ConfigManager>.instance.configPosition.GetConfigByID(curMission.idPosition);
                            if (position != null)
                            {
                                switch (position.idScene)
                                {
                                    case 2:
                                        SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Hospital);
                                        break;
                                    case 3:
                                        SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Bridge);
                                        break;
                                    case 4:
                                        SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Prison);
                                        break;
                                    case 5:
                                        SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Subway_Station);
                                        break;
                                    case 6:
                                        SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.City_Corner);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;

                    case GameState.GAME_STATE_FASTLOGIN:
                        // Reloads the battle scene the app started in, with mission 1 selected.
                        // Scenes not in this list fall back to Hospital.
                        this.sceneManager.HideSplash();
                        curMissionSelect = 1;
                        if (SingletonMono<CurrentSceneTracker>.instance.sceneID == SceneId.Hospital)
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Hospital);
                        }
                        else if (SingletonMono<CurrentSceneTracker>.instance.sceneID == SceneId.Bridge)
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Bridge);
                        }
                        else if (SingletonMono<CurrentSceneTracker>.instance.sceneID == SceneId.Prison)
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Prison);
                        }
                        else if (SingletonMono<CurrentSceneTracker>.instance.sceneID == SceneId.Subway_Station)
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Subway_Station);
                        }
                        else if (SingletonMono<CurrentSceneTracker>.instance.sceneID == SceneId.City_Corner)
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.City_Corner);
                        }
                        else
                        {
                            SingletonMono<LoadingManager>.instance.LoadToScene(SceneId.Hospital);
                        }
                        break;

                    case GameState.GAME_STATE_ACTION_PHRASE:
                        // After a scene load, the battle starts paused: isGameStarted is cleared,
                        // the player is set up, the game is saved and time stops. After the
                        // in-game menu, time restarts instead.
                        this.endBattle = false;
                        if (gameOldState == GameState.GAME_STATE_LOADING_SENCE || gameOldState == GameState.GAME_STATE_FASTLOGIN)
                        {
                            this.isGameStarted = false;
                            if (this.player != null)
                            {
                                // The save that follows runs only after the player has been set
                                // up.
                                this.player.Init();
                            }
                            this.SaveGame();
                            SingletonMono<GameController>.instance.PauseGame();
                        }
                        else if (gameOldState == GameState.GAME_STATE_IGM)
                        {
                            this.ResumeGame();
                            this.isGamePaused = false;
                        }
                        break;

                    case GameState.GAME_STATE_IGM:
                        // Only a switch that comes from the action phase freezes time here.
                        // OnApplicationPause sets IGM directly, so it never passes through this
                        // case.
                        if (gameOldState == GameState.GAME_STATE_ACTION_PHRASE)
                        {
                            this.PauseGame();
                            this.isGamePaused = true;
                        }
                        break;

                    default:
                        if (this.player != null)
                        {
                            this.player.UnLoad();
                        }
                        break;
                }
            }

            // Steps of the cloud save-check flow, taken once per frame while on the save-check
            // screen. Each step resets checkingLoadDataState to NONE before acting so it runs
            // once, and asynchronous callbacks set the next step.
            if (gameCurState == GameState.GAME_STATE_CHECK_SAVEGAME)
            {
                if (this.checkingLoadDataState == CheckLoadDataState.CHECKLOADDATA_STATE_LOGIN)
                {
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.Blank, "Notice", "Please wait");

                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_NONE;

                    // Sign-in runs only when not already signed in. Either way the next step is
                    // the compare dialog, unless sign-in fails, which leads to LOADFAILED.
                    if (!SingletonMono<GameController>.instance.gPGSManager.isSignedIn())
                    {
                        SingletonMono<GameController>.instance.gPGSManager.SignIn((GpgsRetCode ret) =>
                        {
                            if (ret == GpgsRetCode.SUCCESS)
                            {
                                Debug.Log("Load Cloud: Sign in successful.");
                                this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_OPENCOMPAREDATA;
                            }
                            else
                            {
                                Debug.Log("Load Cloud: Sign in failed.");
                                this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADFAILED;
                            }
                        });
                    }
                    else
                    {
                        this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_OPENCOMPAREDATA;
                    }
                }
                else if (this.checkingLoadDataState == CheckLoadDataState.CHECKLOADDATA_STATE_OPENCOMPAREDATA)
                {
                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_NONE;
                    // The sync dialog opens in load or save mode according to isConfirmedLoadData,
                    // and the wait box is hidden.
                    SingletonMono<MainUIManager>.instance.Show<SyncDataDialog>(
                        SingletonMono<MainUIManager>.instance.guiSyncDataController,
                        new object[]
                            {
                                this.isConfirmedLoadData ? SyncDialogMode.BtnLoadData : SyncDialogMode.BtnSaveData, true
                            });
                    SingletonMono<MessageBox>.instance.Hide();
                }
                else if (this.checkingLoadDataState == CheckLoadDataState.CHECKLOADDATA_STATE_LOADDATA)
                {
                    // Performs the chosen transfer. Only result codes 1 and -3 move the flow on;
                    // any other code leaves it in NONE.
                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_NONE;

                    if (this.isConfirmedLoadData)
                    {
                        SingletonMono<GameController>.instance.client.LoadUserData((result) =>
                        {
                            if (result == 1)
                            {
                                Debug.Log("[SUCCESS] Load UserData By Google.");
                                // A successful cloud load is written to PlayerPrefs straight away,
                                // so it survives a later local load.
                                SingletonMono<GameController>.instance.SaveGameLocal();
                                this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADSUCCESS;
                            }
                            else if (result == -3)
                            {
                                Debug.Log("[FAILED] Load UserData By Google.");
                                this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADFAILED;
                            }
                        });
                    }
                    else
                    {
                        SingletonMono<GameController>.instance.client.SaveUserData((result) =>
                        {
                            if (result == 1)
                            {
                                Debug.Log("[SUCCESS] Save UserData By Google.");
                                this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADSUCCESS;
                            }
                            else if (result == -3)
                            {
                                Debug.Log("[FAILED] Save UserData By Google.");
                                this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_LOADFAILED;
                            }
                        });
                    }
                }
                else if (this.checkingLoadDataState == CheckLoadDataState.CHECKLOADDATA_STATE_LOADSUCCESS)
                {
                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_NONE;
                    // After a successful load the question is stored as answered; a successful
                    // save does not store it.
                    if (this.isConfirmedLoadData)
                    {
                        PlayerPrefs.SetInt("isAskedLoadData", 1);
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                                "Notice", "Load data from cloud successful.", () =>
                                {
                                    if (goSuperMenu != null)
                                    {
                                        DestroyImmediate(goSuperMenu);
                                    }
                                    if (goLangChoose != null)
                                    {
                                        DestroyImmediate(goLangChoose);
                                    }
                                    SingletonMono<MessageBox>.instance.Hide();
                                    isClickPlay = true;
                                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                                });
                    }
                    else
                    {
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                                "Notice", "Save data to cloud successful.", () =>
                                {
                                    if (goSuperMenu != null)
                                    {
                                        DestroyImmediate(goSuperMenu);
                                    }
                                    if (goLangChoose != null)
                                    {
                                        DestroyImmediate(goLangChoose);
                                    }
                                    SingletonMono<MessageBox>.instance.Hide();
                                    isClickPlay = true;
                                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                                });
                    }
                }
                else if (this.checkingLoadDataState == CheckLoadDataState.CHECKLOADDATA_STATE_LOADFAILED)
                {
                    // A failure in either direction still lets the player continue to the map once
                    // the message is closed.
                    this.checkingLoadDataState = CheckLoadDataState.CHECKLOADDATA_STATE_NONE;
                    if (this.isConfirmedLoadData)
                    {
                        string msg = "Failed to load data or there is no data on cloud.";
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                                "Notice", msg, () =>
                                {
                                    if (goSuperMenu != null)
                                    {
                                        DestroyImmediate(goSuperMenu);
                                    }
                                    if (goLangChoose != null)
                                    {
                                        DestroyImmediate(goLangChoose);
                                    }
                                    SingletonMono<MessageBox>.instance.Hide();
                                    isClickPlay = true;
                                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                                });
                    }
                    else
                    {
                        string msg = "Failed to save data to cloud.";
                        SingletonMono<MessageBox>.instance.Show(MessageBoxType.OKBtnOnly,
                                "Notice", msg, () =>
                                {
                                    if (goSuperMenu != null)
                                    {
                                        DestroyImmediate(goSuperMenu);
                                    }
                                    if (goLangChoose != null)
                                    {
                                        DestroyImmediate(goLangChoose);
                                    }
                                    SingletonMono<MessageBox>.instance.Hide();
                                    isClickPlay = true;
                                    SingletonMono<GameController>.instance.SwitchState(GameState.GAME_STATE_LOADING_MAP);
                                });
                    }
                }
            }
        }

        /// <summary>
        /// The upgrade current armor.
        /// </summary>
        public void UpgradeCurrentArmor()
        {
            // Asks for confirmation when the armor's config allows another level. Otherwise one
            // message appears at the maximum level and a different one in every other case,
            // including when no armor is equipped. A missing config record returns without any
            // message.
            bool canUpgrade = false;
            int level = 0;
            ArmorConfigRecord record = null;
            if (this.userData.armor.ContainsKey(this.userData.curArmor))
            {
                level = this.userData.armor[this.userData.curArmor].level;
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                record = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(this.userData.curArmor);
                if (record == null)
                {
                    return;
                }
                if (record.CanUpgrade(level))
                {
                    canUpgrade = true;
                }
            }
            if (canUpgrade)
            {
                SingletonMono<MessageBox>.instance.Show(MessageBoxType.Question,
                                EffectPaths.GetString(3005), EffectPaths.GetString(3007), () =>
                                {
                                    UpgradeCurrentArmorOK();
                                    SingletonMono<MessageBox>.instance.Hide();
                                }, () =>
                                {
                                    SingletonMono<MessageBox>.instance.Hide();
                                });
            }
            else
            {
                if (record != null && level >= record.GetMaxLevelUpgrade())
                {
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.Information,
                                EffectPaths.GetString(3009), EffectPaths.GetString(3010));
                }
                else
                {
                    SingletonMono<MessageBox>.instance.Show(MessageBoxType.Information,
                            EffectPaths.GetString(3009), EffectPaths.GetString(3012));
                }
            }
        }

        /// <summary>
        /// The upgrade current armor ok.
        /// </summary>
        public void UpgradeCurrentArmorOK()
        {
            // Charges the upgrade price in the currency the config names. It then raises the armor
            // one level with full durability for the new level, writes the armor back, raises
            // ArmorItemChange, counts the UpgradeArmor quest and logs the upgrade. An Unknown
            // price type, a missing record or no equipped armor does nothing.
            PriceType typePrice = PriceType.Unknown;
            int price = GetCurArmorPriceUpgrade(out typePrice);

            if (typePrice != PriceType.Unknown)
            {
                if (Singleton<ConfigManager>.instance.configPlayerArmor == null)
                {
                    Singleton<ConfigManager>.instance.Init();
                }
                ArmorConfigRecord config = Singleton<ConfigManager>.instance.configPlayerArmor.GetConfigPlayerRecordByID(this.userData.curArmor);
                if (config != null)
                {
                    if (this.userData.armor.ContainsKey(this.userData.curArmor))
                    {
                        switch (typePrice)
                        {
                            case PriceType.PriceTypeGame:
                                SingletonMono<GameController>.instance.AddGameMoney(-price);
                                break;

                            case PriceType.PriceTypePay:
                                SingletonMono<GameController>.instance.AddPayMoney(-price);
                                break;

                            default:
                                return;
                        }

                        // Durability is set from the new level's total, so an upgrade also fully
                        // repairs the armor.
                        int nextLevel = this.userData.armor[this.userData.curArmor].level + 1;
                        Debug.Log("Upgrade level :" + nextLevel);

                        ArmorData item = this.userData.armor[this.userData.curArmor];
                        item.level = nextLevel;
                        item.durability = config.GetTotalArmor(nextLevel);
                        this.userData.armor[this.userData.curArmor] = item;
                        if (this.ArmorItemChange != null)
                        {
                            this.ArmorItemChange();
                        }

                        SingletonMono<GameController>.instance.questManager.Counter(QuestType.UpgradeArmor);
                        SingletonMono<GameController>.instance.trackingManager.ArmorUpgraded(item, price, typePrice);
                    }
                }
            }
        }

        private IEnumerator WaitForApplicationQuit(float delay)
        {
            yield return new WaitForSeconds(delay);
            Application.Quit();
        }
    }
}
