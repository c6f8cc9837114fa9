/*
 * Tracks the state of one rotating shop offer in the 46–59 shop range: which entry is current,
 * whether it is shown, a progress count toward a per-shop maximum, and a countdown. Server data
 * comes in through Start, SuperPigActivationDataHandle and SuperPigBuyDataHandle, which overwrite
 * the shop, reveal flag and remaining time. ActivateDiamondPig resets progress for a new entry.
 * UpdatePigSchedule adds progress, caps it, sets the buy flag, mirrors the count into
 * ShopManager.PigNum and derives the diamonds shown. UpdateTime must be polled and measures
 * elapsed seconds from startTime, which Start, HideDiamondPig and SuperPigActivationDataHandle
 * restamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DiamondPigProp
{
    /// <summary>
    /// Shared instance; every caller reads and writes the same offer state through it.
    /// </summary>
    public static readonly DiamondPigProp Inst = Singleton<DiamondPigProp>.Inst;

    /// <summary>
    /// 储存当前活动所在商品ID（商店id）
    /// </summary>
    private int currentShopID;

    /// <summary>
    /// 储存当前活动所在商品ID（表格id）
    /// </summary>
    private int currentID;

    /// <summary>
    /// 钻石猪当前归属商店ID（46-59商店id）
    /// </summary>
    public int CurrentShopID
    {
        get { return currentShopID; }
    }

    /// <summary>
    /// Table row ID looked up from the shop ID via GetShopTabele; set together with currentShopID
    /// in Start, ActivateDiamondPig and SuperPigActivationDataHandle.
    /// </summary>
    public int CurrentID
    {
        get { return currentID; }
    }

    /// <summary>
    /// 钻石猪 总进度
    /// </summary>
    private int currentSchedule = 0;

    /// <summary>
    /// 钻石猪 总进度
    /// </summary>
    public int CurrentSchedule
    {
        get { return currentSchedule; }
    }

    /// <summary>
    /// Diamonds shown for the current progress: AwardNum times Schedule, floored, in
    /// UpdatePigSchedule; ActivateDiamondPig resets it to 0.
    /// </summary>
    public int CurrentDiamond = 0;

    /// <summary>
    /// Progress ratio currentSchedule / ScheduleMax, or 0 when progress is 0 or less.
    /// </summary>
    public float Schedule = 0;

    /// <summary>
    /// Read from DiamondPigScheduleMaxs at index currentShopID - 46.
    /// </summary>
    public float ScheduleMax = 0;

    /// <summary>
    /// 钻石猪 暗示使用
    /// </summary>
    public bool isHint = false;

    /// <summary>
    /// 钻石猪 当前活动表格数据
    /// </summary>
    public ShopCoordination CurrentShopCoordination = null;

    /// <summary>
    /// 钻石猪 超级猪满第一次激活
    /// </summary>
    private bool ISsuperPigActivation = false;

    /// <summary>
    /// 钻石猪 当前状态。
    /// </summary>
    private bool isReveal = false;

    public bool IsReveal
    {
        get { return isReveal; }
    }

    /// <summary>
    /// 超级猪 是否可购买
    /// </summary>
    private bool isCanBuy = false;

    public bool IsCanBuy
    {
        get { return isCanBuy; }
    }

    /// <summary>
    /// 钻石猪 剩余时间（s）。0永久出现。-1 未激活或者 购买后隐藏24小时的时候的时间.
    /// </summary>
    private int remainTime = -1;

    public int RemainTime
    {
        get { return remainTime; }
    }

    /// <summary>
    /// 起始时间
    /// </summary>
    private string startTime;

    /// <summary>
    /// 剩余时间
    /// </summary>
    private int currentTime;

    /// <summary>
    /// Loads server state. A shopId of -1 ends the offer and returns early, leaving the other
    /// fields as they were. A null payload or shopId 0 falls back to shop 46 with no countdown,
    /// shown only if ShopManager reports 46 unlocked. Otherwise the payload supplies shop and time,
    /// and a remainTime of -1 forces it shown regardless of spB.
    /// </summary>
    public void Start(CS.SupperPig _data)
    {
        //避免获取数据的时候在钻石猪出现的时候跳入无钻石猪页面.  
        isHint = true;

        if (_data != null && _data.shopId == -1)//-1表示结束.
        {
            currentShopID = -1;
            isReveal = false;
            return;
        }
        else if (_data == null || _data.shopId == 0)
        {
            currentShopID = 46;
            currentID = ShopManager.Inst.GetShopTabele(currentShopID).ID;
            isReveal = ShopManager.Inst.IsUnlockList(46);
            remainTime = -1;
        }
        else
        {
            currentShopID = _data.shopId;
            currentID = ShopManager.Inst.GetShopTabele(currentShopID).ID;
            remainTime = _data.remainTime;
            if (remainTime == -1)
            {
                isReveal = true;
            }
            else
            {
                isReveal = _data.spB;
            }
        }

        CurrentShopCoordination = ShopManager.Inst.GetShopTabele(currentShopID);
        // Countdown origin; remainTime is measured from this moment.
        startTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        currentSchedule = ShopManager.Inst.PigNum;

        ISsuperPigActivation = false;

        // Passing 0 recomputes ScheduleMax, buy flag and diamonds from the reloaded PigNum without
        // adding progress.
        UpdatePigSchedule(0);
    }



    public void UpdateTime()
    {
        // No countdown runs after the offer has ended, before any start time exists, or while
        // remainTime is -1.
        if (currentShopID == -1 || string.IsNullOrEmpty(startTime) || remainTime == -1)
        {
            return;
        }

        // Seconds left are remainTime minus seconds elapsed since startTime; for example
        // remainTime 3600 with 4000 s elapsed gives -400, which triggers expiry.
        currentTime = remainTime - (int)PublicFunction.CompareTimeWithSecond(DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), startTime);
        if (currentTime <= 0)
        {
            // On expiry a shown offer is hidden through ShopManager, while a hidden one is brought
            // back as shop 53.
            if (isReveal)
            {
                ShopManager.Inst.Hide_Pig(currentShopID);
            }
            else
            {
                TimeActivateDiamondPig();
            }

            GlobalNotifier.Notify(EventProp.UIDiamondPigEvent.Name, new EventProp.UIDiamondPigEvent(0));
        }
    }

    /// <summary>
    /// 钻石猪 消失 
    /// </summary>
    public void HideDiamondPig(int _shopid)
    {
        DebugGame.LogError("钻石猪 消失 " + _shopid);
        isReveal = false;
        // Hidden for 24 hours (86400 s) from now; because isReveal is now false, UpdateTime calls
        // TimeActivateDiamondPig once this elapses.
        remainTime = 24 * 3600;
        startTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        UIManager.Hide<UIDiamondPig>();
    }

    /// <summary>
    /// 钻石猪 定时出现
    /// </summary>
    private void TimeActivateDiamondPig()
    {
        // Only currentShopID changes here; currentID and CurrentShopCoordination keep their
        // earlier values until another handler sets them.
        currentShopID = 53;
        ShopManager.Inst.Open_Pig(currentShopID);
    }

    /// <summary>
    /// 激活一次 钻石猪
    /// 购买购短以后会调用.
    /// </summary>
    public void ActivateDiamondPig(int _shopId)
    {
        isHint = true;
        DebugGame.LogError("钻石猪 出现 " + _shopId);
        currentShopID = _shopId;
        currentID = ShopManager.Inst.GetShopTabele(currentShopID).ID;
        isReveal = true;
        remainTime = -1;
        // Progress is zeroed both here and in ShopManager so Start later reloads 0.
        ShopManager.Inst.PigNum = currentSchedule = 0;
        CurrentShopCoordination = ShopManager.Inst.GetShopTabele(currentShopID);
        ISsuperPigActivation = false;
        CurrentDiamond = 0;
        // With progress at 0 this leaves isCanBuy false for any positive maximum.
        UpdatePigSchedule(0);

        // Two lists of 14 entries each, passed with the current shop ID to the SDK tracking call.
        List<int> pigShopList = new List<int>()
        {
            46,47,48,49,50,51,52,53,54,55,56,57,58,59
        };
        List<int> revealList = new List<int>()
        {
            1286,1287,1288,1289,1290,1291,1292,1293,1294,1295,1296,1297,1298,1299
        };
        SDKManager.inst.BuryThePoint(currentShopID, pigShopList, revealList, true);

    }
    /// <summary>
    /// 对钻石猪进度条进行赋值
    /// </summary>
    /// <param name="_number"></param>
    public void UpdatePigSchedule(int _number)
    {
        // A hidden offer keeps its progress unchanged.
        if (!isReveal)
        {
            return;
        }

        // Shop IDs 46–59 map to indexes 0–13; for example shop 53 uses index 7.
        int num = currentShopID - 46;
        int shopScheDuleMax = GameProp.Inst.MyGameConfig.DiamondPigScheduleMaxs[num];

        ScheduleMax = shopScheDuleMax;

        currentSchedule += _number;
        // On first reaching the maximum, a shown offer with no countdown tells DateHandle once and
        // sets the latch; in either case progress is capped and buying enabled. Example: max 100,
        // progress 95, _number 10 gives 105, capped to 100. Once the latch is set, this branch is
        // skipped, so no cap is applied.
        if (currentSchedule >= shopScheDuleMax && ISsuperPigActivation == false)//主线中循环的钻石猪
        {
            if (isReveal && remainTime == -1)
            {
                //超级猪激活
                ISsuperPigActivation = true;
                DateHandle.Inst.SuperPigActivation(currentShopID);

                //超级猪被激活时打点
                List<int> pigShopList = new List<int>()
                    {
                        46,47,48,49,50,51,52,53,54,55,56,57,58,59
                    };
                List<int> revealList = new List<int>()
                    {
                        1314,1315,1316,1317,1318,1319,1320,1321,1322,1323,1324,1325,1326,1327
                    };
                SDKManager.inst.BuryThePoint(currentShopID, pigShopList, revealList, true);
            }

            //超级猪进度条满了，显示购买选项
            currentSchedule = shopScheDuleMax;
            isCanBuy = true;
        }

        // Below the maximum buying is disabled; at or above it the flag keeps its previous value.
        if (currentSchedule < shopScheDuleMax)
        {
            isCanBuy = false;
        }

        ShopManager.Inst.PigNum = currentSchedule;

        // AwardNum is text; if it is not numeric, Schedule and CurrentDiamond keep their old
        // values. Example: AwardNum 500 and progress 30 of 120 give Schedule 0.25 and
        // CurrentDiamond 125.
        if (PublicFunction.IsNumberic(CurrentShopCoordination.AwardNum))
        {
            int num2 = int.Parse(CurrentShopCoordination.AwardNum);
            if (currentSchedule > 0)
            {
                Schedule = (float)currentSchedule / (float)shopScheDuleMax;
            }
            else
            {
                Schedule = 0f;
            }
            CurrentDiamond = (int)Math.Floor(num2 * Schedule);
        }
        GlobalNotifier.Notify(EventProp.UIDiamondPigEvent.Name, new EventProp.UIDiamondPigEvent(0));
    }

    /// <summary>
    /// 处理超级猪显示的后台数据
    /// </summary>
    /// <param name="_data"></param>
    public void SuperPigActivationDataHandle(CS.SuperPigActivationData _data)
    {
        // Applies the server's activation reply: the entry becomes shown with the given countdown
        // starting now, buying is enabled and the latch is cleared.
        currentShopID = _data.shopId;
        currentID = ShopManager.Inst.GetShopTabele(currentShopID).ID;
        remainTime = _data.remainTime;
        isReveal = true;
        startTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");

        CurrentShopCoordination = ShopManager.Inst.GetShopTabele(currentShopID);

        ISsuperPigActivation = false;
        isCanBuy = true;
        GlobalNotifier.Notify(EventProp.UIDiamondPigEvent.Name, new EventProp.UIDiamondPigEvent(0));
    }

    /// <summary>
    /// Sends a tracking event for the buy tap, then requests an order number for the current shop,
    /// passing SuperPigBuy to forward the returned name and payload to DateHandle.
    /// </summary>
    public void SuperPigBuyClick()
    {
        //超级猪点击购买.
        List<int> pigShopList = new List<int>()
                {
                    46,47,48,49,50,51,52,53,54,55,56,57,58,59
                };
        List<int> revealList = new List<int>()
                {
                    1342,1343,1344,1345,1346,1347,1348,1349,1350,1351,1352,1353,1354,1355
                };
        SDKManager.inst.BuryThePoint(Inst.CurrentShopID, pigShopList, revealList, true);
        
        ShopProp.Inst.GetOrderNum(currentShopID, SuperPigBuy);
    }

    /// <summary>
    /// 超级猪购买
    /// </summary>
    void SuperPigBuy(string _name, string _payLoad)
    {
        DateHandle.Inst.SuperPigBuy(_name, _payLoad, null);
    }

    public string GetCountDown()
    {
        float nowCut;
        nowCut = (float)PublicFunction.CompareTimeWithSecond(DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), startTime);
        // Same elapsed-time calculation as UpdateTime, truncated to whole seconds and formatted by
        // PublicFunction.GetTime.
        return  PublicFunction.GetTime((int)(remainTime - nowCut));
    }

    /// <summary>
    /// 处理超级猪购买的后台回调
    /// </summary>
    /// <param name="_data"></param>
    public void SuperPigBuyDataHandle(CS.SuperPigBuyData _data)
    {
        // Difference between the server's diamond total and the local balance, for example 1200
        // against 1000 gives 200, used as the amount for the fly-in tween.
        int reduceIncome = _data.diamond - (int)PlayerProp.Inst.Coin;
        PlayerProp.Inst.Coin = _data.diamond;
        MapManagerProp.Inst.ControlMapMoney((float)(int)PlayerProp.Inst.Coin);
        DoTweenManager.Inst.UITween_Ueattifly(1, reduceIncome, 0f, 0f);

        isReveal = _data.spB;
        // The server decides whether the next entry is shown; ShopManager moves the offer from the
        // old shop to the new one.
        ShopManager.Inst.Buy_Pig(_data.oldShopId, _data.shopId, isReveal);
        remainTime = _data.remainTime;
        GlobalNotifier.Notify(EventProp.UIDiamondPigEvent.Name, new EventProp.UIDiamondPigEvent(0));
    }
}
