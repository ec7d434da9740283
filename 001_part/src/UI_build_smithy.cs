/*
 * Lists craftable equipment in four tabbed lists and lets the player forge one item at a time.
 * Awake gathers every template with canMerge == 1 into the weapons, clothes, shoes and hats lists,
 * sorts each list and records the longest length. Init then clones that many rows from
 * equipItemObj once and reuses them on later openings. Switching a tab or class toggle refreshes
 * rows through InitEquipItems or FilterEquip, and SetItemInfo fills one row and wires its forge
 * button to ClickMerge. Init(Structure) stores curStructure first, which SetItemInfo and the
 * upgrade handlers then read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class UI_build_smithy : UIBase {
    /// <summary>
    /// Set in Awake only while empty, so the first panel created keeps the reference.
    /// </summary>
    public static UI_build_smithy Instance;
    //界面类
    public const string UINAME = "UI_build_smithy";
    public Text text_level;      //等级
    public Text text_title;  // 标题
    public Button btn_Upgrade;     //升级
    public Button btn_Close;      //关闭
    public Text explain_txt;           //武器类型说明
    public ToggleGroup Togglegroup;     //选项卡
    /// <summary>
    /// Start renames tab i to i, and OnToggleValueChange parses that name back into
    /// CurrentTabIndex.
    /// </summary>
    public Toggle[] toggles;    		//选项卡
    /// <summary>
    /// Parent of the row clones. ScrollToIdxVertical reads its GridLayoutGroup and its child names,
    /// and OnToggleValueChange resets the ScrollRect on its grandparent.
    /// </summary>
    public GameObject scrollView;
    /// <summary>
    /// Row template, hidden in Start and cloned in Init. Under child 0 of each clone, children 3 to
    /// 5 are material slots and child 7 is the forge button; child 1 holds the level hint Text and
    /// child 2 appears only when the level is too low.
    /// </summary>
    public GameObject equipItemObj;
    /// <summary>
    /// SetHintEnabled shows or hides this popup through its CanvasGroup alpha and never through
    /// SetActive.
    /// </summary>
    public GameObject equipIntroduce;
    //临时变量类
    private List<GameObject> itemObjs = new List<GameObject>();
    //道具模板数据，创建后排序
    private List<GameEquipTemplate> weapons = new List<GameEquipTemplate>();       //武器
    private List<GameEquipTemplate> clothes = new List<GameEquipTemplate>();       //衣服
    private List<GameEquipTemplate> shoes = new List<GameEquipTemplate>();      //鞋子
    private List<GameEquipTemplate> hats = new List<GameEquipTemplate>();      //帽子
    /// <summary>
    /// Holds one flag per class, indexed by a template's clazz value; every reset sets all six
    /// flags back to true.
    /// </summary>
    private bool[] clazzTypes = new bool[6] { true, true, true, true, true, true };
    /// <summary>
    /// Maps a template id to the row showing it. InitEquipItems clears it and SetItemInfo refills
    /// it, and ClickMerge uses it to redraw a row after forging.
    /// </summary>
    private Dictionary<int, GameObject> item2Index = new Dictionary<int, GameObject>();
    private BuildingTemplate template;
    private GameObject equipClose;

    /// <summary>
    /// Set only by Init(Structure); SetItemInfo and CheckUpgradeBtnState read it, so it has to be
    /// set before rows are filled.
    /// </summary>
    private Structure curStructure;
    /// <summary>
    /// Every branch on this value treats 0 as weapons, 1 as clothes, 2 as shoes and 3 as hats. Any
    /// other value hides all rows and makes GetEquipTemplate return null.
    /// </summary>
    public int CurrentTabIndex = 0; // 当前类型
    /// <summary>
    /// Start renames each toggle to its index, and OnClazzValueChange parses that name to pick a
    /// clazzTypes slot.
    /// </summary>
    public Toggle[] clazzToggles;       //职业选项卡
    /// <summary>
    /// Shown only on tab 0, which matches EquipFilter filtering only weapons.
    /// </summary>
    public GameObject clazzFilterParent;

    /// <summary>
    /// Set to the largest of the four list sizes, so one pool of rows fits any tab.
    /// </summary>
    public int itemCount = 0;   //生成的个数
    public Button btnUpgrade;
    /// <summary>
    /// ScrollToIdxVertical adds this to the grid cell height as the step between rows.
    /// </summary>
    private float m_cellY;
    /// <summary>
    /// 初始化变量
    /// </summary>
    void Awake() {
        // A second panel leaves Instance pointing at the first one.
        if(null == Instance) {
            Instance = this;
        }
        // Builds the lists before Start and Init run, so Init knows how many rows to create.
        // CheckEquips skips templates already listed, so calling it again adds no duplicates.
        itemCount = CheckEquips();

    }
    /// <summary>
    /// 初始化按钮事件
    /// </summary>
    void Start() {
        btn_Upgrade.onClick.AddListener(Click_Upgrade);
        btn_Close.onClick.AddListener(Click_Close);

        // Hides the template so only its clones appear in the list.
        equipItemObj.SetActive(false);

        // btnClose_Back is not declared here and comes through UIBase; it closes the panel the
        // same way btn_Close does.
        this.btnClose_Back.onClick.AddListener(Click_Close);

        // Every Text child of tab i gets label i from smithy_tablabels, so that array needs one
        // entry per tab.
        for (int i = 0; i < toggles.Length; i++) {
            Toggle mtoggle = toggles[i];
            for (int j = 0; j < mtoggle.transform.childCount; j++) {
                Text tempText = mtoggle.transform.GetChild(j).GetComponent<Text>();
                if (null != tempText) {
                    tempText.text = TextConstant.smithy_tablabels[i];
                }
            }
            mtoggle.name = i.ToString();
            // mtoggle is declared inside the loop, so each handler captures its own toggle and not
            // the last one.
            mtoggle.onValueChanged.AddListener(delegate (bool value) {
                this.OnToggleValueChange(mtoggle.gameObject, value);
            });
        }

        for (int i = 0; i < clazzToggles.Length; i++) {
            Toggle mtoggle = clazzToggles[i];
            mtoggle.name = i.ToString();
            mtoggle.GetComponentInChildren<Text>().text = TextConstant.smithy_togglelabels[i];
            mtoggle.onValueChanged.AddListener(delegate (bool value) {
                this.OnClazzValueChange(mtoggle.gameObject, value);
                // Keeps at least one class selected. When one flag is left on, its toggle is
                // locked, and once two or more are on, every locked toggle is unlocked. Turning
                // off five of six, for example, locks the remaining one at GetOnClazzIndex.
                if (ClazzToggleOnCount() <= 1) {
                    int index = GetOnClazzIndex();
                    clazzToggles[index].interactable = false;
                }
                else {
                    // This loop runs to clazzTypes.Length, so clazzToggles needs at least six
                    // entries.
                    for (int j = 0; j < clazzTypes.Length; j++) {
                        if (!clazzToggles[j].interactable) {
                            clazzToggles[j].interactable = true;
                        }
                    }
                }
            });
        }
        // If tab 0 was off, setting isOn fires OnToggleValueChange, which resets the filter and
        // refills rows; NotifyToggleOn then turns the other tabs in the group off.
        toggles[0].isOn = true;
        Togglegroup.NotifyToggleOn(toggles[0]);

        text_title.text = TextConstant.smithy_title;

    }

    /// <summary>
    /// Returns the lowest index whose flag is on, or -1 if none is on. The lock in Start keeps one
    /// flag on, so the caller there never indexes with -1.
    /// </summary>
    public int GetOnClazzIndex() {
        for (int i = 0; i < clazzTypes.Length; i++) {
            if (clazzTypes[i]) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Counts the flags that are on, giving a result from 0 to 6.
    /// </summary>
    public int ClazzToggleOnCount() {
        int count = 0;
        for (int i = 0; i < clazzTypes.Length; i++) {
            if (clazzTypes[i]) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 打开面板后进行初始化
    /// </summary>
    public void Init(BuildingTemplate template) {
        // Refreshes the upgrade button, resets the class filter, shows the level and the
        // description, then fills the row pool. Rows are instantiated only while itemObjs is
        // empty; later calls reuse, reparent and rewire them. CheckUpgradeBtnState runs first and
        // reads curStructure.
        CheckUpgradeBtnState();
        // Sets six fresh true flags, and SetClazzTogglesOn matches the toggles to them, which may
        // fire OnClazzValueChange for toggles that were off.
        clazzTypes = new bool[6] { true, true, true, true, true, true };
        SetClazzTogglesOn();
        int level = template.Level;
        text_level.text = level.ToString();
        // 初始化武器说明对话框
        SetText(explain_txt, TextConstant.smithy_Description);
        if (itemObjs.Count == 0) {
            for (int i = 0; i < itemCount; i++) {
                GameObject go = GameObject.Instantiate(equipItemObj);
                itemObjs.Add(go);
            }
        }
        // 设置父节点为滚动视图
        for (int i = 0; i < itemCount; i++) {
            GameObject go = itemObjs[i];
            go.SetActive(true);
            // SetParent keeps world transform by default, so localScale is reset to 1 afterwards.
            go.transform.SetParent(scrollView.transform);
            go.transform.localScale = Vector3.one;
            // Matertial
            for (int j = 3; j < 6; j++) {
                // Children 3 to 5 are the material slots. Clicking one opens a source tip for the
                // id that SetItemInfo stores in the slot's name.
                Transform tempItem = go.transform.GetChild(0).GetChild(j);
                Button button = tempItem.GetComponent<Button>();
                // Clearing first stops repeated Init calls from stacking handlers.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate ()
                {
                    // Each handler reads its own slot's name at click time, so it follows later
                    // renames.
                    ClickGameItem(tempItem.gameObject);
                });
            }

        }
        // 初始化内容 key为编号 value为模板id
        InitEquipItems(CurrentTabIndex);

        // During the guide, reports this panel as open and, if a WaitOpenUI listener exists,
        // broadcasts to it.
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide) {
            UI_Guide.Instance.RefreshOpenUIState(this.name);
            if (EventCenter.HasEventType(EventCenter.EventType.WaitOpenUI)) {
                Debugger.Log("&&&&&EventCenter.Broadcast<int[]>(EventCenter.EventType.WaitOpenUI&&&&&&", Debugger.DebuggerColor.Green);
                EventCenter.Broadcast<int[]>(EventCenter.EventType.WaitOpenUI, new int[] { 1 });
            }
        }

    }

    /// <summary>
    /// Stores the structure before delegating, because the template overload and every row fill
    /// read curStructure.
    /// </summary>
    public void Init(Structure structure) {
        this.curStructure = structure;
        this.Init(curStructure.structureData.GetBuildingTemplate());
    }

    /// <summary>
    /// 循环开始检查武器情况
    /// </summary>
    public int CheckEquips() {
        // Sorts templates with canMerge == 1 by equipType: 6 or less into weapons, 7 into clothes,
        // 9 into shoes and 8 into hats, and drops all others. Each list is ordered by mergeTime,
        // then quality, then id, all ascending. Returns the longest length, so lists of 12, 5, 4
        // and 6 give 12.
        foreach (var equip in GameEquipTemplateManager.equiptemplates.Values) {
            if (equip.equipType <= 6 && !weapons.Contains(equip) && equip.canMerge == 1) {
                weapons.Add(equip);
            }
            if (equip.equipType == 7 && !clothes.Contains(equip) && equip.canMerge == 1) {
                clothes.Add(equip);
            }
            if (equip.equipType == 9 && equip.canMerge == 1 && !shoes.Contains(equip)) {
                shoes.Add(equip);
            }
            if (equip.equipType == 8 && equip.canMerge == 1 && !hats.Contains(equip)) {
                hats.Add(equip);
            }
        }
        // The quality and id tie-breaks give a fixed order whenever ids are distinct.
        weapons.Sort((GameEquipTemplate e1, GameEquipTemplate e2) => 
        {
            int ret = e1.mergeTime.CompareTo(e2.mergeTime);
            if(ret == 0) {
                ret = e1.quality.CompareTo(e2.quality);
                if(ret == 0) {
                    return e1.id.CompareTo(e2.id);
                }
                return ret;
            }
            return ret;
        });
        shoes.Sort((GameEquipTemplate e1, GameEquipTemplate e2) =>
        {
            int ret = e1.mergeTime.CompareTo(e2.mergeTime);
            if (ret == 0) {
                ret = e1.quality.CompareTo(e2.quality);
                if (ret == 0) {
                    return e1.id.CompareTo(e2.id);
                }
                return ret;
            }
            return ret;
        });
        clothes.Sort((GameEquipTemplate e1, GameEquipTemplate e2) =>
        {
            int ret = e1.mergeTime.CompareTo(e2.mergeTime);
            if (ret == 0) {
                ret = e1.quality.CompareTo(e2.quality);
                if (ret == 0) {
                    return e1.id.CompareTo(e2.id);
                }
                return ret;
            }
            return ret;
        });
        hats.Sort((GameEquipTemplate e1, GameEquipTemplate e2) =>
        {
            int ret = e1.mergeTime.CompareTo(e2.mergeTime);
            if (ret == 0) {
                ret = e1.quality.CompareTo(e2.quality);
                if (ret == 0) {
                    return e1.id.CompareTo(e2.id);
                }
                return ret;
            }
            return ret;
        });

        // The pool of rows has to fit the largest tab.
        int max = weapons.Count;
        if (clothes.Count > max) {
            max = clothes.Count;
        }
        if (shoes.Count > max) {
            max = shoes.Count;
        }
        if (hats.Count > max) {
            max = hats.Count;
        }
        return max;
    }

    /// <summary>
    /// 初始化装备数据
    /// </summary>
    public void InitEquipItems(int curTabIndex) {
        // Shows the first n pooled rows, where n is the size of the chosen tab's list, and fills
        // row i from template i. With a pool of 12 and shoes holding 4, rows 0 to 3 are filled and
        // rows 4 to 11 are hidden. item2Index is rebuilt by those SetItemInfo calls.
        item2Index.Clear();
        for (int i = 0; i < itemObjs.Count; i++) {
            
            GameObject itemObj = itemObjs[i];
            int curListCount = 0;
            if (curTabIndex == 0) {
                curListCount = weapons.Count;
            } else if (curTabIndex == 1) {
                curListCount = clothes.Count;
            } else if (curTabIndex == 2) {
                curListCount = shoes.Count;
            } else if (curTabIndex == 3) {
                curListCount = hats.Count;
            }
            itemObj.SetActive(i < curListCount);
            if (i < curListCount) {
                if (curTabIndex == 0) {
                    SetItemInfo(itemObj, i, weapons[i]);
                } else if (curTabIndex == 1) {
                    SetItemInfo(itemObj, i, clothes[i]);
                } else if (curTabIndex == 2) {
                    SetItemInfo(itemObj, i, shoes[i]);
                } else if (curTabIndex == 3) {
                    SetItemInfo(itemObj, i, hats[i]);
                }
            }
        }
    }

    /// <summary>
    /// Filters only tab 0; on other tabs the class flags change but no rows do.
    /// </summary>
    public void EquipFilter() {
        if (CurrentTabIndex == 0) {
            FilterEquip(weapons);
        }
    }
    /// <summary>
    /// Row i shows template i, so toggling visibility by position hides exactly the templates whose
    /// class flag is off. Rows are shown or hidden but not refilled.
    /// </summary>
    public void FilterEquip(List<GameEquipTemplate> equips) {
        for (int i = 0; i < equips.Count; i++) {
            GameEquipTemplate template = equips[i];
            
            // clazz indexes a six-entry array, so values outside 0 to 5 would throw.
            bool isEnable = clazzTypes[template.clazz];
            itemObjs[i].SetActive(isEnable);
        }
    }

    /// <summary>
    /// 每帧执行
    /// </summary>
    void Update() {

    }

    /// <summary>
    /// Tweens the grid's local y over 0.5 seconds. The target is the position times (m_cellY plus
    /// cell height), clamped to childCount times that step, minus the cell height and the spacing.
    /// With cell height 100, m_cellY 0, spacing 10 and 8 children, position 3 targets 300 against a
    /// limit of 690. A position of 0 returns without moving.
    /// </summary>
    public void ScrollToIdxVertical(int id) {
        int id2Index = FindItemById(id);
        if(id2Index == 0) {
            return;
        }
        float to = id2Index * (m_cellY + scrollView.GetComponent<GridLayoutGroup>().cellSize.y);
        float tempBottom = (scrollView.transform.childCount * (m_cellY + scrollView.GetComponent<GridLayoutGroup>().cellSize.y) -
            scrollView.GetComponent<GridLayoutGroup>().cellSize.y - scrollView.GetComponent<GridLayoutGroup>().spacing.y);
        if(to > tempBottom) {
            to = tempBottom;
        }
        DOTween.To(() =>
           scrollView.transform.localPosition,
           x => scrollView.transform.localPosition = x,
           new Vector3(0, to, 0), 0.5f);
    }

    /// <summary>
    /// Compares the id with child names, which SetItemInfo sets to template ids, and returns the
    /// child index minus one. It also returns 0 when nothing matches.
    /// </summary>
    private int FindItemById(int id) {
        for(int i = 0; i < scrollView.transform.childCount; i++) {
            if(scrollView.transform.GetChild(i).name.Equals(id.ToString())) {
                return (i - 1);
            }
        }
        return 0;
    }

    /// <summary>
    /// 设置武器装备栏信息
    /// </summary>
    private void SetItemInfo(GameObject item, int index, GameEquipTemplate equip) {
        // A row is unlocked when the template's mergeTime is at most the building level.
        bool enoughLevel = equip.mergeTime <= curStructure.structureData.GetBuildingTemplate().Level;
        // equip.id 装备模板id
        item.name = equip.id.ToString();
        //设置材料个数
        SetText(item.transform, 0, 0, TextConstant.smithy_needexplainlabel);
        // 设置材料不足和足不显示
        item.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        // Both of these children start hidden on every refresh.
        item.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        // 设置装备人物头像  画框
        item.transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(false);
        // Child 0 of the icon frame is hidden here, and only OnPointerDown turns it on again.
        Image icon = item.transform.GetChild(0).GetChild(2).GetChild(2).GetComponent<Image>();
        Sprite spt_icon = ResourcesManager.LoadIconSprite(equip.icon);
        SetImage(item.transform, 0, 2, 2, spt_icon);
        //设置装备名称名称的颜色
        Transform colorframe = item.transform.GetChild(0).GetChild(2).GetChild(3);
        // Colors the frame by quality.
        SetQuality(colorframe, equip.quality);
        if (enoughLevel) {
            // materails holds pairs of template id and needed count. For example {301, 2, 305, 1}
            // fills slots 3 and 4 and hides slot 5; only three pairs fit.
            int[] materials = equip.materails;
            // 设置合成装备所需的材料
            if (materials != null) {
                // Integer division drops any unpaired trailing value.
                int material_count = (materials.Length) / 2;
                for (int j = 3; j < 6; j++) {
                    Transform tempItem = item.transform.GetChild(0).GetChild(j);
                    tempItem.gameObject.SetActive(j - 3 < material_count);
                    if (j - 3 < material_count) {
                        int templateId = materials[(j - 3) * 2];
                        int countNeed = materials[(j - 3) * 2 + 1];
                        tempItem.gameObject.name = templateId.ToString();

                        GameItemTemplate tempItemTemplate = ItemTemplateManager.GetGameItemTemplate(templateId);
                        // The name becomes the looked-up template's id, and ClickGameItem parses
                        // that name on click.
                        tempItem.gameObject.name = tempItemTemplate.id.ToString();
                        // 材料所拥有数量
                        int count = GameDataManager.bag.GetItemCountByTemplateId(templateId);
                        //锻造需要数量 如:4/1
                        SetText(tempItem, 0, string.Format("/{0}", countNeed));
                        //拥有数量提示
                        SetText(tempItem, 1, count.ToString());
                        // Children 1 and 2 both show the owned count. Child 1 appears when the
                        // owned count meets the need and child 2 otherwise, so owning 4 of 1 shows
                        // child 1 beside "/1".
                        SetText(tempItem, 2, count.ToString());
                        bool isLessThan = (count >= countNeed);
                        tempItem.GetChild(1).gameObject.SetActive(isLessThan);
                        tempItem.GetChild(2).gameObject.SetActive(!isLessThan);

                        Sprite spt = ResourcesManager.LoadIconSprite(tempItemTemplate.icon);
                        SetImage(tempItem, 3, spt);
                    }
                }
            }
            else {
                // 都隐藏
                for (int j = 3; j < 6; j++) {
                    // Shows no slots when a template lists no materials.
                    item.transform.GetChild(0).GetChild(j).gameObject.SetActive(false);
                }
            }
        }else {

            // 都隐藏
            for (int j = 3; j < 6; j++) {
                // Shows no slots while the row is locked by level.
                item.transform.GetChild(0).GetChild(j).gameObject.SetActive(false);
            }
        }
        

        // 设置武器名字
        SetText(item.transform, 0, 6, 0, equip.GetName());
        // 设置武器类型
        Text placeText = item.transform.GetChild(0).GetChild(6).GetChild(0).GetComponent<Text>();
        // equipType indexes equipTypesDesc_smithy directly, so that array needs an entry for each
        // type present.
        SetText(item.transform, 0, 6, 1, TextConstant.equipTypesDesc_smithy[equip.equipType]);
        // 设置锻造按钮 合成按钮
        Button btnMerge = item.transform.GetChild(0).GetChild(7).GetComponent<Button>();
        // Named per template id, so each forge button is distinct.
        btnMerge.name = "mergebtn" + equip.id;
        int equipId = equip.id;
        // Keeps only the first row for an id; ClickMerge's redraw finds the entry already present.
        if (!item2Index.ContainsKey(equipId)) {
            item2Index.Add(equipId, item);
        }
        // Rows are reused across tabs, so old handlers are removed first.
        btnMerge.onClick.RemoveAllListeners();
        btnMerge.onClick.AddListener(delegate ()
        {
            // equipId is a local copy, so each row's handler keeps its own id.
            ClickMerge(equipId);
        });

        // Gold price
        SetText(item.transform, 0, 7, 1, equip.makePrice.ToString());

        // 显示合成装备所需要的等级
        GameObject detailGo = item.transform.GetChild(1).gameObject;

        // Child 2 and the level hint appear only while locked, and the forge button appears only
        // when unlocked.
        item.transform.GetChild(2).gameObject.SetActive(!enoughLevel);
        btnMerge.gameObject.SetActive(enoughLevel);

        detailGo.GetComponent<Text>().text = String.Format(TextConstant.ui_smithy_levellimithint, equip.mergeTime);
        detailGo.SetActive(!enoughLevel);
    }

    /// <summary>
    /// Parses the material id from the slot name, colors the name by quality and shows its source
    /// tip 260 units above the slot. A parse or lookup failure is caught and logged, and nothing is
    /// shown.
    /// </summary>
    public void ClickGameItem(GameObject itemObj) {
        try {
            int templateId = Int32.Parse(itemObj.name);
            GameItemTemplate tempItem = ItemTemplateManager.GetGameItemTemplate(templateId);
            string itemName = String.Format(GameConfig.QualityColor[tempItem.quality], tempItem.name);
            UIManager.Instance.ShowCommonRemind(itemName, tempItem.quality, String.Format(TextConstant.GetPathTitleWithColor, ""), tempItem.itemFrom, itemObj.transform.position + new Vector3(0, 260, 0));
        }
        catch(Exception e) {
            Debug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Searches only the current tab's list for the id and returns null if it is absent or the tab
    /// is outside 0 to 3.
    /// </summary>
    public GameEquipTemplate GetEquipTemplate(int templateId) {
        GameEquipTemplate equip = null;

        switch (CurrentTabIndex) {
            case 0:
                for (int i = 0; i < weapons.Count; i++) {
                    if (weapons[i].id == templateId) {
                        equip = weapons[i];
                        break;
                    }
                }
                break;
            case 1:
                for (int i = 0; i < clothes.Count; i++) {
                    if (clothes[i].id == templateId) {
                        equip = clothes[i];
                        break;
                    }
                }
                break;
            case 2:
                for (int i = 0; i < shoes.Count; i++) {
                    if (shoes[i].id == templateId) {
                        equip = shoes[i];
                        break;
                    }
                }
                break;
            case 3:
                for (int i = 0; i < hats.Count; i++) {
                    if (hats[i].id == templateId) {
                        equip = hats[i];
                        break;
                    }
                }
                break;
        }
        return equip;
    }

    /// <summary>
    /// itemIndex is looked up as a template id in the current tab, matching the row name that
    /// SetItemInfo assigns.
    /// </summary>
    private void ShowEquipIntroduce(int itemIndex) {
        GameEquipTemplate equipTemplate = GetEquipTemplate(itemIndex);
        // set description content
        Text desc = equipIntroduce.transform.GetChild(2).GetComponent<Text>();
        GameSkillTemplate templateSkill = GameSkillTemplateManager.GetGameSkillTemplate(equipTemplate.skillId);
        string skillDesc = equipTemplate.GetDesc();
        // When the linked skill is found, its description replaces the template's own.
        if(templateSkill != null) {
            skillDesc = templateSkill.description;
        }
        desc.text = skillDesc;
        // set place text
        Text placeText = equipIntroduce.transform.GetChild(3).GetComponent<Text>();
        placeText.text = string.Format(TextConstant.TypeLabel, TextConstant.equipTypesDesc_smithy[equipTemplate.equipType]);

        Text classText = equipIntroduce.transform.GetChild(4).GetComponent<Text>();
        classText.text = String.Format(TextConstant.ClazzLabel, TextConstant.ClazzDesc[equipTemplate.clazz]);
        // Hides the class line for types 7, 8 and 9, the types listed as clothes, hats and shoes.
        bool isShowClazz = !(equipTemplate.equipType == 7 || equipTemplate.equipType == 8 || equipTemplate.equipType == 9);
        classText.gameObject.SetActive(isShowClazz);
        // set name content
        Text name = equipIntroduce.transform.GetChild(5).GetComponent<Text>();
        string equipNameText = string.Format(GameConfig.QualityColor[equipTemplate.quality], equipTemplate.GetName());
        name.text = equipNameText;
        var nameOutline = equipIntroduce.transform.GetChild(5).GetComponent<Outline>();
        if (nameOutline) {
            Color c;
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[equipTemplate.quality], out c);
            nameOutline.effectColor = c;
        }

        // set attribute
        int[] properties = equipTemplate.Properties;
        SetText(equipIntroduce.transform, 1, 0, TextConstant.BaseAttributeLabel);
        for (int i = 0; i < TextConstant.RolePropertyDesc.Length; i++) {
            equipIntroduce.transform.GetChild(1).GetChild(i + 1).gameObject.SetActive(properties[i] > 0);
            SetText(equipIntroduce.transform, 1, (i + 1), TextConstant.RolePropertyDesc[i]);
            SetText(equipIntroduce.transform, 1, (i + 1), 0, "+" + properties[i]);
        }
    }

    /// <summary>
    /// Refuses with a reminder while the upgrade animation plays or at the level cap. Otherwise it
    /// opens the upgrade panel and calls Init on that panel's Instance right after OpenUI.
    /// </summary>
    public void Click_Upgrade() {
        if (curStructure.IsUpgradingAnimState()) {
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
            return;
        }
        if (curStructure.IsLimitLevel()) {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
            return;
        }
        UIManager.Instance.OpenUI("UI_build_hh_update");
        UI_build_hh_update.Instance.Init(curStructure.structureData);
    }

    public void Click_Close() {
        UIManager.Instance.CloseUI(UINAME);
    }

    /// <summary>
    /// Checks in order that every material pair is owned in full, that gold covers makePrice, and
    /// that the bag has room for one item. The first failed check shows a reminder and spends
    /// nothing. After all checks pass, it removes materials and gold, adds the equipment, updates
    /// quest counters and redraws the row.
    /// </summary>
    public void ClickMerge(int templateId) {
        GameEquipTemplate equip = GetEquipTemplate(templateId);
        // 材料不足
        if (equip.materails != null && equip.materails.Length > 0) {
            int enoughCount = 0;
            for (int i = 0; i < equip.materails.Length; i += 2) {
                int id = equip.materails[i];
                int count = equip.materails[i + 1];
                if (hasEnoughItems(id, count)) {
                    enoughCount++;
                }
            }
            // All pairs must pass, so with three pairs an enoughCount of 2 fails.
            if (enoughCount < (equip.materails.Length / 2)) {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughMaterial);
                return;
            }
        }
        if (equip.makePrice > GameMain.player.goldCoin) {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
            return;
        }
        List<OnhookGrid> add = new List<OnhookGrid>();
        add.Add(new OnhookGrid() {
            itemId = equip.id,
            count = 1
        });

        // A false result from CheckBagIsFull is treated here as a full bag.
        if (!GameMain.player.bag.CheckBagIsFull(add)) {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }

        if (equip.materails != null && equip.materails.Length > 0) {
            for (int i = 0; i < equip.materails.Length; i += 2) {
                int id = equip.materails[i];
                int count = equip.materails[i + 1];
                GameDataManager.bag.DelGameItemByTemplateId(id, count, true);
            }
        }
        GameMain.player.DelGoldCoin(equip.makePrice);
        GameDataManager.bag.AddGameEquip(equip.id, 1, true);
        MonoSingletion<QuestionManager>.Instance.AddEquip(equip.id, 1);
        // Counts only types 7, 8 and 9 toward AddMakeEquip.
        if(equip.equipType == 7 || equip.equipType == 8 || equip.equipType == 9) {
            MonoSingletion<QuestionManager>.Instance.AddMakeEquip(1);
        }

        // Records the gold spent, labeled with the equipment name.
        MtaForGame.TrackCoinsPrice("MergeEquip_" + equip.GetName(), equip.makePrice);

        // 重置目前 item的数据
        GameObject item = item2Index[templateId];
        // Redraws the row so the material counts reflect the updated bag.
        if (item != null) {
            SetItemInfo(item, templateId, equip);
        }
    }

    /// <summary>
    /// Returns true when the bag holds at least count of template id, so a count of 0 or less
    /// always passes.
    /// </summary>
    public bool hasEnoughItems(int id, int count) {
        if (GameDataManager.bag.GetItemCountByTemplateId(id) >= count)
            return true;
        return false;
    }

    /// <summary>
    /// 是否显示说明
    /// </summary>
    /// <param name="enable"></param>
    private void SetHintEnabled(bool enable) {
        // use group when the hide is to fast
        CanvasGroup cg = equipIntroduce.GetComponent<CanvasGroup>();

        // Toggles only alpha. interactable and blocksRaycasts stay false, so the popup never
        // blocks raycasts to the rows beneath it.
        cg.alpha = enable ? 1 : 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    /// <summary>
    /// Parses the row name as a template id and fills and shows the popup. It then turns child 0 of
    /// the icon frame on for the pool entry whose position equals that value and off for every
    /// other entry.
    /// </summary>
    public void OnPointerDown(GameObject go) {
        if (equipIntroduce) {
            int itemIndex = Int32.Parse(go.name);
            ShowEquipIntroduce(itemIndex);
            SetHintEnabled(true);

            for (int i = 0; i < itemObjs.Count; i++) {
                if(itemObjs[i] != null) {
                    itemObjs[i].transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(i == itemIndex);
                }
            }
        }
    }

    /// <summary>
    /// Hides the popup but leaves the row markers as they are.
    /// </summary>
    public void OnPointerUp(GameObject go) {
        SetHintEnabled(false);
    }

    /// <summary>
    /// Acts only when a tab turns on, since the toggle turning off needs no work. It resets the
    /// class flags, parses the tab index from the name, shows the class filter only on tab 0,
    /// scrolls to the top and refills the rows.
    /// </summary>
    public void OnToggleValueChange(GameObject toggleObj, bool isOn) {
        if (isOn) {
            clazzTypes = new bool[6] { true, true, true, true, true, true };
            
            // Any toggle that changes fires OnClazzValueChange, which runs EquipFilter with the
            // previous CurrentTabIndex before it is updated below.
            SetClazzTogglesOn();
            CurrentTabIndex = Int32.Parse(toggleObj.name);
            if(clazzFilterParent != null) {
                clazzFilterParent.SetActive(CurrentTabIndex == 0);
            }
            
            scrollView.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
            InitEquipItems(CurrentTabIndex);
        }

    }

    /// <summary>
    /// Toggles already on raise no change event.
    /// </summary>
    public void SetClazzTogglesOn() {
        for (int i = 0; i < clazzToggles.Length; i++) {

            clazzToggles[i].isOn = true;
        }
    }

    /// <summary>
    /// Stores the toggle's flag by its parsed index and reapplies the weapon filter.
    /// </summary>
    public void OnClazzValueChange(GameObject toggleObj, bool isOn) {
        int clazzType = Int32.Parse(toggleObj.name);
        clazzTypes[clazzType] = isOn;
        EquipFilter();
    }

    /// <summary>
    /// Grays the upgrade image at the level cap and restores it otherwise. It reads curStructure,
    /// which Init(Structure) sets before calling here.
    /// </summary>
    public void CheckUpgradeBtnState() {
        if (curStructure.IsLimitLevel()) {
            UIManager.Instance.SetImageGray(btnUpgrade.image);
        }
        else {
            UIManager.Instance.SetImageNormal(btnUpgrade.image);
        }
    }

}
