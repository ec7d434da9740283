/*
 * Lists heroes the player can pick for either a map-copy stage or idle mode, filtered by a class
 * tab, by strength and by rest state, and returns the picks to the window that opened it.
 * OnOpenWindow calls Init to label and bind the tabs and buttons, then sets the strength threshold
 * for the mode. It also loads the existing picks into selectHeroDic, keyed by instanceId, and
 * draws the All tab. Each hero row's toggle adds that hero to selectHeroDic or removes it, up to
 * Max_Hero_Count. ClickOK copies the picks into a new list and sends it to UI_pve_tuitu_hero or
 * UI_pve_guaji_main, depending on SelectType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_pve_tuitu_hero_select : UIBase {
    /// <summary>
    /// OnValueChangeTab casts toggle indices to these values, so their order must match the toggles
    /// array: toggle 0 is All, 1 ZhanShi, 2 QiangShou, 3 GongJian and 4 QiShi.
    /// </summary>
    private enum HeroClazzTgl{
        All,
        ZhanShi,
        QiangShou,
        GongJian,
        QiShi
    }

    public static UI_pve_tuitu_hero_select Instance;
    /// <summary>
    /// Holds the current picks keyed by instanceId; it is kept across tab switches, so a hero
    /// picked under one tab is still picked when another tab redraws the list.
    /// </summary>
    private Dictionary<int, HeroData> selectHeroDic = new Dictionary<int, HeroData>();

    public const string UINAME = "UI_pve_tuitu_hero_select";
    private int Max_Hero_Count;
    public Toggle[] toggles;//类型选择
    public Button BtnCancel;
    public Button BtnOK;
    public Transform ItemList;
    public GameObject HeroItem;
    public Text TxtHeroCount;

    //推图消耗体力
    private int strengtCost;

    //父窗口是否是挂机
    private GameConfig.SelectHeroUIType SelectType;

    //英雄职业筛选
    private HeroClazzTgl currSlectType = HeroClazzTgl.All;

    public Text txtTitle;
    public Text txtHeroCountLabel;

    void Awake () {
        if (Instance == null) {
            Instance = this;
        }
    }

	void Start () {
        SetText(BtnCancel.transform, 0, TextConstant.commonbtn_cancel);
        SetText(BtnOK.transform, 0, TextConstant.commonbtn_ok);
        txtTitle.text = TextConstant.selecthero_title;
        txtHeroCountLabel.text = TextConstant.tuitu_herocountlabel;
	}

    public void Init () {
        Max_Hero_Count = GameConfig.Max_Hero_Count;
        // Each toggle's label comes from selecthero_tabnames at the same index. The listener
        // captures a copy of i, because the for-loop variable is shared by all the lambdas.
        for (int i = 0; i < toggles.Length; i++)
        {
            for (int j = 0; j < toggles[i].transform.childCount; j++)
            {
                Text txt = toggles[i].transform.GetChild(j).GetComponent<Text>();
                if (txt != null)
                {
                    txt.text = TextConstant.selecthero_tabnames[i];
                }
            }
            toggles[i].gameObject.name = i.ToString();
            int index = i;
            toggles[i].onValueChanged.AddListener((bool a) => { OnValueChangeTab(index); });
        }
        // The template row is hidden, and ShowHeroList clones it for each hero.
        HeroItem.SetActive(false);
        BtnOK.onClick.AddListener(ClickOK);
        BtnCancel.onClick.AddListener(ClickCancel);
    }

    /// <summary>
    /// 打开窗口的时候初始化
    /// </summary>
    /// <param name="listData"> 已选择数据</param>
    public void OnOpenWindow (List<HeroData> listData, GameConfig.SelectHeroUIType selectType) {
        Init();
        SelectType = selectType;
        if (selectType == GameConfig.SelectHeroUIType.GuaJi)
        {
            // In idle mode a hero needs more than Hong_Strength_Limit, which the >= tests in the
            // filters express as the limit plus one; a limit of 20 admits heroes with 21 or more.
            strengtCost = GameConfig.Hong_Strength_Limit + 1;
        } 
        else
        {
            MapcopyLevelTemplate tuituMap = UI_pve_tuitu_monster.Instance.template;
            strengtCost = tuituMap.fightStrengthUse;
        }
        for (int i = 0; i < listData.Count; i++)
        {
            HeroData item = listData[i];
            // Each instanceId in listData must be unique, since Dictionary.Add throws on a
            // repeated key.
            selectHeroDic.Add(item.instanceId, item);
        }
        // Every opening starts on the All tab.
        currSlectType = HeroClazzTgl.All;
        UpdateHeroListUI();
        UpdateheroCountText();
    }

    /// <summary>
    /// 更新英雄列表
    /// </summary>
    public void UpdateHeroListUI () {
        List<HeroData> currHeroList = new List<HeroData>();
        // The All tab keeps every hero that passes the strength and rest checks; the other tabs
        // gather one or two clazz values by appending to the same list.
        if (currSlectType == HeroClazzTgl.All)
        {
            foreach (var item in GameMain.player.herosData)
            {
                if (item.strength >= strengtCost && item.IsRestState())
                {
                    currHeroList.Add(item);
                }
            }
        } 
        else if (currSlectType == HeroClazzTgl.ZhanShi)
        {
            currHeroList = GetHeroInfosByClazz(GameConfig.ClazzType.JIANSHI, currHeroList);
            currHeroList = GetHeroInfosByClazz(GameConfig.ClazzType.YONGSHI, currHeroList);
        }
        else if (currSlectType == HeroClazzTgl.GongJian)
        {
            currHeroList = GetHeroInfosByClazz(GameConfig.ClazzType.GONGJIANSHOU ,currHeroList);
        }
        else if (currSlectType == HeroClazzTgl.QiangShou)
        {
            currHeroList = GetHeroInfosByClazz(GameConfig.ClazzType.QIANGSHOU, currHeroList);
            currHeroList = GetHeroInfosByClazz(GameConfig.ClazzType.SHUANGQIANGSHOU, currHeroList);
        }
        else if (currSlectType == HeroClazzTgl.QiShi)
        {
            currHeroList = GetHeroInfosByClazz(GameConfig.ClazzType.QISHI, currHeroList);
        }
        // Strongest heroes first.
        currHeroList.Sort((a, b) => { return a.power > b.power ? -1 : 1; });//排序
        ShowHeroList(currHeroList);
    }

    /// <summary>
    /// 根据类型获取对应英雄
    /// </summary>
    /// <param name="select">英雄职业</param>
    /// <param name="currHeroList">已存在的</param>
    /// <returns>过滤职业以后的英雄列表</returns>
    public List<HeroData> GetHeroInfosByClazz(GameConfig.ClazzType select, List<HeroData> currHeroList)
    {
        // Appends to currHeroList and returns that same list, so chained calls build one combined
        // list.
        foreach (var item in GameMain.player.herosData)
        {
            if (item.clazz == (int)select && item.strength >= strengtCost && item.IsRestState())
            {
                currHeroList.Add(item);
            }
        }
        return currHeroList;
    }

    /// <summary>
    /// 展示英雄信息
    /// </summary>
    /// <param name="heroList"></param>
    public void ShowHeroList (List<HeroData> heroList) {
        // All rows are hidden first and then reused or cloned in order, so rows past the new
        // list's length stay hidden.
        GameTools.ActiveChildren(ItemList, false);
        for (int i = 0; i < heroList.Count; i++)
        {
            Transform item = GameTools.GetChildTrans(ItemList, i);
            if (item == null)
            {
                item = GameObject.Instantiate<GameObject>(HeroItem, ItemList).transform;
                item.localScale = Vector3.one;
            }
            item.gameObject.SetActive(true);
            SetHeroInfo(item.gameObject, heroList[i]);
        }
    }

    /// <summary>
    /// 类型选择切换调用
    /// </summary>
    /// <param name="index"></param>
    public void OnValueChangeTab (int index) {
        // A toggle that carries the tab already current is ignored, so a tab turning off does not
        // rebuild the list; only a change of tab does.
        if ((int)currSlectType != index)
        {
            currSlectType = (HeroClazzTgl)index;
            UpdateHeroListUI();
        }
    }

    /// <summary>
    /// 英雄选择情况筛选
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="heroDate"></param>
    /// <param name="click"></param>
    public void OnValueChangeHeroSelected (bool isOn, HeroData heroDate, Toggle click) {
        int id = heroDate.instanceId;
        HeroData item = null;
        if (selectHeroDic.TryGetValue(id, out item))
        {
            if (!isOn)
            {
                selectHeroDic.Remove(id);
            }
        }
        else
        {
            if (isOn)
            {
                // At the cap the toggle is switched back off, which fires this method again with
                // isOn false; that call finds no entry and only refreshes the count.
                if (selectHeroDic.Count == Max_Hero_Count)
                {
                    click.isOn = false;
                    UIManager.Instance.ShowRemind(TextConstant.MaxHeroCount);
                    return;
                }
                selectHeroDic.Add(id, heroDate);
            }
        }

        UpdateheroCountText();
    }

    /// <summary>
    /// 更新出战英雄数量
    /// </summary>
    public void UpdateheroCountText () {
        Text text = TxtHeroCount.GetComponent<Text>();
        int count = selectHeroDic.Count;
        text.text = count + "/" + Max_Hero_Count.ToString();
    }

    /// <summary>
    /// 展示英雄信息
    /// </summary>
    /// <param name="item">方法</param>
    /// <param name="heroDate">英雄信息</param>
    public void SetHeroInfo (GameObject item, HeroData heroDate) {
        Toggle heroSelect = item.transform.GetChild(1).GetComponent<Toggle>();
        heroSelect.gameObject.name = heroDate.instanceId.ToString();
        // Rows are reused across redraws, so the previous hero's listener is cleared before this
        // hero's listener is bound.
        heroSelect.onValueChanged.RemoveAllListeners();
        heroSelect.onValueChanged.AddListener((bool isOn) => { OnValueChangeHeroSelected(isOn, heroDate, heroSelect); });
        HeroData match = null;
        bool isOnBoo = selectHeroDic.TryGetValue(heroDate.instanceId, out match);
        // The listener is already bound, so this assignment can fire it, but the value matches the
        // dictionary's state, so nothing is added or removed.
        heroSelect.isOn = isOnBoo;
        Transform qualityTrans = item.transform.GetChild(0).GetChild(3);
        SetQuality(qualityTrans, heroDate.quality);
        Transform starsTrans = item.transform.GetChild(0).GetChild(4);
        SetStars(starsTrans, heroDate.stars);
        // QualityColor holds a format string for each quality that wraps the name.
        string name = string.Format(GameConfig.QualityColor[heroDate.quality], heroDate.name);

        // design - set shadow color
        Outline outline = item.transform.GetChild(0).GetChild(9).GetComponent<Outline>();
        if (outline)
        {
            Color temp_c;
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[heroDate.quality], out temp_c);
            outline.effectColor = temp_c;
        }

        SetText(item.transform, 0, 9, name);//名字
        SetText(item.transform, 0, 10, string.Format(TextConstant.XLevel, heroDate.level));//等级
        SetText(item.transform, 0, 8, 0, heroDate.strength.ToString());//体力
        SetText(item.transform, 0, 7, TextConstant.tavern_heroclazz);//职业文本
        SetText(item.transform, 0, 7, 0, TextConstant.ClazzDesc[heroDate.clazz]);//职业名
        int power = heroDate.power;
        SetText(item.transform, 0, 1, 2, power.ToString());
        Sprite iconSprite = ResourcesManager.LoadIconSprite(heroDate.icon);
        item.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = iconSprite;
        ShowHeroEquipQulityIcon(item.transform.GetChild(0).GetChild(11), heroDate);
    }

    /// <summary>
    /// 展示英雄装备信息
    /// </summary>
    /// <param name="equipIconTrans"></param>
    /// <param name="heroInfo"></param>
    private void ShowHeroEquipQulityIcon(Transform equipIconTrans, HeroData heroInfo)
    {
        // Handles five equipment slots by position; each slot's children are hidden first, and a
        // quality is shown only when an item is equipped there.
        for (int i = 0; i < 5 ; i++)
        {
            Transform qualityTrans = equipIconTrans.GetChild(i);
            GameItem equip = heroInfo.GetEquipByPos(i);
            GameTools.ActiveChildren(qualityTrans, false);
            if (equip != null)
            {
                int quality = equip.GetEquipTemplate().quality;
                SetQuality(qualityTrans, quality);
            }
        }
    }



    /// <summary>
    /// 确认按钮事件
    /// </summary>
    public void ClickOK () {
        // The picks are copied into a new list, so the receiver can sort or trim it without
        // touching selectHeroDic. The list follows dictionary order, and UI_pve_tuitu_hero sorts
        // it by power again.
        List<HeroData> addate = new List<HeroData>(); //返回list调用需要新开list避免相互影响
        foreach (var item in selectHeroDic.Values)
        {
            addate.Add(item);
        }

        // Any type other than TuiTu sends the picks to the idle window.
        if (SelectType == GameConfig.SelectHeroUIType.TuiTu)
        {
            UI_pve_tuitu_hero.Instance.AddSelectHeroListDate(addate);
        }
        else
        {
            UI_pve_guaji_main.Instance.AddSelectHeroListDate(addate);
        }
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickCancel () {
        // Closes without sending anything back, so the opener keeps its earlier picks.
        UIManager.Instance.CloseUI(UINAME);
    }
}
