/*
 * Runs the panel for one production building: its title, level and background, the product being
 * made with its progress, a row for each producible item with its materials, the carrier car's
 * load and state, and the assigned hero. Init(Structure) must run before the panel can be used. It
 * stores the structure, sets the structure's updateUI and refreshProduceState callbacks to this
 * panel's refresh methods, and builds the item rows. Click_Close clears those callbacks again.
 * Update polls the structure once a second for progress and car time, and once a minute for the
 * production buff hint. Switching products, speeding up, upgrading and destroying each go through
 * a confirmation or remind UI before they change the structure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class UI_build_business : UIBase {

    public const string UI_NAME = "UI_build_business";
    // Use this for initialization
    public UnityEngine.UI.Text TextTitle;
    public UnityEngine.UI.Text TextLevel;
    public GameObject[] ProductionBackImgs;

    public UnityEngine.UI.Button BtnAddHeroModel;
    public UnityEngine.UI.Button btn_explain;
    public UnityEngine.UI.Button speedUp;
    /// <summary>
    /// Only the first Awake sets this, and it is never cleared here, so a later copy of the panel
    /// does not replace it.
    /// </summary>
    public static UI_build_business Instance;
    public UnityEngine.UI.Image timeLine;
    public Text[] timeTexts;
    public Text speedUpHint;
    public Image currentItemIcon;
    public Text[] workingState;
    public Text itemName;
    public Text[] itemCount;

    public Button btn_Close;
    public Transform scrollView;
    public GameObject productionItem;

    public Button btn_ViewDepot;
    public GameObject[] carryItems;
    public Text carryTime;
    public Text[] carryState;

    public GameObject go_Remind;

    public Button btn_update;
    public Button btn_destroy;
    public Text text_currentProductItemCount;
    BuildingTemplate template;
    List<Toggle> toggles;

    BuildingTemplate maxBuildTemp;
    List<GameItemTemplate> gameItems;

    Structure curStructure;
    public Transform heroPosTrans;
    public Text depotLabel;
    public Text txtProsperity;
    public Text txtCapacityLabel;
    public Text txtCarStatuLabel;
    public Text txtCarhintForDis;

    /// <summary>
    /// This starts at 0, so the first buff refresh in Update waits a full minute. Until then, the
    /// hint comes from SetCurrentProduceItem.
    /// </summary>
    float refreshBuffSeconds = 0f;
    float refreshProduceSeconds;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start ()
    {
        go_Remind.SetActive(false);
        btn_update.onClick.AddListener(Click_Upgrade);
        btn_destroy.onClick.AddListener(Click_Destroy);
        btn_Close.onClick.AddListener(Click_Close);
        btn_ViewDepot.onClick.AddListener(Click_ViewDepot);
        btnClose_Back.onClick.AddListener(Click_Close);
        BtnAddHeroModel.onClick.AddListener(ClickAddHero);
        // The speed-up button is visible only when ads are enabled, and its listener is added only
        // in that case.
        speedUp.gameObject.SetActive(GameConfig.ShowAds);
        if (GameConfig.ShowAds)
        {
            speedUp.onClick.AddListener(ClickSpeedup);
        }
        btn_explain.onClick.AddListener(ClickCurrentHeroInfo);
        txtCapacityLabel.text = TextConstant.common_capacity;
        txtCarStatuLabel.text = TextConstant.common_carstatu;
        btn_ViewDepot.GetComponentInChildren<Text>().text = TextConstant.common_viewbtntext;
        workingState[0].GetComponent<Text>().text = TextConstant.common_producing;
        workingState[1].GetComponent<Text>().text = TextConstant.common_stopproduce;
        txtCarhintForDis.text = TextConstant.warehousecarhint;
    }

    /// <summary>
    /// Update uses curStructure, so Init has to be called before the first tick reaches
    /// ProcessProgress. The counter is set back to 0 instead of having 1 subtracted, so any time
    /// past the second is dropped.
    /// </summary>
    void Update()
    {
        refreshProduceSeconds += Time.deltaTime;
        if (refreshProduceSeconds >= 1f)
        {
            ProcessProgress();
            RefreshCarTime();
            refreshProduceSeconds = 0;
        }
        refreshBuffSeconds += Time.deltaTime;
        if (refreshBuffSeconds > 60f)
        {
            refreshBuffSeconds = 0f;

            int seconds = GameMain.player.GetProcudeBuffTime(curStructure.structureData.GetBuildingTemplate().buildingType);
            string timeStr = GetTimeWithHourAndMin(seconds);
            speedUpHint.text = TextConstant.commonhint_buffspeedup + timeStr;
            speedUpHint.gameObject.SetActive(seconds > 0);
        }     
    }

    /// <summary>
    /// Both time texts get the same string. SetCurrentProduceItem decides which one is visible,
    /// based on whether a production buff is running.
    /// </summary>
    void ProcessProgress()
    {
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
    /// Clears the hero slot, then spawns the assigned hero's armature into it. An EnterHeroInsId of
    /// -1 means no hero, so the slot stays empty. This method is also the callback that
    /// UI_build_select_hero calls after a hero is chosen.
    /// </summary>
    public void SetHeroModel()
    {
        int heroId = curStructure.structureData.EnterHeroInsId;
        int iTemplateType = GetProductTypeIndex(template.smallType);
        Transform tran = heroPosTrans;
        for (int i = 0; i < tran.childCount; i++)
        {
            Destroy(tran.GetChild(i).gameObject);
        }

        if (heroId == -1)
        {
            return;
        }

        HeroData heroData = ActorsManager.GetHeroData(heroId);
        UnityArmatureComponent heroModel = ActorsManager.SpawnActorModel(heroData.roleModelId, true, null);

        if (heroModel != null)
        {
            heroModel.animation.Play(heroData.animationsName()[0]);
            // flipX mirrors the armature horizontally, and the scale below is applied on the
            // hero's own transform under the slot.
            heroModel.armature.flipX = true;
            GameObject heroObj = heroModel.gameObject;
            heroObj.transform.SetParent(tran);
            heroObj.transform.localPosition = Vector3.zero;
            heroObj.transform.localScale = new Vector3(100, 100, 0);
        }
    }

    /// <summary>
    /// Shows where the material can be obtained, in a remind box at the center of the screen. An id
    /// with no template does nothing.
    /// </summary>
    public void ClickMaterial(int itemId)
    {
        GameItemTemplate tmp = ItemTemplateManager.GetGameItemTemplate(itemId);
        if (tmp != null)
        {
            UIManager.Instance.ShowRemind_Produce(tmp.name, TextConstant.common_getpathtitle, tmp.itemFrom, new Vector3(Screen.width / 2, Screen.height / 2));
        }
    }

    /// <summary>
    /// The ad path wins when an ad is ready and today's count is below
    /// GameConfig.AdsSpeedupProduceMaxcount. Otherwise the 30-diamond dialog opens if the player
    /// has enough diamonds. If not, the method returns without opening anything.
    /// </summary>
    public void ClickSpeedup()
    {
        GameItemTemplate tmp = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
        int costDiamond = 30;  
        if (GameMain.Instance.IsAdsReady
               && curStructure.structureData.AdsCanShowcountEveryDay < GameConfig.AdsSpeedupProduceMaxcount)
        {
            MtaForGame.TrackClickAdsButton(99);
            string titlestring = string.Format(TextConstant.ItemSpeedUp, tmp.name);
            UI_build_hh_submenu_warm.Instance.Init(AdsSpeedUpOk, null, "", titlestring);
            return;
        }
        if(!GameMain.player.HadEnoughDiamond(costDiamond))
        {
            return;
        }
        else
        {
            string titlestring = string.Format(TextConstant.ItemSpeedUp, tmp.name);
            UI_build_submenu_speedup.Instance.ShowForProduceUpdate(costDiamond, titlestring, SpeedUpOK);
        }        
    }

    void processDiamondSpeedup()
    {
    }

    /// <summary>
    /// Passes SpeedUpOK to ShowAds as its callback, so the speed-up is applied through the ad call
    /// and not directly here.
    /// </summary>
    public void AdsSpeedUpOk()
    {
        GameMain.Instance.ShowAds(SpeedUpOK, 99);
    }

    /// <summary>
    /// Both the ad path and the diamond path end here, so each speed-up, whether paid with diamonds
    /// or not, raises the same daily count that ClickSpeedup checks against the ad limit.
    /// SetOverState finishes the current production before the hint and the quest count are
    /// updated.
    /// </summary>
    public void SpeedUpOK()
    {
        curStructure.structureData.AdsCanShowcountEveryDay++;
        curStructure.SetOverState();
        GameItemTemplate tmp = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
        UI_hint_common.Instance.Show2(string.Format(TextConstant.speedupproudceitemhint,tmp.name));
        QuestionManager.Instance.AddProduceSpeedup(1);
    }

    /// <summary>
    /// Passes SetHeroModel as the callback so the hero slot is redrawn once a hero is picked.
    /// </summary>
    public void ClickAddHero()
    {
        UIManager.Instance.OpenUI("UI_build_select_hero");
        UI_build_select_hero.Instance.Init(curStructure, SetHeroModel);
    }

    /// <summary>
    /// The callbacks are cleared first, so the structure stops calling back into this panel once it
    /// is closed.
    /// </summary>
    public void Click_Close()
    {
        curStructure.refreshProduceState = null;
        curStructure.updateUI = null;
        UIManager.Instance.CloseUI(UI_NAME);
    }

    /// <summary>
    /// The upgrading state is checked before the level limit, so a building that is mid-upgrade
    /// shows the upgrading notice even at max level.
    /// </summary>
    public void Click_Upgrade()
    {
        if (curStructure.IsUpgradingAnimState())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
        }
        else if (curStructure.IsLimitLevel())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
        }
        else
        {
            UIManager.Instance.OpenUI("UI_build_hh_update");
            UI_build_hh_update.Instance.Init(curStructure.structureData);
        }
    }

    public void Click_Destroy()
    {
        if (curStructure.CanDestroy())
        {
            UI_build_hh_submenu_warm.Instance.Init(DestroyStructure, null, TextConstant.common_destroybuildhinttitle, TextConstant.common_destroybuildhintcontext);
        }
        else
        {
            UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
        }
    }

    /// <summary>
    /// Click_Close runs first so that the structure's callbacks are detached. Then the building's
    /// map cells get flag 0 before its data is destroyed.
    /// </summary>
    void DestroyStructure()
    {
        Click_Close();
        MapBuildingManager.Instance.SetBuildingGridFlag(curStructure.GetGridsMapPosition(), 0);
        GameDataManager.DestroyBuilding(curStructure.structureData.GetStructure());
    }

    public void Click_ViewDepot()
    {
        UI_build_inventory_common.Instance.Init(UI_build_inventory_common.DepotType.BUSINESS, curStructure.structureData.depot);
    }

    int nextToggleIndex;

    #region UI操作   
    /// <summary>
    /// CheckUpgradeBtnState greys the button by IsLimitLevel. The nextLevelId check below then sets
    /// both the image and interactable, so a template with no next level (0) always ends up grey
    /// and disabled. The hero model is drawn last, after the rows exist.
    /// </summary>
    public void Init(Structure structure)
    {
        curStructure = structure;
        curStructure.updateUI = InitCarryItems;
        curStructure.refreshProduceState = RefreshProduceState;
        depotLabel.text = TextConstant.common_stocklable;
        CheckUpgradeBtnState();
        if (curStructure.structureData.GetBuildingTemplate().nextLevelId == 0)
        {
            UIManager.Instance.SetImageGray(btn_update.GetComponent<Image>());
            btn_update.interactable = false;
        }
        else
        {
            btn_update.interactable = true;
            UIManager.Instance.SetImageNormal(btn_update.GetComponent<Image>());
        }
        // Prosperity is shown with a leading plus, for example "+5".
        txtProsperity.text = "+"+curStructure.structureData.GetBuildingTemplate().addProsperity.ToString();
        Init(structure.structureData.GetBuildingTemplate());
        SetHeroModel();
    }

    public void RefreshProduceItemCount(int count)
    {
        text_currentProductItemCount.text = TextConstant.common_sellcountlable + count;
    }

    /// <summary>
    /// This is the structure's refreshProduceState callback while the panel is open. It switches
    /// between the producing and stopped labels and empties the progress bar when production stops.
    /// </summary>
    public void RefreshProduceState()
    {
        workingState[0].gameObject.SetActive(curStructure.IsProduceRun());
        workingState[1].gameObject.SetActive(curStructure.IsProduceStop());
        if (curStructure.IsProduceStop())
        {
            timeLine.fillAmount = 0;
        }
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
    /// The row and toggle lists are replaced with new empty ones. The rows come from the
    /// structure's maxBuildTemp, so items that only unlock at higher levels still get a row, shown
    /// as locked. TempValue is shown as the sold count.
    /// </summary>
    public void Init(BuildingTemplate buildingTemplate)
    {       
        int tempValue = curStructure.structureData.TempValue;
        RefreshProduceItemCount(tempValue);
        produceItems = new List <GameObject>();
        toggles = new List<Toggle>();
        template = buildingTemplate;
        ProcessProgress();
        string name = template.GetName();
        int level = template.Level;
        SetText(TextTitle, name);
        SetText(TextLevel, level);


        if (curStructure.IsProduceStop())
        {
            timeLine.fillAmount = 0;
        }
        // An unknown smallType falls back to index 0, so the first background is shown.
        int iTemplateType = GetProductTypeIndex(template.smallType);
        for (int i = 0; i < ProductionBackImgs.Length; i++)
        {
            ProductionBackImgs[i].SetActive(i == iTemplateType);
        }
        btn_explain.gameObject.SetActive(true);
        BtnAddHeroModel.gameObject.SetActive(true);
        maxBuildTemp = curStructure.maxBuildTemp;
        gameItems = maxBuildTemp.produceItems;
        // The template row stays inactive; only its clones are switched on.
        productionItem.SetActive(false);
        for (int i = 0; i < gameItems.Count; i++)
        {
            GameObject prefab = Instantiate(productionItem) as GameObject;
            prefab.SetActive(true);
            prefab.transform.SetParent(scrollView);
            prefab.transform.localScale = Vector3.one;
            SetItemInfo(prefab, i, maxBuildTemp);
            produceItems.Add(prefab);
        }
        SetCurrentProduceItem();
        // The path GetChild(1).GetChild(8) is the row's toggle, the same path SetItemInfo and
        // switchProduceItemOK use. The row prefab must keep this child order.
        Toggle childToggle = produceItems[curStructure.CurrentProduceItemIndex].transform.GetChild(1).GetChild(8).GetComponent<Toggle>();
        childToggle.isOn = true;
        scrollView.GetComponent<ToggleGroup>().NotifyToggleOn(childToggle);
        InitCarryItems();
    }

    /// <summary>
    /// Fills one row from fixed child indexes. Child 0 is the selection highlight and child 2 is
    /// the locked overlay. Under child 1: 0 is the materials label, 1 the unlock hint, 2 to 5 the
    /// material slots, 6/0 the icon, 7/2 the name, 7/4 the time, 8 the toggle, 9 the choose button
    /// and 11 the price.
    /// </summary>
    void SetItemInfo(GameObject item, int itemIndex,BuildingTemplate building=null)
    {
        GameItemTemplate temp = building.produceItems[itemIndex];
        item.transform.GetChild(0).gameObject.SetActive(itemIndex == curStructure.CurrentProduceItemIndex);
        int playerLevel = template.Level;
        GameObject noOpenGo= item.transform.GetChild(2).gameObject;
        // An item unlocks when its openLevel is at most the level of this building's current
        // template. For example, openLevel 3 with a level 2 building gives a locked row.
        bool canproduce = building.openLevel[itemIndex] <= playerLevel;
        noOpenGo.SetActive(!canproduce);
        item.transform.GetChild(1).GetChild(0).gameObject.SetActive(canproduce);
        GameObject openLabel = item.transform.GetChild(1).GetChild(1).gameObject;

        SetText(openLabel, string.Format(TextConstant.openHint, curStructure.structureData.GetBuildingTemplate().GetName(), building.openLevel[itemIndex]));
        openLabel.SetActive(!canproduce);
        item.transform.GetChild(1).GetChild(6).GetChild(0).GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite(temp.icon);
        item.transform.GetChild(1).GetChild(7).GetChild(2).GetComponent<Text>().text = temp.name;
        item.transform.GetChild(1).GetChild(7).GetChild(4).GetComponent<Text>().text = GetTime(building.produceTime[itemIndex]);
        Toggle toggle = item.transform.GetChild(1).GetChild(8).GetComponent<Toggle>();
        toggle.group = scrollView.GetComponent<ToggleGroup>();
        toggles.Add(toggle);
        Button btn = item.transform.GetChild(1).GetChild(9).GetComponent<Button>();
        // The button's name carries the row index, and Click_ChooseItem parses it back with
        // int.Parse.
        btn.gameObject.name = itemIndex.ToString();
        // Listeners are removed before adding, so refreshing the same row through
        // RefreshAllProduceItemInfos does not stack click handlers.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            Click_ChooseItem(btn.gameObject);
        });
        Text attributeAndvalue = item.transform.GetChild(1).GetChild(11).GetComponent<Text>();
        int coin = temp.price_Coin;
        bool isCoinAddition = curStructure.isCoinAddition();
        attributeAndvalue.text = coin.ToString();
        if (isCoinAddition)
        {
            var potion_atk_addition_rate = curStructure.GetTechValue_Coin();
            // A tech bonus raises the price by a percentage and truncates the result. For example,
            // 50 coins with a bonus of 10 gives 50 × 1.1 = 55, shown in green.
            coin = (int)((float)coin *(1+(potion_atk_addition_rate/100f)));
            attributeAndvalue.text = string.Format("<color=#00ff00>{0}</color>", coin);
        }
        // The materials are stored as flat id/count pairs, for example [id, 2, id, 5]. Length/2
        // pairs get a slot each, up to four slots, and the unused slots are hidden. The owned
        // count appears in one of two texts, depending on whether it reaches the needed count.
        int[] consumeItemsData = building.metrails[itemIndex];
        item.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = TextConstant.onhookmain_needexpendlabel;
        for (int i = 0; i < 4; i++)
        {
            GameObject thisConsumevalue = item.transform.GetChild(1).GetChild(2 + i).gameObject;
            if (i < consumeItemsData.Length / 2)
            {
                thisConsumevalue.SetActive(canproduce);
                int itemId = consumeItemsData[i * 2];
                int needcount = consumeItemsData[i * 2 + 1];
                int ownCount = curStructure.structureData.depot.GetItemCount(itemId);
                Transform trans = thisConsumevalue.transform;
                trans.GetChild(0).GetComponent<Text>().text = "/" + needcount;
                Text count2 = trans.GetChild(1).GetComponent<Text>();
                count2.gameObject.SetActive(ownCount >= needcount);
                count2.text = ownCount.ToString();
                Text count1 = trans.GetChild(2).GetComponent<Text>();
                count1.gameObject.SetActive(ownCount < needcount);
                count1.text = ownCount.ToString();
                Image icon = trans.GetChild(3).GetComponent<Image>();
                GameItemTemplate consumeTem = ItemTemplateManager.GetGameItemTemplate(itemId);
                icon.sprite = ResourcesManager.LoadIconSprite(consumeTem.icon);

                Button clickbackBtn = trans.GetChild(4).GetComponent<Button>();
                // The bool cast uses Unity's object check, so a slot without a Button component
                // gets no click handler.
                if ((bool)(clickbackBtn))
                {
                    clickbackBtn.onClick.RemoveAllListeners();
                    clickbackBtn.onClick.AddListener(() =>
                    {
                        // itemId is declared inside the loop, so each lambda captures its own
                        // slot's id.
                        ClickMaterial(itemId);
                    });
                }                       
            }
            else
            {
                thisConsumevalue.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs SetItemInfo again on every row, which updates the owned material counts and the
    /// selection highlight.
    /// </summary>
    private void RefreshAllProduceItemInfos()
    {
        for (int i = 0; i < produceItems.Count; i++)
        {
            GameObject item = produceItems[i];
            SetItemInfo(item, i, maxBuildTemp);
        }
    }

    /// <summary>
    /// No hero (-1) shows a timed text remind. Missing hero data or a missing skill template ends
    /// the method quietly. The skill description is formatted with addPercent.
    /// </summary>
    public void ClickCurrentHeroInfo()
    {
        int heroId = curStructure.structureData.EnterHeroInsId;
        if(heroId==-1)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.common_noheroenterhint, 1);
            return;
        }

        HeroData heroData = ActorsManager.GetHeroData(heroId);
        if (heroData == null)
        {
            return;
        }
        SpecialitySkillTemplate skillTemplate = TemplateDataManager.GetSpecialityTemplate(heroData.specialitySkill);
        if (skillTemplate == null)
        {
            return;
        }
        string name = skillTemplate.name;
        string context = string.Format(skillTemplate.description, skillTemplate.addPercent);
        UIManager.Instance.ShowRemind_Produce(name, TextConstant.common_speciallabel, context, new Vector3(Screen.width / 2, Screen.height / 2));
    }

    /// <summary>
    /// Choosing the item already in production only flashes a note. Any other item opens a
    /// confirmation that names the new item first and the current item second.
    /// </summary>
    public void Click_ChooseItem(GameObject btn)
    {
        nextToggleIndex = int.Parse(btn.name);
        if (curStructure.CurrentProduceItemIndex == nextToggleIndex)
        {
            // The coroutine is started by its name, so it depends on the method being called
            // exactly ShowRemind.
            StartCoroutine("ShowRemind", TextConstant.ItemIsProducing);
        }
        else
        {
            string title = TextConstant.title;
            string context = TextConstant.content;
            string currtentItem = maxBuildTemp.produceItems[curStructure.CurrentProduceItemIndex].name;
            string nextItem = maxBuildTemp.produceItems[nextToggleIndex].name;
            context = string.Format(context, nextItem, currtentItem);
            UI_build_hh_submenu_warm.Instance.Init(switchProduceItemOK, switchProduceItemCancel, title, context);
        }
    }

    /// <summary>
    /// Once the new index is stored, production is restarted with state 1 if the structure can
    /// produce, or state 0 if it cannot. The sold count is reset to 0. A car that is returning has
    /// its load cleared and is set to unload, so it does not deliver the old product. All of this
    /// is saved at the end.
    /// </summary>
    void switchProduceItemOK()
    {
        Toggle childToggle = null;
        childToggle = produceItems[nextToggleIndex].transform.GetChild(1).GetChild(8).GetComponent<Toggle>();
        childToggle.isOn = true;
        scrollView.GetComponent<ToggleGroup>().NotifyToggleOn(childToggle);
        curStructure.CurrentProduceItemIndex = nextToggleIndex;
        curStructure.StopCurrentCropAnimation();
        SetCurrentProduceItem();
        if (curStructure.CanProduce())
        {
            curStructure.SetProduceState(1);
        }
        else
        {
            curStructure.SetProduceState(0);
        }
        curStructure.structureData.TempValue = 0;
        if (curStructure.structureData.car.IsReturnState())
        {
            curStructure.structureData.car.depot.ClearDepot();
            curStructure.structureData.car.SetUnloadState();
        }
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// Only the pending index is reset to the current one; the structure stays unchanged.
    /// </summary>
    void switchProduceItemCancel()
    {
        nextToggleIndex = curStructure.CurrentProduceItemIndex;
        Debug.Log("switchProduceItemCancel");
    }

    /// <summary>
    /// Refreshes the current-product header: icon, name with its produce count (for example "X3"),
    /// working state, progress and buff hint. timeTexts[0] is visible without a production buff and
    /// timeTexts[1] with one, and both get the same time string.
    /// </summary>
    void SetCurrentProduceItem()
    {
        GameItemTemplate tmp = gameItems[curStructure.CurrentProduceItemIndex];
        currentItemIcon.sprite = ResourcesManager.LoadIconSprite(tmp.icon);
        int idx = 1;
        string countString = "X" + maxBuildTemp.produceCount[curStructure.CurrentProduceItemIndex];
        if (idx == 0)
        {
            countString = "<color=#00ff00>" + countString + "</color>";
        }
        itemName.text = tmp.name + countString;
        workingState[0].gameObject.SetActive(curStructure.IsProduceRun());
        workingState[1].gameObject.SetActive(curStructure.IsProduceStop());
        int productTime = maxBuildTemp.produceTime[curStructure.CurrentProduceItemIndex];
        bool isHadProduceBuff= GameMain.player.IsProduceBuffRun(curStructure.structureData.GetBuildingTemplate().buildingType);
        timeTexts[0].gameObject.SetActive(!isHadProduceBuff);
        timeTexts[1].gameObject.SetActive(isHadProduceBuff);
        timeTexts[0].text = curStructure.GetProgressRateTime();
        timeTexts[1].text = curStructure.GetProgressRateTime();
        int seconds = GameMain.player.GetProcudeBuffTime(curStructure.structureData.GetBuildingTemplate().buildingType);
        string timeStr = GetTimeWithHourAndMin(seconds);
        speedUpHint.text = TextConstant.commonhint_buffspeedup + timeStr;
        speedUpHint.gameObject.SetActive(isHadProduceBuff);
           
        timeLine.fillAmount = curStructure.GetProgressRate();
        int idx1 = 0;

        timeTexts[idx1].text = curStructure.GetProgressRateTime();

        speedUp.GetComponentInChildren<Text>().text = TextConstant.common_speeduptext;

        // Moves the selection highlight to the current product's row.
        for (int i = 0; i < produceItems.Count; i++)
        {
            produceItems[i].transform.GetChild(0).gameObject.SetActive(curStructure.CurrentProduceItemIndex == i);
        }
    }

    /// <summary>
    /// Shows the note for one second, then hides it again.
    /// </summary>
    public IEnumerator ShowRemind(string text)
    {
        SetText(go_Remind.transform, 0, text);
        go_Remind.SetActive(true);
        yield return new WaitForSeconds(1);
        go_Remind.SetActive(false);
    }

    /// <summary>
    /// This is the structure's updateUI callback. The capacity is the car depot's limit plus the
    /// tech bonus. The depot is sorted with the current item's id before its grids are read. A slot
    /// turns red only when its count equals the capacity exactly, and empty slots show 0/capacity
    /// with no icon. A car in none of the three states leaves the state text empty. The rows are
    /// refreshed at the end because the material counts shown in them may have changed.
    /// </summary>
    public void InitCarryItems()
    {
        GameItemTemplate tmp = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
        int carryCapacity = curStructure.structureData.car.depot.limitCapacity + curStructure.GetTechValue_CarryCapacity();
        curStructure.structureData.car.depot.Sort(tmp.id);
        List<StructureDepotGrid> grids = curStructure.structureData.car.depot.Grids;
        for (int i = 0; i < carryItems.Length; i++)
        {
            if (i < grids.Count)
            {
                Text txt = carryItems[i].GetComponentInChildren<Text>();
                string stringFormat = "{0}/{1}";
                if (grids[i].count == carryCapacity)
                {
                    stringFormat = "<color=#ff0000>{0}/{1}</color>";
                }
                txt.text = string.Format(stringFormat, grids[i].count,carryCapacity);
                Image img = carryItems[i].transform.GetChild(1).GetComponent<Image>();
                Sprite sprite = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(grids[i].id).icon);
                img.sprite = sprite;
                img.gameObject.SetActive(true);
            }
            else
            {
                Text txt = carryItems[i].GetComponentInChildren<Text>();
                txt.text = string.Format("{0}/{1}",0,carryCapacity);
                Image img = carryItems[i].transform.GetChild(1).GetComponent<Image>();
                img.gameObject.SetActive(false);
            }
        }

        string stateInfo = "";
        if (curStructure.structureData.car.IsGoDepotState())
        {
            stateInfo =TextConstant.carhint_bussiness_getting;
        }
        else if (curStructure.structureData.car.IsReturnState())
        {
            stateInfo = TextConstant.carhint_return;
        }
        else if (curStructure.structureData.car.IsStopState())
        {
            stateInfo = TextConstant.carhint_wait;
        }
        carryState[0].GetComponent<Text>().text = stateInfo;
        RefreshAllProduceItemInfos();
    }

    public void RefreshCarTime()
    {
        // Formats the car's transportTime with the structure's own GetTime, the same formatter the
        // progress texts use when production has stopped.
        carryTime.text = curStructure.GetTime(curStructure.structureData.car.transportTime);
    }
    #endregion

    #region 数据获取

    /// <summary>
    /// Searches ProductType in a straight line and returns the first matching index. If nothing
    /// matches, the result stays 0.
    /// </summary>
    int GetProductTypeIndex(int templateType)
    {
        int i = 0;
        for (int j = 0; j < ProductType.Length; j++)
        {
            if ((int)ProductType[j] == templateType)
            {
                i = j;
                break;
            }
        }
        return i;
    }

    /// <summary>
    /// Replaced with a new list on every Init(BuildingTemplate) call.
    /// </summary>
    List<GameObject> produceItems = new List<GameObject>();

    #endregion

    /// <summary>
    /// The order of this array sets the index used for ProductionBackImgs, so both must list the
    /// building types in the same order.
    /// </summary>
    private GameConfig.SMALLTYPES[] ProductType = new GameConfig.SMALLTYPES[]
    {
        GameConfig.SMALLTYPES.CakeShop,
        GameConfig.SMALLTYPES.Weapon,
        GameConfig.SMALLTYPES.Armor,
        GameConfig.SMALLTYPES.Shoe,
        GameConfig.SMALLTYPES.Hat,
        GameConfig.SMALLTYPES.ChineseFood,
        GameConfig.SMALLTYPES.JapaneseFood,
        GameConfig.SMALLTYPES.WesternFood,
        GameConfig.SMALLTYPES.Chateau,
        GameConfig.SMALLTYPES.DessertShop,
        GameConfig.SMALLTYPES.Drugstore
    };
}
