/*
 * Holds the state of the instance-port mode: the unlocked, entered and selected levels, per-run
 * money and currency, action counters, game speed and the pause flag. InitZombieData(level) sets
 * the level first. It then filters the wave rows by that level, sorts them by wave and expands
 * each one into timed regular and boss spawn entries. Last, it resets money and currency and
 * groups tower table IDs by ContentType, which GetInstrumentID and GetFacTable need. InitData
 * seeds daily state from the server and from ReadWrite values. StartGame stamps an entry time, and
 * MianUpdate re-opens entry once GetUnlockTime reaches 900 or is 0 while draws remain.
 */
using UnityEngine;
using CS;
using System;
using System.Collections.Generic;

public class InstancePortProp
{
    /// <summary>
    /// Shared instance taken from Singleton, so every caller reads and writes the same state.
    /// </summary>
    public static readonly InstancePortProp Inst = Singleton<InstancePortProp>.Inst;

    int unlockLevel;
    public int UnlockLevel { get { return unlockLevel; } }

    int level;
    public int Level { get { return level; } }

    /// <summary>
    /// Last non-zero speed given to ChangeTimeScale, which SuspendedEnd uses to restore play speed.
    /// </summary>
    float timeScale = 1f;
    public float TimeScale { get { return timeScale; } }

