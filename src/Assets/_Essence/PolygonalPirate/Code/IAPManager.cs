/*
 * Connects a button to Unity IAP. Start registers every id in buyItem as a consumable and starts
 * store initialization. It then tries to fill the product cache and makes a click buy the second
 * entry of buyItem. Initialization finishes asynchronously in OnInitialized, which stores
 * controller and extensions; IsInitialized checks both, and buying and lookups fail until then.
 * ProcessPurchase records the product id and returns Pending, so the transaction stays open until
 * ConfirmPendingPurchase confirms the product named by currentProductId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
/// <summary>
/// unity iap 商品
/// </summary>
public class IAPManagerTest : MonoBehaviour, IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;
    private IAppleExtensions appleExtension;
    /// <summary>
    /// Product of the latest ProcessPurchase or OnPurchaseFailed; ConfirmPendingPurchase confirms
    /// exactly this one, so a later purchase event replaces it.
    /// </summary>
    private string currentProductId;
    /// <summary>
    /// The int overload of BuyProductID indexes this array, so reordering it changes what each
    /// index buys.
    /// </summary>
    public string[] buyItem = {
                                "com.knockouttycoon.100tokens",             //100代币
                                "com.knockouttycoon.1200tokens",            //1200代币
                                "com.knockouttycoon.14000tokens",           //14000代币
                                "com.knockouttycoon.goldgates",             //金色的大门
                                "com.knockouttycoon.nomoreads",             // 没有广告
                                "com.knockouttycoon.managerkevin",          // 管理凯文
                                "com.knockouttycoon.managementassistance1", // 管理助理1
                                "com.knockouttycoon.managementassistance2", // 管理助理2
                                "com.knockouttycoon.managementassistance3", // 管理助理3
                                "com.knockouttycoon.managementpack",        //管理包
                                };
    /// <summary>
    /// Slot 0 holds the product id and slot 1 the payload of the latest string BuyProductID call.
    /// </summary>
    private string[] buyMesses = new string[2];                             //存的购买的数据
    private Dictionary<string, IAPShopItem> shopItemsDic = new Dictionary<string, IAPShopItem>();     //本地存的商品信息
    /// <summary>
    /// True once InitPrice has gone through the product list; later InitPrice calls then return at
    /// once.
    /// </summary>
    private bool cacheFlag;     //缓存信息
    void Start()
    {
        Init();
        // Runs right after Init, before the asynchronous initialization can reach OnInitialized,
        // so the cache fills here only if the codeless IAP listener is already initialized;
        // otherwise cacheFlag stays false.
        InitPrice();
        GetComponent<Button>().onClick.AddListener(delegate ()
        {
            BuyProductID(1);
        });
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        ConfigurationBuilder builder;
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("初始化配置Android商品");
            builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Each id is added as a consumable whose store-specific id, under the Google Play
            // store name, equals the id itself.
            foreach (var item in buyItem)
            {
                builder.AddProduct(item, ProductType.Consumable, new IDs { { item, GooglePlay.Name } });
            }
        }
        else
        {
            builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var item in buyItem)
            {
                builder.AddProduct(item, ProductType.Consumable, new IDs { { item, GooglePlay.Name } });
            }
        }

        // The result arrives later in OnInitialized or OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
        Debug.LogError("Google 商品初始化");
    }
    //商品初始化
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("商品初始化成功 unity init:iap ");
        Debug.Log("Available items:");
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log("unity:" + string.Join(" - ", new[] { item.metadata.localizedTitle, item.metadata.localizedDescription, item.metadata.isoCurrencyCode, item.metadata.localizedPrice.ToString(), item.metadata.localizedPriceString, item.transactionID, item.receipt }));
            }
        }


        this.controller = controller;
        this.extensions = extensions;
    }
    //商品初始化失败
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("商品初始化失败 Unity int iap failed:" + error.ToString());
    }
    //商品购买失败
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // Records the failed product too, so currentProductId names the latest purchase event,
        // failed or not.
        SetCurrentProductID(i.definition.id);
        Debug.Log("Unity:" + i.definition.id + "failed：" + p.ToString() + "receipt:" + i.receipt);
        BuyFail();
    }
    //商品购买成功
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        SetCurrentProductID(e.purchasedProduct.definition.id);

        Debug.Log("unity receipt:" + e.purchasedProduct.receipt);

        // On Android the purchase counts as successful right away; elsewhere only the receipt is
        // read and logged.
        if (Application.platform == RuntimePlatform.Android)
        {
            BuySuccess();

        }
        else
        {
            string str = appleExtension.GetTransactionReceiptForProduct(e.purchasedProduct);
            Debug.Log("receipt:" + str);
        }

        // Pending leaves the transaction unfinished in the store until ConfirmPendingPurchase
        // closes it; Unity IAP can deliver an unfinished one again through ProcessPurchase.
        return PurchaseProcessingResult.Pending;
    }

    #region 进线程里的函数不能打印

    //购买失败
    private void BuyFail()
    {
        Debug.LogError("失败");
    }
    //购买成功
    private void BuySuccess()
    {
        Debug.LogError("成功");
    }
    public void SetCurrentProductID(string productId)
    {
        Debug.Log("unity第一次立即完成");
        currentProductId = productId;
    }
    public void ConfirmPendingPurchase()
    {
        Debug.LogError("Error!!! : unity确认支付完成：" + currentProductId);

        BuySuccess();

        // Needs IsInitialized to be true and currentProductId to name a product known to the
        // controller.
        controller.ConfirmPendingPurchase(controller.products.WithID(currentProductId));
    }
    // 是否初始化
    public bool IsInitialized()
    {
        return controller != null && extensions != null;
    }
    //获取商品
    public Product GetProduct(string _productId)
    {
        if (IsInitialized())
        {
            return controller.products.WithID(_productId);
        }
        return null;
    }
    //购买
    public void BuyProductID(string productId, string payLoad = null)
    {
        buyMesses[0] = productId;
        buyMesses[1] = payLoad;
        Debug.LogError("购买函数" + productId + "   " + payLoad + "   " + IsInitialized());
        if (IsInitialized())
        {
            var product = controller.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("支付信息 Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(productId);
                Debug.Log("endBuy");
            }
            else
            {
                Debug.LogError("获取商品失败： BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                BuyFail();
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            BuyFail();
        }
    }
    //购买
    public void BuyProductID(int _id)
    {
        if (IsInitialized())
        {
            var product = controller.products.WithID(buyItem[_id]);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(buyItem[_id]);
            }
            else
            {
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }
    /// <summary>
    /// 恢复
    /// </summary>
    public void ReSotre()
    {
        if (!IsInitialized())
        {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            extensions.GetExtension<IAppleExtensions>();
        }
    }
    #endregion


    /// <summary>
    /// 本地储存
    /// </summary>
    public Dictionary<string, IAPShopItem> ShopItemsDic { get { return shopItemsDic; } }

    /// <summary>
    /// 获取缓存信息
    /// </summary>
    /// <returns></returns>
    public bool GetCacheFlag()
    {
        return cacheFlag;
    }

    /// <summary>
    /// 请求信息
    /// </summary>
    public void InitPrice()
    {
        if (cacheFlag == true)
            return;
        Debug.Log("商品是否缓存完成：" + CodelessIAPStoreListener.initializationComplete+"   "+ IsInitialized());
        var storeListInfo = buyItem;
        // Either listener being ready is enough; each id is looked up here first and in the
        // codeless listener when that gives null, and only found ids add an item, so the list can
        // be shorter than buyItem.
        if (CodelessIAPStoreListener.initializationComplete || IsInitialized())
        {
            List<IAPShopItem> list = new List<IAPShopItem>();
            for (int i = 0; i < storeListInfo.Length; i++)
            {
                Product product = GetProduct(storeListInfo[i]);
                if (product == null)
                {
                    product = CodelessIAPStoreListener.Instance.GetProduct(storeListInfo[i]);
                }
                if (product != null)
                {
                    IAPShopItem iapShopItem = new IAPShopItem();
                    list.Add(iapShopItem);
                }
            }

            SetShopItemsDic(list);
            cacheFlag = true;
        }
        else
        {
            cacheFlag = false;
        }
    }
    /// <summary>
    /// 商品初始化
    /// </summary>
    public void SetShopItemsDic(List<IAPShopItem> list)
    {
        Debug.LogError("回调商品");
        for (int i = 0; i < list.Count; i++)
        {
        }
        cacheFlag = true;
    }

    /// <summary>
    /// Overload carrying a message; only the reason is forwarded.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        OnInitializeFailed(error);
    }

    #region class Model
    /// <summary>
    /// Serializable shapes for JsonUtility matching the nested receipt JSON: Receipt holds the
    /// store, transaction id and a PayLoad with its inner json and signature.
    /// </summary>
    [Serializable]
    public class Receipt
    {
        public string Store;
        public string TransactionID;
        public PayLoad Payload;
    }

    [Serializable]
    public class PayLoad
    {
        public PayLoadJson json;
        public string signature;
    }

    [Serializable]
    public class PayLoadJson
    {
        public string orderId;
        public string packageName;
        public string productId;
        public string purchaseTime;
        public string purchaseState;
        public string purchaseToken;
        public string obfuscatedAccountId;
        public AccountIdJson obfuscatedProfileId;
    }

    [Serializable]
    public class DeveloperPayload
    {
        public string developerPayload;
        public bool is_free_trial;
        public bool has_introductory_price_trial;
        public bool is_updated;
        public AccountIdJson accountId;
    }

    [Serializable]
    public class AccountIdJson
    {
        public string id;
        public string orderNumber;
    }
    #endregion
}
