/*
 * Runs the game's day clock, holds server-time and daily/weekly countdown helpers, and drives the
 * day/night colour shared by shaders. The clock is stored as gameTime, in real seconds since
 * in-game midnight; at 0.5 real seconds per game minute, a game day lasts 720 real seconds. Start
 * seeds the clock from the saved curTime and must run before MainUpdate, which it enables through
 * isUpdate. Each frame MainUpdate advances gameTime, and every 0.1 s of TimeTime
 * UpdateMainTimeLine turns it back into h, m and curTime. When the minute changes,
 * UpdateMainTimeLine2 fires that minute's colour, broadcast, hourly-refresh and save handlers.
 */
using System;
using UnityEngine;
public class TimeManager
{
    /// <summary>
    /// Real seconds since in-game midnight; UpdateMainTimeLine resets it to 0 once the derived hour
    /// reaches 24.
    /// </summary>
    private float gameTime;//游戏时间
    /// <summary>
    /// 12-hour text from TimeStr, while gameTimeStrTwo holds zero-padded 24-hour text; both are
    /// rebuilt by UpdateMainTimeLine.
    /// </summary>
    private string gameTimeStr = "00:00";
    private string gameTimeStrTwo = "00:00";
    public float GameTime
    {
        get { return gameTime; }
    }
    public string GameTimeStr
    {
        get { return gameTimeStr; }
    }
    public string GameTimeStrTwo
    {
        get { return gameTimeStrTwo; }
    }

    private int h;
    private int m;
    /// <summary>
    /// Minute for which UpdateMainTimeLine2 last ran; MainTimeLine compares it with m so each new
    /// minute's handlers fire once.
    /// </summary>
    private int calibrationM;//校准分钟数
    public int H
    {
        get { return h; }
    }
    public int M
    {
        get { return m; }
    }
    public readonly static TimeManager Inst = Singleton<TimeManager>.Inst;
    public enum StateEnum
    { h, m, s };
    /// <summary>
    /// Approximately 1/60, used to turn a count of minutes into hours before truncating to an int
    /// hour.
    /// </summary>
    private readonly float time60 = 0.016667f;

