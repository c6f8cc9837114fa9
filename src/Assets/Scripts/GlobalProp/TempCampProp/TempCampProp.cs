/*
 * Holds the temporary camp season state as one shared instance. TempCampInit takes the server's
 * activity info, converts its times to seconds and picks the saved map: a local save wins over the
 * server copy when both carry the current activity id. Level, output row, battle row, stage,
 * facility grouping, currency, offline income and rankings are all read from or written to the
 * single mapData record. Start, Update and Exit drive the in-camp cycle: Update saves and posts
 * the map JSON every 60 seconds and flips the season to ended once its end time passes.
 * TempCampInit should run before MapData is first read, or a blank map with id 0 is built.
 */
using System.Collections.Generic;
using CS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 临时营地(赛季活动)数据
/// 活动由服务器给出(UserActivityInfo: 活动id, 开始/结束时间, 下一期, 地图数据), 地图数据(TempcampMap)本地存于 ReadWrite.TempcampDate 并随心跳上传.
/// 关卡等级决定: 当前产出(TempcampOutput), 战斗波次(TempcampIndex), 阶段(TempCampAchievement.rewardLimit 与已通过关卡数比较)与阶段资源奖励.
/// 活动币(Money)为大数字符串, 花费超过余额时拒绝.
/// </summary>
public class TempCampProp
{
    public static readonly TempCampProp Inst = Singleton<TempCampProp>.Inst;

    /// <summary>
    /// 心跳间隔(秒)
    /// </summary>
    const float KeepAliveInterval = 60f;
    /// <summary>
    /// 离线收益至少需要的离线秒数
    /// </summary>
    const long MinOffineSecs = 60;

    #region 配置与地图
    TempcampConfig tempcampConfig;
    /// <summary>
    /// 临时营地配置(tempcampConfig.json)
    /// </summary>
    public TempcampConfig config
    {
        get
        {
            // The config is read once and cached; a null read becomes an empty config, so fields
            // such as startLv and offTime can still be null and are checked where used.
            if (tempcampConfig == null)
                tempcampConfig = GameProp.Inst.ReadTempcampConfig() ?? new TempcampConfig();
            return tempcampConfig;
        }
    }

    TempcampMap mapData;
    /// <summary>
    /// 当前活动的地图数据
    /// </summary>
    public TempcampMap MapData
    {
        get
        {
            // Reading this before TempCampInit builds a map for activityId 0; TempCampInit later
            // replaces it with the chosen save.
            if (mapData == null)
                mapData = NewMapData(activityId);
            return mapData;
        }
    }

    /// <summary>
    /// 当前关卡等级(从1开始)
    /// </summary>
    public int Level { get { return Mathf.Max(1, MapData.level); } }

    /// <summary>
    /// 已通过的关卡数
    /// </summary>
    public int LevelPass { get { return Level - 1; } }

    /// <summary>
    /// 当前等级的产出
    /// </summary>
    public TempcampOutput tempOut { get { return TempcampOutputReader.Lookup(Mathf.Clamp(Level, 1, Mathf.Max(1, TempcampOutputReader.dataCount))); } }

    /// <summary>
    /// 当前等级的战斗数据
    /// </summary>
    public TempcampIndex tempcampIndex { get { return TempcampIndexReader.Lookup(Mathf.Clamp(Level, 1, Mathf.Max(1, TempcampIndexReader.dataCount))); } }

    /// <summary>
    /// 活动币
    /// </summary>
    public string Money { get { return string.IsNullOrEmpty(MapData.money) ? "0" : MapData.money; } }

    /// <summary>
    /// 英雄技能攻击加成
    /// </summary>
    public float atk_heroSkill_fx;
    /// <summary>
    /// 排行榜需要刷新
    /// </summary>
    public bool isRefreshRank = true;
    /// <summary>
    /// 免费改名次数
    /// </summary>
    public int upNickNameCount;

