/*
 * Drives a factory building's detail panel: it shows which item is being produced, the progress
 * timer, the transport car's cargo, any stationed hero and the list of items the building can
 * make. Init(Structure) must run first. It stores the structure, registers InitCarryItems and
 * RefreshProduceState as the structure's callbacks, and builds one list entry per item of the
 * max-level template. Update then polls the structure every frame for progress and car time.
 * Switching items goes through a confirmation dialog, and closing the panel clears the callbacks
 * so the structure stops calling into it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DragonBones;
using Transform = UnityEngine.Transform;

/// <summary>
/// Only the first panel to start becomes Instance, so other windows reach this panel through it.
/// Every method except Start assumes Init has already set curStructure.
/// </summary>
public class UI_build_factory : UIBase
{

    #region 山海聊斋改动
    public static UI_build_factory Instance;
    public const string UI_NAME = "UI_build_factory";

    // 数值显示
    public Text TextTitle;		// 标题
    public Text TextLevel;      //等级
    public Button[] BtnAddHeroModel;        //进入的Hero的模型

    #region 大类型
    public GameObject[] productionTypes;        //产品类型
    #endregion

    #region 动画
    //最大等级的自动生产设备只有3种，所以动画也只需要3种
    public GameObject[] packinghouse_Anims;     //食品类型产出动画
    public GameObject[] textileMill_Anims;      //纺织类型产出动画
    public GameObject[] smeltery_Anims;         //冶炼类型产出动画
    #endregion

    #region 当前在生产
    public Button[] btn_explain;    //召唤 UI
    public Button speedUp;          // 加速
    public Image timeLine;          //时间进度
    public Text[] timeTexts;        //时间进度文本
    public Text speedUpHint;                  //Buff产出速度提示
    public Image currentItemIcon;   //生产物icon
    public Text[] workingState;     //工作状态
    public Text itemName;           //生产物名称
    public Text[] itemCount;        //生产物数量
    #endregion

    public Button btn_Close;            //关闭建筑
    public Transform scrollView;        //生产建筑状态栏.
    public GameObject productionItem;   //生产建筑选项.
    public Button btn_ViewDepot;        //查看工厂库.

    public GameObject[] carryItems;     //等待运输列表.
    public Text carryTime;              //运输时间.
    public Text[] carryState;           //运输状态.

    public GameObject go_Remind;        //提示.

    public Button btn_update;           //升级.
    public Button btn_destroy;          //建筑拆除.

    /// <summary>
    /// Holds the template of the building's current level. Its Level decides which list entries are
    /// unlocked, and its smallType picks the background, animation and hero slot.
    /// </summary>
    private BuildingTemplate template;  //建筑的模板数据

    // 生产列表
    private List<GameObject> produceItems = new List<GameObject>();         //生产建筑选项列表 
    /// <summary>
    /// Refilled by SetItemInfo, so Init has to create this list before the item entries are built.
    /// </summary>
    private List<Toggle> toggles;
    #region DM-重构参数
    /// <summary>
    /// Holds the template named by produceAllItemsBuildingLevelId. Its produceItems, openLevel,
    /// produceTime and metrails arrays are all indexed by the same item index as
    /// curStructure.CurrentProduceItemIndex.
    /// </summary>
    private BuildingTemplate maxBuildTemp;
    private List<GameItemTemplate> gameItems;
    #endregion
    private int curItemProduceTime;
    private int curItemProduceTimeMax;
    private Structure curStructure = null;
    /// <summary>
    /// Has one hero spawn parent per product type, indexed like ProductType.
    /// </summary>
    public Transform[] heroPosTrans;

    public Text depotLabel;
    public Text txtProsperity;
    public Text txtCapacityLabel;
    public Text txtCarStatuLabel;
    public Text txtCarhintForDis;

    /// <summary>
    /// The order here fixes the type index used for productionTypes, btn_explain, BtnAddHeroModel
    /// and heroPosTrans: Food is 0, Textile is 1 and Smeling is 2.
    /// </summary>
    GameConfig.SMALLTYPES[] ProductType = { GameConfig.SMALLTYPES.Food,
                                          GameConfig.SMALLTYPES.Textile,
                                            GameConfig.SMALLTYPES.Smeling };
    #endregion

    private void Start()
    {
        // A second panel that starts while Instance is set keeps working but is not reachable
        // through Instance.
        if (Instance == null)
        {
            Instance = this;
        }

        go_Remind.SetActive(false);

        //升级.
        btn_update.onClick.AddListener(() =>
        {
            Click_Upgrade();
        });

        //拆除
        btn_destroy.onClick.AddListener(() =>
        {
            Click_Destroy();
        });

        btn_Close.onClick.AddListener(() =>
        {
            Click_Close();
        });

        btn_ViewDepot.onClick.AddListener(() =>
        {
            Click_ViewDepot();
        });

        btnClose_Back.onClick.AddListener(() =>{
            Click_Close();
        });

        // Each loop iteration declares its own btn, so each lambda captures its own button rather
        // than the last one. The button is also renamed to its index.
        for (int i = 0; i < BtnAddHeroModel.Length; i++)
        {
            Button btn = BtnAddHeroModel[i];
            btn.gameObject.name = i.ToString();
            btn.onClick.AddListener(() => ClickAddHero(btn.gameObject));
        }

        for (int i = 0; i < btn_explain.Length; i++)
        {
            Button btn = btn_explain[i];
            btn.gameObject.name = i.ToString();
            btn.onClick.AddListener(() => ClickCurrentHeroInfo(btn.gameObject));
        }


        // The speed-up button is hidden, and never wired, when ads are disabled in the config.
        speedUp.gameObject.SetActive(GameConfig.ShowAds);
        if (GameConfig.ShowAds){
            speedUp.onClick.AddListener(ClickSpeedup);
        }        

        txtCarhintForDis.text = TextConstant.warehousecarhint;
        txtCapacityLabel.text = TextConstant.common_capacity;
        txtCarStatuLabel.text = TextConstant.common_carstatu;
        btn_ViewDepot.GetComponentInChildren<Text>().text = TextConstant.common_viewbtntext;
        // The two workingState labels hold a running text (0) and a stopped text (1). Other
        // methods toggle one of them on and the other off.
        workingState[0].GetComponent<Text>().text = TextConstant.common_producing;
        workingState[1].GetComponent<Text>().text = TextConstant.common_stopproduce;
    }

    #region 动画播放
    /// <summary>
    /// Shows only the food animation at index type, which callers pass as the current produce item
    /// index, and hides the rest. If the index is past the array, every animation stays hidden. The
    /// shown armature stops when production is stopped or has no path, plays when it is running,
    /// and is left as is otherwise.
    /// </summary>
    public void SetPackinghouseAnimation(int type)
    {
        for (int i = 0; i < packinghouse_Anims.Length; i++)
        {
            packinghouse_Anims[i].SetActive(i == type);

            if (i == type)
            {
                UnityArmatureComponent unityArmature = packinghouse_Anims[i].GetComponent<UnityArmatureComponent>();
                if (unityArmature != null)
                {
                    if (curStructure.IsProduceStop() || curStructure.IsProcudeNoPath())
                    {
                        unityArmature.animation.Stop();
                    }
                    else if (curStructure.IsProduceRun())
                    {
                        unityArmature.animation.Play();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Works like the food variant, but only the stop state halts the armature. It plays when the
    /// run state holds and is left untouched in any other state.
    /// </summary>
    public void SetTextileMillAnimation(int type)
    {
        for (int i = 0; i < textileMill_Anims.Length; i++)
        {
            textileMill_Anims[i].SetActive(i == type);

            if (i == type)
            {
                UnityArmatureComponent unityArmature = textileMill_Anims[i].GetComponent<UnityArmatureComponent>();
                if (unityArmature != null)
                {
                    if (curStructure.IsProduceStop())
                    {
                        unityArmature.animation.Stop();
                    }
                    else if(curStructure.IsProduceRun())
                    {
                        unityArmature.animation.Play();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Follows the same rule as the textile variant for the smelting animations.
    /// </summary>
    public void SetSmelteryAnimation(int type)
    {
        for (int i = 0; i < smeltery_Anims.Length; i++)
        {
            smeltery_Anims[i].SetActive(i == type);

            if (i == type)
            {
                UnityArmatureComponent unityArmature = smeltery_Anims[i].GetComponent<UnityArmatureComponent>();
                if (unityArmature != null)
                {
                    if (curStructure.IsProduceStop())
                    {
                        unityArmature.animation.Stop();
                    }
                    else if (curStructure.IsProduceRun())
                    {
                        unityArmature.animation.Play();
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Clearing both callbacks first means the structure no longer calls InitCarryItems or
    /// RefreshProduceState on a panel that is closing.
    /// </summary>
    public void Click_Close()
    {
        curStructure.refreshProduceState = null;
        curStructure.updateUI = null;
        UIManager.Instance.CloseUI(UI_NAME);
    }

    //升级
    public void Click_Upgrade()
    {
        // An upgrade that is already in progress and a building at its level limit each show a
        // reminder and stop here, before the upgrade window opens.
        if(curStructure.IsUpgradingAnimState())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
            return;
        }

        if (curStructure.IsLimitLevel())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
            return;
        }


        // The update window is opened before its Instance is used for Init.
        UIManager.Instance.OpenUI("UI_build_hh_update");
        UI_build_hh_update.Instance.Init(curStructure.structureData);
    }

    //拆除
    public void Click_Destroy()
    {
        // Demolition is only offered after a confirmation dialog. DestroyStructure is the confirm
        // action and there is no cancel action.
        if (curStructure.CanDestroy())
        {
            UI_build_hh_submenu_warm.Instance.Init(
                        DestroyStructure,
                        null,
                        TextConstant.common_destroybuildhinttitle,
                        TextConstant.common_destroybuildhintcontext);
        }
        else
        {
            UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
        }
    }

    /// <summary>
    /// Closes the panel first so the structure's callbacks are cleared. It then marks the
    /// building's grid cells unused for path finding before deleting the building data.
    /// </summary>
    private void DestroyStructure()
    {
        Click_Close();
        // 消除障碍物
        MapBuildingManager.Instance.SetBuildingGridFlag(curStructure.GetGridsMapPosition(), (int)PathFinder.GridStateType.GRID_UNUSED);
        GameDataManager.DestroyBuilding(curStructure.structureData.GetStructure());
    }

    //查看工厂库
    public void Click_ViewDepot()
    {
        var depot = curStructure.structureData.depot;
        UI_build_inventory_common.Instance.Init(UI_build_inventory_common.DepotType.FACTORY, depot);
    }

    //加速当前生产物品
    public void ClickSpeedup()
    {
        // The item is looked up in the structure's own gameItems list at the current index. It is
        // used only for the dialog text.
        var gameItem = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
        int needdiamond = 30;
        bool adsReady = GameMain.Instance.IsAdsReady;
        // The ad path needs both a ready ad and fewer ad speed-ups today than
        // GameConfig.AdsSpeedupProduceMaxcount. Otherwise the code falls to the 30-diamond path,
        // which returns at once when the player lacks the diamonds.
        if (adsReady && curStructure.structureData.AdsCanShowcountEveryDay < GameConfig.AdsSpeedupProduceMaxcount){
			MtaForGame.TrackClickAdsButton(99);
            UI_build_hh_submenu_warm.Instance.Init(AdsSpeedUpOk,null,"",String.Format( TextConstant.ItemSpeedUp,gameItem.name));
            return;
        }else{
            if (!GameMain.player.HadEnoughDiamond(needdiamond))
            {
                return;
            }
        }



        
        UI_build_submenu_speedup.Instance.ShowForProduceUpdate(needdiamond,String.Format( TextConstant.ItemSpeedUp,gameItem.name), SpeedUpOK);
    }


    /// <summary>
    /// Confirming the ad dialog plays an ad with SpeedUpOK as its completion callback, using the
    /// same 99 tag that was tracked on the click.
    /// </summary>
    public void AdsSpeedUpOk()
    {
		GameMain.Instance.ShowAds(SpeedUpOK,99);
    }
    //确认加速剩余时间
    public void SpeedUpOK()
    {
        // Both the ad path and the diamond path end in this method, so every confirmed speed-up
        // adds one to the daily ad counter. SetOverState then finishes the current production.
        curStructure.structureData.AdsCanShowcountEveryDay++;
        curStructure.SetOverState();
        var gameItem = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
        UI_hint_common.Instance.Show2(String.Format(TextConstant.speedupproudceitemhint,gameItem.name));
		MonoSingletion<QuestionManager>.Instance.AddProduceSpeedup(1);
    }

    /// <summary>
    /// Registered by Init as the structure's refreshProduceState callback. It re-syncs the running
    /// and stopped labels, empties the bar when stopped and re-applies the background and
    /// animation.
    /// </summary>
    public void RefreshProduceState()
    {
        workingState[0].gameObject.SetActive(curStructure.IsProduceRun());
        workingState[1].gameObject.SetActive(curStructure.IsProduceStop());
        if (curStructure.IsProduceStop()){            
            timeLine.fillAmount = 0;
        }
        if (template != null){
            SetBackgroundType(template);
        }       
    }

    #region 建筑初始化
    /// <summary>
    /// curStructure must be assigned before Init(BuildingTemplate) runs, because that overload
    /// wires callbacks on it and reads its state.
    /// </summary>
    public void Init(Structure structure)
    {
        curStructure = structure;

        #region 显示/隐藏 升级按钮
        depotLabel.text = TextConstant.common_stocklable;
        CheckUpgradeBtnState();

        // A nextLevelId of 0 means there is no next level, so the button is grayed and disabled.
        // The gray from CheckUpgradeBtnState covers the level-limit case as well.
        if (curStructure.structureData.GetBuildingTemplate().nextLevelId == 0){
            UIManager.Instance.SetImageGray(btn_update.GetComponent<Image>());
            btn_update.interactable = false;
        }else{
            btn_update.interactable = true;
            UIManager.Instance.SetImageNormal(btn_update.GetComponent<Image>());
        }
        #endregion
        
        // Prints the prosperity bonus with a leading plus, so an addProsperity of 5 shows as "+5".
        txtProsperity.text = "+" + curStructure.structureData.GetBuildingTemplate().addProsperity.ToString();
        Init(structure.structureData.GetBuildingTemplate());
        SetHeroModel();
    }

    public void CheckUpgradeBtnState()
    {
        if (curStructure.IsLimitLevel())
        {
            UIManager.Instance.SetImageGray(btn_update.image);
        }
        else
        {
            UIManager.Instance.SetImageNormal(btn_update.image);
        }
    }

    /// <summary>
    /// The order matters here. The lists and callbacks come first, then the background, then
    /// maxBuildTemp and gameItems. SetCurrentProduceItem reads both of those, and the default
    /// toggle needs produceItems filled. Every item of the max-level template gets an entry, locked
    /// ones included.
    /// </summary>
    public void Init(BuildingTemplate buildingTemplate)
    {
        produceItems = new List<GameObject>();
        toggles = new List<Toggle>();
        curStructure.updateUI = InitCarryItems;
        curStructure.refreshProduceState = RefreshProduceState;

        template = buildingTemplate;
        string title = template.GetName();
        int level = template.Level;

        SetText(TextTitle, title);
        SetText(TextLevel, level);

        SetBackgroundType(template);

        if (curStructure.IsProduceStop())
        {
            timeLine.fillAmount = 0;
        }

        #region DM-生产物展示
        // 生产物最大等级模板
        maxBuildTemp = StructureTemplateManager.GetBuildingData(template.produceAllItemsBuildingLevelId);
        gameItems = maxBuildTemp.produceItems;

        // The template object stays hidden, and only its active clones are parented under
        // scrollView.
        productionItem.SetActive(false);
        for (int i = 0; i < gameItems.Count; i++)
        {
            var item = GameObject.Instantiate(productionItem);
            item.SetActive(true);
            item.transform.SetParent(scrollView);
            item.transform.localScale = Vector3.one;

            SetItemInfo(item, i, maxBuildTemp);
            produceItems.Add(item);
        }
        #endregion

        #region DM-当前生产物
        // 更新当前生产状态
        SetCurrentProduceItem();

        // 默认值
        Toggle toggle = produceItems[curStructure.CurrentProduceItemIndex].transform.GetChild(1).GetChild(4).GetComponent<Toggle>();
        toggle.isOn = true;
        scrollView.GetComponent<ToggleGroup>().NotifyToggleOn(toggle);
        #endregion

        InitCarryItems();
    }


    /// <summary>
    /// One type index drives the visibility of the category background, the explain button and the
    /// add-hero button. So BtnAddHeroModel needs at least as many entries as btn_explain.
    /// </summary>
    private void SetBackgroundType(BuildingTemplate template)
    {
        var typeIndex = GetProductTypeIndex(template.smallType);
        for (int i = 0; i < productionTypes.Length; i++)
        {
            productionTypes[i].SetActive(i == typeIndex);
        }


        SetBackgroundAnimation(template.smallType);

        for (int j = 0;j< btn_explain.Length;j++)
        {
            btn_explain[j].gameObject.SetActive(j == typeIndex);
            BtnAddHeroModel[j].gameObject.SetActive(j == typeIndex);
        }
    }

    public void SetBackgroundAnimation(int smallType)
    {
        switch (smallType)
        {
            case (int)GameConfig.SMALLTYPES.Food: //食品类型
                SetPackinghouseAnimation(curStructure.CurrentProduceItemIndex);
                break;
            case (int)GameConfig.SMALLTYPES.Textile: //纺织类型
                SetTextileMillAnimation(curStructure.CurrentProduceItemIndex);
                break;
            case (int)GameConfig.SMALLTYPES.Smeling: //冶炼类型
                SetSmelteryAnimation(curStructure.CurrentProduceItemIndex);
                break;
            default:
                break;
        }
    }
    #endregion

    #region 工厂运输线
    // 初始化
    public void InitCarryItems()
    {
        var gameItem = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
        // The effective capacity is the car depot's limit plus the technology bonus. For example,
        // a limit of 20 plus a bonus of 5 gives 25.
        int capacity = curStructure.structureData.car.depot.limitCapacity + curStructure.GetTechValue_CarryCapacity();
        // The grids are sorted with the current item's id as the key before the slots are filled,
        // so the displayed order depends on that item.
        curStructure.structureData.car.depot.Sort(gameItem.id);
        var items = curStructure.structureData.car.depot.Grids;

        for (int i = 0; i < carryItems.Length; i++)
        {
            if (i < items.Count)
            {
                var text = carryItems[i].GetComponentInChildren<Text>();
                string formatStr = "{0}/{1}";
                // A full slot is wrapped in red rich-text. With a capacity of 25, a grid of 25
                // shows a red "25/25" and a grid of 12 shows "12/25".
                if (items[i].count == capacity)
                {
                    formatStr = "<color=#ff0000>{0}/{1}</color>";
                }
                text.text = string.Format(formatStr, items[i].count, capacity);

                var image = carryItems[i].transform.GetChild(1).GetComponent<Image>();
                var sprite = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(items[i].id).icon);
                image.sprite = sprite;
                image.gameObject.SetActive(true);
            }
            else
            {
                // Slots beyond the number of depot grids show 0 against the capacity and hide
                // their icon.
                carryItems[i].GetComponentInChildren<Text>().text = string.Format("{0}/{1}", 0, capacity);
                var image = carryItems[i].transform.GetChild(1).GetComponent<Image>();
                image.gameObject.SetActive(false);
            }
        }

        // If the car is in none of the three states, the status text becomes empty.
        string carHint="";

        if (curStructure.structureData.car.IsGoDepotState())
        {
            carHint = TextConstant.carhint_trans;
        }
        else if (curStructure.structureData.car.IsReturnState())
        {
            carHint = TextConstant.carhint_return;
        }
        else if (curStructure.structureData.car.IsStopState())
        {
            carHint = TextConstant.carhint_wait;
        }

        carryState[0].GetComponent<Text>().text = carHint;

        // Registered as the structure's updateUI callback, so each car update also refreshes the
        // material counts of every entry and the background animation.
        RefreshAllProduceItemInfos();
        SetBackgroundAnimation(template.smallType);
    }

    //刷新运输剩余时间
    public void RefreshCarTime()
    {
        carryTime.text = curStructure.GetTime(curStructure.structureData.car.transportTime);
    }
    #endregion

    #region 当前生产物品栏
    /// <summary>
    /// Needs gameItems and maxBuildTemp, so it only works after Init(BuildingTemplate) has set
    /// them. The final fillAmount is the structure's progress rate.
    /// </summary>
    private void SetCurrentProduceItem()
    {
        var gameItem = gameItems[curStructure.CurrentProduceItemIndex];
        currentItemIcon.sprite = ResourcesManager.LoadIconSprite(gameItem.icon);

        bool isBuffState = curStructure.isProcudeCountAddition();
        int reduceCount = curStructure.GetItemProcudeCount();
        string produceCount = "X" + reduceCount;
        // A count bonus shows in green. With a count of 3 the label reads "X3", wrapped in a green
        // color tag.
        if (isBuffState)
        {
            produceCount = "<color=#00ff00>" + produceCount + "</color>";
        }
        itemName.text = gameItem.name + produceCount;
        workingState[0].gameObject.SetActive(curStructure.IsProduceRun());
        workingState[1].gameObject.SetActive(curStructure.IsProduceStop());

        var produceT = maxBuildTemp.produceTime[curStructure.CurrentProduceItemIndex];
        timeLine.fillAmount = 1;
        timeLine.fillAmount = curStructure.GetProgressRate();

        bool hasBuff = GameMain.player.IsProduceBuffRun(curStructure.structureData.GetBuildingTemplate().buildingType);
        // The two time labels get the same text. Only one is visible, picked by whether a
        // production buff is running for this building type.
        timeTexts[0].gameObject.SetActive(hasBuff == false);
        timeTexts[1].gameObject.SetActive(hasBuff == true);


        int buffTime = GameMain.player.GetProcudeBuffTime(curStructure.structureData.GetBuildingTemplate().buildingType);
        string formatTime = GetTimeWithHourAndMin(buffTime);
        speedUpHint.text = TextConstant.commonhint_buffspeedup +formatTime;
        speedUpHint.gameObject.SetActive(hasBuff);

        timeTexts[0].text = curStructure.GetProgressRateTime();
        timeTexts[1].text = curStructure.GetProgressRateTime();


        speedUp.GetComponentInChildren<Text>().text = TextConstant.common_speeduptext;

        //展示生产中的物品状态
        for (int i = 0; i < produceItems.Count; i++)
        {
            // Child 0 of each entry marks the item that is currently producing.
            produceItems[i].transform.GetChild(0).gameObject.SetActive(curStructure.CurrentProduceItemIndex == i);
        }
    }
    #endregion

    #region 工厂生产物品展示
    /// <summary>
    /// Returns the position of templateType in ProductType. For example, Textile gives 1. A type
    /// not in the list falls back to 0, the food slot.
    /// </summary>
    private int GetProductTypeIndex(int templateType)
    {
        int typeIndex = 0;
        for (int i = 0; i < ProductType.Length; i++)
        {
            if ((int)ProductType[i] == templateType)
            {
                typeIndex = i; break;
            }
        }
        return typeIndex;
    }

    /// <summary>
    /// building is dereferenced without a check, so callers must pass a template, which is
    /// maxBuildTemp in this code. Runs on every carry refresh, not only once in Init.
    /// </summary>
    private void SetItemInfo(GameObject item, int itemIndex, BuildingTemplate building = null)
    {
        GameItemTemplate gameItem = building.produceItems[itemIndex];
        item.transform.GetChild(0).gameObject.SetActive(itemIndex == curStructure.CurrentProduceItemIndex);

        GameObject lockParent = item.transform.GetChild(2).gameObject;
        // An entry is unlocked once the building's current level reaches the item's openLevel.
        // With openLevel 3 it is locked at level 2 and open at level 3.
        bool isOpen = building.openLevel[itemIndex] <= template.Level;
        lockParent.SetActive(!isOpen);

        var hintLabelGo = item.transform.GetChild(1).GetChild(1).gameObject;
        if(!isOpen)
        {
            string hintTxt = string.Format(TextConstant.openHint, curStructure.structureData.GetBuildingTemplate().GetName(), building.openLevel[itemIndex]);
            hintLabelGo.GetComponent<Text>().text = hintTxt;
        }
        hintLabelGo.SetActive(!isOpen);
        item.transform.GetChild(1).GetChild(0).gameObject.SetActive(isOpen);

        item.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite(gameItem.icon);


        var label = item.transform.GetChild(1).GetChild(3).GetChild(2).GetComponent<Text>();
        bool isBuffState = curStructure.isProcudeCountAddition();
        int reduceCount = curStructure.GetItemProcudeCount();
        string produceCount = "X" + reduceCount;
        if (isBuffState)
        {
            produceCount = "<color=#00ff00>" + produceCount + "</color>";
        }
        label.text = gameItem.name;
        item.transform.GetChild(1).GetChild(3).GetChild(4).GetComponent<Text>().text = GetTime(building.produceTime[itemIndex]);

        var toggle = item.transform.GetChild(1).GetChild(4).GetComponent<Toggle>();
        toggle.group = scrollView.GetComponent<ToggleGroup>();
        toggles.Add(toggle);

        #region 生产物品列表
        var btn = item.transform.GetChild(1).GetChild(5).GetComponent<Button>();
        btn.gameObject.name = itemIndex.ToString();
        // Listeners are removed first because SetItemInfo runs again for the same entry on every
        // refresh and would otherwise stack click handlers.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => Click_ChooseItem(btn.gameObject));
        #endregion

        #region 生产消耗列表
        // The material row is a flat list of id and count pairs. For {101, 5, 102, 3}, two slots
        // show item 101 needing 5 and item 102 needing 3, and all remaining child slots are
        // hidden. Integer division ignores a trailing unpaired value.
        int[] materials = building.metrails[itemIndex];
        var needMaterilsParent = item.transform.GetChild(1).GetChild(0);
        needMaterilsParent.GetComponent<Text>().text = TextConstant.onhookmain_needexpendlabel;
        for (int i = 0; i < needMaterilsParent.childCount; i++)
        {
            if (i < materials.Length / 2)
            {
                needMaterilsParent.GetChild(i).gameObject.SetActive(true);

                int itemId = materials[i * 2];
                int count = materials[i*2 + 1];

                int hasNum = curStructure.structureData.depot.GetItemCount(itemId);
                var myItem = needMaterilsParent.GetChild(i);
                myItem.GetChild(0).GetComponent<Text>().text = "/" + count.ToString();
                var hasLabel = myItem.GetChild(1).GetComponent<Text>();
                // Exactly one of the two owned-count labels is visible. With 2 owned and 5 needed,
                // the not-enough label shows 2 next to "/5". With 5 or more owned, the normal
                // label shows instead.
                hasLabel.gameObject.SetActive(hasNum >= count);
                hasLabel.text = hasNum.ToString();

                var noenoughLabel = myItem.GetChild(2).GetComponent<Text>();
                noenoughLabel.gameObject.SetActive(hasNum < count);
                noenoughLabel.text = hasNum.ToString();

                var image = myItem.GetChild(3).GetComponent<Image>();
                var gameItemTemp = ItemTemplateManager.GetGameItemTemplate(itemId);
                image.sprite = ResourcesManager.LoadIconSprite(gameItemTemp.icon);

                var itemBtn = myItem.GetChild(4).GetComponent<Button>();
                if (itemBtn != null)
                {
                    itemBtn.onClick.RemoveAllListeners();
                    // itemId is a local in each iteration, so each button opens the source hint
                    // for its own material.
                    itemBtn.onClick.AddListener(() => ClickMaterial(itemId));
                }
            }
            else
            {
                needMaterilsParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        #endregion
    }

    private void RefreshAllProduceItemInfos()
    {
        for (int i = 0; i < produceItems.Count; i++)
        {
            var itemGo = produceItems[i];
            SetItemInfo(itemGo, i, maxBuildTemp);
        }
    }

    //点击产出物品，显示获得途径
    public void ClickMaterial(int itemId)
    {
        var gameItem = ItemTemplateManager.GetGameItemTemplate(itemId);
        if(gameItem != null)
        {
            // The popup is anchored at the center of the screen.
            UIManager.Instance.ShowRemind_Produce(gameItem.name, TextConstant.common_getpathtitle, gameItem.itemFrom,
                new Vector3(Screen.width / 2, Screen.height / 2));
        }
    }
    #endregion

    #region 英雄进驻
    //携带的HeroId
    public void SetHeroModel()
    {
        // An EnterHeroInsId of -1 means no hero is stationed. Any model already in the slot is
        // removed before that check, so an empty slot ends up cleared.
        int HeroID = curStructure.structureData.EnterHeroInsId;
        int typeIndex = GetProductTypeIndex(template.smallType);
        Transform productTrans = heroPosTrans[typeIndex];

        for (int i = 0; i < productTrans.childCount; i++)
        {
            // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
            // while this loop runs.
            Destroy(productTrans.GetChild(i).gameObject);
        }
        if (HeroID == -1)
        {
            return;
        }

        HeroData mdHeroData = ActorsManager.GetHeroData(HeroID);
        UnityArmatureComponent unityArmatureC = ActorsManager.SpawnActorModel(mdHeroData.roleModelId);
        if (unityArmatureC != null)
        {
            // The first animation name is played. The model is flipped horizontally and scaled by
            // 100 to fit the UI, with a z scale of 0.
            unityArmatureC.animation.Play(mdHeroData.animationsName()[0]);

            unityArmatureC.armature.flipX = true;
            GameObject enemyModel = unityArmatureC.gameObject;
            enemyModel.transform.SetParent(productTrans);
            enemyModel.transform.localPosition = Vector3.zero;
            enemyModel.transform.localScale = new Vector3(100, 100, 0);
        }
    }

    //点击召唤英雄的按钮
    public void ClickAddHero(GameObject btn)
    {
        UIManager.Instance.OpenUI("UI_build_select_hero");
        // SetHeroModel is passed as the callback so the slot can be rebuilt after a hero is
        // chosen.
        UI_build_select_hero.Instance.Init(curStructure, SetHeroModel);
    }
    
    
    //点击英雄信息的按钮  
    public void ClickCurrentHeroInfo(GameObject btn)
    {
        int HeroID = curStructure.structureData.EnterHeroInsId;

        if (HeroID == -1)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.common_noheroenterhint, 1);
            return;
        }
        HeroData mdHeroData = ActorsManager.GetHeroData(HeroID);
        if(mdHeroData == null)
        {
            return;
        }

        SpecialitySkillTemplate sTemplate = TemplateDataManager.GetSpecialityTemplate(mdHeroData.specialitySkill);
        if(sTemplate == null)
        {
            return;
        }

        string title = sTemplate.name;
        // The speciality description is a format string filled with the skill's addPercent.
        string content = string.Format(sTemplate.description, sTemplate.addPercent);
        UIManager.Instance.ShowRemind_Produce(title, TextConstant.common_speciallabel, content,
                new Vector3(Screen.width / 2, Screen.height / 2));
    }
    #endregion

    #region 工厂产出物品选择
    /// <summary>
    /// Holds the index chosen in the list until the confirmation dialog is answered. Cancel resets
    /// it to the current index.
    /// </summary>
    private int nextToggleIndex = 0;   //记录生产的物品索引
    //用一个Btn
    public void Click_ChooseItem(GameObject btn)
    {
        //改变生产物品
        nextToggleIndex = int.Parse(btn.name);

        if (curStructure.CurrentProduceItemIndex == nextToggleIndex)
        {
            UIManager.Instance.ShowRemind(TextConstant.ItemIsProducing);
            return;
        }
        else if(!curStructure.CanOpenProduceItem(nextToggleIndex))
        {
            UIManager.Instance.ShowRemind(TextConstant.ItemProduceNotOpen);
            return;
        }


        #region 改变生产物
        string title = TextConstant.title;
        string content = TextConstant.content;
        string desc1 = maxBuildTemp.produceItems[curStructure.CurrentProduceItemIndex].name;
        string desc2 = maxBuildTemp.produceItems[nextToggleIndex].name;
        // The content format takes the new item name first and the current item name second.
        content = string.Format(content, desc2, desc1);
        UI_build_hh_submenu_warm.Instance.Init(switchProduceItemOK,switchProduceItemCancel, title, content);
        #endregion
    }

    /// <summary>
    /// Must be run as a coroutine. It shows the reminder text for one second and then hides it.
    /// </summary>
    public IEnumerator ShowRemind(string text)
    {
        SetText(go_Remind.transform, 0, text);
        go_Remind.SetActive(true);

        yield return new WaitForSeconds(1);
        go_Remind.SetActive(false);
    }

    private void switchProduceItemOK()
    {
        Toggle toggle = produceItems[nextToggleIndex].transform.GetChild(1).GetChild(4).GetComponent<Toggle>();
        toggle.isOn = true;
        scrollView.GetComponent<ToggleGroup>().NotifyToggleOn(toggle);

        // The new index is stored before SetCurrentProduceItem and SetBackgroundType, because both
        // read CurrentProduceItemIndex to pick the item info and the animation.
        curStructure.CurrentProduceItemIndex = nextToggleIndex;
        
        curStructure.StopCurrentCropAnimation();
        SetCurrentProduceItem();
 
        // Whether production resumes right away depends on CanProduce. Otherwise the new item
        // starts in the stopped state.
        if (curStructure.CanProduce())
        {
            curStructure.SetProduceState((int)ProduceStateType.RUN);
        }
        else
        {
            curStructure.SetProduceState((int)ProduceStateType.STOP);
        }
        SetBackgroundType(template);


        //判断是否要停止生产物的传送Road
        if(curStructure.structureData.car.IsReturnState())
        {
            curStructure.structureData.car.depot.ClearDepot();
            curStructure.structureData.car.SetUnloadState();
        }

        // The player data is saved after the switch is fully applied.
        GameDataManager.SavePlayerData();
    }

    private void switchProduceItemCancel()
    {
        nextToggleIndex = curStructure.CurrentProduceItemIndex;
        Debug.Log("switchProduceItemCancel");

    }
    #endregion

    #region 帧刷新
    //生产进度计时
    private void ProcessProgress()
    {
        // While production is stopped, the bar is empty and both labels show the structure's
        // formatting of zero.
        if (curStructure.IsProduceStop())
        {
            timeLine.fillAmount = 0;
            timeTexts[0].text = curStructure.GetTime(0);
            timeTexts[1].text = curStructure.GetTime(0);
        }
        else
        {
            timeLine.fillAmount = curStructure.GetProgressRate();
            timeTexts[0].text = curStructure.GetProgressRateTime();
            timeTexts[1].text = curStructure.GetProgressRateTime();
        }
    }

    /// <summary>
    /// Counts the seconds since the buff hint last refreshed.
    /// </summary>
    float refreshBuffSeconds = 0;   //隔60刷新一次buff显示剩余时间
    /// <summary>
    /// Polls the structure every frame, so it needs curStructure set by Init. The buff hint is
    /// rebuilt only after more than 60 seconds have built up, so its remaining time can lag by up
    /// to a minute.
    /// </summary>
    private void Update()
    {
        ProcessProgress();
        RefreshCarTime();
        refreshBuffSeconds += Time.deltaTime;
        if (refreshBuffSeconds > 60)
        {
            refreshBuffSeconds = 0;
            int time = GameMain.player.GetProcudeBuffTime(curStructure.structureData.GetBuildingTemplate().buildingType);
            string leftTime = GetTimeWithHourAndMin(time);
            speedUpHint.text = TextConstant.commonhint_buffspeedup + leftTime;
            // The hint hides once the buff's remaining time reaches 0.
            speedUpHint.gameObject.SetActive(time > 0);
        }
    }

    #endregion
}
