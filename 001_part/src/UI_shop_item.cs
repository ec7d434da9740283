/*
 * A three-tab shop window. The timed tab draws a random list of item and equipment ids, stores it
 * in LocalDataManager.TimelimitedShop with its creation time at index 0, and redraws it once that
 * time plus GameConfig.UpdateLimitShopTime has passed or when the player pays to reroll. The two
 * fixed tabs are built from the GameConfig.shopitem1 and shopitem2 arrays. Picking a tab sets
 * currType and builds a TestGoodsData list, which RefreshShopItems lays out three to a pooled row.
 * Buy buttons branch on currType: timed goods go through one confirmation straight to payment,
 * while fixed goods open a detail panel of material triples before a second confirmation pays and
 * grants them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_shop_item : UIBase {
    public const string UINAME = "UI_shop_item";
    public ToggleGroup toggleGroup;
    public Toggle[] arr_Toggle;
    public Text shopTitle_Text;
    public Button close_Button;
    public GameObject itemPanelTemplate;
    public GridLayoutGroup content_Grid;
    public GameObject item_buy_Obj;
    public Button item_buyBg_Button;
    public Text item_Title_Text;
    public Image supply_Icon_Img;
    public Text supply_Description_Text;
    public GameObject contentObj;
    public GameObject materials_PanelObj;
    public Button item_Buy_Rmb_Button;
    public Button item_Buy_Diamond_Button;
    public GameObject equipIntroduce;
    /// <summary>
    /// Tab picked last. Update, OnPointerDown, SetOneShopItem and the buy-button closures all
    /// branch on it, so ToggleSelectHandler sets it before any rows are built.
    /// </summary>
    private shopType currType;
    /// <summary>
    /// Server time at which the timed list expires, equal to the stored list's index 0 plus
    /// UpdateLimitShopTime. It stays zero until first computed, and Update treats zero as not yet
    /// known.
    /// </summary>
    private int currlimitUpdateTime;
    public GameObject limitTimeShopTimeButton;
    public GameObject limitTimeShopTimeText;
    /// <summary>
    /// Seconds gathered since Update last checked the timed list, so the check runs about once a
    /// second rather than every frame.
    /// </summary>
    private float UpdateTime;
    /// <summary>
    /// Pool of row panels cloned from itemPanelTemplate; rows are hidden and reused across tabs,
    /// not destroyed.
    /// </summary>
    private List<GameObject> shopItemList = new List<GameObject>();
    private List<GameObject> materialsList = new List<GameObject>();
    /// <summary>
    /// Timed-tab good waiting for the confirmation dialog; EnterBuyItem reads it when the player
    /// confirms.
    /// </summary>
    private TestGoodsData currSelectData;
    private TestGoodsData m_selectGoodsData;
    /// <summary>
    /// Relative weights for qualities 1 to 6, used by Inder. They sum to 9.55, so quality 1 comes
    /// up about 5/9.55 ≈ 52% of the time and quality 6 about 0.5%. The array's length sets how many
    /// quality indexes Inder can return.
    /// </summary>
    public float[] ProbabilityValue = { 5, 3, 0.8f, 0.5f, 0.2f, 0.05f };


    /// <summary>
    /// Sets the tab labels and button handlers and hides the templates and popups, then calls Init.
    /// Each toggle's first child has Text children that all receive label i, so
    /// specialshopui_tablabels needs an entry for every toggle.
    /// </summary>
    void Start()
    {
        SetText(shopTitle_Text, TextConstant.specialshopui_title);

        SetButton(close_Button, Click_Close);
        if (arr_Toggle != null && arr_Toggle.Length > 0)
        {
            for (int i = 0; i < arr_Toggle.Length; i++)
            {
                Toggle toggleTemp = arr_Toggle[i];
                if (toggleTemp != null)
                {
                    for (int j = 0; j < toggleTemp.transform.GetChild(0).childCount; j++)
                    {
                        Text txt = toggleTemp.transform.GetChild(0).GetChild(j).GetComponent<Text>();
                        if (null != txt)
                        {
                            txt.text = TextConstant.specialshopui_tablabels[i];
                        }
                    }
                    // Switched off before the listener is added, so this assignment triggers
                    // nothing; Init later turns toggle 0 on, and that fires the first
                    // ToggleSelectHandler call.
                    toggleTemp.isOn = false;
                    // A per-iteration copy for the lambda, because a C# for-loop variable is
                    // shared and every listener would otherwise see the final value of i.
                    int index = i;
                    toggleTemp.onValueChanged.AddListener((flag) =>
                    {
                        // Only the toggle being switched on reacts; the one switched off in the
                        // same group is ignored.
                        if (flag == true)
                        {
                            ToggleSelectHandler(index);
                        }
                    });
                }
            }
        }


        SetText(limitTimeShopTimeButton.transform, 2, TextConstant.specialshopui_refreshbtntext);
        SetText(limitTimeShopTimeText.transform, 0, TextConstant.specialshopui_refreshtimelabel);

        SetButton(item_buyBg_Button, Click_itemBuBg);
        SetButton(item_Buy_Diamond_Button, Click_Buy_Rmb);
   
        // The refresh button opens the paid reroll dialog, and its first child shows the cost.
        SetButton(limitTimeShopTimeButton.GetComponent<Button>(), EnterUpdateShop);
        SetText(limitTimeShopTimeButton.transform.GetChild(0), GameConfig.CostLimitShopTime);

        // The template only serves as the source for Instantiate, so it stays hidden; the clones
        // are activated one by one.
        itemPanelTemplate.SetActive(false);
        item_buy_Obj.SetActive(false);
        equipIntroduce.SetActive(false);
        materials_PanelObj.SetActive(false);
        SetButton(btnClose_Back, Click_Close);
        Init();

    }

    /// <summary>
    /// Empties both pool lists so later rows and materials are instantiated anew, then switches the
    /// first toggle on, which through the listener from Start builds tab 0.
    /// </summary>
    public void Init()
    {
        shopItemList.Clear();
        materialsList.Clear();
        if (arr_Toggle != null && arr_Toggle.Length > 0)
        {
            arr_Toggle[0].isOn = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Ticks only while the timed tab is shown. Roughly once a second it either reloads an
        // expired list or updates the countdown label.
        if (currType == shopType.Toggle_battle)
        {

            UpdateTime += Time.deltaTime;


            if (this.UpdateTime > 1)
            {
                this.UpdateTime = 0;
                // Example: list[0] = 1000 and an interval of 3600 give an expiry of 4600, so at
                // time 4601 GetCurrLimitTimeItemList finds the list stale, redraws it and moves
                // currlimitUpdateTime forward.
                if (currlimitUpdateTime < NetworkManager.GetCurrentTime() && currlimitUpdateTime != 0)
                {
                    List<int> curLimitTimeList = GetCurrLimitTimeItemList();

                    UpdeteLimitTimeWindow(curLimitTimeList);
                }
                else
                {


                    // Not expired yet, so this shows the seconds left as formatted by GetTime2.
                    string text1 = GetTime2(currlimitUpdateTime - NetworkManager.GetCurrentTime());

                    if (limitTimeShopTimeText != null)
                    {
                        limitTimeShopTimeText.GetComponent<Text>().text = text1;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Timed-tab buy click. It builds a quality-coloured confirmation text and remembers the good.
    /// A diamond good the player can't afford stops here; gold is checked only once the dialog is
    /// confirmed.
    /// </summary>
    void ClickBuyLimityItem(TestGoodsData curData)
    {
        string qualityName = string.Format(GameConfig.QualityColor[curData.quality], curData.Name);
        string text = string.Format(TextConstant.CheckBuyItem, qualityName);

        currSelectData = curData;
        int price = currSelectData.Price;

        if (currSelectData.PriceMoneyType == MoneyType.Diamond && GameMain.player.HadEnoughDiamond(price) == false) {
            return;
        }

        UI_build_hh_submenu_warm.Instance.Init(EnterBuyItem, null, TextConstant.commonbtn_ok, text);
    }

    /// <summary>
    /// Confirmation callback for a timed good. It checks bag room for one unit, charges gold or
    /// diamonds, adds the item to the bag, then marks the id as -1 in the stored list so that slot
    /// shows empty until the next redraw.
    /// </summary>
    void EnterBuyItem()
    {
        if (currSelectData == null)
        {
            return;
        }

        OnhookGrid temp = new OnhookGrid()
        {
            itemId = currSelectData.itemId,
            count = 1
        };

        List<OnhookGrid> reward = new List<OnhookGrid>(){
            temp
        };

        // The bag check runs before payment, so a full bag takes no money.
        if (!this.EnterCheckBag(reward))
        {
            return;
        }

        int price = currSelectData.Price;
        if (currSelectData.PriceMoneyType == MoneyType.Gold)
        {
            if (price > GameMain.player.goldCoin)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
                return;
            }
            GameMain.player.DelGoldCoin(price);
            MtaForGame.TrackCoinsPrice("BuyItem", price);
        }
        else
        {
            if (price > GameMain.player.diamond)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
                return;
            }
            GameMain.player.DelDiamond(price);
            MtaForGame.TrackDiamondPrice("BuyItem", price);
        }
        GameMain.player.AddBag(currSelectData.itemId, 1, true, true);


        // The list is reloaded first; if it has expired in the meantime this returns a fresh draw,
        // and the -1 marking is applied to that list.
        List<int> curLimitTimeList = GetCurrLimitTimeItemList();
        for (int i = 0; i < curLimitTimeList.Count; i++)
        {
            if (curLimitTimeList[i] == currSelectData.itemId)
            {
                curLimitTimeList[i] = -1;
            }
        }
        // Written back so the sold-out slot is kept across reopening the window.
        LocalDataManager.TimelimitedShop = curLimitTimeList;
        UpdeteLimitTimeWindow(curLimitTimeList);
    }

    /// <summary>
    /// Returns the timed list in the form [creationTime, id1, …, idN], drawing a new one when the
    /// stored list is empty or older than UpdateLimitShopTime. It also sets currlimitUpdateTime and
    /// the countdown label, so callers get a consistent timer.
    /// </summary>
    List<int> GetCurrLimitTimeItemList()
    {

        List<int> curLimitTimeList = LocalDataManager.TimelimitedShop;


        if (curLimitTimeList.Count != 0)
        {

            if ((curLimitTimeList[0] + GameConfig.UpdateLimitShopTime < NetworkManager.GetCurrentTime()))
            {

                curLimitTimeList = GetNewRandomItemIds();
            }
        }
        else
        {
            curLimitTimeList = GetNewRandomItemIds();
        }

        currlimitUpdateTime = curLimitTimeList[0] + GameConfig.UpdateLimitShopTime;

        string text1 = GetTime2(currlimitUpdateTime - NetworkManager.GetCurrentTime());
        limitTimeShopTimeText.GetComponent<Text>().text = text1;

        return curLimitTimeList;
    }

    /// <summary>
    /// Turns stored ids into display goods, skipping index 0 because it holds the creation time.
    /// The item templates are tried first, then the equipment templates (itemType 1 or 2). An id
    /// found in neither is dropped, which moves the later goods one slot left.
    /// </summary>
    void UpdeteLimitTimeWindow(List<int> limitItemIds)
    {
        List<TestGoodsData> shopListData = new List<TestGoodsData>();
        TestGoodsData temp;
        for (int i = 1; i < limitItemIds.Count; i++)
        {
            int itemId = limitItemIds[i];
            // A -1 (bought) entry becomes a data object holding only that id, so the slot keeps
            // its position and SetOneShopItem hides it.
            if (itemId == -1)
            {
                temp = new TestGoodsData();
                temp.itemId = itemId;
                shopListData.Add(temp);
            }
            else
            {
                GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);
                if (item != null)
                {
                    temp = new TestGoodsData();
                    temp.Name = item.name;
                    temp.IconSprite = item.icon;
                    temp.PriceMoneyType = ((MoneyType)item.buyType);
                    temp.Price = item.shopPrice;
                    temp.itemType = 1;
                    temp.itemId = itemId;
                    temp.quality = item.quality;
                    shopListData.Add(temp);
                }
                else
                {
                    GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(itemId);
                    if (equip != null)
                    {
                        temp = new TestGoodsData();
                        temp.Name = equip.GetName();
                        temp.IconSprite = equip.icon;
                        temp.PriceMoneyType = ((MoneyType)equip.coinType);
                        temp.Price = equip.shopPrice;
                        temp.itemType = 2;
                        temp.itemId = itemId;
                        temp.quality = equip.quality;
                        shopListData.Add(temp);
                    }
                }
            }
        }
        RefreshShopItems(shopListData);
    }

    /// <summary>
    /// Weighted roulette over ProbabilityValue. Example with a total of 9.55 and a draw of 7.2: 7.2
    /// is not below 5, so it becomes 2.2; 2.2 is below 3, so index 1 (quality 2) is returned.
    /// </summary>
    int Inder()
    {
        float totalProbability = 0;
        for (int i = 0; i < ProbabilityValue.Length; i++)
        {
            totalProbability += ProbabilityValue[i];
        }
        float Random = UnityEngine.Random.Range(0, totalProbability);
        for (int i = 0; i < ProbabilityValue.Length; i++)
        {
            if (Random < ProbabilityValue[i])
            {
                return i;
            }
            Random -= ProbabilityValue[i];
        }
        // Reached only when the draw uses up every weight, which can happen because Unity's float
        // Random.Range may return its maximum.
        return ProbabilityValue.Length - 1;
    }

    /// <summary>
    /// Merges the item and equipment id pools per quality 1 to 6, then picks a quality with Inder
    /// and an id from that pool until GameConfig.LimitShopitemCount distinct ids are collected. It
    /// puts the current time at index 0 and saves the list.
    /// </summary>
    List<int> GetNewRandomItemIds()
    {


        Dictionary<int, List<int>> curItemLimitDic = ItemTemplateManager.GetLimitTimeitemIds();
        Dictionary<int, List<int>> curItemLimitDic2 = GameEquipTemplateManager.GetLimitTimeitemIds();

        // Keys 1 to 6 are read from both dictionaries, so both must contain every quality key.
        for (int i = 0; i < 6; i++)
        {
            int qualityIndex = i + 1;
            curItemLimitDic[qualityIndex] = curItemLimitDic[qualityIndex].Concat(curItemLimitDic2[qualityIndex]).ToList();
        }

        List<int> result = new List<int>();
        // Duplicate picks are thrown away and drawn again, so the merged pools together need at
        // least LimitShopitemCount distinct ids or this loop keeps drawing.
        while (result.Count < GameConfig.LimitShopitemCount)
        {
            int QualityIndex = Inder() + 1;
            List<int> currGradeItemIds = curItemLimitDic[QualityIndex];
            int weights = MathTools.GetRandom(currGradeItemIds.Count);
            int itemId = currGradeItemIds[weights];
            if (!result.Contains(itemId))
            {
                result.Add(itemId);
            }
        }
        result.Insert(0, NetworkManager.GetCurrentTime());
        LocalDataManager.TimelimitedShop = result;
        return result;
    }

    /// <summary>
    /// Opens the shared speed-up dialog with the reroll cost and EnterUpdateShopOk as its confirm
    /// callback.
    /// </summary>
    void EnterUpdateShop()
    {
        int cost = GameConfig.CostLimitShopTime;

        UI_build_submenu_speedup.Instance.Open(270, cost, TextConstant.UpdateLimiliTimeShop, EnterUpdateShopOk);
    }

    /// <summary>
    /// Forced reroll: draws a new list whatever its age, restarts the countdown from the new
    /// creation time and redraws the rows.
    /// </summary>
    void EnterUpdateShopOk()
    {
        List<int> curLimitTimeList = GetNewRandomItemIds();

        currlimitUpdateTime = curLimitTimeList[0] + GameConfig.UpdateLimitShopTime;

        string text1 = GetTime2(currlimitUpdateTime - NetworkManager.GetCurrentTime());
        limitTimeShopTimeText.GetComponent<Text>().text = text1;
        UpdeteLimitTimeWindow(curLimitTimeList);
    }

    //PointerDown
    public void OnPointerDown(GameObject obj)
    {
        // Tooltip on press, timed tab only.
        if (currType != shopType.Toggle_battle)
        {
            return;
        }
        // Timed-tab slots are renamed to their item id in SetOneShopItem, so the object name is
        // parsed back into the id. Only equipment ids open the panel; plain items show nothing.
        int id = int.Parse(obj.name);
        if (equipIntroduce)
        {
            GameEquipTemplate equipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(id);
            if (equipTemplate != null)
            {
                equipIntroduce.SetActive(true);
                UpdateEquipIntroduce(equipTemplate);
            }
        }
    }

    /// <summary>
    /// Fills the equipment panel, whose children are laid out as 0 property list, 1 effect, 2 type,
    /// 3 class and 4 name. A skill description, when the skill exists, replaces the equipment's own
    /// description.
    /// </summary>
    void UpdateEquipIntroduce(GameEquipTemplate equipTemplate)
    {
        Text effectText = equipIntroduce.transform.GetChild(1).GetComponent<Text>();
        string content = equipTemplate.GetDesc();
        GameSkillTemplate skill = GameSkillTemplateManager.GetGameSkillTemplate(equipTemplate.skillId);
        if (skill != null)
        {
            content = skill.description;
        }
        effectText.text = content;
        equipIntroduce.transform.GetChild(2).GetComponent<Text>().text = string.Format(TextConstant.TypeLabel, TextConstant.equipTypesDesc[equipTemplate.equipType]);
        equipIntroduce.transform.GetChild(3).GetComponent<Text>().text = string.Format(TextConstant.ClazzLabel, TextConstant.ClazzDesc[equipTemplate.clazz]);
        var textName = equipIntroduce.transform.GetChild(4).GetComponent<Text>();
        string name = string.Format(GameConfig.QualityColor[equipTemplate.quality], equipTemplate.GetName());
        textName.text = name;
        var outline = equipIntroduce.transform.GetChild(4).GetComponent<Outline>();
        if (outline)
        {
            Color c;
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[equipTemplate.quality], out c);
            outline.effectColor = c;
        }
      



        // Property i goes to row i+1 of child 0 and is shown only when positive, so Properties
        // needs at least as many entries as RolePropertyDesc.
        int[] properties = equipTemplate.Properties;
        SetText(equipIntroduce.transform, 0, 0, TextConstant.BaseAttributeLabel);
        for (int i = 0; i < TextConstant.RolePropertyDesc.Length; i++)
        {
            equipIntroduce.transform.GetChild(0).GetChild(i + 1).gameObject.SetActive(properties[i] > 0);
            SetText(equipIntroduce.transform, 0, i + 1, TextConstant.RolePropertyDesc[i] + string.Format(GameConfig.QualityColor[0], " +" + properties[i]));

        }

    }

    //PointerUp
    public void OnPointerUp(GameObject obj)
    {
        // Hides the panel on release, whatever tab is shown.
        equipIntroduce.SetActive(false);
    }

    /// <summary>
    /// Closes this window and shows the bottom main menu again.
    /// </summary>
    void Click_Close()
    {
        UIManager.Instance.CloseUI(UINAME);
        UI_MainMenu_Bottom.Instance.Show();
    }

    void Click_itemBuBg()
    {
        item_buy_Obj.SetActive(false);
    }

    /// <summary>
    /// Bound to item_Buy_Diamond_Button in Start. materails is a flat list of [type, itemId, count]
    /// triples; e.g. [0,101,5,1,202,1] gives two rewards, 101×5 and 202×1, and any leftover
    /// elements after the last full triple are ignored. It checks bag room and the diamond balance,
    /// then asks for confirmation through buyothers.
    /// </summary>
    void Click_Buy_Rmb()
    {
        item_buy_Obj.SetActive(false);

        List<int> materails = SelectGoodsData.materails;

        List<OnhookGrid> reward = new List<OnhookGrid>();
        for (int i = 0; i < materails.Count / 3; i++)
        {
            int itemId = materails[i * 3 + 1];
            int count = materails[i * 3 + 2];
            OnhookGrid temp = new OnhookGrid()
            {
                itemId = itemId,
                count = count
            };


            reward.Add(temp);
        }

        if (!this.EnterCheckBag(reward))
        {
            return;
        }


        MoneyType PriceType = SelectGoodsData.PriceMoneyType;
        int price = SelectGoodsData.Price;
        if (PriceType == MoneyType.Diamond && GameMain.player.HadEnoughDiamond(price) == false) {
            return;
        }

        string text = string.Format(TextConstant.CheckBuyItem, SelectGoodsData.Name) + "?";
        UI_build_hh_submenu_warm.Instance.Init(buyothers, null, TextConstant.specialshopui_btnbuytext, text);
    }

    /// <summary>
    /// Confirmation callback for fixed-tab goods. It checks the balance again because time has
    /// passed since the dialog opened, charges the price, then adds each triple's itemId and count
    /// to the bag.
    /// </summary>
    void buyothers()
    {

        if (SelectGoodsData == null)
        {
            return;
        }

        MoneyType PriceType = SelectGoodsData.PriceMoneyType;
        int price = SelectGoodsData.Price;
        if (PriceType == MoneyType.Gold)
        {
            if (price > GameMain.player.goldCoin)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
                return;
            }
            GameMain.player.DelGoldCoin(price);
            MtaForGame.TrackCoinsPrice("BuyOthers", price);
        }
        else
        {
            if (price > GameMain.player.diamond)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
                return;
            }
            GameMain.player.DelDiamond(price);
            MtaForGame.TrackDiamondPrice("BuyOthers", price);
        }


        List<int> materails = SelectGoodsData.materails;

        for (int i = 0; i < materails.Count / 3; i++)
        {
            int TypeId = materails[i * 3];
            int itemId = materails[i * 3 + 1];
            int count = materails[i * 3 + 2];
            GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);
            GameMain.player.AddBag(itemId, count, true, true);
        }
    }

    void Click_Buy_Diamond()
    {
        item_buy_Obj.SetActive(false);
    }

    /// <summary>
    /// Set by Click_PriceButton. The detail panel, Click_Buy_Rmb and buyothers all read the good
    /// from here.
    /// </summary>
    public TestGoodsData SelectGoodsData {
        get {
            return m_selectGoodsData;
        }
        set {
            m_selectGoodsData = value;
        }
    }


    #region 物品检查
    /// <summary>
    /// 进入检验
    /// </summary>
    /// <param name="reward"></param>
    /// <returns></returns>
    public bool EnterCheckBag(List<OnhookGrid> reward)
    {
        // A false result from CheckBagIsFull is taken as no room: a reminder is shown and false is
        // returned, so callers stop before any payment.
        if (GameMain.player.bag.CheckBagIsFull(reward) == false)
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Casts the toggle index to shopType, so the toggle order must match the enum: 0 timed, 1
    /// ordinary, 2 quality. Fixed-tab goods get their materials from the template's useValues and
    /// keep itemId and quality at their defaults of 0. An index with no case builds no new rows.
    /// </summary>
    private void ToggleSelectHandler(int index)
    {
        List<TestGoodsData> shopListData = new List<TestGoodsData>();
        currType = (shopType)index;

        // The refresh button and the countdown apply only to the timed tab.
        limitTimeShopTimeButton.SetActive(currType == shopType.Toggle_battle);
        limitTimeShopTimeText.SetActive(currType == shopType.Toggle_battle);


        switch (currType)
        {
            case shopType.Toggle_battle:
                List<int> curLimitTimeList = GetCurrLimitTimeItemList();

                UpdeteLimitTimeWindow(curLimitTimeList);

                break;
            case shopType.Toggle_materials_ordinary:
                for (int i = 0; i < GameConfig.shopitem1.Length; i++)
                {

                    GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(GameConfig.shopitem1[i]);
                    TestGoodsData temp = new TestGoodsData();

                    temp.Name = item.name;
                    temp.IconSprite = item.icon;
                    temp.PriceMoneyType = ((MoneyType)item.buyType);
                    temp.Price = item.shopPrice;
                    temp.Description = item.description;
                    temp.materails.AddRange(item.useValues);


               

                    shopListData.Add(temp);
                }

                RefreshShopItems(shopListData);

                break;

            case shopType.Toggle_materials_quality:

                for (int i = 0; i < GameConfig.shopitem2.Length; i++)
                {


                    GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(GameConfig.shopitem2[i]);
                    TestGoodsData temp = new TestGoodsData();

                    temp.Name = item.name;
                    temp.IconSprite = item.icon;


                    temp.PriceMoneyType = ((MoneyType)item.buyType);

                    temp.Price = item.shopPrice;
                    temp.Description = item.description;
                    temp.materails.AddRange(item.useValues);

     

                    shopListData.Add(temp);

                }

                RefreshShopItems(shopListData);

                break;
        }
    }

    /// <summary>
    /// Rows hold three goods, so the row count is the ceiling of count/3. Example: 7 goods give 2 +
    /// 1 = 3 rows holding [0–2], [3–5] and [6].
    /// </summary>
    void RefreshShopItems(List<TestGoodsData> shopListData)
    {
        int size = shopListData.Count / 3 + (shopListData.Count % 3 == 0 ? 0 : 1);
        // All pooled rows are hidden first, so rows left over from a longer previous list don't
        // stay visible.
        ResetItemList();
        for (int i = 0; i < size; i++)
        {
            List<TestGoodsData> data = new List<TestGoodsData>();
            for (int j = i * 3; j < i * 3 + 3; j++)
            {
                if (j >= shopListData.Count) { continue; }
                data.Add(shopListData[j]);
            }
            SetOneShopItem(i, data);
        }
    }

    void ResetItemList()
    {
        for (int i = 0; i < shopItemList.Count; i++)
        {
            shopItemList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Fills row i, reusing a pooled panel or cloning the template into the grid.
    /// </summary>
    void SetOneShopItem(int i, List<TestGoodsData> data)
    {
        GameObject oneShopItem = null;
        if (i < shopItemList.Count)
        {
            oneShopItem = shopItemList[i];
        }
        else
        {
            oneShopItem = GameObject.Instantiate(itemPanelTemplate);
            oneShopItem.transform.SetParent(content_Grid.transform);
            // SetParent keeps the world transform by default, so the local scale is reset to keep
            // the clone at its template size.
            oneShopItem.transform.localScale = new Vector3(1, 1, 1);
            shopItemList.Add(oneShopItem);
        }
        oneShopItem.SetActive(true);
        GameObject itemBg = oneShopItem.transform.GetChild(0).gameObject;

        // Each slot is first shown, then hidden if it has no good or holds a bought (-1) good.
        for (int i1 = 0; i1 < itemBg.transform.childCount; i1++)
        {
            Transform trans = itemBg.transform.GetChild(i1);
            trans.gameObject.SetActive(true);
            // The rename comes before the -1 check, so a bought slot is named "-1"; it is hidden,
            // so it can't be pressed.
            if (currType == shopType.Toggle_battle && i1 < data.Count)
            {
                trans.name = data[i1].itemId.ToString();
            }
            if (i1 > data.Count - 1 || data[i1].itemId == -1)
            {
                trans.gameObject.SetActive(false);
                continue;
            }
            // Slots with fewer than two children stay visible but are not filled.
            if (trans.childCount >= 2)
            {
                Image icon = trans.GetComponent<Image>();
                icon.sprite = ResourcesManager.LoadIconSprite(data[i1].IconSprite);
                icon.SetNativeSize();
                var equipName = trans.GetChild(0).gameObject;
                string name = string.Format(GameConfig.QualityColor[data[i1].quality], data[i1].Name);
                SetText(equipName, name);
                var outline = equipName.GetComponent<Outline>();
                if (outline)
                {
                    Color c;
                    ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[data[i1].quality], out c);
                    outline.effectColor = c;
                }
              

                GameObject priceBg = trans.GetChild(1).gameObject;
                if (priceBg != null)
                {
                    var buyButton = priceBg.GetComponent<Button>();
                    var curData = data[i1];
                    // The closure keeps this slot's good and reads currType only when clicked.
                    SetButton(buyButton, () =>
                    {
                        if (currType == shopType.Toggle_battle)
                        {
                            ClickBuyLimityItem(curData);
                        }
                        else
                        {
                            Click_PriceButton(curData);
                        }
                    });
                }



                // All price children are hidden, then only one is shown: child 0 text for RMB,
                // child 2 for gold and child 1 for diamonds.
                GameTools.ActiveChildren(priceBg.transform, false);


                if (data[i1].PriceMoneyType == MoneyType.RMB)
                {
                    Text moneyText = priceBg.transform.GetChild(0).GetComponent<Text>();
                    moneyText.gameObject.SetActive(true);
                    SetText(moneyText, "￥" + data[i1].Price);
                }
                else if (data[i1].PriceMoneyType == MoneyType.Gold)
                {
                    GameObject diamBg = priceBg.transform.GetChild(2).gameObject;
                    Text moneyText = diamBg.transform.GetChild(0).GetComponent<Text>();
                    diamBg.SetActive(true);
                    SetText(moneyText, data[i1].Price);
                }
                else if (data[i1].PriceMoneyType == MoneyType.Diamond)
                {
                    GameObject diamBg = priceBg.transform.GetChild(1).gameObject;
                    Text moneyText = diamBg.transform.GetChild(0).GetComponent<Text>();
                    diamBg.SetActive(true);
                    SetText(moneyText, data[i1].Price);
                }
            }
        }
    }

    /// <summary>
    /// Opens the detail panel for a fixed-tab good. Both buy buttons are visible only for
    /// diamond-priced goods, and the material list is rebuilt from the new selection.
    /// </summary>
    void Click_PriceButton(TestGoodsData data)
    {
        SelectGoodsData = data;
        item_buy_Obj.SetActive(true);
        item_Title_Text.text = TextConstant.specialshopui_btnbuytext;
        supply_Icon_Img.sprite = ResourcesManager.LoadIconSprite(SelectGoodsData.IconSprite);
        supply_Description_Text.text = SelectGoodsData.Name;
        item_Buy_Rmb_Button.gameObject.SetActive(data.PriceMoneyType == MoneyType.Diamond);
        item_Buy_Rmb_Button.transform.GetChild(0).GetComponent<Text>().text = "￥" + data.Price;
        item_Buy_Diamond_Button.gameObject.SetActive(data.PriceMoneyType == MoneyType.Diamond);
        item_Buy_Diamond_Button.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = data.Price + "";


        RefreshMeteralList();
    }

    void RefreshMeteralList()
    {
        ResetMaterialList();
    }

    /// <summary>
    /// Hides every pooled material row, then fills one row for each full triple in
    /// SelectGoodsData.materails.
    /// </summary>
    void ResetMaterialList()
    {
        for (int i = 0; i < materialsList.Count; i++)
        {
            materialsList[i].SetActive(false);
        }

        for (int i = 0; i < SelectGoodsData.materails.Count / 3; i++)
        {
            SetOneMaterialItem(i);
        }

    }

    /// <summary>
    /// Type 1 looks up an equipment template and type 0 an item template; any other type leaves the
    /// row's icon, name and description empty with quality 0. Under child 1 the row holds icon,
    /// name, description, count (e.g. "x5") and the quality background.
    /// </summary>
    void SetOneMaterialItem(int i)
    {
        GameObject oneMaterialItem = null;
        if (i < materialsList.Count)
        {
            oneMaterialItem = materialsList[i];
        }
        else
        {
            oneMaterialItem = GameObject.Instantiate(materials_PanelObj);
            oneMaterialItem.transform.SetParent(contentObj.transform);
            oneMaterialItem.transform.localScale = new Vector3(1, 1, 1);
            materialsList.Add(oneMaterialItem);
        }
        oneMaterialItem.SetActive(true);


        int TypeId = SelectGoodsData.materails[i * 3];
        int itemId = SelectGoodsData.materails[i * 3 + 1];
        int count = SelectGoodsData.materails[i * 3 + 2];
        string material_IconSprite = "";
        string material_Name = "";
        string material_description = "";
        int quality = 0;
        if (TypeId == 1)
        {
            GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(itemId);
            material_IconSprite = equip.icon;
            material_Name = equip.name;
            quality = equip.quality;
        }
        else if (TypeId == 0)
        {
            GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);
            material_IconSprite = item.icon;
            material_Name = item.name;
            material_description = item.description;

            // Hero-experience items fill their description format with the item name and the first
            // useValue.
            if (item.useEffect == GameConfig.ItemUseEffect.AddHeroExp)
            {
                material_description = string.Format(item.description, item.name, item.useValues[0]);
            }
            quality = item.quality;
        }

        Transform materialsBg_Transform = oneMaterialItem.transform.GetChild(1);


        materialsBg_Transform.GetChild(0).GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite(material_IconSprite);


        materialsBg_Transform.GetChild(1).GetComponent<Text>().text = material_Name;



        materialsBg_Transform.GetChild(2).GetComponent<Text>().text = (material_description);

        materialsBg_Transform.GetChild(3).GetComponent<Text>().text = string.Format("x{0}", count);

        Transform itemBgTransform = materialsBg_Transform.GetChild(4);

        SetQuality(itemBgTransform, quality);


    }

    /// <summary>
    /// Its values match the toggle indexes that ToggleSelectHandler casts.
    /// </summary>
    public enum shopType
    {
        Toggle_battle,
        Toggle_materials_ordinary,
        Toggle_materials_quality,

    }

}


/// <summary>
/// Display data for one shop slot, filled from item or equipment templates.
/// </summary>
public class TestGoodsData
{

    public string Name { set; get; }
    public string IconSprite { set; get; }

    public MoneyType PriceMoneyType { set; get; }

    public int Price { set; get; }

    public string Description { set; get; }


    /// <summary>
    /// Flat list of [typeId, itemId, count] triples; only whole triples are read.
    /// </summary>
    public List<int> materails = new List<int>();



    /// <summary>
    /// On the timed tab, 1 marks an item template and 2 an equipment template.
    /// </summary>
    public int itemType
    {
        get;

        set;
    }



    /// <summary>
    /// On the timed tab, -1 marks a slot already bought.
    /// </summary>
    public int itemId
    {
        get;

        set;
    }

    public int quality
    {
        get;

        set;
    }
}
