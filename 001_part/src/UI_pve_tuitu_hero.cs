/*
 * Sets up the team before a map-copy battle: a row of hero slots, one slider per soldier type, and
 * running totals of combat power and soldiers sent. Start binds the buttons once and then calls
 * Init. Init clears the hero list, reads the soldier cap and the stage title, draws the hero slots
 * and resets every soldier slider to zero. Hero picks come back through AddSelectHeroListDate,
 * either from the selection window or from the auto button. Slider moves write SoliderCostDic and
 * are clamped so all types together stay within the cap. ClickStartCombat hands the heroes, the
 * stage template and SoliderCostDic to the battle window and closes this window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DragonBones;

public class UI_pve_tuitu_hero : UIBase {

    /// <summary>
    /// Set only by the first Awake; the selection window calls back into this window through it.
    /// </summary>
    public static UI_pve_tuitu_hero Instance;

    public const string UINAME = "UI_pve_tuitu_hero";
    /// <summary>
    /// Number of hero slots, read from GameConfig in Awake and only by the component that becomes
    /// Instance.
    /// </summary>
    private int Max_Hero_Count;

    public Text TxtTitle;

    private Transform heroItems;
    private Text heroItemsCount_text;
    private Transform heroItemsContent;
    public Button BtnAutoGetHero;

    /// <summary>
    /// 英雄选择数据
    /// </summary>
    private List<HeroData> selectHeroList;

    /// <summary>
    /// 兵种数据
    /// </summary>
    public Transform soldierItemsGrid;
    public Text TxtAttackPower;
    /// <summary>
    /// Total soldiers that all types together may send; Init replaces the 500 with
    /// GameDataManager.GetSoldiersLimitCount().
    /// </summary>
    private int Max_Cost_Solider_Count = 500;
    private Text allSoliderCountText;
    /// <summary>
    /// UpdateAttackPower also uses this key as the index into player.soldierUpgradeInstances, so a
    /// type's clazz must match its position in that list.
    /// </summary>
    public Dictionary<int, int> SoliderCostDic = new Dictionary<int, int>();//兵种消耗 key:clazz value:count

    public Button BtnStartCombat;
    public Button BtnClose;

    public Text txtHerolistLabel;
    public Text txtHerocountlabel;
    public Text txtMySoldierslabel;
    public Text txtSoldiercountlabel;
    public Text txtMypownerlabel;

    void Awake () {
        if (Instance == null) {
            Instance = this;
            Max_Hero_Count = GameConfig.Max_Hero_Count;
        }
    }

	/// <summary>
	/// Start runs once per component, so the listeners in InitTransform are added only once, while
	/// Init is the part that reruns on each opening.
	/// </summary>
	void Start () {
        txtHerolistLabel.text = TextConstant.onhookmain_herolistlabel;
        txtHerocountlabel.text = TextConstant.tuitu_herocountlabel;
        txtMySoldierslabel.text = TextConstant.tuitu_mysoldierslabel;
        txtSoldiercountlabel.text = TextConstant.tuitu_soldierscountlabel;
        txtMypownerlabel.text = TextConstant.tuitu_mypowerlabel;
        SetText(BtnAutoGetHero.transform, 0, TextConstant.onhookmain_autobtn);
        SetText(BtnStartCombat.transform, 0, TextConstant.tuitu_startbtntext);
        InitTransform();
        Init();
    }

    /// <summary>
    /// 初始化脚本,查找子对象,添加事件
    /// </summary>
    public void InitTransform() {
        heroItems = transform.Find("panel/hero_panel/Scroll View/ui_hero_item");
        heroItemsContent = transform.Find("panel/hero_panel/Scroll View/Viewport/Content");
        heroItemsCount_text = transform.Find("panel/hero_panel/hero_title_panel/hero_count").GetComponent<Text>();
        allSoliderCountText = transform.Find("panel/troops_panel/troops_count").GetComponent<Text>();
        BtnStartCombat.onClick.AddListener(ClickStartCombat);
        BtnClose.onClick.AddListener(ClickClose);
        BtnAutoGetHero.onClick.AddListener(ClickAutoGethero);
    }


    // 初始化 , 每次打开窗口都调用
    public void Init() {
        // A fresh list for each opening; AddSelectHeroListDate later replaces it with the list it
        // is given instead of filling this one.
        selectHeroList = new List<HeroData>();//选择列表
        Max_Cost_Solider_Count = GameDataManager.GetSoldiersLimitCount();// 部落科技最大可用兵数量
        // The stage data comes from the monster window's singleton, which must exist when this
        // window opens.
        MapcopyLevelTemplate template = UI_pve_tuitu_monster.Instance.template;
        TxtTitle.text = template.ChapterNumber + "-" + template.mapcopyNum + " " + template.name;
        UpdateUIView();
        UpdaeUISoldier();
    }

    public void UpdateUIView() {
        // 刷新英雄出战数量与战力
        SetOwnHeroInfo();
        UpdateAttackPower();
    }

    /// <summary>
    /// 士兵数据刷新
    /// </summary>
    public void UpdaeUISoldier() {
        SoldierUpgradeInstance temp;

        // Grid row i is paired with soldierUpgradeInstances[i], so that list needs at least as
        // many entries as the grid has children.
        for (int i = 0; i < soldierItemsGrid.childCount; i++)
        {
            temp = GameMain.player.soldierUpgradeInstances[i];
            SoldierData solider = temp.GetTemplate().GetSoldierData();
            Transform gObj = GameTools.GetChildTrans(soldierItemsGrid, i);
            gObj.name = i.ToString();
            // 设置初始化兵种信息
            SetSoldierInfo(gObj, solider, i);
        }
    }

    /// <summary>
    /// 设置英雄展示界面信息
    /// </summary>
    public void SetOwnHeroInfo() {
        if (heroItems == null)
        {
            Debug.LogError("设置我方英雄单位 展示界面heroItems = null");
            return;
        }
        // Always lays out Max_Hero_Count slots and clones the heroItems template for any missing
        // child; with 3 heroes and a max of 5, slots 0 to 2 are filled and slots 3 and 4 get null
        // and show empty.
        for (int i = 0; i < Max_Hero_Count; i++)
        {
            Transform item = GameTools.GetChildTrans(heroItemsContent, i);
            if (item == null)
            {
                item = UnityEngine.Object.Instantiate<GameObject>(heroItems.gameObject, heroItemsContent).transform;
            }
            item.gameObject.SetActive(true);
            HeroData hero = null;
            if (i < selectHeroList.Count)
            {
                hero = selectHeroList[i];
            }
            SetHeroinfo(item, hero);
        }
        heroItemsCount_text.text = TextConstant.tuitu_herocountlabel + selectHeroList.Count.ToString() + "/" + Max_Hero_Count.ToString();
    }

    /// <summary>
    /// 刷新战力
    /// </summary>
    public void UpdateAttackPower()
    {
        List<SoldierUpgradeInstance> defenderInstances = GameMain.player.soldierUpgradeInstances;
        int power = 0;
        int count = 0;
        // Power is each type's unit power times its count, plus each hero's power; for example,
        // 100 soldiers of power 5 plus one hero of 300 gives 800.
        foreach (KeyValuePair<int, int> soldierCount in SoliderCostDic)
        {
            SoldierData solider = defenderInstances[soldierCount.Key].GetTemplate().GetSoldierData();
            power += solider.power * soldierCount.Value;
            count += soldierCount.Value;
        }
        for (int i = 0; i < selectHeroList.Count; i++)
        {
            HeroData hero = selectHeroList[i];
            power += hero.power;
        }
        TxtAttackPower.text = power.ToString();
        allSoliderCountText.text = TextConstant.tuitu_soldierscountlabel + count + "/" + Max_Cost_Solider_Count;
    }

    public void SetHeroinfo(Transform heroItem, HeroData heroInfo)
    {
        Button btn = heroItem.GetComponent<Button>();
        // Slots are reused on every refresh, so old listeners are cleared first; otherwise each
        // refresh would stack another ClickAddHero. Every slot, filled or empty, opens the
        // selector.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(ClickAddHero);
        // A null hero hides the head, stars, quality and strength, leaving an empty slot.
        bool isShow = heroInfo == null ? false : true;
        Transform heroHead = heroItem.GetChild(0).GetChild(1);
        Transform heroStars = heroItem.GetChild(2);
        Transform heroQuality = heroItem.GetChild(1);
        Transform heroStrength = heroItem.GetChild(3);
        heroHead.gameObject.SetActive(isShow);
        heroStars.gameObject.SetActive(isShow);
        heroQuality.gameObject.SetActive(isShow);
        heroStrength.gameObject.SetActive(isShow);
        if (isShow)
        {
            SetStars(heroStars, heroInfo.stars);
            SetQuality(heroQuality, heroInfo.quality);
            SetText(heroItem, 3, 0, heroInfo.strength.ToString());
            Sprite iconSprite = ResourcesManager.LoadIconSprite(heroInfo.icon);
            heroHead.GetComponent<Image>().sprite = iconSprite;
        }
    }

    private void SetSoldierInfo(Transform item, SoldierData solider, int idx)
    {
        Text txtLevel = item.GetChild(3).GetComponent<Text>();
        Text Txtcount = item.GetChild(4).GetComponent<Text>();
        Slider slider = item.GetChild(5).GetComponent<Slider>();
        Txtcount.gameObject.SetActive(true);
        Transform parent = item.GetChild(2);
        // Destroys the previous preview model so that redrawing the row does not stack models in
        // the same parent.
        for (int c = parent.childCount - 1; c >= 0; c--)
        {
            GameObject.Destroy(parent.GetChild(c).gameObject);
        }


        GameObject Ob = Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.CharactrePath + solider.model + "_UI");
        // When the prefab is missing, the method returns before this row's count text, slider and
        // SoliderCostDic entry are set.
        if (Ob == null)
        {
            Debug.Log("Obj == null");
            return;
        }
        Ob = GameObject.Instantiate(Ob);
        Ob.transform.SetParent(parent);
        Ob.transform.localPosition = Vector3.zero;
        Ob.transform.localScale = Ob.transform.localScale * 0.5f;

        UnityArmatureComponent armature = Ob.GetComponent<UnityArmatureComponent>();
        string action_name = solider.actions[8];
        armature.animation.Play(action_name);

        string levelStr = string.Format(solider.name + " " + TextConstant.XLevel, solider.level);
        int count = GetSoldiersCount(idx);
        Txtcount.text = TextConstant.tuitu_soldiergolabel + " 0 /" + count.ToString();
        txtLevel.text = levelStr;

        // Old listeners are removed before the value is reset to 0, so the reset does not run a
        // callback bound to an earlier count; the new listener is attached last.
        slider.onValueChanged.RemoveAllListeners();
        // The slider cannot go past what the player owns or past the overall cap; 800 owned with a
        // cap of 500 gives a range of 0 to 500.
        int max_value = Mathf.Min(count, Max_Cost_Solider_Count);
        slider.minValue = 0;
        slider.maxValue = max_value;
        slider.value = 0;
        // Every row starts at zero sent, so GetMaxCount and CheckIsCanCombat begin from an empty
        // total.
        SoliderCostDic[solider.clazz] = 0;
        // The lambda captures this row's owned count, text and slider, so each row reports its own
        // values.
        slider.onValueChanged.AddListener((float value) => { OnSliderValueChangeCallBack(value, (GameConfig.SoldierType)solider.clazz, count, Txtcount, slider); });
    }
    public void OnSliderValueChangeCallBack(float value, GameConfig.SoldierType type, int maxCount, Text countText, Slider sd)
    {
        int value_ = 0;
        // The slider range only knows the owned count, so this second limit keeps the sum of all
        // types within the cap.
        int maxValue = GetMaxCount(type);
        if ((int)value > maxValue)
        {
            value_ = maxValue;
            SoliderCostDic[(int)type] = value_;
            // Writing sd.value raises onValueChanged again with the clamped number, which then
            // takes the else branch; with a cap of 500, other types using 300 and a drag to 350,
            // the value is clamped to 200 and the re-entry stores 200.
            sd.value = maxValue;
        }
        else
        {
            value_ = (int)value;
            SoliderCostDic[(int)type] = value_;
        }

        countText.text = TextConstant.tuitu_soldiergolabel + value_ + " / " + maxCount;

        UpdateAttackPower();
        // When type 0 reaches its owned count or the cap, the guide event that waits for a soldier
        // choice is broadcast.
        if ((int)type == 0)
        {
            if (value_ >= GetSoldiersCount(0) || value_ >= Max_Cost_Solider_Count)
            {
                int[] para = new int[] { GameConfig.GUIDE_WAITEVENT_CHOOSESOLDIER, 1 };
                EventCenter.Broadcast(EventCenter.EventType.ChooseSoldierForGuide, para);
            }
        }
    }

    /// <summary>
    /// 根据可用兵力获得剩余兵力数量
    /// </summary>
    /// <returns></returns>
    private int GetMaxCount(GameConfig.SoldierType type)
    {
        // Leaves out the type's own entry so that its value can be replaced; with a cap of 500 and
        // other types at 120 and 80, this returns 300.
        int useCount = 0;
        foreach (var item in SoliderCostDic)
        {
            if (item.Key != (int)type)
            {
                useCount += item.Value;
            }
        }
        return Max_Cost_Solider_Count - useCount;
    }

    /// <summary>
    /// 检查类型是否可以兵
    /// </summary>
    /// <param name="type">兵种类型</param>
    /// <param name="limitCount">拥有士兵数量</param>
    public float GetSoliderMaxValue(GameConfig.SoldierType type, int limitCount)
    {
        // Zero owned returns 0, which also avoids dividing by zero below.
        if (limitCount == 0)
        {
            return 0;
        }

        int useCount = 0;//总共使用的数量
        foreach (var item in SoliderCostDic)
        {
            if (item.Key != (int)type)
            {
                useCount += item.Value;
            }
        }

        int surCount = Max_Cost_Solider_Count - useCount;//剩余的数量
        float maxValue = 0;//最大值
        // With integer division, the result is 1 when the remaining capacity covers all of
        // limitCount, otherwise the fraction that fits; 200 remaining of 400 owned gives 0.5.
        if (surCount / limitCount >= 1)
        {
            maxValue = 1;
        }
        else
        {
            maxValue = (surCount * 1.0f) / (limitCount * 1.0f);
        }
        return maxValue;
    }
    public int GetSoldiersCount(int idx)
    {
        return GameMain.player.soldierUpgradeInstances[idx].SoldierCount;
    }

    /*************************** EVENT CALL BACK ********************************/
    public void AddSelectHeroListDate(List<HeroData> addate) {
        // Sorts strongest first, so the trim below keeps the strongest heroes; 7 heroes with a max
        // of 5 drops the two weakest.
        addate.Sort((a, b)=> { return a.power >= b.power ? -1 : 1; });
        int len = addate.Count;
        if (len > Max_Hero_Count)
        {
            addate.RemoveRange (Max_Hero_Count, len - Max_Hero_Count);
        }
        // The given list is stored itself, not copied into a new one.
        selectHeroList = addate;
        UpdateUIView();
    }
    /// <summary>
    /// 添加英雄信息
    /// </summary>
    public void ClickAddHero() {
        // 打开英雄选择界面
        UIManager.Instance.OpenUI("UI_pve_tuitu_hero_select");
        // The selector receives the current list, so heroes already picked start checked.
        UI_pve_tuitu_hero_select.Instance.OnOpenWindow(selectHeroList, GameConfig.SelectHeroUIType.TuiTu);
    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    public void ClickClose() {
        UIManager.Instance.CloseUI(UINAME);
    }

    /************************************auto hero******************************/
    public void ClickAutoGethero() {
        int strengthCost = UI_pve_tuitu_monster.Instance.template.fightStrengthUse;
        List<HeroData> heroPool = GameMain.player.herosData;
        // This sorts the player's own hero list in place, so its order stays changed after this
        // call; the strongest heroes are tried first.
        heroPool.Sort((a, b) => { return a.power > b.power ? -1 : 1; });

        List<HeroData> autoSelect = new List<HeroData>();
        foreach (HeroData itemdata in heroPool)
        {
            Debugger.Log(itemdata.strength + " --- " + strengthCost + " --- " + itemdata.IsRestState() + " ------ " + itemdata.GetState(), Debugger.DebuggerColor.Red);
            // A hero qualifies with strength at least the stage cost and IsRestState true; filling
            // stops at Max_Hero_Count, and at five heroes per class group.
            if (itemdata.strength >= strengthCost)
            {
                if (!itemdata.IsRestState()) {
                    continue;
                }
                Debugger.Log((autoSelect.Count < Max_Hero_Count).ToString(), Debugger.DebuggerColor.Red);
                if (autoSelect.Count < Max_Hero_Count)
                {
                    Debugger.Log("CheckClazzIsMax :" + CheckClazzIsMax(autoSelect, itemdata), Debugger.DebuggerColor.Red);
                    if (CheckClazzIsMax(autoSelect, itemdata))
                    {
                        autoSelect.Add(itemdata);
                    }
                }
            }
        }
        // Heroes are stored before soldiers are spread, because each slider move runs
        // UpdateAttackPower, which reads selectHeroList.
        AddSelectHeroListDate(autoSelect);

        AutoSelectSoldiers();
    }

    /// <summary>
    /// 自动选择匹配比率
    /// </summary>
    public void AutoSelectSoldiers()
    {
        int haveSolider_clazzCount = 0;
        // Only the first four soldier positions are counted when finding the types the player
        // owns.
        for (int i = 0; i < 4; i++)
        {
            if (GetSoldiersCount(i) > 0)
            {
                haveSolider_clazzCount++;
            }
        }
        if (haveSolider_clazzCount == 0)
        {
            return;
        }

        // The cap is split evenly among owned types; a cap of 500 with types owning 1000, 100,
        // 1000 and 0 gives 166 each.
        int average = Max_Cost_Solider_Count / haveSolider_clazzCount;
        for (int i = 0; i < soldierItemsGrid.childCount; i++)
        {
            SoldierData solider = GameMain.player.soldierUpgradeInstances[i].GetTemplate().GetSoldierData();
            Transform item = GameTools.GetChildTrans(soldierItemsGrid, i);
            Slider slider = item.GetChild(5).GetComponent<Slider>();
            int canUseMaxCount = GetMaxCount((GameConfig.SoldierType)solider.clazz);
            // Each slider gets the smaller of the share and the remaining headroom. Setting the
            // value fires the row callback, which updates SoliderCostDic before the next row reads
            // GetMaxCount. Unity also clamps the value to the slider's max, so the example ends at
            // 166, 100, 166 and 0, a total of 432, and the rest is not handed out again.
            if ( average < canUseMaxCount) {
                slider.value = average;
            } else {
                slider.value = canUseMaxCount;
            }

        }
    }

    /// <summary>
    /// 检测最大英雄类型
    /// </summary>
    /// <param name="autoSelect"></param>
    /// <param name="addItem"></param>
    /// <returns></returns>
    private bool CheckClazzIsMax(List<HeroData> autoSelect, HeroData addItem) {
        // Returns true when the hero may be added, meaning fewer than five chosen heroes map to
        // the same group through HeroClazzTypeChange.
        int curr = ClazzChange(addItem.clazz);
        int sum = 0;
        foreach (HeroData hero in autoSelect)
        {
            if (ClazzChange(hero.clazz) == curr)
            {
                sum++;
            }
        }
        if (sum >= 5)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 英雄类型进行删选
    /// </summary>
    /// <param name="clazz"></param>
    /// <returns></returns>
    private int ClazzChange(int clazz)
    {
        // clazz must be present in HeroClazzTypeChange.
        return GameConfig.HeroClazzTypeChange[clazz];
    }


    public void ClickStartCombat() {
        // 开始战斗 ; 处理队员信息 
        if (!CheckIsCanCombat())
        {
            UIManager.Instance.ShowRemind(TextConstant.CombatArmyIsNull);
            return;
        }
        // 进入战斗
        MapcopyLevelTemplate map = UI_pve_tuitu_monster.Instance.template;
        UIManager.Instance.OpenUI("UI_pve_tuitu");
        // Passes this window's own hero list and SoliderCostDic objects to the battle window.
        UI_pve_tuitu.Instance.OnWindowOpen(selectHeroList, map, SoliderCostDic);
        // Strength is deducted only when no guide is showing. DeductHeroStrength reads the
        // template through the monster window, so it runs before that window is closed below.
        if (UI_Guide.Instance == null)
        {
            DeductHeroStrength();
        }

        UIManager.Instance.HideTitle();
        UIManager.Instance.CloseUI(UINAME);
        UIManager.Instance.CloseUI("UI_pve_tuitu_monster");
        UIManager.Instance.SetBattleNeedHideUI(false);
    }

    /// <summary>
    /// 扣除出征英雄体力
    /// </summary>
    private void DeductHeroStrength()
    {
        int strengthCost = UI_pve_tuitu_monster.Instance.template.fightStrengthUse;
        foreach (HeroData hero in selectHeroList)
        {
            // Subtracts the stage cost and stops at zero, so 8 strength against a cost of 10 ends
            // at 0; the player data is saved once, after the loop.
            hero.strength -= strengthCost;
            if (hero.strength < 0)
            {
                hero.strength = 0;
            }
        }
        GameDataManager.SavePlayerData();
    }


    /// <summary>
    /// 检验是否可以出征
    /// </summary>
    /// <returns></returns>
    public bool CheckIsCanCombat() {
        // Combat needs at least one hero and a soldier total above zero across all types.
        if (selectHeroList.Count == 0) { //未选择英雄
            return false;
        }
        int count = 0;//兵总数
        foreach (int i in SoliderCostDic.Values)
        {
            count += i;
        }
        if (count <= 0)
        {
            return false;
        }
        return true;
    }
}
