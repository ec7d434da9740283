/*
 * Drives the town hall panel. On Start it fills the fixed labels, then Init reads the town hall
 * structure and refreshes the upgrade button tint, the level, the city name, the five stat rows,
 * the head icon, the prosperity gift state and the build queue rows. Each queue slot object
 * matches, by index, an entry in GameMain.player.buildQueues. SetBuildState toggles a slot's child
 * widgets and rebinds its buy, diamond and ad buttons to handlers that take that index. The head
 * and rename flows open child panels and pass ResetHead or Rename back as callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UI_build_townhall : UIBase
{
    /// <summary>
    /// Only the first instance to run Awake stores itself here; later instances leave it unchanged.
    /// </summary>
    public static UI_build_townhall Instance;
    public const string UINAME = "UI_build_townhall";

    public Button Btn_EditHeadIcon;
    public Button Btn_Upgrade;
    public Button Btn_EditCityName;
    public Button Btn_Close;

    public Text Txt_Remind;

    public GameObject Grid_CityInfos;
    public GameObject Item_Info;

    public Text Txt_Level;
    public Text Txt_CityName;

    /// <summary>
    /// Town hall structure cached by Init; CheckUpgradeBtnState, Click_Upgrade and Rename read it,
    /// so Init must run before any of them.
    /// </summary>
    Structure curStructure;
    public Text txtTitle;
    public Text txtCityNameLabel;
    public Text txtCityInfoLabel;
    public Button btnProsperityGift;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        txtTitle.text = TextConstant.townhall_title;
        txtCityNameLabel.text = TextConstant.townhall_citynamelabel;
        txtCityInfoLabel.text = TextConstant.townhall_cityinfolabel;

        Txt_CityName.text = TextConstant.townhall_citynamedefault;


        btnClose_Back.onClick.AddListener(Click_Close);
        // Init runs after the default city name is set, so a stored non-empty name replaces it.
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        curStructure = GameDataManager.GetTownHall();

        CheckUpgradeBtnState();

        Txt_Level.text = curStructure.structureData.level.ToString();
        // A null or empty stored name keeps the default label set in Start.
        if (curStructure.structureData.StructurName != null && !curStructure.structureData.StructurName.Equals(""))
        {
            Txt_CityName.text = curStructure.structureData.StructurName;
        }

        GridLayoutGroup gridComponent = Grid_CityInfos.GetComponent<GridLayoutGroup>();

        // Each grid child is one stat row, and its child index picks both the value in SetItemInfo
        // and the label, so the row order in the grid fixes which stat appears where.
        for (int i = 0; i < Grid_CityInfos.transform.childCount; i++)
        {
            GameObject child = Grid_CityInfos.transform.GetChild(i).gameObject;

            child.transform.localScale = Vector3.one;

            SetItemInfo(i, child);
        }

        Sprite icon = ResourcesManager.LoadIconSprite(GameMain.player.playerHeadIcon);
        ResetHead(icon);

        btnProsperityGift.onClick.AddListener(ClickGetPropsGift);
        CheckProsperityBtnState();
        RefreshQueue();
    }

    public void RefreshQueue()
    {
        // The queue is refreshed and sorted before drawing, so slot i shows the i-th entry after
        // sorting; buildQueues needs at least as many entries as buildQueueObjs.
        GameMain.player.RefreshBuildQueue();
        GameMain.player.SortBuildQueue();

        for (int i = 0; i < buildQueueObjs.Length; i++)
        {
            SetBuildState(buildQueueObjs[i], GameMain.player.buildQueues[i], i);
        }
    }

    public GameObject ProsperityPanel;
    public void CheckProsperityBtnState()
    {
        bool caninteract = GameMain.player.CanGetPropGift();
        // Child 0 is shown while the gift cannot be taken and child 1 while it can, so exactly one
        // of them is visible.
        ProsperityPanel.transform.GetChild(0).gameObject.SetActive(!caninteract);
        ProsperityPanel.transform.GetChild(1).gameObject.SetActive(caninteract);
    }
    public void ClickGetPropsGift()
    {
        if (UI_HeadInfo.Instance != null)
        {
            UI_HeadInfo.Instance.ClickPropGift();
        }
    }

    public void CheckUpgradeBtnState()
    {
        // The button is only tinted gray at the level limit; it stays clickable, and Click_Upgrade
        // shows the limit reminder instead.
        if (curStructure.IsLimitLevel())
        {
            UIManager.Instance.SetImageGray(Btn_Upgrade.image);
        }
        else
        {
            UIManager.Instance.SetImageNormal(Btn_Upgrade.image);
        }
    }



    void SetItemInfo(int index, GameObject item)
    {
        int typeValue = 0;
        // Index 0 to 4 map to prosperity, water, steam, hero count and soldier count; any other
        // index leaves the value at 0.
        switch (index)
        {
            case 0:
                typeValue = GameDataManager.ProsperityValue;
                break;
            case 1:
                typeValue = GameDataManager.WaterValue;
                break;
            case 2:
                typeValue = GameDataManager.SteamValue;
                break;
            case 3:
                typeValue = (int)GameMain.player.GetHeroCount();
                break;
            case 4:
                typeValue = (int)GameDataManager.SoldiersCount;
                break;
            default:
                break;
        }
        #region 设值
        // In a stat row, child 2 holds the value text and child 1 the label text.
        Text valueText = item.transform.GetChild(2).GetComponent<Text>();
        SetText(valueText, typeValue.ToString());
        SetText(item.transform, 1, TextConstant.townhall_infotypelabels[index]);
        #endregion

    }

    public void Click_EditHeadIcon()
    {
        UIManager.Instance.OpenUI("UI_build_townhall_head");
        // Init is called on the static Instance right after OpenUI, so the opened panel must have
        // set Instance by then; ResetHead is what receives the confirmed sprite.
        UI_build_townhall_head.Instance.Init(ResetHead);
    }

    public void Click_Upgrade()
    {
        // The upgrading check comes first, so a structure that is mid-upgrade shows the upgrading
        // reminder even if it is also at the level limit.
        if (curStructure.IsUpgradingAnimState())
        {
            //Tip:建筑升级中
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
            return;
        }
        else if (curStructure.IsLimitLevel())
        {
            //Tip:已经到达最大等级
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
            return;
        }
        else
        {
            UIManager.Instance.OpenUI("UI_build_hh_update");
            UI_build_hh_update.Instance.Init(curStructure.structureData);
        }
    }

    public void Click_EditCityName()
    {
        UIManager.Instance.OpenUI("UI_build_townhall_rename");
        UI_build_townhall_rename.Instance.Init(Rename);
    }

    public void Click_Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    /// <summary>
    /// Callback for the rename panel: it updates the label and the stored structure name, then
    /// saves player data.
    /// </summary>
    void Rename(string newName)
    {
        Txt_CityName.text = newName;
        curStructure.structureData.StructurName = newName;
        GameDataManager.SavePlayerData();
    }

    void ResetHead(Sprite head)
    {
        // A null sprite leaves the current head icon in place.
        if (head == null)
        {
            return;
        }

        Btn_EditHeadIcon.GetComponent<Image>().sprite = head;
    }
    public GameObject[] buildQueueObjs;
    Structure currentQueueStructure;
    /// <summary>
    /// A slot counts as building when structureInstanceId is above -1, and as open when the town
    /// hall template level is at least buildQueueConfig[_index]. For example, with a threshold of
    /// 10 and a town hall at level 8, the slot is closed: child 2 (the lock) shows, and
    /// txtOpenLimit shows the required level 10.
    /// </summary>
    void SetBuildState(GameObject _stateGo, StructureBuildQueueInstance _instance, int _index)
    {
        Structure _temp = GameDataManager.GetStructureByInsId(_instance.structureInstanceId);
        bool isbuilding = _instance.structureInstanceId > -1;
        bool isopen_build = GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level >= GameConfig.buildQueueConfig[_index];
        bool isbuy_build; if (_index >= 3)
        {
            if (isopen_build)
            {
                isbuy_build = _instance.duration > 0;
            }
            else
            {
                isbuy_build = false;
            }
        }
        else
        {
            isbuy_build = true;
        }

        _stateGo.transform.GetChild(0).GetChild(0).gameObject.SetActive(isbuilding);
        Button btnbuy = _stateGo.transform.GetChild(0).GetChild(1).GetComponent<Button>();
        // The buy button shows only for slots 3 and up that are open, have a duration of 0 or
        // less, and are not building.
        btnbuy.gameObject.SetActive(_index > 2 & isopen_build & _instance.duration <= 0 && !isbuilding);

        int indexForBtnClick = _index;
        // RefreshQueue redraws the slots repeatedly, so old listeners are removed first; without
        // this, each refresh would add another handler. The lambda captures the copy
        // indexForBtnClick.
        btnbuy.onClick.RemoveAllListeners();
        btnbuy.onClick.AddListener(() => { ClickBuyQueue(indexForBtnClick); });

        _stateGo.transform.GetChild(0).GetChild(2).gameObject.SetActive(!isopen_build);

        Text building_name = _stateGo.transform.GetChild(0).GetChild(3).GetComponent<Text>();
        if (_temp != null)
        {
            string name = _temp.structureData.GetBuildingTemplate().GetName() + "建造中";
            // The suffix switches from the construction form to the upgrading form when
            // State_Animation is Structure_Upgrade.
            if (_temp.structureData.State_Animation == (int)EState_Animation.Structure_Upgrade)
            {
                name = _temp.structureData.GetBuildingTemplate().GetName() + "升级中";
            }
            building_name.text = name;
        }
        building_name.gameObject.SetActive(isbuilding);

        Text txtCountDown = _stateGo.transform.GetChild(0).GetChild(4).GetComponent<Text>();
        txtCountDown.gameObject.SetActive(isbuilding);

        if (isbuilding)
        {
            if (_temp != null)
            {
                // The countdown shows BuildingTime formatted by MathTools.GetTime; when no
                // structure is found it keeps its previous text.
                txtCountDown.text = MathTools.GetTime(_temp.structureData.BuildingTime);
            }
        }


        Text txtOpenLimit = _stateGo.transform.GetChild(0).GetChild(5).GetComponent<Text>();
        // Shown for idle slots 0 to 2, or for idle open slots whose duration is above 0. Slots 3
        // and up that are still below their unlock level force it visible below, showing the
        // required level.
        txtOpenLimit.gameObject.SetActive((!isbuilding && _index < 3) || (!isbuilding && isopen_build && _instance.duration > 0));
        if (_index > 2)
        {
            int towhallcuurentlevel = GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level;
            if (GameConfig.buildQueueConfig[_index] > towhallcuurentlevel)
            {
                txtOpenLimit.gameObject.SetActive(true);
                txtOpenLimit.text = string.Format(TextConstant.buildinglist_townhallopenlimit, GameConfig.buildQueueConfig[_index]);
            }
        }

        Text txtOpenTip = _stateGo.transform.GetChild(0).GetChild(6).GetComponent<Text>();
        txtOpenTip.gameObject.SetActive(_index > 2 & isopen_build & _instance.duration <= 0 && !isbuilding);

        //----------------7days
        GameObject txtseven = _stateGo.transform.GetChild(0).GetChild(7).gameObject;
        Text txtbuyvalue = txtseven.GetComponent<Text>();
        // The fixed price text matches the 100 diamonds that ClickBuyQueue charges for seven days.
        txtbuyvalue.text = "100/7天";
        // Unlike the buy button and the open tip, this compares duration with the current time, so
        // it also shows once a bought slot's time has passed.
        txtseven.SetActive(_index > 2 & isopen_build & _instance.duration < NetworkManager.GetCurrentTime() && !isbuilding);

        //钻石
        int Cost_diamond = 0;
        Button btnForUse = _stateGo.transform.GetChild(0).GetChild(8).GetComponent<Button>();
        if (_temp != null)
        {
            // The diamond cost is derived from the remaining BuildingTime, and the same formula is
            // used in ClickSpeedUp_Diamond.
            Cost_diamond = MathTools.GetDiamondsSpeedup(_temp.structureData.BuildingTime);
            btnForUse.transform.GetChild(1).GetComponent<Text>().text = Cost_diamond.ToString();
        }
        // The diamond button shows after the slot's ad speed-up has been used (hadAdsSpeedup > 0),
        // and the ad button shows while it has not (== 0). Both also need an open slot, a found
        // structure and time remaining.
        btnForUse.gameObject.SetActive(_instance.hadAdsSpeedup > 0 & isopen_build & _temp != null && _temp.structureData.BuildingTime > 0);
        btnForUse.onClick.RemoveAllListeners();
        btnForUse.onClick.AddListener(() => { ClickSpeedUp_Diamond(indexForBtnClick); });

        //广告
        Button btnUseAds = _stateGo.transform.GetChild(0).GetChild(9).GetComponent<Button>();
        btnUseAds.gameObject.SetActive(_instance.hadAdsSpeedup == 0 & isopen_build & _temp != null && _temp.structureData.BuildingTime > 0);
        btnUseAds.onClick.RemoveAllListeners();
        btnUseAds.onClick.AddListener(() => { ClickSpeedUp_Ads(indexForBtnClick); });
    }

    /// <summary>
    /// Buying applies only to slots 3 and up. It is refused while the slot's time is still running
    /// or when the player has fewer than 100 diamonds. Otherwise it charges 100, sets duration to
    /// now plus 604800 seconds (7 × 24 × 3600, seven days), redraws the queue and saves.
    /// </summary>
    public void ClickBuyQueue(int index)
    {
        Debug.Log("ClickBuyQueue>>>>>" + index);
        if (index < 3)
            return;

        StructureBuildQueueInstance _queue = GameMain.player.buildQueues[index];
        if (_queue == null)
        {
            return;
        }
        if (_queue.duration > NetworkManager.GetCurrentTime())
        {
            return;
        }
        if (100 > GameMain.player.diamond)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.NotEnoughDiamon, 2);
            return;
        }

        GameMain.player.DelDiamond(100);
        _queue.duration = NetworkManager.GetCurrentTime() + 604800;
        RefreshQueue();
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Ignores slots with no structure, an idle structure or no time left. It stores the structure,
    /// then finishes it with TimeOver and deducts the cost only if the player has enough diamonds.
    /// </summary>
    public void ClickSpeedUp_Diamond(int index)
    {
        Debug.Log("ClickSpeedUp_Diamond>>>>>" + index);
        StructureBuildQueueInstance _queue = GameMain.player.buildQueues[index];
        if (_queue == null)
        {
            return;
        }
        Structure _temp = GameDataManager.GetStructureByInsId(_queue.structureInstanceId);
        if (_temp == null)
        {
            return;
        }
        if (_temp.structureData.State_Animation == (int)EState_Animation.None || _temp.structureData.BuildingTime == 0)
        {
            return;
        }

        int _diamonds = MathTools.GetDiamondsSpeedup(_temp.structureData.BuildingTime);

        // Set before the diamond check, so it changes even when the purchase is refused.
        currentQueueStructure = _temp;
        if (_diamonds > GameMain.player.diamond)
        {

            //钻石不足
            UIManager.Instance.ShowTextRemind(TextConstant.NotEnoughDiamon, 2);
            return;
        }
        currentQueueStructure.TimeOver();
        GameMain.player.DelDiamond(_diamonds);
    }
    /// <summary>
    /// Reads currentQueueStructure, so ClickSpeedUp_Ads (or ClickSpeedUp_Diamond) must set it
    /// first. SpeedupByAds is passed to ShowAds as the callback.
    /// </summary>
    public void AdsSpeedupAction()
    {
        MtaForGame.TrackStructureUpgrade_Diamond(currentQueueStructure.structureData.GetBuildingTemplate().Name_InGameEn, currentQueueStructure.structureData.GetBuildingTemplate().Level, MtaForGame.SPEEDUPTYPE.ADS, 1);
        GameMain.Instance.ShowAds(currentQueueStructure.SpeedupByAds, 999);
    }
    public void ClickSpeedUp_Ads(int index)
    {
        Debug.Log("ClickSpeedUp_Ads>>>>>" + index);
        StructureBuildQueueInstance _queue = GameMain.player.buildQueues[index];
        if (_queue == null)
        {
            return;
        }
        Structure _temp = GameDataManager.GetStructureByInsId(_queue.structureInstanceId);
       
        if (_temp == null)
        {
            return;
        }

        if (_temp.structureData.State_Animation == (int)EState_Animation.None || _temp.structureData.BuildingTime == 0)
        {
            return;
        }
        currentQueueStructure = _temp;
        // The ad runs only while the structure's ad speed-up count is below
        // GameConfig.AdsSpeedupUpgradeMaxcount; otherwise the click does nothing.
        if (_temp.structureData.AdsCanSpeedupCreateAndUpgrade < GameConfig.AdsSpeedupUpgradeMaxcount)
        {
            MtaForGame.TrackClickAdsButton(999);
            AdsSpeedupAction();
        }
    }
}
