/*
 * Runs a sell dialog for one stack of goods, opened either from a warehouse depot through Init or
 * from a bag grid through InitForBag. Each initializer records where the goods come from, the item
 * or equipment template id, the unit price and the maximum count, and fills in the name, type,
 * description, acquisition path and icon. The plus/minus buttons and the input field keep
 * sellCount and the total price label in step. ClickOK then removes the goods from the recorded
 * source, credits gold and closes the UI. For bag equipment, holding the pointer down shows a
 * detail panel built from the equipment template.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_BuyorSell_other : UIBase
{

    public const string UINAME = "UI_BuyorSell_other";
    /// <summary>
    /// Assigned in Awake only while still null, so the first instance to wake keeps the reference.
    /// </summary>
    public static UI_BuyorSell_other Instance = null;

    public GameObject GoItem;
    public Text TxtItemName;
    public Text TxtItemType;
    public Text TxtItemDescript;
    public Text TxtItemGetPath;

    public ScrollRect scrollRect;
    
    //标题上的“X” 按钮
    public Button BtnClose;

    //确定卖出按钮
    public Button BtnOk;

    public GameObject equipIntroduce;

    //出售数量
    [HideInInspector]
    public int sellCount = 0;
    //最大出售数量

    [HideInInspector]
    public int MaxCount = 0;

    //加一按钮
    public Button BtnAddOne;
    //减一按钮
    public Button BtnSubOne;

    public Button BtnAddMax;

    public Button BtnSubMin;

    public InputField Input;

    public Text TxtTotalPrice;

    private WareHouseDepot wareHouseDepot;

    private int curItemId;//当前出售的的物品，会是一个 WareHouse 内的物品

    private int curEquipId;//出售的背包中的装备
    private int sourceType = 0;    //来源类型  0:来自背包     1:来自仓库   
    private int curItemPrice;//当前物品的单价

    /// <summary>
    /// Set by InitForBag. OnPointerDown shows the equipment panel only while this is true.
    /// </summary>
    private bool isEquip = false;

    /// <summary>
    /// The grid captured by InitForBag. SellBagItem removes goods from this grid and from no other.
    /// </summary>
    private BagGrid currBagGrid;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        SetButton(BtnOk, ClickOK);
        SetButton(BtnClose, ClickClose);
        SetButton(BtnAddOne, ClickAddOne);
        SetButton(BtnAddMax, ClickAddMax);
        SetButton(BtnSubMin, ClickSubMin);
        SetButton(BtnSubOne, ClickSubOne);
        SetButton(btnClose_Back, ClickClose);
        SetText(transform, 1, 0, TextConstant.sellui_title);
        SetText(BtnOk.transform, 0, TextConstant.sellui_title);
        SetText(transform, 8, TextConstant.barrackspricelabel);

        // Typed text is not clamped to MaxCount here. The sell methods reject any count above the
        // available stock instead.
        Input.onValueChanged.AddListener(delegate(String param)
        {
            int value;
            // Text with any non-digit, or text that does not parse, is ignored and leaves the
            // previous sellCount and total. For example, "12" gives sellCount 12, while "1a",
            // "-3", "" or a value too large for int changes nothing.
            if (Regex.IsMatch(Input.text, "[^0-9]") || !int.TryParse(param, out value))
            {
                return;
            }
            sellCount = value;
            TxtTotalPrice.text = (curItemPrice * sellCount).ToString();
        });
    }

    /// <summary>
    /// Warehouse path: the stock count comes from the depot. The icon is drawn without quality
    /// frame or stars, because -1 is passed for both.
    /// </summary>
    public void Init(int itemId, WareHouseDepot depot)
    {
        sourceType = 1;
        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);
        wareHouseDepot = depot;
        curItemId = itemId;

		string itemFrom = item.itemFrom;
		SetScrollViewText(scrollRect,TxtItemGetPath,string.Format(TextConstant.sellui_getpath,itemFrom));

        int count = depot.GetItemCount(itemId);

        Sprite itemIcon = ResourcesManager.LoadIconSprite(item.icon);

        // Starts at 1 when there is any stock, otherwise 0. For example, 5 in stock gives
        // sellCount 1, MaxCount 5 and a total of one unit price.
        sellCount = count > 0 ? 1 : 0;

        MaxCount = count;
        Input.text = sellCount.ToString();

        curItemPrice = item.price_Coin;
        TxtTotalPrice.text = (curItemPrice * sellCount).ToString();
        SetText(TxtItemName, item.name, item.quality);
        SetText(TxtItemType, string.Format(TextConstant.sellui_typelabel, TextConstant.itemTypeDesc[item.itemType]));


        string desc = item.description;
        // For AddHeroExp items the description is a format string: {0} becomes the name wrapped in
        // its quality colour format, and {1} becomes the first use value.
        if (item.useEffect == GameConfig.ItemUseEffect.AddHeroExp)
        {
            string colorName = string.Format(GameConfig.QualityColor[item.quality], item.name);
            desc = string.Format(desc, colorName, item.useValues[0]);
        }

        SetText(TxtItemDescript, desc);
        SetItemIcon(itemIcon, -1, -1, count);
    }

    //背包中的物品
    public void InitForBag(BagGrid grid)
    {
        // Both ids are reset to -1 so that SellBagItem can tell which kind of goods was picked. An
        // empty grid closes the dialog straight away.
        sourceType = 0;

        curItemId = -1;
        curEquipId = -1;

        currBagGrid = grid;

        GameItem gameItem = grid.item;
        if (gameItem == null)
        {
            UIManager.Instance.CloseUI(UINAME);

            return;
        }

        int count = grid.count;

        // Starts at 1 with the grid's own count as the maximum.
        sellCount = 1;

        MaxCount = count;

        Input.text = sellCount.ToString();

        string itemFrom = "";
        Sprite itemIcon = null;
        string itemName = "";
        int itemType = 0;
        string itemDesc = "";

        int itemQuality = 0;
        int itemStar = 0;

        // A plain item sets curItemId and uses price_Coin. Equipment sets curEquipId and uses
        // sellingPrice. If the type is neither, both ids stay -1 and SellBagItem refuses the sale.
        if (gameItem.itemType == GameItem.ItemType.GAMEITEM)
        {
            itemFrom = gameItem.GetItemTemplate().itemFrom;
            itemIcon = ResourcesManager.LoadIconSprite(gameItem.GetItemTemplate().icon);

            itemName = gameItem.GetItemTemplate().name;
            itemType = gameItem.GetItemTemplate().itemType;
            itemDesc = gameItem.GetItemTemplate().description;

            itemQuality = gameItem.GetItemTemplate().quality;
            itemStar = gameItem.GetItemTemplate().stars;

            curItemId = gameItem.GetItemTemplate().id;

            curItemPrice = gameItem.GetItemTemplate().price_Coin;

            isEquip = false;


            if (gameItem.GetItemTemplate().useEffect == GameConfig.ItemUseEffect.AddHeroExp)
            {
                string colorName2 = string.Format(GameConfig.QualityColor[gameItem.GetItemTemplate().quality], gameItem.GetItemTemplate().name);
                itemDesc = string.Format(itemDesc, colorName2, gameItem.GetItemTemplate().useValues[0]);

            }

        }
        else if (gameItem.itemType == GameItem.ItemType.GAMEEQUIP)
        {

            isEquip = true;

            itemFrom = gameItem.GetEquipTemplate().GetFromPath();
            itemIcon = ResourcesManager.LoadIconSprite(gameItem.GetEquipTemplate().icon);
            itemName = gameItem.GetEquipTemplate().GetName();
            // Equipment always uses entry 1 of itemTypeDesc for its type label, and -1 stars so
            // that no stars are drawn.
            itemType = 1;
            itemDesc = TextConstant.ClickEquipIcon;

            itemQuality = gameItem.GetEquipTemplate().quality;
            itemStar = -1;


            curEquipId = gameItem.GetEquipTemplate().id;
            curItemPrice = gameItem.GetEquipTemplate().sellingPrice;

        }

        TxtTotalPrice.text = (curItemPrice * sellCount).ToString();

        SetScrollViewText(scrollRect,TxtItemGetPath,string.Format(TextConstant.sellui_getpath,itemFrom));

        SetText(TxtItemName, itemName, itemQuality);
        SetText(TxtItemType, string.Format(TextConstant.sellui_typelabel,TextConstant.itemTypeDesc[itemType]));
        SetText(TxtItemDescript, itemDesc);

        SetItemIcon(itemIcon, itemQuality, itemStar, count);

    }

    /// <summary>
    /// Returns false with no change when the depot holds fewer than sellCount. Otherwise it deletes
    /// the goods first and then credits gold. The price comes from the template, not from
    /// curItemPrice; for example, price 20 with sellCount 3 credits 60 coins.
    /// </summary>
    private bool SellWarehouseItem()
    {
        if (wareHouseDepot.GetItemCount(curItemId) == 0 || wareHouseDepot.GetItemCount(curItemId) < sellCount)
        {
            return false;
        }

        wareHouseDepot.Delete(curItemId, sellCount);

        int totalPrice = ItemTemplateManager.GetGameItemTemplate(curItemId).price_Coin * sellCount;

        MtaForGame.TrackCoinsGet("WarehouseSell", totalPrice);
        GameMain.player.AddGoldCoin(totalPrice, true, false);
        return true;
    }

    private bool SellBagItem()
    {
      
        // InitForBag left both ids at -1, so nothing sellable was picked.
        if (curItemId == -1 && curEquipId == -1)
        {
            return false;
        }

        // Bag-wide counts are checked by template id for whichever id is set. Every failing check
        // returns before anything is removed or credited.
        if (curItemId != -1)
        {
            if (GameMain.player.bag.GetItemCountByTemplateId(curItemId) == 0 ||
            GameMain.player.bag.GetItemCountByTemplateId(curItemId) < sellCount)
            {
                return false;
            }
        }

        if (curEquipId != -1)
        {
            if (GameMain.player.bag.GetItemCountByTemplateId(curEquipId) == 0 ||
            GameMain.player.bag.GetItemCountByTemplateId(curEquipId) < sellCount)
            {
                return false;
            }
        }

        // The total is taken again from the template: the item price when curItemId is set,
        // otherwise the equipment sellingPrice.
        int totalPrice = 0;
        if (curItemId != -1)
        {
            totalPrice = ItemTemplateManager.GetGameItemTemplate(curItemId).price_Coin * sellCount;
        }
        else if (curEquipId != -1)
        {
            totalPrice = GameEquipTemplateManager.GetGameEquipTemplate(curEquipId).sellingPrice * sellCount;
        }

        // The count check above covers the whole bag by template id, but only the grid captured in
        // InitForBag is reduced, so the sale must also fit within that grid.
        if (currBagGrid.count < sellCount)
        {
            return false;
        }
        GameMain.player.bag.DelGameItemByBagGrid(currBagGrid, sellCount);

        MtaForGame.TrackCoinsGet("BagItemSell", totalPrice);

        GameMain.player.AddGoldCoin(totalPrice, true, false);


        return true;
    }

    /// <summary>
    /// GoItem children are used by position: 1 is the icon, 2 the quality frame, 3 the stars and 4
    /// the count text. For example, a count of 5 shows "X5".
    /// </summary>
    private void SetItemIcon(Sprite icon, int quality, int stars, int count)
    {
        SetImage(GoItem.transform, 1, icon);
        Transform tran = GoItem.transform.GetChild(2);
        SetQuality(tran, quality);
        Transform tran2 = GoItem.transform.GetChild(3);
        SetStars(tran2, stars);

        SetText(GoItem.transform, 4, string.Format("X{0}", count));
    }

    /// <summary>
    /// Dispatches on sourceType. When a sale fails the dialog stays open with no message; only a
    /// successful sale reaches CloseUI.
    /// </summary>
    public void ClickOK()
    {
        if (sourceType == 1)
        {
            if (!SellWarehouseItem())
            {
                return;
            }
        }
        else if (sourceType == 0)
        {
            if (!SellBagItem())
            {
                return;
            }
        }


        Debug.Log("ClickOk>>>>>>>>>>>>>>>>");

        UIManager.Instance.CloseUI(UINAME);

    }

    public void ClickClose()
    {
        Debug.Log("ClickClose--------------------");
        UIManager.Instance.CloseUI(UINAME);
    }

    /// <summary>
    /// Increments only while below MaxCount. The total is recomputed either way.
    /// </summary>
    public void ClickAddOne()
    {
        
        if (sellCount < MaxCount)    
        {
            Input.text = (++sellCount).ToString();
        }
        TxtTotalPrice.text = (curItemPrice * sellCount).ToString();
    }

    /// <summary>
    /// Jumps to MaxCount, which is 0 when Init found no warehouse stock.
    /// </summary>
    public void ClickAddMax()
    {
        sellCount = MaxCount;
        Input.text = (sellCount).ToString();
        TxtTotalPrice.text = (curItemPrice * sellCount).ToString();
    }

    /// <summary>
    /// Decrements down to a floor of 1.
    /// </summary>
    public void ClickSubOne()
    {
        
        if (sellCount > 1)
        {
            Input.text = (--sellCount).ToString();
        }
        TxtTotalPrice.text = (curItemPrice * sellCount).ToString();
    }

    /// <summary>
    /// Resets to 1, the same floor ClickSubOne keeps.
    /// </summary>
    public void ClickSubMin()
    {
        sellCount = 1;
        Input.text = (sellCount).ToString();
        TxtTotalPrice.text = (curItemPrice * sellCount).ToString();
    }


    //=================================PointDown
    public void OnPointerDown(GameObject obj)
    {
        if (!isEquip)
        {
            return;
        }
        if (equipIntroduce)
        {

            GameEquipTemplate gameEquipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(curEquipId);
            if (gameEquipTemplate != null)
            {
                equipIntroduce.SetActive(true);
                UpdateEquipIntroduce(gameEquipTemplate);
            }

        }
    }

    /// <summary>
    /// Fills equipIntroduce by child position: 0 is the property list, 1 the description, 2 the
    /// type, 3 the class and 4 the name with its outline.
    /// </summary>
    private void UpdateEquipIntroduce(GameEquipTemplate equipTemplate)
    {

        Text txtEquipDesc = equipIntroduce.transform.GetChild(1).GetComponent<Text>();
        
        string desc = equipTemplate.GetDesc();
        GameSkillTemplate skillTemplate = GameSkillTemplateManager.GetGameSkillTemplate(equipTemplate.skillId);
        // When the equipment has a skill template, that skill's description replaces the equipment
        // description.
        if (skillTemplate != null)
        {
            desc = skillTemplate.description;
        }


        txtEquipDesc.text = desc;
        equipIntroduce.transform.GetChild(2).GetComponent<Text>().text = string.Format(TextConstant.TypeLabel, TextConstant.equipTypesDesc[equipTemplate.equipType]);
        equipIntroduce.transform.GetChild(3).GetComponent<Text>().text = string.Format(TextConstant.ClazzLabel, TextConstant.ClazzDesc[equipTemplate.clazz]);

        Text equipName = equipIntroduce.transform.GetChild(4).GetComponent<Text>();

        string colorName = string.Format(GameConfig.QualityColor[equipTemplate.quality], equipTemplate.GetName());
        equipName.text = colorName;

        Outline equipNameText = equipIntroduce.transform.GetChild(4).GetComponent<Outline>();
        if (equipNameText)
        {
            Color out_color;
            // The outline colour comes from an HTML colour string indexed by quality.
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[equipTemplate.quality], out out_color);
            equipNameText.effectColor = out_color;
        }

        //属性
        int[] pps = equipTemplate.Properties;

        SetText(equipIntroduce.transform, 0, 0, TextConstant.BaseAttributeLabel);

        // Row i+1 under child 0 shows property i and is visible only when the value is above 0.
        // For example, pps[2] = 15 shows row 3 as "+15". Properties must have at least as many
        // entries as RolePropertyDesc.
        for (int i = 0; i < TextConstant.RolePropertyDesc.Length; i++)
        {
            equipIntroduce.transform.GetChild(0).GetChild(i + 1).gameObject.SetActive(pps[i] > 0);
            SetText(equipIntroduce.transform, 0, i + 1, TextConstant.RolePropertyDesc[i]);
            SetText(equipIntroduce.transform, 0, i + 1, 0, "+" + pps[i]);
        }

    }


    /// <summary>
    /// Hides the panel no matter which kind of goods is shown.
    /// </summary>
    public void OnPointerUp(GameObject obj)
    {
        
        equipIntroduce.SetActive(false);
    }
}
