/*
 * Manages purchasable packs described by ShopCoordination table rows. Awake indexes rows with
 * nonzero Effect by trigger type, pack Type and vanishing type, builds a priority order for
 * pop-ups, and restores bought and unlocked IDs from persisted low data. Start and UnlockTrigger
 * test each row listed under a trigger type against game state through IsUnlock and UnlockStatic,
 * cap the results per pack Type, and pass them to TriggerGetList, which dispatches by PackEnum to
 * the Trigger_* handlers. Those handlers fill shared lists (currentList, unlockList, popUpListCur
 * and unlockUIList), and OpenPopUpUI drains those lists one window per call. Awake must run before
 * Start, because Start reads the trigger index that Awake builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ShopManager
{
    public static readonly ShopManager Inst = Singleton<ShopManager>.Inst;

    // 已获取的物品列表
    List<int> currentList = new List<int>();
    /// <summary>
    /// Holds ShopCoordination table IDs rather than shop IDs, because ControlBuyPack translates
    /// through GetShopTabele first. It is persisted as a comma string through BuyPack.
    /// </summary>
    List<int> buyList = new List<int>();
    /// <summary>
    /// Holds shop IDs, plus unlock-screen markers offset by 100000 from EnterUnlockUI. It is
    /// persisted through UnPack, and this class only ever adds to it.
    /// </summary>
    List<int> unlockList = new List<int>();

    /// <summary>
    /// Maps each trigger type to the table IDs whose Trigger1 or Trigger2 lists it. A row that
    /// names the same type in both lists appears twice, and UnlockTrigger's ContainsKey check skips
    /// the second entry.
    /// </summary>
    Dictionary<int, List<int>> triggerTypeDic = new Dictionary<int, List<int>>();
    /// <summary>
    /// Maps each pack Type to its table keys. UnlockTrigger uses this map to count rows of one Type
    /// already collected against UpperLimit.
    /// </summary>
    Dictionary<int, List<int>> typeDic = new Dictionary<int, List<int>>();
    /// <summary>
    /// Maps each vanishing type to table IDs. Unlike triggerTypeDic, a zero type is kept as a key.
    /// </summary>
    Dictionary<int, List<int>> vanishingDic = new Dictionary<int, List<int>>();

    /// <summary>
    /// Holds table IDs whose second Priority value is nonzero, in the order returned by
    /// PublicFunction.DicSortValuePour. SortPopUpUI uses this order as its template.
    /// </summary>
    List<int> popUpList = new List<int>(); // 弹出页面礼包


    // 最终触发弹出的解锁列表
    List<int> unlockUIList = new List<int>();
    /// <summary>
    /// Holds the shop IDs waiting for a pop-up window. OpenPopUpUI handles index 0 first.
    /// </summary>
    List<int> popUpListCur = new List<int>(); // 弹出页面礼包
    /// <summary>
    /// Set by the Time setter when the day changes. Nothing in this class resets it, so trigger
    /// type 5 stays satisfied for the rest of the session.
    /// </summary>
    private bool isOtherDay;

    /// <summary>
    /// The category that GetPackEnum returns for a shop ID. TriggerGetList has no case for
    /// diamond2000 or nul, so packs in those categories are never dispatched.
    /// </summary>
    public enum PackEnum
    {
        nul,
        firstPack,
        levelGift,
        newPlayer,
        growthFund,
        diamond2000,
        diamondPig,
    }
    /// <summary>
    /// The setter persists the value at once through WriteLowData, so every ControlBuyPack call is
    /// saved.
    /// </summary>
    string BuyPack
    {
        get => MapManagerProp.Inst.lowData.buyPack;
        set
        {
            MapManagerProp.Inst.lowData.buyPack = value;
            MapManagerProp.Inst.WriteLowData();
        }
    }
    string UnPack
    {
        get => MapManagerProp.Inst.lowData.unPack;
        set
        {
            MapManagerProp.Inst.lowData.unPack = value;
            MapManagerProp.Inst.WriteLowData();
        }
    }

    /// <summary>
    /// The setter compares day indexes using integer division by dayS. For example, with dayS
    /// 86400, an old time of 86399 gives day 0 and a new time of 86400 gives day 1. That change
    /// sets isOtherDay before UnlockTrigger(5) runs, so case 5 passes, and the new time is stored
    /// afterwards.
    /// </summary>
    public long Time
    {
        get => MapManagerProp.Inst.lowData.time;
        set
        {
            Debug.LogError(MapManagerProp.Inst.lowData.time + "  相比时间" + value);
            if ((MapManagerProp.Inst.lowData.time / GameProp.Inst.dayS) != (value / GameProp.Inst.dayS))
            {
                isOtherDay = true;
                Debug.LogError("跨过0点");
                UnlockTrigger(5);
            }
            MapManagerProp.Inst.lowData.time = value;
            MapManagerProp.Inst.WriteLowData();
        }
    }

    /// <summary>
    /// 控制购买礼包
    /// </summary>
    /// <param name="_shopID"></param>
    void ControlBuyPack(int _shopID, bool _isAdd)
    {
        // buyList stores table IDs, so the shop ID is translated first.
        int tID = GetShopTabele(_shopID).ID;
        if (_isAdd)
        {
            if (!buyList.Contains(tID)) buyList.Add(tID);
        }
        else
        {
            buyList.Remove(tID);
        }
        // Re-serializes and persists the whole list on every call, including when a removal found
        // nothing.
        string str = PublicFunction.ListIntToString(buyList);
        DebugGame.Log("购买礼包设置:" + _isAdd + "  " + _shopID + "   " + str);

        BuyPack = str;
    }

    /// <summary>
    /// 控制解锁
    /// </summary>
    /// <param name="_shopID"></param>
    void ControlUnlock(int _shopID)
    {
        // A duplicate ID returns early, which skips the write to persisted data.
        if (!unlockList.Contains(_shopID))
        {
            unlockList.Add(_shopID);
        }
        else
        {
            return;
        }
        string str = PublicFunction.ListIntToString(unlockList);

        UnPack = str;
    }
    /// <summary>
    /// 控制当前礼包
    /// </summary>
    /// <param name="_shopID"></param>
    void ControlCurPack(int _shopID, bool _isAdd)
    {
        // currentList lives only in memory, so after a restart it is rebuilt by the trigger pass
        // in Start.
        if (_isAdd)
        {
            if (!currentList.Contains(_shopID)) currentList.Add(_shopID);
        }
        else
        {
            currentList.Remove(_shopID);
        }
    }


    /// <summary>
    /// 启动执行
    /// </summary>
    public void Awake()
    {
        DebugGame.LogError("前置触发:商店:ShopManager");

        // Maps table ID to its pop-up priority, which is the second Priority value.
        Dictionary<int, int> popUPDic = new Dictionary<int, int>();
        foreach (int key in ShopCoordinationReader.GetAllKey())
        {
            ShopCoordination table = ShopCoordinationReader.Lookup(key);
            // Rows with Effect 0 are left out of every index, so they never trigger, vanish or pop
            // up.
            if (table.Effect != 0)
            {
                AddTypeDic(table.ID, table.Trigger1);
                AddTypeDic(table.ID, table.Trigger2);
                if (typeDic.ContainsKey(table.Type))
                {
                    typeDic[table.Type].Add(key);
                }
                else
                {
                    typeDic.Add(table.Type, new List<int> { key });
                }
                AddVanishingDic(table.ID, table.Vanishing);
                // Priority is a comma list whose second element is the pop-up priority. For
                // example, "3,5" yields 5 and the row is queued for sorting, while "3,0" is
                // skipped.
                List<int> prX = PublicFunction.SplitStringToInt(table.Priority, ',');
                if (prX[1] != 0)
                    popUPDic.Add(table.ID, prX[1]);
            }

        }

        foreach (int key in PublicFunction.DicSortValuePour(popUPDic).Keys)
        {
            popUpList.Add(key);
        }

        Debug.Log(BuyPack);
        Debug.Log(UnPack);
        // Each list is replaced only when its persisted string is non-null; otherwise it keeps its
        // empty initial value.
        if (BuyPack != null)
            buyList = PublicFunction.SplitStringToInt(BuyPack, ',');
        if (UnPack != null)
            unlockList = PublicFunction.SplitStringToInt(UnPack, ',');
    }
    /// <summary>
    /// 添加类型字典
    /// </summary>
    /// <param name="_str"></param>
    void AddTypeDic(int _shopID, string _str)
    {
        // For example, Trigger1 "1,3" on row 7 adds 7 under keys 1 and 3. Zero entries are dropped
        // because type 0 means no prerequisite.
        List<int> list = PublicFunction.SplitStringToInt(_str, ',');
        for (int i = 0; i < list.Count; i++)
        {
            int xx = list[i];
            if (xx == 0) continue;
            if (triggerTypeDic.ContainsKey(xx))
            {
                triggerTypeDic[xx].Add(_shopID);
            }
            else
            {
                triggerTypeDic.Add(xx, new List<int> { _shopID });
            }
        }
    }
    /// <summary>
    /// 添加消失字典
    /// </summary>
    /// <param name="_str"></param>
    void AddVanishingDic(int _shopID, string _str)
    {
        // Zero vanishing types are kept, unlike in AddTypeDic.
        List<int> list = PublicFunction.SplitStringToInt(_str, ',');
        for (int i = 0; i < list.Count; i++)
        {
            int xx = list[i];
            if (vanishingDic.ContainsKey(xx))
            {
                vanishingDic[xx].Add(_shopID);
            }
            else
            {
                vanishingDic.Add(xx, new List<int> { _shopID });
            }
        }
    }
    /// <summary>
    /// Evaluates every indexed trigger type with _isStart true, so types 12 to 14 fail here. All
    /// results go into one shared dictionary.
    /// </summary>
    public void Start()
    {
        DebugGame.LogError("启用触发:商店监听者:ShopManager");
        Dictionary<int, int> test = new Dictionary<int, int>();
        foreach (int key in triggerTypeDic.Keys)
        {
            // Type 15 runs last so that rows already collected under other types are skipped and
            // count toward each Type's UpperLimit before the type-15 rows are tested.
            if (key != 15)
                UnlockTrigger(key, test, true);
        }
        UnlockTrigger(15, test, true);
        DebugGame.LogError("可以解锁的商品" + test.Count);
        // Dispatches once, after every type has been collected.
        TriggerGetList(test);


        // If the first pack was queued during startup, flag it so that OpenPopUpUI shows it once
        // without needing the newPlayer close signal.
        if (popUpListCur.Contains(10004))
            isFirstSign2 = true;
    }
    /// <summary>
    /// 触发获取列表
    /// </summary>
    /// <param name="_get"></param>
    void TriggerGetList(Dictionary<int, int> _get)
    {
        foreach (KeyValuePair<int, int> item in _get)
        {
            // Keys are table IDs, the same kind of value buyList holds, so they can be compared
            // directly.
            if (buyList.Contains(item.Key)) continue;// 如果已经购买就不触发获取
            int shopID = ShopCoordinationReader.Lookup(item.Key).ShopID;
            PackEnum tempEnum = GetPackEnum(shopID);
            DebugGame.Log("触发购买的ID" + item + "   " + shopID + "   " + tempEnum);
            switch (tempEnum)
            {
                case PackEnum.growthFund:
                    Trigger_GrowthFund(shopID);
                    break;
                case PackEnum.diamondPig:
                    Trigger_Pig(shopID);
                    break;
                case PackEnum.firstPack:
                    Trigger_First();
                    break;
                case PackEnum.newPlayer:
                    Trigger_NewPlayer(shopID);
                    break;
                case PackEnum.levelGift:
                    Trigger_LevelGift(shopID);
                    break;
            }
        }
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    public void OpenPopUpUI()
    {
        // No pop-up opens during a guide or while any UI other than the base UI is open.
        if (GuideManager.Inst.isEnterGuide || GameProp.Inst.isGuide || !UIManager.Judge_IsOnlyBaseUI())
        {
            return;
        }
        if (popUpListCur.Count == 0 && unlockUIList.Count == 0)
        {
            return;
        }
        float time = UnityEngine.Time.time;
        // Debounces calls within 0.3 seconds of game time. For example, calls at 10.0 and 10.25
        // open only once.
        if (Mathf.Abs(time - openUITime) <= 0.3f)
            return;
        openUITime = time;
        // Sorting first ensures that the overload below takes the highest-priority queued pack.
        SortPopUpUI();
        OpenPopUpUI(PackEnum.nul);
    }
    float openUITime;

    /// <summary>
    /// 判断是否解锁
    /// </summary>
    /// <param name="_shopID"></param>
    /// <returns></returns>
    bool IsUnlock(int _shopID, int _tID = -1, bool _isStart = false)
    {
        // The default of -1 means the table row is found from the shop ID.
        if (_tID == -1)
            _tID = GetShopTabele(_shopID).ID;
        ShopCoordination table = ShopCoordinationReader.Lookup(_tID);
        if (buyList.Contains(table.ID)) return false;
        bool b1 = false, b2 = false;
        // Each of the two trigger lists needs at least one satisfied pair, and an empty list
        // leaves its flag false. Value lists are index-aligned with trigger lists. For example,
        // Trigger1 "1,3" with Value1 "5,10" passes when prosperity level is at least 5 or
        // checkpoint level is above 10.
        List<int> tr1 = PublicFunction.SplitStringToInt(table.Trigger1, ',');
        List<int> val1 = PublicFunction.SplitStringToInt(table.Value1, ',');
        for (int i = 0; i < tr1.Count; i++)
        {
            if (UnlockStatic(tr1[i], val1[i], _shopID, _isStart))
            {
                b1 = true;
                break;
            }
        }
        b2 = false;
        List<int> tr2 = PublicFunction.SplitStringToInt(table.Trigger2, ',');
        List<int> val2 = PublicFunction.SplitStringToInt(table.Value2, ',');
        for (int i = 0; i < tr2.Count; i++)
        {
            if (UnlockStatic(tr2[i], val2[i], _shopID, _isStart))
            {
                b2 = true;
                break;
            }
        }
        return b1 & b2;
    }

    public bool IsUnlockList(int _shopID)
    {
        DebugGame.Log("解锁  触发:" + _shopID);
        // Takes the shop ID directly, with no table translation, unlike IsBuyList.
        return unlockList.Contains(_shopID);

    }
    public bool IsBuyList(int _shopID)
    {
        return buyList.Contains(GetShopTabele(_shopID).ID);
    }

    /// <summary>
    /// 解锁静态 
    /// 0 代表无前置
    /// 1代表资产等级
    /// 2代表主线章节ID
    /// 3代表关卡ID
    /// 4代表商店ID
    /// 5代表每日刷新
    /// 11代表主线失败  使用：迷途之境 成长基金
    /// 12代表离线退出
    /// 13签到
    /// 14刷新CRI
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_value"></param>
    bool UnlockStatic(int _type, int _value, int _shopID, bool _isStart)
    {
        // Cases 2 and 3 need the value to be strictly exceeded, while case 1 accepts equality.
        // Case 4 looks up _value in buyList, so that value must be a table ID.
        switch (_type)
        {
            case 0:
                return true;
            case 1:
                return ProsperityProp.Inst.Level >= _value;
            case 2:
                return TaskProp.Inst.CurrentChapter > _value;
            case 3:
                return CheckpointProp.Inst.Level > _value;
            case 4:
                return buyList.Contains(_value);
            // Stays true after the first day change this session.
            case 5:
                return isOtherDay;
            case 11:
                // Matches only an exact fail count. For example, value 3 passes when failNum is 3
                // and fails at 4.
                return _value == CheckpointProp.Inst.failNum;
            case 12:
            case 13:
            case 14:
                //退出游戏那应该是 启动游戏 启动完成
                return !_isStart;
            // Passes only while no active pack's table Type equals _value.
            case 15:
                foreach (int item in currentList)
                {
                    if (GetShopTabele(item).Type == _value)
                        return false;
                }
                return true;
            // Passes when any unlocked ID's table Type equals _value.
            case 16:
                foreach (int item in unlockList)
                {
                    if (GetShopTabele(item).Type == _value)
                        return true;
                }
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// 解锁触发
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_value"></param>
    public void UnlockTrigger(int _type, int _value = 0)
    {
        DebugGame.LogError("商店解锁静触发   " + _type + "   " + _value);
        Dictionary<int, int> test = new Dictionary<int, int>();
        // _isStart is false here, so types 12 to 14 can pass when fired at runtime.
        UnlockTrigger(_type, test, false);
        TriggerGetList(test);
        // Only these trigger types try to open a pop-up immediately. Packs gained through other
        // types stay queued until a later OpenPopUpUI call.
        switch (_type)
        {
            case 1:
            case 4:
            case 5:
                OpenPopUpUI();
                break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 16:
                OpenPopUpUI();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 触发类型
    /// </summary>
    public void UnlockTrigger(int _type, Dictionary<int, int> _get, bool _isStart)
    {
        // Types with no listed rows do nothing.
        if (!triggerTypeDic.ContainsKey(_type)) return;
        // 这个类表触发某个功能的商品ID列表
        List<int> list = triggerTypeDic[_type];
        for (int i = 0; i < list.Count; i++)
        {
            //表对应自己要触发的商品ID
            int id = list[i];
            //表
            ShopCoordination table = ShopCoordinationReader.Lookup(id);
            if (_get.ContainsKey(id)) continue; //如果已经触发便跳下一个
            if (IsUnlock(table.ShopID, id, _isStart))
            {
                int curNum = 0;
                int type = table.Type;
                // Counts rows of the same Type already collected. For example, with UpperLimit 2
                // and two such rows present, a third is skipped. Every indexed row passed Awake's
                // Effect filter, so its Type key exists in typeDic.
                foreach (int item in typeDic[type])
                {
                    if (_get.ContainsKey(item))
                    {
                        curNum++;
                    }
                }
                if (curNum < table.UpperLimit)
                {
                    // The stored value is the Type, but TriggerGetList reads only the key.
                    _get.Add(id, ShopCoordinationReader.Lookup(id).Type);
                }
            }
        }
    }

    /// <summary>
    /// 消失触发
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_shopID"></param>
    public void VanishTrigger(int _type, int _shopID = 0)
    {
        if (!vanishingDic.ContainsKey(_type)) return;
        List<int> list = vanishingDic[_type];
        // Type 4 removes every listed pack from currentList, whatever _shopID is.
        if (_type == 4)
        {
            foreach (int item in list)
            {
                ControlCurPack(ShopCoordinationReader.Lookup(item).ShopID, false);
                Debug.LogError("通知关闭ID" + item);
            }
            return;
        }
        // Other types act only when the shop's table ID is listed under that type.
        if (!list.Contains(GetShopTabele(_shopID).ID)) return;
        switch (GetPackEnum(_shopID))
        {
            case PackEnum.firstPack:
                UIManager.Hide<UIFirstReward>();
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(44));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 购买礼包
    /// </summary>
    /// <param name="_shopID"></param>
    public void BuyPackage(int _shopID)
    {
        // Order matters here. The pack leaves currentList, the purchase is persisted, then
        // vanishing type 1 runs. Trigger type 4 runs last so that rows requiring a purchase see
        // the updated buyList.
        ControlCurPack(_shopID, false);
        ControlBuyPack(_shopID, true);
        VanishTrigger(1, _shopID);
        UnlockTrigger(4);

    }

    /// <summary>
    /// Scans every row and returns the first whose ShopID matches. If none matches, it returns the
    /// row with key 1.
    /// </summary>
    public ShopCoordination GetShopTabele(int _shopID)
    {
        foreach (int item in ShopCoordinationReader.GetAllKey())
        {

            ShopCoordination table = ShopCoordinationReader.Lookup(item);
            if (table.ShopID == _shopID)
            {
                return table;
            }
        }
        return ShopCoordinationReader.Lookup(1);
    }

    public string GetShopPrice(int _shopID, int _value = 0)
    {
        string str = "";
        // Prefers the store item's price and currency. Otherwise it takes entry _value from the
        // table's comma Price list, so "0.99,4.99" with _value 1 gives "4.99$".
        var IAPShopItem = SDKManager.Inst.GetShopItem(_shopID);
        if (IAPShopItem != null)
        {
            str = IAPShopItem.price + " " + IAPShopItem.currencyCode;
        }
        else
        {
            ShopCoordination table = GetShopTabele(_shopID);
            str = table.Price.Split(",")[_value] + "$";
        }


        return str;
    }

    #region 成长基金
    /// <summary>
    /// 成长基金
    /// </summary>
    /// <param name="_shopID"></param>
    public void Trigger_GrowthFund(int _shopID)
    {
        DebugGame.Log("触发:成长基金" + _shopID);

        // Re-adds the pack to currentList on every trigger, but the unlock and the unlock screen
        // below happen only once.
        ControlCurPack(_shopID, true);
        if (!unlockList.Contains(_shopID))
        {
            ControlUnlock(_shopID);

        }
        EnterUnlockUI(4);

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(48));
        // These two lists are parallel, pairing each shop ID with a point ID.
        List<int> shopIDs = new List<int> { 40, 42, 44 };
        List<int> pointIDs = new List<int> { 1356, 1357, 1358 };
        SDKManager.inst.BuryThePoint(_shopID, shopIDs, pointIDs, false);

    }

    public void GrowthFundAward(int _shopID)
    {
        DebugGame.Log("成长基金达成购买");
        BuyPackage(_shopID);

    }

    #endregion

    #region 钻石小猪
    /// <summary>
    /// 钻石小猪 弹窗更换的処理
    /// </summary>
    /// <param name="_shopID"></param>
    public void Trigger_Pig(int _shopID)
    {
        // Only shop 46 activates the pig. Other pig IDs dispatched here are ignored, as is shop 46
        // once it is unlocked.
        if (_shopID != 46) return;
        if (unlockList.Contains(_shopID))
        {
            return;
        };
        ControlCurPack(_shopID, true);
        ControlUnlock(_shopID);
        EnterUnlockUI(6);

        DebugGame.LogError("触发:钻石" + _shopID);

        DiamondPigProp.Inst.ActivateDiamondPig(_shopID);
        DateHandle.Inst.KeepTimeCalculateRefresh();

    }
    /// <summary>
    /// 开启弹出效果
    /// </summary>
    /// <param name="_shopID"></param>
    public void Open_Pig(int _shopID)
    {
        DiamondPigProp.Inst.ActivateDiamondPig(_shopID);
    }



    /// <summary>
    /// 有效钻石点击的处理 6 位前
    /// </summary>
    /// <param name="_shopID"></param>
    public void Buy_Pig(int _oldShopId, int _newShopId, bool _spB)
    {
        // The old pig is always hidden. Only when _spB is true is the new one shown and the old
        // one recorded as bought.
        Hide_Pig(_oldShopId);

        if (_spB)
        {
            Open_Pig(_newShopId);
            BuyPackage(_oldShopId);
        }
    }

    /// <summary>
    /// 隐藏钻石
    /// </summary>
    public void Hide_Pig(int _shopId)
    {
        DiamondPigProp.Inst.HideDiamondPig(_shopId);
    }


    /// <summary>
    /// The setter persists at once, like the other low-data properties.
    /// </summary>
    public int PigNum {
        get => MapManagerProp.Inst.lowData.pigNum;
        set
        {
            MapManagerProp.Inst.lowData.pigNum = value;
            MapManagerProp.Inst.WriteLowData();
        }
    }

    #endregion

    #region 首充礼包
    /// <summary>
    /// 首充礼包
    /// </summary>
    public void Trigger_First()
    {
        int shopID = 10004;
        DebugGame.LogError("触发:首充");

        // The unlock side effects run only on the first trigger, while the pop-up and current
        // entries are re-added every time.
        if (!unlockList.Contains(shopID))
        {
            ControlUnlock(shopID);
            SDKManager.inst.BuryThePointOnce(1230);
            MapManagerProp.Inst.lowData.isBuy = false;

        }
        ControlPopUp(shopID, true);
        ControlCurPack(shopID, true);
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(44));



    }
    public bool IsBuy {
        get => MapManagerProp.Inst.lowData.isBuy;
        set
        {
            // The assignment is ignored unless shop 10004 is currently active. When it is applied,
            // the first-reward state is refreshed.
            if (currentList.Contains(10004))
            {
                MapManagerProp.Inst.lowData.isBuy = value;
                MapManagerProp.Inst.WriteLowData();
                if (currentList.Contains(10004))
                {
                    FirstRewardProp.Inst.GetFirstRewardCurrentState(2);
                }
            }
        }
    }
    /// <summary>
    /// 首充礼包购买成功
    /// </summary>
    public void FirstBuyAward()
    {
        DebugGame.Log("达成首充奖励");
        // BuyPackage runs only inside the callback, after FirstChargeReward completes.
        DateHandle.Inst.FirstChargeReward(() =>
        {
            BuyPackage(10004);
        });
    }
    #endregion

    #region 新手礼包

    /// <summary>
    /// 新手作用
    /// </summary>
    /// <param name="_shopID"></param>
    public void Trigger_NewPlayer(int _shopID)
    {
        Debug.LogError("触发:新手礼包" + _shopID);
        // A newplayer_id of 0 posts the gift start and triggers only in the callback, -1 does
        // nothing, and any other value triggers immediately.
        if (ShopProp.Inst.newplayer_id == 0)
        {
            DateHandle.Inst.PostStartNewPlayerGift(_shopID.ToString(), () =>
            {
                Trigger_NewPlayer_Shop(_shopID);
            });
        }
        else if (ShopProp.Inst.newplayer_id == -1)
        {
            return;
        }
        else
        {
            Trigger_NewPlayer_Shop(_shopID);
        }
    }
    void Trigger_NewPlayer_Shop(int _shopID)
    {
        // The pop-up is queued only when the pack was not already current this session.
        if (!currentList.Contains(_shopID))
        {
            ControlPopUp(_shopID, true);
        }
        ControlCurPack(_shopID, true);

        if (!unlockList.Contains(_shopID))
        {
            ControlUnlock(_shopID);
        }
    }

    /// <summary>
    /// 新手礼包达成购买
    /// </summary>
    public void AwardNewPlayer(int _shopID)
    {
        BuyPackage(_shopID);
    }

    #endregion

    #region 新关礼包

    /// <summary>
    /// 新关礼包
    /// </summary>
    /// <param name="_shopID"></param>
    public void Trigger_LevelGift(int _shopID)
    {
        DebugGame.Log("触发:新关礼包" + _shopID);
        ControlCurPack(_shopID, true);
        // Refreshes the displayed IDs after currentList changes so the display includes this pack.
        ShopProp.Inst.RefreshDisplayGbIDs();
        if (!unlockList.Contains(_shopID))
        {

            ControlUnlock(_shopID);
            // Only shop 13 queues a pop-up, and only on its first unlock. SortPopUpUI keeps 13 at
            // the end of the queue.
            if (_shopID == 13)
            {
                ControlPopUp(_shopID, true);
            }
        }
    }

    /// <summary>
    /// 新关礼包达成购买
    /// </summary>
    public void LevelGiftAward(int _shopID)
    {
        DebugGame.Log("达成新关礼包奖励");
        BuyPackage(_shopID);
    }

    #endregion

    #region 解锁界面

    /// <summary>
    /// 进入解锁界面
    /// </summary>
    public void EnterUnlockUI(int _clickID)
    {
        // Stores a marker of clickID plus 100000 in the persisted unlockList, so each unlock
        // screen queues once across sessions. For example, click 4 is stored as 100004.
        int unockID = _clickID + 100000;
        if (unlockList.Contains(unockID)) return;
        DebugGame.LogError("触发  进入解锁  " + _clickID);
        ControlUnlock(unockID);
        unlockUIList.Add(_clickID);

        if (_clickID == 1)
        {
            SDKManager.inst.BuryThePoint(1250);
        }
    }

    #endregion

    /// <summary>
    /// 打开弹窗UI
    /// </summary>
    /// <param name="_closeE"></param>
    public void OpenPopUpUI(PackEnum _closeE)
    {
        if (GuideManager.Inst.isEnterGuide || GameProp.Inst.isGuide || !UIManager.Judge_IsOnlyBaseUI())
        {

            return;
        }

        // Queued unlock screens take precedence over pack pop-ups, and only one window opens per
        // call.
        if (unlockUIList.Count > 0)
        {
            int unlock = unlockUIList[0];
            unlockUIList.Remove(unlock);
            DebugGame.Log("正式解锁  开启" + unlock);
            UnLockProp.Inst.OpenUIUnlock(unlock);
            return;
        }
        bool b = false;
        if (_closeE == PackEnum.newPlayer)
        {
            b = true;
        }
        DebugGame.Log("?????????" + popUpListCur.Count + "   " + _closeE);
        if (popUpListCur.Count > 0)
        {
            int shopID = popUpListCur[0];

            // For the first pack, isFirstSign2 shows it once. Otherwise it shows only when called
            // with newPlayer. A second such call drops the entry and recurses to show the next
            // one.
            switch (GetPackEnum(shopID))
            {
                case PackEnum.firstPack:
                    if (isFirstSign2)
                    {
                        if (FirstRewardProp.Inst.state != 1)
                        {
                            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(44));
                            SDKManager.inst.BuryThePoint(1231);
                            UIManager.Show<UIFirstReward>();
                        }
                        isFirstSign2 = false;
                        break;
                    }
                    if (b)
                    {
                        if (isFirstSign)
                        {
                            ControlPopUp(shopID, false);
                            OpenPopUpUI(PackEnum.nul);
                            return;
                        }

                        isFirstSign = true;
                        if (FirstRewardProp.Inst.state != 1)
                        {
                            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(44));
                            SDKManager.inst.BuryThePoint(1231);
                            UIManager.Show<UIFirstReward>();
                        }
                    }
                    break;
                case PackEnum.newPlayer:
                    UIManager.Show<UINewPlayerGift>();
                    break;
                case PackEnum.levelGift:
                    UIManager.Show<UILevelGift>();
                    break;
                default:
                    break;
            }
            // The front entry is removed after handling, even when no window was shown.
            ControlPopUp(shopID, false);
        }
    }
    bool isFirstSign;
    bool isFirstSign2;
    /// <summary>
    /// Rebuilds the queue in popUpList order and drops shop IDs that are not listed. Shop 13 is
    /// re-appended at the end if it was present. For example, with template shops [60, 10004] and a
    /// queue of [10004, 13, 60], the result is [60, 10004, 13].
    /// </summary>
    public void SortPopUpUI()
    {
        bool b = popUpListCur.Contains(13);
        List<int> sortList = new List<int>();
        foreach (int id in popUpList)
        {
            int shopID = ShopCoordinationReader.Lookup(id).ShopID;
            if (popUpListCur.Contains(shopID))
            {
                sortList.Add(shopID);
            }
        }
        popUpListCur = sortList;
        if (b)
        {
            popUpListCur.Add(13);
        }

    }
    /// <summary>
    /// Adding ignores duplicates, and removing takes out only the first match.
    /// </summary>
    public void ControlPopUp(int _shopID, bool _isAdd)
    {
        if (_isAdd)
        {
            if (!popUpListCur.Contains(_shopID))
            {
                popUpListCur.Add(_shopID);
            }
        }
        else
        {
            popUpListCur.Remove(_shopID);
        }

        DebugGame.LogError(_shopID + "弹窗设置   " + popUpListCur.Count + "  " + _isAdd);
    }

    /// <summary>
    /// Maps fixed shop ID ranges to categories, and any unlisted ID returns nul.
    /// </summary>
    public PackEnum GetPackEnum(int _shopID)
    {
        switch (_shopID)
        {
            case 10004:
                return PackEnum.firstPack;
            // 关卡礼包
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
                return PackEnum.levelGift;
            // 新手礼包
            case 60:
            case 61:
            case 62:
            case 63:
                return PackEnum.newPlayer;
            // 成长基金
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
                return PackEnum.growthFund;
            case 38:
                return PackEnum.diamond2000;
            // 钻石小猪
            case 46:
            case 47:
            case 48:
            case 49:
            case 50:
            case 51:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
            case 58:
            case 59:
                return PackEnum.diamondPig;
            default:

                break;
        }
        return PackEnum.nul;
    }
    /// <summary>
    /// Maps fixed reward IDs to presentation types, and unlisted IDs return 0.
    /// </summary>
    public int GetRewardIDToPresentationRewardType(int RewardID)
    {
        switch (RewardID)
        {
            case 1:
                return 4;
            case 9:
                return 3;
            case 3:
                return 6;
            case 4:
                return 7;
            case 31:
                return 5;
            default:
                return 0;
        }
    }
    public void Exit()
    {

    }

}