    TempcampMap NewMapData(int _id)
    {
        TempcampMap map = new TempcampMap();
        map.ID = _id;
        map.level = 1;
        map.money = "0";
        // The array is as long as the larger of the facility position count and startLv. For
        // example, 4 positions and startLv [2,1] give [2,1,0,0].
        int posCount = Mathf.Max(FacPosCount, config.startLv != null ? config.startLv.Length : 0);
        map.facLevel = new int[posCount];
        if (config.startLv != null)
        {
            for (int i = 0; i < config.startLv.Length && i < posCount; i++)
                map.facLevel[i] = config.startLv[i];
        }
        // This is one slot fewer than the number of TempcampScienceEnum members; EnsureArrays uses
        // the same count.
        int scienceCount = System.Enum.GetValues(typeof(TempcampScienceEnum)).Length - 1;
        map.sciencePoint = new int[scienceCount];
        map.scienceLv = new int[scienceCount];
        map.taskHave = "";
        map.taskCurrent = "";
        map.cardPot = "";
        map.getSMilestone = "";
        map.isFirst = true;
        map.TempCampTwoSp = 1;
        map.mapTime = PublicFunction.TimestampLongMs().ToString();
        return map;
    }

    /// <summary>
    /// 保存地图数据
    /// </summary>
    public void WriteMapDataJson()
    {
        // The save time is refreshed on every write, so the stored mapTime is the last save and
        // can be used to measure offline time.
        MapData.mapTime = PublicFunction.TimestampLongMs().ToString();
        ReadWrite.Inst.TempcampDate.Write(JsonUtility.ToJson(MapData));
    }

    TempcampMap ReadMapData(string _json)
    {
        // An empty string or the literal "null" counts as no save, so the caller falls through to
        // the next source.
        if (string.IsNullOrEmpty(_json) || _json == "null")
            return null;
        try
        {
            return JsonUtility.FromJson<TempcampMap>(_json);
        }
        catch (System.Exception e)
        {
            // A parse failure is logged and treated as no save, so TempCampInit falls back to the
            // server copy or to a fresh map.
            DebugGame.LogError("临时营地数据解析失败 " + e.Message);
            return null;
        }
    }
    #endregion

    #region 活动时间
    /// <summary>
    /// activityId2 keeps the previous season's id and the Next fields hold the season queued after
    /// this one. isEnd forces the ended state, and hasClaimed mirrors a PlayerPrefs flag keyed by
    /// activity id.
    /// </summary>
    int activityId;
    int activityId2;
    long startTime;
    long endTime;
    int activityIdNext;
    long startTimeNext;
    long endTimeNext;
    bool isEnd;
    bool hasClaimed;

    /// <summary>
    /// 当前活动id
    /// </summary>
    public int ActivityId { get { return activityId; } }
    /// <summary>
    /// 上一期活动id(结束后查询排行)
    /// </summary>
    public int ActivityId2 { get { return activityId2 != 0 ? activityId2 : activityId; } }
    public long Temp_startTime_stamp { get { return startTime; } }
    public long Temp_endTime_stamp { get { return endTime; } }

    long Now { get { return TimeManager.Inst.GetTimeStamp(); } }

    /// <summary>
    /// 活动已开始
    /// </summary>
    public bool IsTempCampStart { get { return activityId > 0 && Now >= startTime; } }
    /// <summary>
    /// 活动已结束
    /// </summary>
    public bool IsTempCampEnd { get { return isEnd || (activityId > 0 && endTime > 0 && Now >= endTime); } }
    /// <summary>
    /// 本期奖励已领取
    /// </summary>
    public bool HasClaimed { get { return hasClaimed; } }
    /// <summary>
    /// 已结束且已领取
    /// </summary>
    public bool IsTecmpCampClaimEnd { get { return IsTempCampEnd && hasClaimed; } }

    static long ToSecond(long _stamp)
    {
        // Values above 1e11 are taken as milliseconds. For example, 123456789012 becomes
        // 123456789, while 99999 is left as seconds.
        return _stamp > 100000000000L ? _stamp / 1000 : _stamp;
    }

    /// <summary>
    /// Because the key carries the activity id, each new season starts unclaimed.
    /// </summary>
    string ClaimedKey(int _id) { return "tempcamp_claimed_" + _id; }

