/*
 * Drives the mission briefing panel on the map. ShowMissionInfo takes a map mark id, finds or
 * creates that mark's saved slot and lets a nonzero MissionSelector id override it. It then fills
 * labels, pictures, an enemy warning icon, the recommended gun and its stars from the battle
 * config. RefreshBtnRecommend and OnBuyClick turn the gun button into buy, equip, shop-swap or
 * upgrade, and the button is refreshed whenever equipped items change. ShowMe and HideMe move
 * GameController.subMapState between MAP_STATE_NONE and MAP_STATE_BATLE and hide or allow ads,
 * while Start subscribes to events and starts the panel hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using MeltaNix;
using Holoville.HOTween;
using UnityEngine.UI;

public class MissionInfoPanel : MonoBehaviour
{

    public ControlMap2D bigmap;
    public UILabel title;
    public UILabel descript;
    public UILabel lbgoldReward;
    public UILabel lbcashReward;
    public UISprite picScene;
    public UILabel txtMissionDiff;
    public GameObject dailyBonusOB;
    public GameObject goWarning;
    public UISprite picZB;
    public UISprite picZB2;
    public UILabel lbNameZB;
    public UISprite picGunRecommend;
    public UIButton btnBuy;
    public UILabel lbGunRecom;
    public GameObject goEquiped;
    public GameObject goEquiped_lable;
   

    /// <summary>
    /// Scale used for the "Shield" and "Hat" warning sprites; it stays zero until one of them is
    /// first shown.
    /// </summary>
    Vector3 hatShieldScale = Vector3.zero;

    public UILabel lbBonus;
    public GameObject[] arrStarA;

    /// <summary>
    /// Zero means no mission is selected, and OnStartClick ignores the click in that case.
    /// </summary>
    int curMissionSelect;

    [HideInInspector]
    public float lineWidth;

    void LineWidthUpdate()
    {
        // The cast truncates, so a width of 120.7 becomes 120.
        this.descript.lineWidth = (int)lineWidth;
    }

    /// <summary>
    /// Handler for GameController.EquipedItemsChange, subscribed in Start, so the gun button
    /// follows equip changes made elsewhere.
    /// </summary>
    void EquipedItemsChange()
    {
        RefreshBtnRecommend();
    }
    /// <summary>
    /// Returns the item's inventory level, or 0 when it is not owned, so an unowned gun is below
    /// any positive recommended level.
    /// </summary>
    int GetLevelItem(int idItem)
    {
        if (SingletonMono<GameController>.instance.userData.inventory.ContainsKey(idItem))
            return SingletonMono<GameController>.instance.userData.inventory[idItem];

        return 0;
    }
    /// <summary>
    /// Set by ShowMissionInfo from the battle config and read by the button methods; both stay 0
    /// until a mission is shown.
    /// </summary>
    int idGunRecommend = 0;
    int lvGunRecommend = 0;
    public void RefreshBtnRecommend()
    {
        // Starts from the default look (label text, visible buy button, "Equip" text). Only an
        // owned gun that sits in slot 1 or slot 2 changes it.
        lbGunRecom.text = "WEAPON";
        btnBuy.gameObject.transform.localScale = Vector3.one;
        goEquiped_lable.transform.GetComponent<UILabel>().text = "Equip";
        goEquiped.gameObject.SetActive(true);
        if (SingletonMono<GameController>.instance.CheckHaveGun(idGunRecommend))
        {
            if (SingletonMono<GameController>.instance.userData.equipedItems.ContainsKey(DefaultValues.Default_SlotEqui1) && SingletonMono<GameController>.instance.userData.equipedItems[DefaultValues.Default_SlotEqui1] == idGunRecommend)
            {
                // Scaling the button to zero hides it while leaving it active.
                btnBuy.gameObject.gameObject.transform.localScale = Vector3.zero;
                goEquiped_lable.transform.GetComponent<UILabel>().text = "Equiped";
                goEquiped.gameObject.SetActive(true);

                // An equipped gun below the recommended level returns to the default look, so the
                // button is offered again. For example, a gun equipped at level 2 with level 3
                // recommended shows "Equip" and the button.
                if (GetLevelItem(idGunRecommend) < lvGunRecommend)
                {
                    lbGunRecom.text = "WEAPON";
                    btnBuy.gameObject.transform.localScale = Vector3.one;
                    goEquiped_lable.transform.GetComponent<UILabel>().text = "Equip";
                    goEquiped.gameObject.SetActive(true);
                }
            }
            else if (SingletonMono<GameController>.instance.userData.equipedItems.ContainsKey(DefaultValues.Default_SlotEqui2) && SingletonMono<GameController>.instance.userData.equipedItems[DefaultValues.Default_SlotEqui2] == idGunRecommend)
            {
                btnBuy.gameObject.gameObject.transform.localScale = Vector3.zero;
                goEquiped_lable.transform.GetComponent<UILabel>().text = "Equiped";
                goEquiped.gameObject.SetActive(true);
                if (GetLevelItem(idGunRecommend) < lvGunRecommend)
                {
                    lbGunRecom.text = "WEAPON";
                    btnBuy.gameObject.transform.localScale = Vector3.one;
                    goEquiped_lable.transform.GetComponent<UILabel>().text = "Equip";
                    goEquiped.gameObject.SetActive(true);
                }
            }
            else
            {
                lbGunRecom.text = "WEAPON";

            }
        }
        
    }
    /// <summary>
    /// Tries each case in order: buy if the gun is not owned, fill an empty slot 1, then an empty
    /// slot 2 with a gun not in slot 1, open the shop to swap if both slots are full without it,
    /// else offer an upgrade.
    /// </summary>
    void OnBuyClick()
    {
        if (SingletonMono<GameController>.instance.CheckHaveGun(idGunRecommend))
        {
            Dictionary<int, int> equipedItems = SingletonMono<GameController>.instance.userData.equipedItems;
            // An empty slot 1 is filled even if the gun already sits in slot 2.
            if (!equipedItems.ContainsKey(DefaultValues.Default_SlotEqui1))
            {
                SingletonMono<GameController>.instance.EquipedItems(DefaultValues.Default_SlotEqui1, idGunRecommend);
                
            }
            else if (!equipedItems.ContainsKey(DefaultValues.Default_SlotEqui2) && !equipedItems.ContainsValue(idGunRecommend))
            {
                SingletonMono<GameController>.instance.EquipedItems(DefaultValues.Default_SlotEqui2, idGunRecommend);               
            }
            else if (!equipedItems.ContainsValue(idGunRecommend))
            {
                bigmap.controlShop.ShowShop(idGunRecommend);
                // SendMessage calls a method named EquipItem on the shop object's components and
                // passes it the gun id.
                bigmap.controlShop.SendMessage("EquipItem", idGunRecommend);
               
            }
            else
            {
                // The gun is already equipped here. The shop opens on its upgrade only when the
                // gun's level is below the recommendation, and the button is refreshed either way.
                if (GetLevelItem(idGunRecommend) < lvGunRecommend)
                {
                    bigmap.controlShop.ShowShop(idGunRecommend);
                    bigmap.controlShop.ctrInfoItemShop.UpgradeThisItem();
                }
                RefreshBtnRecommend();
            }
        }
        else
        {
            bigmap.controlShop.ShowShop(idGunRecommend);
            // Records that the player followed the buy recommendation from the battle info screen.
            SingletonMono<GameController>.instance.trackingManager.RecommendationFollowed("BuyWeapon", idGunRecommend.ToString(), "BattleInfo");
        }
    }
    void OnCloseClick()
    {

        SingletonMono<NpcDialogController>.instance.OnBtnQuit();
        HideMe();
    }
    void OnShopClick()
    {
        bigmap.controlShop.ShowShop();
    }
    void OnStartClick()
    {
        if (curMissionSelect != 0)
        {
            SingletonMono<GameController>.instance.curMissionSelect = curMissionSelect;
            bigmap.battleEquip.ShowMe();
            // Missions above 2 show an interstitial after battle equip opens: mission 3 does,
            // while missions 1 and 2 don't.
            if (curMissionSelect > 2)
                CytarenSdk.Instance.ShowInterstitial();
        }
    }



    internal void ShowMissionInfo(int idMark)
    {
        // Cleared first, then set to idMark once that mark's slot is known.
        curMissionSelect = 0;

        ShowMe();

        // A missing dictionary is created and stored back into userData, so later calls reuse it.
        Dictionary<int, BattleIconSlot> dicMission = SingletonMono<GameController>.instance.userData.dicMission ?? (SingletonMono<GameController>.instance.userData.dicMission = new Dictionary<int, BattleIconSlot>());
        // An unseen mark gets a new BattleIconSlot stored in the saved dictionary. The Count check
        // adds nothing beyond what ContainsKey already covers.
        if (dicMission.Count == 0 || !dicMission.ContainsKey(idMark))
            dicMission.Add(idMark, new BattleIconSlot(idMark));
        BattleIconSlot curMissionData = dicMission[idMark];
        curMissionSelect = idMark;

        // A nonzero MissionSelector id with a known config replaces the selection and uses a fresh
        // slot that is not stored in dicMission. An unknown id is only logged, and the mark's own
        // slot is kept.
        if (SingletonMono<MissionSelector>.instance.missionID != 0)
        {
            if (SingletonMono<GameController>.instance.GetConfigByID(SingletonMono<MissionSelector>.instance.missionID) != null )
            {
                curMissionSelect = SingletonMono<MissionSelector>.instance.missionID;
                Debug.LogError("Mission missionID");
                curMissionData = new BattleIconSlot(curMissionSelect);
            }
            else
            {
                Debug.LogError(SingletonMono<MissionSelector>.instance.missionID + " NOT FOUND");
            }
        }

        // When the slot's battle id has no config, the panel stays open with its previous contents
        // and the gun button is not refreshed.
        BattleConfig battle = SingletonMono<GameController>.instance.GetConfigByID(curMissionData.battleInfoID) ;
        if (battle != null)
        {

            // The mission number is the player's current mission (CurMis), not idMark.
            this.descript.text = string.Format(Singleton<ConfigManager>.instance.configLocalizeStatic.GetCurLocalizeText("Mission {0}"), SingletonMono<GameController>.instance.CurMis) + " : " + EffectPaths.GetString(battle.desID);
            // The bracketed hex values are NGUI color tags. Values other than 1 to 3 leave the
            // last text in place.
            switch (battle.difficultInfo)
            {
                case 1:
                    txtMissionDiff.text = "Difficulty  [db9d00]easy";
                    break;
                case 2:
                    txtMissionDiff.text = "Difficulty  [fa6500]medium";
                    break;
                case 3:
                    txtMissionDiff.text = "Difficulty  [be0000]hard";
                    break;
                default:
                    break;
            }

            lbgoldReward.text = EffectPaths.GetStringFormatNum(battle.paymoney);
            lbcashReward.text = EffectPaths.GetStringFormatNum(battle.gamemoney);
            MissionPositionConfig posBattle = Singleton<ConfigManager>.instance.configPosition.GetConfigByID(curMissionData.idPosition);
            // The scene picture name is the position's prefix followed by the battle's lightmap
            // value. If the atlas lacks that sprite, the prefix plus "0" is used, so prefix "A"
            // with lightmap 2 tries "A2" and then "A0".
            picScene.spriteName = posBattle.picAtPos + battle.lightmap;
            if (picScene.atlas.GetSprite(picScene.spriteName) == null)
            {
                picScene.spriteName = posBattle.picAtPos + "0";
            }          
            picScene.SetDimensions(900, 180);
            picScene.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);



            title.text = EffectPaths.GetString(posBattle.nameIDAtPos);
            // The bonus badge shows only when biasReward differs from 1, with the raw value as its
            // text.
            dailyBonusOB.SetActiveRecursively(false);
            if (battle.biasReward != 1)
            {
                dailyBonusOB.SetActiveRecursively(true);
                lbBonus.text = battle.biasReward.ToString();
            }
            
            goWarning.SetActiveRecursively(false);
            string curPicZB = GetPicZBShow(battle);
            if (!string.IsNullOrEmpty(curPicZB))
            {
                // Entries are split on ';' and one is picked at random; the int overload excludes
                // the upper bound, so "Dog;Venom;" shows either name. "Hat And Shield" contains no
                // ';' and stays a single entry.
                string[] lstZBInMission = curPicZB.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                goWarning.SetActiveRecursively(true);
                picZB.spriteName = lstZBInMission[Random.RandomRange(0, lstZBInMission.Length)];
                picZB2.gameObject.SetActive(false);
                // The display name differs from the sprite name only for "TROLL".
                if (picZB.spriteName == "TROLL")
                    lbNameZB.text = "Armster";
                else
                    lbNameZB.text = picZB.spriteName;
                // The combined case shows the shield sprite with the second picture turned on. The
                // name label keeps "Hat And Shield" because it was set above.
                if (picZB.spriteName == "Hat And Shield")
                {
                    picZB.spriteName = "Shield";
                    picZB2.gameObject.SetActive(true);
                }
            }
            // This check runs even when no warning was chosen, using the sprite left from the last
            // display. A sprite missing from the current atlas switches the picture to the
            // zombie-info atlas.
            if (picZB.atlas.GetSprite(picZB.spriteName) == null)
                picZB.atlas = SingletonMono<MainUIManager>.instance.uiAtlasZBInfoBattle;

            picZB.MakePixelPerfect();

            // Hat and shield pictures are scaled up after MakePixelPerfect, and all other pictures
            // are reset to scale 1.
            if (picZB.spriteName == "Shield" || picZB.spriteName == "Hat")
            {
                hatShieldScale = new Vector3(1.421553f, 1.421553f, 1.421553f);
                picZB.gameObject.transform.localScale = hatShieldScale;
            }
            else
            {
                picZB.gameObject.transform.localScale = Vector3.one;
            }


            idGunRecommend = battle.suggestGun;
            lvGunRecommend = battle.suggestGunLevel;
            GunConfig paramGunRecom = Singleton<ConfigManager>.instance.configItem.GetConfigByID(idGunRecommend);

            // "Empty" remains when the gun id has no item config.
            picGunRecommend.spriteName = "Empty";
            if (paramGunRecom != null)
                picGunRecommend.spriteName = paramGunRecom.picName;
            EffectPaths.CheckAtlasHaveSprite(picGunRecommend);
            picGunRecommend.MakePixelPerfect();

            RefreshBtnRecommend();

            // Replays every child tween from its start and restarts the text effects, so each
            // opening of the panel animates again.
            foreach (UITweener t in transform.GetComponentsInChildren<UITweener>())
            {
                t.ResetToBeginning();
                t.Play(true);
            }

            foreach (TextEffect t in transform.GetComponentsInChildren<TextEffect>())
            {
                t.PlayEffText(false);
            }


            // The first suggestGunLevel stars are shown and the rest hidden, so level 3 with 5
            // stars lights stars 0 to 2 and hides 3 and 4. A level above the star count lights
            // every star and hides none.
            for (int i = 0; i < battle.suggestGunLevel; i++)
            {
                if (i < arrStarA.Length)
                {
                    arrStarA[i].SetActiveRecursively(true);
                }
            }
            for (int i = battle.suggestGunLevel; i < arrStarA.Length; i++)
            {
                arrStarA[i].SetActiveRecursively(false);
            }

        }
    }


    void Start()
    {
        // These subscriptions stay in place while the panel is inactive, so it still reacts to
        // scene loads and equip changes.
        SingletonMono<LoadingManager>.instance.LoadingSceneStart += LoadingSceneStart;
        SingletonMono<GameController>.instance.EquipedItemsChange += EquipedItemsChange;

        gameObject.SetActiveRecursively(false);

    }

    /// <summary>
    /// Picks the warning text for a battle. A Troll or Rocky boss returns "TROLL" or "ROCKY" at
    /// once. Otherwise hats and shields found in the waves win, and only when there are none are
    /// the listed zombie types collected. Names end in ';' and Contains skips repeats, so a Dog and
    /// two Venom give "Dog;Venom;". A missing wave list gives an empty string.
    /// </summary>
    string GetPicZBShow(BattleConfig battle)
    {

    string picShow = string.Empty;
    if (battle.bossID != 0)
    {
    ZombieRecord zbBoss = Singleton<ConfigManager>.instance.configZombie.GetZombieRecord(battle.bossID);
    if (zbBoss != null)
    {
    if (zbBoss.zombieType == (int)ZombieType.Troll)
    return "TROLL";
    if (zbBoss.zombieType == (int)ZombieType.Rocky)
    return "ROCKY";
    }
    }
    string curReturn = string.Empty;
        List<MissionWaveRecord> listZB = Singleton<ConfigManager>.instance.configMission.GetConfigByMission(battle.missionID);
        if (listZB == null)
            return string.Empty;
    foreach(MissionWaveRecord z in listZB)
    {
    ZombieRecord paramZombie = Singleton<ConfigManager>.instance.configZombie.GetZombieRecord(z.IDZombie);
    if (paramZombie == null)
        continue;
    if (paramZombie.hatId != 0 && !curReturn.Contains("Hat"))
    curReturn += "Hat;";
    if (paramZombie.shieldId != 0 && !curReturn.Contains("Shield"))
    curReturn += "Shield;";
    }

    if (!string.IsNullOrEmpty(curReturn))
    {
    // When both are found, "Hat;Shield;" becomes "Hat And Shield", which ShowMissionInfo treats as
    // one entry.
    if (curReturn.Contains("Hat") && curReturn.Contains("Shield"))
    curReturn = "Hat And Shield";
    return curReturn;
    }


    foreach (MissionWaveRecord z in listZB)
    {
    ZombieRecord paramZombie = Singleton<ConfigManager>.instance.configZombie.GetZombieRecord(z.IDZombie);
    if (paramZombie == null)
    continue;
    if (paramZombie.zombieType == (int)ZombieType.Dog && !curReturn.Contains("Dog"))
    curReturn += "Dog;";
    if (paramZombie.zombieType == (int)ZombieType.Venom && !curReturn.Contains("Venom"))
    curReturn += "Venom;";
    if (paramZombie.zombieType == (int)ZombieType.Spider && !curReturn.Contains("spider"))
    curReturn += "spider;";
    if (paramZombie.zombieType == (int)ZombieType.Desmodus && !curReturn.Contains("Desmodus"))
    curReturn += "Desmodus;";
    if (paramZombie.zombieType == (int)ZombieType.Boomer && !curReturn.Contains("Boomer"))
    curReturn += "Boomer;";
    if (paramZombie.zombieType == (int)ZombieType.Troll && !curReturn.Contains("Troll"))
    curReturn += "Troll;";
    if (paramZombie.zombieType == (int)ZombieType.Toad && !curReturn.Contains("Toad"))
    curReturn += "Toad;";

    }
    return curReturn;
    }

    void HideMe()
    {
        // Only undoes the state set by ShowMe; any other subMapState is left alone.
        if (SingletonMono<GameController>.instance.subMapState == SubMapState.MAP_STATE_BATLE)
        {
            SingletonMono<GameController>.instance.subMapState = SubMapState.MAP_STATE_NONE;
            SingletonMono<GameController>.instance.CheckForShowingAd();
        }
        SingletonMono<MainUIManager>.instance.HideSubPanel(gameObject);  
        curMissionSelect = 0;
        SingletonMono<NpcDialogController>.instance.OnBtnQuit();
      
    }


    void LoadingSceneStart()
    {
        // Closes the panel when a scene other than the map starts loading.
        if (SingletonMono<GameController>.instance.curSceneID != SceneId.Map)
        {
            HideMe();           
        }
    }

    void ShowMe()
    {
        // The state is taken only from MAP_STATE_NONE, so opening the panel does not override
        // another sub-map state.
        if (SingletonMono<GameController>.instance.subMapState == SubMapState.MAP_STATE_NONE)
        {
            SingletonMono<GameController>.instance.subMapState = SubMapState.MAP_STATE_BATLE;
            SingletonMono<GameController>.instance.CheckForHidingAd();
        }
        SingletonMono<MainUIManager>.instance.ShowSubPanel(gameObject);
        gameObject.SetActiveRecursively(true);
    }
}
