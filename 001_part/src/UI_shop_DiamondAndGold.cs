/*
 * Shows either a gold-coin shop or a diamond shop, chosen by
 * UIManager.Instance.DiamondAndGoldType, and sells each item as a Google Play consumable through
 * Unity IAP. Start wires the close button and runs InitUI, which fills items and dicItems from
 * GameConfig. It then calls InitPurchasing, which registers the same pay ids, so InitUI has to run
 * first. A slot click goes through ClickBuy and BuyProduct to the store controller. The store
 * later calls ProcessPurchase, which validates the receipt, looks the item up in dicItems and
 * credits coins or diamonds according to the current shopType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

public class UI_shop_DiamondAndGold : UIBase, IStoreListener
{

	public const string UINAME = "UI_shop_DiamondAndGold";

	/// <summary>
	/// Only the first instance to run Awake sets this; later instances leave it unchanged.
	/// </summary>
	public static UI_shop_DiamondAndGold Instance;
	public GameObject[] goldItems;
	public GameObject[] diamondItems;
	public Text[] TxtTitles;

    /// <summary>
    /// Holds 0 or 1. ProcessPurchase also reads it to decide which currency to grant, so it has to
    /// describe the shop whose purchase is being processed.
    /// </summary>
    public int shopType;
	public const int TYPE_COINSHOP = 0;
	public const int TYPE_DIAMOND = 1;
    public GameObject List;
    /************谷歌支付*************/
    public static string kProductIDConsumable = "consumable";       // 可消耗商品
    public static string kProductIDNonConsumable = "nonconsumable"; // 不可消耗商品
    public static string kProductIDSubscription = "subscription";   // 订阅商品


    private IStoreController mStoreController;
    private IExtensionProvider mExtensionProvider;              // 平台提供商接口

    private ConfigurationBuilder builder;
    /// <summary>
    /// Keeps table order, so slot i and the ClickBuy index i both refer to items[i].
    /// </summary>
    private List<GoldShopItem> items =new List<GoldShopItem>();
    /// <summary>
    /// Keyed by payId. ProcessPurchase indexes it directly, so a product id missing from it throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GoldShopItem> dicItems=new Dictionary<string, GoldShopItem>();

    /***********************************************/

    /// <summary>
    /// 谷歌验证   true没进google验证过 需要再次进去验证
    /// </summary>
    private bool ISGoogle = true;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        btnClose_Back.onClick.AddListener(ClickClose);
        // InitUI adds entries with Dictionary.Add and never clears this map, so running it again
        // without this clear would throw ArgumentException on the first repeated payId.
        dicItems.Clear();
        InitUI();
        // mStoreController is set only in OnInitialized, so it stays null until the store reports
        // success.
        if (mStoreController == null)
        {
            //开始初始化
            InitPurchasing();
        }
    }

	public void InitUI()
	{
        /*
        1:获取到shop类型
        2:根据类型获取价格表
        3:设置显示                        */


        shopType = UIManager.Instance.DiamondAndGoldType;
        TxtTitles[0].text = TextConstant.shop_goldtitle[0];
        TxtTitles[1].text = TextConstant.shop_goldtitle[1];

        // Title 0 matches TYPE_COINSHOP and title 1 matches TYPE_DIAMOND. Any other shopType hides
        // both titles and leaves items empty.
        for (int i = 0; i < 2; i++)
        {
            TxtTitles[i].gameObject.SetActive(shopType == i);
        }
        items.Clear();
		if (shopType == TYPE_COINSHOP)
        {
            items.AddRange(GameConfig.goldShop);
            for (int i=0;i< items.Count; i++)
            {
                // If the table holds the same payId twice, Add throws ArgumentException.
                dicItems.Add(items[i].payId, items[i]);
            }
        }
		else if (shopType == TYPE_DIAMOND)
        {
            items.AddRange(GameConfig.diamondShop);
            for (int i = 0; i < items.Count; i++)
            {
                dicItems.Add(items[i].payId, items[i]);
            }
        }

        for (int i = 0; i < goldItems.Length; i++)
        {
			goldItems[i].SetActive(shopType==TYPE_COINSHOP);
        }
        for (int i = 0; i < diamondItems.Length; i++)
        {
            diamondItems[i].SetActive(shopType == TYPE_DIAMOND);
        }
        // goldItems or diamondItems needs at least items.Count slots, or this indexing throws
        // IndexOutOfRangeException.
        for (var i = 0; i < items.Count; i++)
        {
			if (shopType == TYPE_COINSHOP)
            {
                SetItem(goldItems[i], items[i], i);
             
            }
			else if (shopType == TYPE_DIAMOND)
            {
                SetItem(diamondItems[i], items[i], i);

            }
        }
    }


    /// <summary>
    /// Relies on a fixed child layout: 0 is the price text, 1 and 3 are the coin image and count, 2
    /// and 4 are the diamond image and count, and 5 is the icon. In a coin shop, ishide is true, so
    /// children 1 and 3 are shown and 2 and 4 are hidden. A price of "0.99" is shown as "$0.99".
    /// </summary>
    void SetItem(GameObject itemGo, GoldShopItem shopItem, int index)
    {
        var count = shopItem.count;
        bool ishide = shopType == TYPE_COINSHOP;
        var price = itemGo.transform.GetChild(0).GetComponent<Text>();
        SetText(price, "$" + shopItem.price);

        itemGo.transform.GetChild(1).GetComponent<Image>().gameObject.SetActive(ishide);
        var txt = itemGo.transform.GetChild(3).GetComponent<Text>();
        txt.gameObject.SetActive(ishide);
        SetText(txt, count.ToString());

        itemGo.transform.GetChild(2).GetComponent<Image>().gameObject.SetActive(!ishide);
        var txt2 = itemGo.transform.GetChild(4).GetComponent<Text>();
        txt2.gameObject.SetActive(!ishide);
        SetText(txt2, count.ToString());

        var bg = itemGo.transform.GetChild(5).GetComponent<Image>();
        var icon = ResourcesManager.LoadIconSprite(shopItem.iconName);
        bg.sprite = icon;

        // The lambda captures this local copy of the slot index.
        var payItemIndex = index;

        var button = itemGo.GetComponent<Button>();
        // AddListener does not remove earlier listeners, so every call to SetItem adds one more
        // buy handler to the button.
        button.onClick.AddListener(() => { ClickBuy(payItemIndex); });
    }

 

    void ClickBuy(int _index)
    {
        int index = _index;
        // Reads items as it stands at click time, not as it was when the button was set up.
        string productId = items[index].payId;
        BuyProduct(productId);
    }


    //关闭界面
    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    /************GOOGLE IAP支付谷歌代码***************/
    //谷歌当前默认设为  所有的都是消耗类型的所以默认都列为customredeem
    public void InitPurchasing()
    {
        if (IsInitialized()){
            return;
        }
        // This local builder hides the builder field. Each item is registered as Consumable, with
        // its payId also used as the GooglePlay id, so the store only knows the items InitUI has
        // loaded by this point.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        string store_name = "GooglePlay";
        for (int i=0;i< items.Count; i++)
        {
                string payid = items[i].payId;
                builder.AddProduct(payid, ProductType.Consumable, new IDs {{payid, store_name}});             
        }
       // Initialization finishes asynchronously and reports back through OnInitialized or
       // OnInitializeFailed.
       UnityPurchasing.Initialize(this, builder);
    }
    public void BuyProduct(string  productID)
    {
        //是否初始化
        if (IsInitialized()&&ISGoogle)
        {
            // WithID returns null for an id that was never registered.
            Product product = mStoreController.products.WithID(productID);
            if (product != null && product.availableToPurchase)
            {
                // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                mStoreController.InitiatePurchase(product);      
                Debug.Log(product.metadata.localizedPrice);
            }
            else Debug.Log("fail");
        }
        else Debug.Log("BuyProductID FAIL. Not initialized.");
    }
    private bool IsInitialized()
    {
        // Both values are assigned together in OnInitialized.
        return mStoreController != null && mExtensionProvider != null;
    }
    /// <summary>
    /// 初始化成功
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreController = controller;
        mExtensionProvider = extensions;
        Debug.Log("----------------初始化成功---------------------");
    }
    /// <summary>
    /// 初始化失败
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("----------------初始化失败-------------------- -：" + error);
    }
    /// <summary>
    /// 购买失败
    /// </summary>
    public void OnPurchaseFailed(Product e, PurchaseFailureReason p)
    {
        //重置google验证 可消耗的二次验证
        ISGoogle = true;
        // storeSpecificId equals the payId, because InitPurchasing maps each id to itself.
        Debug.Log(string.Format("购买失败. Product: '{0}', 原因: {1}", e.definition.storeSpecificId, p));
    }
    /// <summary>
    /// 购买处理
    /// </summary>
    /// <param name="e">购买事件参数</param>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        //支付成功
        bool status = true;
        // Built from the app's Google Play and Apple tangle data and its bundle identifier.
        // Validate throws IAPSecurityException for a receipt it rejects.
        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);             //首先验证
        string id = ""; int count = 0;
        bool receiptHasProduct = false;
        try
        {
            var result = validator.Validate(e.purchasedProduct.receipt);
            System.Console.WriteLine("收据已验证. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                // Becomes true only when some entry in the receipt carries the purchased product's
                // id, compared ordinally.
                if (string.Equals(productReceipt.productID, e.purchasedProduct.definition.id, System.StringComparison.Ordinal))
                {
                    receiptHasProduct = true;
                }
                // Extra details are written only for entries that cast to an Apple receipt.
                AppleInAppPurchaseReceipt google = productReceipt as AppleInAppPurchaseReceipt;
                if (null != google)
                {
                    System.Console.WriteLine(google.productID);
                    System.Console.WriteLine(google.purchaseDate);
                    System.Console.WriteLine(google.originalTransactionIdentifier);
                    System.Console.WriteLine(google.subscriptionExpirationDate);
                    System.Console.WriteLine(google.cancellationDate);
                    System.Console.WriteLine(google.quantity);
                }
            }
        }
        catch (IAPSecurityException)
        {
            System.Console.WriteLine("无效收据");
            // A rejected receipt grants nothing, but the method still returns Complete below.
            status = false;
        }
        //成功对比id
        id = e.purchasedProduct.definition.id;
        // This lookup runs even when validation failed, and it throws if the id is not in the
        // currently loaded table.
        count = dicItems[id].count;
        if (status)
        {
            //对比收据里面的支付id和支付表里的id是否一样
            if (receiptHasProduct && string.Equals(e.purchasedProduct.definition.id,dicItems[id].payId, System.StringComparison.Ordinal))
            {
                Debug.Log(string.Format("购买成功. ID: '{0}'", e.purchasedProduct.definition.id));
                // The currency follows the currently open shop type, not the product.
                if(shopType == TYPE_COINSHOP)
                {
                    //金币加钻石
                    GameMain.player.AddGoldCoin(count, true);
                    MtaForGame.TrackCoinsGet("PurchaseCoins", count);
                }else if(shopType == TYPE_DIAMOND)
                {
                    GameMain.player.AddDiamond(count, true);
                    MtaForGame.TrackDiamondGet("PurchaseDiamond", count);
                }
                var eventName = "af_level_achieved";
                var eventValues = new Dictionary<string, string>();
                eventValues.Add("af_content_id", id);
                eventValues.Add("af_content_type", shopType==TYPE_COINSHOP?"Coin":"Diamond");
                // The price string from the table is reported as revenue, with USD as the
                // currency.
                eventValues.Add("af_revenue", dicItems[id].price);
                eventValues.Add("af_currency", "USD");
                AppsFlyer.trackRichEvent(eventName, eventValues);
            }
            else
            {
                Debug.Log(string.Format("购买失败. Unrecognized product: '{0}'", e.purchasedProduct.definition.id));
            }
        }
        ISGoogle = true;
        Debug.Log("购买成功--------------------");
        // Every path that reaches this line returns Complete, including a rejected receipt. That
        // tells Unity IAP the transaction is finished, so it is not passed to ProcessPurchase
        // again.
        return PurchaseProcessingResult.Complete;
    }
}