    private float EveryMinutesTime;
    private float EverySecondsTime;
    /// <summary>
    /// Seconds accumulated by MainUpdate while isUpdate is set; Start resets it to 0.
    /// </summary>
    private static float timeTime;
    /// <summary>
    /// Fractional hour, e.g. 20:30 gives 20 + 30 * 0.016667 ≈ 20.5.
    /// </summary>
    public float TimeFloat { get { return h + m * time60; } }
    /// <summary>
    /// Picks the running clock of the active FunModule, so throttles based on TimeTime follow
    /// whichever mode is active; unknown modules fall back to timeTime.
    /// </summary>
    public static float TimeTime
    {
        get
        {
            switch (GameProp.Inst.FunModule)
            {
                case FunModuleEnum.Main: return timeTime;
                case FunModuleEnum.Checkpoint: return CheckpointManager.Inst.CheckpointTime;
                case FunModuleEnum.Explore: return ExploreManager.Inst.ExploreTime;
                case FunModuleEnum.TempCamp: return TempCampManage.Inst.TempCampTime;
                case FunModuleEnum.InstancePort: return InstancePortManager.Inst.InstancePortTime;
            }
            return timeTime;
        }
    }
    /// <summary>
    /// Set to 1 once DayNum is 3 or more and to 0.5 before that, in Start and again at the 16:04
    /// day rollover.
    /// </summary>
    public float protection=1;
    /// <summary>
    /// Picks the "SunColor_tide.png" or "SunColor.png" texture and binds it globally as
    /// _YydChangeInterval.
    /// </summary>
    public void ChangeInterval(bool _isTide)//改变全局时间插值地址
    {
        Shader.SetGlobalTexture("_YydChangeInterval", GameProp.Inst.ABGetTexture(ABProjectEnum.resource_other_shader_sedai, "SunColor" + (_isTide ? "_tide" : "") + ".png", true));
    }
    /// <summary>
    /// A negative argument means use the current hour; 21:00 through 05:59 count as night, so
    /// exactly 20.x with x &gt; 0 passes as a float but hour 20 alone does not.
    /// </summary>
    public bool IsNight(float _h = -1)
    {
        if (_h < 0) _h = H;
        return _h > 20 || _h < 6;
    }
    /// <summary>
    /// Same night rule as IsNight, applied to the field h.
    /// </summary>
    public bool CurrentIsNight()
    {
        if (h < 0) h = H;
        return h > 20 || h < 6;
    }
    public bool rollbackState;//回滚视野
    /// <summary>
    /// Gates MainUpdate entirely; Start sets it only after the clock, colour and timeline are
    /// initialised.
    /// </summary>
    public bool isUpdate;
    /// <summary>
    /// Set by EndResinTide and consumed at the 08:04 refresh to top up refugees.
    /// </summary>
    private bool isEndResin;
    public void SetIsUpdate(bool _bool)
    {
        isUpdate = _bool;
    }
    /// <summary>
    /// Order matters: curTime is read and possibly clamped first, gameTime is rebuilt from it, and
    /// only then UpdateMainTimeLine and UpdateColor derive h, m and the colour from gameTime.
    /// </summary>
    public void Start()
    {
        ChangeInterval(false);

        int dfsd = MapManagerProp.Inst.GetAttribute().curTime;
        DebugGame.Log("初始化时间  " + dfsd.ToString());
        float fGameTime = dfsd * time60;

        DebugGame.Log("初始时间" + fGameTime.ToString() + " : " + (dfsd % 60).ToString() + "   " + dfsd.ToString());
        // Example: saved curTime 1300 gives 1300 * 0.016667 ≈ 21.67 hours, which is night, so the
        // clock is pulled back to 20:00 (1200 minutes), or to 21:00 while guide timeline 11 is
        // unfinished in chapter 2.
        if (IsNight(fGameTime))
        {
            float checkTime = 20f;
            if (!GuideProp.Inst.Check_Timeline(11)
                  && TaskProp.Inst.CurrentChapter == 2)
            {
                checkTime = 21f;
            }
            DebugGame.Log("check guide timecheck " + checkTime.ToString());
            // The clamped minute count is written back to curTime, rollbackState is raised, and
            // the zombie list is rebuilt for the night.
            int time = SetTimeMap(checkTime);//刷新时间轴
            dfsd = time;
            MapManagerProp.Inst.GetAttribute().curTime = dfsd;
            rollbackState = true;
            AIManager.Inst.UpdateZombiesGeneratedList();
        }
        // 1200 game minutes become 600 real seconds.
        gameTime = GameToRealityS(dfsd, StateEnum.m);
        timeTime = 0;
        protection = ReadWrite.Inst.DayNum.Read(false) >= 3 ? 1f : 0.5f;

        UpdateMainTimeLine();
        UpdateColor();
        isUpdate = true;
        // Lamps are on for hours 0–4 and 19–23.
        MapManager.Inst.ControlStreetLamp(H < 5 || (H < 19 ? false : true));
        GuideManager.Inst.StartEnter();
    }