    /// <summary>
    /// 活动数据(登录/领奖后的下一期)
    /// </summary>
    public void TempCampInit(UserActivityInfo _info)
    {
        if (_info == null)
            return;
        // The previous id is only recorded when the id changes, so a repeated init for the same
        // season keeps the earlier activityId2.
        if (activityId != 0 && activityId != _info.activityId)
            activityId2 = activityId;
        activityId = _info.activityId;
        startTime = ToSecond(_info.activityStartTime);
        endTime = ToSecond(_info.activityEndTime);
        activityIdNext = _info.activityIdNext;
        startTimeNext = ToSecond(_info.activityStartTimeNext);
        endTimeNext = ToSecond(_info.activityEndTimeNext);
        upNickNameCount = _info.upNickNameCount;
        if (!string.IsNullOrEmpty(_info.nickname))
            myRankMessage.name = _info.nickname;
        // isEnd is reset because a new or repeated init starts from the server's times; Update or
        // ChangeTempCampState sets it again.
        isEnd = false;
        hasClaimed = PlayerPrefs.GetInt(ClaimedKey(activityId), 0) == 1;

        //本地存档优先(同一期活动), 其次服务器存档
        TempcampMap local = ReadMapData(ReadWrite.Inst.TempcampDate.Read());
        TempcampMap server = ReadMapData(_info.mapData);
        if (local != null && local.ID == activityId)
            mapData = local;
        else if (server != null && server.ID == activityId)
            mapData = server;
        else
            mapData = NewMapData(activityId);
        // Saves built with fewer science or facility slots are padded here before any code indexes
        // them.
        EnsureArrays();
        //保留存档的 mapTime: 进入营地时按它算离线收益
        ReadWrite.Inst.TempcampDate.Write(JsonUtility.ToJson(mapData));
        isRefreshRank = true;
    }

    void EnsureArrays()
    {
        // Arrays only grow and are never shrunk. An empty money string becomes "0" and a level
        // below 1 becomes 1.
        int scienceCount = System.Enum.GetValues(typeof(TempcampScienceEnum)).Length - 1;
        if (mapData.sciencePoint == null || mapData.sciencePoint.Length < scienceCount)
            mapData.sciencePoint = Resize(mapData.sciencePoint, scienceCount);
        if (mapData.scienceLv == null || mapData.scienceLv.Length < scienceCount)
            mapData.scienceLv = Resize(mapData.scienceLv, scienceCount);
        int posCount = Mathf.Max(FacPosCount, config.startLv != null ? config.startLv.Length : 0);
        if (mapData.facLevel == null || mapData.facLevel.Length < posCount)
            mapData.facLevel = Resize(mapData.facLevel, posCount);
        if (string.IsNullOrEmpty(mapData.money))
            mapData.money = "0";
        if (mapData.level < 1)
            mapData.level = 1;
    }

    static int[] Resize(int[] _array, int _len)
    {
        // The existing prefix is copied and the rest stays zero; for example, [3,5] resized to 4
        // gives [3,5,0,0].
        int[] array = new int[_len];
        if (_array != null)
            System.Array.Copy(_array, array, Mathf.Min(_len, _array.Length));
        return array;
    }

