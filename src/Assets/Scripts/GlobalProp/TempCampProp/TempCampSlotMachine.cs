/*
 * Runs the temporary camp's slot machine and the currencies it touches (slot coins, milestone
 * money, cores), all kept in TempCampProp's MapData. PrizeDraw spends coins and rolls a class and
 * a reward type from the config. It then applies the ten-draw guarantee, the early special rule,
 * the guide override and the fallback to money, and fills the three reel icons. GetAward pays out,
 * either at once or after the reel animation, and clears isGet, so one draw must finish before the
 * next starts. Each Control method changes a balance, can raise RefreshTempcampResEvent and can
 * save the map data. Awake rebuilds the claimed milestone list from MapData.
 */
using System.Collections.Generic;
using UnityEngine;

public class TempCampSlotMachine
{
    TempcampMap MapData => TempCampProp.Inst.MapData;

    private SlotMachine slotMachine;
    /// <summary>
    /// PrizeDraw only produces values 1 to 5; value minus one indexes the reel icons, the config
    /// award arrays and GetIcon's name list.
    /// </summary>
    public enum awardTypeEnum
    {
        core = 1,
        sciencePoint,
        money,
        mileSton,
        slotMachine,
        vip,
    }
    /// <summary>
    /// 临时营地资源刷新(RefreshTempcampResEvent 的状态，UITempCampMain.OnPropChange)：
    /// 0 全部(科技点)、2 老虎机、3 金钱、4 里程碑、5 核心
    /// </summary>
    public enum TempCampResType
    {
        type0 = 0,
        type2 = 2,
        type3 = 3,
        type4 = 4,
        type5 = 5,
    }
    /// <summary>
    /// Claimed milestone IDs, mirrored as a comma-joined string in MapData.getSMilestone.
    /// </summary>
    private List<int> getMilesList = new List<int>();
    /// <summary>
    /// Icon type shown on each of the three reels, filled by PrizeDraw.
    /// </summary>
    awardTypeEnum[] showType = new awardTypeEnum[3];
    /// <summary>
    /// Class of the last draw, 1 to 3; GetAward picks the win sound from it.
    /// </summary>
    public int jumpClass = 1;

    /// <summary>
    /// Stores the reel animator PrizeDraw uses when asked to show, and sets its minimum spin time
    /// to half a second.
    /// </summary>
    public void SetSlotMachine(SlotMachine _s)
    {
        slotMachine = _s;
        _s.MinTime = .5f;
    }

