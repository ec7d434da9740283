/*
 * Shows the player's bag as a grid of cells and lets the player filter it by tab, arrange it, open
 * an item, and buy more grid slots. Start sets the labels and wires the buttons, and Init then
 * selects the first tab and draws it. Each redraw, from a tab switch, arrange, refresh or upgrade,
 * goes through UpdateWindowByType. That method filters and sorts the grids, pools the cell objects
 * under GoList and fills each cell through SetItemInfo. Grids whose timeMark is above zero are
 * listed first. ClickClose clears every timeMark and saves the player data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_bag : UIBase
{
    public const string UINAME = "UI_bag";
    /// <summary>
    /// Set only by the first instance to run Awake, so a later instance does not replace it.
    /// </summary>
    public static UI_bag Instance;

    public ToggleGroup TogGroup;
    public Toggle[] Toggles;
    public Transform GoList;
    public GameObject GoItem;
    public Button BtnClose;
    public Button BtnAddGrid;
    /// <summary>
    /// Index 0 is shown while the bag still has free grids and index 1 once it is full; both get
    /// the same text.
    /// </summary>
    public Text[] TxtCapacity;
    public Button btnArrange;
    /// <summary>
    /// Remembered so that arrange, refresh and grid upgrades redraw the tab the player is on.
    /// </summary>
    BagType currBagType;
    /// <summary>
    /// OnValueChange casts a toggle's index straight to this enum, so Toggles must be ordered ALL,
    /// Equip, Material, Item, Other.
    /// </summary>
    private enum BagType
    {
        ALL,
        Equip,
        Material,
        Item,
        Other,
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggle toggle = Toggles[i];
            // Every Text child of toggle i gets entry i of bagtapnames, so that array needs at
            // least Toggles.Length entries.
            for (int j = 0; j < toggle.transform.childCount; j++)
            {
                Text text = toggle.transform.GetChild(j).GetComponent<Text>();
                if(text!=null)
                {
                    text.text = TextConstant.bagtapnames[i];
                }
            }
        }
        // Child 0 holds the button label; child 1 holds the price, which SetExtendGridPrice fills
        // in.
        BtnAddGrid.transform.GetChild(0).GetComponent<Text>().text= TextConstant.extendstext;
        btnArrange.transform.GetChild(0).GetComponent<Text>().text= TextConstant.bag_arrangebtn_text;
        InitUI();
    }

    void InitUI()
    {
        SetButton(btnArrange, Click_Arrange);
        SetButton(BtnClose, ClickClose);
        SetButton(BtnAddGrid, ClickAddGrid);
        btnClose_Back.onClick.AddListener(ClickClose);
        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggle toggle = Toggles[i];
            // A per-iteration copy, so each listener keeps its own index instead of the shared
            // loop variable.
            int Idx = i;
            toggle.gameObject.name = i.ToString();
            // Every tab starts off; Init turns the first one on.
            toggle.isOn =false ;
            toggle.onValueChanged.AddListener((bool open) => { OnValueChange(open, Idx); });
        }
    }
    public void Click_Arrange()
    {
        GameMain.player.bag.ArrangeBag();

        UpdateWindowByType(currBagType);
    }
    void SetExtendGridPrice()
    {
        int hadCount = GameMain.player.bag.GetHadItemGridsCount();
        int all = GameMain.player.bag.grids.Count;
        TxtCapacity[0].gameObject.SetActive(hadCount < all);
        TxtCapacity[1].gameObject.SetActive(hadCount >= all);
        // For example, 12 used grids out of 30 gives the label followed by "12/30".
        TxtCapacity[0].text = TextConstant.bag_capacitylabel + string.Format( "{0}/{1}", hadCount, all);
        TxtCapacity[1].text = TextConstant.bag_capacitylabel + string.Format("{0}/{1}", hadCount, all);

        // The expand button is offered only on the ALL tab.
        if (currBagType != BagType.ALL)
        {
            BtnAddGrid.gameObject.SetActive(false);
            return;
        }
        // Entry extendsCount + 1 is the next upgrade. With 4 entries and extendsCount 3 there is
        // no next entry, so the button hides; with extendsCount 2 it shows the price of entry 3.
        if (GameMain.player.bag.extendsCount >= TemplateDataManager.bagConfig.grids.Count-1)
        {
            BtnAddGrid.gameObject.SetActive(false);
        }
        else
        {
            BtnAddGrid.gameObject.SetActive(true);
            BagUpgrade bagUpgrade = TemplateDataManager.bagConfig.grids[GameMain.player.bag.extendsCount + 1];
            BtnAddGrid.transform.GetChild(1).GetComponent<Text>().text = bagUpgrade.pricecount.ToString();
        }
        
    }

    public void Init()
    {
        Toggles[0].isOn = true;
        TogGroup.NotifyToggleOn(Toggles[0]);
        currBagType = BagType.ALL;
        UpdateWindowByType(currBagType);
    }
    void UpdateWindowByType(BagType bagType)
    {
        // Empty grids are dropped here, so this list can be shorter than the bag.
        List<BagGrid> _bagGridList = GetNewGridListBySort(GameDataManager.bag.grids, bagType);

        SetExtendGridPrice();
        // The number of cells follows the full bag size, whatever the filter.
        int gridLenth = GameDataManager.bag.grids.Count;
        // All cells are hidden first, and only the ones used below are shown again, so cells left
        // over from a larger earlier draw stay hidden.
        GameTools.ActiveChildren(GoList, false);
        for (int i = 0; i < gridLenth; i++)
        {
            // Existing cells are reused by position, and one is created only when the pool is too
            // small.
            Transform child = GameTools.GetChildTrans(GoList, i);
            if (child == null)
            {
                child = GameObject.Instantiate(GoItem, GoList).transform;
                child.localScale = Vector3.one;
            }
            child.name = i.ToString();

            if (_bagGridList.Count > i)
            {
                SetItemInfo(child.gameObject, _bagGridList[i]);
            }
            else
            {
                // On the ALL tab, cells past the item list are drawn as empty slots; other tabs
                // stop here and leave the rest hidden.
                if(bagType==BagType.ALL)
                    SetItemInfo(child.gameObject, null);
                else
                {
                    break;
                }
            }
        }
    }
    List<BagGrid> GetNewGridListBySort(List<BagGrid> oldList, BagType bagType)
    {
        List<BagGrid> nomalList = new List<BagGrid>();
        List<BagGrid> unBindList = new List<BagGrid>();
        for (int i = 0; i < oldList.Count; i++)
        {
            BagGrid grid = oldList[i];
            // Empty grids are reset and skipped. A grid with a count but a null item also ends up
            // excluded, because CheckBagType rejects a null item.
            if (grid.count == 0 && grid.item == null)
            {
                grid.item = null;
                grid.count = 0;
                grid.timeMark = 0;
                continue;
            }
            if (CheckBagType(grid.item, bagType))
            {
                // Marked grids form their own group, which is placed before the normal group.
                if (grid.timeMark > 0)
                    unBindList.Add(grid);
                else
                    nomalList.Add(grid);
            }
        }

        unBindList.Sort(SortListByTime);
        nomalList.Sort(SortListByLaw);
        return unBindList.Concat(nomalList).ToList();
    }
    /// <summary>
    /// Sorts ascending by timeMark. It never returns 0, so equal marks are ordered arbitrarily.
    /// </summary>
    int SortListByTime(BagGrid itemA, BagGrid itemB)
    {
        if (itemA.timeMark >= itemB.timeMark)
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Builds a key for each item: templateId, plus quality × 100000000, plus 50000000 for
    /// equipment in EquipPos slot 2 or 3 or 10000000 for other equipment. For example, equipment of
    /// quality 2 with templateId 1005 in slot 2 gets 250001005, and a plain item of quality 2 with
    /// templateId 3001 gets 200003001, so the equipment comes first. The key stays within int only
    /// while quality × 100000000 plus the rest is below about 2.1 billion.
    /// </summary>
    int SortListByLaw(BagGrid itemA, BagGrid itemB)
    {
        int weightQuality = 100000000;
        int weightConsume = 50000000;
        int weightFeed = 10000000; ;

        int itemA_templateId = itemA.item.templateId;
        int itemB_templateId = itemB.item.templateId;

        if (itemA.item.itemType == 1)
        {
            GameEquipTemplate equipTemplate = itemA.item.GetEquipTemplate();
            int equipType = equipTemplate.equipType;
            if (GameConfig.EquipPos[equipType] == 2 || GameConfig.EquipPos[equipType] == 3)
            {
                itemA_templateId += weightConsume;
            }
            else
            {
                itemA_templateId += weightFeed;
            }

            int quality = equipTemplate.quality;
            itemA_templateId += weightQuality * quality;
        }
        else
        {
            GameItemTemplate itemTemplate = itemA.item.GetItemTemplate();
            int quality = itemTemplate.quality;
            itemA_templateId += weightQuality * quality;
        }

        if (itemB.item.itemType == 1)
        {
            GameEquipTemplate equipTemplate = itemB.item.GetEquipTemplate();
            int equipType = equipTemplate.equipType;
            if (GameConfig.EquipPos[equipType] == 2 || GameConfig.EquipPos[equipType] == 3)
            {
                itemB_templateId += weightConsume;
            }
            else
            {
                itemB_templateId += weightFeed;
            }

            int quality = equipTemplate.quality;
            itemB_templateId += weightQuality * quality;
        }
        else
        {
            GameItemTemplate itemTemplate = itemB.item.GetItemTemplate();
            int quality = itemTemplate.quality;
            itemB_templateId += weightQuality * quality;
        }

        // Returning 1 when A's key is not larger puts the larger keys first.
        if (itemA_templateId <= itemB_templateId)
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// itemType 1 is equipment. A non-equipment item goes to Item when its template type is 7, to
    /// Material when it is 13, and to Other for any other value. Items whose itemType is neither 0
    /// nor 1 appear only under ALL.
    /// </summary>
    bool CheckBagType(GameItem item, BagType bagType)
    {
        if (item == null)
            return false;
        if (bagType == BagType.ALL)
            return true;
        if (bagType == BagType.Equip)
        {
            if (item.itemType == 1)
                return true;
        }
        else if (bagType == BagType.Item)
        {
            if (item.itemType == 0 && item.GetItemTemplate().itemType == 7)
            {
                return true;
            }
        }
        else if (bagType == BagType.Material)
        {
            if (item.itemType == 0 && item.GetItemTemplate().itemType == 13)
            {
                return true;
            }
        }
        else if (bagType == BagType.Other)
        {
            if (item.itemType == 0 && item.GetItemTemplate().itemType != 7 && item.GetItemTemplate().itemType != 13)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// A null grid draws an empty slot. Under the cell's child 0, child 1 is the icon, 2 the
    /// quality, 3 the stars, 4 the count and 6 the time marker.
    /// </summary>
    public void SetItemInfo(GameObject item, BagGrid grid)
    {
        int quality = -1;
        int stars = -1;
        item.SetActive(true);

        Button btn = item.transform.GetChild(0).GetComponent<Button>(); 
        // Cells are pooled, so the old listener must be removed before a new one is added.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            if (grid != null)
                ClickItem(grid);
        });

        GameObject go_quality = item.transform.GetChild(0).GetChild(2).gameObject;
        go_quality.SetActive(false);
        GameObject go_star = item.transform.GetChild(0).GetChild(3).gameObject;
        go_star.SetActive(false);

        GameObject go_count = item.transform.GetChild(0).GetChild(4).gameObject;
        go_count.SetActive(false);

        GameObject go_icon = item.transform.GetChild(0).GetChild(1).gameObject;
        go_icon.SetActive(false);

        GameObject go_hasTime= item.transform.GetChild(0).GetChild(6).gameObject;
        go_hasTime.SetActive(false);

        if (grid != null && grid.item != null)
        {
            Sprite sp_icon = null;
            //装备
            if (grid.item.GetEquipTemplate() != null)
            {
                sp_icon = ResourcesManager.LoadIconSprite(grid.item.GetEquipTemplate().icon);

                quality = grid.item.GetEquipTemplate().quality;
                go_star.SetActive(false);
            }
            else if (grid.item.GetItemTemplate() != null)
            {
                sp_icon = ResourcesManager.LoadIconSprite(grid.item.GetItemTemplate().icon);

                quality = grid.item.GetItemTemplate().quality;

                go_star.SetActive(true);
                stars = grid.item.GetItemTemplate().stars;
            }
            go_icon.SetActive(true);
            go_icon.GetComponent<Image>().sprite = sp_icon;
            if(grid.timeMark>0)
            {
                go_hasTime.SetActive(true);
            }

            // -1 means no template gave a quality, and the frame stays hidden.
            if (quality != -1)
            {
                go_quality.SetActive(true);
                SetQuality(go_quality, quality);
            }
            if (stars != -1)
            {
                go_star.SetActive(true);
                SetStars(go_star, stars);
            }
            if (grid.count > 0)
            {
                go_count.SetActive(true);
                // A count of 5 shows as "X5".
                SetText(item.transform, 0, 4, string.Format("X{0}", grid.count));
            }
        }
    }
    public void ClickItem(BagGrid SelectBagGrid)
    {
        // RefreshUI is handed to UIManager with the popup. InitForBag comes after OpenUI because
        // it goes through the popup's static Instance.
        UIManager.Instance.OpenUI("UI_BuyorSell_other", RefreshUI);
        UI_BuyorSell_other.Instance.InitForBag(SelectBagGrid);
    }
    public void RefreshUI()
    {
        UpdateWindowByType(currBagType);
    }

    public void OnValueChange(bool isOpen, int index)
    {
        // Events for a toggle turning off are ignored, so a tab switch redraws only once.
        if (isOpen)
        {
            currBagType = (BagType)index;
            UpdateWindowByType(currBagType);
        }
    }
    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);

        // All timeMarks are cleared on close, so marked items lose their first place in the order
        // and their time icon the next time the bag is drawn.
        EventCenter.Broadcast( EventCenter.EventType.GetNewEquip,false);
        int cout = GameDataManager.bag.grids.Count;
        for (int i = 0; i<cout ; i++)
        {
            GameDataManager.bag.grids[i].timeMark = 0;
        }
        GameDataManager.SavePlayerData();
    }

    public void ClickAddGrid()
    {
        BagUpgrade bagUpgrade = TemplateDataManager.bagConfig.grids[GameMain.player.bag.extendsCount + 1];
        int price = bagUpgrade.pricecount;
        // The grids gained equal the next level's gridcount minus the current size; for example,
        // 40 − 30 gives 10.
        int addGridCount = bagUpgrade.gridcount - GameMain.player.bag.grids.Count;
        UI_build_submenu_speedup.Instance.Open(270, price, string.Format(TextConstant.ExtendBagGrids, addGridCount), AddGridCallback);
    }
    public void AddGridCallback()
    {
        // Upgrade first, then redraw so the new cells and the next price show, then save.
        GameDataManager.bag.UpgradeBag();
        UpdateWindowByType(currBagType);
        GameDataManager.SavePlayerData();
    }
}
