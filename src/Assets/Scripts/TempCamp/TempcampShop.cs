/*
 * Holds the temporary camp shop state: the VIP flag, the list of bought shop IDs, an ad-reward
 * countdown and a pig counter kept in the map data. InitData seeds this state from the server's
 * activity info, and RefreshADData applies each later ad result. Update calls RefreshAD every
 * frame to turn the local timestamp saved at the last ad update into a countdown string and an
 * availability flag. GiftBagSuccessfulPurchase resolves a bought shop ID to a gift-pack row,
 * grants that pack's rewards through other singletons, then records the ID and notifies the UI.
 * Awake has to run before GetPigAmount, because pigFx stays 0 until Awake sets it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reward entry: Type 1 to 12 selects the gift pack's ArticleNumberN field, and Number is the
/// amount taken from it.
/// </summary>
public class TempCampShopItem
{
    public int Type;
    public int Number;
}

//商城数据
public class TempcampShop
{
    /// <summary>
    /// Static readonly, so the shared instance is fetched once when the class is first initialized.
    /// </summary>
    public static readonly TempcampShop Inst = Singleton<TempcampShop>.Inst;

    /// <summary>
    /// Both properties read through TempCampProp on every access, so they always reflect that
    /// object's current data.
    /// </summary>
    private TempcampMap MapData { get { return TempCampProp.Inst.MapData; } }
    private TempcampConfig config { get { return TempCampProp.Inst.config; } }

    private List<int> notPurchaseIDs = new List<int>();

    private bool isVIP = false;
    public bool IsVIP { get { return isVIP; } }

    /// <summary>
    /// Stays null until InitData runs, so ISCanPurchase and GiftBagSuccessfulPurchase must not be
    /// called before it.
    /// </summary>
    private List<int> purchaseIDs;

    /// <summary>
    /// Remaining ad uses. It is 6 until server data replaces it, and RefreshAD stops treating the
    /// ad as available once it reaches 0.
    /// </summary>
    private int adNumber = 6;
    public int AdNumber { get { return adNumber; } }

    /// <summary>
    /// Length of the countdown in seconds, counted from the moment stored in countDownADTime.
    /// </summary>
    private int adRewardStartTime;
    public int AdRewardStartTime { get { return adRewardStartTime; } }

    //开始计算时间
    private string countDownADTime = "0";

    public string CountDownADTimestr { get { return countDownADTimestr; } }
    //倒计时显示   
    private string countDownADTimestr = "";

    //是否已购买广告奖励
    private bool isAdBuy = false;
    public bool IsAdBuy { get { return isAdBuy; } }

    /// <summary>
    /// Formatted remaining time while the countdown runs; empty once it has finished.
    /// </summary>
    public string ADCountDownStr = "";

    /// <summary>
    /// Set to true whenever the ad becomes available and cleared when a new countdown starts.
    /// </summary>
    public bool IsTips = false;

    /// <summary>
    /// Reciprocal of the pig capacity, so pigNum * pigFx gives a fill fraction. For example, a
    /// capacity of 20 gives 0.05, and 5 pigs then give 0.25.
    /// </summary>
    private float pigFx;

    public void Awake()
    {
        pigFx = 1f / config.pigNum[0];
    }

    public void Start()
    {

    }

    /// <summary>
    /// Copies shopIds into a new list, so later Adds do not change _info. It passes _isBuy false,
    /// so loading the initial data never grants slot coins.
    /// </summary>
    public void InitData(CS.UserActivityInfo _info)
    {
        isVIP = _info.vipB;
        purchaseIDs = new List<int>(_info.shopIds);
        // Uses the same format as the "now" string in RefreshAD, so the two timestamps are
        // compared in the same form.
        countDownADTime = System.DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        RefreshADData(_info.adDtoRes, false );

    }

    /// <summary>
    /// Dispatches on _data.type. Any reward goes into item, and a type not handled here leaves
    /// item.Number at 0, so no reward effects play.
    /// </summary>
    public void RefreshADData(CS.ActivityADData _data, bool _isBuy = true)
    {
        List<TempCampShopItem> list = new List<TempCampShopItem>();

        TempCampShopItem item = new TempCampShopItem();

        int val;

        switch (_data.type)
        {
            // Replaces the count and the countdown length, and restarts the countdown from now. A
            // positive num locks the ad and clears the tip. Otherwise the ad becomes available if
            // any uses remain. Event 8 fires in both of those cases.
            case "ad_0"://开始广告保护

                adNumber = _data.count;
                adRewardStartTime = _data.num;
                countDownADTime = System.DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");

                if (adRewardStartTime > 0)
                {
                    isAdBuy = false;
                    IsTips = false;
                    GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(8));
                }
                else
                {
                    if (adNumber > 0)
                    {
                        isAdBuy = true;
                        IsTips = true;
                        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(8));
                    }
                }

                // Coins are granted only for a real purchase that the server marked successful,
                // never during InitData.
                if (_isBuy && _data.success)
                {
                    TempCampSlotMachine.Inst.ControlSlotMachine(TempCampProp.Inst.config.SlotCoinOne);

                    item.Type = 7;
                    item.Number = TempCampProp.Inst.config.SlotCoinOne;
                }

                break;
            case "ad_1"://广告金币
            case "ad_2"://广告金币
                                        
                // The assignment inside the argument sets PlayerProp's coins to the server's num
                // and also passes that same value to ControlMapMoney. This branch does not check
                // _data.success.
                MapManagerProp.Inst.ControlMapMoney(PlayerProp.Inst.Coin = _data.num);

                // ad_1 grants SlotCoinTwo and ad_2 grants SlotCoinThree.
                val = (_data.type == "ad_1") ? TempCampProp.Inst.config.SlotCoinTwo : TempCampProp.Inst.config.SlotCoinThree;

                TempCampSlotMachine.Inst.ControlSlotMachine(val);

                item.Type = 7;
                item.Number = val;

                break;
        }

        
        // Only a nonzero reward plays the fly tween, refreshes the kept time and plays the reward
        // sound.
        if (item.Number > 0)
        {
            list.Add(item);
            DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, item.Number);
            TempCampProp.Inst.KeepTimeCalculateRefresh();
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.GetReward);
        }

        // Recomputes the flags and the countdown string right away, so the UI does not wait for
        // the next Update.
        RefreshAD();
    }

    public void Update()
    {
        RefreshAD();
    }

    public void Exit()
    {

    }

    int pigNum {
        get { return MapData.pigNum; }
    }

    /// <summary>
    /// Adding clamps at capacity: with a capacity of 20, 18 pigs plus 5 gives 20. Passing false
    /// resets the counter to 0 and ignores _num.
    /// </summary>
    public void ControlPigNum(int _num, bool _isAdd = true)
    {
        if (_isAdd)
        {
            MapData.pigNum = Mathf.Min(config.pigNum[0], pigNum + _num);
        }
        else
        {
            MapData.pigNum = 0;
        }       
    }

    /// <summary>
    /// True once the counter has reached capacity; ControlPigNum's clamp keeps it from going past.
    /// </summary>
    public bool IsPigMax()
    {
        return pigNum >= config.pigNum[0];
    }

    //未完成比例
    public float GetPigAmount()
    {
        return pigNum * pigFx;
    }

    //未完成数量
    public string GetPigAmountStr()
    {
        return pigNum + "/" + config.pigNum[0];
    }

    //完成数量
    public int GetPigNum()
    {
        // How many pigs are still missing before the counter is full: a capacity of 20 with 15
        // pigs gives 5.
        return config.pigNum[0] - pigNum;
    }

    /// <summary>
    /// Requests an order number for product 39, then PostPayGiftBag posts the recharge with that
    /// order's name and payload.
    /// </summary>
    public void GetPigBuy()
    {
        ShopProp.Inst.GetOrderNum(39, PostPayGiftBag);
    }

    void PostPayGiftBag(string _name, string _payLoad)
    {
        // The callback reports tracking point 951 after the post completes.
        DateHandle.Inst.PostActivityPayRecharge(_name, _payLoad,
            () => {
                SDKManager.inst.BuryThePoint(951);
            });
    }



    //判断商品是购买过
    public bool ISCanPurchase(int _shopid)
    {
        // _shopid must match a gift pack's CommodityID, because temp is used below without a null
        // check.
        TempCampGiftPack temp = ShopIdGetID(_shopid);

        // A pack can be bought only if it has not been bought yet and the current level is
        // strictly above the pack's level.
        return !purchaseIDs.Contains(_shopid) && TempCampProp.Inst.Level > temp.Level;
    }

    //购买成功
    public void GiftBagSuccessfulPurchase(CS.ActivityPayData _data)
    {
        // The pack is found by CommodityID but the switch uses the pack's ID. If no pack matches,
        // no rewards are granted, but the ID is still recorded and the UI is still notified.
        TempCampGiftPack temp = ShopIdGetID(_data.shopId);

        if (temp != null)
        {
            switch (temp.ID)
            {
                case (int)TempcampShopType.VipBag://月卡

                    isVIP = true;

                    GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(4));

                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.vip, 0, null, 0f, 0f, 0);

                    break;
                case (int)TempcampShopType.ScienceBag: //科技礼包
                    // Adds each of the six science types from ArticleNumber1 to 6. Only the last
                    // call passes true as its final argument, so whatever that flag triggers
                    // happens once, after all six points are added.
                    TempCampScienceProp.Inst.ControlSciencePoint(TempcampScienceEnum.WeaponUp, temp.ArticleNumber1, true, false);
                    TempCampScienceProp.Inst.ControlSciencePoint(TempcampScienceEnum.MolotovUp, temp.ArticleNumber2, true, false);
                    TempCampScienceProp.Inst.ControlSciencePoint(TempcampScienceEnum.SnowUp, temp.ArticleNumber3, true, false);
                    TempCampScienceProp.Inst.ControlSciencePoint(TempcampScienceEnum.MoneyDown, temp.ArticleNumber4, true, false);
                    TempCampScienceProp.Inst.ControlSciencePoint(TempcampScienceEnum.ZombieHpDown, temp.ArticleNumber5, true, false);
                    TempCampScienceProp.Inst.ControlSciencePoint(TempcampScienceEnum.ZombieSpeedDown, temp.ArticleNumber6, true, true);

                    // Plays one fly tween for each of the science types 1 to 6, whatever the
                    // amounts are.
                    for (int i = 0; i < 6; i++)
                    {
                        DoTweenManager.Inst.UITween_Ueattifly_TempCampSciencePoint(6, i + 1);
                    }

                    TempCampScienceProp.Inst.RefreshRed();

                    GlobalNotifier.Notify(EventProp.RefreshTempcampScienceEvent.Name, new EventProp.RefreshTempcampScienceEvent(0));

                    break;
                case (int)TempcampShopType.SlotMachineBag://老虎机礼包
                    TempCampSlotMachine.Inst.ControlSlotMachine(temp.ArticleNumber7);

                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, temp.ArticleNumber7);

                    break;
                case (int)TempcampShopType.CommonBag://老虎机核心礼包
                    TempCampSlotMachine.Inst.ControlCore(temp.ArticleNumber8);

                    TempCampSlotMachine.Inst.ControlSlotMachine(temp.ArticleNumber7);

                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, temp.ArticleNumber7);
                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.core, temp.ArticleNumber8);

                    break;

                case (int)TempcampShopType.TenRandomBag://限时礼包科技点
                    // Each of the ArticleNumber10 points goes to a random type in 0 to 5, since
                    // Random.Range's int maximum is exclusive. The array counts hits, so tweens
                    // play only for types that got any. For example, rolls of 2, 2 and 5 give
                    // array[2]=2 and array[5]=1, so tweens play for 3 and 6.
                    int[] array = new int[6];
                    for (int i = 0; i < temp.ArticleNumber10; i++)
                    {
                        int num = Random.Range(0, 6);
                        array[num]++;
                        TempCampScienceProp.Inst.ControlSciencePoint((TempcampScienceEnum)num, 1, true, false);
                    }

                    TempCampScienceProp.Inst.RefreshRed();

                    GlobalNotifier.Notify(EventProp.RefreshTempcampScienceEvent.Name, new EventProp.RefreshTempcampScienceEvent(0));

                    for (int i = 0; i < array.Length; i++)
                    {
                        if(array[i] > 0)
                        {
                            DoTweenManager.Inst.UITween_Ueattifly_TempCampSciencePoint(6, i + 1);
                        }
                    }

                    TempCampSlotMachine.Inst.ControlSlotMachine(temp.ArticleNumber7);

                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, temp.ArticleNumber7);

                    break;
                case (int)TempcampShopType.SellDiamondsBag://卖钻石

                    // The gain is taken before the coins are overwritten: with 100 coins and
                    // remainDiamond 250, num1 is 150 and drives the tween.
                    int num1 = _data.remainDiamond - (int)PlayerProp.Inst.Coin;

                    MapManagerProp.Inst.ControlMapMoney(PlayerProp.Inst.Coin = _data.remainDiamond);

                    DoTweenManager.Inst.UITween_Ueattifly(1, num1, 0, 0);
                    break;
                case (int)TempcampShopType.SlotMachineFive:

                    // Grants pigNum[1] slot coins, empties the pig counter and raises event 3.
                    TempCampSlotMachine.Inst.ControlSlotMachine(TempCampProp.Inst.config.pigNum[1]);
                    ControlPigNum(0,false);
                    GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(3));
                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, TempCampProp.Inst.config.pigNum[1]);
                    break;
            }
        }

        // The contains check keeps purchaseIDs free of duplicates.
        if (!purchaseIDs.Contains(_data.shopId))
        {
            purchaseIDs.Add(_data.shopId);

        }

        GlobalNotifier.Notify(EventProp.UITempCampShopEvent.Name, new EventProp.UITempCampShopEvent(0));
        TempCampProp.Inst.KeepTimeCalculateRefresh();

        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.GetReward);
    }

    //礼包获得道具转化
    void TempCampShopItemData(TempCampGiftPack temp)
    {
        // Splits the pack's comma list. Each token "1" to "12" takes the matching ArticleNumber
        // field. Unknown tokens, including ones with spaces, and zero amounts are dropped. For
        // example, "7,8" with ArticleNumber7=500 and ArticleNumber8=0 yields one item. The result
        // is shown in UIActivityGetShow unless the pack ID is 6.
        string[] array = temp.ArticleTypes.Split(',');

        List<TempCampShopItem> list = new List<TempCampShopItem>(); 

        for (int i = 0; i < array.Length; i++)
        {
            TempCampShopItem item = new TempCampShopItem();

            switch (array[i])
            {
                case "1":
                    item.Type = 1;
                    item.Number = temp.ArticleNumber1;
                    break;
                case "2":
                    item.Type = 2;
                    item.Number = temp.ArticleNumber2;
                    break;
                case "3":
                    item.Type = 3;
                    item.Number = temp.ArticleNumber3;
                    break;
                case "4":
                    item.Type = 4;
                    item.Number = temp.ArticleNumber4;
                    break;
                case "5":
                    item.Type = 5;
                    item.Number = temp.ArticleNumber5;
                    break;
                case "6":
                    item.Type = 6;
                    item.Number = temp.ArticleNumber6;
                    break;
                case "7":
                    item.Type = 7;
                    item.Number = temp.ArticleNumber7;
                    break;
                case "8":
                    item.Type = 8;
                    item.Number = temp.ArticleNumber8;
                    break;
                case "9":
                    item.Type = 9;
                    item.Number = temp.ArticleNumber9;
                    break;
                case "10":
                    item.Type = 10;
                    item.Number = temp.ArticleNumber10;
                    break;
                case "11":
                    item.Type = 11;
                    item.Number = temp.ArticleNumber11;
                    break;
                case "12":
                    item.Type = 12;
                    item.Number = temp.ArticleNumber12;
                    break;
            }
            if(item.Number > 0 )
            {
                list.Add(item);
            }
        }

        if(temp.ID != 6)
        {
            UIManager.Show<UIActivityGetShow>(list);
        }
        
    }
    //首充奖励显示
    public List<TempCampShopItem> GetTempCampShopItemData(TempCampGiftPack temp)
    {
        // Builds the same filtered list as TempCampShopItemData but returns it to the caller
        // instead of showing a window.
        string[] array = temp.ArticleTypes.Split(',');

        List<TempCampShopItem> list = new List<TempCampShopItem>();

        for (int i = 0; i < array.Length; i++)
        {
            TempCampShopItem item = new TempCampShopItem();

            switch (array[i])
            {
                case "1":
                    item.Type = 1;
                    item.Number = temp.ArticleNumber1;
                    break;
                case "2":
                    item.Type = 2;
                    item.Number = temp.ArticleNumber2;
                    break;
                case "3":
                    item.Type = 3;
                    item.Number = temp.ArticleNumber3;
                    break;
                case "4":
                    item.Type = 4;
                    item.Number = temp.ArticleNumber4;
                    break;
                case "5":
                    item.Type = 5;
                    item.Number = temp.ArticleNumber5;
                    break;
                case "6":
                    item.Type = 6;
                    item.Number = temp.ArticleNumber6;
                    break;
                case "7":
                    item.Type = 7;
                    item.Number = temp.ArticleNumber7;
                    break;
                case "8":
                    item.Type = 8;
                    item.Number = temp.ArticleNumber8;
                    break;
                case "9":
                    item.Type = 9;
                    item.Number = temp.ArticleNumber9;
                    break;
                case "10":
                    item.Type = 10;
                    item.Number = temp.ArticleNumber10;
                    break;
                case "11":
                    item.Type = 11;
                    item.Number = temp.ArticleNumber11;
                    break;
                case "12":
                    item.Type = 12;
                    item.Number = temp.ArticleNumber12;
                    break;
            }
            if (item.Number > 0)
            {
                list.Add(item);
            }
        }

        return list;
    }

    //ID正向
    TempCampGiftPack ShopIdGetID(int _shopId)
    {
        // Scans all gift-pack keys in order, returns the first pack whose CommodityID matches, and
        // returns null if none does.
        List<int> keys = TempCampGiftPackReader.GetAllKey();

        for (int i = 0; i < keys.Count; i++)
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(keys[i]);

            if (temp.CommodityID == _shopId)
            {
                return temp;
            }
        }

        return null;
    }

    //显示广告时长
    public void RefreshAD()
    {
        // Ends availability as soon as no ad uses remain.
        if(isAdBuy == true)
        {
            if(adNumber <= 0)
            {
                isAdBuy = false;
            }
        }

        if (isAdBuy == false)
        {
            // Elapsed seconds since the last ad update. test is the time left: with a length of
            // 300 and 120 seconds elapsed, it is 180. When it reaches 0 or below and uses remain,
            // the ad becomes available; because isAdBuy then stays true, event 8 fires once per
            // change rather than every frame.
            float timeInSeconds = (float)PublicFunction.CompareTimeWithSecond(System.DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), countDownADTime);

            int test = (int)(adRewardStartTime - timeInSeconds);

            if (test <= 0)
            {
                if (adNumber > 0)
                {
                    isAdBuy = true;
                    IsTips = true;
                    GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(8));
                }
                ADCountDownStr = "";
            }
            else
            {
                ADCountDownStr = PublicFunction.GetTime(test);
            }
        }
    }

    //通过商品ID查询价格
    public string GetCommodityPrices(int _shopId)
    {
        // Returns the store price followed by the currency code, or an empty string when the SDK
        // has no item for this ID.
        IAPShopItem shopItem = SDKManager.Inst.GetShopItem(_shopId);

        if(shopItem != null)
        {
            return shopItem.price + " " + shopItem.currencyCode;
        }

        return "";
    }
}