    /// <summary>
    /// 老虎机货币
    /// </summary>
    public int SlotMachine => MapData.slotMachine;
    /// <summary>
    /// Spending (_isAdd false) also passes the amount to the shop's pig count and to type3 task
    /// progress. The refresh event carries code 2. Passing _isWrite false lets several changes
    /// share one later save.
    /// </summary>
    public void ControlSlotMachine(int _num, bool _isAdd = true, bool _isWrite = true, bool _isRefause = true)
    {
        if (_isAdd)
        {
            MapData.slotMachine += _num;
        }
        else
        {
            MapData.slotMachine -= _num;
            TempcampShop.Inst.ControlPigNum(_num);
            TempCampTaskProp.Inst.TaskJudgment(TempCampTaskProp.TaskType.type3, _num.ToString());
        }
        // 刷新货币
        if (_isRefause)
        {
            GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(2));
        }
        if (_isWrite)
        {
            TempCampProp.Inst.WriteMapDataJson();
        }
    }

    /// <summary>
    /// 里程碑货币
    /// </summary>
    public int MilestoneMoney => MapData.mileSton;

    /// <summary>
    /// Same pattern as ControlSlotMachine, with event code 4 and no side effects on spending;
    /// _isAdd has no default here.
    /// </summary>
    public void ControlMilestoneMoney(int _num, bool _isAdd, bool _isWrite = true, bool _isRefause = true)
    {
        if (_isAdd)
        {
            MapData.mileSton += _num;
        }
        else
        {
            MapData.mileSton -= _num;
        }
        // 刷新货币
        if (_isRefause)
        {
            GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(4));
        }
        if (_isWrite)
        {
            TempCampProp.Inst.WriteMapDataJson();
        }
    }

    /// <summary>
    /// 老虎机获取记录
    /// </summary>
    string getSMilestone => MapData.getSMilestone;

    public bool IsHaveMilesList(int _id)
    {
        return getMilesList.Contains(_id);
    }
    /// <summary>
    /// Appends to the list and to the saved string, so claiming 3 then 7 stores "3,7", and saves at
    /// once.
    /// </summary>
    public void SetHaveMilesList(int _id)
    {
        getMilesList.Add(_id);
        if (getSMilestone == "")
        {
            MapData.getSMilestone = _id.ToString();
        }
        else
        {
            MapData.getSMilestone += "," + _id.ToString();
        }
        TempCampProp.Inst.WriteMapDataJson();
    }

    /// <summary>
    /// 核心
    /// </summary>
    public int Core => MapData.core;

    /// <summary>
    /// Same pattern again, with refresh code 5 for cores.
    /// </summary>
    public void ControlCore(int _num, bool _isAdd = true, bool _isWrite = true, bool _isRefause = true)
    {
        if (_isAdd)
        {
            MapData.core += _num;
        }
        else
        {
            MapData.core -= _num;
        }
        // 刷新货币
        if (_isRefause)
        {
            GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(5));
        }
        if (_isWrite)
        {
            TempCampProp.Inst.WriteMapDataJson();
        }
    }

    #region 活动老虎机

    #region 数据

    #region 配置表

    TempcampConfig config => TempCampProp.Inst.config;
    #endregion

    #endregion
    /// <summary>
    /// Must run after MapData is loaded, since the claimed list is only rebuilt from the saved
    /// string here.
    /// </summary>
    public void Awake()
    {
        // 老虎机领取状态
        if (!string.IsNullOrEmpty(getSMilestone))
        {
            getMilesList = PublicFunction.SplitStringToInt(getSMilestone, ',');
        }
        else
        {
            getMilesList.Clear();
        }
    }

    public int click;

    /// <summary>
    /// Adds 5 coins without saving and draws once with no animation, then repeats after 0.05
    /// seconds until click reaches 10000. Because click is above zero, each draw also appends its
    /// result to str.
    /// </summary>
    public void TestClick()
    {
        click++;
        ControlSlotMachine(5, true, false);
        PrizeDraw(1, null, false, out var m);
        DoTweenManager.Inst.DelayCallback(0.05f, () =>
        {
            if (click < 10000)
            {
                TestClick();
            }
        });
    }

    /// <summary>
    /// True while a draw's payout is pending; PrizeDraw returns an empty string until GetAward
    /// clears it.
    /// </summary>
    bool isGet;

    /// <summary>
    /// Guide state captured by the last draw and passed on to the science point payout.
    /// </summary>
    bool isGuide;
    public string str;
    /// <summary>
    /// 抽取奖励
    /// </summary>
    /// <param name="_num">单次抽取数量</param>
    /// <param name="_ac">抽取结果回调</param>
    /// <param name="_isShow">是否播放动画</param>
    public string PrizeDraw(int _num, CallBack<int, string> _ac, bool _isShow, out bool _isMax)
    {
        // Set to true at the end only for a class 3 result, and stays false on every early return.
        _isMax = false;
        if (isGet)
        {
            return "";
        }

        callback = _ac;
        DebugGame.LogError("老虎机：抽奖倍率" + _num);
        // Each multiplier step costs 5 coins, so _num 3 needs 15; with fewer, nothing is spent and
        // a fixed message is returned.
        int num = 5 * _num;
        // 老虎机货币判断
        if (SlotMachine < num)
        {
            return "抽奖币不足";
        }
        else
        {
            ControlSlotMachine(num, false);
        }

        // 阶级
        int jieJi = 1;
        // 类型
        int type = 1;
        // Class roll weighted by config.slotMachineClass, mapped to 1, 2 or 3 by GetIntervalFinal.
        jieJi = (int)GetIntervalFinal(UnityEngine.Random.Range(0f, 1f), config.slotMachineClass, new float[3] { 1, 2, 3 });

        // Every tenth draw of the same size (single or multi) forces type 1, core; the class still
        // comes from the roll above, and the two config values are only logged.
        if (IsMinimumGuarantee(_num == 1))
        {
            float num1 = config.slotMachineType[1];
            float num2 = config.slotMachineType[2];
            DebugGame.Log(num1.ToString() + "  " + num2.ToString() + "  " + jieJi.ToString());
            type = 1;

            DebugGame.LogError("老虎机：触发保底  阶级：" + jieJi + "   类型：" + type);
        }
        else
        {
            // Otherwise the type is rolled from config.slotMachineType and mapped to 1 to 5.
            type = (int)GetIntervalFinal(UnityEngine.Random.Range(0f, 1f), config.slotMachineType, new float[] { 1, 2, 3, 4, 5 });
            DebugGame.LogError("老虎机：普通抽取  阶级：" + jieJi + "   类型：" + type);
        }
        awardGetType = (awardTypeEnum)type;

        // 特殊抽取规则
        if (MapData.slotExtract < 12)
        {
            // The first twelve draws are counted here; a class 3 slot coin result among them sets
            // the counter to 13, which ends the rule.
            MapData.slotExtract++;
            if (awardGetType == awardTypeEnum.slotMachine && jieJi == 3)
            {
                MapData.slotExtract = 13;
            }
        }
        else
        {
            // At exactly 12, the next single draw is forced to class 3 slot coins; a multi draw
            // leaves the counter waiting at 12.
            if (_num == 1 && MapData.slotExtract == 12)
            {
                awardGetType = awardTypeEnum.slotMachine;
                jieJi = 3;
                MapData.slotExtract = 13;
                Debug.LogError("活动老虎机：触发特殊抽取规则");
            }
        }

        // 新手引导抽取
        if (isGuide = GameProp.Inst.isGuide)
        {
            // While the guide runs, every draw becomes class 2 science points, overriding all
            // rules above.
            jieJi = 2;
            type = 2;
            awardGetType = awardTypeEnum.sciencePoint;
        }

        // 血量保底
        if (jieJi > 1)
        {
            // For class 2 and 3, a type the player no longer needs becomes money. Core draws that
            // keep their type reset the guarantee counter for that draw size.
            switch (awardGetType)
            {
                case awardTypeEnum.core:
                    // Adds the unlock core cost of each facility still at level 0 or below, and
                    // compares the total with the cores already owned.
                    int[] levelL = MapData.facLevel;
                    int levelN = 0;
                    for (int i = 0; i < levelL.Length; i++)
                    {
                        int level = levelL[i];
                        if (level <= 0)
                        {
                            levelN += config.unlockCore[i];
                        }
                    }
                    if (levelN <= Core)
                    {
                        awardGetType = awardTypeEnum.money;
                    }
                    else
                    {
                        if (_num == 1)
                        {
                            miniOne = 0;
                        }
                        else
                        {
                            miniThree = 0;
                        }
                    }
                    break;
                case awardTypeEnum.sciencePoint:

                    var ints = MapData.sciencePoint;
                    bool isCanScience = true;
                    for (int i = 0; i < ints.Length; i++)
                    {
                        int u = 0;
                        // lv < j sums scienceUp from index scienceLv[i] onward. With scienceUp
                        // {10,20,30} and level 1, u is 50. If every slot already holds its
                        // remaining cost, the draw turns into money.
                        int lv = MapData.scienceLv[i] - 1;
                        for (int j = 0; j < config.scienceUp.Length; j++)
                        {
                            if (lv < j)
                            {
                                u += config.scienceUp[j];
                            }
                        }
                        Debug.Log(i + "   " + ints[i] + "   " + u + "   " + lv);
                        if (ints[i] < u)
                        {
                            isCanScience = false;
                            break;
                        }
                    }
                    if (isCanScience)
                    {
                        awardGetType = awardTypeEnum.money;
                    }
                    break;
                case awardTypeEnum.mileSton:
                    // The last milestone row's Need is the cap; once milestone money reaches it,
                    // the draw turns into money.
                    int i1 = TempcampSlotMachineProReader.Lookup(TempcampSlotMachineProReader.dataCount).Need;
                    if (MilestoneMoney >= i1)
                    {
                        awardGetType = awardTypeEnum.money;
                    }
                    break;
                case awardTypeEnum.slotMachine:
                    break;
                default:
                    break;
            }
        }

        // Saved before class 1 rewrites awardGetType, so the win sound still follows the rolled
        // class.
        jumpClass = jieJi;
        var awardNumOne = 0f;
        int getAwardType = (int)awardGetType;
        switch (jieJi)
        {
            // 阶级一
            case 1:
                // Class 1 puts the rolled type on one random reel and distinct other types on the
                // remaining two, so the reels never match.
                List<int> liebie = new List<int> { 0, 1, 2 };
                List<int> douil = new List<int> { 1, 2, 3, 4, 5 };
                for (int i = 0; i < 3; i++)
                {
                    int r = liebie[UnityEngine.Random.Range(0, liebie.Count - 1)];
                    liebie.Remove(r);
                    if (i < 1)
                    {
                        showType[r] = (awardTypeEnum)getAwardType;
                        douil.Remove(getAwardType);
                        continue;
                    }
                    else
                    {
                        int _if = douil[UnityEngine.Random.Range(0, douil.Count)];
                        showType[r] = (awardTypeEnum)_if;
                        douil.Remove(_if);
                    }
                }
                // The amount comes from awardOne at the rolled type, but class 1 always pays out
                // as money.
                awardNumOne = config.awardOne[getAwardType - 1];
                awardGetType = awardTypeEnum.money;
                break;

            // 阶级二
            case 2:
                bool isd = false;

                // Class 2 shows the rolled type on two reels and a different type on one. The odd
                // reel goes at the first index whose roll is under 0.34, or at index 2 at the
                // latest.
                List<int> douer = new List<int> { 1, 2, 3, 4, 5 };
                douer.Remove(getAwardType);
                for (int i = 0; i < 3; i++)
                {

                    if (!isd)
                    {
                        if (UnityEngine.Random.Range(0f, 1f) < 0.34f || i == 2)
                        {
                            showType[i] = (awardTypeEnum)douer[UnityEngine.Random.Range(0, douer.Count)];
                            isd = true;
                            continue;
                        }
                    }
                    showType[i] = (awardTypeEnum)getAwardType;
                }
                awardNumOne = config.awardTwo[getAwardType - 1];
                break;

            // 阶级三
            case 3:
                // Class 3 shows the rolled type on all three reels.
                showType[0] = showType[1] = showType[2] = (awardTypeEnum)getAwardType;
                awardNumOne = config.awardThree[getAwardType - 1];
                break;
            default:
                break;
        }
        // Per-draw amount times the multiplier, e.g. 2.5 with _num 3 gives 7.5.
        awardNum = awardNumOne * _num;
        // Blocks further draws until GetAward runs, which may be only after the animation ends.
        isGet = true;
        if (click > 0)
        {
            str = str + "\n" + jieJi + "," + (awardTypeEnum)type + "," + awardGetType + "," + awardNum;
        }
        if (_isShow)
        {
            // Reel icon indexes are the enum values minus one.
            slotMachine.ClickPlay((int)showType[0] - 1, (int)showType[1] - 1, (int)showType[2] - 1, () =>
            {
                GetAward();
            });
        }
        else
        {
            GetAward();
        }
        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCSlotMachineStart);
        SoundManager.Inst.PlayLevelLoopSound(SoundEffect.TCSlotMachineWin.ToString(), SoundEffect.TCSlotMachineWin);
        _isMax = jieJi == 3;
        // Status text with remaining coins, both guarantee counters, the shown reels and the
        // actual payout.
        return "货币剩余：" + SlotMachine + "  累计单抽次数：" + miniOne + "  累计三抽次数：" + miniThree + "\n显示：" + GetTypeName(showType[0]) + ":" + GetTypeName(showType[1]) + ":" + GetTypeName(showType[2]) + "\n 实际：" + GetTypeName(awardGetType) + "  数量:" + awardNum + "抽取:" + GetTypeName((awardTypeEnum)type);
    }

    private CallBack<int, string> callback;
    private awardTypeEnum awardGetType;
    private float awardNum;
    /// <summary>
    /// 获取奖励
    /// </summary>
    void GetAward()
    {
        // Clears the draw lock first, so a callback below may start another draw.
        isGet = false;
        DebugGame.LogError("获取奖励" + GetTypeName(awardGetType));
        var awardNumText = awardNum.ToString();
        float off_y = 0;
        float off_x = 230;
        switch (awardGetType)
        {
            case awardTypeEnum.sciencePoint:
                // Science points are paid as awardNum whole points spread by GetRanSciencePoint,
                // which also receives the guide flag.
                List<int> randomIndexList = TempCampScienceProp.Inst.GetRanSciencePoint((int)awardNum, true, isGuide);
                DoTweenManager.Inst.UITween_Ueattifly_TempCamp(awardGetType, (int)awardNum, null, off_y, off_x);
                string randomIndexLog = "";
                foreach (var item in randomIndexList)
                {
                    randomIndexLog += item + ",";
                }
                Debug.LogError("获得科技点:" + randomIndexLog);
                if (click > 0)
                {
                    str = str + "," + randomIndexLog;
                }
                break;
            case awardTypeEnum.money:
                // Money is the camp's current output multiplied by awardNum as a big-number
                // string; the text passed to the callback comes from the money tween.
                string awardNumStr = LargeNumberCalculator.BigDatenumMulitfy(TempCampProp.Inst.tempOut.Output, awardNum);
                awardNumText = DoTweenManager.Inst.UITween_Ueattifly_TempCamp_Money(awardNumStr, null, off_y, off_x);
                break;
            case awardTypeEnum.core:
            case awardTypeEnum.mileSton:
            case awardTypeEnum.slotMachine:
                DoTweenManager.Inst.UITween_Ueattifly_TempCamp(awardGetType, (int)awardNum, null, off_y, off_x, 0);
                break;
            default:
                break;
        }
        if (GameProp.Inst.isGuide && GuideProp.Inst.CurTimeLineId == 32)
        {
            GuideManager.Inst.ExitGuide();
        }
        // The callback gets the paid type as an int and the amount text; refresh code 7 follows.
        callback?.Invoke((int)awardGetType, awardNumText);
        GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(7));
        switch (jumpClass)
        {
            case 1:
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCSlotMachineAwardOne);
                break;
            case 2:
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCSlotMachineAwardTwo);
                break;
            case 3:
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.TCSlotMachineAwardThree);
                break;
            default:
                break;
        }
        SoundManager.Inst.PauseLevelLoopSound(SoundEffect.TCSlotMachineWin.ToString());
    }
    public string GetTypeName(awardTypeEnum _type)
    {
        switch (_type)
        {
            case awardTypeEnum.core:
                return "重建核心";
            case awardTypeEnum.sciencePoint:
                return "科技点";
            case awardTypeEnum.money:
                return "游戏币";
            case awardTypeEnum.mileSton:
                return "里程碑货币";
            case awardTypeEnum.slotMachine:
                return "老虎机货币";
            default:
                return "";
        }
    }

    /// <summary>
    /// 区间判断
    /// </summary>
    private float GetIntervalFinal(float _num, float[] _area, float[] _areaContrast)
    {
        // Treats _area as consecutive weights: with {0.5, 0.3, 0.2} and 0.6, the running sum
        // reaches 0.8 at index 1, so _areaContrast[1] is returned. If no sum exceeds the value,
        // the first entry is returned.
        DebugGame.Log(_num);
        float a = 0;
        for (int i = 0; i < _area.Length; i++)
        {
            a += _area[i];
            if (_num < a)
            {
                return _areaContrast[i];
            }
        }
        return _areaContrast[0];
    }

    bool IsMinimumGuarantee(bool _isOne)
    {
        // Counts draws per size, so the 10th single draw returns true and resets its counter to 0;
        // multi draws use their own counter.
        bool isOk;
        if (_isOne)
        {
            miniOne++;
            isOk = miniOne >= 10;
            if (isOk)
            {
                miniOne = 0;
            }
        }
        else
        {
            miniThree++;
            isOk = miniThree >= 10;
            if (isOk)
            {
                miniThree = 0;
            }
        }
        return isOk;
    }

    /// <summary>
    /// Both counters live in MapData, so they persist when the map data is saved.
    /// </summary>
    int miniOne
    {
        get
        {
            return MapData.miniOne;
        }
        set
        {
            MapData.miniOne = value;
        }
    }
    int miniThree
    {
        get
        {
            return MapData.miniThree;
        }
        set
        {
            MapData.miniThree = value;
        }
    }
    #endregion

    /// <summary>
    /// 奖励类型图标
    /// </summary>
    /// <param name="_type">奖励类型</param>
    public Sprite GetIcon(awardTypeEnum _type)
    {
        int type = 77;
        string typeText = "icon_barracks_";
        List<string> IconName = new List<string>
        {
            "ls_02","tf_01","ls_04","ls_03","ls_01"
        };
        // The enum value minus one indexes IconName, so the list order follows the enum order from
        // core to slotMachine.
        return GameProp.Inst.ABGetSprite((ABProjectEnum)type, typeText + IconName[(int)_type - 1]);
    }

    /// <summary>
    /// Effect objects registered by callers, toggled together by ControlEffectList.
    /// </summary>
    List<GameObject> effectList = new List<GameObject>();
    public void AddEffectList(GameObject _obj)
    {
        effectList.Add(_obj);
    }
    public void ControlEffectList(bool _isOpen)
    {
        foreach (var item in effectList)
        {
            item.gameObject.SetActive(_isOpen);
        }
    }

    public static readonly TempCampSlotMachine Inst = Singleton<TempCampSlotMachine>.Inst;
}