    //游戏开始时 当前时间的特殊处理
    public float GetInitializationTime()
    {
        // Same night clamp as Start but always to 20:00, without writing curTime back; the result
        // is a fractional hour.
        int dfsd = MapManagerProp.Inst.GetAttribute().curTime;
        DebugGame.Log("初始化时间  " + dfsd.ToString());
        float fGameTime = dfsd * time60;
        if (IsNight(fGameTime))
        {
            int time = SetTimeMap(20);
            dfsd = time;
        }

        float initGameTime = GameToRealityS(dfsd, StateEnum.m);
        // Example: curTime 450 gives 225 s, then back to 450 minutes, hour (int)7.5 = 7, finalM
        // 30, so the result is 7 + 30/60 = 7.5.
        float time2 = (int)RealityToGameM(initGameTime, StateEnum.s);
        fGameTime = (int)(time2 * time60);
        float finalM = time2 - 60 * fGameTime;
        if (fGameTime >= 24) fGameTime = 0;
        return fGameTime + finalM / 60;
    }
    /// <summary>
    /// Runs regardless of isUpdate, so the daily countdown and DiamondPigProp timer keep ticking
    /// while the clock is paused.
    /// </summary>
    public void Update()
    {
        UpdateTodayRemainTime();
        DiamondPigProp.Inst.UpdateTime();
    }
    private delegate void UpdateEvent();
    /// <summary>
    /// Multicast of per-frame callbacks, changed only through ControlEvent and invoked from
    /// MainUpdate.
    /// </summary>
    private UpdateEvent updateAll;
    /// <summary>
    /// Order per frame: module clock, subscribed callbacks, day clock, then the per-minute and
    /// per-second ticks.
    /// </summary>
    public void MainUpdate()//组合
    {
        if (!isUpdate) return;
        timeTime += Time.deltaTime;
        updateAll?.Invoke();
        MainTimeLine();
        EveryMinutes();
        EverySeconds();
    }

    private float updateTime;
    /// <summary>
    /// During a guide the day clock is frozen because gameTime stops advancing.
    /// </summary>
    private void MainTimeLine()
    {
        if (GameProp.Inst.isGuide) return;
        gameTime += Time.deltaTime;
        // Recomputing at most every 0.1 s while a game minute lasts 0.5 s normally observes each
        // minute; a jump of several minutes between refreshes (or ChangeTime) runs only the
        // handler of the minute landed on.
        if (TimeTime - updateTime >= 0.1f)
        {
            UpdateMainTimeLine();
            updateTime = TimeTime;
            if (calibrationM != m)
            {
                calibrationM = m;
                UpdateMainTimeLine2();
            }
        }
    }
    /// <summary>
    /// Converts gameTime to whole game minutes (e.g. 615 s gives 1230 = 20:30) and writes that
    /// value into the saved curTime each call.
    /// </summary>
    public void UpdateMainTimeLine()
    {
        var _time = MapManagerProp.Inst.GetAttribute().curTime = (int)RealityToGameM(gameTime, StateEnum.s);
        h = (int)(_time * time60);
        m = _time - 60 * h;
        // At minute 1440 the hour is 24, so the clock and hour wrap to 0 and the new day starts at
        // 00:00.
        if (h >= 24) gameTime = h = 0;
        gameTimeStr = TimeStr(h, m);

        gameTimeStrTwo = ((h < 10 ? "0" : "") + h) + ":" + ((m < 10 ? "0" : "") + m);
    }

    /// <summary>
    /// Dispatches on the minute of the hour; hourly work is spread over minutes 2 to 5, so
    /// RefreshHourly actually runs at hh:04.
    /// </summary>
    public void UpdateMainTimeLine2()
    {
        UpdateColor();
        switch (m)
        {
            case 0:
                HourToBroadcast(h);
                break;//新的一小时
            case 1:
                // On day 0 in chapter 2 before guide timeline 10, 21:01 jumps to 21:04;
                // calibrationM is still 1, so the next refresh runs the minute-4 handler and skips
                // those for minutes 2 and 3.
                if (TaskProp.Inst.CurrentChapter == 2 && !GuideProp.Inst.Check_Timeline(10) && ReadWrite.Inst.DayNum.Read(false) == 0 && H == 21)
                {
                    ChangeTime(21, 4);
                }
                break;
            case 15:
                HourToBroadcast(h, 0.25f);
                break;
            case 30:
                HourToBroadcast(h, 0.5f);
                break;
            case 45:
                HourToBroadcast(h, 0.75f);
                break;
            case 2:
                AIManager.Inst.HumanAverageAttribute();
                MapManagerProp.Inst.AverageAttribute();//士气随员工属性刷新(塔的攻击力按士气)
                break;
            case 3:
                AIManager.Inst.RefreshHourly();
                break;
            case 4:
                RefreshHourly();
                break;
            case 5:
                MapManager.Inst.HourToBroadcast(H);
                // Minute 5 stores the current millisecond timestamp and saves the map data JSON.
                ReadWrite.Inst.MapTime.Write(PublicFunction.TimestampLongMs().ToString());
                MapManagerProp.Inst.WriteMapDateJson();
                break;
            case 40:
                if (h == 0 && ReadWrite.Inst.DayNum.Read(false) == 0)
                {
                    GuideManager.Inst.EnterGuideOnce(10);
                }
                break;
            // At 08:10 the zombie list, temporary object pools, UI pools and main-scene sounds are
            // cleared.
            case 10:
                if (h == 8)
                {
                    DebugGame.LogError("开始清空所有的池");
                    AIManager.Inst.ClearZombieList();
                    ObjectPoolTemp.GetInstance().RemoveAll();
                    UIProp.Inst.ReleaseAllPool();
                    SoundManager.Inst.CleanUpMainScenebSound();
                }
                break;
        }
    }


