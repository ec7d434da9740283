/*
 * Sets up an onhook run for one map level from a window: Init stores the level template, clears
 * the selection and fills the hero slots, the total strength and the reward list. The toggle index
 * in onhookTimeIndex is shared state: it picks the reward ranges, the strength cost and the run
 * length. Heroes come from the selection window or from the automatic pick, and
 * AddSelectHeroListDate caps and shows them. Starting checks total strength against the cost,
 * starts the run with hero instance ids, closes the window, then marks the heroes and deducts
 * their strength before saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_pve_guaji_main : UIBase
{

    /// <summary>
    /// Set in Awake only while still null, so the first created window keeps the static reference.
    /// </summary>
    public static UI_pve_guaji_main Instance;
    public const string UINAME = "UI_pve_guaji_main1";

    public Text TxtTitle;
    public Button BtnVeiwDrop;
    public Button BtnAutoGetHero;
    public Text TxtMyAttackPower;
    /// <summary>
    /// The position of each toggle is the duration index into MapCopyManager.onhookTimes and
    /// GameConfig.onhookStrengthRatio. UpdateStrengt names each toggle after that index for
    /// OnValueChanged to parse.
    /// </summary>
    public Toggle[] ExpentStrength;
    public Button BtnStart;
    public Button BtnClose;

    private int Max_Hero_Count;
    public Transform heroGrid;
    public Transform heroItems;
    public List<HeroData> selectHeroList;//选定的英雄
    public Text heroItemsCount_text;
    public MapcopyLevelTemplate mapcopyLevelTemplate;
    /// <summary>
    /// Stays 0 until a toggle turns on. Index 0 is treated as half of onhookTimes[0] hours, both in
    /// the label and in the run length.
    /// </summary>
    private int onhookTimeIndex;
    /// <summary>
    /// Reward slots in order. Slots beyond the level's reward count are hidden.
    /// </summary>
    public GameObject[] onhookRewardDrops;


    public Text txtDropsTitle;
    public Text txtHerolistlabel;
    public Text txtAllHeroStrength;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        BtnVeiwDrop.onClick.AddListener(ClickViewDropItems);
        BtnClose.onClick.AddListener(ClickClose);
        BtnStart.onClick.AddListener(ClickStartFight);
        BtnAutoGetHero.onClick.AddListener(ClickAutoGethero);

        SetText(BtnVeiwDrop.transform, 0, TextConstant.onhookmain_viewdropbtn);
        SetText(BtnAutoGetHero.transform, 0, TextConstant.onhookmain_autobtn);
        SetText(BtnStart.transform, 0, TextConstant.onhookmain_startbtn);

        txtHerolistlabel.text = TextConstant.onhookmain_herolistlabel;
        txtAllHeroStrength.text = TextConstant.onhookmain_allherostrengthlabel;
        txtDropsTitle.text = TextConstant.onhook_droplabel;
    }


    public void Init(MapcopyLevelTemplate template)
    {

        // A null template returns before anything is set, so the previous level's state stays.
        if (template == null)
        {
            return;
        }
        // Must be set before UpdateUIView, because SetOwnHeroInfo loops over this count and it is
        // 0 until Init runs.
        Max_Hero_Count = GameConfig.Max_Hero_Count;

        mapcopyLevelTemplate = template;
        selectHeroList = new List<HeroData>();
        SetText(TxtTitle, template.name);
        UpdateUIView();
        UpdateStrengt();
        SetRewardPanel();
    }

    private void SetRewardPanel()
    {
        List<OnhookRewardTemplate> templates = mapcopyLevelTemplate.HangupProduceItems;
        for (int i = 0; i < onhookRewardDrops.Length; ++i)
        {
            var item = onhookRewardDrops[i];
            item.SetActive(i < templates.Count);
            if (i < templates.Count)
            {
                SetRewardInfo(item, templates[i]);
            }
        }
    }

    private void SetRewardInfo(GameObject item, OnhookRewardTemplate _template)
    {
        var itemTemplate = ItemTemplateManager.GetGameItemTemplate(_template.id);
        var icon = ResourcesManager.LoadIconSprite(itemTemplate.icon);
        // Relies on the slot's children: child 1 holds the icon image, child 2 holds the name and
        // amount texts, and child 3 is the quality marker.
        item.transform.GetChild(1).GetComponent<Image>().sprite = icon;

        // dropRange holds one min/max pair per duration index, so index 1 reads elements 2 and 3.
        // dropRate has one entry per index.
        int min = _template.dropRange[onhookTimeIndex * 2];
        int max = _template.dropRange[onhookTimeIndex * 2 + 1];
        int rate = _template.dropRate[onhookTimeIndex];
        string range = min + "-" + max;
        // A rate below 100 replaces the range with a chance label. For example, rate 30 shows the
        // label followed by "30%".
        if (rate < 100)
        {
            range = TextConstant.onhookrewardlable_prop + rate + "%";
        }
        item.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = itemTemplate.name;
        item.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = range;
        var qualityUI = item.transform.GetChild(3);
        qualityUI.gameObject.SetActive(true);
        SetQuality(qualityUI, itemTemplate.quality);

    }

    public void UpdateStrengt()
    {
        for (int i = 0; i < ExpentStrength.Length; i++)
        {
            var tog = ExpentStrength[i];
            tog.gameObject.name = i.ToString();
            // tog is declared inside the loop, so each lambda captures its own toggle rather than
            // the last one.
            tog.onValueChanged.AddListener((bool value) => { OnValueChanged(tog.gameObject, value); });
            // The cost truncates strength2time times the ratio before multiplying by hours. For
            // example, with 2 hours, strength2time 10 and ratio 1.55, it is 2 × (int)15.5 = 30.
            SetExpentStrengthInfo(tog.gameObject,
                MapCopyManager.onhookTimes[i] * (i == 0 ? 0.5f : 1),
                MapCopyManager.onhookTimes[i] * (int)(mapcopyLevelTemplate.strength2time * GameConfig.onhookStrengthRatio[i]));
        }

    }

    public void SetOwnHeroInfo()
    {
        if (heroItems == null)
        {
            Debug.LogError("设置我方英雄单位 展示界面heroItems = null");
            return;
        }

        // Reuses existing slot children and clones heroItems only for missing ones. Slots past the
        // selection count get null and show as empty.
        for (int i = 0; i < Max_Hero_Count; ++i)
        {
            Transform child = GameTools.GetChildTrans(heroGrid, i);
            if (child == null)
            {
                child = Instantiate(heroItems.gameObject, heroGrid).transform;
            }
            child.gameObject.name = "hero" + i;
            child.gameObject.SetActive(true);

            HeroData data = null;
            if (i < selectHeroList.Count)
            {
                data = selectHeroList[i];
            }
            SetHeroinfo(child, data);

        }

        heroItemsCount_text.text = selectHeroList.Count.ToString() + "/" + Max_Hero_Count.ToString();
    }

    public void SetExpentStrengthInfo(GameObject item, float time, int strengthValue)
    {
        SetText(item.transform, 1, string.Format(TextConstant.onhookmain_hourlabel, time));
        SetText(item.transform, 0, 2, 0, string.Format("x{0}", strengthValue));
        SetText(item.transform, 0, 1, TextConstant.onhookmain_needexpendlabel); 	
    }

    public void SetHeroinfo(Transform heroItem, HeroData heroInfo)
    {
        Button btn = heroItem.GetComponent<Button>();
        // Slots are reused on every refresh. Clearing first keeps a single ClickAddHero handler
        // per slot.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(ClickAddHero);

        // An empty slot hides the icon, quality, stars and strength, but its button still opens
        // hero selection.
        bool empty = heroInfo == null;
        Transform icon = heroItem.GetChild(0).GetChild(1);
        Transform starsPanel = heroItem.GetChild(2);
        Transform qualityUI = heroItem.GetChild(1);
        Transform strengthInfo = heroItem.GetChild(3);

        icon.gameObject.SetActive(!empty);
        qualityUI.gameObject.SetActive(!empty);
        starsPanel.gameObject.SetActive(!empty);
        strengthInfo.gameObject.SetActive(!empty);

        if (!empty)
        {
            SetStars(starsPanel, heroInfo.stars);
            SetQuality(qualityUI, heroInfo.quality);
            SetText(heroItem, 3, 0, heroInfo.strength.ToString()); //战力

            var spr = ResourcesManager.LoadIconSprite(heroInfo.icon);
            icon.GetComponent<Image>().sprite = spr;
        }
    }

    #region 点击事件
    //选择英雄列表
    public void ClickAddHero()
    {
        UIManager.Instance.OpenUI("UI_pve_tuitu_hero_select");
        // Passes the live selection list, not a copy, along with the GuaJi mode.
        UI_pve_tuitu_hero_select.Instance.OnOpenWindow(selectHeroList, GameConfig.SelectHeroUIType.GuaJi);
    }

    public void OnValueChanged(GameObject toggle, bool value)
    {
        // Depends on the toggle names set in UpdateStrengt. Only a toggle turning on changes the
        // index, so switching one off keeps the last index.
        int index = int.Parse(toggle.name);
        if (value)
        {
            onhookTimeIndex = index;
            SetRewardPanel();
            Debug.Log(">>>>>>>>>>>>>>>>: " + onhookTimeIndex);
        }
    }

    public void ClickViewDropItems()
    {
        UIManager.Instance.OpenUI("UI_pve_guaji_Produce");
        List<int> indexs = new List<int>();
        for (int i = 0; i < mapcopyLevelTemplate.HangupProduceItems.Count; ++i)
        {
            indexs.Add(mapcopyLevelTemplate.HangupProduceItems[i].id);
        }
        // Hands over the reward item ids in the template's order.
        UI_pve_guaji_Produce.Instance.Init(0, indexs);
    }

    public void ClickAutoGethero()
    {
        // Computed in float without the int truncation used by CheckStrengthEnough. Because of
        // that, the target here can be slightly above the displayed cost.
        float need_strenth = MapCopyManager.onhookTimes[onhookTimeIndex] * mapcopyLevelTemplate.strength2time * GameConfig.onhookStrengthRatio[onhookTimeIndex];
        float cur_strenth = 0;

        List<HeroData> all_herodata = GameMain.player.herosData;
        List<HeroData> resultData = new List<HeroData>();
        if (all_herodata != null && all_herodata.Count > 0)
        {
            // 比较战力
            all_herodata.Sort((a, b) =>
            {
                return b.strength.CompareTo(a.strength);
            });


            foreach (HeroData data in all_herodata)
            {
                // Greedy pick: the check runs before adding, so the total can overshoot. For
                // example, with a need of 100 and strengths 80, 50 and 40, it takes 80 (80 < 100),
                // then 50 (130), then stops.
                if (data.strength > GameConfig.Hong_Strength_Limit
                    && data.IsRestState()
                    && resultData.Count < Max_Hero_Count
                    && cur_strenth < need_strenth)
                {
                    resultData.Add(data);
                    cur_strenth += data.strength;
                }
            }
        }
        // An empty result still replaces the current selection.
        AddSelectHeroListDate(resultData);
    }


    public void AddSelectHeroListDate(List<HeroData> addate)
    {

        int addCount = addate.Count;
        // Trims the passed list itself. That same list object then becomes selectHeroList.
        if (addCount > Max_Hero_Count)
        {
            addate.RemoveRange(Max_Hero_Count, addCount - Max_Hero_Count);
        }
        selectHeroList = addate;
        UpdateUIView();
    }

    public void UpdateMySelfStrength()
    {
        int ALLCurrStrength = GetAllCurrStrength();
        TxtMyAttackPower.text = ALLCurrStrength.ToString();
    }

    /// <summary>
    /// 获取总的战力值
    /// </summary>
    /// <returns></returns>
    public int GetAllCurrStrength()
    {
        var result = 0;
        for (int i = 0; i < selectHeroList.Count; ++i)
        {
            var hero = selectHeroList[i];
            result += hero.strength;
        }

        return result;
    }

    public void UpdateUIView()
    {
        SetOwnHeroInfo();
        UpdateMySelfStrength();
    }

    public void ClickStartFight()
    {
        if (!CheckStrengthEnough())
        {
            UIManager.Instance.ShowRemind(TextConstant.HeroStrengthAllNoEnough);
            return;
        }


        // Converts hours to seconds, halving for index 0. For example, onhookTimes[0] = 1 gives
        // 1800 seconds.
        var Second = MapCopyManager.onhookTimes[onhookTimeIndex] * 3600;
        if (onhookTimeIndex == 0)
        {
            //半个小时的挂机
            Second = Second / 2;
        }


        List<int> indexList = new List<int>();
        for (int i = 0; i < selectHeroList.Count; ++i)
        {
            indexList.Add(selectHeroList[i].instanceId);
        }

        // 开始挂机
        MapCopyManager.Instance.StartOnhook(mapcopyLevelTemplate.id, indexList, Second, onhookTimeIndex);

        MtaForGame.TrackOnhook(mapcopyLevelTemplate.id, MapCopyManager.onhookTimes[onhookTimeIndex]);

        UI_map.Instance.Init(mapcopyLevelTemplate.id);
        // The window is closed before the hero updates below, which still read this component's
        // fields.
        UIManager.Instance.CloseUI(UINAME);

        SetHeroStateOnhook();
        // Runs after the state change. It ends with SavePlayerData.
        DeductHeroStrength();

        // 统计挂机消耗的战力
        var useStrength = MapCopyManager.onhookTimes[onhookTimeIndex] * (int)(mapcopyLevelTemplate.strength2time * GameConfig.onhookStrengthRatio[onhookTimeIndex]);
        MonoSingletion<QuestionManager>.Instance.AddOnhookUseStrength(useStrength);

        //问答：挂机第一次
        MonoSingletion<QuestionManager>.Instance.AddStartOnhook(mapcopyLevelTemplate.id,1);
    }

    public bool CheckStrengthEnough()
    {
        int currStrength = GetAllCurrStrength();
        int needStrength = MapCopyManager.onhookTimes[onhookTimeIndex] * (int)(mapcopyLevelTemplate.strength2time * GameConfig.onhookStrengthRatio[onhookTimeIndex]);

        return currStrength >= needStrength;
    }

    public void DeductHeroStrength()
    {
        // Held as a float so that hero.strength / currStrength is a fractional share rather than
        // integer division.
        float currStrength = GetAllCurrStrength();
        var needStrength = MapCopyManager.onhookTimes[onhookTimeIndex] * (int)(mapcopyLevelTemplate.strength2time * GameConfig.onhookStrengthRatio[onhookTimeIndex]);
        for (int i = 0; i < selectHeroList.Count; ++i)
        {
            var hero = selectHeroList[i];
            // Each hero pays its share of the cost, rounded down. For example, with strengths 60
            // and 40 and a need of 50, the costs are 30 and 20. Rounding down can make the total
            // deducted fall below the need.
            var costValue = (int)Mathf.Floor((hero.strength / currStrength) * needStrength);
            hero.strength -= costValue;
            // Clamps at zero so strength never goes negative.
            if (hero.strength < 0)
            {
                hero.strength = 0;
            }
        }
        GameDataManager.SavePlayerData();
    }

    private void SetHeroStateOnhook()
    {
        for (int i = 0; i < selectHeroList.Count; ++i)
        {
            selectHeroList[i].SetHeroState(GameConfig.HeroWorkState.Onhook);
        }
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }
    #endregion
}
