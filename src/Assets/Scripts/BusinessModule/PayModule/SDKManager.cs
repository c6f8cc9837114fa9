/*
 * Lazily created single instance; Inst and inst return the same object. It holds the purchase
 * hand-off, the review flow, placeholder ad and login calls, and tracking-point storage. A
 * purchase keeps one pending set of product id, order number and callback. RMBBuy overwrites that
 * set, so a new purchase replaces an earlier unfinished one. Success and failure both clear it.
 * The IAPManager component is created on first use on its own object. Tracking points are loaded
 * from ReadWrite once, cached in lists, and every change rewrites the whole comma-joined string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Google.Play.Review;
using UnityEngine;

/// <summary>
/// 第三方SDK入口：应用内购买(经 IAPManager/UnityEngine.Purchasing)、商店评价(Google Play 评价流程)、激励视频、Google 登录、埋点。
/// 购买流程：服务器下单(DateHandle.GetOrderNum) -> RMBBuy 发起商店购买(订单号作 payload) -> 商店成功回调 RMBBuyCallBack 把 订单号、收据 交给下单时的回调(向服务器验单发货)，
/// 失败回调 RMBBuyCallBackFail 丢弃这次购买。商品id：商店表ShopItem的id 5..12 依价格对应 buyItem 下标 (id - 5)，其余id没有商品。
/// 埋点：id 依次记入存档(ReadWrite.Point)，随心跳/登录上报(GetPointStr)，上报成功后清空(ClearPoint)；BuryThePointOnce 的点每个存档只记一次(ReadWrite.PointOnce)。
/// </summary>
public class SDKManager
{
    private static SDKManager instance;

    public static SDKManager Inst
    {
        get
        {
            if (instance == null)
            {
                instance = new SDKManager();
            }
            return instance;
        }
    }

    public static SDKManager inst
    {
        get { return Inst; }
    }

    /// <summary>
    /// 商店商品id(前8个依价格对应商店表 ShopItem 的 id 5..12：钻石包、月卡；价格见 IAPManager.InitPrice)
    /// </summary>
    public readonly string[] buyItem =
    {
        "com.zombuilder.gem60", "com.zombuilder.gem300", "com.zombuilder.gem600", "com.zombuilder.gem1200",
        "com.zombuilder.gem3000", "com.zombuilder.gem6000", "com.zombuilder.supportpack1", "com.zombuilder.supportpackpro1",
        "com.zombuilder.gem2000", "com.zombuilder.level10", "com.zombuilder.level20", "com.zombuilder.level30",
        "com.zombuilder.level40", "com.zombuilder.level50", "com.zombuilder.level60", "com.zombuilder.level70",
        "com.zombuilder.level80", "com.zombuilder.level90", "com.zombuilder.level100", "com.zombuilder.level110",
        "com.zombuilder.level120", "com.zombuilder.level130", "com.zombuilder.level140", "com.zombuilder.level150",
        "com.zombuilder.level160", "com.zombuilder.level170", "com.zombuilder.level180", "com.zombuilder.level190",
        "com.zombuilder.level200", "com.zombuilder.activity.vip", "com.zombuilder.activity.startpack",
        "com.zombuilder.activity.coinpack", "com.zombuilder.activity.rebuildpack", "com.zombuilder.activity.discountpack",
        "com.zombuilder.activity.piggybank",
    };

    private IAPManager iap;
    /// <summary>
    /// Cached pending point ids; null until Points first reads the save.
    /// </summary>
    private List<string> points;
    /// <summary>
    /// Ids already recorded once, loaded the same way as points.
    /// </summary>
    private List<string> pointsOnce;

    /// <summary>正在进行的购买</summary>
    private string pendingProductId;
    private string pendingOrderNum;
    /// <summary>
    /// Receives the order number and the store receipt, in that order.
    /// </summary>
    private CallBack<string, string> pendingCallBack;

    private IAPManager IAP
    {
        get
        {
            if (iap == null)
            {
                GameObject go = new GameObject("IAPManager");
                // Kept across scene loads, so the purchase handler outlives scene changes.
                UnityEngine.Object.DontDestroyOnLoad(go);
                iap = go.AddComponent<IAPManager>();
            }
            return iap;
        }
    }

    #region 购买
    /// <summary>
    /// 商店表id 对应的商店商品id(没有返回 null)
    /// </summary>
    private string ProductId(int _shopId)
    {
        // For example, shop id 7 gives buyItem[2]. Ids below 5 or above 12 give null, so entries
        // from index 8 on are never returned here.
        return _shopId >= 5 && _shopId <= 12 ? buyItem[_shopId - 5] : null;
    }

    /// <summary>
    /// 商店里该商品的价格信息(商店尚未初始化或没有该商品时为 null，调用方改用表里的价格)
    /// </summary>
    public IAPShopItem GetShopItem(int _shopId)
    {
        string productId = ProductId(_shopId);
        if (productId == null) return null;
        // TryGetValue leaves item null when the store has no such product.
        IAP.ShopItemsDic.TryGetValue(productId, out IAPShopItem item);
        return item;
    }

    /// <summary>
    /// 发起商店购买：_orderNum 为服务器订单号；成功后以 (订单号, 收据) 调用 _call
    /// </summary>
    public void RMBBuy(int _shopId, string _orderNum, CallBack<string, string> _call)
    {
        string productId = ProductId(_shopId);
        if (productId == null)
        {
            DebugGame.LogError("商店没有该商品：" + _shopId);
            // An unknown id goes down the failure path: any pending purchase is cleared and UINet
            // is hidden.
            RMBBuyCallBackFail();
            return;
        }
        // Pending state is stored before BuyProductID, so a callback raised during that call
        // already finds it.
        pendingProductId = productId;
        pendingOrderNum = _orderNum;
        pendingCallBack = _call;
        IAP.BuyProductID(productId, _orderNum);
    }

    /// <summary>
    /// 商店购买成功
    /// </summary>
    public void RMBBuyCallBack(string _productId, string _receipt)
    {
        // Callbacks with no pending purchase or a different product id are only logged, and the
        // pending state is left as it is.
        if (pendingCallBack == null || _productId != pendingProductId)
        {
            DebugGame.LogError("收到未发起的购买回调：" + _productId);
            return;
        }
        CallBack<string, string> call = pendingCallBack;
        string orderNum = pendingOrderNum;
        // State is cleared before the callback runs, from local copies, so the callback can start
        // a new purchase without that one being wiped afterwards.
        ClearPending();
        call(orderNum, _receipt);
    }

    /// <summary>
    /// 商店购买失败或取消
    /// </summary>
    public void RMBBuyCallBackFail()
    {
        // Logs an empty product id when nothing was pending.
        DebugGame.Log("购买未完成：" + pendingProductId);
        ClearPending();
        UIManager.Hide<UINet>();
    }

    private void ClearPending()
    {
        pendingProductId = null;
        pendingOrderNum = null;
        pendingCallBack = null;
    }

    /// <summary>
    /// 购买验证埋点(归因统计)：只记录，不发送
    /// </summary>
    public void IapPoint(string _publicKey, string _signature, string _purchaseData, string _price, string _currency)
    {
        DebugGame.Log("IAP埋点 " + _price + " " + _currency + " " + _purchaseData);
    }

    /// <summary>
    /// Facebook 购买事件：只记录，不发送
    /// </summary>
    public void Facebook_IAP(string _packageName, float _price, string _currency)
    {
        DebugGame.Log("Facebook IAP " + _packageName + " " + _price + " " + _currency);
    }
    #endregion

    #region 评价
    /// <summary>
    /// 低星评价：只记录评价结果，不跳转商店
    /// </summary>
    public void Evaluate()
    {
        DebugGame.Log("评价：低星，不跳转商店");
    }

    /// <summary>
    /// 高星评价：拉起 Google Play 应用内评价流程
    /// </summary>
    public void EvaluateJump()
    {
        // Runs on the MonoBehaviourRuntime singleton because this plain class cannot start
        // coroutines itself.
        MonoSingleton<MonoBehaviourRuntime>.Instance.StartCoroutine(ReviewFlow());
    }

    private IEnumerator ReviewFlow()
    {
        ReviewManager reviewManager = new ReviewManager();
        var request = reviewManager.RequestReviewFlow();
        yield return request;
        // A failed request stops before the launch. The launch's error is only logged.
        if (request.Error != ReviewErrorCode.NoError)
        {
            DebugGame.LogError("评价流程请求失败 " + request.Error);
            yield break;
        }
        var launch = reviewManager.LaunchReviewFlow(request.GetResult());
        yield return launch;
        DebugGame.Log("评价流程结束 " + launch.Error);
    }
    #endregion

    #region 广告、登录
    /// <summary>
    /// 激励视频：没有广告网络时不播放、不发奖励
    /// </summary>
    public void ShowVideoAD(Action _rewarded)
    {
        DebugGame.Log("激励视频不可用：没有广告网络");
    }

    /// <summary>
    /// Google 登录(绑定账号前)：没有 Play 游戏服务时以本机账号登录成功
    /// </summary>
    public void GooglePlayLogin(Action _success, Action _fail)
    {
        DebugGame.Log("Google 登录：本机账号");
        //登录得到的 Google 账号 id，绑定与之后的登录都带上它
        ReadWrite.Inst.UserID.Write("google-" + SystemInfo.deviceUniqueIdentifier);
        _success?.Invoke();
    }
    #endregion

    #region 埋点
    private List<string> Points
    {
        get
        {
            // Loaded on first access only. Later reads use the cached list, so a change made to
            // the saved value elsewhere is not seen.
            if (points == null) points = Split(ReadWrite.Inst.Point.Read(true));
            return points;
        }
    }

    private List<string> PointsOnce
    {
        get
        {
            if (pointsOnce == null) pointsOnce = Split(ReadWrite.Inst.PointOnce.Read(true));
            return pointsOnce;
        }
    }

    private static List<string> Split(string _str)
    {
        List<string> list = new List<string>();
        // Null or empty gives an empty list rather than one empty entry. For example, "3,7" gives
        // 3 and 7.
        if (!string.IsNullOrEmpty(_str)) list.AddRange(_str.Split(','));
        return list;
    }

    /// <summary>
    /// 埋点
    /// </summary>
    public void BuryThePoint(int _id)
    {
        Points.Add(_id.ToString());
        // Every call appends, duplicates included, and rewrites the whole saved string. For
        // example, points 3,7 followed by BuryThePoint(9) saves "3,7,9".
        ReadWrite.Inst.Point.Write(string.Join(",", Points));
    }

    /// <summary>
    /// 按表埋点：_key 在 _keys 中的位置对应 _pointIds 中的埋点 id；_once 为 true 时只记一次
    /// </summary>
    public void BuryThePoint(int _key, List<int> _keys, List<int> _pointIds, bool _once = false)
    {
        // _keys and _pointIds are parallel lists. For example, key 20 at index 1 of _keys records
        // _pointIds[1]. A missing key, or a _pointIds list too short for that index, records
        // nothing.
        int index = _keys.IndexOf(_key);
        if (index < 0 || index >= _pointIds.Count) return;
        if (_once) BuryThePointOnce(_pointIds[index]);
        else BuryThePoint(_pointIds[index]);
    }

    /// <summary>
    /// 只记一次的埋点
    /// </summary>
    public void BuryThePointOnce(int _id)
    {
        string id = _id.ToString();
        // The once-list is saved before the point is buried, and the id still goes through
        // BuryThePoint, so it also appears in GetPointStr.
        if (PointsOnce.Contains(id)) return;
        PointsOnce.Add(id);
        ReadWrite.Inst.PointOnce.Write(string.Join(",", PointsOnce));
        BuryThePoint(_id);
    }

    /// <summary>
    /// 待上报的埋点("id,id,...")
    /// </summary>
    public string GetPointStr()
    {
        // Empty string when nothing is pending.
        return string.Join(",", Points);
    }

    /// <summary>
    /// 上报成功后清空埋点
    /// </summary>
    public void ClearPoint()
    {
        Points.Clear();
        // Clears the cache and the saved string together so they stay in step.
        ReadWrite.Inst.Point.Write("");
    }
    #endregion
}
