/*
 * Keeps the client copy of shop state taken from server replies and login data, and stores each
 * server-given count of remaining seconds as an absolute end time on Now. Countdowns and
 * availability checks compare those end times with the current time. Reply handlers store values
 * and then post UI events through GlobalNotifier. Level gift visibility is rebuilt from the
 * TLevelGiftPack table against the checkpoint level and the list of bought ids. ShopProp is not a
 * MonoBehaviour, so its Start and Update run only when other code calls them; Update rolls the
 * daily free-ad reset forward.
 */
using System.Collections.Generic;
using CS;
using UnityEngine;

/// <summary>
/// 商店数据: 订单, 看广告次数(免费抽卡/付费广告钻石), 商店刷新列表, 等级礼包, 贪吃蛇礼包, 新人礼包
/// 数值都来自服务器(登录的用户信息与各接口回包), 倒计时在本地按真实时间递减.
/// </summary>
public class ShopProp
{
    /// <summary>
    /// Static readonly, so the instance is read from Singleton&lt;ShopProp&gt; once and shared by
    /// every caller.
    /// </summary>
    public static readonly ShopProp Inst = Singleton<ShopProp>.Inst;

    /// <summary>
    /// 每日免费广告次数上限
    /// </summary>
    const int ShopAdMax = 6;

    /// <summary>
    /// realtimeSinceStartup ignores Time.timeScale. Every end time here is Now plus server seconds
    /// and is read back as end minus Now. Example: 90 s received at Now 1000 gives end 1090, and at
    /// Now 1030 there are 60 s left.
    /// </summary>
    float Now { get { return Time.realtimeSinceStartup; } }

    /// <summary>
    /// 下单(真实货币商品), 支付完成后回调 (订单号, 支付数据)
    /// </summary>
    public void GetOrderNum(int _shopId, CallBack<string, string> _call)
    {
        DateHandle.Inst.GetOrderNum(_shopId, _call);
    }

    #region 看广告抽卡
    /// <summary>
    /// 今日已看广告次数
    /// </summary>
    public int ShopAdWatchNum;
    /// <summary>
    /// 抽卡保底次数
    /// </summary>
    public int minimumGuaranteeNumber;
    /// <summary>
    /// 免费抽卡红点
    /// </summary>
    public bool IsTips;
    /// <summary>
    /// 第二个免费红点
    /// </summary>
    public bool IsTipsTwo;
    /// <summary>
    /// 商店已打开过(已查看)
    /// </summary>
    public bool IsVerify;
    /// <summary>
    /// 广告冷却结束时间
    /// </summary>
    float adCoolingEnd;
    /// <summary>
    /// 今日重置时间
    /// </summary>
    float dayResetEnd;

    /// <summary>
    /// 可以看广告(冷却结束且次数未满)
    /// </summary>
    public bool isBuyStart { get { return ShopAdWatchNum < ShopAdMax && Now >= adCoolingEnd; } }

    /// <summary>
    /// 广告次数与冷却
    /// </summary>
    /// <param name="_remainNum">已看次数</param>
    /// <param name="_remainTime">冷却剩余秒</param>
    /// <param name="_sysRes">系统时间(今日剩余秒)</param>
    public void StartShopADTime(int _remainNum, int _remainTime, SysRes _sysRes = null)
    {
        // The clamp keeps the count in 0..6 so the limit check in isBuyStart holds. A server value
        // of 9 is stored as 6, which means no ads are left.
        ShopAdWatchNum = Mathf.Clamp(_remainNum, 0, ShopAdMax);
        // A negative remaining time counts as zero, so the cooldown is over at once.
        adCoolingEnd = Now + Mathf.Max(0, _remainTime);
        // Without SysRes the previous reset time is kept. If it was never set it stays 0, and
        // Update treats 0 as no reset scheduled.
        if (_sysRes != null)
            dayResetEnd = Now + Mathf.Max(0, _sysRes.todayRemainTime);
        RefreshTips();
    }

