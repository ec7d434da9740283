/*
 * Builds a tabbed, scrollable list of the player's buildings, and a tap on an entry centres the
 * map on that building and selects it. Start labels the toggles, names each toggle by its index
 * and wires it to OnValueChange. Init then fills a pool of list entries and opens the first tab.
 * OnValueChange filters GameDataManager.buildings for the chosen tab, sorts them, grows or hides
 * pooled entries and fills each one through InitNavItem, which numbers buildings of the same
 * smallType through buildShowIds. The pool, the filtered list and the counter dictionary persist
 * between tab switches and are cleared or reused on each switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BuildingNav : MonoBehaviour
{
    public const string UINAME = "UI_BuildingNav";

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static UI_BuildingNav Instance;

    public GameObject navItem;
    public GameObject List;

    public RectTransform ListRectTrans;

    /// <summary>
    /// Pool of entries cloned from navItem, reused across tabs; the shown code only ever adds to
    /// it.
    /// </summary>
    public List<GameObject> allItems = new List<GameObject>();

    private const string SHOW = "buildingNavShow";
    private const string HIDE = "buildingNav";

    public Button BtnCloseBack;
    public ToggleGroup toggleGroup;
    public Toggle[] toggles;

    public Text txtTitle;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // Falls back to the RectTransform of List; OnValueChange later reads the ScrollRect two
        // levels above it.
        if (ListRectTrans == null)
            ListRectTrans = List.GetComponent<RectTransform>();

        // navItem serves as the template for Instantiate, so the template itself is hidden.
        navItem.SetActive(false);

        for (int i = 0; i < toggles.Length; i++)
        {
            var t = toggles[i];
            var texts = t.gameObject.GetComponentsInChildren<Text>();
            if (texts != null)
            {
                for (int j = 0; j < texts.Length; j++)
                {
                    // Every Text under toggle i gets label i, so nav_tablabels needs at least as
                    // many entries as there are toggles.
                    texts[j].text = TextConstant.nav_tablabels[i];
                }
            }
            t.isOn = false;
            // The index is stored in the object name because OnValueChange recovers the tab with
            // int.Parse(go.name).
            t.gameObject.name = i.ToString();
            // t is declared inside the loop, so each lambda captures its own toggle; the event's
            // bool argument is ignored and isOn is read again.
            t.onValueChanged.AddListener((a) => OnValueChange(t.isOn, t.gameObject));
        }

        BtnCloseBack.onClick.AddListener(Click_Close);

        txtTitle.text = TextConstant.nav_title;

        Init();
    }

    public void OnValueChange(bool isOn, GameObject go)
    {
        // The tab index 0 to 3 selects from types below; a name that is not a number makes
        // int.Parse throw.
        var index = int.Parse(go.name);

        var types = new GameConfig.BUILDINGTYPE[]
        {
            GameConfig.BUILDINGTYPE.Produce,
            GameConfig.BUILDINGTYPE.Factory,
            GameConfig.BUILDINGTYPE.Business,
            GameConfig.BUILDINGTYPE.BaseBuilding
        };

        // Only the toggle being switched on rebuilds the list; the off event from the previous tab
        // does nothing.
        if (isOn)
        {
            // Cleared so the per-smallType numbers in InitNavItem start again at 1 for this tab.
            buildShowIds.Clear();
            var buildingType = (int)types[index];
            //此处需要自己过滤一遍
            needShowBuildings.Clear();
            for (int i = 0; i < GameDataManager.buildings.Count; i++)
            {
                var structure = GameDataManager.buildings[i];
                var tp = structure.GetBuildingTemplate().buildingType;
                // Buildings of smallType 13 are never listed in any tab.
                if (structure.GetBuildingTemplate().smallType == 13)
                    continue;
                // The last tab (index 3) also takes buildingType 4 in addition to its own type.
                if (tp == buildingType)
                {
                    needShowBuildings.Add(structure);
                }
                else if (index == 3 && tp == 4)
                {
                    needShowBuildings.Add(structure);
                }
            }

            // The last tab gets one extra slot for the town hall, which is inserted at the front
            // after sorting; for example, 6 matching buildings there need 7 entries.
            var needShowCount = needShowBuildings.Count + (index == 3 ? 1 : 0);

            //实例化 排序 显示
            var allItemCount = allItems.Count;
            // Growing clones only the shortfall; when the pool is already big enough, entries
            // beyond needShowCount are hidden instead.
            if (needShowCount > allItemCount)
            {
                for (int i = 0; i < needShowCount - allItemCount; i++)
                {
                    var item = Instantiate(navItem, List.transform);
                    item.transform.localScale = Vector3.one;
                    item.name = i.ToString();
                    item.SetActive(true);
                    allItems.Add(item);
                }
            }
            else
            {
                for (int i = 0; i < allItems.Count; i++)
                {
                    allItems[i].SetActive(i < needShowCount);
                }
            }

            if (index < 3)
            {
                // On the first three tabs, entries are ordered by smallType ascending and then by
                // higher Level first, for example smallType 2 Lv5, smallType 2 Lv3, smallType 4
                // Lv1.
                needShowBuildings.Sort((a, b) =>
                   {
                       var ritem = a.GetBuildingTemplate().smallType.CompareTo(b.GetBuildingTemplate().smallType);
                       if (ritem != 0)
                           return ritem;
                       return b.GetBuildingTemplate().Level.CompareTo(a.GetBuildingTemplate().Level);
                   });
            }
            else
            {
                // On the last tab, a larger nextLevelId comes first and ties go to the lower
                // Level; a nextLevelId of -1 sorts after any non-negative id.
                needShowBuildings.Sort((a, b) =>
                {
                    var nextLevelId = b.GetBuildingTemplate().nextLevelId.CompareTo(a.GetBuildingTemplate().nextLevelId);
                    if (nextLevelId != 0)
                        return nextLevelId;
                    return a.GetBuildingTemplate().Level.CompareTo(b.GetBuildingTemplate().Level);
                });

                // The town hall comes from GetTownHall rather than from the filtered list and is
                // put at position 0 when present.
                var townhall = GameDataManager.GetTownHall()?.structureData;
                if (townhall != null)
                {
                    needShowBuildings.Insert(0, townhall);
                }
            }


            // Entries are filled in sorted order, so the (n) numbering follows the sort.
            for (int i = 0; i < needShowBuildings.Count; i++)
            {
                var item = allItems[i];
                item.SetActive(true);
                InitNavItem(item, needShowBuildings[i]);
            }

            // Scrolls the list back to the top through the ScrollRect two levels above
            // ListRectTrans.
            ListRectTrans.transform.parent.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

        }
    }

    public void Click_Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void Show()
    {

    }



    /// <summary>
    /// Filtered and sorted buildings for the current tab, rebuilt on each tab switch.
    /// </summary>
    private List<StructureData> needShowBuildings = new List<StructureData>();
    /// <summary>
    /// Maps each smallType to the number of its entries shown so far; this number becomes the (n)
    /// suffix in entry names.
    /// </summary>
    Dictionary<int, int> buildShowIds = new Dictionary<int, int>();

    void Update()
    {

    }

    /// <summary>
    /// 打开建筑导航
    /// </summary>
    public void Init()
    {
        needShowBuildings.Clear();

        // Target pool size: the pool is topped up to 50 entries, and OnValueChange adds more only
        // when a tab needs them.
        var count = 50;
        var alCount = allItems.Count;

        if (count > alCount)
        {
            for (int i = 0; i < count - alCount; i++)
            {
                var go = Instantiate(navItem, List.transform);
                go.transform.localScale = Vector3.one;
                go.name = i.ToString();
                go.SetActive(true);
                allItems.Add(go);
            }
        }
        else
        {
            for (int i = 0; i < allItems.Count; i++)
            {
                allItems[i].SetActive(false);
            }
        }

        toggles[0].isOn = true;
        toggleGroup.NotifyToggleOn(toggles[0]);
        // A fresh object named "0" is passed only so that int.Parse yields tab index 0.
        OnValueChange(true, new GameObject(0.ToString()));
    }


    public void InitNavItem(GameObject navItem, StructureData structure)
    {
        var smallType = structure.GetBuildingTemplate().smallType;
        // The first building of a smallType shows (1), the next (2), and so on.
        if (buildShowIds.ContainsKey(smallType))
        {
            buildShowIds[smallType]++;
        }
        else
        {
            buildShowIds.Add(smallType, 1);
        }

        bool isProduce = structure.GetBuildingTemplate().buildingType == 1;
        bool isBusiness = structure.GetBuildingTemplate().buildingType == 3;
        bool isSoldier = structure.GetBuildingTemplate().buildingType == 2; //训练营
        bool isSpecial = structure.GetBuildingTemplate().buildingType == 5; //city

        var name = structure.GetBuildingTemplate().GetName();
        var nexLv = structure.GetBuildingTemplate().Level.ToString();
        var t1 = navItem.transform.GetChild(5).GetComponent<Text>();
        var ss = $"{name}({buildShowIds[smallType]}) ";
        // Builds the name with its counter and level through nav_buildname; a Level 1 building
        // whose nextLevelId is -1 shows only the name and counter.
        var s = string.Format(TextConstant.nav_buildname, ss, nexLv);
        if (structure.GetBuildingTemplate().Level == 1 && structure.GetBuildingTemplate().nextLevelId == -1)
        {
            s = $"{name}({buildShowIds[smallType]}) ";
        }

        t1.text = s;

        var isResearching = structure.GetStructure().IsProduceRun();

        // isSoldier and isSpecial cannot both be true, so the production badges (children 0 and 1)
        // apply to buildingTypes 1, 2 and 3.
        var isresource = isProduce || isBusiness || (isSoldier && !isSpecial);
        //是否生产中
        navItem.transform.GetChild(0).gameObject.SetActive(isresource && isResearching);
        navItem.transform.GetChild(1).gameObject.SetActive(isresource && !isResearching);

        //状态
        var isHaveHero = structure.EnterHeroInsId != -1;
        // && binds tighter than ||, so the hero badges (children 2 to 4) apply to buildingType 3
        // and buildingType 2.
        var isb = isBusiness || isSoldier && !isSpecial && !isProduce;
        //进驻
        navItem.transform.GetChild(4).gameObject.SetActive(isb && !isHaveHero);

        bool isWounded = false;
        // A hero counts as wounded when its strength is above 0; a missing hero record leaves the
        // flag false.
        if (structure.EnterHeroInsId != -1)
        {
            var heroData = ActorsManager.GetHeroData(structure.EnterHeroInsId);
            if (heroData != null)
            {
                if (heroData.strength > 0)
                {
                    isWounded = true;//重伤
                }
            }
        }

        //工作 重伤
        navItem.transform.GetChild(2).gameObject.SetActive(isb && isHaveHero && isWounded);
        //空闲 无伤
        navItem.transform.GetChild(3).gameObject.SetActive(isb && isHaveHero && !isWounded);

        var insId = structure.instanceId;
        // Entries are reused across tabs, so old listeners are removed before the click is bound
        // to this building's instanceId.
        navItem.GetComponent<Button>().onClick.RemoveAllListeners();
        navItem.GetComponent<Button>().onClick.AddListener(() => ClickStructure(insId));
    }


    public void ClickStructure(int insId)
    {
        // IsDragMap stays true while the map moves; SetMapmoveFalse is handed to
        // MoveMap2ScreenCenter as the callback that clears it.
        UIManager.Instance.DelayClick();
        var structure = GameDataManager.GetStructureByInsId(insId).structureData;
        MapBuildingManager.Instance.IsDragMap = true;
        GameMain.Instance.MoveMap2ScreenCenter(structure.MapPosition(), SetMapmoveFalse);
        // The previous selection is unfocused before the new one takes focus, so the old highlight
        // is dropped.
        if (MapControl.Instance.CurrentSelBuild != null)
        {
            MapControl.Instance.CurrentSelBuild.SetFocus(false);
        }
        MapControl.Instance.CurrentSelBuild = structure.GetStructure();
        MapControl.Instance.CurrentSelBuild.SetFocus(true);
        UIManager.Instance.CloseUI(UINAME);

    }

    public void SetMapmoveFalse()
    {
        MapBuildingManager.Instance.IsDragMap = false;
    }

}
