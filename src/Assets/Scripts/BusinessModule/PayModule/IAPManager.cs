/*
 * Runs in-app purchases through Unity IAP. Start registers each distinct id from
 * SDKManager.Inst.buyItem as a consumable, starts asynchronous store initialization, and caches
 * localized prices into shopItemsDic once either this listener or CodelessIAPStoreListener is
 * ready. A purchase begins in BuyProductID, which shows UINet, records the table price and sets
 * GameProp.Inst.isLockExitGame; the store then calls back ProcessPurchase or OnPurchaseFailed.
 * Success confirms the product named by currentProductId and forwards the receipt to SDKManager,
 * while failure goes through BuyFail to hide UINet and clear the flag. The purchase, confirm and
 * restore calls need controller and extensions, which are set only in OnInitialized.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour, IStoreListener
{
    enum workType
    {
        Editor, Android, IOS,
    }
    /// <summary>
    /// Set together with extensions in OnInitialized and null until then, which is what
    /// IsInitialized tests.
    /// </summary>
    IStoreController controller;
    IExtensionProvider extensions;
    IAppleExtensions appleExtension;

    /// <summary>
    /// Product id of the purchase being handled, set from the store callbacks;
    /// ConfirmPendingPurchase looks the product up by it, so it must be set before confirming.
    /// </summary>
    string currentProductId;

    /// <summary>
    /// Product id to localized shop entry, filled by SetShopItemsDic; for a repeated id the first
    /// entry is kept.
    /// </summary>
    Dictionary<string, IAPShopItem> shopItemsDic = new Dictionary<string, IAPShopItem>();
    /// <summary>
    /// Product id to fixed price amount, rebuilt in InitPrice and read by GetPrice.
    /// </summary>
    Dictionary<string, float> getPriceDic = new Dictionary<string, float>();
    ConfigurationBuilder builder;
    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("初始化配置Android商品");
            builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // keylist skips repeated ids in buyItem so each product is added to the builder once,
            // with its store-specific id equal to the product id.
            List<string> keylist = new List<string>();
            foreach (string key in SDKManager.Inst.buyItem)
            {
                if (!keylist.Contains(key))
                {
                    keylist.Add(key);
                    builder.AddProduct(key, ProductType.Consumable, new IDs() {
                    {key, GooglePlay.Name }
                });
                }
            }
        }
        else
        {
            builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            List<string> keylist = new List<string>();
            foreach (string key in SDKManager.Inst.buyItem)
            {
                if (!keylist.Contains(key))
                {
                    keylist.Add(key);

                    builder.AddProduct(key, ProductType.Consumable, new IDs() {
                    {key, GooglePlay.Name }
                });
                }
            }
        }
        // UnityPurchasing.Initialize reports back asynchronously, so the InitPrice call below can
        // run before controller is set; it then caches nothing unless CodelessIAPStoreListener is
        // already initialized, and OnInitialized calls it again.
        UnityPurchasing.Initialize(this, builder);
        Debug.LogError("Google 商品初始化");
        InitPrice();
    }

    /// <summary>
    /// Store callback on success: logs purchasable products, stores controller and extensions so
    /// IsInitialized turns true, then builds the price cache if the call from Init could not.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("商品初始化成功 unity init:iap ");
        Debug.Log("Available items:");
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log("unity:" + string.Join(" - ", new[]{
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                }));
            }
        }
        this.controller = controller;
        this.extensions = extensions;
        Debug.Log("iap回调 商品是否缓存完成" + cacheFlag);
        if (!cacheFlag)
        {
            InitPrice();
        }
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("商品初始化失败 " + ("Unity int iap failed:" + error));
    }
    /// <summary>
    /// Records the failed product as current, then resets the purchase UI and state through
    /// BuyFail.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        SetCurrentProductID(i.definition.id);

        Debug.Log("Unity:" + i.definition.id + "failed：" + p + "receipt:" + i.receipt);
        BuyFail();

    }
    /// <summary>
    /// Store callback for a completed purchase; hides the UINet that BuyProductID showed before the
    /// receipt is handled.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        UIManager.Hide<UINet>();
        return ProcessPurchaseSuccess(e);
    }
    /// <summary>
    /// Returns Pending to Unity IAP; the confirmation for this product is the
    /// ConfirmPendingPurchase call made near the start.
    /// </summary>
    PurchaseProcessingResult ProcessPurchaseSuccess(PurchaseEventArgs e)
    {
        Debug.Log("购买成功");
        // Must come before ConfirmPendingPurchase, which finds the product by currentProductId.
        SetCurrentProductID(e.purchasedProduct.definition.id);
        ConfirmPendingPurchase();
        Debug.Log("unity receipt:" + e.purchasedProduct.receipt);
        // In the editor the raw receipt goes straight to RMBBuyCallBack; on devices it is unpacked
        // first.
        if (MainProp.Inst.IS_EDITOR)
        {
            SDKManager.inst.RMBBuyCallBack(e.purchasedProduct.definition.id, e.purchasedProduct.receipt);
        }
        else
        {

            Debug.LogError("进入测试");
            var RSA =
                    "YOUR_GOOGLE_PLAY_LICENSE_KEY";
            // The receipt is a JSON object whose Payload field is itself a JSON string holding
            // json and signature, and json is a further JSON string with productId and
            // packageName; each layer is decoded with MiniJson, and a missing key makes the
            // dictionary indexer throw KeyNotFoundException.
            var Receipt = MiniJson.JsonDecode(e.purchasedProduct.receipt) as Dictionary<string, object>;
            string Store = (string)Receipt["Store"];
            string TransactionID = (string)Receipt["TransactionID"];
            var Payload = MiniJson.JsonDecode((string)Receipt["Payload"]) as Dictionary<string, object>;
            var json = (string)Payload["json"];
            var signature = (string)Payload["signature"];
            var playMap = MiniJson.JsonDecode(json) as Dictionary<string, object>;
            // The product is found by the productId inside the signed json, and its localized
            // price string and currency code go to IapPoint along with the signature data.
            Product product = GetProduct((string)playMap["productId"]);
            string localizedPriceString = product.metadata.localizedPriceString;
            string isoCurrencyCode = product.metadata.isoCurrencyCode;



            SDKManager.inst.IapPoint(RSA, signature, json, localizedPriceString, isoCurrencyCode);
            SDKManager.inst.RMBBuyCallBack(e.purchasedProduct.definition.id, e.purchasedProduct.receipt);

            // price is the amount GetPrice stored when BuyProductID(string) started, and the int
            // overload does not update it; an exception from this call is logged and swallowed so
            // the purchase result is still returned.
            try
            {
                SDKManager.inst.Facebook_IAP((string)playMap["packageName"], this.price, "USD");
            }
            catch
            {
                Debug.Log("FB IAP ERROR");
            }
        }
        return PurchaseProcessingResult.Pending;
    }
    /// <summary>
    /// Shared failure path: hides UINet, clears the exit lock set in BuyProductID and tells
    /// SDKManager the purchase failed.
    /// </summary>
    private void BuyFail()
    {
        UIManager.Hide<UINet>();
        Debug.Log("购买失败");
        GameProp.Inst.isLockExitGame = false;
        SDKManager.inst.RMBBuyCallBackFail();

    }

    public void SetCurrentProductID(string productId)
    {
        Debug.Log("unity第一次立即完成");
        currentProductId = productId;
    }
    /// <summary>
    /// Serializable types carrying the receipt field names (Store, TransactionID, Payload) and
    /// their nested parts, for use with JsonUtility.
    /// </summary>
    [System.Serializable]
    public class Receipt
    {
        public string Store;
        public string TransactionID;
        public PayLoad Payload;
    }
    [System.Serializable]
    public class PayLoad
    {
        public PayLoadJson json;
        public string signature;
    }

    [System.Serializable]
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

    [System.Serializable]
    public class DeveloperPayload
    {
        public string developerPayload;
        public bool is_free_trial;
        public bool has_introductory_price_trial; // Only present for Android
        public bool is_updated;
        public AccountIdJson accountId;
    }

    /// <summary>
    /// Account id and order number pair; BuyProductID serializes it with JsonUtility as the
    /// accountId value of the developer payload.
    /// </summary>
    [System.Serializable]
    public class AccountIdJson
    {
        public string id;
        public string orderNumber;
    }

    /// <summary>
    /// Needs controller set, which happens in OnInitialized, and currentProductId set first, as
    /// ProcessPurchaseSuccess does.
    /// </summary>
    public void ConfirmPendingPurchase()
    {
        Debug.LogError("Send!!! : unity确认支付完成：" + currentProductId);
        controller.ConfirmPendingPurchase(controller.products.WithID(currentProductId));

    }

    /// <summary>
    /// controller and extensions are only assigned together in OnInitialized, so both being
    /// non-null means store initialization finished.
    /// </summary>
    public bool IsInitialized()
    {
        return controller != null && extensions != null;
    }
    /// <summary>
    /// Returns null before initialization; InitPrice relies on that to fall back to
    /// CodelessIAPStoreListener.
    /// </summary>
    public Product GetProduct(string _productId)
    {
        if (IsInitialized())
        {
            return controller.products.WithID(_productId);
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// UINet is shown and price recorded before any checks; both failure branches below go through
    /// BuyFail, which hides UINet again.
    /// </summary>
    public void BuyProductID(string productId, string payLoad = null)
    {
        UIManager.Show<UINet>();
        GetPrice(productId);
        Debug.LogError("购买函数" + productId + "   " + payLoad + "   " + IsInitialized());
        if (IsInitialized())
        {
            Product product = controller.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("支付信息 Purchasing product asychronously: '{0}'", product.definition.id));
                // Set while the store purchase is in flight; BuyFail is where it is cleared.
                GameProp.Inst.isLockExitGame = true;
                //payload保存设备ID和订单号
                if (payLoad == null)
                {
                    controller.InitiatePurchase(productId);
                }
                else
                {
                    // With an order number the developer payload is a JSON object whose accountId
                    // value is itself JSON text: GameID 123 and order A1 give accountId set to the
                    // string {"id":"123","orderNumber":"A1"}.
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    var json = JsonUtility.ToJson(new AccountIdJson() { id = ReadWrite.Inst.GameID.Read().ToString(), orderNumber = payLoad });
                    Debug.LogError(json);
                    dict.Add("accountId", json);
                    Debug.LogError(Application.platform);
                    Debug.Log(MiniJson.JsonEncode(dict));
                    // An exception from InitiatePurchase is only logged; UINet and the exit lock
                    // set above stay as they are.
                    try
                    {
                        controller.InitiatePurchase(productId, MiniJson.JsonEncode(dict));
                    }
                    catch(System.Exception e)
                    {
                        Debug.Log("购买报错： "+ e);
                    }
                }
            }
            else
            {
                Debug.LogError("获取商品失败： " + "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                BuyFail();
                return;
            }
        }
        else
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");
            BuyFail();
            return;
        }
    }

    /// <summary>
    /// Index-based variant: _id must be a valid index into buyItem or the array access throws;
    /// unlike the string overload it shows no UI, sets no price or exit lock, and only logs on
    /// failure.
    /// </summary>
    public void BuyProductID(int _id)
    {
        if (IsInitialized())
        {
            Product product = controller.products.WithID(SDKManager.Inst.buyItem[_id]);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(SDKManager.Inst.buyItem[_id]);
            }
            else
            {
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
            return;
        }
        Debug.LogError("BuyProductID FAIL. Not initialized.");
    }

    /// <summary>
    /// Restores purchases only on iPhone and macOS players after initialization; elsewhere, or
    /// before init, nothing happens, and the callback only logs the result.
    /// </summary>
    public void ReSotre()
    {
        if (IsInitialized())
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
        }

    }


    public Dictionary<string, IAPShopItem> ShopItemsDic { get { return shopItemsDic; } }


    /// <summary>
    /// True once the shop item dictionary has been filled; it stops InitPrice from rebuilding it.
    /// </summary>
    bool cacheFlag = false;

    public bool GetCacheFlag()
    {
        return cacheFlag;
    }

    /// <summary>
    /// Builds shop entries from whichever source is ready: this controller when initialized,
    /// otherwise CodelessIAPStoreListener. An id found in neither is left out of the list.
    /// </summary>
    public void InitPrice()
    {
        if (cacheFlag)
        {
            return;
        }
        Debug.Log("商品是否缓存完成：" + CodelessIAPStoreListener.initializationComplete + "   " + IsInitialized());
        if (CodelessIAPStoreListener.initializationComplete || IsInitialized())
        {

            string[] YaoShiProductIds = SDKManager.Inst.buyItem;
            List<IAPShopItem> itemList = new List<IAPShopItem>();
            for (int i = 0; i < YaoShiProductIds.Length; i++)
            {
                Product p = GetProduct(YaoShiProductIds[i]);
                if (p == null)
                {
                    p = CodelessIAPStoreListener.Instance.GetProduct(YaoShiProductIds[i]);
                }
                if (p != null)
                {
                    IAPShopItem item = new IAPShopItem
                    {
                        productId = YaoShiProductIds[i],
                        price = p.metadata.localizedPriceString,
                        currencyCode = p.metadata.isoCurrencyCode

                    };
                    Debug.Log(item.productId + "   " + item.price + "  " + item.currencyCode);
                    itemList.Add(item);
                }


            }
            SetShopItemsDic(itemList);
            cacheFlag = true;
        }
        else
        {
            // Not ready yet: the flag stays false so the call from OnInitialized tries again.
            cacheFlag = false;
        }

        // Clear comes before the Adds because this part runs on every call that is not cached, and
        // Dictionary.Add throws on a key already present.
        getPriceDic.Clear();
        getPriceDic.Add("com.zombuilder.gem60", 0.99f);
        getPriceDic.Add("com.zombuilder.gem300", 4.99f);
        getPriceDic.Add("com.zombuilder.gem600", 9.99f);
        getPriceDic.Add("com.zombuilder.gem1200", 19.99f);
        getPriceDic.Add("com.zombuilder.gem3000", 49.99f);
        getPriceDic.Add("com.zombuilder.gem6000", 99.99f);
        getPriceDic.Add("com.zombuilder.supportpack1", 4.99f);
        getPriceDic.Add("com.zombuilder.supportpackpro1", 9.99f);
        getPriceDic.Add("com.zombuilder.gem2000", 7.99f);
        getPriceDic.Add("com.zombuilder.level10", 2.99f);
        getPriceDic.Add("com.zombuilder.level20", 2.99f);
        getPriceDic.Add("com.zombuilder.level30", 3.99f);
        getPriceDic.Add("com.zombuilder.level40", 3.99f);
        getPriceDic.Add("com.zombuilder.level50", 4.99f);
        getPriceDic.Add("com.zombuilder.level60", 4.99f);
        getPriceDic.Add("com.zombuilder.level70", 4.99f);
        getPriceDic.Add("com.zombuilder.level80", 9.99f);
        getPriceDic.Add("com.zombuilder.level90", 9.99f);
        getPriceDic.Add("com.zombuilder.level100", 9.99f);
        getPriceDic.Add("com.zombuilder.level110", 19.99f);
        getPriceDic.Add("com.zombuilder.level120", 19.99f);
        getPriceDic.Add("com.zombuilder.level130", 19.99f);
        getPriceDic.Add("com.zombuilder.level140", 19.99f);
        getPriceDic.Add("com.zombuilder.level150", 29.99f);
        getPriceDic.Add("com.zombuilder.level160", 29.99f);
        getPriceDic.Add("com.zombuilder.level170", 29.99f);
        getPriceDic.Add("com.zombuilder.level180", 29.99f);
        getPriceDic.Add("com.zombuilder.level190", 29.99f);
        getPriceDic.Add("com.zombuilder.level200", 29.99f);
        getPriceDic.Add("com.zombuilder.activity.vip", 7.99f);
        getPriceDic.Add("com.zombuilder.activity.startpack", 4.99f);
        getPriceDic.Add("com.zombuilder.activity.coinpack", 2.99f);
        getPriceDic.Add("com.zombuilder.activity.rebuildpack", 7.99f);
        getPriceDic.Add("com.zombuilder.activity.discountpack", 11.99f);
        getPriceDic.Add("com.zombuilder.activity.piggybank", 1.99f);
    }
    /// <summary>
    /// Adds each item whose productId is not yet present; a repeated id is logged and the earlier
    /// entry kept. cacheFlag is set even for an empty list.
    /// </summary>
    public void SetShopItemsDic(List<IAPShopItem> list)
    {
        Debug.LogError("shop Item Call");
        for (int i = 0; i < list.Count; i++)
        {
            if (shopItemsDic.ContainsKey(list[i].productId))
            {
                Debug.LogError("reset shop item：" + list[i].productId);
            }
            else
            {
                shopItemsDic.Add(list[i].productId, list[i]);
                Debug.Log("shop item：" + list[i].productId + "  " + list[i].price);
            }
        }
        cacheFlag = true;
    }

    /// <summary>
    /// Store callback overload that also carries a message; the message is dropped and the plain
    /// handler runs.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        OnInitializeFailed(error);
    }
    float price;
    /// <summary>
    /// An id not in the table leaves price at its previous value: buying a listed item at 4.99 and
    /// then an unlisted one still reports 4.99.
    /// </summary>
    public void GetPrice(string _str)
    {
        if (getPriceDic.ContainsKey(_str))
        {
            price = getPriceDic[_str];
        }
    }
}

/// <summary>
/// Wrapper so a list of IAPShopItem can pass through JsonUtility, which does not serialize a
/// top-level list.
/// </summary>
[System.Serializable]
public class ShopList
{
    public List<IAPShopItem> shopitemList;
}

/// <summary>
/// One shop entry; InitPrice fills productId, price with the store's localized price text, and
/// currencyCode.
/// </summary>
[System.Serializable]
public class IAPShopItem
{
    public string productId;
    public string price;
    public string priceAmount;
    public string currencyCode;
}
