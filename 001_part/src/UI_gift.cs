/*
 * Lists the activity gift packs from GameDataManager.giftList and sells them through Unity IAP. If
 * the list is empty at Start, InitList is stored as GameDataManager.giftAction instead of being
 * run. When it runs, it builds one card per gift and starts store initialization, registering each
 * gift's payid as a consumable product. OnInitialized fills the store fields that ClickBuy
 * requires. ProcessPurchase mails the pack's rewards, raises the local buy count and sets one-time
 * purchase flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UI_gift : UIBase, IStoreListener
{
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";
    public const string UINAME = "UI_gift";
    public Text txtTitle;
    public Button btnClose;
    public Transform listTrans;
    public GameObject listItem;
    private IStoreController mStoreController;
    private IExtensionProvider mExtensionProvider;
    private ConfigurationBuilder builder;

    private void Awake()
    {
        btnClose.onClick.AddListener(ClickClose);
        btnClose_Back.onClick.AddListener(ClickClose);
        this.txtTitle.text = TextConstant.ui_gift_title;
        listItem.SetActive(false);
    }

    void Start()
    {
        // With no gifts yet, InitList is left in giftAction to be invoked later rather than
        // building an empty list.
        if (GameDataManager.giftList == null || GameDataManager.giftList.Count == 0)
        {
            GameDataManager.giftAction = InitList;
        }
        else
        {
            InitList();
        }
    }

    public void InitList()
    {
        if (GameDataManager.giftList == null || GameDataManager.giftList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < GameDataManager.giftList.Count; i++)
        {
            GiftForActivity _itemGift = GameDataManager.giftList[i];
            GameObject go = GameObject.Instantiate(listItem, listTrans);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            SetItemInfo(go, i, _itemGift);
        }
        // 内购预加载
        if (mStoreController == null)
        {
            InitPurchasing();
        }
    }

    public void SetItemInfo(GameObject goItem, int index, GiftForActivity _gift)
    {
        GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(_gift.giftitemid);
        goItem.transform.GetChild(2).GetComponent<Text>().text = itemTemplate.name;
        Image giftImg = goItem.transform.GetChild(4).GetComponent<Image>();
        Sprite giftSprite = ResourcesManager.LoadIconSprite(itemTemplate.icon);
        giftImg.sprite = giftSprite;
        goItem.transform.GetChild(5).GetComponent<Text>().text = TextConstant.ui_gift_item_deadline;
        Text dateText = goItem.transform.GetChild(6).GetComponent<Text>();
        // endtime is read as seconds since 1970. A limittime of 1 replaces the date with "- -".
        string date = GetDate(_gift.endtime);
        if (_gift.limittime == 1)
        {
            date = "- -";
        }
        dateText.text = date;
        Text dailyTime = goItem.transform.GetChild(7).GetComponent<Text>();
        int buyCount = LocalDataManager.GetGiftCount(_gift.giftid);
        string bTime = buyCount.ToString();
        // Only a buy limit of 1 is shown as count/limit, in red once reached; other limits show
        // the bare count. The line is visible only when canbuycount is 0 or 1.
        if (_gift.canbuycount == 1)
        {
            if (buyCount >= _gift.canbuycount)
            {
                bTime = string.Format(GameConfig.RedColorStr, buyCount) + "/" + _gift.canbuycount.ToString();
            }
            else
            {
                bTime = buyCount + "/" + _gift.canbuycount;
            }
        }
        dailyTime.text = TextConstant.ui_gift_dailybuy + bTime;
        dailyTime.gameObject.SetActive(_gift.canbuycount <= 1);
        Text price = goItem.transform.GetChild(8).GetComponentInChildren<Text>();
        // payvalue is in hundredths: 499 becomes "4.99" and shows $4.99, while 500 becomes "5.00",
        // parses back to 5 and shows $5.
        float showPrice = float.Parse((_gift.payvalue / 100f).ToString("#0.00"));
        price.text = String.Format("${0}", showPrice);
        Button buyBtn = goItem.transform.GetChild(8).GetComponent<Button>();
        // payid is copied to a local so each button's closure keeps its own gift's id.
        string payId = _gift.payid;
        buyBtn.onClick.AddListener(() =>
        {
            ClickBuy(payId);
        });

        Transform tipType = goItem.transform.GetChild(9);
        int tipTypeIndex = _gift.offratio;
        // Tip badges start at child 2, and child i shows when i - 2 equals offratio - 1. So
        // offratio 1 shows child 2, offratio 3 shows child 4, and 0 shows none.
        for (int i = 2; i < tipType.childCount; i++)
        {
            tipType.GetChild(i).gameObject.SetActive(i - 2 == tipTypeIndex - 1);
        }

        Transform tranlist = goItem.transform.GetChild(0);
        int count = 0;
        List<OnhookGrid> _itemAwward = itemTemplate.useValueItems;
        // Each reward fills the next child of the reward row, so that row needs at least as many
        // children as useValueItems has entries. A type other than 0, 1 or 2 leaves a null sprite,
        // quality 0 and an empty name.
        for (int i = 0; i < _itemAwward.Count; i++)
        {
            OnhookGrid _OnhookGrid = _itemAwward[i];
            int itemType = _OnhookGrid.itemtype;
            int itemId = _OnhookGrid.itemId;
            int _count = _OnhookGrid.count;
            Sprite _sprite = null;
            int quality = 0;
            String name = "";

            if (itemType == 0) // 材料
            {
                GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);
                _sprite = ResourcesManager.LoadIconSprite(item.icon);
                quality = item.quality;
                name = item.name;
            }
            else if (itemType == 1) // 装备
            {
                GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(itemId);
                _sprite = ResourcesManager.LoadIconSprite(equip.icon);
                quality = equip.quality;
                name = equip.GetName();
            }
            else if (itemType == 2) // 英雄
            {
                RolePropertyTemplate hero = RolePropertyTemplateManager.GetRoleInfoTemplate(itemId);
                _sprite = ResourcesManager.LoadIconSprite(hero.GetRoleData().icon);
                quality = hero.quality;
                name = hero.name;
            }
            Transform _tran = tranlist.GetChild(count);
            InitGameItem(_tran, name, _sprite, quality, _count);
            count += 1;
        }
        for (int i = 0; i < tranlist.childCount; i++)
        {
            tranlist.GetChild(i).gameObject.SetActive(i < count);
        }
    }

    public string GetDate(int endtime)
    {
        DateTime basicTime = new DateTime(1970, 1, 1, 0, 0, 0);
        // Ticks are 100 ns units, so seconds times 10000000 plus the ticks of 1970 give the
        // instant, shifted by 8 * 3600 seconds. ToLocalTime then treats this unspecified-kind
        // value as UTC and converts it to the device's zone.
        DateTime dt = new DateTime((endtime + 8 * 3600) * 10000000L + basicTime.Ticks);
        string date = dt.ToLocalTime().ToString("yyyy-MM-dd");
        return date;
    }


    private bool ISGoogle = true;

    /// <summary>
    /// Fills one reward slot: the icon on child 1, quality on child 2, child 3 hidden and the count
    /// as "x{n}" on child 4.
    /// </summary>
    public void InitGameItem(Transform tran, string _name, Sprite _sprite, int _quality, int _count)
    {
        tran.GetChild(1).GetComponent<Image>().sprite = _sprite;
        Transform _quTran = tran.GetChild(2);
        SetQuality(_quTran, _quality);
        tran.GetChild(3).gameObject.SetActive(false);
        tran.GetChild(4).GetComponent<Text>().text = String.Format("x{0}", _count.ToString());
    }

    public void ClickBuy(string productID)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>clickbuy productID = " + productID);
        // productID must be a key of paygiftdic. The limit is enforced only for gifts with
        // canbuycount 1.
        GiftForActivity _gift = GameDataManager.paygiftdic[productID];
        int buyCount = LocalDataManager.GetGiftCount(_gift.giftid);
        if (_gift.canbuycount == 1 && buyCount >= _gift.canbuycount)
        {
            UIManager.Instance.ShowRemind(TextConstant.ui_gift_warnning);
            return;
        }
        // A purchase starts only after OnInitialized has stored the controller and the product is
        // known and available; otherwise only a log line is written.
        if (IsInitialized() && ISGoogle)
        {
            Product p = mStoreController.products.WithID(productID);
            if (p != null && p.availableToPurchase)
            {
                mStoreController.InitiatePurchase(p);
                Debug.Log(p.metadata.localizedPrice);
            }
            else
            {
                Debug.Log("fail");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void InitPurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // Registers each payid as a consumable whose Google Play id is the same string. Initialize
        // reports back through OnInitialized or OnInitializeFailed.
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        for (int i = 0; i < GameDataManager.giftList.Count; i++)
        {
            string itemId = GameDataManager.giftList[i].payid;
            builder.AddProduct(itemId, ProductType.Consumable, new IDs
                    {
                        {itemId, "GooglePlay"}
                    });
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return mStoreController != null && mExtensionProvider != null;
    }

    /// 失败
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("----------------初始化失败-------------------- -：" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var dict = MiniJson.JsonDecode(e.purchasedProduct.receipt) as Dictionary<string, object>;
        Debug.Log(string.Format("IAPButton.ProcessPurchase(PurchaseEventArgs {0} - {1})", e, e.purchasedProduct.definition.id));
        string productId = e.purchasedProduct.definition.id;
        // The product id keys both paygiftItems, for the rewards, and paygiftdic, for the gift
        // whose item template supplies the mail's name and description.
        List<OnhookGrid> _awards = GameDataManager.paygiftItems[productId];
        GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(GameDataManager.paygiftdic[productId].giftitemid);
        MailManager.AddMaill_GiftPackage(itemTemplate.name, itemTemplate.description, _awards);
        UIManager.Instance.ShowTextRemind(TextConstant.giftbuysucchint, 2);
        Debug.Log("==================:  " + e.purchasedProduct.receipt);
        ISGoogle = true;
        String Payload = (String)dict["Payload"];
        GiftForActivity _gift = GameDataManager.paygiftdic[productId];
        LocalDataManager.AddGiftCount(_gift.giftid);
        // The flag block runs only while at least one of the three flags is still false.
        if (!LocalDataManager.HadBuyTownUpgrade || !LocalDataManager.HadBuyHeroGift || !LocalDataManager.HadBuyDiamondNotEnoughGift)
        {
            // GameConfig.giftItems is read in groups of five, keeping each group's first entry as
            // an item id. Fifteen entries give ids from indices 0, 5 and 10, and the id at
            // position k maps to GiftType value k.
            int[] intItems = new int[GameConfig.giftItems.Length / 5];
            for (int i = 0; i < GameConfig.giftItems.Length; i += 5)
            {
                intItems[i / 5] = System.Convert.ToInt32(GameConfig.giftItems[i]);
            }
            for (int i = 0; i < intItems.Length; i++)
            {
                UI_GiftPackage.GiftType type = (UI_GiftPackage.GiftType)i; // 强制转换枚举
                if (_gift.giftitemid == intItems[i]) // type  : 0---村庄升级礼包 1---英雄后宫礼包 2---钻石不足礼包
                {
                    if (type == UI_GiftPackage.GiftType.NewerMoneyGift)
                    {
                        LocalDataManager.HadBuyTownUpgrade = true;
                    }
                    else if (type == UI_GiftPackage.GiftType.PveHeroGift)
                    {
                        LocalDataManager.HadBuyHeroGift = true;
                    }
                    else if (type == UI_GiftPackage.GiftType.NotEnoughtDiamond)
                    {
                        LocalDataManager.HadBuyDiamondNotEnoughGift = true;
                    }
                }
            }
        }
        Debug.Log("购买成功--------------------");
        // Complete tells Unity IAP that the purchase is finished, so it is not left pending.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product e, PurchaseFailureReason p)
    {
        // The receipt is expected to be JSON with Store and Payload keys, and Payload to be JSON
        // with json and signature keys; a missing key makes the dictionary indexer throw.
        var dict = MiniJson.JsonDecode(e.receipt) as Dictionary<string, object>;
        String Store = (String)dict["Store"];
        String Payload = (String)dict["Payload"];
        ISGoogle = true;
        var dictpayload = MiniJson.JsonDecode(Payload) as Dictionary<string, object>;
        String json = (String)dictpayload["json"];
        String signature = (String)dictpayload["signature"];
        Debug.Log("购买失败--------------------");
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Setting both fields makes IsInitialized true and unblocks ClickBuy.
        mStoreController = controller;
        mExtensionProvider = extensions;
        Debug.Log("----------------初始化成功---------------------");
    }
}


/// <summary>
/// Data for one gift offer as read by UI_gift: payvalue in hundredths and endtime in seconds since
/// 1970. A canbuycount of 1 allows one purchase, a limittime of 1 hides the date, and offratio
/// picks the tip badge.
/// </summary>
public class GiftForActivity
{
    public string giftid = null;
    public int giftitemid = 0;
    public string payid = null;
    public int payvalue = 0;
    public int canbuycount = 0;
    public int endtime = 0;
    public int limittime = 0;
    public int offratio = 0;
}