    /// <summary>
    /// 倒计时结束: 活动进入结束状态
    /// </summary>
    public void ChangeTempCampState()
    {
        isEnd = true;
        // Update guards this with !isEnd, so the event fires once per season from there.
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(2));
    }

    /// <summary>
    /// 领取本期奖励
    /// </summary>
    public void Chanage_hasClaimed()
    {
        hasClaimed = true;
        PlayerPrefs.SetInt(ClaimedKey(activityId), 1);
    }

    /// <summary>
    /// 剩余时间(秒): 进行中为距离结束, 未开始为距离开始; 领取后到了下一期开始时间则切换到下一期
    /// </summary>
    public float GetRemainTime()
    {
        long now = Now;
        // Rollover needs four things: the season has ended, its reward has been claimed, a
        // different next id exists, and that next season has started. Clearing activityIdNext
        // stops it from repeating.
        if (IsTempCampEnd && hasClaimed && activityIdNext > 0 && activityIdNext != activityId && now >= startTimeNext)
        {
            activityId2 = activityId;
            activityId = activityIdNext;
            startTime = startTimeNext;
            endTime = endTimeNext;
            activityIdNext = 0;
            isEnd = false;
            hasClaimed = PlayerPrefs.GetInt(ClaimedKey(activityId), 0) == 1;
            mapData = NewMapData(activityId);
            EnsureArrays();
            WriteMapDataJson();
            GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(2));
        }
        // Before the start this is the wait until the start. After it, this is endTime - now,
        // which turns negative once the season is over.
        if (!IsTempCampStart)
            return startTime - now;
        return endTime - now;
    }
    #endregion

    #region 等级 阶段
    /// <summary>
    /// 设置关卡等级
    /// </summary>
    /// <param name="_level">等级</param>
    /// <param name="_isRefresh">刷新界面</param>
    public void SetLevel(int _level, bool _isRefresh = true)
    {
        // The cap is one past the last output row: with 50 rows the level can reach 51, which
        // means LevelPass 50.
        int max = Mathf.Max(1, TempcampOutputReader.dataCount + 1);
        MapData.level = Mathf.Clamp(_level, 1, max);
        WriteMapDataJson();
        // Every level change is saved and posted at once through the rank-updating heartbeat,
        // instead of waiting for the 60-second cycle.
        PostActivityKeepAlive();
        isRefreshRank = true;
        if (_isRefresh)
            GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(0));
    }

    /// <summary>
    /// 当前阶段: 已通过关卡数达到的成就数
    /// </summary>
    public int GetStageWithLevel()
    {
        return GetStageWithLevel(LevelPass);
    }

    /// <summary>
    /// 指定通过关卡数的阶段
    /// </summary>
    public int GetStageWithLevel(int _levelPass)
    {
        // The scan stops at the first missing or unreached achievement, so rewardLimit has to rise
        // with the id. For example, limits 5, 10, 20 with 12 levels passed give stage 2.
        int stage = 0;
        for (int i = 1; i <= TempCampAchievementReader.dataCount; i++)
        {
            TempCampAchievement achi = TempCampAchievementReader.Lookup(i);
            if (achi != null && _levelPass >= achi.rewardLimit)
                stage = i;
            else
                break;
        }
        return stage;
    }

    /// <summary>
    /// 当前阶段累计的资源(折扣券)奖励
    /// </summary>
    public float GetResourcesWithLevel()
    {
        int stage = GetStageWithLevel();
        float value = 0;
        // Only discount-type rewards of the reached stages are summed. For example, stage 2 with
        // rewards (discount 5, coin 3) gives 5.
        for (int i = 1; i <= stage; i++)
        {
            TempCampAchievement achi = TempCampAchievementReader.Lookup(i);
            if (achi != null && achi.rewardType == (int)TempCampRewardType.discount)
                value += achi.rewardValue;
        }
        return value;
    }
    #endregion

    #region 设施
    /// <summary>
    /// 位置 -> 等级 -> 设施表 (表按位置排序, 每个位置从1级开始)
    /// </summary>
    Dictionary<int, List<TempcampFacility>> facDic;

    Dictionary<int, List<TempcampFacility>> FacDic
    {
        get
        {
            // An empty dictionary is rebuilt on every access. A new position starts at the first
            // row or at any row whose Menulevel is at most 1. For example, sorted keys 101(lv1),
            // 102(lv2), 201(lv1) give position 1 = [101,102] and position 2 = [201].
            if (facDic == null || facDic.Count == 0)
            {
                facDic = new Dictionary<int, List<TempcampFacility>>();
                List<int> keys = TempcampFacilityReader.GetAllKey();
                keys.Sort();
                int pos = 0;
                foreach (int key in keys)
                {
                    TempcampFacility fac = TempcampFacilityReader.Lookup(key);
                    if (fac.Menulevel <= 1 || pos == 0)
                    {
                        pos++;
                        facDic[pos] = new List<TempcampFacility>();
                    }
                    facDic[pos].Add(fac);
                }
            }
            return facDic;
        }
    }

    /// <summary>
    /// With an empty table this returns 0 without building the dictionary.
    /// </summary>
    int FacPosCount { get { return TempcampFacilityReader.dataCount > 0 ? FacDic.Count : 0; } }

    /// <summary>
    /// 位置的设施表
    /// </summary>
    public TempcampFacility GetFacTable(int _posID, int _level)
    {
        List<TempcampFacility> list;
        if (!FacDic.TryGetValue(_posID, out list) || list.Count == 0)
            return null;
        // The level is clamped, so 0 reads the level-1 row and anything above the list length
        // reads the last row.
        return list[Mathf.Clamp(_level, 1, list.Count) - 1];
    }

    /// <summary>
    /// 位置的设施最大等级
    /// </summary>
    public int GetInstrumentMax(int _posID)
    {
        List<TempcampFacility> list;
        return FacDic.TryGetValue(_posID, out list) ? list.Count : 0;
    }

    /// <summary>
    /// 位置的设施类型
    /// </summary>
    public ContentType GetContentType(int _posID)
    {
        TempcampFacility fac = GetFacTable(_posID, 1);
        // The type comes from the position's first row; an unknown position gives
        // ContentType.NULL.
        return fac == null ? ContentType.NULL : (ContentType)fac.Unitdescript;
    }
    #endregion

    #region 活动币
    /// <summary>
    /// 活动币是否足够
    /// </summary>
    public bool IsExpendMoney(string _value)
    {
        // ControlMoney treats a true result as enough balance before it subtracts.
        return LargeNumberCalculator.BigDateCompare(Money, _value);
    }

    /// <summary>
    /// 活动币增减; 扣除超过余额时拒绝
    /// </summary>
    /// <returns>是否成功</returns>
    public bool ControlMoney(string _value, bool _isAdd = true, bool _isWrite = false)
    {
        // An empty amount changes nothing and raises no event.
        if (string.IsNullOrEmpty(_value))
            return false;
        if (_isAdd)
        {
            MapData.money = LargeNumberCalculator.BigDataPlus(Money, _value);
        }
        else
        {
            if (!IsExpendMoney(_value))
                return false;
            MapData.money = LargeNumberCalculator.BigDataSUB(Money, _value);
        }
        // Passing _isWrite false leaves the change in memory until the next WriteMapDataJson,
        // which the 60-second Update cycle or Exit performs.
        if (_isWrite)
            WriteMapDataJson();
        // The refresh event fires on every successful change, whether or not it was saved.
        GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(3));
        return true;
    }

    /// <summary>
    /// 僵尸死亡掉落活动币
    /// </summary>
    public void ZombiesDieDrop(Vector3 _pos)
    {
        TempcampOutput output = tempOut;
        if (output == null || string.IsNullOrEmpty(output.KillRewards))
            return;
        // Random.value lies in [0,1], so KillChance 0.3 drops about 30% of the time and KillChance
        // 1 or more always drops.
        if (Random.value > output.KillChance)
            return;
        // The drop is the level's Output times KillRewards, doubled for VIP. It is added without
        // saving.
        string reward = LargeNumberCalculator.BigDatenumMulitfy(output.Output, output.KillRewards, 0);
        if (TempcampShop.Inst.IsVIP)
            reward = LargeNumberCalculator.BigDatenumMulitfy(reward, 2);
        UIEffectManager.Inst.CreatGetJump(UIEffectGType.FreeRewardJump, _pos, PublicFunction.BigDateFloatToMax(reward));
        ControlMoney(reward, true);
    }
    #endregion

    #region 离线
    long offineSecs;
    /// <summary>
    /// 离线秒数
    /// </summary>
    public long OffineSecs { get { return offineSecs; } }
    /// <summary>
    /// 离线收益封顶小时
    /// </summary>
    public float MaxH { get { return config.offTime != null && config.offTime.Length > 0 ? config.offTime[0] : 8f; } }
    /// <summary>
    /// 离线收益(每分钟一份产出, 封顶 MaxH 小时)
    /// </summary>
    public string OffMoney
    {
        get
        {
            TempcampOutput output = tempOut;
            if (output == null) return "0";
            // The seconds are capped and then floored to whole minutes. For example, 10000 s gives
            // 166 minutes of Output; 40000 s with an 8-hour cap gives 28800 s, which is 480
            // minutes.
            long secs = System.Math.Min(offineSecs, (long)(MaxH * 3600));
            return LargeNumberCalculator.BigDatenumMulitfy(output.Output, (secs / 60).ToString(), 0);
        }
    }

    /// <summary>
    /// 根据离线时间计算离线收益
    /// </summary>
    /// <param name="_t">离线时的时间戳(毫秒)</param>
    public void ResetOffineData(long _t)
    {
        long now = PublicFunction.TimestampLongMs();
        // _t may be in seconds or milliseconds, using the same 1e11 test as ToSecond. A clock
        // earlier than _t clamps to 0.
        offineSecs = System.Math.Max(0, (now - (_t > 100000000000L ? _t : _t * 1000)) / 1000);
        // The welcome window only opens for at least 60 seconds offline and when an output row
        // exists.
        if (offineSecs >= MinOffineSecs && tempOut != null)
            UIManager.Show<UITempCampWelcome>();
    }

    /// <summary>
    /// 领取离线收益
    /// </summary>
    /// <param name="_multiple">倍数(看广告翻倍)</param>
    public void GetOffAward(float _multiple)
    {
        if (offineSecs < MinOffineSecs)
            return;
        // The multiplier is at least 1 and VIP doubles it again. offineSecs is cleared before
        // crediting, so a second call pays nothing.
        string money = LargeNumberCalculator.BigDatenumMulitfy(OffMoney, Mathf.Max(1, _multiple));
        if (TempcampShop.Inst.IsVIP)
            money = LargeNumberCalculator.BigDatenumMulitfy(money, 2);
        offineSecs = 0;
        ControlMoney(money, true, true);
    }
    #endregion

    #region 排行
    public class RankMessage
    {
        public int rank;
        public string name = "";
        public int level;
        public int head;
    }

    /// <summary>
    /// 自己的排行
    /// </summary>
    public RankMessage myRankMessage = new RankMessage();
    List<RankMessage> rankMessages = new List<RankMessage>();

    public List<RankMessage> GetRankMessages()
    {
        return rankMessages;
    }

    /// <summary>
    /// 排行榜数据
    /// </summary>
    public void SetRankMessage(ActivityRankingListCallbackListData1 _my, ActivityRankingListCallbackListData2[] _list)
    {
        rankMessages.Clear();
        if (_list != null)
        {
            for (int i = 0; i < _list.Length; i++)
            {
                RankMessage message = new RankMessage();
                // Ranks come from array order, not from any field in the server entry.
                message.rank = i + 1;
                message.name = _list[i].nikeName;
                message.level = _list[i].level;
                message.head = _list[i].head;
                rankMessages.Add(message);
            }
        }
        if (_my != null)
        {
            myRankMessage.level = _my.level;
            myRankMessage.rank = _my.num;
        }
        // The player's head is always taken from HeadProp, even when _my is null.
        myRankMessage.head = HeadProp.Inst.headImageIndex;
    }

    /// <summary>
    /// 心跳返回的排名
    /// </summary>
    public void SetMyRank(int _rank)
    {
        myRankMessage.rank = _rank;
        // The level shown for the player is LevelPass, the number of levels passed, not the
        // current level.
        myRankMessage.level = LevelPass;
        isRefreshRank = true;
    }

    /// <summary>
    /// 排名奖励显示
    /// </summary>
    public void ChangeRankItem(Transform _award, int _rank)
    {
        TempCampRank table = _rank > 0 ? TempCampRankReader.Lookup(_rank) : null;
        // A rank of 0 or below, or a rank with no table row, hides the whole award node.
        _award.gameObject.SetActive(table != null);
        if (table == null)
            return;
        string[] ids = table.IdList.Split(',');
        string[] awards = table.AwardList.Split(',');
        for (int i = 0; i < _award.childCount; i++)
        {
            Transform child = _award.GetChild(i);
            // A child is shown only when its name appears in IdList, and its text comes from
            // AwardList at the same index. For example, IdList "3,7" and AwardList "100,5" set
            // child "7" to "5" and hide child "4".
            int index = System.Array.IndexOf(ids, child.name);
            child.gameObject.SetActive(index >= 0);
            if (index >= 0 && index < awards.Length)
            {
                Text text = child.GetComponentInChildren<Text>();
                if (text != null)
                    text.text = awards[index];
            }
        }
    }

    /// <summary>
    /// 奖励图标的说明弹框
    /// </summary>
    public void SetIconDescribe(Transform _tran, int _type)
    {
        int nameid = 0;
        int describeid = 0;
        Vector3 offset = new Vector3(0f, 0.8f, 0f);
        // Types not listed leave both ids at 0; the diamond type also shifts the popup to the
        // right.
        switch (_type)
        {
            case (int)TempCampRewardType.coin: nameid = 8034; describeid = 8282; break;
            case (int)TempCampRewardType.coupon: nameid = 8012; describeid = 8262; break;
            case (int)TempCampRewardType.discount: nameid = 8032; describeid = 8280; break;
            case (int)TempCampRewardType.curancy: nameid = 8037; describeid = 8285; break;
            case (int)TempCampRewardType.dice: nameid = 8038; describeid = 8286; break;
            case (int)TempCampRewardType.resource: nameid = 8040; describeid = 8288; break;
            case (int)TempCampRewardType.basement: nameid = 8036; describeid = 8284; break;
            case (int)TempCampRewardType.tech: nameid = 8035; describeid = 8284; break;
            case (int)TempCampRewardType.diamond: nameid = 8039; describeid = 8287; offset = new Vector3(0.5f, 0.8f, 0f); break;
        }
        ButtonDUCheck check = _tran.GetComponent<ButtonDUCheck>();
        // An existing ButtonDUCheck is reused, so repeated calls replace its actions instead of
        // stacking components.
        if (check == null)
            check = _tran.gameObject.AddComponent<ButtonDUCheck>();
        check.SetDUAction(delegate
        {
            GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(nameid, describeid, _tran.position + offset));
        }, delegate
        {
            GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(false));
        }, false);
    }
    #endregion

    #region 心跳与流程
    float keepAliveTime;

    /// <summary>
    /// 上传地图数据(心跳)
    /// </summary>
    public void KeepTimeCalculateRefresh()
    {
        if (activityId <= 0)
            return;
        // Both heartbeat methods reset the 60-second timer and differ only in the first argument
        // passed to DateHandle.
        keepAliveTime = TimeManager.TimeTime;
        DateHandle.Inst.PostActivityKeepAlive(false, activityId.ToString(), JsonUtility.ToJson(MapData));
    }

    /// <summary>
    /// 上传地图数据并更新排名
    /// </summary>
    public void PostActivityKeepAlive()
    {
        if (activityId <= 0)
            return;
        keepAliveTime = TimeManager.TimeTime;
        DateHandle.Inst.PostActivityKeepAlive(true, activityId.ToString(), JsonUtility.ToJson(MapData));
    }

    /// <summary>
    /// 进入临时营地
    /// </summary>
    public void Start()
    {
        EnsureArrays();
        // offineSecs is cleared here, so ResetOffineData must run after Start or its result is
        // lost.
        offineSecs = 0;
        // Resetting the timer means the first automatic save and heartbeat happen 60 seconds after
        // entry.
        keepAliveTime = TimeManager.TimeTime;
        atk_heroSkill_fx = 0;
    }

    /// <summary>
    /// 临时营地内每帧
    /// </summary>
    public void Update()
    {
        // The heartbeat resets keepAliveTime, which makes this fire once per interval.
        if (TimeManager.TimeTime - keepAliveTime >= KeepAliveInterval)
        {
            WriteMapDataJson();
            KeepTimeCalculateRefresh();
        }
        // The end is only detected after the season has started, and only once because of the
        // isEnd check.
        if (!isEnd && IsTempCampStart && IsTempCampEnd)
            ChangeTempCampState();
    }

    /// <summary>
    /// 离开临时营地
    /// </summary>
    public void Exit()
    {
        atk_heroSkill_fx = 0;
        // Leaving saves and posts the map immediately, so changes made with _isWrite false are not
        // lost.
        WriteMapDataJson();
        KeepTimeCalculateRefresh();
    }
    #endregion
}