    /// <summary>
    /// 更改游戏速度
    /// </summary>
    /// <param name="_ratio">5/4/3/2/1</param>
    public void ChangeTimeScale(float _ratio)
    {
        Time.timeScale = _ratio;
        // Time.timeScale takes any value, 0 included, but only non-zero ratios are remembered; for
        // example 3 then 0 leaves TimeScale at 3, so resuming returns to speed 3.
        if (_ratio != 0)
            timeScale = _ratio;
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void SuspendedStart()
    {
        DebugGame.LogGreen("check SuspendedStart !!!" + suspended.ToString());
        // The flag is set before StopAI because StopAI receives it as its argument; Time.timeScale
        // is left unchanged here.
        suspended = true;
        InstancePortAIManager.Inst.StopAI(suspended);
        SDKManager.inst.BuryThePoint(903);
        SoundManager.Inst.UpdateLevelSoundState(false);
        DebugGame.LogGreen("check SuspendedStart !!!" + suspended.ToString());
    }

    /// <summary>
    /// 继续
    /// </summary>
    public void SuspendedEnd()
    {
        suspended = false;
        InstancePortAIManager.Inst.StopAI(suspended);
        // Reapplies the remembered non-zero speed to Unity's global time scale.
        ChangeTimeScale(TimeScale);
        SoundManager.Inst.UpdateLevelSoundState(false);
        DebugGame.LogGreen("check SuspendedEnd !!!" + suspended.ToString());
    }

    #region 总状态信息

    /// <summary>
    /// Pause flag written by SuspendedStart and SuspendedEnd and passed on to StopAI.
    /// </summary>
    public bool suspended = false;

    int instancePortLevel;
    #endregion

    #region 客户端信息

    /// <summary>
    /// 剩餘該關卡掉落次數(每日補充）
    /// </summary>
    public int remainingDrawdownNum;
    /// <summary>
    /// 进入的关卡
    /// </summary>
    int entryLevel;

    /// <summary>
    /// 当前选择显示的关卡
    /// </summary>
    int selectLevel;

    /// <summary>
    /// 开始战斗时间
    /// </summary>
    string entryTime;

    /// <summary>
    /// 是否可以开始战斗
    /// </summary>
    public bool isUnlock;
    /// <summary>
    /// 已经提示
    /// </summary>
    public bool isTips;

    #endregion

    public int InstancePortLevel { get { return instancePortLevel; } }
    public int EntryLevel { get { return entryLevel; } }
    public int SelectLevel { get { return selectLevel; } }

    /// <summary>
    /// 通过等级判断实例场是否解锁
    /// </summary>
    public bool IsCouldEnter { get { return CheckpointProp.Inst.Level >= 9; } }

    /// <summary>
    /// 是否进实例场第一次
    /// </summary>
    bool isFirstEnter;
    public bool IsFirstEnter { get { return isFirstEnter; } }

    public void SetIsFirstEnter(bool _isenter)
    {
        DebugGame.Log("check ip SetIsFirstEnter" + _isenter.ToString());
        isFirstEnter = _isenter;
    }

    /// <summary>
    /// Counter raised by Set_HasbuildorupgradeNum and cleared by Reset_HasbuildorupgradeNum and by
    /// Exit.
    /// </summary>
    int hasbuildorupgradeNum;
    public int HasbuildorupgradeNum { get { return hasbuildorupgradeNum; } }

    public void Set_HasbuildorupgradeNum()
    {
        hasbuildorupgradeNum++;
    }

    public void Reset_HasbuildorupgradeNum()
    {
        hasbuildorupgradeNum = 0;
    }


    /// <summary>
    /// Counter raised by SetResourcesDestroyedNum and cleared by its reset method and by Exit.
    /// </summary>
    int resourcesDestroyedNum;
    public int ResourcesDestroyedNum { get { return resourcesDestroyedNum; } }

    public void SetResourcesDestroyedNum()
    {
        resourcesDestroyedNum++;
    }

    public void ResetResourcesDestroyedNum()
    {
        resourcesDestroyedNum = 0;
    }


    float instanceportMoney;

    /// <summary>
    /// 实例场金钱
    /// </summary>
    public float InstanceportMoney { get { return instanceportMoney; } }

    public void ControlMoney(float _value, bool _isadd = true)
    {
        // The flag picks the sign and nothing clamps the result, so money 3 with ControlMoney(5,
        // false) gives -2; each change notifies the main UI.
        instanceportMoney += (_isadd ? 1 : -1) * _value;
        GlobalNotifier.Notify(EventProp.UIInstancePortMainEvent.Name, new EventProp.UIInstancePortMainEvent((int)EventProp.UIInstancePortMainEvent.EventID.替换金币));
    }

    /// <summary>
    /// 实例场代币
    /// </summary>
    float instanceportCurrency;
    public float InstanceportCurrency { get { return instanceportCurrency; } }

    public void ControlCurrency(float _value, bool _isadd = true)
    {
        // Same signed update as ControlMoney with no clamp; IsEnoughCurrency is the separate check
        // for whether a spend fits.
        instanceportCurrency += (_isadd ? 1 : -1) * _value;
        GlobalNotifier.Notify(EventProp.UIInstancePortMainEvent.Name, new EventProp.UIInstancePortMainEvent((int)EventProp.UIInstancePortMainEvent.EventID.替换金币));
    }

    /// <summary>
    /// 使用实例场代币购买是否足够
    /// </summary>
    public bool IsEnoughCurrency(float _value)
    {
        return instanceportCurrency >= _value;
    }

    /// <summary>
    /// 3号僵尸血量
    /// </summary>
    float hp_zombie3;

    /// <summary>
    /// 实例场僵尸
    /// </summary>
    List<InstancePortZombie> instancePortZombies = new List<InstancePortZombie>();
    public List<InstancePortZombie> InstancePortZombies => instancePortZombies;

    Dictionary<ContentType, List<int>> instrumentTableIDDic = new Dictionary<ContentType, List<int>>();
    /// <summary>
    /// 实例场僵尸每波生成数据
    /// </summary>
    public List<ZombiesGeneratedInstance> zombiesGeneratedList = new List<ZombiesGeneratedInstance>();

    /// <summary>
    /// 实例场Boss僵尸每波生成数据
    /// </summary>
    public List<ZombiesGeneratedInstance> bossZombeesGeneratedList = new List<ZombiesGeneratedInstance>();


    /// <summary>
    /// Lazily reads zombie 3's HP from TZombiemanReader and caches it; a stored value of 0 counts
    /// as not loaded and triggers a new lookup.
    /// </summary>
    public float Hp_zombie3 { get { if (hp_zombie3 == 0) { hp_zombie3 = TZombiemanReader.Lookup(3).HP; } return hp_zombie3; } }
    void InitZombieData() { InitInstancePortZombies(); }
    /// <summary>
    /// Keeps only the rows whose StrengthID equals Level, so level must be set before this runs,
    /// then sorts and builds the spawn lists.
    /// </summary>
    void InitInstancePortZombies()
    {
        instancePortZombies.Clear();
        List<int> keys = InstancePortZombieReader.GetAllKey();
        for (int i = 0; i < keys.Count; i++)
        {
            InstancePortZombie _instancePortZombieID = InstancePortZombieReader.Lookup(keys[i]);
            if (_instancePortZombieID.StrengthID == Level)
            {
                instancePortZombies.Add(_instancePortZombieID);
            }
        }
        //排序
        for (int i = 0; i < instancePortZombies.Count; i++)
        {
            // Bubble sort ascending by WavePicking; each pass moves the largest remaining wave to
            // the end, so the inner bound shrinks by i. Equal waves keep table order.
            for (int j = 0; j < instancePortZombies.Count - i - 1; j++)
            {
                if (instancePortZombies[j].WavePicking > instancePortZombies[j + 1].WavePicking)
                {
                    InstancePortZombie temporary = instancePortZombies[j];
                    instancePortZombies[j] = instancePortZombies[j + 1];
                    instancePortZombies[j + 1] = temporary;
                }
            }
        }
        InitZombiesGeneratedList();

    }
    /// <summary>
    /// Visits wave numbers 1 up to the row count in order, so both output lists are grouped by
    /// wave.
    /// </summary>
    void InitZombiesGeneratedList()
    {
        zombiesGeneratedList.Clear();
        bossZombeesGeneratedList.Clear();
        for (int i = 0; i < instancePortZombies.Count; i++)
        {
            InstancePortZombie instancePortZombie = null;

            for (int j = 0; j < instancePortZombies.Count; j++)
            {
                // If several rows share a wave, the last in sorted order wins; a wave number with
                // no row adds nothing.
                if (instancePortZombies[j].WavePicking == i + 1)
                {
                    instancePortZombie = instancePortZombies[j];
                }
            }
            if (instancePortZombie != null) GeneratedZombiesData(instancePortZombie);
        }
    }
    /// <summary>
    /// Emits regular spawns from StartTime to StartTime + ContinueTime, with the end included.
    /// </summary>
    void GeneratedZombiesData(InstancePortZombie _instancePortZombie)
    {
        float startTime = _instancePortZombie.StartTime;
        float endTime = _instancePortZombie.StartTime + _instancePortZombie.ContinueTime;
        // ZombieRefreshTimeInterval is read as "min,max", and each step is a random float in that
        // range; for example start 10, continue 5 and "2,2" give times 10, 12 and 14, because 16
        // is past 15.
        float minFluctuateTime = float.Parse(_instancePortZombie.ZombieRefreshTimeInterval.Split(',')[0]);
        float maxFluctuateTime = float.Parse(_instancePortZombie.ZombieRefreshTimeInterval.Split(',')[1]);
        while (startTime <= endTime)
        {
            ZombiesGeneratedInstance zombiesGeneratedInstance = new ZombiesGeneratedInstance();
            zombiesGeneratedInstance.ID = GetNightLucklyZombieID(_instancePortZombie);
            zombiesGeneratedInstance.SpawningPosition = GetZombieSpawningPosition(_instancePortZombie.ZombieRefreshPointChance);
            zombiesGeneratedInstance.Time = startTime;
            zombiesGeneratedInstance.HpStrength = _instancePortZombie.ZombieHPIntensity;
            zombiesGeneratedInstance.AtkStrength = _instancePortZombie.ZombieATKIntensity;
            zombiesGeneratedInstance.SpeedStrength = _instancePortZombie.ZombieSpeedIntensity;
            zombiesGeneratedInstance.WavePicking = _instancePortZombie.WavePicking;
            startTime += UnityEngine.Random.Range(minFluctuateTime, maxFluctuateTime);
            zombiesGeneratedList.Add(zombiesGeneratedInstance);
        }
        // Each wave adds at most one boss entry, and only when BossID is positive. It uses spawn
        // position 3, the time StartTime + BossAppearTime and the wave's strengths.
        if (_instancePortZombie.BossID > 0)
        {
            ZombiesGeneratedInstance bossZombiesGeneratedInstance = new ZombiesGeneratedInstance();
            bossZombiesGeneratedInstance.ID = _instancePortZombie.BossID;
            bossZombiesGeneratedInstance.SpawningPosition = 3;
            bossZombiesGeneratedInstance.Time = _instancePortZombie.StartTime + _instancePortZombie.BossAppearTime;
            bossZombiesGeneratedInstance.HpStrength = _instancePortZombie.ZombieHPIntensity;
            bossZombiesGeneratedInstance.AtkStrength = _instancePortZombie.ZombieATKIntensity;
            bossZombiesGeneratedInstance.SpeedStrength = _instancePortZombie.ZombieSpeedIntensity;
            bossZombiesGeneratedInstance.WavePicking = _instancePortZombie.WavePicking;
            bossZombeesGeneratedList.Add(bossZombiesGeneratedInstance);
        }
    }
    /// <summary>
    /// Weighted pick: a random p in [0,1] is compared with running sums of the comma-separated
    /// weights. For "0.2,0.5,0.3" and p = 0.6, the sums 0.2 then 0.7 give index 1. If the weights
    /// never reach p, it returns 0.
    /// </summary>
    int GetZombieSpawningPosition(string _positionStr)
    {
        string[] positionStrs = _positionStr.Split(',');
        float p = UnityEngine.Random.Range(0f, 1f);
        float lp = 0f;
        for (int i = 0; i < positionStrs.Length; i++)
        {
            lp += float.Parse(positionStrs[i]);
            if (p <= lp) return i;
        }
        return 0;
    }
    /// <summary>
    /// Uses the same cumulative-weight pick on ZombieIDGenerates and returns the ZombieIDs entry at
    /// the same position, so the two lists are aligned by index. If no sum reaches p, the first ID
    /// is returned.
    /// </summary>
    public int GetNightLucklyZombieID(InstancePortZombie _instancePortZombie)
    {
        string[] zombields = _instancePortZombie.ZombieIDs.Split(',');
        string[] zombiegenerates = _instancePortZombie.ZombieIDGenerates.Split(',');

        int index = 0;
        float p = UnityEngine.Random.Range(0f, 1f);
        float lp = 0f;
        for (int i = 0; i < zombiegenerates.Length; i++)
        {
            lp += float.Parse(zombiegenerates[i]);
            if (p <= lp)
            {
                index = i;
                break;
            }
        }
        return int.Parse(zombields[index]);
    }

    /// <summary>
    /// Returns the first row for that wave, or null when none matches.
    /// </summary>
    public InstancePortZombie GetInstancePortZombie(int _wavePicking)
    {
        for (int i = 0; i < instancePortZombies.Count; i++)
        {
            if (instancePortZombies[i].WavePicking == _wavePicking)
            {
                return instancePortZombies[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 初始设置实例场等级
    /// </summary>
    public void InitZombieData(int _level)
    {
        // The order matters: the level is set before the wave data is built because filtering
        // reads Level. Money starts at 0, currency comes from config, and tower IDs are regrouped.
        level = _level;
        InitZombieData();
        instanceportMoney = 0;
        instanceportCurrency = GameProp.Inst.MyGameConfig.Instanceport_Currencystarttake;
        LoadTowerData();
    }

    public void Awake() { }

    public void Start() { }

    public void Update() { }

    public void MianUpdate()
    {
        // Each call re-checks whether entry should reopen.
        UpDateUnlockState();
    }


    /// <summary>
    /// 退出当前实例场
    /// </summary>
    public void Exit()
    {
        // Clears the tower table IDs, so GetInstrumentID and GetInstrumentMax fail until
        // InitZombieData runs again; money and currency are left as they are.
        instrumentTableIDDic.Clear();
        Reset_HasbuildorupgradeNum();
        ResetResourcesDestroyedNum();
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    public void InitData(DailyExplorationRes _dailyExplorationRes)
    {
        remainingDrawdownNum = _dailyExplorationRes.deCount;
        //服务器传过来的是已解锁的关卡
        unlockLevel = _dailyExplorationRes.deId;
        // A stored value of 0 means nothing was saved, so entry and selection default to the level
        // after the highest unlocked one, capped at 30; deId 5 gives 6 and deId 30 gives 30.
        if (ReadWrite.Inst.SelectLevel.Read() == 0)
            entryLevel = selectLevel = Math.Min(unlockLevel + 1, 30);
        else entryLevel = selectLevel = ReadWrite.Inst.SelectLevel.Read();

        if (string.IsNullOrEmpty(ReadWrite.Inst.EntryTime.Read()))
            entryTime = "";
        else
            entryTime = ReadWrite.Inst.EntryTime.Read();

        // Entry opens when 900 has elapsed or no entry time is stored (GetUnlockTime returns 0).
        // Here isUnlock is set even with no draws left, and the tip and notice need a remaining
        // draw.
        if (GetUnlockTime() >= 900 || GetUnlockTime() == 0)
        {
            isUnlock = true;
            if (remainingDrawdownNum > 0)
            {
                isTips = true;
                GlobalNotifier.Notify(EventProp.UILevelEvent.Name, new EventProp.UILevelEvent((int)EventProp.UILevelEvent.EventID.UIINSTANCEPORT, ""));
            }
        }

        // The daily-data notice is sent on every call, whatever the unlock result.
        GlobalNotifier.Notify(EventProp.UIInstancePortEvent.Name, new EventProp.UIInstancePortEvent((int)EventProp.UIInstancePortEvent.EventID.GET_DAILY));
    }

    /// <summary>
    /// 打开界面重置字段
    /// </summary>
    public void ResetSelectLevel()
    {
        // Drops any level browsed but not committed.
        selectLevel = entryLevel;
    }

    /// <summary>
    /// 切换关卡进入
    /// </summary>
    public void UpdateSelectLevel()
    {
        // Commits the browsed level and persists it, so the next InitData restores it.
        entryLevel = selectLevel;
        ReadWrite.Inst.SelectLevel.Write(selectLevel);
    }

    /// <summary>
    /// 设置当前显示的关卡
    /// </summary>
    public void SetSelectLevel(int _level)
    {
        selectLevel = _level;
    }

    public void StartGame()
    {
        // The local time is stored in the same format GetUnlockTime builds, so the two strings can
        // be compared; this starts the wait counted by GetUnlockTime.
        entryTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        ReadWrite.Inst.EntryTime.Write(entryTime);
        isUnlock = false;
        isTips = false;
        GlobalNotifier.Notify(EventProp.UILevelEvent.Name, new EventProp.UILevelEvent((int)EventProp.UILevelEvent.EventID.UIINSTANCEPORT, ""));
    }

    public void ADJumpTime()
    {
        // Clearing the stamp makes GetUnlockTime return 0, and entry is reopened at once without
        // checking remaining draws.
        entryTime = "";
        ReadWrite.Inst.EntryTime.Write(entryTime);
        isUnlock = true;
        isTips = true;
        GlobalNotifier.Notify(EventProp.UILevelEvent.Name, new EventProp.UILevelEvent((int)EventProp.UILevelEvent.EventID.UIINSTANCEPORT, ""));
    }

    public float GetUnlockTime()
    {
        // CompareTimeWithSecond compares the current time with the stored entry time; with no
        // entry time the result is 0, which callers treat as unlocked.
        if (!string.IsNullOrEmpty(entryTime))
            return (float)PublicFunction.CompareTimeWithSecond(DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), entryTime);
        else return 0;
    }

    public void UpDateUnlockState()
    {
        // Acts only while locked, so the UI notice fires once per lock-to-unlock change, and only
        // when draws remain.
        if (!isUnlock)
        {
            if (GetUnlockTime() >= 900 || GetUnlockTime() == 0)
            {
                if (remainingDrawdownNum > 0)
                {
                    isUnlock = true;
                    isTips = true;
                    GlobalNotifier.Notify(EventProp.UILevelEvent.Name, new EventProp.UILevelEvent((int)EventProp.UILevelEvent.EventID.UIINSTANCEPORT, ""));
                }
            }
        }
    }

    /// <summary>
    /// 实例场每日一次
    /// </summary>
    public void DailyCustomsDataHandle(DailyCustomsClearanceData _data)
    {
        // Evaluated before unlockLevel is overwritten. It is true only when the level played is
        // above the old unlock and matches the server's cleared level; selection then moves to the
        // next level, capped at 30.
        bool isDaily = Level > UnlockLevel && Level == _data.deId;
        unlockLevel = _data.deId;
        remainingDrawdownNum = _data.deCount;
        if (isDaily)
        {
            SetSelectLevel(Math.Min(unlockLevel + 1, 30));
            UpdateSelectLevel();
        }
        // The assignment sets PlayerProp.Inst.Coin to the server's diamond value, and that same
        // value is passed to ControlMapMoney.
        MapManagerProp.Inst.ControlMapMoney(PlayerProp.Inst.Coin = _data.diamond);
        InstancePortDifficulty instancePortDifficulty = InstancePortDifficultyReader.Lookup(Level);
        // The reward comes from the difficulty row of the level played, not from the new unlock
        // level.
        MapManagerProp.Inst.ControlMapResources(instancePortDifficulty.PassReward2, true, true);
        GlobalNotifier.Notify(EventProp.UIInstancePortMainEvent.Name, new EventProp.UIInstancePortMainEvent((int)EventProp.UIInstancePortMainEvent.EventID.日常解锁, isDaily));
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type7, 1, 0);//每日次数
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type7, 1, 1);//挑战关卡
        // The point ID grows by 2 per unlock level: level 1 gives 1093 and level 3 gives 1097.
        SDKManager.inst.BuryThePoint(1093 + unlockLevel * 2 - 2);
    }


    /// <summary>
    /// Groups tower table IDs by Unitdescript cast to ContentType, in GetAllKey order;
    /// GetInstrumentID treats list position i as level i + 1, so that order is the level order.
    /// </summary>
    void LoadTowerData()
    {
        instrumentTableIDDic.Clear();
        var idlist = InstancePortTowerReader.GetAllKey();
        for (int i = 0; i < idlist.Count; i++)
        {
            var instrumentTable = InstancePortTowerReader.Lookup(idlist[i]);

            ContentType name = (ContentType)instrumentTable.Unitdescript;
            DebugGame.Log("check table LoadTowerData " + idlist[i] + " : " + name + " : " + instrumentTable.Unitdescript);

            if (instrumentTableIDDic.ContainsKey(name))
            {
                instrumentTableIDDic[name].Add(idlist[i]);
            }
            else
            {
                instrumentTableIDDic.Add(name, new List<int>() { idlist[i] });
            }
        }
    }

    /// <summary>
    /// 获取等级对应的配置表ID
    /// </summary>
    public int GetInstrumentID(ContentType _type, int _lv)
    {
        // Levels of 0 or below are treated as level 1, so lv 0 and lv 1 both return the first ID.
        // A type absent from the dictionary, or a level above the list count, throws.
        if (_lv <= 0)
        {
            _lv = 1;
        }
        return instrumentTableIDDic[_type][_lv - 1];
    }
    /// <summary>
    /// 获取等级上限
    /// </summary>
    public int GetInstrumentMax(ContentType _type)
    {
        return instrumentTableIDDic[_type].Count;
    }
    /// <summary>
    /// 获取等级上限
    /// </summary>
    public int GetInstrumentMax(int _posid)
    {
        // Maps a position ID to a tower type through GetContentType(int) before counting its
        // levels.
        ContentType _type = GetContentType(_posid);
        return instrumentTableIDDic[_type].Count;
    }
    public ContentType GetContentType(string _type)
    {
        // "1", "2" and "3" map to the three tower types; any other string, including an empty one,
        // falls back to WEAPONSTATION.
        switch (_type)
        {
            case "1":
                return ContentType.WEAPONSTATION;
            case "2":
                return ContentType.MOLOTOVCOCKTAIL;
            case "3":
                return ContentType.SNOWBALL;

            default:
                return ContentType.WEAPONSTATION;
        }
    }
    public ContentType GetContentType(int _type)
    {
        switch (_type)
        {
            case 1:
                return ContentType.WEAPONSTATION;
            case 2:
                return ContentType.MOLOTOVCOCKTAIL;
            case 3:
                return ContentType.SNOWBALL;

            default:
                return ContentType.WEAPONSTATION;
        }
    }

    public InstancePortTower GetFacTable(ContentType _type, int _lv)
    {
        return InstancePortTowerReader.Lookup(GetInstrumentID(_type, _lv));

    }
    /// <summary>
    /// 子弹基礎攻擊力
    /// </summary>
    Dictionary<ContentType, int> allTowerBasicAtk;//子弹基礎攻擊力
    /// <summary>
    /// Needs at least three comma-separated integers, in the order WEAPONSTATION, MOLOTOVCOCKTAIL,
    /// SNOWBALL, and replaces any previous values.
    /// </summary>
    public void ResetTowerBasicAtk(string _str)
    {
        allTowerBasicAtk?.Clear();
        allTowerBasicAtk = new Dictionary<ContentType, int>();
        string[] _strs = _str.Split(',');
        allTowerBasicAtk.Add(ContentType.WEAPONSTATION, int.Parse(_strs[0]));
        allTowerBasicAtk.Add(ContentType.MOLOTOVCOCKTAIL, int.Parse(_strs[1]));
        allTowerBasicAtk.Add(ContentType.SNOWBALL, int.Parse(_strs[2]));
    }
    public int GetTowerBasicAtk(ContentType _type)
    {
        // ResetTowerBasicAtk must have run first, since the dictionary starts null; types without
        // an entry get 1.
        if (allTowerBasicAtk.ContainsKey(_type))
        {
            return allTowerBasicAtk[_type];
        }
        return 1;
    }

    public bool IsInstancePortUnlock()
    {
        // Same level threshold as IsCouldEnter.
        return CheckpointProp.Inst.Level >= 9;
    }
}
/// <summary>
/// 不依赖于表格中ID,生成僵尸数据
/// </summary>
public class ZombiesGeneratedInstance
{
    /// <summary>
    /// Holds the ZombieIDs pick or the BossID. SpawningPosition is the weighted index for regular
    /// entries and 3 for bosses.
    /// </summary>
    public int ID;
    public int SpawningPosition;
    public float Time;
    public float HpStrength;
    public float AtkStrength;
    public float SpeedStrength;
    public int WavePicking;    //波数
    public object Copy()
    {
        // Every field is a value type, so the shallow clone is a fully independent copy.
        return base.MemberwiseClone();
    }
}
