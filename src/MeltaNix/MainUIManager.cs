namespace MeltaNix
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// Holds the game's UI panels and dialogs and the map objects, shows and hides them, and
    /// shows the floating damage numbers and the not-enough-money notice.
    /// </summary>
    public class MainUIManager : SingletonMono<MainUIManager>
    {
        public MainUIController mainUIController;
        public PlayerHitController playerBehitController;
        public ShotPopupController shotPopupController;
        public ComboController comboController;
        public GiftController giftController;
        public RadarController radaController;
        public PauseGameDialog pauseGameUIController;
        public OptionsPanel optionControllerController;
        public GUISpawnZombieController guiSpawnZombieController;
        public NotEnoughMoneyDialog dialogNotEnoughController;
        public SyncDataDialog guiSyncDataController;
        public CompareDataGui compareDataGuiController;
        public GUISkipQuest guiSkipQuest;
        public DailyBonusController dailyBonusGuiController;
        public QuestPanel questPanel;
        public SaleGunPanel saleGunPanel;
        public ResultPanel uiResultControl;
        public ZombiePreviewPanel uiZombie3DController;
        public ControlMap2D bigMap;
        public GameObject mapGO;
        public GameObject lockAllControl;
        public UIAtlas uiAtlasZBInfoBattle;
        public Camera _UIcamera;
        /// <summary>
        /// A label cloned for each damage number, under the same parent.
        /// </summary>
        public UILabel damageLabel;
        public bool autoShowQ;

        /// <summary>
        /// Builds the panel on its first show (or after its object was destroyed), then shows it.
        /// </summary>
        public void Show<T>(T panel, params object[] args) where T : UiPanel
        {
            if (panel.guiObject == null)
            {
                panel.Init();
            }
            panel.Show(args);
        }

        public void Hide<T>(T panel, params object[] args) where T : UiPanel
        {
            panel.Hide(args);
        }

        public void ShowNotice(params object[] args)
        {
            GameController.instance.ShowNotify(EffectPaths.GetString(3012));
        }

        public void ShowSubPanel(GameObject panel)
        {
            panel.SetActive(true);
        }

        /// <summary>
        /// Closes a map sub-panel and brings the map back.
        /// </summary>
        public void HideSubPanel(GameObject panel)
        {
            panel.SetActive(false);
            mapGO.SetActive(true);
        }

        /// <summary>
        /// Shows dmg over worldPos for a second; a critical hit shows in red with a "!".
        /// </summary>
        public void ShowDamage(int dmg, bool crit, Vector3 worldPos)
        {
            GameObject go = Object.Instantiate(damageLabel.gameObject) as GameObject;
            go.transform.parent = damageLabel.transform.parent;
            go.transform.position = _UIcamera.ScreenToWorldPoint(GameController.instance.player.mainCamera.WorldToScreenPoint(worldPos));
            go.SetActive(true);
            UILabel label = go.GetComponent<UILabel>();
            label.text = crit ? dmg + "!" : dmg.ToString();
            label.color = crit ? Color.red : Color.white;
            StartCoroutine(DestroyLater(go));
        }

        private IEnumerator DestroyLater(GameObject go)
        {
            yield return new WaitForSeconds(1f);
            Object.Destroy(go);
        }
    }
}