    /// <summary>
    /// Produces the 0–1 light value: 0 at night, 0.5 in full day, with two linear ramps at dawn and
    /// dusk. The first formula is used only when MapManager has no timeUpdate.
    /// </summary>
    public void UpdateColor()
    {

        float getTime = Mathf.Clamp((h + m * GameProp.Inst.byThen2 * 0.1f) * 0.5f * GameProp.Inst.byThen, 0, 1);
        if (MapManager.Inst.timeUpdate != null)
        {
            getTime = 1;
            // Night covers up to 05:40 and from 20:00; full day covers 08:00 to 17:40.
            if (h < 5 || (h == 5 && m <= 40) || h >= 20)
            {
                getTime = 0;
            }
            else if (h >= 8 && (h < 17 || (h == 17 && m <= 40)))
            {
                getTime = 0.5f;
            }
            else//根据时间推断
            {
                // Dawn climbs from 0 at 5.667 (05:40) to 0.35 at 6:00 and to 0.5 at 8:00; dusk
                // falls from 0.5 at 17.667 to 0.15 at 18:00 and to 0 at 20:00, matching the
                // plateaus at each boundary.
                if (h < 8)
                {
                    var _time = h + m * GameProp.Inst.byThen2 * 0.1f;
                    if (h < 6)
                        getTime = (_time - 5.667f) * 3 * 0.35f;
                    else
                        getTime = (_time - 6) * 1f / 2 * 0.15f + 0.35f;
                }
                else//from 17:40
                {
                    var _time = h + m * GameProp.Inst.byThen2 * 0.1f;
                    if (h < 18)
                        getTime = 0.5f - (_time - 17.667f) * 3 * 0.35f;
                    else
                        getTime = 0.15f - (_time - 18) * 1f / 2 * 0.15f;
                }
            }
            // Clamped again because the ramps can overshoot if the byThen2 minute term is not in
            // hours.
            getTime = Mathf.Clamp(getTime, 0, 1);
            MapManager.Inst.timeUpdate.UpdateTime(getTime);
        }
        SetTimeColor(getTime);
    }
    /// <summary>
    /// Pushes an externally chosen light value through the same two outputs as UpdateColor,
    /// bypassing the clock.
    /// </summary>
    public void UpdateColorCG(float _getTime)
    {
        if (MapManager.Inst.timeUpdate != null)
        {
            MapManager.Inst.timeUpdate.UpdateTime(_getTime);
        }
        SetTimeColor(_getTime);
    }
    public void SetTimeColor(float _getTime)
    {
        Shader.SetGlobalFloat("_YydInterval", _getTime);
    }
    /// <summary>
    /// 12-hour text: 13:05 gives "01:05_PM", 12:00 gives "12:00_PM", and 00:30 gives "00:30_AM"
    /// since hour 0 is not mapped to 12.
    /// </summary>
    public string TimeStr(int _h, int _m)
    {
        return (_h <= 12 ? _h : _h - 12).ToString("d2") + ":" + _m.ToString("d2") + "_" + (_h < 12 ? "AM" : "PM");
    }
    /// <summary>
    /// Jumps straight to 08:00 (curTime 480, gameTime 240 s), ends the zombie wave and all-night
    /// state, and flags the 08:04 refugee top-up.
    /// </summary>
    public void EndResinTide()
    {//结束疗养,时钟 时间 漂移 结束漂移 恢复喂丧尸
        DebugGame.LogError("地堡：重置时间8点");
        int time = MapManagerProp.Inst.GetAttribute().curTime = SetTimeMap(8);
        AIManager.Inst.CloseZombieWave();
        isEndResin = true;


        gameTime = GameToRealityS(time, StateEnum.m);
        UpdateMainTimeLine();

        MapManager.Inst.ControlStreetLamp(false);
        AIManager.Inst.IsNightAllTime = false;
    }
    /// <summary>
    /// Receives whole hours (suffix 0) and quarter hours (0.25, 0.5, 0.75); AI growth sees every
    /// one, the daily paper only whole hours.
    /// </summary>
    public void HourToBroadcast(int _h, float _suffix = 0)//半时,整时逻辑
    {
        float time = _h + _suffix;
        AIManager.Inst.HourToBroadcast(time);//成长类
        if (_suffix == 0)
        {
            DailyPaperManager.Inst.HourlyRefresh(_h);//日报
        }
        // Only quarter-hour calls reach this switch: refugees at 07:45, and at 11:45 only with
        // nobody hired and no refugees; employ UI refresh at 16:30 and a shop sound at each
        // quarter of hour 16.
        if (_suffix != 0)
        {
            switch (_h)
            {
                case 7:
                    if (_suffix == 0.75f && CheckpointProp.Inst.Level >= 2)
                    {
                        DebugGame.Log("难民刷新");
                        AIManager.Inst.RefreshRefugees(false);
                    }
                    break;
                case 11:
                    if (_suffix == 0.75f && CheckpointProp.Inst.Level >= 2 && MapManagerProp.Inst.GetAttribute().hashired != 1
                        && AIManager.Inst.RefugeesCount == 0)
                    {
                        DebugGame.Log("难民刷新");
                        AIManager.Inst.RefreshRefugees(false);
                    }
                    break;
                case 16:
                    if (_suffix == 0.5f)
                    {
                        GlobalNotifier.Notify(EventProp.UIEmployEvent.Name, new EventProp.UIEmployEvent(0));
                    }
                    MapManagerProp.Inst.GetDoorRoom().ShopSound();
                    break;
                case 6:
                case 18:
                    if (_h == 6 && _suffix == 0)
                    {
                        SoundManager.Inst.playNGClip(SoundEffect.ZombiesDisappear);
                    }
                    break;
            };
        };
    }


