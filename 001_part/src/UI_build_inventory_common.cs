/*
 * Shows a depot's stock as a grid of cloned item cells, with tab filters and a tap-to-name hint.
 * Awake and Start wire the tabs and buttons first. Init then records the depot type, turns on the
 * tabs that type allows and clones one cell per depot grid. For the factory type only, it also
 * files each cell under all, materials or items so that OnTabValueChange can filter them. Cell
 * names hold their index into depot.Grids, which ClickItem reads back. Init adds cells without
 * removing old ones, and Click_OK hides the panel and destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UI_build_inventory_common : UI_PermanentBase
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static UI_build_inventory_common Instance;
    public Text text_title;
    public GameObject grid;
    public GameObject item;
    /// <summary>
    /// Every cell cloned by a factory Init, with materials and items below as subsets of it. These
    /// lists are cleared only by a factory Init, so they may still hold cells that Click_OK has
    /// destroyed.
    /// </summary>
    public List<GameObject> all = new List<GameObject>();
    public List<GameObject> metrails = new List<GameObject>();
    public List<GameObject> items = new List<GameObject>();
    public Button btn_Ok;
    public Button btnClose_Back;
    public GameObject[] tabs;
    private StructureDepot depot;
    public GameObject nameHint;
    public Text capacityHint;
    /// <summary>
    /// Stored as the int of DepotType; OnTabValueChange filters only when it equals FACTORY.
    /// </summary>
    public int currentDepotType;
    public enum DepotType
    {
        PRODUCE = 0,
        FACTORY = 1,
        BUSINESS = 2,
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        //初始化固定文本
        text_title.text = TextConstant.builddepot_title;
        btn_Ok.GetComponentInChildren<Text>().text = TextConstant.commonbtn_ok;
        for (int i = 0; i < tabs.Length; i++)
        {
            // The tab's name becomes its index as text, which OnTabValueChange parses to pick a
            // filter.
            tabs[i].gameObject.name = i.ToString();
            for (int j = 0; j < tabs[i].transform.childCount; j++)
            {
                Text textTemp = tabs[i].transform.GetChild(j).GetComponent<Text>();
                if (textTemp != null)
                {
                    // Each Text child of tab i gets title i, so builddepot_tabsTitle needs at
                    // least as many entries as there are tabs.
                    textTemp.text = TextConstant.builddepot_tabsTitle[i];
                }
            }

            Toggle toggleTemp = tabs[i].GetComponent<Toggle>();
            if (toggleTemp != null)
            {
                // The toggle's new value is discarded, so a tab turning off also runs the filter
                // for its own index.
                toggleTemp.onValueChanged.AddListener((a) => { OnTabValueChange(toggleTemp.gameObject); });
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // The panel starts hidden; Init shows it again.
        OnUIDisable();

        //初始化固定按钮点击事件
        btn_Ok.onClick.AddListener(Click_OK);

        //隐藏格子预制
        item.SetActive(false);

        //初始化点击空白关闭
        btnClose_Back.onClick.AddListener(Click_OK);
    }

    public void Init(DepotType depotType, StructureDepot depot)
    {
        this.currentDepotType = (int)depotType;
        //赋值仓库数据
        this.depot = depot;

        //初始化tab
        ToggleGroup toggleGroup = tabs[0].transform.parent.GetComponent<ToggleGroup>();

        // Init expects at least three tabs, one per DepotType value.
        Toggle toggleTemp0 = tabs[0].GetComponent<Toggle>();
        Toggle toggleTemp1 = tabs[1].GetComponent<Toggle>();
        Toggle toggleTemp2 = tabs[2].GetComponent<Toggle>();
        // Produce shows only tab 2 and business only tab 1. OnTabValueChange returns early for
        // these types, so all their cells stay visible.
        if (depotType == DepotType.PRODUCE)
        {
            tabs[0].SetActive(false);
            tabs[1].SetActive(false);
            tabs[2].SetActive(true);
            toggleTemp2.isOn = true;
            toggleGroup.NotifyToggleOn(toggleTemp2, true);
        }
        else if (depotType == DepotType.FACTORY)
        {
            tabs[0].SetActive(true);
            tabs[1].SetActive(true);
            tabs[2].SetActive(true);
            tabs[0].gameObject.name = 0.ToString();
            tabs[1].gameObject.name = 1.ToString();
            tabs[2].gameObject.name = 2.ToString();
            // The lists are cleared before the tab is switched on, so any tab-0 filter this fires
            // runs on empty lists. The cells created below start active, which matches the all
            // view.
            all.Clear();
            metrails.Clear();
            items.Clear();
            toggleTemp0.isOn = true;
            toggleGroup.NotifyToggleOn(toggleTemp0, true);
        }
        else if (depotType == DepotType.BUSINESS)
        {
            tabs[0].SetActive(false);
            tabs[1].SetActive(true);
            tabs[2].SetActive(false);
            toggleTemp1.isOn = true;
            toggleGroup.NotifyToggleOn(toggleTemp1, true);
        }

        //初始化每个资源数量
        List<StructureDepotGrid> currentItem = depot.Grids;
        // One cell per grid, named by its position i so that ClickItem can find depot.Grids[i].
        for (int i = 0; i < currentItem.Count; i++)
        {
            GameItemTemplate temlate = ItemTemplateManager.GetGameItemTemplate(currentItem[i].id);
            GameObject objTemp = Instantiate(item, grid.transform);
            objTemp.SetActive(true);
            SetItemInfo(objTemp, i, temlate, currentItem[i].count);
            if (depotType == DepotType.FACTORY)
            {
                all.Add(objTemp);
                // Items of any other type stay only in all, so they show only under tab 0.
                if (temlate.itemType == ItemType.Material)
                {
                    metrails.Add(objTemp);
                }
                else if (temlate.itemType == ItemType.Item)
                {
                    items.Add(objTemp);
                }
            }
        }

        //赋值加工厂容量
        capacityHint.text = string.Format(TextConstant.builddepot_capacityhint, depot.limitCapacity);

        //开启
        OnUIEnable();
    }

    public void OnTabValueChange(GameObject tab)
    {
        if (currentDepotType != (int)DepotType.FACTORY)
        {
            return;
        }
        // Index 0 shows every cell, 1 only materials and 2 only items; any other value changes
        // nothing.
        int currentSelect = int.Parse(tab.name);
        if (currentSelect == 0)
        {
            foreach (GameObject item in all)
            {
                // Unity's null check skips listed cells that Click_OK has already destroyed.
                if (item != null)
                {
                    item.SetActive(true);
                }
            }
        }
        else if (currentSelect == 1)
        {
            foreach (GameObject item in all)
            {
                bool shouldShow = metrails.Contains(item);
                if (item != null)
                {
                    item.SetActive(shouldShow);
                }
            }
        }
        else if (currentSelect == 2)
        {
            foreach (GameObject item in all)
            {
                bool shouldShow = items.Contains(item);
                if (item != null)
                {
                    item.SetActive(shouldShow);
                }
            }
        }
    }

    private void SetItemInfo(GameObject item, int index, GameItemTemplate itemTemplate, int _count)
    {
        //赋值物品按钮id
        item.name = index.ToString();

        //设置物品icon
        Sprite sp = ResourcesManager.LoadIconSprite(itemTemplate.icon);
        item.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = sp;

        //设置物品数量
        int messyCurrentCount = _count >= depot.limitCapacity ? depot.limitCapacity : _count;
        string itemCountStr = depot.GetItemCountStr(itemTemplate.id);
        Text countText = item.transform.GetChild(0).GetChild(4).GetComponent<Text>();
        Text countOverText = item.transform.GetChild(0).GetChild(5).GetComponent<Text>();
        // Both labels get the same string from the depot; only which one is active differs.
        countText.text = itemCountStr;
        countOverText.text = itemCountStr;
        GameObject countobj = item.transform.GetChild(0).GetChild(4).gameObject;
        GameObject countOverobj = item.transform.GetChild(0).GetChild(5).gameObject;
        countobj.SetActive(messyCurrentCount < depot.limitCapacity);
        countOverobj.SetActive(messyCurrentCount >= depot.limitCapacity);


        //初始化物品按钮点击事件
        item.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
    {
        ClickItem(item);
    });
    }

    private void ClickItem(GameObject btn)
    {
        // The cell name is its index into depot.Grids, set in SetItemInfo.
        int itemId = int.Parse(btn.name);
        string name = ItemTemplateManager.GetGameItemTemplate(depot.Grids[itemId].id).name;
        ShowItemName(name, btn);
    }
    private void ShowItemName(string name, GameObject btn)
    {
        nameHint.transform.GetChild(0).GetComponent<Text>().text = name;
        // Places the hint 80 units below the tapped cell in world space.
        nameHint.transform.position = btn.transform.position + new Vector3(0, (-80f), 0);
        // The coroutine starts only while the hint is hidden. Taps during the one-second display
        // therefore relabel and move it without restarting the timer.
        if (!nameHint.activeSelf)
        {
            StartCoroutine(ShowHint());
        }
    }
    IEnumerator ShowHint()
    {
        nameHint.SetActive(true);
        yield return new WaitForSeconds(1f);
        nameHint.SetActive(false);
    }

    private void Click_OK()
    {
        //隐藏ui
        this.OnUIDisable();
        //销毁克隆物体
        for (int i = 1; i < grid.transform.childCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
    }
}
