/*
 * Keeps a rolling three-day activity log (day before yesterday, yesterday, today) and a two-slot
 * newspaper record (yesterday's finished issue and today's running counters). Both are saved
 * through ReadWrite as JsonUtility strings joined with '|'. Start loads both stores; when the
 * saved language differs from the system language it rebuilds the text, then copies the
 * probabilities from the game config. HourlyRefresh drives the day. At hour 6 it moves both stores
 * forward a day and renders yesterday's paper. Every hour it may roll an attribute or random-event
 * entry, and it adds a routine entry at the hours that GenerateWorkRestMessages picked. Other
 * systems add to today's data through KillZombies and the ADDLog methods. All text ids come from
 * DailyPaperReader rows through GetTextIdsArray and GetTextId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DailyPaperManager
{
    /// <summary>
    /// The class does not derive from MonoBehaviour, so Unity never calls Start on it; this shared
    /// instance must have Start called explicitly before any other member is used.
    /// </summary>
    public static readonly DailyPaperManager Inst = Singleton<DailyPaperManager>.Inst;

    /// <summary>
    /// The three log slots are shifted by LogNumberDayRefresh. SaveData(1) writes them in this
    /// order, and ReadingData reads them back by the same index.
    /// </summary>
    public LogData TDDYLogData; //前天数据
    public LogData TDLogData; //昨天数据
    /// <summary>
    /// Only this slot receives new entries, through TLogData.AddData, during the day.
    /// </summary>
    public LogData TLogData; //今日日志数据

    /// <summary>
    /// Yesterday's finished record, which CreateToDayDaily renders. It is slot 0 of the daily
    /// store.
    /// </summary>
    private DailyInfo TDDailyInfo;//昨日报纸信息
    /// <summary>
    /// Rendered lines of the latest issue, in the fixed order built by CreateToDayDaily.
    /// </summary>
    public List<string> DailyDatas;//昨日报纸数据
    /// <summary>
    /// Today's record: its Start fields are set at rollover or on a new account, and KillZombies
    /// increments its kill counters. It becomes TDDailyInfo at the next rollover. It is slot 1 of
    /// the daily store.
    /// </summary>
    private DailyInfo TodayDInfo;//今日报纸信息

    /// <summary>
    /// Cap on the successful attribute rolls counted in TLogData.aRandomEventsNumber for one day.
    /// </summary>
    private int attributeRandomEventInitialFrequencyUpL; //随机日志的产生概率
    /// <summary>
    /// Current chance of an attribute roll succeeding. It goes back to the initial value after each
    /// success and at the start of each day, and grows by attributeRandomEventAddProbability after
    /// each miss.
    /// </summary>
    private float attributePpromptProbability; //周期性概率
    private float attributeRandomEventInitialProbability;
    private float attributeRandomEventAddProbability; //属性日志产生概率
    /// <summary>
    /// Once two random events exist today, this is the chance that a successful roll becomes a
    /// random event rather than an attribute entry.
    /// </summary>
    private float randomEventProbability; //随机日志产生概率
    /// <summary>
    /// Set true at every rollover; nothing in this class clears it.
    /// </summary>
    public bool NewDaily;

    public void Start()
    {
        // Data is read before the config values are copied. A new account goes through
        // GenerateWorkRestMessages during the read, and the assignments below then overwrite the
        // probability it reset.
        ReadingData();
        attributeRandomEventInitialFrequencyUpL = GameProp.Inst.MyGameConfig.AttributeRandomEventInitialFrequencyUpL;
        // The current and the initial attribute probability both start from the same config value.
        attributePpromptProbability = attributeRandomEventInitialProbability = GameProp.Inst.MyGameConfig.AttributeRandomEventInitialProbability;
        attributeRandomEventAddProbability = GameProp.Inst.MyGameConfig.AttributeRandomEventAddProbability;
        randomEventProbability = GameProp.Inst.MyGameConfig.RandomEventProbability;
    }
    private void ReadingData()
    {
        //读取日志数据
        string logText = ReadWrite.Inst.LogData.Read();
        // An empty log store is treated as a new account, and only today's log is created.
        if (!string.IsNullOrEmpty(logText))
        {
            // Stored layout is "dayBeforeYesterday|yesterday|today". An empty segment leaves that
            // slot null, so a save with only today's log reads back as "||{json}".
            string[] logArray = logText.Split('|');
            if (logArray.Length >= 1)
            {
                if (!string.IsNullOrEmpty(logArray[0]))
                    TDDYLogData = JsonUtility.FromJson<LogData>(logArray[0]);
            }
            if (logArray.Length >= 2)
            {
                if (!string.IsNullOrEmpty(logArray[1]))
                    TDLogData = JsonUtility.FromJson<LogData>(logArray[1]);
            }
            if (logArray.Length >= 3)
            {
                if (!string.IsNullOrEmpty(logArray[2]))
                    TLogData = JsonUtility.FromJson<LogData>(logArray[2]);
            }
            // Only today's log language is checked. When it differs, all three existing logs are
            // rebuilt in the current language and saved, so the next load skips this step.
            if (TLogData != null &&  TLogData.mLanguage != Application.systemLanguage)
            {
                if (TDDYLogData != null)
                    RegenerateLogTextstr(TDDYLogData);

                if (TDLogData != null)
                    RegenerateLogTextstr(TDLogData);

                if (TLogData != null)
                    RegenerateLogTextstr(TLogData);

                SaveData(1);
            }
        }
        else
        {
            // LogNewAccount fills only TLogData; the two older slots stay null until rollovers
            // shift data into them.
            LogNewAccount();
        }

        //读取前一天的日报数据
        string text = ReadWrite.Inst.DailyData.Read();
        if (!string.IsNullOrEmpty(text))
        {
            // Daily store layout is "yesterdayInfo|todayInfo", matching SaveData(2).
            var strs = text.Split('|');
            if (strs.Length >= 1)
            {
                if (!string.IsNullOrEmpty(strs[0]))
                {
                    TDDailyInfo = JsonUtility.FromJson<DailyInfo>(strs[0]);

                    if (TDDailyInfo != null)
                    {
                        // The issue is re-rendered when it has no saved lines or was saved in
                        // another language. CreateToDayDaily also writes the new lines and
                        // language back to the daily store.
                        if (TDDailyInfo.DailyDatas == null || TDDailyInfo.DailyDatas.Count == 0
                        || TDDailyInfo.mLanguage != Application.systemLanguage)
                        {
                            DailyDatas = CreateToDayDaily(TDDailyInfo);
                        }
                        else
                        {
                            //该数据
                            DailyDatas = TDDailyInfo.DailyDatas;
                        }
                    }
                }
            }

            if (strs.Length >= 2)
            {
                if (!string.IsNullOrEmpty(strs[1]))
                    TodayDInfo = JsonUtility.FromJson<DailyInfo>(strs[1]);
            }

            // A missing today record, with or without stored yesterday data, is rebuilt from
            // current world values so later kill counts and rollovers have a record to work on.
            if (TodayDInfo == null)
            {
                DailyNewAccount();
            }
        }
        else
        {
            DailyNewAccount();
        }
    }

    #region 日志、报纸数据存储
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="type">1:日志 2:报纸</param>
    public void SaveData(int type)
    {
        // Null slots are written as empty segments, so every slot keeps its position for
        // ReadingData's index-based parse. For example, a log save with only today's data becomes
        // "||{json}".
        string _str = "";
        // Type values other than 1 and 2 write nothing.
        switch (type)
        {
            case 1:
                if (TDDYLogData != null)
                    _str += JsonUtility.ToJson(TDDYLogData);

                _str += "|";
                if (TDLogData != null)
                    _str += JsonUtility.ToJson(TDLogData);
                _str += "|";
                if (TLogData != null)
                    _str += JsonUtility.ToJson(TLogData);

                ReadWrite.Inst.LogData.Write(_str);
                break;
            case 2:
                if (TDDailyInfo != null)
                    _str += JsonUtility.ToJson(TDDailyInfo);
                _str += "|";
                if (TodayDInfo != null)
                    _str += JsonUtility.ToJson(TodayDInfo);
                ReadWrite.Inst.DailyData.Write(_str);
                break;
        }
    }
    #endregion

    #region 生成日报
    /// <summary>
    /// 日期判断，前面的判断是当前时间
    /// </summary>
    /// <returns></returns>
    private int DaysJudgment(int _dayNumber, int _h, int m)
    {
        int day = 0;
        if (_h >= 6 && _h < 16)
        {
            day = _dayNumber + 1; //在六点左右，改变day
        }
        else
        {
            day = _dayNumber;
        }
        return day;
    }
    /// <summary>
    /// 有时间问题，6点后面的时间24点起算，24点后面的时间+24点
    /// </summary>
    /// <param name="_h"></param>
    /// <returns></returns>
    private int LogHour(int _h)
    {
        //如果小于6点，那么就需要加上24小时
        if (_h < 6)
        {
            _h += 24;
        }
        return _h;
    }
    /// <summary>
    /// 生成当天日报文本
    /// </summary>
    /// <param name="_dailyInfo">dailyInfo ——data</param>
    /// <returns></returns>
    private List<string> CreateToDayDaily(DailyInfo _dailyInfo)
    {
        List<string> _strList = new List<string>();

        ///报头
        int type = _dailyInfo.isGuardSuccess ? 1 : 2;
        // Sub-list 1 of row 100 on a successful defence and sub-list 2 on failure, first id.
        int val = GetTextId(100, false, 0, type);
        string text = UIMainProp.Inst.GetLanguageStr(val);
        _strList.Add(text);

        //僵尸入侵标题text
        int[] dailyTitleIdsArray = GetTextIdsArray(101);
        string TempstrText = UIMainProp.Inst.GetLanguageStr(dailyTitleIdsArray[0]);
        _strList.Add(TempstrText);

        //击杀文本
        string _ztText = "";

        // Each non-zero kill count adds its own formatted phrase, joined with no separator.
        // Example: 5 ordinary, 0 elite and 1 boss gives the sub-list 1 phrase, then the sub-list 3
        // phrase, then ".".
        if (_dailyInfo.ordinaryZombieNumber > 0)
        {
            var infTextIndex = GetTextId(102, false, 0, 1);
            _ztText += string.Format(UIMainProp.Inst.GetLanguageStr(infTextIndex),
                _dailyInfo.ordinaryZombieNumber);
        }

        if (_dailyInfo.eliteZombieNumber > 0)
        {
            var eltTextIndex = GetTextId(102, false, 0, 2);
            _ztText += string.Format(UIMainProp.Inst.GetLanguageStr(eltTextIndex),
                _dailyInfo.eliteZombieNumber);
        }

        if (_dailyInfo.boosZombieNumber > 0)
        {
            var boTextIndex = GetTextId(102, false, 0, 3);
            _ztText += string.Format(UIMainProp.Inst.GetLanguageStr(boTextIndex),
                _dailyInfo.boosZombieNumber);
        }

        //未击杀
        if (_dailyInfo.ordinaryZombieNumber <= 0 &&
            _dailyInfo.eliteZombieNumber <= 0 &&
            _dailyInfo.boosZombieNumber <= 0)
        {
            var boTextIndex = GetTextId(102, false, 0, 4);
            _ztText += UIMainProp.Inst.GetLanguageStr(boTextIndex);
        }

        _ztText += ".";
        _strList.Add(_ztText);


        //成员文本
        int mtIndex = GetTextId(110, false, 0, 0);
        string mtText = string.Format(UIMainProp.Inst.GetLanguageStr(mtIndex),
            _dailyInfo.aiHumanNumber);
        _strList.Add(mtText);

        //处境环境
        int typeIndex = 0;
        // Trend of zombie strength over the day: exit above start gives 1, equal gives 2, and
        // lower gives 3.
        if (_dailyInfo.zombieStrengthExit > _dailyInfo.zombieStrengthStart)
            typeIndex = 1;
        else if (_dailyInfo.zombieStrengthStart == _dailyInfo.zombieStrengthExit)
            typeIndex = 2;
        else
            typeIndex = 3;
        int tdaIndex = GetTextId(104, false, 0, typeIndex);
        string tdaText = UIMainProp.Inst.GetLanguageStr(tdaIndex);
        _strList.Add(tdaText);


        //本日士气值波动文本
        int _ztIndex = GetZombieProbabilityIndex(_dailyInfo);
        string _ztValText = UIMainProp.Inst.GetLanguageStr(_ztIndex);
        _strList.Add(_ztValText);


        //事件直播
        int _ztfxIndex = GetOperatingStatusTextIndex(_dailyInfo);
        string _ztfxText = UIMainProp.Inst.GetLanguageStr(_ztfxIndex);
        _strList.Add(_ztfxText);

        //四大维度士气满意度
        int _ztSmIndex = GetFourDimensionsSatisfactionDegreeTextIndex(_dailyInfo);
        string _ztSdValText = UIMainProp.Inst.GetLanguageStr(_ztSmIndex);
        _strList.Add(_ztSdValText);

        //物资收支
        int _wzI = 0;
        // Supplies brought back strictly above the supply target gives 1; equal or less gives 2.
        if (_dailyInfo.bringBackSupplies > _dailyInfo.suppliesUp)
            _wzI = 1;
        else
            _wzI = 2;
        int _wzIndex = GetTextId(105, false, 0, _wzI);
        string _wzText = UIMainProp.Inst.GetLanguageStr(_wzIndex);
        _strList.Add(_wzText);

        //下期备注
        int bzbIndex = _dailyInfo.isGuardSuccess ? 1 : 2;
        // Picks a random id from row 107's sub-list, so the note can vary between renders of the
        // same data.
        int _bzI = GetTextId(107, true, 0, bzbIndex);
        string _bzText = UIMainProp.Inst.GetLanguageStr(_bzI);
        _strList.Add(_bzText);

        //平安报
        int _paI = GetTextId(108, false);
        string _paText = UIMainProp.Inst.GetLanguageStr(_paI);
        _strList.Add(_paText);

        // The lines and language are stored so ReadingData can reuse them until the system
        // language changes.
        _dailyInfo.DailyDatas = _strList;
        _dailyInfo.mLanguage = Application.systemLanguage;
        SaveData(2);

        return _strList;
    }
    /// <summary>
    /// 防御概率波动文本
    /// </summary>
    /// <param name="_dailyInfo"></param>
    /// <returns></returns>
    private int GetZombieProbabilityIndex(DailyInfo _dailyInfo)
    {
        int ind = 0;
        if (_dailyInfo.isGuardSuccess)
        {
            // noise is reused as the running largest change for the comparisons that follow.
            float noise = _dailyInfo.noiseExit - _dailyInfo.noiseStart;
            ind = noise >= 0 ? 1 : 2;
            float erosion = _dailyInfo.erosionExit - _dailyInfo.erosionStart;
            if (Math.Abs(noise) < Math.Abs(erosion))
            {
                noise = erosion;
                ind = erosion >= 0 ? 3 : 4;
            }
            float hygiene = _dailyInfo.hygieneExit - _dailyInfo.hygieneStart;
            if (Math.Abs(noise) < Math.Abs(hygiene))
            {
                noise = hygiene;
                ind = hygiene >= 0 ? 5 : 6;
            }
        }
        else
        {
            ind = 7;
        }
        return GetTextId(103, false, 0, ind);
    }
    /// <summary>
    /// 事件直播
    /// </summary>
    /// <returns></returns>
    private int GetOperatingStatusTextIndex(DailyInfo _dailyInfo)
    {
        int ztfxType = 0;
        int _type = _dailyInfo.satisfactionDegree > 50 ? 1 : 0;

        if (_dailyInfo.bringBackSupplies > _dailyInfo.suppliesUp)
            ztfxType = _type == 1 ? 2 : 3;
        else
            ztfxType = _type == 1 ? 1 : 4;

        return GetTextId(109, false, 0, ztfxType);
    }
    /// <summary>
    /// 士气满意度大于维度数值为开心，排序不为否认
    /// </summary>
    /// <returns></returns>
    private int GetFourDimensionsSatisfactionDegreeTextIndex(DailyInfo _dailyInfo)
    {
        int ztfxType = 0;
        if (_dailyInfo.satisfactionDegree > 50)
        {
            ztfxType = 1;
        }
        else if (_dailyInfo.satisfactionDegree == 50)
        {
            ztfxType = 2;
        }
        else
        {
            ztfxType = 3;
            float value = _dailyInfo.moodValue;
            if (_dailyInfo.satietyValue < value)
            {
                value = _dailyInfo.satietyValue;
                ztfxType = 4;
            }
            if (_dailyInfo.healthyValue < value)
            {
                value = _dailyInfo.healthyValue;
                ztfxType = 5;
            }
            if (_dailyInfo.hygieneValue < value)
            {
                value = _dailyInfo.hygieneValue;
                ztfxType = 6;
            }
        }
        return GetTextId(106, false, 0, ztfxType);
    }
    #endregion

    #region 报纸记录
    /// <summary>
    /// Counts a kill on today's record by the zombie's type. Other types are ignored. ReadingData
    /// must have created TodayDInfo first.
    /// </summary>
    public void KillZombies(int zombieId)
    {
        switch (TZombiemanReader.Lookup(zombieId).Type)
        {
            case (int)ZombieTypeEnum.OrdinaryZombies:
                TodayDInfo.ordinaryZombieNumber += 1;
                break;
            case (int)ZombieTypeEnum.EliteZombie:
                TodayDInfo.eliteZombieNumber += 1;
                break;
            case (int)ZombieTypeEnum.Boss:
                TodayDInfo.boosZombieNumber += 1;
                break;
        }
    }
    #endregion

    #region 日志生成
    /// <summary>
    /// 刷新随机工作休息消息
    /// </summary>
    /// <param name="isStart">适用开始刷新</param>
    private void GenerateWorkRestMessages(bool isStart = false)
    {
        //清除上日赛季的ai名称
        TLogData.aiNames.Clear();
        //属性日志产生概率
        attributePpromptProbability = attributeRandomEventInitialProbability;
        //随机日志的个数
        TLogData.randomEventsNumber = 0;
        //记录休息时间数
        List<int> list = new List<int>();
        TLogData.workRestTimes.Clear();
        //数据list
        for (int i = 1; i <= 24; i++)
        {
            list.Add(i);
        }

        //生成6个随机的工作休息消息
        for (int i = 0; i < 6; i++)
        {
            // One guaranteed hour in each four-hour block. Because the int Random.Range excludes
            // its max, block 0 gives 1–4 and block 5 gives 21–24, so the six hours never collide.
            int _min = i * 4 + 1;
            int _max = (i + 1) * 4 + 1;
            int _index = UnityEngine.Random.Range(_min, _max); //减去1个小时，是因为不能使其1-24 超出范围
            //读取准备的时间
            TLogData.workRestTimes.Add(_index);
            // Removing each chosen hour from the pool keeps the extra draws from repeating a
            // guaranteed hour.
            if (list.Contains(_index))
            {
                list.Remove(_index);
            }
        }
        //读取当地的市民数
        int num = isStart ? 11 :Mathf.Min(11, AIManager.Inst.HumanNum);
        //生成一部分随机事件比例
        int _n = UnityEngine.Random.Range(6, num) - 6;
        for (int i = 0; i < _n; i++)
        {
            // Draws from the shrinking pool, so the extra hours are distinct from each other as
            // well.
            int _index = list[UnityEngine.Random.Range(0, list.Count)];
            TLogData.workRestTimes.Add(_index);
            if (list.Contains(_index))
            {
                list.Remove(_index);
            }
        }
    }
    /// <summary>
    /// 判断属性特征条目产生
    /// </summary>
    /// <param name="h"></param>
    private void JudgmentAttributePrompt(int h)
    {
        //属性特征条目产生
        JudgmentGenerateRandomEvent(h);

        for (int i = 0; i < TLogData.workRestTimes.Count; i++)
        {
            if (TLogData.workRestTimes[i] == h)
            {
                //日常日志消息
                GenerateAailyAIMessage();
                return;
            }
        }
    }
    /// <summary>
    /// 属性特征条目判断产生
    /// </summary>
    /// <param name="h"></param>
    private void JudgmentGenerateRandomEvent(int h)
    {
        // A roll succeeds when today's attribute count is under the cap and the roll is at or
        // below the current probability. Example: with initial 0.2 and add 0.1, two misses raise
        // it to 0.4 for the third hour.
        float _rate = UnityEngine.Random.Range(0f, 1f);
        if (TLogData.aRandomEventsNumber < attributeRandomEventInitialFrequencyUpL && _rate <= attributePpromptProbability)
        {
            //从新赋值初始概率
            attributePpromptProbability = attributeRandomEventInitialProbability;
            //随机基础
            LogItemData data = new LogItemData();
            data.SetTimeInfo(ReadWrite.Inst.DayNum.Read(), TimeManager.Inst.H, TimeManager.Inst.M);
            float _randomRate = UnityEngine.Random.Range(0f, 1f);
            TLogData.aRandomEventsNumber++;
            // The first two successful rolls each day (while randomEventsNumber < 2) are always
            // random events. After that, the roll against randomEventProbability decides between a
            // random event and an attribute entry.
            if (TLogData.randomEventsNumber < 2 || _randomRate < randomEventProbability)//两条随机以下的时候产生随机事件
            {
                //生成日志属性随机事件；
                data.type = LogDataItemType.EmployeeRandomEvent;
                data.isRandomEventItem = true;
                AIHuman _ai = GetAbsentAIHuman();
                // With no human available, the entry is dropped.
                if (_ai == null) return;
                //随机事件的数量
                TLogData.randomEventsNumber++;
                //ai属性
                data.eventID = GetRandomEventID(_ai);
                // The event row stores text ids as a '/'-separated list; eventType records which
                // one was chosen, and textId is parsed from it.
                string[] _temstr = DailyPaperRandomEventReader.Lookup(data.eventID).LogTextIDs.Split('/');
                data.eventType = UnityEngine.Random.Range(0, _temstr.Length);
                data.name = _ai.Name;
                data.nameId = _ai.NameID;
                data.textId = int.Parse(_temstr[data.eventType]);
                Employee _oT = EmployeeReader.Lookup(_ai.ID);
                DebugGame.LogError("该日志的文本ID是" + data.textId +"__aiID:"+ _ai.ID);
                if (_oT != null)
                {
                    data.occupationTextId = _oT.Name;
                }
                // Text template arguments: {0} is the human's name and {1} is the localized
                // occupation name.
                data.description =
                string.Format(UIMainProp.Inst.GetLanguage(data.textId), data.name,
                UIMainProp.Inst.GetLanguage(data.occupationTextId));
                // Recording the name id adds it to the list passed to GetRandomAIHuman for later
                // picks today.
                TLogData.aiNames.Add(_ai.NameID);
            }
            else
            {
                //生成日志属性标题条目
                data.type = LogDataItemType.EmployeeAttribute;
                data.isRandomEventItem = false;//属性标题词条
                AIHuman _ai = GetAbsentAIHuman();
                //属性
                data.textId = GetAttributeTextID(_ai);
                // A zero id means no human was found or the text row was empty, so nothing is
                // logged.
                if(data.textId ==0) return;
                data.name = _ai.Name;
                data.nameId = _ai.NameID;
                Employee _oT = EmployeeReader.Lookup(_ai.ID);
                DebugGame.LogError("该日志的文本ID是" + data.textId);
                data.occupationTextId = _oT.Name;
                data.description =
                string.Format(UIMainProp.Inst.GetLanguage(data.textId), data.name,
                UIMainProp.Inst.GetLanguage(data.occupationTextId));
                TLogData.aiNames.Add(_ai.NameID);
            }
            TLogData.AddData(data);
        }
        else
        {
            //产生概率之后在加上原本的概率累积
            attributePpromptProbability += attributeRandomEventAddProbability;
        }
    }
    /// <summary>
    /// 获取随机事件的id
    /// </summary>
    /// <param name="_ai"></param>
    /// <returns></returns>
    private int GetRandomEventID(AIHuman _ai)
    {
        int id = 0;
        int _i = UnityEngine.Random.Range(1, 5);
        switch (_i)
        {
            case 1:
                id = _ai.Mood > 500 ? 1 : 2;
                break;
            case 2:
                id = _ai.FeedDegree > 500 ? 3 : 4;
                break;
            case 3:
                id = _ai.Fitness > 500 ? 5 : 6;
                break;
            case 4:
                id = _ai.Health > 500 ? 7 : 8;
                break;
        }
        return id;
    }
    /// <summary>
    /// 获取要随机产生的nai的人口数据
    /// </summary>
    private AIHuman GetAbsentAIHuman()
    {
        List<AIHuman> _lists = AIManager.Inst.GetAllHuman;
        return AIManager.Inst.GetRandomAIHuman(TLogData.aiNames);
    }
    /// <summary>
    /// 获取特征的textId
    /// </summary>
    private int GetAttributeTextID(AIHuman _ai)
    {
        if (_ai == null) return 0;
        int _textId = 0;
        int _i = UnityEngine.Random.Range(0, 4);
        switch (_i)
        {
            case 0:
                _textId = _ai.Mood > 500 ? 1 : 2;
                break;
            case 1:
                _textId = _ai.FeedDegree > 500 ? 3 : 4;
                break;
            case 2:
                _textId = _ai.Fitness > 500 ? 5 : 6;
                break;
            case 3:
                _textId = _ai.Health > 500 ? 7 : 8;
                break;
        }
        return GetTextId(7, true, 0, _textId);
    }
    /// <summary>
    /// 生成日常日志消息
    /// </summary>
    public void GenerateAailyAIMessage()
    {
        //已经有的数据
        if (TLogData.aiDailyNames.Count > 10)
            return;
        //获取地图上的人
        AIHuman _ai = GetDailyAIHuman();
        if (_ai == null) return;
        int _textType = 0;
        // _aiType is the DailyPaper row (12 for working, 8 otherwise), and _textType is the
        // sub-list. A _textType of 0 means the state or job has no text.
        int _aiType = GetDailyIndexType(_ai, out _textType);

        if (_textType == 0) return;

        //生产一条日志
        LogItemData _logData = new LogItemData();
        _logData.type = LogDataItemType.EmployeeRoutine;
        _logData.SetTimeInfo(ReadWrite.Inst.DayNum.Read(), TimeManager.Inst.H, TimeManager.Inst.M);
        _logData.isRandomEventItem = false;//属性标题词条

        _logData.textId = GetTextId(_aiType, true, 0, _textType);
        if (_logData.textId == 0) return;

        _logData.name = _ai.Name;
        _logData.nameId = _ai.NameID;
        Employee _rT = EmployeeReader.Lookup(_ai.ID);
        DebugGame.LogError("该日志的文本ID是" + _logData.textId+"__aiID:"+ _ai.ID);
        _logData.occupationTextId = _rT.Name;
        _logData.description = string.Format(UIMainProp.Inst.GetLanguage(_logData.textId), _logData.name, UIMainProp.Inst.GetLanguage(_logData.occupationTextId));
        TLogData.aiDailyNames.Add(_ai.NameID);
        TLogData.AddData(_logData);
    }
    /// <summary>
    /// 获取随机AI角色 处理一些特殊情况，比如独身派,相同的变量类型，人群角色类型，text类型 ai类型
    /// </summary>
    /// <returns></returns>
    private AIHuman GetDailyAIHuman()
    {
        List<AIHuman> _lists = AIManager.Inst.GetAllHuman;
        return AIManager.Inst.GetRandomAIHuman(TLogData.aiDailyNames);
    }

    /// <summary>
    /// 获取随机文本id
    /// </summary>
    /// <returns></returns>
    private int GetDailyIndexType(AIHuman ai, out int _Type)
    {
        int i = 8;
        _Type = 0;
        if (ai.State == EmployeeActivityEnum.Work
            || ai.State == EmployeeActivityEnum.Cook)
        {
            i = 12;
            EmployeeType index = (EmployeeType)ai.ID;
            switch (index)
            {
                case EmployeeType.Explorer:
                    _Type = 1;
                    break;
                case EmployeeType.Repairman:
                    _Type = 2;
                    break;
                case EmployeeType.Cleaner:
                    _Type = 3;
                    break;
                case EmployeeType.Cook:
                    _Type = 4;
                    break;
                case EmployeeType.Warehouse:
                    _Type = 5;
                    break;
                case EmployeeType.Doctor:
                    _Type = 6;
                    break;
                case EmployeeType.Partrol:
                    _Type = 7;
                    break;
                case EmployeeType.Guard:
                    _Type = 8;
                    break;
            }
        }
        else
        {
            i = 8;
            switch (ai.State)
            {
                case EmployeeActivityEnum.Sleep:
                    _Type = 4;
                    break;
                case EmployeeActivityEnum.Play:
                    _Type = 2;
                    break;
                case EmployeeActivityEnum.Eat:
                    _Type = 1;
                    break;
                case EmployeeActivityEnum.Wash:
                    _Type = 3;
                    break;
            }
        }
        return i;
    }
    #endregion

    #region 日志时间
    /// <summary>
    /// 获取当前日志item条目的描述信息
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public string GetLogItemDescription(LogItemData data)
    {
        // Returns the stored description. Only when it is empty and the item is not a random event
        // does it build one from the type and store it on the item, so repeated calls return the
        // same text. CompletionConstruction and unlisted types return an empty string.
        if (data == null) return "";
        string description = data.description;
        if (string.IsNullOrEmpty(description))
        {
            if (!data.isRandomEventItem)
            {
                switch (data.type)
                {
                    case LogDataItemType.EmployeeDie:
                    case LogDataItemType.EmployeeDieIllness:
                        data.textId = GetTextId((int)data.type, true);
                        description = UIMainProp.Inst.GetLanguage(data.textId);
                        description =
                        string.Format(description, data.name);
                        break;
                    case LogDataItemType.NewCard:
                        data.textId = GetTextId((int)data.type, true);
                        description = UIMainProp.Inst.GetLanguage(data.textId);
                        TCard _tc = TCardReader.Lookup(data.cardId);
                        string cardName = UIMainProp.Inst.GetLanguage(data.cardId);
                        description = string.Format(description, cardName);
                        break;
                    case LogDataItemType.WarehouseOutage:
                    case LogDataItemType.KitchenOutage:
                        data.textId = GetTextId((int)data.type, true);
                        description = UIMainProp.Inst.GetLanguage(data.textId);
                        break;
                    case LogDataItemType.CompletionConstruction:
                        break;
                }
                data.description = description;
            }
        }

        return description;
    }
    /// <summary>
    /// 获取日志描述中的key
    /// </summary>
    /// <returns></returns>
    public string GetLogRandomEventKey(LogItemData data)
    {
        // Key parts: event id and name id separated by '_', followed by day, hour and minute
        // joined with no separator. Example: 3, 10021, day 5, 14:07 gives "3_10021_5147".
        return data.eventID + "_" + data.nameId + "_" + data.day +data.h+data.m;
    }

    /// <summary>
    /// 日志研究建造类型的条目的数量
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    private int GetLogTypeItemNumber(LogDataItemType _type)
    {
        // Counts today's entries of the given type; ADDLogMessage uses it to limit repeats.
        int num = 0;
        var _items = TLogData.logItemDatas;
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].type == _type)
                num += 1;
        }
        return num;
    }

    /// <summary>
    /// 刷新日志语言字符串
    /// </summary>
    /// <param name="_logData"></param>
    private void RegenerateLogTextstr(LogData _logData)
    {
        // Rebuilds every non-null item's text in the current language, then marks the log with
        // that language.
        for (int i = 0; i < _logData.logItemDatas.Count; i++)
        {
            if (_logData.logItemDatas[i] != null)
            {
                GeneratedText(_logData.logItemDatas[i]);
            }
        }
        _logData.mLanguage =Application.systemLanguage;
    }
    #endregion

    #region 日志时间数据刷新
    /// <summary>
    /// 小时刷新
    /// </summary>
    public void HourlyRefresh(int h)
    {
        // The rollover runs before the roll, so the hour-6 roll already writes into the new day's
        // log.
        if (h == 6)
        {
            NumberDaysRefresh();
        }

        JudgmentAttributePrompt(h);
    }
    /// <summary>
    /// 重置一天的日志消息
    /// </summary>
    private void NumberDaysRefresh()
    {
        DailyNumberDayRefresh();
        LogNumberDayRefresh();
        // Tells listeners that the log changed, with an empty payload.
        GlobalNotifier.Notify(EventProp.NewLogItem.Name, new EventProp.NewLogItem(0, null));
    }

    /// <summary>
    /// 失败防守的刷新
    /// </summary>
    public void NumberDaysRefresh_FailureDefend()
    {
        DailyNumberDayRefresh(false);
        LogNumberDayRefresh();
    }

    /// <summary>
    /// Creates fresh log and daily data for a new account without saving either store.
    /// </summary>
    private void NewAccount()
    {
        LogNewAccount();
        DailyNewAccount();
    }


    /// <summary>
    /// c产生新的日报
    /// </summary>
    /// <param name="isGuardSuccess">是否成功防御</param>
    public void DailyNumberDayRefresh(bool isGuardSuccess = true)
    {
        NewDaily = true;
        TDDailyInfo = TodayDInfo;

        #region 每天开始准备重置重启创建同类文字数据用作存储
        TodayDInfo = new DailyInfo();
        TDDailyInfo.isGuardSuccess = isGuardSuccess;
        TDDailyInfo.aiHumanNumber = AIManager.Inst.HumanNum;
        TDDailyInfo.zombieStrengthExit = TodayDInfo.zombieStrengthStart = BattleProp.Inst.GetzombieStrengthValue();
        TDDailyInfo.zombieProbabilityExit = TodayDInfo.zombieProbabilityStart = AIManager.Inst.ZWaveProbability;
        TDDailyInfo.noiseExit = TodayDInfo.noiseStart = (int)MapManagerProp.Inst.GetNoise();
        TDDailyInfo.erosionExit = TodayDInfo.erosionStart = (int)MapManagerProp.Inst.GetContact();
        TDDailyInfo.hygieneExit = TodayDInfo.hygieneStart = (int)MapManagerProp.Inst.GetHealth();
        TDDailyInfo.satisfactionDegree = MapManagerProp.Inst.GetMorale();
        TDDailyInfo.moodValue = AIManager.Inst.Mood;
        TDDailyInfo.satietyValue = AIManager.Inst.FeedDegree;
        TDDailyInfo.healthyValue = AIManager.Inst.Fitness;
        TDDailyInfo.hygieneValue = AIManager.Inst.Health;
        // Renders the closing record, which also saves the daily store with the new empty today
        // record.
        DailyDatas =CreateToDayDaily(TDDailyInfo);

        //资源刷新
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(29));
        #endregion
    }

    /// <summary>
    /// 新的账号的日报预设
    /// </summary>
    private void DailyNewAccount()
    {
        TodayDInfo = new DailyInfo();
        TodayDInfo.zombieStrengthStart = BattleProp.Inst.GetzombieStrengthValue();
        TodayDInfo.zombieProbabilityStart = AIManager.Inst.ZWaveProbability;
        TodayDInfo.noiseStart = (int)MapManagerProp.Inst.GetNoise();
        TodayDInfo.erosionStart = (int)MapManagerProp.Inst.GetContact();
        TodayDInfo.hygieneStart = (int)MapManagerProp.Inst.GetHealth();
    }

    /// <summary>
    /// 日志重置生成新的日志数据
    /// </summary>
    private void LogNumberDayRefresh()
    {
        // Shifts each log back one day; the oldest is dropped. The new today log then gets its
        // chosen hours and the log store is saved.
        TDDYLogData = TDLogData;
        TDLogData = TLogData;
        TLogData = new LogData();
        GenerateWorkRestMessages();
        SaveData(1);
    }
    /// <summary>
    /// New-account log: 11 is used instead of the human count for the extra-hour range, and nothing
    /// is saved here.
    /// </summary>
    private void LogNewAccount()
    {
        TLogData = new LogData();
        GenerateWorkRestMessages(true);
    }

    /// <summary>
    /// 添加ai日志消息
    /// </summary>
    public void ADDLogAIHumanMessage(LogDataItemType type, AIHuman _ai)
    {
        LogItemData data = new LogItemData();
        data.SetTimeInfo(ReadWrite.Inst.DayNum.Read(), TimeManager.Inst.H, TimeManager.Inst.M);
        data.isRandomEventItem = false;
        data.type = type;

        data.name = _ai.Name;
        data.nameId = _ai.NameID;
        // A random id from the DailyPaper row whose number equals the type's value. The human's ID
        // must have an EmployeeReader entry.
        data.textId = GetTextId((int)type, true);
        UnityEngine.Debug.LogError("日志文本id" + data.textId.ToString() + "__name" + data.name);
        Employee _rT = EmployeeReader.Lookup(_ai.ID);
        data.occupationTextId = _rT.Name;
        data.description =string.Format(UIMainProp.Inst.GetLanguage(data.textId), data.name, UIMainProp.Inst.GetLanguage(data.occupationTextId));
        TLogData.AddData(data);
    }
    /// <summary>
    /// 添加卡片日志消息
    /// </summary>
    public void ADDLogCardMessage(LogDataItemType type, int cardId)
    {
        LogItemData data = new LogItemData();
        data.SetTimeInfo(ReadWrite.Inst.DayNum.Read(), TimeManager.Inst.H, TimeManager.Inst.M);
        data.isRandomEventItem = false;
        data.type = type;

        data.cardId = cardId;
        TCard _tc = TCardReader.Lookup(data.cardId);
        string _cardName = UIMainProp.Inst.GetLanguage(_tc.Name);
        // Rarities 1–3 wrap the name in a Unity rich-text color tag; other rarities stay plain.
        switch (_tc.Rarity)
        {
            case 1:
                _cardName = "<color=#4D98D1>" + _cardName + "</color>";
                break;
            case 2:
                _cardName = "<color=#B864FF>" + _cardName + "</color>";
                break;
            case 3:
                _cardName = "<color=#FFA714>" + _cardName + "</color>";
                break;
        }
        data.textId = GetTextId((int)type, false);
        data.description = string.Format(UIMainProp.Inst.GetLanguage(data.textId), _cardName);
        TLogData.AddData(data);
    }
    /// <summary>
    /// 添加仓库空满通知
    /// </summary>
    public void ADDLogMessage(LogDataItemType type)
    {
        // Returns when more than one entry of this type already exists today, so at most two are
        // logged per day.
        if (GetLogTypeItemNumber(type) > 1)
            return;
        LogItemData data = new LogItemData();
        data.SetTimeInfo(ReadWrite.Inst.DayNum.Read(), TimeManager.Inst.H, TimeManager.Inst.M);
        data.isRandomEventItem = false;
        data.type = type;

        data.textId = GetTextId((int)type, false);
        data.description = UIMainProp.Inst.GetLanguage(data.textId);
        TLogData.AddData(data);
    }
    /// <summary>
    /// 建造消息
    /// </summary>
    /// <param name="roomId"></param>
    public void ADDLogCompletionMessage(LogDataItemType type, int roomId)
    {
        LogItemData data = new LogItemData();
        data.SetTimeInfo(ReadWrite.Inst.DayNum.Read(), TimeManager.Inst.H, TimeManager.Inst.M);
        data.isRandomEventItem = false;
        data.type = type;
        Room rooms = RoomReader.Lookup(roomId);
        data.roomTextId = rooms.RoomName;
        data.textId = GetTextId((int)type, false);
        data.description = string.Format(UIMainProp.Inst.GetLanguage(data.textId),
            UIMainProp.Inst.GetLanguage(data.roomTextId));
        TLogData.AddData(data);
    }
    #endregion
    #region  Daily Text
    /// <summary>
    /// Chooses the text-id column by type 0–7; any other type, a missing row or a blank column
    /// returns null. The column is split on '/', and blank parts stay 0. Example: "2001/2002//2004"
    /// gives [2001, 2002, 0, 2004].
    /// </summary>
    private int[] GetTextIdsArray(int itemType, int type = 0)
    {
        var dp = DailyPaperReader.Lookup(itemType);
        if (dp != null)
        {
            string tempStr = "";
            switch (type)
            {
                case 0:
                    tempStr = dp.TextIDs;
                    break;
                case 1:
                    tempStr = dp.TextIDsTyp1;
                    break;
                case 2:
                    tempStr = dp.TextIDsTyp2;
                    break;
                case 3:
                    tempStr = dp.TextIDsTyp3;
                    break;
                case 4:
                    tempStr = dp.TextIDsTyp4;
                    break;
                case 5:
                    tempStr = dp.TextIDsTyp5;
                    break;
                case 6:
                    tempStr = dp.TextIDsTyp6;
                    break;
                case 7:
                    tempStr = dp.TextIDsTyp7;
                    break;
            }
            if (!string.IsNullOrWhiteSpace(tempStr))
            {
                var sz = tempStr.Split('/');
                var _result = new int[sz.Length];
                for (var i = 0; i < sz.Length; i++)
                {
                    if (!string.IsNullOrWhiteSpace(sz[i]))
                    {
                        _result[i] = int.Parse(sz[i]);
                    }
                }
                return _result;
            }
        }
        return null;
    }
    /// <summary>
    /// 直接获取
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private int GetTextId(int itemType, bool isRandom, int index = 0, int type = 0)
    {
        // Returns 0 when there is no id list. With isRandom it picks uniformly, otherwise it uses
        // index; every caller here passes 0.
        var sz = GetTextIdsArray(itemType, type);

        if (sz != null && sz.Length != 0)
        {
            if (isRandom)
            {
                int _i = UnityEngine.Random.Range(0, sz.Length);
                return sz[_i];
            }
            else
            {
                return sz[index];
            }
        }
        DebugGame.Log("文本id为0");
        return 0;
    }
    /// <summary>
    ///文本赋值
    /// </summary>
    /// <param name="_data"></param>
    private void GeneratedText(LogItemData _data)
    {
        // Name ids with four or more digits have their name reloaded from the language table,
        // using the first four digits as the id. Example: 100235 uses 1002.
        if (_data.nameId > 0)
        {
            if (_data.nameId.ToString().Length >= 4)
            {
                int languageid = int.Parse(_data.nameId.ToString().Substring(0, 4));
                _data.name = UIMainProp.Inst.GetLanguage(languageid);
            }
        }

        // Rebuilds the description from the stored ids with the same template arguments used when
        // the entry was created. EmployeeState and unlisted types keep their old text.
        switch (_data.type)
        {
            case LogDataItemType.EmployeeDieIllness:
            case LogDataItemType.EmployeeDie:
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId),
                    _data.name, UIMainProp.Inst.GetLanguage(_data.occupationTextId));
                break;
            case LogDataItemType.NewCard:
                TCard _cT = TCardReader.Lookup(_data.cardId);
                string _cardName = UIMainProp.Inst.GetLanguage(_cT.Name);
                switch (_cT.Rarity)
                {
                    case 1:
                        _cardName = "<color=#4D98D1>" + _cardName + "</color>";
                        break;
                    case 2:
                        _cardName = "<color=#B864FF>" + _cardName + "</color>";
                        break;
                    case 3:
                        _cardName = "<color=#FFA714>" + _cardName + "</color>";
                        break;
                }
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId), _cardName);
                break;
            case LogDataItemType.EmployeeRoutine:
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId),
                    _data.name, UIMainProp.Inst.GetLanguage(_data.occupationTextId));
                break;
            case LogDataItemType.EmployeeRandomEvent:
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId),
                    _data.name, UIMainProp.Inst.GetLanguage(_data.occupationTextId));
                break;
            case LogDataItemType.EmployeeAttribute:
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId),
                    _data.name, UIMainProp.Inst.GetLanguage(_data.occupationTextId));
                break;
            case LogDataItemType.WarehouseOutage:
            case LogDataItemType.KitchenOutage:
                _data.description = UIMainProp.Inst.GetLanguage(_data.textId);
                break;
            case LogDataItemType.CompletionConstruction:
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId),
                    UIMainProp.Inst.GetLanguage(_data.roomTextId));
                break;
            case LogDataItemType.EmployeeWorkState:
                _data.description = string.Format(UIMainProp.Inst.GetLanguage(_data.textId),
                     _data.name, UIMainProp.Inst.GetLanguage(_data.occupationTextId));
                break;
            case LogDataItemType.EmployeeState:
                break;
        }
    }
    #endregion

    #region Res Txt Show
    //显示标题
    public Sprite GetSprite_AttrIconWithType(int _index)
    {
        // Maps an index to a named sprite in the attribute icon bundle; indexes outside 1–5 fall
        // back to the default icon.
        switch (_index)
        {
            case 1:
                return (GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, 13.ToString()));
            case 2:
                return (GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, 16.ToString()));
            case 3:
                return (GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, 14.ToString()));
            case 4:
                return (GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, 15.ToString()));
            case 5:
                return (GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, 10.ToString()));
            default:
                return (GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, 1.ToString()));
        }
    }
    #endregion
}