    void RefreshTips()
    {
        // The red dot mirrors isBuyStart at this moment. Event 2 asks the main UI to redraw.
        IsTips = isBuyStart;
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(2));
    }

    /// <summary>
    /// 免费次数重置倒计时
    /// </summary>
    public string GetDayADTime()
    {
        // While a cooldown runs and ads remain, the countdown shows the cooldown. Otherwise it
        // shows the time to the daily reset. Example: with 6 of 6 watched, the reset time is shown
        // even during a cooldown.
        float remain = Now < adCoolingEnd && ShopAdWatchNum < ShopAdMax ? adCoolingEnd - Now : dayResetEnd - Now;
        return PublicFunction.GetTimeStr_Three(Mathf.Max(0, remain), " ");
    }
    #endregion

    #region 付费广告(钻石)
    int dAdNumber;
    float dAdEnd;
    /// <summary>
    /// 付费广告已领取次数
    /// </summary>
    public int getDAdNumber { get { return dAdNumber; } }
    /// <summary>
    /// 付费广告可领取
    /// </summary>
    public bool isPayDAd { get { return Now >= dAdEnd; } }
    /// <summary>
    /// 付费广告红点
    /// </summary>
    public bool getDAdTipe { get { return isPayDAd; } }
    /// <summary>
    /// 付费广告冷却倒计时
    /// </summary>
    public string DAdCountTime { get { return PublicFunction.GetTimeStr_Three(Mathf.Max(0, dAdEnd - Now), " "); } }

    /// <summary>
    /// The count is stored unclamped. Availability (isPayDAd) depends only on the cooldown end
    /// time, not on this count.
    /// </summary>
    public void SetDAdInfo(int _num, int _remainTime)
    {
        dAdNumber = _num;
        dAdEnd = Now + Mathf.Max(0, _remainTime);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(2));
    }
    #endregion

    #region 商店刷新列表
    /// <summary>
    /// Starts as an empty array so ListDtoRes and the loop in SetListDtoResDate work before the
    /// first reply arrives.
    /// </summary>
    listDtoRes[] listDtoResArray = new listDtoRes[0];
    /// <summary>
    /// 商店刷新物品
    /// </summary>
    public listDtoRes[] ListDtoRes { get { return listDtoResArray; } }
    public int remainRefresh;
    float refreshCoolingEnd;

    public void GetShopList(ShopListDate _data)
    {
        // A null reply leaves the previous list and timers unchanged.
        if (_data == null)
            return;
        // A missing list becomes an empty array, so readers never see null.
        listDtoResArray = _data.shopListDtos ?? new listDtoRes[0];
        remainRefresh = _data.remainRefresh;
        refreshCoolingEnd = Now + Mathf.Max(0, _data.remainCooling);
        GlobalNotifier.Notify(EventProp.UIShopEvent.Name, new EventProp.UIShopEvent(2));
    }

    /// <summary>
    /// 刷新商店的回包：同商店列表，另带刷新后剩余钻石
    /// </summary>
    public void GetShopList(RefreshItemDate _data)
    {
        if (_data == null)
            return;
        // The assignment sets PlayerProp.Inst.Coin to the remaining diamonds, and its value is
        // passed on, so the player and the map money are updated from one number.
        MapManagerProp.Inst.ControlMapMoney((int)(PlayerProp.Inst.Coin = _data.remainDiamond));
        // Wraps the refresh reply as a ShopListDate so list storage and the shop event are handled
        // only by the other overload.
        GetShopList(new ShopListDate { remainRefresh = _data.remainRefresh, remainCooling = _data.remainCooling, shopListDtos = _data.shopListDtos });
    }

    /// <summary>
    /// 物品已购买
    /// </summary>
    public void SetListDtoResDate(int _itemIndex)
    {
        // Every entry whose itemIndex matches is marked with status 1. If none match, nothing
        // changes, but the shop event is still sent.
        foreach (listDtoRes item in listDtoResArray)
        {
            if (item.itemIndex == _itemIndex)
                item.status = 1;
        }
        GlobalNotifier.Notify(EventProp.UIShopEvent.Name, new EventProp.UIShopEvent(2));
    }
    #endregion

    #region 等级礼包
    /// <summary>
    /// Bought ids may be pack IDs or CommodityIDs, so RefreshDisplayGbIDs checks both.
    /// </summary>
    List<int> buyLevelGiftIds = new List<int>();
    /// <summary>
    /// 当前可以显示(已解锁未购买)的等级礼包
    /// </summary>
    public List<int> displayGbIDs = new List<int>();
    /// <summary>
    /// 显示商店礼包提示后就不再自动弹出
    /// </summary>
    public bool IsLevelGiftTipe
    {
        // Persisted through ReadWrite, with 1 for true and 0 for false.
        get { return ReadWrite.Inst.IsLevelGiftTipe.Read() == 1; }
        set { ReadWrite.Inst.IsLevelGiftTipe.Write(value ? 1 : 0); }
    }
    /// <summary>
    /// 主界面商店按钮(礼包飞入的位置)
    /// </summary>
    public Transform UIMain2ShopTran;

    /// <summary>
    /// 已购买的等级礼包
    /// </summary>
    public void InitLevelGitBagData(int[] _levelSet)
    {
        // The server list replaces the old one rather than merging with it. Null means nothing has
        // been bought.
        buyLevelGiftIds.Clear();
        if (_levelSet != null)
            buyLevelGiftIds.AddRange(_levelSet);
        RefreshDisplayGbIDs();
    }

    /// <summary>
    /// 重新计算可显示的等级礼包: 关卡等级达到且未购买
    /// </summary>
    public void RefreshDisplayGbIDs()
    {
        displayGbIDs.Clear();
        //TableManager 不加载此表，Lookup 才会按需加载
        if (TLevelGiftPackReader.dataCount == 0) TLevelGiftPackReader.Load();
        List<int> keys = TLevelGiftPackReader.GetAllKey();
        // Sorting makes displayGbIDs follow ascending table keys. Example: keys 3, 1, 2 are
        // visited in the order 1, 2, 3.
        keys.Sort();
        foreach (int key in keys)
        {
            TLevelGiftPack pack = TLevelGiftPackReader.Lookup(key);
            // A pack shows once its Level is at or below the checkpoint level and neither id is in
            // the bought list. Example: at level 5, a level 5 pack shows and a level 6 pack does
            // not.
            if (pack.Level <= CheckpointProp.Inst.Level && !buyLevelGiftIds.Contains(pack.ID) && !buyLevelGiftIds.Contains(pack.CommodityID))
                displayGbIDs.Add(pack.ID);
        }
    }

    /// <summary>
    /// 关卡升级后解锁新的等级礼包
    /// </summary>
    public void LevelGitBagUnlock()
    {
        int before = displayGbIDs.Count;
        RefreshDisplayGbIDs();
        // The popup opens only on a net increase in the count, so a refresh that adds and removes
        // the same number of packs opens nothing.
        if (displayGbIDs.Count > before)
        {
            // The flag is cleared before the popup opens so that the shop gift tip can show again.
            IsLevelGiftTipe = false;
            UIManager.Show<UILevelGift>();
        }
    }

    /// <summary>
    /// 等级礼包已购买
    /// </summary>
    public void ReceiveLevelGitBag(int _shopId)
    {
        // The check keeps duplicate ids out of the list.
        if (!buyLevelGiftIds.Contains(_shopId))
            buyLevelGiftIds.Add(_shopId);
        RefreshDisplayGbIDs();
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(30));
    }

    /// <summary>
    /// 等级礼包获得的卡牌
    /// </summary>
    public void ObtainLevelGiftDealWith(PayLevelGiftCallData _data)
    {
        // A missing reply or an empty card list is ignored.
        if (_data == null || _data.tcardList == null || _data.tcardList.Length == 0)
            return;
        CardManage.Inst.ObtainCardDataDealWith(ToCardList(_data.tcardList));
    }

    /// <summary>
    /// Copies each field into the card-extract type so CardManage can handle gift cards. A null
    /// input gives an empty array.
    /// </summary>
    static TCardExtractCallbackDataTcardList[] ToCardList(LevelGiftCard[] _cards)
    {
        if (_cards == null)
            return new TCardExtractCallbackDataTcardList[0];
        TCardExtractCallbackDataTcardList[] list = new TCardExtractCallbackDataTcardList[_cards.Length];
        for (int i = 0; i < _cards.Length; i++)
        {
            TCardExtractCallbackDataTcardList card = new TCardExtractCallbackDataTcardList();
            card.id = _cards[i].id;
            card.currentNum = _cards[i].currentNum;
            card.totalNum = _cards[i].totalNum;
            card.order = _cards[i].order;
            list[i] = card;
        }
        return list;
    }

    /// <summary>
    /// 新手引导结束后卡牌界面的购买提示
    /// </summary>
    public bool IsGuideOver;
    /// <summary>
    /// 当前可以购买礼包(有未购买的等级礼包)
    /// </summary>
    public bool IsCouldBuy { get { return displayGbIDs.Count > 0; } }
    #endregion

    #region 贪吃蛇礼包
    /// <summary>
    /// 已领取到的格子(0 未开始, 24 全部领取)
    /// </summary>
    public int SnakeProgress;
    /// <summary>
    /// 当前显示的第一格
    /// </summary>
    public int Snakehead;
    /// <summary>
    /// 移动动画还要走的格数
    /// </summary>
    public int SnakeReplayTime;
    /// <summary>
    /// 移动动画进行中
    /// </summary>
    public bool IsSnakeTweenStart;
    int snakeId;
    float snakeEnd;

    /// <summary>
    /// 活动结束或全部领取
    /// </summary>
    public bool IsSnakeClosed { get { return snakeId <= 0 || SnakeProgress >= 24 || Now >= snakeEnd; } }

    /// <summary>
    /// 下一格商品
    /// </summary>
    public ShopSnake ShopSnake
    {
        get
        {
            // The next cell is SnakeProgress + 1, clamped to 1..row count. Example: progress 24
            // with 24 rows looks up 24. An empty table looks up 1. A missing row yields a default
            // ShopSnake.
            ShopSnake snake = ShopSnakeReader.Lookup(Mathf.Clamp(SnakeProgress + 1, 1, Mathf.Max(1, ShopSnakeReader.dataCount)));
            return snake ?? new ShopSnake();
        }
    }

    public void GetJson_Snake(PlayerUserGreedySnakeGift _data)
    {
        if (_data == null)
            return;
        snakeId = _data.greedySnakeId;
        snakeEnd = Now + Mathf.Max(0, _data.gsRemainTime);
        // Only the head moves here. SnakeProgress is not set by this reply.
        Set_Snakehead();
    }

    /// <summary>
    /// 剩余秒数
    /// </summary>
    public float GetSnakeRemainTime()
    {
        // The result goes below zero once time is up.
        return snakeEnd - Now;
    }

    /// <summary>
    /// 蛇头跟随领取进度(最多到第20格)
    /// </summary>
    public void Set_Snakehead()
    {
        // The head sits two cells behind progress, within 0..20. Example: progress 10 gives 8,
        // progress 1 gives 0, and progress 24 gives 20.
        Snakehead = Mathf.Clamp(SnakeProgress - 2, 0, 20);
    }

    /// <summary>
    /// SnakeProgress must already hold the new value, because this method never changes it.
    /// </summary>
    public void Set_PresentationRewardsTwo_Snake(LevelGiftCard[] _cards, TChipData[] _chips)
    {
        ShowRewards(_cards, _chips);
        int before = Snakehead;
        Set_Snakehead();
        // The step count is the new head minus the old one, and the old head is put back for the
        // animation to walk from. Example: head 3 and progress 6 give a new head of 4, so the
        // replay is 1 and the head stays at 3.
        SnakeReplayTime = Snakehead - before;
        Snakehead = before;
    }
    #endregion

    #region 新人礼包
    /// <summary>
    /// 当前新人礼包商品id: 0 未触发  -1 已结束
    /// </summary>
    public int newplayer_id;
    float newPlayerEnd;

    /// <summary>
    /// An id of 0 (not triggered) or -1 (ended) closes the gift. A positive id also closes once the
    /// end time has passed.
    /// </summary>
    public bool IsNewPlayerClose { get { return newplayer_id == 0 || newplayer_id == -1 || Now >= newPlayerEnd; } }

    public void GetJson_NewPlayer(PlayerUserNewPlayerGift _data)
    {
        if (_data == null)
            return;
        newplayer_id = _data.shopId;
        Set_Newplayer_remaintime(_data.remainTime);
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(42));
    }

    public void Set_Newplayer_remaintime(int _remainTime)
    {
        newPlayerEnd = Now + Mathf.Max(0, _remainTime);
    }

    /// <summary>
    /// 剩余秒数; 到时关闭
    /// </summary>
    public float Get_NewPlayerRemaintime()
    {
        float remain = newPlayerEnd - Now;
        // The first read after expiry with a live id marks it -1 and sends event 30 once. Later
        // reads see -1 and skip this step.
        if (remain <= 0 && newplayer_id > 0)
        {
            newplayer_id = -1;
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(30));
        }
        return Mathf.Max(0, remain);
    }

    public void Set_PresentationRewardsTwo_NewPlayer(LevelGiftCard[] _cards)
    {
        ShowRewards(_cards, null);
    }
    #endregion

    /// <summary>
    /// Cards and chips are first added through the handlers that show nothing. Each one becomes a
    /// reward entry of kind 5 for a card or 1 for a chip. A single popup opens only if there is at
    /// least one entry.
    /// </summary>
    void ShowRewards(LevelGiftCard[] _cards, TChipData[] _chips)
    {
        List<PresentationRewards> list = new List<PresentationRewards>();
        if (_cards != null && _cards.Length > 0)
        {
            CardManage.Inst.ObtainCardDataDealWith_NoShow(ToCardList(_cards));
            foreach (LevelGiftCard card in _cards)
            {
                TCard table = TCardReader.Lookup(card.id);
                // Rarity falls back to 0 when the card has no table row.
                list.Add(new PresentationRewards(5, card.id, table != null ? table.Rarity : 0, card.order, card.currentNum));
            }
        }
        if (_chips != null && _chips.Length > 0)
        {
            ChipProp.Inst.Callback_ObtainChip_ShopAd_NoShow(new List<TChipData>(_chips));
            foreach (TChipData chip in _chips)
            {
                TChip table = TChipReader.Lookup(chip.id);
                list.Add(new PresentationRewards(1, chip.id, table != null ? table.Rarity : 0, chip.upgrade, chip.currentNum));
            }
        }
        if (list.Count > 0)
            UIManager.Show<UIPresentationRewardsTwo>(new UIPresentationRewardsMessage(list));
    }

    public void Start()
    {
        // Rebuilds the visible level gifts and the red dot from state already stored.
        RefreshDisplayGbIDs();
        RefreshTips();
    }

    /// <summary>
    /// 每帧: 冷却结束时刷新红点
    /// </summary>
    public void Update()
    {
        bool tips = isBuyStart;
        // The red dot is refreshed only when availability flips and the shop has not been viewed,
        // so the UI is not notified every frame.
        if (tips != IsTips && !IsVerify)
            RefreshTips();
        // A value of 0 means no reset is scheduled. After the reset, the next one is set 86400 s
        // after the frame that detects it, the count and viewed flag are cleared, and the red dot
        // is recomputed.
        if (dayResetEnd > 0 && Now >= dayResetEnd)
        {
            dayResetEnd = Now + 24 * 3600;
            ShopAdWatchNum = 0;
            IsVerify = false;
            RefreshTips();
        }
    }
}