    /// <summary>
    /// Called at minute 4 of every hour and switches on the hour, so e.g. "case 21" runs at 21:04;
    /// it always ends by broadcasting RefreshPerHour.
    /// </summary>
    private void RefreshHourly()//时间整点刷新 0.5,0另算
    {
        switch (H)
        {
            case 7:
                break;
            // 05:04 ends the night: all-night flag off, level pass time recorded with the server
            // timestamp, and lamps off.
            case 5:                                                                 //定时刷新
                DebugGame.Log("普通夜晚结束");
                AIManager.Inst.IsNightAllTime = false;
                StatisticManager.Inst.AddData(StatisticType.LevelPassTime, GetTimeStamp(), 0, 0);//统计结束时间
                MapManager.Inst.ControlStreetLamp(false);
                if (!GuideProp.Inst.Check_Timeline(26))
                {
                    if (MapManagerProp.Inst.IsAllDoorLv2())
                    {
                        GuideProp.Inst.Add_Timeline_OnOver(26);
                    }
                    else
                    {
                        GuideManager.Inst.EnterGuideOnce(26);
                    }
                }
                break;
            // 06:04 clears rollbackState, which Start raises when it clamps a night load.
            case 6:
                MapManagerProp.Inst.SetDateDooHP(false);                //定时事件
                BattleProp.Inst.isBreak = false;
                rollbackState = false;
                if (ReadWrite.Inst.DayNum.Read(false) == 0)
                {
                    DebugGame.LogError("跳转引导  尸潮结束");
                    GuideManager.Inst.EnterGuideOnce(11);
                }
                ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type7);

                break;
            // At 08:04 isEndResin is consumed so the refugee top-up happens once per EndResinTide.
            case 8:
                DebugGame.Log("难民刷新");
                if (isEndResin)
                {
                    isEndResin = false;
                    AIManager.Inst.RefreshRefugees(true);//地堡解除刷天时的难民补全
                }
                GlobalNotifier.Notify(EventProp.UIEmployEvent.Name, new EventProp.UIEmployEvent(0));
                AIManager.Inst.ISCallRecruitment();
                break;
            case 12:
                if (MapManagerProp.Inst.GetAttribute().hashired != 1 && CheckpointProp.Inst.GetLevel > 1)
                {
                    if (!GuideProp.Inst.Check_Timeline(8))
                    {
                        DebugGame.LogError("跳转引导  招募引导");
                        GuideManager.Inst.isEnterGuide = true;
                        GuideManager.Inst.EnterGuideOnce(8);
                    }
                }
                break;
            case 16:                                                        //天数增加
                // Day rollover at 16:04; the clamp makes the first increment from 0 land on 1 and
                // keeps later days at least 1.
                int dayNum = Mathf.Clamp(ReadWrite.Inst.DayNum.Read(false) + 1, 1, int.MaxValue);
                ReadWrite.Inst.DayNum.Write(dayNum);
                MapManagerProp.Inst.GetAttribute().dayNum = ReadWrite.Inst.DayNum.Read(false);
                DebugGame.LogError("天数：" + ReadWrite.Inst.DayNum.Read(false));
                protection = ReadWrite.Inst.DayNum.Read(false) >= 3 ? 1f : 0.5f;
                break;
            case 18:
                DebugGame.Log("疏散难民");
                AIManager.Inst.RecycleAllRefugess(false);//维护当前难民
                GlobalNotifier.Notify(EventProp.UIEmployEvent.Name, new EventProp.UIEmployEvent(0));
                UIManager.Hide<UIEmploy>();
                break;
            case 19:
                MapManager.Inst.ControlStreetLamp(true);
                break;
            case 20://城地图，晚上刷新
                DebugGame.Log("丧尸数据确定" + ReadWrite.Inst.DayNum.Read(false));
                AIManager.Inst.UpdateZombiesGeneratedList();//存储数据，为杀死增加做准备
                StatisticManager.Inst.ClearData();
                break;
            case 21:
                DebugGame.Log("普通夜晚开始" + ReadWrite.Inst.DayNum.Read(false));
                AIManager.Inst.SkillsRemoveZombies();                         //每天夜晚，处理技能额外召唤的怪
                AIManager.Inst.IsNightAllTime = true;
                MapManagerProp.Inst.ResetDoorHp();

                if (ReadWrite.Inst.DayNum.Read(false) == 0)
                {
                    DebugGame.LogError("TODO：跳转引导  尸潮");
                    GuideManager.Inst.EnterGuideOnce(9);
                }
                else if (AIManager.Inst.IsOpenZWave)
                {
                    SDKManager.inst.BuryThePoint(911);
                }

                StatisticManager.Inst.AddData(StatisticType.LevelStartTime, GetTimeStamp(), 0, 0);//统计开始时间
                if (AIManager.Inst.IsOpenZWave)
                {
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(11));
                }
                break;
            case 22:
                break;
            case 23:
                break;
            case 24:
                break;
        }
        // Sent for every hour, including hours without a case.
        GlobalNotifier.Notify(EventProp.RefreshPerHour.Name, new EventProp.RefreshPerHour(H));//通知每小时
        DebugGame.LogError("天数" + ReadWrite.Inst.DayNum.Read(false) + "  " + H + "   " + protection);
    }

    /// <summary>
    /// Game-to-real conversion: an hour is 30 s, a minute 0.5 s, a second 1/120 s; any other state
    /// gives 0.
    /// </summary>
    public float GameToRealityS(float _num, StateEnum _state)
    {
        switch (_state)
        {
            case StateEnum.h: return _num * 30;
            case StateEnum.m: return _num * 0.5f;
            case StateEnum.s: return _num * 0.008333f;//1/120  秒 
        }
        return 0;
    }
    /// <summary>
    /// Inverse of GameToRealityS: one real second is 2 game minutes, so a real minute is 120 and a
    /// real hour 7200.
    /// </summary>
    public float RealityToGameM(float _num, StateEnum _state)
    {
        switch (_state)
        {
            case StateEnum.h: return 7200 * _num;
            case StateEnum.m: return 120 * _num;
            case StateEnum.s: return 2 * _num;
        }
        return 0;
    }
    /// <summary>
    /// Fractional hour to minutes of the day, truncated: 20.5 gives 1230.
    /// </summary>
    public int SetTimeMap(float _h)
    {
        return (int)(_h * 60);
    }
    private float downResinTime;
    public void Exit()
    {

    }

    /// <summary>
    /// Converts real seconds to game minutes, reporting negatives as 0.
    /// </summary>
    public float DownResinTime
    {
        get
        {
            int sss = (int)RealityToGameM(downResinTime, StateEnum.s);
            if (sss < 0) sss = 0;
            return sss;
        }
    }
    /// <summary>
    /// Only keeps its marker moving once TimeTime has advanced 60 s.
    /// </summary>
    private void EveryMinutes()
    {
        if (TimeTime - EveryMinutesTime >= 60)
        {
            EveryMinutesTime = TimeTime;
        }
    }
    /// <summary>
    /// Calls ScienceLvUp at most once per second of TimeTime.
    /// </summary>
    private void EverySeconds()
    {
        if (TimeTime - EverySecondsTime >= 1)
        {
            EverySecondsTime = TimeTime;
            ScienceManage.Inst.ScienceLvUp();
        }
    }

    public long DeviationStamp { get { return deviationStamp; } }
    private long deviationStamp;


    /// <summary>
    /// _t is scaled by 0.001 before subtraction; e.g. local 1000 against 990000 scaled to 990
    /// stores 10, which GetTimeStamp later removes.
    /// </summary>
    public void SetDeviationStamp(long _t)//服务器时间戳偏差
    {
        deviationStamp = PublicFunction.TimestampLong() - (long)(_t * 0.001);
        Debug.Log("Sever Time Distance  :" + deviationStamp);
    }

    /// <summary>
    /// Local timestamp corrected by the stored offset; before SetDeviationStamp the offset is 0 and
    /// this equals local time.
    /// </summary>
    public long GetTimeStamp()//当前时间戳(服务器)
    {
        return PublicFunction.TimestampLong() - deviationStamp;
    }

    public void ChangeMoveSpeed(float _sp)
    {
        Time.timeScale = _sp;
        DebugGame.Log("check timamanger timescale " + _sp);
        // Camera drag speed scales inversely with time scale within 1–20: 0.1 gives 10, 2 gives 1,
        // and 0 gives infinity, which clamps to 20.
        CameraManager.Inst.touch.changeSpd = Mathf.Clamp(1 / _sp, 1, 20);
    }
    /// <summary>
    /// ChangeTime and ChangeTimeCompulsion set the clock the same way and differ only in which
    /// AIManager notification follows.
    /// </summary>
    public void ChangeTime(int _h, int _m = 0)
    {
        ChangeTimeHM(_h, _m);
        AIManager.Inst.ChangeTime(_h, _m);
    }
    public void ChangeTimeCompulsion(int _h, int _m)
    {
        ChangeTimeHM(_h, _m);
        AIManager.Inst.ChangeTimeCompulsion(_h, _m);
    }
    /// <summary>
    /// Sets h, m, curTime and gameTime together so the next UpdateMainTimeLine reproduces the same
    /// time; calibrationM is left alone, so that minute's handlers run on the next refresh.
    /// </summary>
    private void ChangeTimeHM(int _h, int _m)
    {
        DebugGame.LogError("跳转到时间XXX   " + h);
        h = _h;
        m = _m;
        int _time = MapManagerProp.Inst.GetAttribute().curTime = (SetTimeMap(_h) + _m);
        gameTime = GameToRealityS(_time, StateEnum.m);
        UpdateMainTimeLine();
    }



    /// <summary>
    /// Adds or removes a callback from updateAll; removing one not subscribed leaves the list
    /// unchanged.
    /// </summary>
    private void ControlEvent(UpdateEvent _e, bool _isAdd)
    {
        if (_isAdd)
            updateAll += _e;
        else updateAll -= _e;
    }

    public void DebugAllObj()
    {
    }

    private int todayRemainTime;
    private bool isRequest;
    private string startTime;
    public int TodayRemainTime { get { return todayRemainTime; } }
    /// <summary>
    /// 设置剩余时间
    /// </summary>
    /// <param name="_timeNumber"></param>
    public void SetTodayRemainTime(int _timeNumber)
    {
        isRequest = false;
        // Adds a random 10–99 margin to the given countdown and records the local start time it is
        // measured from.
        todayRemainTime = _timeNumber + UnityEngine.Random.Range(10, 100);
        startTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 获得每日剩余时间
    /// </summary>
    /// <returns></returns>
    public int GetTodayRemainTime()
    {
        // Returns 1 before any SetTodayRemainTime, so UpdateTodayRemainTime cannot fire early.
        if (string.IsNullOrEmpty(startTime))
            return 1;

        // Remaining value is the stored countdown minus what CompareTimeWithSecond reports between
        // now and startTime.
        float thenHours = (float)PublicFunction.CompareTimeWithSecond(DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), startTime);
        return (int)(todayRemainTime - thenHours);
    }

    public string GetDailyRemainTimeTostring()
    {
        return PublicFunction.GetTimeStr_Three(GetTodayRemainTime());
    }
    /// <summary>
    /// 获得每日剩余时间
    /// </summary>
    /// <returns></returns>
    public string GetTodayRemainTimeString()
    {
        return PublicFunction.GetTime((float)GetTodayRemainTime());
    }
    /// <summary>
    /// 每日时间更新
    /// </summary>
    public void UpdateTodayRemainTime()
    {
        // isRequest allows a single reset request per countdown; it is cleared only when
        // SetTodayRemainTime installs a new one.
        if (GetTodayRemainTime() < 0 && isRequest == false)
        {
            isRequest = true;
            DebugGame.Log("重置时间");
            DateHandle.Inst.GetUserInfoTwo();
            TaskDailyProp.Inst.ResetDailyJson();
        }
    }

    private int weekRemainTime;
    private string startWeekTime;
    public int WeekRemainTime { get { return weekRemainTime; } }
    /// <summary>
    /// 设置剩余时间
    /// </summary>
    /// <param name="_timeNumber"></param>
    public void SetWeekRemainTime(int _timeNumber)
    {
        // Same margin and start-time scheme as the daily countdown, but nothing here polls it or
        // requests a reset.
        weekRemainTime = _timeNumber + UnityEngine.Random.Range(10, 100);
        startWeekTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 获得每周剩余时间
    /// </summary>
    /// <returns></returns>
    public int GetWeekRemainTime()
    {
        // Returns 1 until SetWeekRemainTime has recorded a start time.
        if (string.IsNullOrEmpty(startWeekTime))
            return 1;

        float thenHours = (float)PublicFunction.CompareTimeWithSecond(DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), startWeekTime);
        return (int)(weekRemainTime - thenHours);
    }

    public string GetWeekRemainTimeTostring()
    {
        return PublicFunction.GetTimeStr_Three(GetWeekRemainTime());
    }
}
