/*
 * Unity IAP listener that sells four consumable gold packs. Start registers the products under
 * Google Play IDs and begins initialization. OnInitialized stores the controller and extension
 * provider, which BuyProduct and ReSotre need before they do anything. A purchase started in
 * BuyProduct returns later through ProcessPurchase or OnPurchaseFailed, and both parse the receipt
 * JSON with MiniJson into its Store, Payload, json and signature parts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;



public class Purchaser : MonoBehaviour, IStoreListener
{
    private IStoreController mStoreController;     //IAP功能实现  
    private IExtensionProvider mExtensionProvider;   //苹果IOS平台功能  

    public static string kProductIDConsumable = "consumable";    //消耗品  
    public static string kProductIDNonConsumable = "nonconsumable";    //非消耗品  
    public static string kProductIDSubscription = "subscription";    //订阅型  



    /// <summary>
    /// Not assigned in this class; InitPurchasing builds into a local variable of the same name.
    /// </summary>
    private ConfigurationBuilder builder;
    //定义商品ID
    private const string product_1 = "buy_gold_001";
    private const string product_2 = "buy_gold_002";
    private const string product_3 = "buy_gold_003";
    private const string product_4 = "buy_gold_004";



    void Start()
    {
        //初始化内购  
        if (mStoreController == null)
        {
             InitPurchasing();
        }

    }

    public void InitPurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());  //创建产品  
       // Each product is registered with its own id as the Google Play store id.
       builder.AddProduct(product_1, ProductType.Consumable, new IDs
        {
            {product_1, "GooglePlay"}
        });
        builder.AddProduct(product_2, ProductType.Consumable, new IDs
        {
            {product_2, "GooglePlay"}
        });
        builder.AddProduct(product_3, ProductType.Consumable, new IDs
        {
            {product_3, "GooglePlay"}
        });
        builder.AddProduct(product_4, ProductType.Consumable, new IDs
        {
            {product_4, "GooglePlay"}
        });
        // Initialization is asynchronous; until OnInitialized runs, IsInitialized stays false and
        // purchases are refused.
        UnityPurchasing.Initialize(this, builder);//初始化  

    }

    public void BuyProduct(string productID)
    {
        // ISGoogle starts true and is only ever set to true in this class, so this condition
        // reduces to the initialization check.
        if (IsInitialized() && ISGoogle)
        {

            // WithID returns null for an id that was not registered.
            Product product = mStoreController.products.WithID(productID);

            if (product != null && product.availableToPurchase)      //判断这个商品是存不存在而且能不能购买  
            {
                mStoreController.InitiatePurchase(product);           //进入Android支付或Apple支付  

                // Logs the localized price right after starting the purchase; the outcome arrives
                // later through the listener callbacks.
                Debug.Log(product.metadata.localizedPrice);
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


    /// <summary>
    /// 恢复购买（Apple），可用来恢复非消耗型和订阅型产品
    /// </summary>
    public void ReSotre()
    {
        if (!IsInitialized())
        {
            return;
        }


        if (mExtensionProvider != null)
        {
            // Restore runs only on macOS and iOS players, and the callback receives a success
            // flag.
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
                 
mExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result +
                        ". If no further messages, no purchases available to restore.");
                });
               
            }
        }
    }
    private bool IsInitialized()
    {
        // Both fields are set together in OnInitialized and nowhere else, so either both are null
        // or neither is.
        return mStoreController != null && mExtensionProvider != null;
    }
    //以下为商店按钮响应的代码
    public void BuyConsumable1()
    {
        BuyProduct(product_1);
    }

    public void BuyConsumable2()
    {
        BuyProduct(product_2);
    }

    public void BuyConsumable3()
    {
        BuyProduct(product_3);
    }

    public void BuyConsumable4()
    {
        BuyProduct(product_4);
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreController = controller;
        mExtensionProvider = extensions;
        Debug.Log("----------------初始化成功---------------------");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("----------------初始化失败-------------------- -：" + error);
    }

    private bool ISGoogle = true;
    public void OnPurchaseFailed(Product e, PurchaseFailureReason p)
    {
            // The dictionary indexers throw KeyNotFoundException when Store, Payload, json or
            // signature is absent from the parsed receipt.
            var store = (Dictionary<string, object>)MiniJson.JsonDecode(e.receipt);
            var fakeStoreIdPayload = (string)store["Store"];
            var rawPayload = (string)store["Payload"];
            ISGoogle = true;
        var payload = (Dictionary<string, object>)MiniJson.JsonDecode(rawPayload);
        var gPayload = (string)payload["json"];
        var gPayloadSignature = (string)payload["signature"];
        Debug.Log("购买失败--------------------");
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {

        // The parts parsed from the receipt are only held in local variables.
        var store = (Dictionary<string, object>)MiniJson.JsonDecode(e.purchasedProduct.receipt);
        var fakeStoreIdPayload = (string)store["Store"];
        ISGoogle = true;
        var rawPayload = (string)store["Payload"];
        var payload = (Dictionary<string, object>)MiniJson.JsonDecode(rawPayload);
        var gPayload = (string)payload["json"];
        var gPayloadSignature = (string)payload["signature"];

        // Complete tells Unity IAP the purchase is finished, so the consumable can be bought
        // again.
        return PurchaseProcessingResult.Complete;//这个代表购买成功后立刻消耗掉这个商品  
    }
}
