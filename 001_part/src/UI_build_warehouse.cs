/*
 * Builds the depot screen for a warehouse building. Init destroys the previous item cells, clones
 * the hidden GoItem template once per depot grid and fills each clone through SetItemInfo.
 * SetItemInfo also appends the grid's item template to items, so itemObjs[i] and items[i] describe
 * the same grid. The three tab toggles show or hide cells by reading items[i].itemType. Clicking a
 * cell opens a buy/sell screen with RefreshUI as its callback, and RefreshUI reruns Init to
 * rebuild the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_build_warehouse : UIBase
{

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static UI_build_warehouse Instance;
    public const string UINAME = "UI_build_warehouse";
    public Text TxtLevel;
    public Text[] TxtCapacity;

    public Button BtnClose;
    public Button BtnUpgrade;

    public ToggleGroup ToggGroup;
    public Toggle[] Toggles; 
    public GameObject itemList;
    public GameObject GoItem;

    public GameObject RemindUpgrade;

    private string hintText = "{0}/{1}";

    private int currentSelectIndex = 0;

    private List<GameObject> itemObjs = new List<GameObject>();

    private List<GameItemTemplate> items = new List<GameItemTemplate>();

    public Text TxtHint;

    private ScrollRect scrollRect;

    private Structure structure;

    private List<StructureDepotGrid> myGrids = new List<StructureDepotGrid>();
    public Text txtProsp;
    /// <summary>
    /// Per-grid count at which SetItemInfo colours a count red; Init reads it before any cell is
    /// built.
    /// </summary>
    private int limitCount;
    public Text txtTitle;
    public Text txtExplain;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        GoItem.SetActive(false);
        // Assumes the ScrollRect sits two levels above itemList in the hierarchy.
        this.scrollRect = itemList.transform.parent.parent.GetComponent<ScrollRect>();
    }

    void Start()
    {
        SetButton(BtnClose, ClickClose);
        SetButton(BtnUpgrade, ClickUpgrade);
        RemindUpgrade.SetActive(false);
        Toggles[0].isOn = true;
        ToggGroup.NotifyToggleOn(Toggles[0]);
        GoItem.SetActive(false);
        Toggles[0].onValueChanged.AddListener(ToggleActionAll);
        Toggles[1].onValueChanged.AddListener(ToggleActionYuanliao);
        Toggles[2].onValueChanged.AddListener(ToggleActionChengpin);
        btnClose_Back.onClick.AddListener(ClickClose);

        // Each toggle's Text children get the label at the same index in depot_tablabels, so that
        // array needs at least Toggles.Length entries.
        for (int i = 0; i < Toggles.Length; i++)
        {
            Toggle item = Toggles[i];
            for (int j = 0; j < item.transform.childCount; j++)
            {
                Text currText = item.transform.GetChild(j).GetComponent<Text>();
                if (currText != null)
                {
                    currText.text = TextConstant.depot_tablabels[i];
                }
            }
        }
        txtTitle.text = TextConstant.depot_title;
        txtExplain.text = TextConstant.warehousecarhint;
    }

    /// <summary>
    /// isOn is not read, so the visibility is reset whenever this toggle changes, whether it turns
    /// on or off.
    /// </summary>
    public void ToggleActionAll(bool isOn)
    {
        foreach (var go in this.itemObjs)
        {
            go.SetActive(true);
        }
        this.scrollRect.StopMovement();
        // Stops scroll inertia and moves the list back to the top, keeping its x offset.
        itemList.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemList.GetComponent<RectTransform>().anchoredPosition.x, 0);
    }
    public void ToggleActionYuanliao(bool isOn)
    {
        // Reads items at the same index as itemObjs, relying on Init having filled both lists in
        // the same order.
        for (int i = 0; i < this.itemObjs.Count; i++)
        {
            this.itemObjs[i].SetActive(this.items[i].itemType == 4);
        }
        this.scrollRect.StopMovement();
        itemList.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemList.GetComponent<RectTransform>().anchoredPosition.x, 0);
    }
    public void ToggleActionChengpin(bool isOn)
    {
        for (int i = 0; i < this.itemObjs.Count; i++)
        {
            this.itemObjs[i].SetActive(this.items[i].itemType == 12);
        }
        this.scrollRect.StopMovement();
        itemList.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemList.GetComponent<RectTransform>().anchoredPosition.x, 0);
    }


    void Update()
    {

    }

    public void Init(Structure structure)
    {
        this.limitCount = GameDataManager.GetWareHouseLimitCout();
        this.myGrids.Clear();
        // Destroys the clones from the last build before both lists are cleared, so repeated calls
        // from RefreshUI do not stack cells.
        for (int i = 0; i < this.itemObjs.Count; i++)
        {
            GameObject destroy = this.itemObjs[i];
            GameObject.Destroy(destroy);
        }
        this.items.Clear();
        this.itemObjs.Clear();
        this.structure = structure;
        this.txtProsp.text = "+" + structure.structureData.GetBuildingTemplate().addProsperity;
        CheckUpgradeBtnState();
        TxtLevel.text = structure.structureData.level.ToString();
        Sprite sprite = GoItem.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite;
        WareHouseDepot depot = GameMain.player.wareHouseDepot;
        for (int i = 0; i < depot.Grids.Count; i++)
        {
            StructureDepotGrid grid = depot.Grids[i];
            var item = GameObject.Instantiate(GoItem, itemList.transform);
            item.SetActive(true);
            item.transform.localScale = Vector3.one;
            // SetItemInfo appends this grid's template to items, and the visibility check below
            // reads it at index i, so this call must stay before that check.
            this.SetItemInfo(item, i, grid);
            itemObjs.Add(item);
            // Reapplies the current tab: every cell shows when neither tab 1 nor tab 2 is on;
            // otherwise only cells of itemType 4 or 12 show.
            item.SetActive((!Toggles[1].isOn && !Toggles[2].isOn) || (Toggles[1].isOn && this.items[i].itemType == 4) || (Toggles[2].isOn && this.items[i].itemType == 12));
        }
        TxtHint.text = string.Format(TextConstant.depot_capacitylabel, limitCount);
    }

    public void CheckUpgradeBtnState()
    {
        // At the level cap the button is only greyed. It stays clickable, and ClickUpgrade reports
        // the refusal.
        if (structure.IsLimitLevel())
        {
            UIManager.Instance.SetImageGray(BtnUpgrade.image);
        }
        else
        {
            UIManager.Instance.SetImageNormal(BtnUpgrade.image);
        }
    }

    public void SetItemInfo(GameObject item, int index, StructureDepotGrid grid)
    {
        GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(grid.id);
        this.items.Add(itemTemplate);
        int count = grid.count;
        Sprite itemSprite = ResourcesManager.LoadIconSprite(itemTemplate.icon);
        int quality = itemTemplate.quality;
        int stars = itemTemplate.stars;
        Button btn = item.transform.GetChild(0).GetComponent<Button>();
        // The cell index is stored in the button's name so ClickItem can parse it back.
        btn.gameObject.name = index.ToString();
        btn.onClick.AddListener(() =>
        {
            ClickItem(btn.gameObject);
        });
        SetImage(item.transform, 0, 1, itemSprite);
        GameObject go_quality = item.transform.GetChild(0).GetChild(2).gameObject;
        SetQuality(go_quality, quality);
        go_quality.SetActive(itemTemplate.CanShowQuality);
        GameObject go_stars = item.transform.GetChild(0).GetChild(3).gameObject;
        SetStars(go_stars, stars);
        go_stars.SetActive(itemTemplate.CanShowStars);

        string text = "x" + count.ToString();
        // Counts at or above limitCount are wrapped in RedColorStr. With limitCount 100, a count
        // of 100 shows a red "x100", while 99 stays a plain "x99".
        if (count >= limitCount)
        {
            text = string.Format(GameConfig.RedColorStr, "x" + count);
        }
        SetText(item.transform, 0, 4, text);

        // Child 5 is the selection marker, shown only for the cell whose index equals
        // currentSelectIndex, which starts at 0.
        item.transform.GetChild(0).GetChild(5).gameObject.SetActive(index == currentSelectIndex);
    }

    public void ClickItem(GameObject go)
    {
        int index = int.Parse(go.name);
        int itemId = this.items[index].id;
        // RefreshUI is handed to the buy/sell screen, and Init on that screen's Instance runs
        // right after OpenUI with the item id and the player's depot.
        UIManager.Instance.OpenUI("UI_BuyorSell_other", new Action(RefreshUI));
        UI_BuyorSell_other.Instance.Init(itemId, GameMain.player.wareHouseDepot);
    }

    private void RefreshUI()
    {
        this.Init(this.structure);
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickUpgrade()
    {
        // An upgrade already in progress is reported before the level cap is checked; the upgrade
        // screen opens only when both checks pass.
        if (structure.IsUpgradingAnimState())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
            return;
        }
        if (structure.IsLimitLevel())
        {
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
            return;
        }
        UIManager.Instance.OpenUI("UI_build_hh_update");
        UI_build_hh_update.Instance.Init(structure.structureData);
    }


}
