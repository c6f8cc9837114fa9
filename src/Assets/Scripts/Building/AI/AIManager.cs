/*
 * Runs the main camp's agents from one shared instance: zombies and their nests, mouse zombies,
 * employees, refugees, cars, dogs, card heroes and room instruments. Awake stores the parent
 * transform and Start loads the camp's saved attributes. StartCreat reads the zombie spawn points
 * from the map path, then rebuilds employees from the saved aiJson string or creates the starting
 * crew. Each frame Update advances every agent list, spawns scheduled zombies and mice at night,
 * and keeps the camera on a followed employee. Hourly hooks open or close the zombie wave, move
 * the wave probability and save employees. Employee and refugee state persists as ';'-separated
 * records of ','-separated fields in the current map's attributes.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;

public class AIManager
{
    /// <summary>
    /// Other members reach this object through Inst (for example Inst.HumanNum or
    /// Inst.aIRepairmen_BuildQueue), so all callers are expected to share this single instance and
    /// its lists.
    /// </summary>
    public static readonly AIManager Inst = Singleton<AIManager>.Inst;
    public AIManager() { }

    /// <summary>
    /// Reads GameProp.Inst.MyGameConfig on every access rather than caching it, so config values
    /// such as initialAttributes, LockMan and downMoodFire are whatever the game property holds at
    /// call time.
    /// </summary>
    protected MyGameConfig config { get { return GameProp.Inst.MyGameConfig; } }


    /// <summary>
    /// Parent transform for every spawned zombie, employee, refugee, car and lair object; it stays
    /// null until Awake runs, so Awake must precede any Creat* call.
    /// </summary>
    private Transform _transform;
    /// <summary>
    /// root and path forward to MapManager each time; path holds the zombie spawn points, the
    /// refugee route points and the nest points looked up by name.
    /// </summary>
    private Transform root { get { return MapManager.Inst.root; } }
    private Transform path { get { return MapManager.Inst.path; } }
    private FindWayPath findWay { get { return MapManager.Inst.findWay; } }
    public Transform Tran { get { return _transform; } }
    /// <summary>
    /// Keeps the given transform and adds a ZombiesGeneratedManager component to its game object;
    /// the nightly list setup later calls that manager through ZombiesGeneratedManager.Inst.
    /// </summary>
    public void Awake(Transform _tran)
    {
        _transform = _tran;

        Tran.gameObject.AddComponent<ZombiesGeneratedManager>();
    }
    /// <summary>
    /// A nonzero saved fitness is taken as the sign that the camp already has stored attributes,
    /// and fitness, feedDegree and mood are restored from it; health is not restored on that path
    /// and keeps its current value until HumanAverageAttribute recomputes it. Otherwise all four
    /// start from config.initialAttributes indices 0 to 3.
    /// </summary>
    public void Start()
    {
        if (MapManagerProp.Inst.GetMapCurrent().attribute.fitness != 0)
        {
            fitness = MapManagerProp.Inst.GetMapCurrent().attribute.fitness;
            feedDegree = MapManagerProp.Inst.GetMapCurrent().attribute.feedDegree;
            mood = MapManagerProp.Inst.GetMapCurrent().attribute.mood;
        }
        else
        {
            fitness = config.initialAttributes[0];
            feedDegree = config.initialAttributes[1];
            mood = config.initialAttributes[2];
            health = config.initialAttributes[3];
        }

        // Builds the explore recruiting content ids from config; it appends to the list without
        // clearing it first.
        SetExploreRecruitingOrder();
    }
    /// <summary>
    /// Collects spawn-point numbers from the children of path/zombie whose names contain the
    /// startOrd token. The token is stripped and the rest parsed as an int, kept in child order;
    /// for example children "startOrd3" and "startOrd1" give [3, 1]. CreatAIZombie uses a
    /// spawn-position index into this list, so position 1 then resolves to the child "startOrd1". A
    /// child whose remainder is not a number makes int.Parse throw. This must run before any zombie
    /// is created.
    /// </summary>
    public void StartCreat()
    {
        foreach (Transform tran in path.Find(MapPath.zombie.ToString()))
        {
            string tranName = tran.name;
            if (tranName.Contains(MapPath.startOrd.ToString()))
            {
                pathZombieStartOrd.Add(int.Parse(tranName.Replace(MapPath.startOrd.ToString(), "")));
            }
        }

        // Employee creation happens only after the spawn points are known.
        StartInitializer();
    }
    public void Update()
    {
        // Nothing runs without a loaded map path or while the guide is active; in those frames
        // agents, spawning, mice and camera following all pause together.
        if (MapManager.Inst.path == null || GameProp.Inst.isGuide)
        {
            return;
        }

        // Agents update before new zombies are spawned in the same frame, so a zombie created here
        // first updates on the next frame.
        UpdateAIList();
        UpdateCreatZombies();

        UpdateMouseCreat();
        UpdateTargetAI();
    }

    /// <summary>
    /// Each list is walked from its last index down, which keeps the loop valid when an agent
    /// leaves its list during its own Update. Only the human loop catches exceptions: a failing
    /// human is logged and the remaining humans still update. The fired, refugee, zombie and mouse
    /// loops have no guard, so an exception there ends the rest of that frame's agent updates.
    /// </summary>
    private void UpdateAIList()
    {
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            try
            {
                humanList[i].Update();
            }
            catch
            {
                // The log names the human's transform when the entry is still present, otherwise
                // just its index.
                if (humanList[i] != null)
                {
                    DebugGame.LogError("Human Error:" + humanList[i].Tran?.ToString());
                }
                else
                {
                    DebugGame.LogError("Human Error:" + i.ToString());
                }

            }
        }

        for (int i = fireList.Count - 1; i >= 0; i--)
        {
            fireList[i].Update();
        }
        for (int i = refugessList.Count - 1; i >= 0; i--)
        {
            refugessList[i].Update();
        }

        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Update();
        }

        for (int i = aiZombiesMouses.Count - 1; i >= 0; i--)
        {
            aiZombiesMouses[i].Update();
        }
    }
    /// <summary>
    /// Sends the same pause flag to humans, fired humans, refugees, zombies (nests included, as
    /// they sit in zombiesList) and mouse zombies.
    /// </summary>
    public void AIAnimPasue(bool _isPasue)
    {
        DebugGame.LogError("切换场景或者引导时候暂停动画：" + _isPasue);
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            humanList[i].AnimPasue(_isPasue);
        }
        for (int i = fireList.Count - 1; i >= 0; i--)
        {
            fireList[i].AnimPasue(_isPasue);
        }
        for (int i = refugessList.Count - 1; i >= 0; i--)
        {
            refugessList[i].AnimPasue(_isPasue);
        }

        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].AnimPasue(_isPasue);
        }
        for (int i = aiZombiesMouses.Count - 1; i >= 0; i--)
        {
            aiZombiesMouses[i].AnimPasue(_isPasue);
        }
    }
    /// <summary>
    /// Humans always get the hour; zombies and mice only get it for 6 &lt;= h &lt; 21. For example
    /// h = 5.5 or h = 22 reaches only the humans and the guide manager.
    /// </summary>
    public void HourToBroadcast(float _h)
    {
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            humanList[i].HourToBroadcast(_h);
        }

        if (_h >= 6 && _h < 21)
        {
            if (zombiesList.Count > 0)
            {
                for (int i = zombiesList.Count - 1; i >= 0; i--)
                {
                    zombiesList[i].HourToBroadcast(_h);
                }
            }
            if (aiZombiesMouses.Count > 0)
            {
                for (int i = aiZombiesMouses.Count - 1; i >= 0; i--)
                {
                    aiZombiesMouses[i].HourToBroadcast(_h);
                }
            }
        }

        GuideManager.Inst.HourToBroadcast(_h);
    }

    /// <summary>
    /// Called on the hour and branches on TimeManager's hour: 6 closes an open wave and restores
    /// the normal time interval, 0 brings on a boss, 21 plays the tide sound when a wave is open
    /// and records the open state via ControlZombieWave(true).
    /// </summary>
    public void RefreshHourly()
    {
        switch (TimeManager.Inst.H)
        {
            case 6:
                ControlZombieWave(false);
                TimeManager.Inst.ChangeInterval(false);
                break;
            case 0:
                BoosComeOnStage();
                break;
            case 21:
                if (isOpenZWave)
                {
                    SoundManager.Inst.playNGClip(SoundEffect.TriggerCorpseTide);
                }
                ControlZombieWave(true);
                break;
        }

        // The wave probability is moved every hour except 21.
        if (TimeManager.Inst.H != 21)
        {
            UpdateZWaveProbability();
        }

        EmployeesLeaving();

        // Mice lower every employee's mood once per hour while any are alive.
        if (aiZombiesMouses.Count > 0)
        {
            MouseReduceAIHumanMood();
        }
        // false updates only the in-memory aiJson string without writing the map file;
        // WriteAIHumanJson also does nothing at night.
        WriteAIHumanJson(false);
    }

    #region 僵尸数据
    /// <summary>
    /// TimeManager.TimeTime at the last scheduled spawn; each entry's Time in zombiesGeneratedList
    /// counts from here.
    /// </summary>
    private float creatTime;
    /// <summary>
    /// Strength table row for the current night; ZombiesGeneratedList, GetNightLucklyZombieID,
    /// ZombiesGenerated and GetZombieSpawningPosition all read their comma lists from it, so it
    /// must be set by GetTAttackModuleID before those run.
    /// </summary>
    private TAttackModule attackModule;
    /// <summary>
    /// Virtual clock of the schedule being built: it advances by each chosen interval and by 0.02
    /// for every refused attempt, and the timestamps in zombiesDic are compared against it.
    /// </summary>
    private float zWCumulativeTime;
    /// <summary>
    /// Gap built up from refused attempts (0.02 each); it is added to the next entry's Time and
    /// then reset to zero.
    /// </summary>
    private float intervalBetweenTime;
    private float maxNightZombieRan;
    private bool isOpenZWave;
    /// <summary>
    /// Index of the next entry of zombiesGeneratedList to spawn; reset only in
    /// UpdateZombiesGeneratedList.
    /// </summary>
    private int zgIndex;
    /// <summary>
    /// Ids of zombies already announced, parsed lazily from the map attribute appearedZombieIDs by
    /// the first of the three lookups below that runs.
    /// </summary>
    public List<string> appearedZombieIDs;
    /// <summary>
    /// Set by BoosAppear; BoosTwo stays null unless the boss came as a blood pair.
    /// </summary>
    public AIZombies Boos;
    public AIZombies BoosTwo;
    /// <summary>
    /// Next key for bloodZombiesDic; both zombies of a pair get this value as bloodID.
    /// </summary>
    private int bloodIndex;
    private bool isNightAllTime;
    /// <summary>
    /// Write-only switch for night spawning. Setting true clears the spawn-time windows and the
    /// blood pairs and restarts bloodIndex; on day 0 it replaces the schedule with the fixed list
    /// deserialised by JsonUtility from the GuideZombiesGenerateData text asset. Setting false
    /// empties both schedules. zgIndex is not reset here. EndResinTide writes the backing field
    /// directly, which skips these clears.
    /// </summary>
    public bool IsNightAllTime
    {
        set
        {
            if (value)
            {
                zombiesDic.Clear();

                //血亲相关
                bloodZombiesDic.Clear();
                bloodIndex = 0;

                //固定僵尸波
                if (ReadWrite.Inst.DayNum.Read() == 0)
                {
                    string str = "";
                    str = GameProp.Inst.ABGetText(ABProjectEnum.resource_other, "GuideZombiesGenerateData");

                    zombiesGeneratedList = JsonUtility.FromJson<GuideZombiesGenerat>(str).ZombiesGeneratedList;
                }
            }
            else
            {
                //固定僵尸波
                zombiesGeneratedList.Clear();
                ordinaryZombiesGeneratedList.Clear();
            }
            isNightAllTime = value;
        }
    }
    /// <summary>
    /// Interval drawn for the latest scheduled zombie, between the CreatTime or CreatTimeTide
    /// bounds.
    /// </summary>
    private float ranCreatTime = 5;//随机出怪时间
    /// <summary>
    /// Width of the window, on the zWCumulativeTime clock, in which timestamps count toward a
    /// type's spawn cap; older ones are dropped by CleanUpZombieSpawnTimes.
    /// </summary>
    private float ZWLimitTime = 5;

    /// <summary>
    /// Spawn-point numbers parsed in StartCreat; spawn positions index this list.
    /// </summary>
    private List<int> pathZombieStartOrd = new List<int>();
    /// <summary>
    /// Every live zombie, including nests created by UpdateZombieLair; mouse zombies are kept
    /// separately.
    /// </summary>
    private List<AIZombies> zombiesList = new List<AIZombies>();
    /// <summary>
    /// Spawn timestamps on the zWCumulativeTime clock, grouped by key; only key 0 receives entries
    /// in ZombiesGeneratedList.
    /// </summary>
    private Dictionary<int, List<float>> zombiesDic = new Dictionary<int, List<float>>();
    /// <summary>
    /// Blood pairs keyed by bloodIndex, each array holding the two zombies spawned together.
    /// </summary>
    public Dictionary<int, AIZombies[]> bloodZombiesDic = new Dictionary<int, AIZombies[]>();
    /// <summary>
    /// Night schedule consumed in order by UpdateCreatZombies; each entry's Time is a delay after
    /// the previous spawn.
    /// </summary>
    public List<ZombiesGenerated> zombiesGeneratedList = new List<ZombiesGenerated>();   //[nightnumber]
    /// <summary>
    /// Subset of the schedule whose zombie type is 0; the same objects are shared with
    /// zombiesGeneratedList, which is what lets SkillsRemoveZombies remove one entry from both
    /// lists.
    /// </summary>
    public List<ZombiesGenerated> ordinaryZombiesGeneratedList = new List<ZombiesGenerated>();   //[nightnumber]
    public float ZWCumulativeTime { get { return zWCumulativeTime; } }                      //僵尸随机波数时间累积
    public int ZWave { get { return zWave; } }                                              //僵尸波数
    /// <summary>
    /// Read from the current map's attributes on every access, so it reflects changes made by
    /// UpdateZWaveProbability, CloseZWave and random events at once.
    /// </summary>
    public float ZWaveProbability { get { return MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability; } }   //僵尸波概率
    /// <summary>
    /// Sets the stored probability to 0 and notifies listeners of the change.
    /// </summary>
    public void CloseZWave() { MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability = 0; GlobalNotifier.Notify(EventProp.ZombiesProbabilityEvent.Name, new EventProp.ZombiesProbabilityEvent()); }//关闭僵尸波概率
    public bool IsOpenZWave { get { return isOpenZWave; } }

    /// <summary>
    /// Lets other code register a zombie it built so it is updated, paused and killed with the
    /// rest.
    /// </summary>
    public void AddZombie(AIZombies _ai)
    {
        zombiesList.Add(_ai);
    }
    /// <summary>
    /// Returns a new list of current positions on each call, nests included; later movement does
    /// not change it.
    /// </summary>
    public List<Vector3> GetZombiesListPosList()
    {
        List<Vector3> leaderList = new List<Vector3>();
        foreach (AIZombies item in zombiesList)
        {
            leaderList.Add(item.Tran.position);
        }
        return leaderList;
    }
    public int ZombiesNum { get { return zombiesList.Count; } }
    /// <summary>
    /// ResinMark is written 1 only when a wave is open and _isOpen is true, otherwise 0. Closing
    /// while a wave is open also runs CloseZombieWave. For example true at hour 21 with a wave open
    /// stores 1; false at hour 6 stores 0 and closes the wave. IsOpenZombieWave reads ResinMark
    /// back when time is rolled back.
    /// </summary>
    public void ControlZombieWave(bool _isOpen) { bool isOpen = isOpenZWave && _isOpen; ReadWrite.Inst.ResinMark.Write(isOpen ? 1 : 0); if (!_isOpen && isOpenZWave) { CloseZombieWave(); } }//控制僵尸波
    /// <summary>
    /// Per-night reset. It decides whether this night has a wave; if so it switches TimeManager's
    /// interval and schedules the first nest 30 extra seconds out. It then empties both schedules,
    /// restarts zgIndex and both clocks, selects the strength row and the mouse tier, asks
    /// ZombiesGeneratedManager to build the night, and resets the cry timers. GetTAttackModuleID
    /// has to run before ZombiesGeneratedManager.ZombiesGenerated because ZombiesGeneratedList
    /// reads attackModule.
    /// </summary>
    public void UpdateZombiesGeneratedList()
    {
        if (IsOpenZombieWave())
        {
            isOpenZWave = true;
            TimeManager.Inst.ChangeInterval(true);
            //出现巢穴
            RanCreatLairTime(30);
        }
        else
        {
            isOpenZWave = false;
        }
        DebugGame.LogError("尸潮是否开启:" + isOpenZWave);

        zombiesGeneratedList.Clear();
        ordinaryZombiesGeneratedList.Clear();
        zgIndex = 0;    //当前出怪的编号
        zWCumulativeTime = 0f;
        intervalBetweenTime = 0f;

        GetTAttackModuleID();//更新这波尸潮情况
        //血亲副本获取僵尸场景情况
        GetZombieanimal();

        ZombiesGeneratedManager.Inst.ZombiesGenerated();//当前所能刷新的僵尸
        ZombieCryClear(); ;// 怪物叫声重置进度
    }
    /// <summary>
    /// Appends at most one scheduled zombie per call. The interval bounds come from CreatTimeTide
    /// during a wave, else CreatTime, each written as "min,max".
    /// </summary>
    public void ZombiesGeneratedList()//更新随机僵尸波列表
    {
        string[] createTime;
        if (isOpenZWave)
        {
            createTime = attackModule.CreatTimeTide.Split(',');
        }
        else
        {
            createTime = attackModule.CreatTime.Split(',');
        }

        // Expired timestamps are dropped first so the cap check below sees only the current
        // window.
        CleanUpZombieSpawnTimes();

        float creatTimeMin = float.Parse(createTime[0]);
        float creatTimeMax = float.Parse(createTime[1]);

        // When the cap refuses a spawn, both clocks advance 0.02 and nothing is added; repeated
        // calls move the virtual clock forward until old timestamps leave the 5-unit window and
        // spawning is allowed again.
        if (!ZombiesGenerated())
            {
                //累积的僵尸出现波数时间
                zWCumulativeTime += 0.02f;
                //僵尸中间间隔时间
                intervalBetweenTime += 0.02f;
            return;
            }
            
        // A blood zombie is one whose SkillID text contains "12" as a substring; such zombies
        // spawn as a pair and their position is limited to the first three weights.
        int _zombieID = GetNightLucklyZombieID();
        bool blood = TZombiemanReader.Lookup(_zombieID).SkillID.Contains(12.ToString());
        int _spawningPosition = GetZombieSpawningPosition(blood);
        //僵尸生成的时间间隔
        ranCreatTime = UnityEngine.Random.Range(creatTimeMin, creatTimeMax);
        int tempTimes = 0;
        while (ranCreatTime + intervalBetweenTime > 3 && tempTimes < 10)
        {
            ranCreatTime = UnityEngine.Random.Range(creatTimeMin, creatTimeMax);
            tempTimes++;
        }
        //生成僵尸信息
        var zombiesGenerated = new ZombiesGenerated();
        zombiesGenerated.ID = _zombieID;
        zombiesGenerated.SpawningPosition = _spawningPosition;
        // The entry waits for its own interval plus any gap built up by refusals, measured from
        // the previous spawn.
        zombiesGenerated.Time = ranCreatTime + intervalBetweenTime;
        // Strength is chosen per zombie id from the row's StrengthID by ZombiesGeneratedManager.
        zombiesGenerated.StrengthID = ZombiesGeneratedManager.Inst.GetTStrengthID(attackModule.StrengthID, zombiesGenerated.ID);

        //僵尸生成至僵尸编号中，数据储存
        zombiesGeneratedList.Add(zombiesGenerated);
        intervalBetweenTime = 0f;

        //累积的僵尸出现波数时间
        zWCumulativeTime += ranCreatTime;

        //限时出现的波数
        if (zombiesDic.ContainsKey(0))
        {
            zombiesDic[0].Add(ZWCumulativeTime);
        }
        else
        {
            List<float> waveNum_float = new List<float>();
            waveNum_float.Add(ZWCumulativeTime);
            zombiesDic.Add(0, waveNum_float);
        }

        // Only type 0 zombies can be removed by SkillsRemoveZombies.
        if (JudgeZombiesRareDegree(_zombieID) == 0)
        {
            ordinaryZombiesGeneratedList.Add(zombiesGenerated);
        }
    }
    /// <summary>
    /// Returns the table's Type. Elsewhere in this class 0 is treated as ordinary, any value above
    /// 0 triggers the first-appearance notice, and 2 is handled as a boss.
    /// </summary>
    public int JudgeZombiesRareDegree(int _id) { TZombieman zom = TZombiemanReader.Lookup(_id); return zom.Type; }//判断僵尸的稀有度
    /// <summary>
    /// Removes round(count × Skill_zombieGenerate_Rate) random ordinary entries, clamped to
    /// 1..1000, from both schedules. Example: 7 ordinary entries at rate 0.3 gives round(2.1) = 2
    /// removals. The lower clamp means at least one entry is removed whenever the ordinary list is
    /// not empty, even at rate 0.
    /// </summary>
    public void SkillsRemoveZombies()
    {
        if (ordinaryZombiesGeneratedList.Count > 0)
        {
            int tempNum = Mathf.Clamp((int)Mathf.Round(ordinaryZombiesGeneratedList.Count * ZombiesGeneratedManager.Inst.Skill_zombieGenerate_Rate), 1, 1000);
            for (int i = 0; i < tempNum; i++)
            {
                int ranNum = UnityEngine.Random.Range(0, ordinaryZombiesGeneratedList.Count);
                ZombiesGenerated zombiesGenerated = ordinaryZombiesGeneratedList[ranNum];
                ordinaryZombiesGeneratedList.Remove(zombiesGenerated);
                zombiesGeneratedList.Remove(zombiesGenerated);
            }
        }
    }
    /// <summary>
    /// At night, spawns the entry at zgIndex once more time than its Time has passed since
    /// creatTime; at most one entry is spawned per frame. Because creatTime is reset after each
    /// spawn, entries with Times 2.5 and 1.8 appear 2.5 after the previous spawn and then 1.8
    /// later.
    /// </summary>
    private void UpdateCreatZombies()
    {
        if (isNightAllTime)
        {
            if (zombiesGeneratedList.Count > zgIndex && TimeManager.TimeTime - creatTime > zombiesGeneratedList[zgIndex].Time)
            {
                //僵尸编号
                int _id = zombiesGeneratedList[zgIndex].ID;
                //是否是血亲
                bool blood = TZombiemanReader.Lookup(_id).SkillID.Contains(12.ToString());

                //僵尸产生位置
                int _state = zombiesGeneratedList[zgIndex].SpawningPosition;
                // The entry's gene debris value is copied onto the spawned zombie.
                var a1 = CreatAIZombie(_state, _id, null, zombiesGeneratedList[zgIndex].StrengthID);
                a1.GeneDebris = zombiesGeneratedList[zgIndex].GeneDebris;
                AIZombies a2 = null;
                if (blood)
                {
                    // The partner uses spawn position _state + 7. Blood positions come from
                    // GetZombieSpawningPosition as 0 to 2, so partners use positions 7 to 9, which
                    // requires at least ten startOrd points. Both zombies share one bloodID and a
                    // bloodZombiesDic entry.
                    a2 = CreatAIZombie(_state + 7, _id, null, zombiesGeneratedList[zgIndex].StrengthID);
                    AIZombies[] aIZombies = { a1, a2 };
                    a1.bloodID = bloodIndex;
                    a2.bloodID = bloodIndex;
                    bloodZombiesDic.Add(bloodIndex, aIZombies);
                    bloodIndex++;
                }

                zgIndex++;
                // Marking the spawn time here makes each entry's Time a delay after the previous
                // spawn.
                creatTime = TimeManager.TimeTime; //记录下生成时间，作为下次生成的间隔起始时间
                if (a1.Type > 0)
                {
                    IsZombieFirstAppear(a1.ID);
                }
                if (a1.Type == 2)
                {
                    BoosAppear(a1, a2);
                }
            }

            // 怪物叫声
            UpdateZombieCry();

            // 巢穴
            if (IsOpenZWave)
            {
                UpdateZombieLair();
            }
        }
    }

    // boos初始化大厅出现
    void BoosComeOnStage()
    {
        // Runs at hour 0 only during a wave and never on day 0. It picks a random id from
        // MainBoosIDs; Random.Range(4, 6) on ints yields 4 or 5, and a blood boss instead draws
        // position 0 to 2 and gets a partner at +7. Strength is taken from the schedule entry at
        // zgIndex. Neither zgIndex nor creatTime changes, so the night's schedule timing is
        // unaffected.
        if (!IsOpenZWave || ReadWrite.Inst.DayNum.Read() == 0)
            return;

        int[] boosIDs = GameProp.Inst.MyGameConfig.MainBoosIDs;
        int _id = boosIDs[UnityEngine.Random.Range(0, boosIDs.Length)];
        //是否是血亲
        bool blood = TZombiemanReader.Lookup(_id).SkillID.Contains(12.ToString());

        //僵尸产生位置
        int _state = UnityEngine.Random.Range(4, 6);
        if (blood)
            _state = GetZombieSpawningPosition(blood);

        var a1 = CreatAIZombie(_state, _id, null, zombiesGeneratedList[zgIndex].StrengthID);
        AIZombies a2 = null;
        if (blood)
        {
            a2 = CreatAIZombie(_state + 7, _id, null, zombiesGeneratedList[zgIndex].StrengthID);
            AIZombies[] aIZombies = { a1, a2 };
            a1.bloodID = bloodIndex;
            a2.bloodID = bloodIndex;
            bloodZombiesDic.Add(bloodIndex, aIZombies);
            bloodIndex++;
        }

        if (a1.Type > 0)
        {
            IsZombieFirstAppear(a1.ID);
        }
        if (a1.Type == 2)
        {
            BoosAppear(a1, a2);
        }
    }

    /// <summary>
    /// Builds the seen-list lazily from the saved comma string. For a new id it appends the id to
    /// both the list and the string and posts a new-message event with the zombie's localized name
    /// and broadcast 11's Time. The string is written back and the map file saved on every call,
    /// even when the id was known. Starting from an empty string the saved text becomes ",23";
    /// splitting it gives ["", "23"], which Contains handles.
    /// </summary>
    public void IsZombieFirstAppear(int _id)
    {
        string idStr = MapManagerProp.Inst.GetMapCurrent().attribute.appearedZombieIDs;
        if (idStr == null)
            idStr = "";
        // Once the list exists it is not re-read from the attribute.
        if (appearedZombieIDs == null)
            appearedZombieIDs = new List<string>((idStr).Split(','));

        if (IsNotFoundZombie(_id))    // 首次出现重要怪物
        {
            appearedZombieIDs.Add(_id.ToString());
            idStr += "," + _id;
            var tZombieman = TZombiemanReader.Lookup(_id);
            Boardcast tboard = BoardcastReader.Lookup(11);

            GlobalNotifier.Notify(EventProp.UIMainNewMessageEvent.Name, new EventProp.UIMainNewMessageEvent(UIMainProp.Inst.GetLanguage(tZombieman.Name), _id.ToString(), tboard.Time));
        }
        MapManagerProp.Inst.GetMapCurrent().attribute.appearedZombieIDs = idStr;
        MapManagerProp.Inst.WriteMapDateJson();
    }
    /// <summary>
    /// Same lazy load as IsZombieFirstAppear; true when the id has not been recorded yet.
    /// </summary>
    public bool IsNotFoundZombie(int _id)
    {
        string idStr = MapManagerProp.Inst.GetMapCurrent().attribute.appearedZombieIDs;
        if (idStr == null)
            idStr = "";
        if (appearedZombieIDs == null)
            appearedZombieIDs = new List<string>((idStr).Split(','));

        return !appearedZombieIDs.Contains(_id.ToString());
    }

    public bool IsNotFoundZombie_(int _id)
    {
        string idStr = MapManagerProp.Inst.GetMapCurrent().attribute.appearedZombieIDs;
        DebugGame.Log("check aimanager IsNotFoundZombie " + idStr + " : " + _id);
        if (idStr == null)
            idStr = "";
        if (appearedZombieIDs == null)
            appearedZombieIDs = new List<string>((idStr).Split(','));

        // Ids 1, 2 and 3 always count as already seen; any other id is checked against the list.
        switch (_id)
        {
            case 1:
            case 2:
            case 3:
                return false;
            default:
                return !appearedZombieIDs.Contains(_id.ToString());
        }

    }
    /// <summary>
    /// Stores the boss references for other code to read and raises the appear event; BoosTwo is
    /// null for a single boss.
    /// </summary>
    private void BoosAppear(AIZombies _aiboos, AIZombies _aiboosTwo = null)
    {
        Boos = _aiboos;
        BoosTwo = _aiboosTwo;
        GlobalNotifier.Notify(EventProp.ZombiesAppearEvent.Name, new EventProp.ZombiesAppearEvent());
    }
    // 删除失效的时间：不在五秒之内
    private void CleanUpZombieSpawnTimes()
    {
        // Drops key-0 timestamps at least ZWLimitTime behind the current clock, walking backward
        // so RemoveAt does not skip entries. Example: clock 12, limit 5, entries [6.5, 8, 9.5]:
        // 6.5 is 5.5 behind and removed; 8 and 9.5 stay.
        if (!zombiesDic.ContainsKey(0)) return;

        List<float> tempNum = zombiesDic[0];
        for (int i = tempNum.Count - 1; i >= 0; i--)
        {
            if (ZWCumulativeTime - tempNum[i] >= ZWLimitTime)
                zombiesDic[0].RemoveAt(i);
        }
    }

    /// <summary>
    /// 刷新与否
    /// </summary>
    /// <returns></returns>
    private bool ZombiesGenerated()
    {
        // Returns true as soon as one listed id has no zombiesDic entry or its entry holds fewer
        // timestamps than the cap. It returns false only when every listed id has a full entry.
        // Example: list "0" with cap 3 and three timestamps in the window gives false. During a
        // wave the Tide columns are used.
        string[] _IDList;
        int _maxNum;
        //battle
        if (isOpenZWave)
        {
            _IDList = attackModule.CreatIDTide.Split(',');
            _maxNum = attackModule.CreatMaxTide;
        }
        else
        {
            _IDList = attackModule.CreatID.Split(',');
            _maxNum = attackModule.CreatMax;
        }

        //循环在这所能刷新的僵尸列表中，判断其是否超出最大值
        for (int i = 0; i < _IDList.Length; i++)
        {
            //_IDList[i]一定是级别的第一个编号，但是僵尸列表不一样
            int key = int.Parse(_IDList[i]);
            if (zombiesDic.ContainsKey(key))  //存在这条僵尸类型
            {
                if (zombiesDic[key].Count < _maxNum)   //这条僵尸类型没有超出最大Num值
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 创造ID列表
    /// </summary>
    /// <returns></returns>
    public TAttackModule GetTAttackModuleID(bool _isUI = false)
    {
        // On day 0 or 1 (unless called for UI) row 1 is fixed and stored. Otherwise rows
        // 1..dataCount are scanned for the first whose [IntervalMin, IntervalMax] contains
        // zombieStrLv, both ends inclusive, and a non-UI call stores that row.
        TAttackModule temp = null;
        if (ReadWrite.Inst.DayNum.Read() <= 1 && !_isUI)
        {
            DebugGame.LogError("第二天强度固定为1");
            attackModule = temp = TAttackModuleReader.Lookup(1);
            return temp;
        }
        float zombieStrengthLv = BattleProp.Inst.zombieStrLv;
        for (int i = 1; i <= TAttackModuleReader.dataCount; i++)
        {
            temp = TAttackModuleReader.Lookup(i);
            if (temp.IntervalMax >= zombieStrengthLv && zombieStrengthLv >= temp.IntervalMin)
            {
                if (!_isUI)
                {
                    attackModule = temp;
                }
                DebugGame.LogError("当前强度ID___" + i + "噪音和接触值___卫生值——" + zombieStrengthLv + "_" + _isUI);

                DebugGame.LogError("当前强度ID___" + ReadWrite.Inst.DayNum.Read() + " : " + ReadWrite.Inst.FailDayNum.Read());
                // Within two days of the last failed day, the returned row becomes i / 2 clamped
                // to at least 1, while attackModule keeps row i. Example: match at row 5, day 7,
                // fail day 5: the caller gets row 2 and attackModule holds row 5; a match at row 1
                // gives 0, clamped to 1.
                if (ReadWrite.Inst.DayNum.Read() <= (ReadWrite.Inst.FailDayNum.Read() + 2))
                {
                    int tempInt = Mathf.Clamp(i / 2, 1, i);
                    temp = TAttackModuleReader.Lookup(tempInt);
                    DebugGame.LogError("防守失败：" + "当前强度ID___" + tempInt);
                }
                return temp;
            }
        }
        // With no matching row, the last row looked up (row dataCount) is returned and
        // attackModule is not changed.
        return temp;
    }
    public TAttackModule GetTAttackModuleID_End()
    {
        // Same interval scan as GetTAttackModuleID without the day rules, and it never changes
        // attackModule; with no match it returns the last row.
        TAttackModule temp = null;

        float zombieStrengthLv = BattleProp.Inst.zombieStrLv;
        for (int i = 1; i <= TAttackModuleReader.dataCount; i++)
        {
            temp = TAttackModuleReader.Lookup(i);
            if (temp.IntervalMax >= zombieStrengthLv && zombieStrengthLv >= temp.IntervalMin)
            {
                DebugGame.LogError("当前强度ID___" + i + "噪音和接触值___卫生值——" + zombieStrengthLv);
                return temp;
            }
        }
        return temp;
    }
    /// <summary>
    /// 更新尸潮概率
    /// </summary>
    public void UpdateZWaveProbability()
    {
        // The target probability is 1 minus the camp's operating average. The step toward it is
        // capped at ±UpdateZWaveProbabilityUpperLimit, reduced by the resin-tide science effect,
        // added, and the result clamped to [0, 1]. Example: current 0.3, target 0.8, limit 0.1,
        // science 0.2: step 0.5 is capped to 0.1, scaled to 0.08, giving 0.38.
        float UpdateZWaveProbabilityUpperLimit = GameProp.Inst.MyGameConfig.UpdateZWaveProbabilityUpperLimit;

        float currentResinTideProbability = MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability;
        float targetResinTideProbability = 1 - MapManagerProp.Inst.OperatingAverage();
        DebugGame.LogError("当前尸潮概率_1-平均值=" + targetResinTideProbability);
        float n = 0;
        // Both branches take the same difference; the branch only decides which side of the cap
        // applies.
        if (targetResinTideProbability >= MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability)  //+
        {
            n = targetResinTideProbability - currentResinTideProbability;
            if (n > UpdateZWaveProbabilityUpperLimit)
            {
                n = UpdateZWaveProbabilityUpperLimit;
            }
        }
        else  //-
        {
            n = targetResinTideProbability - currentResinTideProbability;
            if (n < -UpdateZWaveProbabilityUpperLimit)
            {
                n = -UpdateZWaveProbabilityUpperLimit;
            }
        }
        n *= 1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.resinTideGrowthRate);
        currentResinTideProbability += n;

        if (currentResinTideProbability <= 0)
        {
            currentResinTideProbability = 0;
        }

        if (currentResinTideProbability >= 1)
        {
            currentResinTideProbability = 1;
        }
        MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability = currentResinTideProbability;
        DebugGame.LogError("当前尸潮概率_" + currentResinTideProbability + "_增加：" + n);

        GlobalNotifier.Notify(EventProp.ZombiesProbabilityEvent.Name, new EventProp.ZombiesProbabilityEvent());
    }
    /// <summary>
    /// 是否开启尸潮
    /// </summary>
    public bool IsOpenZombieWave()
    {
        // Day 0 always opens a wave.
        if (ReadWrite.Inst.DayNum.Read() == 0)
        {
            DebugGame.LogError("第二天必定尸潮触发!!!");
            return true;
        }
        // The random value is drawn and logged before the rollback check, so a rollback still
        // consumes one random draw.
        float ResonasePanicRunRandomValue = UnityEngine.Random.Range(0f, 1f);
        DebugGame.LogError("_当前尸潮随机值" + ResonasePanicRunRandomValue);

        // After a time rollback the stored ResinMark decides, so the replayed night matches what
        // ControlZombieWave recorded.
        if (TimeManager.Inst.rollbackState)
        {
            DebugGame.LogError("_当前尸潮本地记录" + (ReadWrite.Inst.ResinMark.Read() == 1));
            return ReadWrite.Inst.ResinMark.Read() == 1;
        }

        // Three bands split by resinTideProbabilityAccounted[0] and [1]. At or below the first: no
        // wave. In the middle band, a draw below the probability leads to a further 50% coin.
        // Above the second band, a draw below the probability opens it. Example: bounds 0.2 and
        // 0.5, probability 0.4: a draw of 0.3 goes to the coin, a draw of 0.6 returns false.
        if (MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability <= config.resinTideProbabilityAccounted[0])
        {
            DebugGame.LogError("_当前尸潮阶段一触发");
            return false;
        }
        else if (MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability > config.resinTideProbabilityAccounted[0] && MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability <= config.resinTideProbabilityAccounted[1] && ResonasePanicRunRandomValue < MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability)
        {
            bool _isbool = UnityEngine.Random.Range(0f, 1f) <= 0.5f;
            DebugGame.LogError("_当前尸潮阶段二触发 在判断结果" + _isbool);
            return _isbool;
        }
        else if (MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability > config.resinTideProbabilityAccounted[1] && ResonasePanicRunRandomValue < MapManagerProp.Inst.GetMapCurrent().attribute.zWaveProbability)
        {
            DebugGame.LogError("_当前尸潮阶段三触发");
            return true;

        }
        DebugGame.LogError("当前尸潮阶段都不满足");
        return false;

    }
    public void ChangeZombie()
    {
    }
    /// <summary>
    /// Resets the wave counter, sets the stored probability to 0 with a notification, and clears
    /// the open flag.
    /// </summary>
    public void CloseZombieWave()
    {
        zWave = 0;
        CloseZWave();
        isOpenZWave = false;
    }
    /// <summary>
    /// 有最大值，犹豫时间，必刷怪等限制条件
    /// </summary>
    public int GetNightLucklyZombieID()
    {
        // Weighted pick of a zombie id from the Tide or normal columns, with ids and weights
        // matched by index. The total skips empty weights; a value in [0, total] is drawn and the
        // first index whose running sum reaches it wins. Example: weights "5,3,2" and a draw of
        // 6.1: sums 5 then 8, so index 1 is chosen. ranIndex stays 0 if no sum reaches the draw.
        string[] _IDList, _ranList;
        if (isOpenZWave)
        {
            _IDList = attackModule.CreatIDTide.Split(',');
            _ranList = attackModule.CreatRanTide.Split(',');
        }
        else
        {
            _IDList = attackModule.CreatID.Split(',');
            _ranList = attackModule.CreatRan.Split(',');
        }

        int id = -1;
        //正常随机
        float ranMax = 0;
        //计算最大随机值
        for (int i = 0; i < _ranList.Length; i++)
        {
            if (!string.IsNullOrEmpty(_ranList[i]))
                ranMax += float.Parse(_ranList[i]);
        }
        // The loop repeats only while the parsed id is -1.
        while (id == -1)
        {
            int ranIndex = 0;
            float ran = UnityEngine.Random.Range(0, ranMax);
            float maxNum = 0;
            for (int i = 0; i < _ranList.Length; i++)
            {
                maxNum += float.Parse(_ranList[i]);
                if (ran <= maxNum)
                {
                    ranIndex = i;
                    break;
                }
            }
            id = int.Parse(_IDList[ranIndex]);
        }
        return id;
    }

    /// <summary>
    /// Places a zombie at spawn position _state, resolved through pathZombieStartOrd to a startOrd
    /// child of path/zombie. Without a parent the point is a random offset along the spawn line
    /// (GetBornPos, using the marker's localScale.x as width); with a parent it takes the parent's
    /// x and z at the marker's height, as the summon path does. A supplied object is reused instead
    /// of taking one from the pool. The prefab name goes through GetZombieID, but the table lookups
    /// and Born use the original id.
    /// </summary>
    public AIZombies CreatAIZombie(int _state, int _id, Transform parent = null, int _setIntensityID = 1, GameObject _obj = null)
    {

        Transform _ord;
        Vector3 _v3 = Vector3.one * 100;
        Vector3 _rotate = Vector3.zero;
        _ord = path.Find(MapPath.zombie + "/" + MapPath.startOrd + pathZombieStartOrd[_state]);
        _rotate = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_ord);

        if (parent == null)
        {
            _v3 = GetBornPos(_ord.position, _rotate.y, _ord.localScale.x);
        }
        else
        {
            _v3 = new Vector3(parent.position.x, _ord.position.y, parent.position.z);
        }

        if (_obj == null)
        {
            _obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, MapPath.zombie + GetZombieID(_id).ToString());
        }

        _obj.transform.parent = _transform;
        _obj.transform.position = _v3;
        _obj.transform.rotation = Quaternion.Euler(_rotate);

        //血亲
        AIZombies _ai = GetAIZombie(_obj, _id);
        // int.Parse expects SkillID to hold one number here. Summoner zombies get a summonPoint
        // child, reusing an existing one or taking one from the pool, and remember their spawn
        // position in bornAt for later summons.
        if (int.Parse(TZombiemanReader.Lookup(_id).SkillID) == (int)ZombieSkillClass.Summon)
        {
            Transform _self = _obj.transform.Find("summonPoint");
            if (_self == null)
            {
                _self = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                _self.name = "summonPoint";
            }
            _ai.summonPoint = _self;
            _ai.summonPoint.SetParent(_obj.transform);
            _ai.summonPoint.localPosition = Vector3.zero;
            _ai.summonPoint.rotation = Quaternion.Euler(Vector3.one);
            _ai.bornAt = _state;
        }
        // Intensity is set before Born, and the zombie joins zombiesList last, so it starts
        // updating on the next UpdateAIList.
        _ai.SetIntensityID(_setIntensityID);
        _ai.Born(_obj.transform, _id);
        zombiesList.Add(_ai);
        return _ai;
    }
    public AIZombies CreatAIZombieFission(int _id, Transform _other, int _setIntensityID)    //分裂僵尸
    {
        // The split zombie appears 0.3 to the left of the source, falling back to the source's own
        // position when that point is not within 0.1 of the NavMesh.
        Vector3 _v3 = _other.position + Vector3.left * 0.3f;
        if (!Inst.IsWithinRegion(_v3))
        {
            _v3 = _other.position;
        }
        Vector3 _rotate = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_other);

        GameObject _obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, MapPath.zombie + GetZombieID(_id).ToString());
        _obj.transform.parent = _transform;
        _obj.transform.position = _v3;
        _obj.transform.rotation = Quaternion.Euler(_rotate);

        //血亲
        AIZombies _ai = GetAIZombie(_obj, _id);
        _ai.SetIntensityID(_setIntensityID);
        _ai.Born(_obj.transform, _id);
        zombiesList.Add(_ai);
        return _ai;
    }
    //召唤骑士召唤技能
    public void ZombieSummonSkill(AIZombies ai, Transform tranObj)
    {
        // Shows a ZombieMan3 body at tranObj with its collider off plus a summon effect, then
        // builds the AI in a SeqCallback(4, ...) according to the current game mode. The pre-made
        // object is handed to the mode's CreatAIZombie in every mode except Explore.
        GameObject zomObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie, MapPath.zombie + Inst.GetZombieID(3).ToString());
        zomObj.transform.position = tranObj.position;
        zomObj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(tranObj));
        zomObj.transform.SetParent(ai.Tran.parent);
        zomObj.GetComponent<CapsuleCollider>().enabled = false;
        EffectManager.Inst.CreatEffect("ZSkillsummon", tranObj.position + Vector3.up * 0.5f, 5).transform.localRotation = Quaternion.Euler(Vector3.zero);
        // bornAt and _parentPos are captured now; Checkpoint, Explore and TempCamp use the
        // captured position, while Main and InstancePort read tranObj again when the callback
        // runs.
        int _bornAt = ai.bornAt;


        if (GameProp.Inst.FunModule == FunModuleEnum.TempCamp)
        {
            // In TempCamp the body is tracked in zombiesSummons while it waits, and it is removed
            // from there when the callback fires.
            TempCampAIManager.Inst.zombiesSummons.Add(zomObj);
        }

        Vector3 _parentPos = tranObj.position;
        new SeqCallback().GetSeq(4, () =>
        {
            AIZombies _aiClone = null;
            switch (GameProp.Inst.FunModule)
            {
                case FunModuleEnum.Main:
                    // In Main mode, if the callback lands during daytime hours (6 to 20) the body
                    // is destroyed and no zombie is created.
                    if (TimeManager.Inst.H >= 6 && TimeManager.Inst.H < 21)
                    {
                        GameObject.Destroy(zomObj);
                        return;
                    }
                    _aiClone = Inst.CreatAIZombie(_bornAt, (int)Zombieman.ZombieMan3, tranObj, 1, zomObj);

                    break;
                case FunModuleEnum.Checkpoint:
                    var _aiCheckoint = ai as AIZombiesCheckoint;
                    _aiClone = CheckpointAIManager.Inst.CreatAIZombie(_bornAt, (int)Zombieman.ZombieMan3,
                        _parentPos,
                        _aiCheckoint.CZombieTable, zomObj);
                    break;
                case FunModuleEnum.Explore:
                    var _aiExplore = ai as AIZombiesCheckoint;
                    _aiClone = ExploreAIManager.Inst.CreatAIZombie(_bornAt, (int)Zombieman.ZombieMan3, _parentPos, _aiExplore.CZombieTable);
                    break;
                case FunModuleEnum.TempCamp:
                    TempCampAIManager.Inst.zombiesSummons.Remove(zomObj);
                    if (TempCampManage.Inst.GameState != ProcessStateAug.Run)
                    {
                        GameObject.Destroy(zomObj);
                        return;
                    }
                    var _aiTempCamp = ai as AIZombies_TempCamp;
                    _aiClone = TempCampAIManager.Inst.CreatAIZombie(_bornAt, (int)Zombieman.ZombieMan3, _parentPos, _aiTempCamp.ZombieData, zomObj);
                    break;
                case FunModuleEnum.InstancePort:
                    if (InstancePortManager.Inst.GameState != ProcessStateAug.Run)
                    {
                        GameObject.Destroy(zomObj);
                        return;
                    }
                    var _aiInstancePort = ai as AIZombies_InstancePort;
                    // InstancePort works on a copy of the summoner's zombie data with only the ID
                    // replaced, so the summoner's own data is left unchanged.
                    ZombiesGeneratedInstance zombiedata = (ZombiesGeneratedInstance)_aiInstancePort.zombieData.Copy();
                    zombiedata.ID = (int)Zombieman.ZombieMan3;
                    _aiClone = InstancePortAIManager.Inst.CreatAIZombie(_bornAt, (int)Zombieman.ZombieMan3, tranObj.position, zombiedata, zomObj);
                    break;
            }
            // The clone is unpaused and the collider re-enabled only after its AI exists.
            _aiClone?.AnimPasue(false);
            zomObj.GetComponent<CapsuleCollider>().enabled = true;
        });
    }


    /// <summary>
    /// Builds a zombie from a marker transform: the pooled prefab is looked up by the marker's
    /// name, the id is fixed to 1, and no intensity is set.
    /// </summary>
    public AIZombies CreatAIZombie(Transform _bornTran)
    {

        Vector3 _v3 = _bornTran.position;
        Vector3 _rotate = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_bornTran);
        GameObject _obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, _bornTran.name);
        _obj.transform.parent = _transform;
        _obj.transform.position = _v3;
        _obj.transform.rotation = Quaternion.Euler(_rotate);
        int _id = 1;
        AIZombies _ai = GetAIZombie(_obj, _id);
        _ai.Born(_obj.transform, _id);
        zombiesList.Add(_ai);

        return _ai;
    }
    /// <summary>
    /// 是否为随机的编号
    /// </summary>
    public int GetZombieID(int _id)
    {
        // Only ZombieMan1 gets a random model: Random.Range(0, 3) gives 0, 1 or 2, keeping the id,
        // using 101, or using 102 with about equal chance. Every other id is returned unchanged.
        if (_id == (int)Zombieman.ZombieMan1)
        {
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 1:
                    return 101;
                case 2:
                    return 102;
            }
        }
        return _id;
    }
    /// <summary>
    /// Offsets the marker position by a random amount within half the marker's width. Markers
    /// facing about 180 degrees (absolute yaw between 179 and 181) spread along x; any other yaw
    /// spreads along z. Example: width 4 and yaw 180 gives an x offset in [-2, 2].
    /// </summary>
    public Vector3 GetBornPos(Vector3 _zero, float _rotate, float _x)
    {
        _rotate = Mathf.Abs(_rotate);
        _x *= 0.5f;
        if (_rotate > 179f && _rotate < 181f)
        {
            return _zero + Vector3.left * UnityEngine.Random.Range(-_x, _x);
        }
        else
        {
            return _zero + Vector3.forward * UnityEngine.Random.Range(-_x, _x);
        }
    }
    /// <summary>
    /// Picks a spawn-position index from the CreatRanDot weights, or the Tide column during a wave.
    /// </summary>
    private int GetZombieSpawningPosition(bool blood)
    {
        string[] _ranList = null;
        if (isOpenZWave)
        {
            _ranList = attackModule.CreatRanDotTide.Split(',');
        }
        else
        {
            _ranList = attackModule.CreatRanDot.Split(',');
        }

        // Blood zombies use only the first three weights, scaled by their sum, so they land on
        // position 0, 1 or 2 and their +7 partner positions stay in range.
        if (blood)
        {
            float maxNum = float.Parse(_ranList[0]) + float.Parse(_ranList[1]) + float.Parse(_ranList[2]);
            float ran = UnityEngine.Random.Range(0, maxNum);
            maxNum = 0;
            for (int i = 0; i < 3; i++)
            {
                maxNum += float.Parse(_ranList[i]);
                if (ran <= maxNum)
                {
                    DebugGame.Log("返回生成位置" + 1);
                    return i;
                }
            }
            return 0;
        }
        else
        {
            // Ordinary zombies draw from [0, 1] against running sums, so the weights are expected
            // to total about 1. Example: "0.5,0.3,0.2" with a draw of 0.65: sums 0.5 then 0.8, so
            // index 1. If the sums never reach the draw, 0 is returned.
            float ran = UnityEngine.Random.Range(0f, 1f);
            float maxNum = 0;
            for (int i = 0; i < _ranList.Length; i++)
            {
                maxNum += float.Parse(_ranList[i]);
                if (ran <= maxNum)
                {
                    return i;
                }
            }
            return 0;
        }
    }


    public AIZombies GetAIZombie(GameObject _obj, int _state)
    {
        AIZombies _ai;
        // ZombieMan13 gets the AIZombieRichMan behaviour; every other id uses plain AIZombies.
        switch (_state)
        {
            case (int)Zombieman.ZombieMan13:
                _ai = new AIZombieRichMan();
                break;
            default:
                _ai = new AIZombies();
                break;
        }
        return _ai;
    }
    /// <summary>
    /// Each recycled zombie counts once toward daily task type 9 before it is removed from
    /// zombiesList.
    /// </summary>
    public void RecyleAIZombie(AIZombies _ai)
    {
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type9, 1);
        zombiesList.Remove(_ai);
        _ai = null;
    }
    /// <summary>
    ///立即杀死所有僵尸
    /// </summary>
    public void CallAllZombieDie()
    {
        // Kills every zombie and nest with Die and every mouse with ImmediatelyDie; walking
        // backward keeps the loops valid if either call removes the agent from its list.
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].Die();
        }

        for (int i = aiZombiesMouses.Count - 1; i >= 0; i--)
        {
            aiZombiesMouses[i].ImmediatelyDie();
        }

    }
    /// <summary>
    /// Drops the references to zombies, nests and mice without destroying their objects;
    /// bloodZombiesDic and zombiesDic are left untouched.
    /// </summary>
    public void ClearZombieList()
    {
        zombiesList.Clear();
        aiLairList.Clear();
        aiZombiesMouses.Clear();
    }

    /// <summary>
    /// 主动攻击僵尸  外面
    /// </summary>
    /// <returns></returns>
    public void TestBeHurtAll(float _num)
    {
        // Deals _num to every entry of zombiesList, nests included, with false as the second
        // argument to BeHurt.
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].BeHurt(_num, false);
        }
    }

    //对吼人专用
    public AIZombies GetTagetAIZombie(Transform _myTran, Transform _targetTran,bool _isWall = false)
    {
        // Targets are found through their ColTools component; a missing component or an ai that is
        // not an AIZombies yields null.
        ColTools _ctrn = _targetTran.GetComponent<ColTools>();
        if (_ctrn == null)
        {
            //大炮会出现空 有可能是僵尸死亡了
            return null;
        }
        AIZombies _ai = _ctrn.ai as AIZombies;
        // Dead or rebel zombies are not valid targets.
        if (!IsCanAtkAIZombie(_ai))
        {
            return null;
        }
        // With _isWall, a target behind a wall, or whose first wall-layer hit is named AirWall, is
        // rejected.
        if (_isWall)
        {
            if (IsWall(_myTran, _targetTran) || IsWallName(_myTran, _targetTran, OtherStr.AirWall.ToString()))
            {
                return null;
            }
        }
        return _ai;
    }

    /// <summary>
    /// Convenience overload that compares the two transforms' positions.
    /// </summary>
    public bool IsWall(Transform _myTran, Transform _targetTran)
    {
        return IsWall(_myTran.position, _targetTran.position);
    }
    public bool IsWall(Vector3 _myPos, Vector3 _targetPos)
    {
        // The ray stops 0.5 short of the target, so a wall collider within half a unit of the
        // target does not block; targets 0.5 or closer never count as blocked.
        float _dis = Vector3.Distance(_myPos, _targetPos) - 0.5f;
        if (_dis <= 0)
        {
            return false;
        }
        RaycastHit hit;
        return Physics.Raycast(_myPos, (_targetPos - _myPos).normalized, out hit, _dis, LayerMask.GetMask(GameLayer.Wall.ToString()));
    }

    /// <summary>
    /// Casts the full distance against the Wall layer and is true only when the first hit has the
    /// given name.
    /// </summary>
    public bool IsWallName(Transform _myTran, Transform _targetTran, string _name)
    {
        RaycastHit hit;
        if (Physics.Raycast(_myTran.position, _targetTran.position - _myTran.position, out hit, Vector3.Distance(_myTran.position, _targetTran.position), LayerMask.GetMask(GameLayer.Wall.ToString())))
        {
            if (hit.transform.name == _name)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 当前位置是否可走
    /// </summary>
    /// <param name="_ve"></param>
    /// <returns></returns>
    public bool IsWithinRegion(Vector3 _ve)
    {
        // A point is walkable when NavMesh.SamplePosition finds mesh within 0.1 of it in any area.
        NavMeshHit navMeshHit;
        return NavMesh.SamplePosition(_ve, out navMeshHit, 0.1f, NavMesh.AllAreas);
    }
    /// <summary>
    /// 返回一个随机可走的位置
    /// </summary>
    public Vector3 WithinRegionRan(Vector3 _ve, float _range)
    {
        // Tries one random point within 0.8 × _range on the xz plane and returns it if walkable,
        // otherwise the original position. Example: _range 5 allows offsets up to 4.
        Vector3 _v3 = _ve;
        Vector2 _ran = UnityEngine.Random.insideUnitCircle * 0.8f * _range;
        Vector3 _nv3 = _ve + new Vector3(_ran.x, 0, _ran.y);
        if (IsWithinRegion(_nv3))
        {
            _v3 = _nv3;
        }
        return _v3;
    }
    /// <summary>
    /// 僵尸是否是有效被攻击对象
    /// </summary>
    public bool IsCanAtkAIZombie(AIZombies _ai)
    {
        // A valid target is not null, not dead and not a rebel.
        return _ai != null && !_ai.IsDie && _ai.IsRebel == false;
    }


    /// <summary>
    /// Wave counter exposed as ZWave; CloseZombieWave resets it to 0.
    /// </summary>
    private short zWave;  //当前尸潮为第几波


    // 怪物叫声
    private float[] zombieCryStartTimes = new float[5];
    /// <summary>
    /// Five cry slots, each holding the time it last played and the random wait before it may play
    /// again.
    /// </summary>
    private float[] zombieCryIntervalTimes = new float[5];
    /// <summary>
    /// Zeroing both arrays makes every slot ready on the first UpdateZombieCry that uses it.
    /// </summary>
    private void ZombieCryClear()
    {
        for (int i = 0; i < 5; i++)
        {
            zombieCryStartTimes[i] = 0;
            zombieCryIntervalTimes[i] = 0;
        }
    }
    private void UpdateZombieCry()
    {
        // Active slots are a fifth of the zombie count, at most 5 and at least 1 while any zombie
        // lives. Example: 12 zombies give 2 slots, 3 zombies give 1, 40 give 5.
        int sound_num = System.Math.Min((int)(zombiesList.Count * 0.2f), 5);
        if (sound_num == 0 && zombiesList.Count > 0)
        {
            sound_num = 1;
        }

        for (int i = 0; i < sound_num; i++)
        {
            // A slot plays once its own random wait has passed, so up to five cries can overlap
            // independently.
            if (TimeManager.TimeTime - zombieCryStartTimes[i] >= zombieCryIntervalTimes[i])
            {
                PlayZombieCry(i);
            }
        }
    }
    private void PlayZombieCry(int index)
    {
        // The next wait for this slot is drawn from 5 to 10, and Random.Range(0, 3) picks one of
        // three cry sounds.
        zombieCryStartTimes[index] = TimeManager.TimeTime;
        zombieCryIntervalTimes[index] = UnityEngine.Random.Range(5f, 10f);
        SoundEffect  effect = SoundEffect.ZombieCryOne;
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                effect =  SoundEffect.ZombieCryOne;
                break;
            case 1:
                effect = SoundEffect.ZombieCryTwo;
                break;
            case 2:
                effect = SoundEffect.ZombieCryThree;
                break;
        }
        SoundManager.Inst.PlaySpecialAmbientSound(effect, SoundSource.ZombieYelp);
    }

    // 巢穴
    private float creatLairTime;
    /// <summary>
    /// Live nests; each is also in zombiesList, so it is updated, paused and killed with the
    /// zombies.
    /// </summary>
    private List<AIZombiesLair> aiLairList = new List<AIZombiesLair>();
    /// <summary>
    /// Sets the next nest time 25 to 35 after now plus _addTime; the 30 passed when a wave opens
    /// puts the first check 55 to 65 out.
    /// </summary>
    private void RanCreatLairTime(float _addTime)
    {
        creatLairTime = TimeManager.TimeTime + UnityEngine.Random.Range(25f, 35f) + _addTime;
    }
    public void RemoveAILair(AIZombiesLair _ai)
    {
        aiLairList.Remove(_ai);
    }
    /// <summary>
    /// The clicked nest id is the name of the transform's first child; every nest gets
    /// FireGathering with whether it is the clicked one.
    /// </summary>
    public void ClickAILair(Transform _tran)
    {
        int _id = int.Parse(_tran.GetChild(0).name);
        foreach (var item in aiLairList)
        {
            item.FireGathering(_id == item.ID);
        }
    }
    /// <summary>
    /// At each deadline the next one is scheduled first, whether or not a nest is created. Below
    /// three nests, a random child of path/zombieLair not used by a live nest is chosen and its
    /// index becomes the nest id. Example: five children with nests 1 and 3 alive leaves 0, 2 and
    /// 4. Intensity is zombieStrLv truncated to an int.
    /// </summary>
    private void UpdateZombieLair()
    {
        if (TimeManager.TimeTime > creatLairTime)
        {
            RanCreatLairTime(0);
            if (aiLairList.Count < 3)
            {
                DebugGame.LogError("创建一个尸潮巢穴");
                Transform lairP = MapManager.Inst.path.Find("zombieLair");
                Dictionary<int, Transform> dotDic = new Dictionary<int, Transform>();
                List<int> removeIDList = new List<int>();
                foreach (var item in aiLairList)
                {
                    removeIDList.Add(item.ID);
                }
                for (int i = 0; i < lairP.childCount; i++)
                {
                    if (!removeIDList.Contains(i))
                    {
                        dotDic.Add(i, lairP.GetChild(i));
                    }
                }

                List<int> dotIDList = new List<int>(dotDic.Keys);
                int _id = dotIDList[UnityEngine.Random.Range(0, dotIDList.Count)];
                Transform _lairTran = dotDic[_id];
                GameObject _obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombieLair");
                _obj.transform.position = _lairTran.position;
                _obj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_lairTran));
                _obj.transform.SetParent(Tran);
                AIZombiesLair _ai = new AIZombiesLair();
                _ai.SetIntensityID((int)BattleProp.Inst.zombieStrLv);
                _ai.Born(_obj.transform, _id);

                aiLairList.Add(_ai);
                zombiesList.Add(_ai);
            }
        }
    }
    /// <summary>
    /// Wraps an existing object as a zombie with id 1 and the given intensity.
    /// </summary>
    public AIZombies CreatAIZombie(GameObject _obj, int _setIntensityID = 1)
    {
        int _id = 1;
        AIZombies _ai = GetAIZombie(_obj, _id);
        TZombieman _table = TZombiemanReader.Lookup(_id);
        _ai.SetIntensityID(_setIntensityID);
        _ai.Born(_obj.transform, _id);
        zombiesList.Add(_ai);
        return _ai;
    }
    /// <summary>
    /// Calls FireGathering(false) on the previous choice before setting the new one, so through
    /// this method only the latest clicked zombie is left on true.
    /// </summary>
    public void SetClickAiZombie(AIZombies _ai)
    {
        if (clickAiZombie != null)
        {
            clickAiZombie.FireGathering(false);
        }
        _ai.FireGathering(true);
        clickAiZombie = _ai;
    }
    private AIZombies clickAiZombie;
    #endregion

    #region 人物数据
    /// <summary>
    /// 所有员工工资总和
    /// </summary>
    public float TotalSalary { get { return HumanNum * 20; } }
    /// <summary>
    /// AI人物组 所有人物数据 
    /// </summary>
    public List<AIHuman> HumanList { get { return humanList; } }
    /// <summary>
    /// 获得AI流民父节点
    /// </summary>
    private Transform airefugees = null;
    /// <summary>
    /// The AIRefugees child is found on first use and cached; a null result is searched again on
    /// the next access.
    /// </summary>
    public Transform AIRefugeesP { get { if (airefugees == null) { airefugees = Tran.Find("AIRefugees"); } return airefugees; } }

    /// <summary>
    /// Serialises employees into aiJson, and does nothing at night. Each record holds 16
    /// ','-separated fields ending in ';': id, four attributes, night flag, dorm base room, dorm
    /// room, upper flag, two path points, work room, bound facility, skin, lock, name id. Only
    /// non-card humans with a nonzero ID that have not exited are written. Ids 9 and 99 store skin
    /// "0"; the others take the text after '_' in their object name, for example "3_5" gives 5.
    /// </summary>
    public void WriteAIHumanJson(bool _isWrite)
    {
        if (TimeManager.Inst.IsNight()) return;

        string newStr = "";
        int tempHuman = 0;
        foreach (AIHuman ai in humanList)
        {
            if (ai.CardID == 0 && ai.ID != 0 && !ai.IsExit)
            {
                string _nStr = "0";
                if (ai.ID != 9 && ai.ID != 99)
                {
                    _nStr = ai.Tran.name.Split('_')[1];
                }
                DebugGame.Log("AI刷新 员工信息：" + ai.NameID);
                newStr += ai.ID + "," + ai.Fitness + "," + ai.FeedDegree + "," + ai.Mood + "," + ai.Health + "," + (ai.IsNight ? 1 : 0) + "," +  //0~5
                    ai.DorBaseRoom + "," + ai.DorRoom + "," + (ai.IsRoomUp ? 1 : 0) + "," + ai.PathPoints[0] + "," + ai.PathPoints[1] + "," +   //6~10
                    ai.WorkRoom + "," + ai.BindingFacID + "," +  //11~12
                    _nStr + "," + (ai.IsLock ? 1 : 0) + "," + ai.NameID + ";";   //13~15

                if (ai.ID != cardAndDogID[0] && ai.ID != cardAndDogID[1])
                {
                    tempHuman++;
                }
            }
        }

        // The stored string is replaced only when at least one written record is not a car or dog
        // id, so a list holding just those keeps the previous save.
        if (tempHuman > 0)
        {
            MapManagerProp.Inst.GetMapCurrent().attribute.aiJson = newStr;
        }
        if (_isWrite)
        {
            MapManagerProp.Inst.WriteMapDateJson();
        }

        DebugGame.LogError("员工信息\n" + newStr);
    }
    public void WriteAIHumanJsonFire(AIHuman _ai)
    {
        // Used at night, when WriteAIHumanJson is skipped: the fired employee's record is removed
        // from the saved string by matching fields 6, 7 and 8 (dorm base room, dorm room, upper
        // flag). Every record with that dorm triple is removed, and the map file is saved.
        string jsonStr = MapManagerProp.Inst.GetMapCurrent().attribute.aiJson;
        string[] aiStr = jsonStr.Split(';');
        string newStr = "";
        foreach (var item in aiStr)
        {
            if (item != "")
            {
                string[] aiInfo = item.Split(',');
                if (aiInfo[6] == _ai.DorBaseRoom.ToString())
                {
                    if (aiInfo[7] == _ai.DorRoom.ToString())
                    {
                        if (aiInfo[8] == (_ai.IsRoomUp ? 1 : 0).ToString())
                        {
                            continue;
                        }
                    }
                }
                newStr += item + ";";
            }
        }
        MapManagerProp.Inst.GetMapCurrent().attribute.aiJson = newStr;
        MapManagerProp.Inst.WriteMapDateJson();
        DebugGame.LogError("员工信息\n" + jsonStr + "\n" + MapManagerProp.Inst.GetMapCurrent().attribute.aiJson);

    }
    /// <summary>
    /// Splits records on ';' and fields on ',', skipping empty records; it is also used for the
    /// refugee string, so fields must never contain either separator.
    /// </summary>
    public List<List<string>> ReadAIHuamnJson(string _str)
    {
        List<List<string>> aIHumans = new List<List<string>>();
        string[] aiStr = _str.Split(';');
        foreach (var item in aiStr)
        {
            if (item != "")
            {
                string[] aiInfo = item.Split(',');
                List<string> aiAtt = new List<string>();
                foreach (var item1 in aiInfo)
                {
                    aiAtt.Add(item1);
                }
                aIHumans.Add(aiAtt);
            }
        }
        return aIHumans;
    }
    public int CampHumanMax
    {
        get
        {
            // On first access every employee row's Max is summed (-1 counts as 0) into
            // campHumanMax and stored per id; later accesses return the running total, which
            // IncreaseCampHumanMax also adjusts.
            if (campHumansMaxDict == null)
            {
                campHumansMaxDict = new Dictionary<int, int>();
                for (int i = 1; i <= EmployeeReader.dataCount; i++)
                {
                    int max = EmployeeReader.Lookup(i).Max;
                    if (max == -1)
                    {
                        max = 0;
                    }
                    campHumanMax += max;
                    DebugGame.Log("check ainum CampHumanMax " + i + " : " + max);
                    campHumansMaxDict.Add(i, max);
                }
            }
            return campHumanMax;
        }
    }
    //获得所有宿舍的人数
    public int Get_AllDormitory() { return MapManagerProp.Inst.GetDayDormitoryRoom().MaxPeopleNumber + MapManagerProp.Inst.GetNightDormitoryRoom().MaxPeopleNumber; }
    /// <summary>
    /// 控制员工的增加和删除
    /// </summary>
    /// <param name="_ai"></param>
    /// <param name="_isAdd"></param>
    public void ControlHumanList(AIHuman _ai, bool _isAdd, bool _isFire = false)
    {
        // Fired employees also go to fireList, which keeps them updating, animated and visible
        // until RecyleAIHuman removes them.
        if (_isAdd)
        {
            humanList.Add(_ai);
        }
        else
        {
            if (humanList.Contains(_ai))
            {
                humanList.Remove(_ai);
            }
        }

        if (_isFire)
        {
            fireList.Add(_ai);
        }

        // Event code 12 is sent when refugees are waiting and the dorms have room, otherwise 13;
        // code 3 follows either way.
        int tempType = Inst.RefugeesCount > 0 && Inst.HumanNum < Inst.Get_AllDormitory() ? 12 : 13;

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(tempType));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
    }
    //更新人物的人数
    public void ChangeHumanNum(List<AIHuman> _humanlist = null)
    {
        // Rebuilds humansDict from the given list, or from humanList when none is given;
        // EndResinTide passes its survivor list so the counts reflect only them. The UI, task and
        // seven-day activity updates follow.
        Refresh_HumanDict(_humanlist);

        //主界面的人数信息
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(2));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
        GlobalNotifier.Notify(EventProp.UIHourRefresh.Name, new EventProp.UIHourRefresh(0));

        //任务数据
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type7, 1);
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type13, 1);

        //七日活动
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type2, HumanNum);
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type14, 1);
    }
    public int HumanNum
    {
        // Counts dorm occupancy of the day and night dorms, not entries in humanList, so cars,
        // card heroes and fired workers are not included.
        get { return MapManagerProp.Inst.GetDayDormitoryRoom().PeopleNumber + MapManagerProp.Inst.GetNightDormitoryRoom().PeopleNumber; }
    }
    /// <summary>
    /// 开始创建员工数据
    /// </summary>
    public void StartInitializer()
    {
        // Empty aiJson with the guide closed creates the starting crew and loads cards. Empty
        // aiJson with the guide open only sends event 101 and waits for the guide. Otherwise the
        // saved records are parsed.
        string aiJson = MapManagerProp.Inst.GetMapCurrent().attribute.aiJson;
        DebugGame.Log("员工：" + aiJson);
        if (string.IsNullOrEmpty(aiJson) && !GameProp.Inst.IsGuideOpen)
        {
            //引导关闭时直接得到引导第三幕创建的员工
            StartInitializerCallback();
            CardManage.Inst.LoadCardInfo();
            return;
        }
        if (string.IsNullOrEmpty(aiJson))
        {
            DebugGame.LogError("跳转引导  第三幕");
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(101));
            return;
        }

        DebugGame.Log("员工：解析json" + aiJson);
        List<List<string>> list = ReadAIHuamnJson(aiJson);
        // One try covers the whole loop, so a bad record stops the records after it, but the rest
        // of setup still runs.
        try
        {
            foreach (List<string> aiInfo in list)
            {
                // Records for ZombieMan99, ZombieMan0 and ZombieMan9 are not recreated here.
                if (int.Parse(aiInfo[0]) != (int)Zombieman.ZombieMan99 && int.Parse(aiInfo[0]) != (int)Zombieman.ZombieMan0 && int.Parse(aiInfo[0]) != (int)Zombieman.ZombieMan9)
                {
                    bool _isNight = int.Parse(aiInfo[5]) == 1;
                    int _skinId = int.Parse(aiInfo[13]);
                    // Records with fewer than 16 fields carry no name id and get 0.
                    long _nameId = (aiInfo.Count < 16) ? 0 : long.Parse(aiInfo[15]);
                    DebugGame.Log("check aimanager _nameID " + _nameId + " : " + (aiInfo.Count < 16));
                    // The saved attributes are repacked with '|' in the order fitness, feed, mood,
                    // health, path points, work room, bound facility; LateResetBoosRoom receives
                    // the same string.
                    string attribute = aiInfo[1] + "|" + aiInfo[2] + "|" + aiInfo[3] + "|" + aiInfo[4] + "|" + aiInfo[9] + "|" + aiInfo[10] + "|" + aiInfo[11] + "|" + aiInfo[12];
                    AIHuman _ai = CreatAIHuman(int.Parse(aiInfo[0]), Vector3.zero, Vector3.zero, _skinId, attribute);

                    byte dorBaseRoom = byte.Parse(aiInfo[6]), dorRoom = byte.Parse(aiInfo[7]);

                    // A zero dorm base room or dorm room leaves the employee created but without a
                    // dorm assignment or late setup.
                    if (dorBaseRoom == 0 || dorRoom == 0)
                    {
                        DebugGame.LogError("人物信息出现问题:" + aiInfo);
                    }
                    else
                    {
                        bool isRoomUp = aiInfo[8] == "1";
                        byte workRoom = byte.Parse(aiInfo[11]);

                        int _bindingFacID = int.Parse(aiInfo[12]);

                        MapManagerProp.Inst.GetDormitory(_ai, _isNight, dorBaseRoom, dorRoom, isRoomUp, workRoom, _bindingFacID);
                        _ai.LateCreatStartBorn(_isNight);
                        _ai.IsLock = (aiInfo[14] == "1");
                        _ai.LateResetBoosRoom(attribute, _nameId);


                        DebugGame.Log("是否为白夜班：" + _isNight);
                    }
                }
            }
        }
        catch
        {
            Debug.LogError("man is error");
        }

        //处理人数相关信息
        ChangeHumanNum();

        // Refugees are rebuilt only when the hour is below 18 and TimeFloat is past 7.75.
        if (TimeManager.Inst.H < 18 && TimeManager.Inst.TimeFloat > 7.75f)
        {
            GetAIRefugessJson();
        }

        //建造员托管到建造员吧
        DebugGame.Log("check build /////////////////////////////// " + MapManagerProp.Inst.GetBuildingRoom());

        MapManagerProp.Inst.GetBuildingRoom().BuildTask_GetRepairman();

        //吃饭相关
        UIEffectManager.Inst.SetMeal(((MapManagerProp.Inst.GetRooms(MapFacilityEnum.dining)[0]) as DiningRoom).MealNums);

        //强制刷新员工人数
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(5));

        //员工卡牌数据
        CardManage.Inst.LoadCardInfo();
    }

    /// <summary>
    /// 创建新人的回调
    /// </summary>
    public void StartInitializerCallback()
    {
        // Creates the camp's starting crew from its Initializer list, skipping every "7". Each
        // ZombieMan5 entry flips isPreNight before it is created, so rotating-shift members
        // alternate day and night. Skins come from Random.Range(1, 9), i.e. 1 to 8, and the
        // "start" attribute makes GetAIHuman assign a random name id. Each id listed in
        // config.LockMan locks one matching employee, so a listed id locks only the first of its
        // kind.
        List<string> occupations = PublicFunction.SplitStringToString(MapManagerProp.Inst.GetCurrentCampDate().Initializer, ',');
        DebugGame.LogError("@@@" + occupations.Count);
        List<int> isGuarded = new List<int>();
        foreach (var item in config.LockMan)
        {
            isGuarded.Add(item);
        }
        bool isNig = false;
        foreach (string occInfo in occupations)
        {
            if (occInfo == "7")
            {
                continue;
            }
            DebugGame.Log("@@@是否为白夜班");
            int _state = int.Parse(occInfo);
            if (_state == (int)Zombieman.ZombieMan5)
            {
                isPreNight = isNig;
                isNig = !isNig;
            }
            bool _isNight = GetIsNight(_state);
            AIHuman _ai = CreatAIHuman(_state, Vector3.zero * 1000, Vector3.zero, Random.Range(1, 9), OtherStr.start.ToString());
            MapManagerProp.Inst.GetDormitory(_ai, _isNight, 0, 0, false, 0, 0);
            _ai.LateCreatStartBorn(_isNight, false);
            //是否开启
            if (isGuarded.Contains(_state))
            {
                isGuarded.Remove(_state);
                _ai.IsLock = true;
            }
            DebugGame.Log("是否为白夜班：" + _isNight);
        }

        // The crew is saved with a file write before counts and refugees are set up.
        WriteAIHumanJson(true);


        //处理人数相关信息
        ChangeHumanNum();


        GetAIRefugessJson();

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(102));
    }

    /// <summary>
    /// 第一天创建角色的回调
    /// </summary>
    public void StartInitializerCallback_Guide()
    {
        // Builds the guide's crew only when no employees are saved: four id-7 employees, all on
        // night shift and all switched with ChangeStateSpeed(true); locking follows config.LockMan
        // as in StartInitializerCallback.
        if (!string.IsNullOrEmpty(MapManagerProp.Inst.GetMapCurrent().attribute.aiJson))
        {
            return;
        }

        List<string> occupations = PublicFunction.SplitStringToString("7,7,7,7", ',');
        DebugGame.LogError("@@@" + occupations.Count);
        List<int> isGuarded = new List<int>();
        foreach (var item in config.LockMan)
        {
            isGuarded.Add(item);
        }
        bool isNig = false;
        foreach (string occInfo in occupations)
        {
            DebugGame.Log("@@@是否为白夜班");
            int _state = int.Parse(occInfo);
            if (_state == (int)Zombieman.ZombieMan5)
            {
                isPreNight = isNig;
                isNig = !isNig;
            }
            bool _isNight = true;
            AIHuman _ai = CreatAIHuman(_state, Vector3.zero * 1000, Vector3.zero, Random.Range(1, 9), OtherStr.start.ToString());
            MapManagerProp.Inst.GetDormitory(_ai, _isNight, 0, 0, false, 0, 0);
            _ai.LateCreatStartBorn(_isNight, false);
            _ai.ChangeStateSpeed(true);
            //是否开启
            if (isGuarded.Contains(_state))

            {
                isGuarded.Remove(_state);
                _ai.IsLock = true;
            }
            DebugGame.Log("是否为白夜班：" + _isNight);
        }

        WriteAIHumanJson(true);

        //处理人数相关信息
        ChangeHumanNum();

        GetAIRefugessJson();

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(102));
    }

    #region 流民
    public int RefugessListCount { get { return refugessList.Count; } }
    public List<Vector3> GetRandomRefugessPos(int _num)
    {
        // Refugee positions are random points inside the fixed xz rectangle from (4.7, 105) to
        // (8.7, 109).
        return GameProp.Inst.GetRandomPosInPlane(new Vector3(4.7f, 0f, 105.0f), new Vector3(8.7f, 0f, 109f), Vector3.one, _num);
    }
    public int RefugeesCount { get { return refugessList.Count; } }
    /// <summary>
    /// Each refugee becomes eight ','-fields ended by ';': skin, man flag, size, name id,
    /// occupations, fitness, feed, mood. bool.ToString writes True or False, which bool.Parse in
    /// GetAIRefugessJson reads back.
    /// </summary>
    public void SetAIRefugessJson(bool _isWrite)
    {
        string newStr = "";
        foreach (var item in refugessList)
        {
            newStr += item.skinId + "," + item.man + "," + item.size + "," + item.NameID + "," + item.GetMoccupations() + "," +
                item.Fitness + "," + item.FeedDegree + "," + item.Mood + ";";
        }
        MapManagerProp.Inst.GetMapCurrent().attribute.aiRefugeesJson = newStr;
        if (_isWrite)
        {
            MapManagerProp.Inst.WriteMapDateJson();
        }

        DebugGame.LogError("刷新难民" + newStr);
    }

    /// <summary>
    /// Recreates saved refugees at new random positions, adding to whatever is already in the list.
    /// Field 0 holds the skin number, which the restoring CreatAIRefugees accepts after stripping
    /// "refugees".
    /// </summary>
    public void GetAIRefugessJson()
    {
        string jsonStr = MapManagerProp.Inst.GetMapCurrent().attribute.aiRefugeesJson;
        DebugGame.LogError("创建难民" + jsonStr + " : " + Inst.HumanNum + " : " + Inst.Get_AllDormitory());
        if (jsonStr != null && jsonStr != "")
        {
            List<List<string>> list = ReadAIHuamnJson(jsonStr);

            List<Vector3> refugessPos = Inst.GetRandomRefugessPos(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                List<string> refugessInfo = list[i];
                CreatAIRefugees(refugessPos[i], refugessInfo[0], bool.Parse(refugessInfo[1]), int.Parse(refugessInfo[2]),
                    refugessInfo[3], refugessInfo[4], float.Parse(refugessInfo[5]), float.Parse(refugessInfo[6]), float.Parse(refugessInfo[7]));
            }
        }
        // Code 12 is sent when refugees exist and the dorms still have room.
        if (refugessList.Count > 0 && Inst.HumanNum < Inst.Get_AllDormitory())
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }
    }

    public AIRefugees Get_AIRefugeesWithName(string _name)
    {
        // Linear search on NameIDStr; null when no refugee matches.
        for (int i = 0; i < refugessList.Count; i++)
        {
            if (refugessList[i].NameIDStr == _name)
                return refugessList[i];
        }
        return null;
    }

    public string Get_OneAIRefugees()
    {
        // Outside hours 8 to 17 it returns an empty string; otherwise the camera is pointed at the
        // first refugee and its name is returned, or "" when there are none.
        if (TimeManager.Inst.H < 8 || TimeManager.Inst.H > 17)
            return "";
        if (refugessList.Count >= 1)
        {
            CameraManager.Inst.Control_EmployCLookAt(refugessList[0].Tran);
            return refugessList[0].NameIDStr;
        }
        return "";

    }

    public string Get_GuideAIRefugees()
    {
        // Returns the first refugee whose first occupation is 4 after calling Change_Attr_Guide on
        // it.
        for (int i = 0; i < refugessList.Count; i++)
        {
            foreach (var item in refugessList[i].moccupations)
            {
                DebugGame.Log("check guide AIRefugees " + i + " : " + item);
            }
            if (refugessList[i].moccupations[0] == 4)    // 是不是厨师
            {
                refugessList[i].Change_Attr_Guide();
                return refugessList[i].NameIDStr;
            }
        }

        DebugGame.LogError("Error:出现了未出现厨师的情况。");

        // With no such refugee, the first one's occupations are replaced by 4, 5, 6 so the guide
        // always has one.
        refugessList[0].moccupations = new List<int>
        {
            4,5,6
        };
        refugessList[0].Change_Attr_Guide();
        return refugessList[0].NameIDStr;
    }

    public AIRefugees Get_AIRefugeesNext(string _curName, bool _isNext)
    {
        // A name that is not found starts from index 0. The step wraps at both ends: with three
        // refugees, next from index 2 gives 0 and previous from 0 gives 2. The camera moves to the
        // refugee returned.
        int _curId = 0;
        for (int i = 0; i < refugessList.Count; i++)
        {
            if (_curName == refugessList[i].NameIDStr)
            {
                _curId = i;
                break;
            }
        }
        int _nextId = _curId + (_isNext ? 1 : -1);
        if (_nextId >= refugessList.Count)
        {
            _nextId = 0;
        }
        if (_nextId < 0)
        {
            _nextId = refugessList.Count - 1;
        }
        CameraManager.Inst.Control_EmployCLookAt(refugessList[_nextId].Tran);

        return refugessList[_nextId];

    }

    public void RefreshRefugees(bool _isRefresh = false)
    {
        
        DebugGame.Log("check fail RefreshRefugees " + ReadWrite.Inst.DayNum.Read() + " : " + ReadWrite.Inst.FailDayNum);
        int _creatRan;
        // Creates 4 refugees on day 0 or 1, 5 on the recorded fail day, otherwise Random.Range(3,
        // 5), i.e. 3 or 4. _isRefresh places them at their final point instead of the route start.
        // The refugee string is updated without a file write.
        if (ReadWrite.Inst.DayNum.Read() <= 1)
        {
            _creatRan = 4;
        }
        else if (ReadWrite.Inst.DayNum.Read() == ReadWrite.Inst.FailDayNum.Read())
        {
            _creatRan = 5;

        }
        else
        {
            _creatRan = UnityEngine.Random.Range(3, 5);
        }
        List<Vector3> refugessPos = Inst.GetRandomRefugessPos(_creatRan);
        for (int i = 0; i < _creatRan; i++)
        {
            CreatAIRefugees(refugessPos[i], _isRefresh);
        }
        SetAIRefugessJson(false);


        BoardcastManager.Inst.Boarding(BoardCastEnum.survival, "");

        if (_isRefresh && refugessList.Count > 0 && HumanNum < Inst.Get_AllDormitory())
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }
    }

    public void ISCallRecruitment()
    {
        // Sends code 12 when refugees are waiting and the dorms have room.
        if (refugessList.Count > 0 && HumanNum < Inst.Get_AllDormitory())
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }
    }

    //清洗对象
    public GameObject CreatWashObj(string _name)
    {
        // Takes a pooled human prefab by name and parents it under this manager.
        GameObject _obj = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_human_normal, _name);
        _obj.transform.SetParent(Tran);
        return _obj;
    }
    /// <summary>
    /// 招募人员
    /// </summary>
    /// <param name="_money"></param>
    public void HireHuman(float _money, string _targetName, int _id)
    {
        // The money change is applied before any of the checks below run.
        SoundManager.Inst.playNGClip(SoundEffect.RecruitMembers);
        MapManagerProp.Inst.ControlMapResources(_money, false, true);

        DebugGame.Log("招募：员工编号" + _id);
        if (RefugeesCount <= 0)
        {
            UIMainProp.Inst.ShowHintText("*****");
            return;
        }

        //没有医院无法招募医生
        bool _isCouldHirdDoctor = true;
        // Hiring ZombieMan6 requires a hospital room; without one the call returns.
        if (_id == (int)Zombieman.ZombieMan6)
        {
            _isCouldHirdDoctor = MapManagerProp.Inst.GetHospitalRoom() != null;
        }
        if (!_isCouldHirdDoctor)
        {
            return;
        }
        Vector3 _r;
        int _skinID = 1;
        float _fitness;
        float _feedDegree;
        float _mood = 0f;
        long _nameId = 0;
        // Takes the chosen refugee's transform, skin and stats and destroys it; an empty refugee
        // list gives defaults of 600 at the origin.
        Vector3 _v3 = RecycleRefugess(_targetName, out _r, out _skinID, out _fitness, out _feedDegree, out _mood, out _nameId);

        // ZombieMan6 starts with fitness 1000 and ZombieMan4 with feed 1000, overriding the
        // refugee's values.
        if (_id == (int)Zombieman.ZombieMan6)
        {
            _fitness = 1000;
        }
        if (_id == (int)Zombieman.ZombieMan4)
        {
            _feedDegree = 1000;
        }
        // An empty attribute makes GetAIHuman pick the shift, assign a dorm and save, so the new
        // hire is in aiJson before the counts refresh.
        AIHuman _ai = CreatAIHuman(_id, _v3, _r, _skinID);
        if (_ai != null)
        {
            _ai.LateRefreshAttribute(_fitness, _feedDegree, _mood, _nameId);
        }
        ChangeHumanNum();

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
        BoardcastManager.Inst.Boarding(BoardCastEnum.hire, UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(_id).Name));
        //新数据存储
        WriteAIHumanJson(true);

        //SDK Buried data
        List<int> employee_level = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        List<int> employee_wage = new List<int> { 111, 112, 113, 114, 115, 116, 117, 118 };
        SDKManager.inst.BuryThePoint(_id, employee_level, employee_wage, false);

    }
    //判断是否职业满格
    public bool IsMaxNumberProfessional(EmployeeType _type)
    {
        // Duty 0 is full when the day dorm is full and duty 1 when the night dorm is full. For
        // rotating duty, both dorms full means full. Otherwise Warehouse and Doctor return the
        // negated IsMaxNumberPre of the one full side, or the OR of both sides when neither is
        // full. Any other rotating type returns false.
        byte duty = DutyState((int)_type);
        bool _isDay = MapManagerProp.Inst.IsMaxNumberDormitory(false);
        bool _isNight = MapManagerProp.Inst.IsMaxNumberDormitory(true);
        if (duty == 0)
        {
            if (_isDay) return true;
        }
        else if (duty == 1)
        {
            if (_isNight) return true;
        }
        else
        {
            if (_isDay && _isNight) return true;
            DebugGame.Log("仓管医生招募判断：" + _isDay + ":" + _isNight + "||" + MapManagerProp.Inst.GetWarehouseRoom().IsMaxNumberPre(true) + "  " + MapManagerProp.Inst.GetWarehouseRoom().IsMaxNumberPre(false) + "||" + (MapManagerProp.Inst.GetHospitalRoom()?.IsMaxNumberPre(true)) + "  " + (MapManagerProp.Inst.GetHospitalRoom()?.IsMaxNumberPre(false)));
            switch (_type)
            {
                case EmployeeType.Warehouse:
                    bool _day1 = !MapManagerProp.Inst.GetWarehouseRoom().IsMaxNumberPre(true), _night1 = !MapManagerProp.Inst.GetWarehouseRoom().IsMaxNumberPre(false);
                    if (_isDay) return _day1;
                    else if (_isNight) return _night1;
                    else return _night1 || _day1;
                case EmployeeType.Doctor:
                    bool _day2 = !MapManagerProp.Inst.GetHospitalRoom().IsMaxNumberPre(true), _night2 = !MapManagerProp.Inst.GetHospitalRoom().IsMaxNumberPre(false);
                    if (_isDay) return _day2;
                    else if (_isNight) return _night2;
                    else return _night2 || _day2;
            }
        }
        return false;
    }
    /// <summary>
    /// 解雇员工
    /// </summary>
    /// <param name="_state"></param>
    public bool FireHuman(int _id)
    {
        DebugGame.Log("解雇员工编号" + _id);
        List<AIHuman> list = null;
        AIHuman _ai = null;
        // Candidates come from humansDict for that id.
        humansDict.TryGetValue(_id, out list);

        // For ZombieMan5 and ZombieMan6 the candidates are narrowed to active members of the
        // larger shift; a tie goes to the night shift.
        if (_id == (int)Zombieman.ZombieMan5 || _id == (int)Zombieman.ZombieMan6)
        {
            List<AIHuman> _dayList = new List<AIHuman>();
            List<AIHuman> _preDayList = new List<AIHuman>();
            if (list != null && list.Count > 0)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    AIHuman temp = list[i];
                    if (!temp.IsExit && !temp.isFire)
                    {
                        if (temp.IsNight)
                        {
                            _preDayList.Add(temp);
                        }
                        else
                        {
                            _dayList.Add(temp);
                        }
                    }
                }
                list = _dayList.Count > _preDayList.Count ? _dayList : _preDayList;
            }
        }

        if (list != null && list.Count > 0)
        {
            // The loop runs backward and overwrites _ai on each eligible member, so the member
            // kept is the eligible one with the lowest index. Example: [A locked, B, C] keeps B.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                AIHuman temp = list[i];
                if (!temp.IsLock && !temp.IsExit && !temp.isFire)
                {
                    _ai = temp;
                }
            }
        }

        if (_ai == null)
        {
            UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(5119));
            return false;
        }

        // For the two narrowed ids this removes from a temporary list; ChangeHumanNum below
        // rebuilds humansDict in every case.
        list.Remove(_ai);
        _ai.Fire();


        //心情上降
        foreach (AIHuman ai in humanList)
        {
            // Every remaining employee loses downMoodFire mood.
            ai.MoodControl(config.downMoodFire, false, false, true);
        }

        //处理人数相关信息
        Inst.ChangeHumanNum();
        BoardcastManager.Inst.Boarding(BoardCastEnum.fire, UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(_id).Name));

        // Warehouse and Doctor also release their shift registration in their room.
        switch ((EmployeeType)_id)
        {
            case EmployeeType.Warehouse:
                MapManagerProp.Inst.GetWarehouseRoom().RegisteredRemove(_ai.IsNight);
                break;
            case EmployeeType.Doctor:
                MapManagerProp.Inst.GetHospitalRoom().RegisteredRemove(_ai.IsNight);
                break;
        }

        if (refugessList.Count == 0 || HumanNum >= Inst.Get_AllDormitory())
        {
        }
        else
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }

        // At night WriteAIHumanJson would do nothing, so the fired record is cut from the saved
        // string instead.
        if (TimeManager.Inst.IsNight())
        {
            WriteAIHumanJsonFire(_ai);
        }
        else
        {
            WriteAIHumanJson(true);
        }

        return true;
    }


    /// <summary>
    /// 解雇员工
    /// </summary>
    /// <param name="_state"></param>
    public bool FireHuman(int _id, bool _isday)
    {
        // Same flow as FireHuman(int), except that for ZombieMan5 and ZombieMan6 the shift is
        // chosen by _isday rather than by size.
        DebugGame.Log("解雇员工编号" + _id);
        List<AIHuman> list = null;
        AIHuman _ai = null;
        humansDict.TryGetValue(_id, out list);

        if (_id == (int)Zombieman.ZombieMan5 || _id == (int)Zombieman.ZombieMan6)
        {
            List<AIHuman> _dayList = new List<AIHuman>();
            List<AIHuman> _preDayList = new List<AIHuman>();
            if (list != null && list.Count > 0)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    AIHuman temp = list[i];
                    if (!temp.IsExit && !temp.isFire)
                    {
                        if (temp.IsNight)
                        {
                            _preDayList.Add(temp);
                        }
                        else
                        {
                            _dayList.Add(temp);
                        }
                    }
                }
                list = _isday ? _dayList : _preDayList;
            }
        }

        if (list != null && list.Count > 0)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                AIHuman temp = list[i];
                if (!temp.IsLock && !temp.IsExit && !temp.isFire)
                {
                    _ai = temp;
                }
            }
        }

        if (_ai == null)
        {
            UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(5119));
            return false;
        }

        list.Remove(_ai);
        _ai.Fire();


        //心情上降
        foreach (AIHuman ai in humanList)
        {
            ai.MoodControl(config.downMoodFire, false, false, true);
        }

        //处理人数相关信息
        Inst.ChangeHumanNum();
        BoardcastManager.Inst.Boarding(BoardCastEnum.fire, UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(_id).Name));

        switch ((EmployeeType)_id)
        {
            case EmployeeType.Warehouse:
                MapManagerProp.Inst.GetWarehouseRoom().RegisteredRemove(_ai.IsNight);
                break;
            case EmployeeType.Doctor:
                MapManagerProp.Inst.GetHospitalRoom().RegisteredRemove(_ai.IsNight);
                break;
        }

        if (refugessList.Count == 0 || HumanNum >= Inst.Get_AllDormitory())
        {
        }
        else
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }

        if (TimeManager.Inst.IsNight())
        {
            WriteAIHumanJsonFire(_ai);
        }
        else
        {
            WriteAIHumanJson(true);
        }

        return true;
    }
    //解雇员工，白班夜班测试
    public bool FireHuman(AIHuman _ai)
    {
        // Fires the given employee directly; a locked one is refused with the same hint. Unlike
        // the id overloads it sends no refugee event.
        AIHuman _human = _ai;
        List<AIHuman> list = null;
        humansDict.TryGetValue(_ai.ID, out list);
        if (_human.IsLock)
        {
            _human = null;
        }
        if (_human == null)
        {
            UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(5119));
            return false;
        }

        _human.Fire();


        //心情上降
        foreach (AIHuman ai in humanList)
        {
            ai.MoodControl(config.downMoodFire, false, false, true);
        }

        //处理人数相关信息
        Inst.ChangeHumanNum();
        BoardcastManager.Inst.Boarding(BoardCastEnum.fire, UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(_ai.ID).Name));

        switch ((EmployeeType)_ai.ID)
        {
            case EmployeeType.Warehouse:
                MapManagerProp.Inst.GetWarehouseRoom().RegisteredRemove(_human.IsNight);
                break;
            case EmployeeType.Doctor:
                MapManagerProp.Inst.GetHospitalRoom().RegisteredRemove(_human.IsNight);
                break;
        }

        if (TimeManager.Inst.IsNight())
        {
            WriteAIHumanJsonFire(_human);
        }
        else
        {
            WriteAIHumanJson(true);
        }

        return true;
    }
    public bool[] Judge_CouldFireShift(int _id)
    {
        // Returns [no active day member, no active night member] for the id, and as a side effect
        // sends code 12 when refugees wait and the dorms have room.
        List<AIHuman> list = null;
        humansDict.TryGetValue(_id, out list);

        List<AIHuman> _dayList = new List<AIHuman>();
        List<AIHuman> _preDayList = new List<AIHuman>();
        if (list != null && list.Count > 0)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                AIHuman temp = list[i];
                if (!temp.IsExit && !temp.isFire)
                {
                    if (temp.IsNight)
                    {
                        _preDayList.Add(temp);
                    }
                    else
                    {
                        _dayList.Add(temp);
                    }
                }
            }
        }

        if (refugessList.Count == 0 || HumanNum >= Inst.Get_AllDormitory())
        {
        }
        else
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }
        return new bool[2] { _dayList.Count == 0, _preDayList.Count == 0 };
    }

    /// <summary>
    /// Creates a refugee with skin 1 to 16; skins 1 to 4 and 9 to 12 are flagged man. The route
    /// runs from the jittered get point to the jittered cross point and ends at _bornPos;
    /// _isRefresh starts the refugee at the end point instead of the start.
    /// </summary>
    public AIRefugees CreatAIRefugees(Vector3 _bornPos, bool _isRefresh = false)
    {
        int _skinRan = UnityEngine.Random.Range(1, 17);
        GameObject _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_normal, "refugees" + _skinRan);
        _obj.transform.SetParent(Tran);

        List<Vector3> v3List = GetRoutePath(_bornPos);

        _obj.transform.position = _isRefresh ? v3List[2] : v3List[0];
        _obj.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360f), 0));
        AIRefugees _ai = new AIRefugees();
        _ai.man = new int[] { 1, 2, 3, 4, 9, 10, 11, 12 }.Contains(_skinRan);
        _ai.SetRoutePath(v3List, !_isRefresh);
        _ai.Born(_obj.transform, 0);
        // Size is every digit of the object name joined together; for example "refugees12" gives
        // 12.
        _ai.size = int.Parse(Regex.Replace(_obj.name, "[^0-9]+", "")); // 截取数字
        _ai.RefreshAttribute(_isRefresh);
        // The object is renamed to the refugee's name id after RefreshAttribute.
        _obj.name = _ai.NameIDStr;
        _ai.skinId = _skinRan;
        refugessList.Add(_ai);

        return _ai;
    }

    public List<Vector3> GetRoutePath(Vector3 _bornPos)
    {
        // Returns three points: get and cross markers under path/survive, each jittered by up to
        // ±2 on x and z, then the given end point.
        List<Vector3> v3List = new List<Vector3>();
        for (int i = 0; i < 3; i++)
        {
            Vector2 _ran = new Vector2(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-2f, 2f));
            Vector3 _v3 = Vector3.zero;
            switch (i)
            {
                case 0:
                    _v3 = path.Find(MapPath.survive + "/" + MapPath.get).position + new Vector3(_ran.x, 0f, _ran.y);
                    break;
                case 1:
                    _v3 = path.Find(MapPath.survive + "/" + MapPath.cross).position + new Vector3(_ran.x, 0f, _ran.y);
                    break;
                case 2:
                    _v3 = _bornPos;
                    break;
            }
            v3List.Add(_v3);
        }
        return v3List;
    }
    public AIRefugees CreatAIRefugees(Vector3 _bornPos, string _tranName, bool _man, int _size, string _name, string _moccupations, float _fitness, float _feedDegree, float _mood)
    {
        // A saved skin field of 20 characters or more falls back to skin 1; otherwise "refugees"
        // is stripped and the rest parsed. Restored refugees always start at their end point.
        int _skinRan = _tranName.Length >= 20 ? 1 : int.Parse(_tranName.Replace("refugees", ""));
        GameObject _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_normal, "refugees" + _skinRan);
        _obj.transform.SetParent(Tran);

        List<Vector3> v3List = GetRoutePath(_bornPos);

        _obj.transform.position = v3List[2];
        _obj.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360f), 0));
        AIRefugees _ai = new AIRefugees();
        _ai.man = _man;
        _ai.SetRoutePath(v3List, false);
        _ai.Born(_obj.transform, 0);
        _ai.size = _size;
        _ai.RefreshAttribute(_name, _moccupations, _fitness, _feedDegree, _mood);
        _obj.name = _ai.NameIDStr;
        _ai.skinId = _skinRan;
        refugessList.Add(_ai);
        return _ai;
    }
    //回收难民
    public Vector3 RecycleRefugess(string _name, out Vector3 _r, out int _skinID, out float _fitness, out float _feedDegree, out float _mood, out long _nameId)
    {
        // With no refugees the defaults are 600 for each stat, skin 1 and zero vectors.
        if (refugessList.Count == 0)
        {
            _feedDegree = 600;
            _fitness = 600;
            _mood = 600;
            _nameId = 0;
            _r = Vector3.zero;
            _skinID = 1;
            return Vector3.zero;
        }


        AIRefugees _ai = Get_AIRefugeesWithName(_name);
        DebugGame.Log("check RecycleRefugess " + _ai);
        DebugGame.Log(string.Format("check RecycleRefugess size:{0} tran:{1}", _ai.size, _ai.Tran));
        _r = DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_ai.Tran);
        // Skin is size / 2 rounded up; size 7 and size 8 both give skin 4.
        _skinID = (int)System.Math.Ceiling((float)_ai.size / 2);
        _feedDegree = _ai.FeedDegree;
        _fitness = _ai.Fitness;
        _mood = _ai.Mood;
        _nameId = _ai.NameID;

        // The refugee is removed and the saved string refreshed before its object is destroyed;
        // its position is read first so it can be returned.
        refugessList.Remove(_ai);
        SetAIRefugessJson(false);
        Vector3 _v3 = _ai.Tran.position;
        GameObject.Destroy(_ai.Tran.gameObject);
        _ai = null;
        // Code 13 is sent when no refugees remain or humanList has reached CampHumanMax.
        if (refugessList.Count <= 0 || humanList.Count >= CampHumanMax)
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(13));
        }

        return _v3;
    }

    public void RecycleAllRefugess(bool _isRefresh = false)
    {
        // Each refugee is told to leave its route; the list itself is not changed here. Code 13
        // follows.
        for (int i = refugessList.Count - 1; i >= 0; i--)
        {
            refugessList[i].LeaveRoutePath(_isRefresh);
        }
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(13));
    }

    public void RecycleAllRefugess(AIRefugees _ai)
    {
        // Removes one refugee, destroys its object and refreshes the saved string.
        refugessList.Remove(_ai);
        GameObject.Destroy(_ai.Tran.gameObject);

        _ai = null;
        SetAIRefugessJson(false);
    }


    /// <summary>
    /// 创建卡牌英雄
    /// </summary>
    public AICardHero CreatAICardHero(int _id)
    {
        // Card heroes join humanList through ControlHumanList but are skipped by
        // Refresh_HumanDict.
        GameObject _obj = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_human_card, "cardHero" + _id);
        _obj.transform.SetParent(Tran);
        AICardHero _ai = new AICardHero();
        _ai.Born(_obj.transform, _id);
        ControlHumanList(_ai, true);
        return _ai;
    }
    #endregion
    #region 失败
    /// <summary>
    /// Handles a lost night. The wave is closed and employees are moved to the bunker in passes:
    /// building repairmen and locked employees first, then up to _maxMan minus those by the camp's
    /// Asylum order, then cars, dogs, card heroes and remaining builders. Everyone left survives
    /// only with the science live probability and otherwise is logged dead and exits. Survivors are
    /// returned; cars are added to _carList.
    /// </summary>
    public List<AIHuman> EndResinTide(int _maxMan, ref List<AIHuman> _carList)
    {
        DebugGame.LogError("防守失败");
        SDKManager.inst.BuryThePoint(144);
        BattleProp.Inst.isBreak = true;
        ControlZombieWave(false);
        List<AIHuman> _aihumanlist = new List<AIHuman>();

        DebugGame.LogError("人物依照顺序躲进地堡");
        CampDate campDate = MapManagerProp.Inst.GetCurrentCampDate();
        List<int> _occupations = PublicFunction.SplitStringToInt(campDate.Asylum, ',');
        int _extraBuilds = 0,     //已经在地堡的人
            _order = 0;

        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            AIHuman _human = humanList[i];
            if (Check_airepair_build(_human))
            {
                ControlHumanList(_human, false);
                _aihumanlist.Add(_human);
                _extraBuilds++;
            }
            else if (_human.IsLock)   // 上锁的队员 直接进地堡
            {
                _human.BunkerAppearPre();
                ControlHumanList(_human, false);
                _aihumanlist.Add(_human);
                _extraBuilds++;
            }
        }

        // Remaining bunker places are capped by the employees still present. Example: _maxMan 6
        // with 2 already moved leaves at most 4.
        int _maxGrade = Mathf.Min(_maxMan - _extraBuilds, humanList.Count);
        DebugGame.Log("~~~~~开始进行地堡的收容~~~~" + _maxGrade + "  " + humanList.Count + "  " + _maxMan + "  " + _extraBuilds + "   " + TimeManager.TimeTime);
        _extraBuilds = 0;
        DebugGame.Log(campDate.DayNightManID);
        int tempNum1 = 0;
        // Walks the Asylum order cyclically, taking one matching employee per step. For ids in
        // DayNightManID the first occurrence takes a night-shift member and any repeat takes a
        // day-shift member. When no eligible employee (id below 9, not a card, not exited, not
        // already bunkered) is left, the counter is set to int.MaxValue to stop; 500 steps bound
        // the loop either way.
        while (_extraBuilds < _maxGrade && tempNum1 < 500)
        {
            tempNum1++;
            int _ord = _occupations[_order];
            byte _isDayNight = 0;
            if (campDate.DayNightManID.Contains(_ord + ""))  //值班
            {
                _isDayNight = 1;
                for (int i = 0; i < _order; i++)   //是否是重复的值班人员
                {
                    if (_occupations[i] == _ord)
                    {
                        _isDayNight = 2;
                        break;
                    }
                }
            }
            bool _bool = false;
            for (int i = 0; i < humanList.Count; i++)
            {
                AIHuman _human = humanList[i];
                if (_human.ID < 9 && _human.CardID == 0 && !_human.IsExit && !_human.isBukerPre)
                {
                    _bool = true;
                    if (_human.ID == _ord && (_isDayNight == 0 || (_isDayNight == 1 && _human.IsNight) || (_isDayNight == 2 && !_human.IsNight)))
                    {
                        _human.BunkerAppearPre();
                        ControlHumanList(_human, false);
                        _aihumanlist.Add(_human);
                        _extraBuilds++;
                        break;
                    }
                }
            }
            if (!_bool)
            {
                _extraBuilds = int.MaxValue;
            }

            _order++;
            if (_order >= _occupations.Count)
            {
                _order = 0;
            }
        }
        DebugGame.LogError("计算步骤，此处曾经卡死：  " + tempNum1);

        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            AIHuman _human = humanList[i];
            // Cars, dogs and card heroes are always kept; only the dog gets the bunker appearance.
            if (_human.ID == 9 || _human.ID == 99 || _human.CardID != 0)
            {
                ControlHumanList(_human, false);
                if (_human.ID == 99)
                {
                    _carList.Add(_human);
                }
                else
                {
                    _aihumanlist.Add(_human);
                }
                //个性化，狗躲进地堡
                if (_human.ID == 9)
                {
                    _human.BunkerAppearPre();
                }
            }
            else if (_human.ID == 2 && (_human as AIRepairman).WorkState == WorkState_AIRepairman.build)
            {
                DebugGame.Log("check EndResinTide ");
                ControlHumanList(_human, false);
                _aihumanlist.Add(_human);
            }
        }
        // Each remaining employee survives with this probability; the rest get a death log entry
        // and leave.
        float _liveProbability = ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.liveResinProbability);
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            AIHuman _human = humanList[i];
            if (UnityEngine.Random.Range(0f, 1f) < _liveProbability && !_human.IsExit)
            {
                DebugGame.LogError("触发科技馆32  " + _human.Tran.name + "  " + _human.Tran.position);
                _human.BunkerAppearPre();
                ControlHumanList(_human, false);
                _aihumanlist.Add(_human);
            }
            else
            {
                //死亡信息
                DailyPaperManager.Inst.ADDLogAIHumanMessage(LogDataItemType.EmployeeDie, _human);
                _human.BunkerAppearExit();
            }
        }

        DebugGame.Log("地堡收容人数" + _aihumanlist.Count);
        refugessList.Clear();
        _occupations.Clear();
        // Counts are rebuilt from the survivor list, since humanList no longer holds them.
        Inst.ChangeHumanNum(_aihumanlist);
        // 所有僵尸死亡
        CallAllZombieDie();
        // Writing the field directly ends night spawning without the list clearing done by the
        // IsNightAllTime setter.
        isNightAllTime = false;

        return _aihumanlist;
    }
    private bool Check_airepair_build(AIHuman _ai)
    {
        // True only for an id-2 AIRepairman whose WorkState is build.
        if (_ai.ID == 2 && _ai is AIRepairman && (_ai as AIRepairman).WorkState == WorkState_AIRepairman.build)
        {
            return true;
        }
        return false;
    }
    public void BunkerAppear(List<AIHuman> _list, List<AIHuman> _carList)
    {
        // Returns the bunker survivors to humanList with their appearance call, and the cars
        // without one, then rebuilds humansDict.
        foreach (AIHuman _human in _list)
        {
            _human.BunkerAppear();
            ControlHumanList(_human, true);
        }
        foreach (AIHuman _human in _carList)
        {
            ControlHumanList(_human, true);
        }
        Refresh_HumanDict();
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
    }
    #endregion

    /// <summary>
    /// 显示关闭AIHuman模型小人的身体
    /// </summary>
    /// <param name="_isOpen"></param>
    public void ControlAIHumanBody(bool _isOpen)
    {
        // Toggles the bodies of employees, fired employees and refugees; zombies are not affected.
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            humanList[i].ControlBody(_isOpen);
        }
        for (int i = fireList.Count - 1; i >= 0; i--)
        {
            fireList[i].ControlBody(_isOpen);
        }
        for (int i = refugessList.Count - 1; i >= 0; i--)
        {
            refugessList[i].ControlBody(_isOpen);
        }
    }

    /// <summary>
    /// 增加不同岗位的增加上限
    /// </summary>
    public void IncreaseCampHumanMax(int _id, int _value)
    {
        // campHumanMax is raised before the table is built, and the build then adds the table sum
        // on top, so the total and the per-id entry each include _value exactly once.
        campHumanMax += _value;
        if (campHumansMaxDict == null)
        {
            int _temp = CampHumanMax;
        }
        campHumansMaxDict[_id] += _value;
    }
    //逻辑数据
    private int campHumanMax; //现在开放的人物上限
    /// <summary>
    /// Per-id employee caps, built lazily by CampHumanMax; read by GetHumanMax.
    /// </summary>
    private Dictionary<int, int> campHumansMaxDict;
    /// <summary>
    /// 卡牌 犬
    /// </summary>
    public readonly int[] cardAndDogID = new int[2] { (int)Zombieman.ZombieMan99, (int)Zombieman.ZombieMan9 };
    /// <summary>
    /// 判断是否是值班夜班
    /// </summary>
    public bool isPreNight = false;  //值班中的夜班
    /// <summary>
    /// 初次创建
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_bornPos"></param>
    /// <param name="_rotate">主界面加载方向</param>
    /// <param name="_skinID"></param>
    /// <returns></returns>
    private AIHuman CreatAIHuman(int _id, Vector3 _bornPos, Vector3 _rotate, int _skinID, string _attribute = "")
    {
        // The prefab is named "<id>_<skin>", for example "3_5"; the employee table's AIMode picks
        // the behaviour class.
        DebugGame.Log("员工" + _attribute);
        GameObject _obj = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_human_normal, _id + "_" + _skinID);

        _obj.transform.parent = _transform;
        _obj.transform.position = _bornPos;
        _obj.transform.rotation = Quaternion.Euler(_rotate);
        int _bookmark = EmployeeReader.Lookup(_id).AIMode;
        return GetAIHuman(_obj, _bookmark, _attribute, _skinID);
    }
    private AIHuman GetAIHuman(GameObject _obj, int _state, string _attribute, int _skinId)
    {
        AIHuman _ai = null;
        DebugGame.LogError(((EmployeeType)_state).ToString());
        // AIMode is cast to EmployeeType to choose the class; unknown values fall back to plain
        // AIHuman.
        switch ((EmployeeType)_state)
        {
            case EmployeeType.Explorer:
                _ai = new AIExplore();
                break;
            case EmployeeType.Repairman:
                _ai = new AIRepairman();
                break;
            case EmployeeType.Cleaner:
                _ai = new AIProcter();
                break;
            case EmployeeType.Cook:
                _ai = new AICook();
                break;
            case EmployeeType.Warehouse:
                _ai = new AIWarehouse();
                break;
            case EmployeeType.Doctor:
                _ai = new AIDoctor();
                break;
            case EmployeeType.Partrol:
                _ai = new AIPatrol();
                break;
            case EmployeeType.Guard:
                _ai = new AIGuards();
                break;
            case EmployeeType.Dog:
                _ai = new AIDog();
                break;
            default:
                DebugGame.LogError("找不到对应的人物类型");
                _ai = new AIHuman();
                break;
        }
        _ai.Born(_obj.transform, _state);
        // An empty attribute marks a new hire: the shift comes from GetIsNight, a dorm is
        // assigned, LateCreatBorn runs and the employees are saved. Value 9 skips this.
        if (_attribute == "" && _state != 9)
        {
            bool _isNight = GetIsNight(_state);

            MapManagerProp.Inst.GetDormitory(_ai, _isNight, 0, 0, false, 0, 0);
            DebugGame.Log("是否为白夜班：" + _isNight);
            _ai.LateCreatBorn(_isNight);
            WriteAIHumanJson(true);
        }
        else if (_attribute == OtherStr.start.ToString() && _skinId != 0)
        {
            List<int> boyID = new List<int> { 1, 2, 3, 4, 9, 10, 11, 12 };
            long nameID = PublicFunction.GetUnitID(
                (boyID.Contains(_skinId)) ? UnityEngine.Random.Range(2550, 2625) : UnityEngine.Random.Range(2750, 2825)
                );

            DebugGame.Log("check aimanager nameid " + System.DateTime.Now.Ticks.ToString() + " : " + nameID.ToString());
            _ai.SetNameID(nameID);
        }
        // Every created employee joins humanList, whichever branch ran.
        ControlHumanList(_ai, true);
        return _ai;
    }

    /// <summary>
    /// Returns the count in humansDict for the id, or 0 when there is none; the dict only changes
    /// when Refresh_HumanDict runs.
    /// </summary>
    public int GetWorkHumanNumber(int _id)
    {
        List<AIHuman> list = null;
        humansDict.TryGetValue(_id, out list);
        if (list != null)
        {
            return list.Count;
        }
        return 0;
    }
    /// <summary>
    /// Employees grouped by ID; rebuilt as a whole by Refresh_HumanDict rather than updated per
    /// hire or fire.
    /// </summary>
    private Dictionary<int, List<AIHuman>> humansDict = new Dictionary<int, List<AIHuman>>();
    #region 人员资源分配
    /// <summary>
    /// Clears and refills the dict from the given list or humanList, leaving out card heroes.
    /// </summary>
    public void Refresh_HumanDict(List<AIHuman> _humanlist = null)
    {
        humansDict.Clear();
        if (_humanlist == null) _humanlist = humanList;
        for (int i = 0; i < _humanlist.Count; i++)
        {
            AIHuman _ai = _humanlist[i];
            if (!(_ai is AICardHero))  // 卡牌英雄不算在机器在
            {
                if (!humansDict.ContainsKey(_ai.ID))
                {
                    humansDict.Add(_ai.ID, new List<AIHuman>());
                }
                humansDict[_ai.ID].Add(_ai);
                DebugGame.Log("check aimanager humannum " + humansDict[_ai.ID].Count + " : " + _ai.ID);
            }
        }
    }

    /// <summary>
    /// 根据数据包里的最大值，计算出当前基地所能搜容纳的最大人员数
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    public int GetHumanMax(int _id)
    {
        // Id 1's cap is four per quest team room; other ids use the table caps, and an id with no
        // entry throws.
        if (campHumansMaxDict == null)
        {
            int _temp = CampHumanMax;
        }
        if (_id == 1)
        {
            return MapManagerProp.Inst.GetRoomIDs(MapFacilityEnum.questTeam).Count * 4;
        }
        else
        {
            return campHumansMaxDict[_id];
        }
    }
    /// <summary>
    /// Returns the live dict list, or null when none exists.
    /// </summary>
    public List<AIHuman> GetAIHumans(EmployeeType _type)
    {
        List<AIHuman> _list = null;
        humansDict.TryGetValue((int)_type, out _list);
        return _list;
    }
    public AIHuman GetRandomAIHuman(List<long> aiNames)
    {
        // The list from GetAIHumans is new, so removing excluded names does not change humansDict.
        // Returns a random remaining employee or null.
        List<AIHuman> _list = GetAIHumans();
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            var ai = _list[i];
            if (aiNames.Contains(ai.NameID))
            {
                _list.Remove(ai);
            }
        }
        if (_list != null && _list.Count > 0)
            return _list[UnityEngine.Random.Range(0, _list.Count)];
        return null;
    }
    /// <summary>
    /// 查找符合条件的list 从0——7
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    public List<AIHuman> GetAIHumans()
    {
        // Merges the groups for ids 1 to 8; Union also drops any duplicates.
        List<AIHuman> _list = new List<AIHuman>();
        for (int i = 1; i <= 8; i++)
        {
            if (humansDict.ContainsKey(i) && humansDict[i].Count > 0)
            {
                _list = _list.Union(humansDict[i].ToList<AIHuman>()).ToList();
            }
        }
        return _list;
    }

    /// <summary>
    /// 获取-可用-但没被占用的建造员
    /// </summary>
    /// <returns></returns>
    public AIRepairman GetAIRepairman_CouldBuild()
    {
        // Only locked repairmen are considered, and the first one that is neither building,
        // waiting to build nor already queued is returned.
        List<AIHuman> _aiRepairmans = Inst.GetAIHumans(EmployeeType.Repairman);
        if (_aiRepairmans != null)
        {
            for (int i = 0; i < _aiRepairmans.Count; i++)
            {
                AIRepairman _repairman = _aiRepairmans[i] as AIRepairman;
                if (_repairman.IsLock)
                {
                    DebugGame.Log("<color = #ff0000>check build GetAIRepairman_CouldBuild</color> " + _repairman.WorkState + " : " + aIRepairmen_BuildQueue.Contains(_repairman));
                    if (_repairman.WorkState != WorkState_AIRepairman.build &&
                        _repairman.WorkState != WorkState_AIRepairman.waitbuild &&
                        !Inst.aIRepairmen_BuildQueue.Contains(_repairman))
                    {
                        return _repairman;
                    }
                }
            }
        }
        return null;
    }
    #endregion
    /// <summary>
    /// 返回所有AIHuman
    /// </summary>
    public List<AIHuman> GetAllHuman { get { return humanList; } }
    /// <summary>
    /// 根据人物编号判断是否为白班，夜班或者跟随职业班次
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    private bool GetIsNight(int _id)
    {
        // Duty 0 means day and 1 night; rotating duty takes isPreNight, and Warehouse and Doctor
        // register that shift with their room as a side effect.
        byte _duty = DutyState(_id);
        if (_duty == 0)//白班
        {
            return false;
        }
        else if (_duty == 1)//夜班
        {
            return true;
        }
        bool _bool = isPreNight;
        switch ((EmployeeType)_id)
        {
            case EmployeeType.Warehouse:
                MapManagerProp.Inst.GetWarehouseRoom().Registered(_bool);
                break;
            case EmployeeType.Doctor:
                MapManagerProp.Inst.GetHospitalRoom().Registered(_bool);
                break;
        }
        //跟随班次情况，由外面设置
        DebugGame.Log(_bool);
        return _bool;
    }
    public byte DutyState(int _Id)
    {
        // Parses the camp's DayManID and NightManID lists on each call; an id in neither list is
        // rotating (2).
        CampDate _campDate = MapManagerProp.Inst.GetCurrentCampDate();

        if (PublicFunction.SplitStringToInt(_campDate.DayManID, ',').Contains(_Id)) { return 0; }

        else if (PublicFunction.SplitStringToInt(_campDate.NightManID, ',').Contains(_Id)) { return 1; }

        else { return 2; }
    }
    /// <summary>
    /// 下一个人是否应该是夜班
    /// </summary>
    /// <param name="_state"></param>
    /// <returns></returns>
    public bool NextWillCreat(int _state)
    {
        // A full day dorm gives night (true) and a full night dorm gives day (false), registering
        // Warehouse or Doctor on that shift. With room on both sides, Warehouse and Doctor take
        // !Registered() from their room when its day side is at max; every other type gets false.
        bool _bool = false;

        bool _isDay = MapManagerProp.Inst.IsMaxNumberDormitory(false);
        bool _isNight = MapManagerProp.Inst.IsMaxNumberDormitory(true);
        if (_isDay)
        {
            _bool = true;
            switch ((EmployeeType)_state)
            {
                case EmployeeType.Warehouse:
                    MapManagerProp.Inst.GetWarehouseRoom().Registered(_bool);
                    break;
                case EmployeeType.Doctor:
                    MapManagerProp.Inst.GetHospitalRoom().Registered(_bool);
                    break;
            }
            return _bool;
        }
        else if (_isNight)
        {
            switch ((EmployeeType)_state)
            {
                case EmployeeType.Warehouse:
                    MapManagerProp.Inst.GetWarehouseRoom().Registered(_bool);
                    break;
                case EmployeeType.Doctor:
                    MapManagerProp.Inst.GetHospitalRoom().Registered(_bool);
                    break;
            }
            return _bool;
        }
        switch ((EmployeeType)_state)
        {
            case EmployeeType.Warehouse:
                WarehouseRoom _war = MapManagerProp.Inst.GetWarehouseRoom();
                if (_war.IsMaxNumberPre(_bool))
                {
                    _bool = !_war.Registered();
                }
                break;
            case EmployeeType.Doctor:
                HospitalRoom _hos = MapManagerProp.Inst.GetHospitalRoom();
                if (_hos.IsMaxNumberPre(_bool))
                {
                    _bool = !_hos.Registered();
                }
                break;
        }
        return _bool;
    }
    public bool[] GetHumanMaximumPos(EmployeeType _type)
    {
        // Returns [day slot open, night slot open]. Warehouse and Doctor also need their room's UI
        // check, and with no hospital both are false. EmployeeExchange indexes the result with the
        // target shift.
        bool[] temp = new bool[2];
        bool _isDay = MapManagerProp.Inst.IsMaxNumberDormitory(false);
        bool _isNight = MapManagerProp.Inst.IsMaxNumberDormitory(true);
        switch (_type)
        {
            case EmployeeType.Warehouse:
                temp[0] = !_isDay && MapManagerProp.Inst.GetWarehouseRoom().IsMaxNumberPre_UIEmploy(false);
                temp[1] = !_isNight && MapManagerProp.Inst.GetWarehouseRoom().IsMaxNumberPre_UIEmploy(true);
                break;
            case EmployeeType.Doctor:
                if (MapManagerProp.Inst.GetHospitalRoom() == null)
                {
                    temp[0] = false;
                    temp[1] = false;
                }
                else
                {
                    temp[0] = !_isDay && MapManagerProp.Inst.GetHospitalRoom().IsMaxNumberPre_UIEmploy(false);
                    temp[1] = !_isNight && MapManagerProp.Inst.GetHospitalRoom().IsMaxNumberPre_UIEmploy(true);
                }
                break;
            default:
                temp[0] = !_isDay;
                temp[1] = !_isNight;
                break;
        }
        return temp;
    }
    /// <summary>
    /// Only fired employees are removed, from fireList; other calls change no list.
    /// </summary>
    public void RecyleAIHuman(AIHuman _ai, bool _isFire)
    {
        if (_isFire)
        {
            fireList.Remove(_ai);
        }
        _ai = null;
    }
    /// <summary>
    /// Removes the refugee and refreshes the saved string without a file write.
    /// </summary>
    public void RecyleAIRefugees(AIRefugees _ai)
    {
        refugessList.Remove(_ai);
        SetAIRefugessJson(false);
        _ai = null;
    }
    /// <summary>
    /// Active employees, including cars and card heroes; the source for saves, averages and hour
    /// broadcasts.
    /// </summary>
    private List<AIHuman> humanList = new List<AIHuman>();
    /// <summary>
    /// Fired employees kept updating until they are recycled.
    /// </summary>
    private List<AIHuman> fireList = new List<AIHuman>();
    private List<AIRefugees> refugessList = new List<AIRefugees>();
    /// <summary>
    /// Repairmen waiting for build work; GetAIRepairman_CouldBuild skips any already in it.
    /// </summary>
    public Queue<AIRepairman> aIRepairmen_BuildQueue = new Queue<AIRepairman>();
    #endregion
    #region 人物属性
    /// <summary>
    /// Camp-wide averages on a 0 to 1000 scale, written back to the map attributes by
    /// HumanAverageAttribute.
    /// </summary>
    private float fitness;
    public float Fitness
    {
        get { return fitness; }
    }
    private float feedDegree;
    public float FeedDegree
    {
        get { return feedDegree; }
    }
    private float mood;
    public float Mood
    {
        get { return mood; }
    }
    private float health;
    public float Health
    {
        get { return health; }
    }
    /// <summary>
    /// Number of employees counted in health by the last HumanAverageAttribute.
    /// </summary>
    private int healthNum;//计算健康的人数

    public int HealthNum
    {
        get { return healthNum; }
    }
    /// <summary>
    /// 探险招募员工子任务顺序队列
    /// </summary>
    private List<int> exploreRecruitingOrderList = new List<int>();
    //描述：作为全局管塔者，每个塔出完子弹，塔为空后，给塔队列。
    public Dictionary<int[], AITower> TowerList = new Dictionary<int[], AITower>();
    /// <summary>
    /// TimeManager.TimeTime of the last mouse spawn and the random wait before the next.
    /// </summary>
    private float lastMouseBornTime;
    private float nextMouseBornTime;
    /// <summary>
    /// 平均属性值
    /// </summary>
    public void HumanAverageAttribute()
    {
        // Counts only non-card, non-car employees. Fitness, feed and mood each move a fraction
        // byThen2 toward the average of employees flagged for that attribute and are clamped to 0
        // to 1000. Example: old 500, average 700, factor 0.1 gives 520. An attribute no employee
        // is flagged for stays unchanged.
        float[] nums = new float[4];
        float[] atts = new float[4];

        int count = 0;
        health = healthNum = 0;
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            AIHuman _ai = humanList[i];
            if (_ai.CardID == 0 && _ai.ID != 99)
            {
                count++;
                if (_ai.IsFitness) { atts[0] += _ai.Fitness; nums[0]++; }
                if (_ai.IsFeedDegree) { atts[1] += _ai.FeedDegree; nums[1]++; }
                if (_ai.IsMood) { atts[2] += _ai.Mood; nums[2]++; }
                // health is a plain sum over flagged employees, not an average, and it is not
                // written to the map attributes.
                if (_ai.IsHealth) { health += _ai.Health; healthNum++; }
            }
        }
        DebugGame.Log("AI刷新属性：最初值\n健康:" + fitness + "  总属性:" + atts[0] + "  总个数:" + nums[0] + "\n饱食度:" + feedDegree + "  总属性:" + atts[1] + "  总个数:" + nums[1] + "\n心情:" + mood + "  总属性:" + atts[2] + "  总个数:" + nums[2]);
        float _byThn2 = GameProp.Inst.byThen2;
        if (nums[0] > 0)
        {
            MapManagerProp.Inst.GetMapCurrent().attribute.fitness = fitness = ClampValue(fitness + ((atts[0] / nums[0]) - fitness) * _byThn2);
        }
        if (nums[1] > 0)
        {
            MapManagerProp.Inst.GetMapCurrent().attribute.feedDegree = feedDegree = ClampValue(feedDegree + ((atts[1] / nums[1]) - feedDegree) * _byThn2);
        }
        if (nums[2] > 0)
        {
            MapManagerProp.Inst.GetMapCurrent().attribute.mood = mood = ClampValue(mood + ((atts[2] / nums[2]) - mood) * _byThn2);
        }
        DebugGame.Log("AI刷新属性：最终值\n健康:" + fitness + "  饱食度:" + feedDegree + "  心情:" + mood);
    }
    /// <summary>
    /// 最大值限制在0-1000
    /// </summary>
    /// <param name="_num"></param>
    /// <returns></returns>
    private float ClampValue(float _num)
    {
        // Keeps camp attributes within 0 to 1000.
        return Mathf.Clamp(_num, 0, 1000);
    }
    //员工交换
    public void EmployeeExchange(AIHuman _aiOne, AIHuman _aiTwo)
    {
        // Swaps two employees by building replacements: one of _aiTwo's type with _aiTwo's stats
        // in _aiOne's dorm, shift and work, and the reverse. Locks and name ids travel with the
        // stats, and the old pair then exits.
        if (_aiOne == null || _aiTwo == null)
        {
            DebugGame.LogError("获得员工信息失败");
            return;
        }

        // The attribute string is '|'-joined: four stats, the output path tag, the dorm base room
        // and the name id.
        string _att2 = _aiTwo.Fitness + "|" + _aiTwo.FeedDegree + "|" + _aiTwo.Mood + "|" + _aiTwo.Health + "|" + PathStr.output.ToString() + "|" +
            _aiTwo.DorBaseRoom + "|" + _aiTwo.NameID;
        string _att1 = _aiOne.Fitness + "|" + _aiOne.FeedDegree + "|" + _aiOne.Mood + "|" + _aiOne.Health + "|" + PathStr.output.ToString() + "|" +
            _aiOne.DorBaseRoom + "|" + _aiOne.NameID;

        // Skins are read from the text after '_' in each object name.
        int _skinOne = int.Parse(_aiOne.Tran.name.Split('_')[1]);
        int _skinTwo = int.Parse(_aiTwo.Tran.name.Split('_')[1]);
        AIHuman _aiOneTemp = CreatAIHuman(_aiTwo.ID, Vector3.zero, Vector3.zero, _skinTwo, _att2);
        AIHuman _aiTwoTemp = CreatAIHuman(_aiOne.ID, Vector3.zero, Vector3.zero, _skinOne, _att1);
        MapManagerProp.Inst.GetDormitory(_aiOneTemp, _aiOne.IsNight, (byte)_aiOne.DorBaseRoom, (byte)_aiOne.DorRoom, _aiOne.IsRoomUp, (byte)_aiOne.WorkRoom, _aiOne.BindingFacID);
        MapManagerProp.Inst.GetDormitory(_aiTwoTemp, _aiTwo.IsNight, (byte)_aiTwo.DorBaseRoom, (byte)_aiTwo.DorRoom, _aiTwo.IsRoomUp, (byte)_aiTwo.WorkRoom, _aiTwo.BindingFacID);

        _aiOneTemp.IsLock = _aiTwo.IsLock;
        _aiTwoTemp.IsLock = _aiOne.IsLock;

        _aiOneTemp.LateCreatStartBorn(_aiOne.IsNight, true);
        _aiTwoTemp.LateCreatStartBorn(_aiTwo.IsNight, true);


        _aiOneTemp.LateResetBoosRoom(_att2, _aiTwo.NameID);
        _aiTwoTemp.LateResetBoosRoom(_att1, _aiOne.NameID);
        //遍历塔
        if (_aiOne.Table.EmployeeId == 7)
        {
            var aitower = _aiOne as AIPatrol;
            var aitower1 = _aiTwo as AIPatrol;
            if (aitower != null)
                aitower.SetTower(null);
            if (aitower1 != null)
                aitower1.SetTower(null);
        }

        _aiOne.AppearExit();
        _aiTwo.AppearExit();//kill旧数据

        Refresh_HumanDict();

        //存储数据
        WriteAIHumanJson(true);

        if (_aiOneTemp.Table.EmployeeId == 7)
        {
            var tempPatrol = _aiOneTemp as AIPatrol;
            if (tempPatrol != null && tempPatrol.M_Tower != null)
            {
                tempPatrol.M_Tower.SetMeister(tempPatrol);
                tempPatrol.M_Tower.SetPeopleOn(tempPatrol.State == EmployeeActivityEnum.Work);
            }
            var tempPatrol1 = _aiTwoTemp as AIPatrol;
            if (tempPatrol1 != null && tempPatrol1.M_Tower != null)
            {
                tempPatrol1.M_Tower.SetMeister(tempPatrol1);
                tempPatrol1.M_Tower.SetPeopleOn(tempPatrol1.State == EmployeeActivityEnum.Work);
            }
        }

        // 矮人重置
        if (_aiOneTemp.Table.EmployeeId == 1)
        {
            var tempPatrol = _aiOneTemp as AIExplore;
            if (tempPatrol != null && tempPatrol.M_Instrument != null)
            {
                tempPatrol.M_Instrument.SetMeister(tempPatrol);
            }
            var tempPatrol1 = _aiTwoTemp as AIExplore;
            if (tempPatrol1 != null && tempPatrol1.M_Instrument != null)
            {
                tempPatrol1.M_Instrument.SetMeister(tempPatrol1);
            }
        }

        Refresh_HumanDict();
    }

    //员工交换2
    public void EmployeeExchange(AIHuman _ai, bool isNight, int _workRoom, int _bindingFacID, bool _exchange = false)
    {
        // Moves one employee to isNight and the given work room by recreating it. ZombieMan5 and
        // ZombieMan6 are left alone when the shift would not change.
        if (_ai == null)
        {
            DebugGame.LogError("获得员工信息失败");
            return;
        }
        if (_ai.ID == (int)Zombieman.ZombieMan5 || _ai.ID == (int)Zombieman.ZombieMan6)    // 医生 技师不参与交换 
        {
            if (_ai.IsNight == isNight)
            {
                return;
            }
        }
        // A shift change needs an open slot on the target shift unless _exchange skips the check.
        if (_ai.IsNight != isNight && !_exchange)
        {
            //且还有宿舍空位
            if (!GetHumanMaximumPos((EmployeeType)_ai.ID)[isNight ? 1 : 0])
            {
                DebugGame.LogError("无法换班 宿舍已满");
                return;
            }
        }

        string _att1 = _ai.Fitness + "|" + _ai.FeedDegree + "|" + _ai.Mood + "|" + _ai.Health + "|" + PathStr.output.ToString() + "|" +
            _ai.DorBaseRoom;

        int _skinOne = int.Parse(_ai.Tran.name.Split('_')[1]);

        AIHuman _aiTemp = CreatAIHuman(_ai.ID, Vector3.zero, Vector3.zero, _skinOne, _att1);

        //玩家替换
        if (_ai.IsNight != isNight)
        {
            MapManagerProp.Inst.GetDormitory(_aiTemp, isNight, 0, 0, false, (byte)_workRoom, _bindingFacID);
        }
        else
        {
            MapManagerProp.Inst.GetDormitory(_aiTemp, _ai.IsNight, (byte)_ai.DorBaseRoom, (byte)_ai.DorRoom, _ai.IsRoomUp, (byte)_workRoom, _bindingFacID);
        }
        _aiTemp.IsLock = _ai.IsLock;

        _aiTemp.LateCreatStartBorn(isNight, true);

        _aiTemp.LateResetBoosRoom(_att1, _ai.NameID);

        _ai.AppearExit();//kill旧数据

        Refresh_HumanDict();

        //存储数据
        WriteAIHumanJson(true);

        // A new patrol claims its tower only when it is at work.
        if (_aiTemp.Table.EmployeeId == 7)
        {
            var tempPatrol = _aiTemp as AIPatrol;
            if (tempPatrol != null && tempPatrol.State == EmployeeActivityEnum.Work && tempPatrol.M_Tower != null)
            {
                tempPatrol.M_Tower.SetMeister(tempPatrol);
                tempPatrol.M_Tower.SetPeopleOn(true);
            }
        }
        // 重置仓管治疗
        if (_ai.ID == (int)Zombieman.ZombieMan5 || _ai.ID == (int)Zombieman.ZombieMan1)
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
        }
    }

    //员工交换3
    public void EmployeeExchange(AIHuman _ai, int _workRoom, int _bindingFacID, bool _exchange = false)
    {
        // Like the previous overload, but the target shift is always the opposite of the current
        // one.
        if (_ai == null)
        {
            DebugGame.LogError("获得员工信息失败");
            return;
        }

        bool isNight = !_ai.IsNight;

        if (_ai.IsNight != isNight && !_exchange)
        {
            //且还有宿舍空位
            if (!GetHumanMaximumPos((EmployeeType)_ai.ID)[isNight ? 1 : 0])
            {
                DebugGame.LogError("无法换班 宿舍已满");
                return;
            }
        }

        string _att1 = _ai.Fitness + "|" + _ai.FeedDegree + "|" + _ai.Mood + "|" + _ai.Health + "|" + PathStr.output.ToString() + "|" +
            _ai.DorBaseRoom;

        int _skinOne = int.Parse(_ai.Tran.name.Split('_')[1]);

        AIHuman _aiTemp = CreatAIHuman(_ai.ID, Vector3.zero, Vector3.zero, _skinOne, _att1);

        //玩家替换
        if (_ai.IsNight != isNight)
        {
            MapManagerProp.Inst.GetDormitory(_aiTemp, isNight, 0, 0, false, (byte)_workRoom, _bindingFacID);
        }
        else
        {
            MapManagerProp.Inst.GetDormitory(_aiTemp, _ai.IsNight, (byte)_ai.DorBaseRoom, (byte)_ai.DorRoom, _ai.IsRoomUp, (byte)_workRoom, _bindingFacID);
        }
        _aiTemp.IsLock = _ai.IsLock;

        _aiTemp.LateCreatStartBorn(isNight, true);

        _aiTemp.LateResetBoosRoom(_att1, _ai.NameID);

        _ai.AppearExit();//kill旧数据

        Refresh_HumanDict();

        //存储数据
        WriteAIHumanJson(true);

        if (_aiTemp.Table.EmployeeId == 7)
        {
            var tempPatrol = _aiTemp as AIPatrol;
            if (tempPatrol != null && tempPatrol.State == EmployeeActivityEnum.Work && tempPatrol.M_Tower != null)
            {
                tempPatrol.M_Tower.SetMeister(tempPatrol);
                tempPatrol.M_Tower.SetPeopleOn(true);
            }
        }
        // 重置仓管治疗
        if (_ai.ID == (int)Zombieman.ZombieMan5 || _ai.ID == (int)Zombieman.ZombieMan1)
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
        }
    }

    private void EmployeesLeaving()
    {
    }

    public void FunctionalPropEffect(TakeFunctionalPropType _type, float _value)
    {
        DebugGame.Log("check function " + _type + " : " + _value);
        // Applies a consumable's value to every employee; the type picks the stat, and HpUp calls
        // HPControl.
        foreach (var _ai in humanList)
        {
            switch (_type)
            {
                case TakeFunctionalPropType.Foodness:
                    _ai.FeedDegreeControl(_value, true, true);
                    break;
                case TakeFunctionalPropType.Happiness:
                    _ai.MoodControl(_value, true, false, true);
                    break;
                case TakeFunctionalPropType.Cleaningness:
                    _ai.HealthControl(_value, true, true);
                    break;
                case TakeFunctionalPropType.Health:
                    _ai.FitnessControl(_value, true, true);
                    break;
                case TakeFunctionalPropType.HpUp:
                    _ai.HPControl(_value, true);
                    break;
            }
        }
    }

    public void CampAttr_RandomEvent(RandomEventManager.RewardType_RandomEvent _type, float _value)
    {
        DebugGame.Log("check re CampAttr_RandomEvent " + _type + " : " + mood + "|" + fitness + "|" + MapManagerProp.Inst.GetAttribute().health + "|" + feedDegree + "|" + MapManagerProp.Inst.GetAttribute().zWaveProbability);
        // Values are scaled by 1000 × 0.01, i.e. ×10, onto the 0 to 1000 scale; for example 5 adds
        // 50 mood. The wave probability gets the raw value. None of these are clamped here, and
        // cleaningness changes only the map attribute, not the health field.
        switch (_type)
        {
            case RandomEventManager.RewardType_RandomEvent.mood:
                MapManagerProp.Inst.GetMapCurrent().attribute.mood = (mood += _value * 1000 * 0.01f);
                break;
            case RandomEventManager.RewardType_RandomEvent.health:
                MapManagerProp.Inst.GetMapCurrent().attribute.fitness = (fitness += _value * 1000 * 0.01f);
                break;
            case RandomEventManager.RewardType_RandomEvent.cleaningness:
                MapManagerProp.Inst.GetAttribute().health += _value * 1000 * 0.01f;
                break;
            case RandomEventManager.RewardType_RandomEvent.foodness:
                MapManagerProp.Inst.GetMapCurrent().attribute.feedDegree = (feedDegree += _value * 1000 * 0.01f);
                break;
            case RandomEventManager.RewardType_RandomEvent.zombiesprop:
                MapManagerProp.Inst.GetAttribute().zWaveProbability += _value;
                break;
        }
        DebugGame.Log("check re CampAttr_RandomEvent2 " + _type + " : " + mood + "|" + fitness + "|" + MapManagerProp.Inst.GetAttribute().health + "|" + feedDegree + "|" + MapManagerProp.Inst.GetAttribute().zWaveProbability);

    }

    /// <summary>
    /// 测试 所有人物属性降低
    /// </summary>
    public void TestDownAllFitness()
    {
        // Lowers every employee's fitness by 10000.
        foreach (var ai in humanList)
        {
            ai.FitnessControl(10000, false);
        }
    }
    #endregion
    #region 设施物品
    /// <summary>
    /// 创建真实物品预制体
    /// </summary>
    /// <param name="_build">所在的建筑ID</param>
    /// <param name="_contentID">内容源头ID</param>
    /// <returns></returns>
    public GameObject CreatObjInstrument(int _roomID, int _contentID)
    {
        // The dot path is "<roomID>/dot/<Facid>" under the map root, for example "12/dot/3"; the
        // pooled object is renamed to its resource name.
        TRoomcontent _tRoomcontent = TRoomcontentReader.Lookup(_contentID);
        string _path = _roomID + "/dot" + "/" + _tRoomcontent.Facid;
        GameObject _obj = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_instrument, _tRoomcontent.Resources1);
        _obj.name = _tRoomcontent.Resources1;
        PublicFunction.PositionReturnZero(_obj.transform, root.Find(_path));
        return _obj;
    }
    /// <summary>
    /// 获取物品出生物体的位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetInstrumentPosition(int _roomID, int _contentID)
    {
        // Returns the dot's position, or Vector3.zero when the path does not exist.
        TRoomcontent _tRoomcontent = TRoomcontentReader.Lookup(_contentID);
        string _path = _roomID + "/dot" + "/" + _tRoomcontent.Facid;
        if (root.Find(_path))
        {
            return root.Find(_path).position;
        }
        return Vector3.zero;
    }
    /// <summary>
    /// 创建物体破坏后的物体
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_parent"></param>
    /// <returns></returns>
    public Transform CreatObjInstrumentBroken(string _name, Transform _parent, OtherStr _otherStr = OtherStr.broken)
    {
        // An existing child with the state's name is reused, so repeated calls do not stack broken
        // models.
        Transform _transform = _parent.Find(_otherStr.ToString());
        if (_transform == null)
        {
            GameObject _object = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instrument, _name);
            _object.name = _otherStr.ToString();
            PublicFunction.PositionReturnZero(_object.transform, _parent);
            return _object.transform;
        }
        return _transform;
    }
    /// <summary>
    /// 生成设施
    /// </summary>
    /// <param name="_room">哪个建筑</param>
    /// <param name="_contentID">建筑内容</param>
    /// <returns></returns>
    public AIInstrument CreatAIInstrument(BaseRoom _room, int _contentID)
    {
        // Creates the object, picks the class by the content's Unitdescript, then runs Born with
        // the content id and LateBorn with the room, in that order.
        int _index = _room.ID;
        TRoomcontent _trom = TRoomcontentReader.Lookup(_contentID);
        GameObject _obj = CreatObjInstrument(_index, _contentID);
        AIInstrument _ai = GetInstrument(_obj, _trom.Unitdescript);
        _ai.Born(_obj.transform, _contentID);
        _ai.LateBorn(_room);
        return _ai;
    }
    public AIInstrument GetInstrument(GameObject _obj, int _state)
    {
        AIInstrument _ai = null;
        // Hospital bed and operating table share one class, split by the constructor flag.
        switch ((ContentType)_state)
        {
            case ContentType.WEAPONSTATION:
                _ai = new AIWCC();
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                _ai = new AIMolotov();
                break;
            case ContentType.SNOWBALL:
                _ai = new AISnowBall();
                break;
            case ContentType.AUTOMATICTURRET:
                _ai = new AITurret();
                break;
            case ContentType.DOORPANEL:
                _ai = new AIDoorPlank();
                break;
            case ContentType.ROADBLOCK:
                _ai = new AIRoadblock();
                break;
            case ContentType.DISCOVERYSET:
                _ai = new AIExplorationEquipment();
                break;
            case ContentType.HOSPITALBED:
                _ai = new AIHospitalBed(false);
                break;
            case ContentType.OPERATINGTABLE:
                _ai = new AIHospitalBed(true);
                break;
            default:
                _ai = new AIInstrument();
                break;
        }
        return _ai;
    }


    /// <summary>
    /// Remembers the last clicked instrument for CheckAIInstrument.
    /// </summary>
    public void SetClickAITower(AIInstrument _aitower)
    {
        clickTower = _aitower;
    }
    public bool CheckAIInstrument(AIInstrument _aitower)
    {
        // True only when both are non-null and the same instance.
        if (_aitower == null || clickTower == null)
        {
            return false;
        }
        return _aitower == clickTower;
    }
    AIInstrument clickTower;
    /// <summary>
    /// 写离开记录
    /// </summary>
    public void WriteAICarJson()
    {
        // Day only: each car is saved as "roomId,action;" and the map file is written.
        if (TimeManager.Inst.IsNight()) return;

        string newStr = "";
        foreach (var item in aICars)
        {
            newStr += item.carRoomId + "," + item.action + ";";
        }
        MapManagerProp.Inst.GetMapCurrent().attribute.aiCarJson = newStr;

        MapManagerProp.Inst.WriteMapDateJson();
    }
    /// <summary>
    /// 读离开记录
    /// </summary>
    public void ReadAICarJson(string _carinfo)
    {
        // A null string leaves the previous entries; otherwise the dict is refilled, and each room
        // id may appear only once.
        if (_carinfo != null)
        {
            carInfoDic.Clear();
            string[] _str = _carinfo.Split(';');
            foreach (var item in _str)
            {
                if (item != "")
                {
                    string[] _car = item.Split(',');
                    carInfoDic.Add(int.Parse(_car[0]), int.Parse(_car[1]));
                }
            }
        }
    }
    /// <summary>
    /// Saved car actions keyed by room id, consulted when cars are created.
    /// </summary>
    private Dictionary<int, int> carInfoDic = new Dictionary<int, int>();
    public List<AIExplore> aIExplores = new List<AIExplore>();
    private List<AICar> aICars = new List<AICar>();
    public AICar CreatAICar(QuestTeamRoom _room, Vector3 _bornPos, Vector3 _rotate, GameObject _obj)
    {
        // Cars are born with id 99 and added to humanList, which is why the save and average code
        // skips id 99.
        _obj.transform.parent = _transform;
        AICar _ai = new AICar();
        _ai.Born(_obj.transform, 99);
        _ai.SetRoom(_room);
        aICars.Add(_ai);
        ControlHumanList(_ai, true);
        // A saved action is restored, and action 3 starts the leave animation with false.
        if (carInfoDic.ContainsKey(_room.ID))
        {
            _ai.action = carInfoDic[_room.ID];
            if (_ai.action == 3)
            {
                _ai.CarLeaveAni(false);
            }
        }
        return _ai;
    }
    public AIDog CreatAIDog(KennerRoom _room, byte _facPos, Vector3 _bornPos, Vector3 _rotate, bool _start, string _attribute = "")
    {
        // The dog is built through GetAIHuman, so it joins humanList; LateBorn then places it at
        // the kennel room and slot.
        GameObject _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_normal, "dog");
        _obj.transform.parent = _transform;
        _obj.transform.position = _bornPos;
        _obj.transform.rotation = Quaternion.Euler(_rotate);
        int _bookmark = EmployeeReader.Lookup(9).AIMode;
        AIDog _ai = GetAIHuman(_obj, _bookmark, _attribute, 0) as AIDog;
        _ai.LateBorn((byte)_room.ID, _facPos, _start);
        return _ai;
    }
    public AICar GetRestCar_Dog(AIDog _ai)
    {
        // Returns the first car whose TakeCar_Dog accepts the dog, or null.
        for (int i = 0; i < aICars.Count; i++)
        {
            if (aICars[i].TakeCar_Dog(_ai))
            {
                return aICars[i];
            }
        }
        return null;
    }
    public AICar GetAICar(int _roomID)
    {
        // Linear search by room id; null when no car matches.
        for (int i = 0; i < aICars.Count; i++)
        {
            if (aICars[i].carRoomId == _roomID)
            {
                return aICars[i];
            }
        }
        return null;
    }
    #endregion

    #region 探险招募
    private void SetExploreRecruitingOrder()
    {
        // Each entry is "<building>_<room>": building "4" starts at 33, any other at 44, plus the
        // room number. Example: "4_2" gives 35 and "5_1" gives 45.
        string[] _exploreRecruitingOrder = GameProp.Inst.MyGameConfig.ExploreRecruitingOrder;
        foreach (var item in _exploreRecruitingOrder)
        {
            string[] _buildingAndRoomId = item.Split('_');
            int _contentId = _buildingAndRoomId[0] == "4" ? 33 : 44;    //33公共区域，44机械设施区

            _contentId += int.Parse(_buildingAndRoomId[1]);
            exploreRecruitingOrderList.Add(_contentId);
        }
    }
    public System.Collections.Generic.List<int> ExploreRecruitingOrderList { get { return exploreRecruitingOrderList; } }
    #endregion
    #region 老鼠
    public Zombieanimal Zombieanimal { get { return zombieanimal; } }
    private Zombieanimal zombieanimal;
    /// <summary>
    /// Default mouse interval bounds, replaced by the tier's values in GetZombieanimal.
    /// </summary>
    private float maxMouseBornTime = 60;
    private float minMouseBornTime = 30;
    private List<AIZombies_Mouse> aiZombiesMouses = new List<AIZombies_Mouse>();
    /// <summary>
    /// Used spawn-point names per group 1 to 4, so mice prefer free points.
    /// </summary>
    private Dictionary<int, List<string>> mouseBornList = new Dictionary<int, List<string>>();
    /// <summary>
    /// Night only. In 21:00 to 21:30 with no mice alive, one spawns at once and the timer restarts.
    /// Otherwise a mouse spawns when the random wait has passed and the tier's MaxNumber is not
    /// reached; every spawn draws a new wait between the bounds.
    /// </summary>
    private void UpdateMouseCreat()
    {
        if (isNightAllTime)
        {
            if (TimeManager.Inst.H == 21 && TimeManager.Inst.M <= 30 && aiZombiesMouses.Count == 0)
            {
                lastMouseBornTime = TimeManager.TimeTime;
                nextMouseBornTime = UnityEngine.Random.Range(minMouseBornTime, maxMouseBornTime);
                AIZombiesMouseBorn();
            }
            else
            {
                if (TimeManager.TimeTime - lastMouseBornTime >= nextMouseBornTime)
                {
                    if (aiZombiesMouses.Count < zombieanimal.MaxNumber)
                    {
                        lastMouseBornTime = TimeManager.TimeTime;
                        nextMouseBornTime = UnityEngine.Random.Range(minMouseBornTime, maxMouseBornTime);

                        AIZombiesMouseBorn();
                    }
                }
            }
        }
    }
    private void AIZombiesMouseBorn()
    {
        string bornName = "";
        Vector3 _v3 = GetMouseInvolves(out bornName);
        // If no pooled object is returned, nothing spawns.
        GameObject _obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombieMouse");

        if (_obj == null)
            return;

        _obj.transform.parent = _transform;
        _obj.transform.position = _v3;
        _obj.transform.rotation = Quaternion.Euler(Vector3.zero);

        AIZombies_Mouse _aiBorn = new AIZombies_Mouse();
        _aiBorn.Born(_obj.transform, 5000);

        int[] geneFragments = GameProp.Inst.MyGameConfig.mouseGeneFragments;
        // Gene fragments are drawn with int Range, so the upper config value is excluded.
        int _geneNum = UnityEngine.Random.Range(geneFragments[0], geneFragments[1]);
        _aiBorn.InItDate(bornName, _geneNum);
        aiZombiesMouses.Add(_aiBorn);
    }
    private Vector3 GetMouseInvolves(out string bornName)
    {
        bornName = "";
        Transform _involveTran = null;
        var mouseInvolvesDic = MapManager.Inst.mouseInvolvesDic;
        int _minKey = 1;
        // Chooses the group with the fewest used points; ties go to the higher key because of >=.
        // Example: counts {1:2, 2:1, 3:1, 4:3} choose group 3.
        for (int i = 1; i <= mouseBornList.Keys.Count; i++)
        {
            if (mouseBornList[_minKey].Count >= mouseBornList[i].Count)
            {
                _minKey = i;
            }
        }

        int tempInt = 0;
        // Up to ten random points are tried to find one not yet used; after ten the last one is
        // taken even if used. The name "<group>_<point>" is recorded.
        while (bornName == "" || mouseBornList[_minKey].Contains(bornName))
        {
            if (tempInt >= 10)
            {
                break;
            }

            tempInt++;
            int _index = UnityEngine.Random.Range(0, mouseInvolvesDic[_minKey].Count);
            _involveTran = mouseInvolvesDic[_minKey][_index];
            bornName = _minKey + "_" + _involveTran.name;
        }
        Vector3 pos = _involveTran.position;
        mouseBornList[_minKey].Add(bornName);
        return pos;
    }
    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="_ai"></param>
    public void RecyleAIZombieMouse(AIZombies_Mouse _ai)
    {
        // The group is read from the name's prefix before the first '_', and the point is freed
        // before the mouse leaves the list.
        string[] temps = _ai.BornName.Split('_');
        mouseBornList[int.Parse(temps[0])].Remove(_ai.BornName);

        aiZombiesMouses.Remove(_ai);
        _ai = null;
    }
    private void GetZombieanimal()
    {
        // Tiers are read in order and the one with ZombiesIntensity <= level < next tier's is
        // kept; the last tier applies at or above its value. Example: tiers 0, 10, 20 and level 15
        // pick the second. With no match the previous tier stays.
        Zombieanimal zombieanimal1 = ZombieanimalReader.Lookup(0);
        Zombieanimal zombieanimal2;
        float _zombieStrengthLv = BattleProp.Inst.zombieStrLv;
        for (int i = 1; i <= ZombieanimalReader.dataCount; i++)
        {
            zombieanimal1 = ZombieanimalReader.Lookup(i);
            if (i != ZombieanimalReader.dataCount)
            {
                zombieanimal2 = ZombieanimalReader.Lookup(i + 1);

                if (zombieanimal1.ZombiesIntensity <= _zombieStrengthLv && _zombieStrengthLv < zombieanimal2.ZombiesIntensity)
                {
                    zombieanimal = zombieanimal1;
                    break;
                }
            }
            else
            {
                if (zombieanimal1.ZombiesIntensity <= _zombieStrengthLv)
                {
                    zombieanimal = zombieanimal1;
                    break;
                }
            }
        }

        // Mice and the four point groups are reset for the new night.
        aiZombiesMouses.Clear();
        mouseBornList.Clear();
        for (int i = 1; i <= 4; i++)
        {
            mouseBornList.Add(i, new List<string>());
        }

        maxMouseBornTime = zombieanimal.IntervalTimeMax;
        minMouseBornTime = zombieanimal.IntervalTimeMin;
    }
    private void MouseReduceAIHumanMood()
    {
        // Mood loss per hour is mouse count × the configured amount, applied to every employee.
        float mouseReduceMood = GameProp.Inst.MyGameConfig.mouseReduceMood;
        DebugGame.LogError("老鼠降低人员心情值" + (aiZombiesMouses.Count * mouseReduceMood));
        foreach (AIHuman ai in humanList)
        {
            ai.MoodControl((aiZombiesMouses.Count * mouseReduceMood), false, true, true);
        }
    }
    #endregion

    #region 点击跟随
    /// <summary>
    /// Employee the camera follows, and the UI object whose clicks should not stop following.
    /// </summary>
    private AIHuman targetAI;
    public AIHuman TargetAI { get { return targetAI; } }
    public GameObject clickObj;
    private PointerEventData m_Data;
    private float startTime;
    /// <summary>
    /// Sets the target, creates the pointer data once, passes 23 to the touch controller when a
    /// target is set, and starts the 0.5 grace period.
    /// </summary>
    public void SetTargetAI(AIHuman _targetAI, GameObject _clickObj = null)
    {
        targetAI = _targetAI;
        clickObj = _clickObj;
        if (m_Data == null)
            m_Data = new PointerEventData(EventSystem.current);
        if (targetAI != null)
            CameraManager.Inst.touch.ChangeMovePosition(23);
        startTime = TimeManager.TimeTime;
    }
    /// <summary>
    /// Reused raycast buffer, so each check does not allocate a new list.
    /// </summary>
    List<RaycastResult> results = new List<RaycastResult>();
    /// <summary>
    /// The camera follows every frame. After 0.5 a click or touch stops following, unless a UI
    /// hit's grandparent is clickObj.
    /// </summary>
    private void UpdateTargetAI()
    {
        if (targetAI != null)
        {
            CameraManager.Inst.CameraLateMove(targetAI.Tran.position);
            if (TimeManager.TimeTime - startTime < 0.5f) return;
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                if (clickObj != null)
                {
                    m_Data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    EventSystem.current.RaycastAll(m_Data, results);
                    for (int i = 0; i < results.Count; i++)
                    {
                        if (results[i].gameObject.transform.parent.parent == clickObj.transform)
                            return;
                    }
                }
                StopFollowTarget();
            }
        }
    }
    /// <summary>
    /// Clears the target and recycles the click object with type 30.
    /// </summary>
    public void StopFollowTarget()
    {
        targetAI = null;
        if (clickObj != null)
        {
            UIProp.Inst.RecycleVertex(30, clickObj);
        }
    }
    #endregion

    #region 车辆
    public void CarHourToBroadcast()
    {
        // Cars hear the hour only in its first 15 minutes.
        if (TimeManager.Inst.M >= 15) return;
        float h = TimeManager.Inst.H;
        for (int i = 0; i < aICars.Count; i++)
        {
            aICars[i].HourToBroadcast(h);
        }
    }
    public void CarSetOutStart()
    {
        // Door handling is ignored for the first 2 time units after start.
        if (TimeManager.TimeTime < 2) return;
        MapManagerProp.Inst.GetDoorRoom().OpenDoor();
    }
    public void CarSetOutExit()
    {
        if (TimeManager.TimeTime < 2) return;
        // The door closes only when every car is empty or at action 3.
        for (int i = 0; i < aICars.Count; i++)
        {
            if (aICars[i].CarPeople > 0 && aICars[i].Action != 3)
            {
                return;
            }
        }
        MapManagerProp.Inst.GetDoorRoom().CloseDoor();
    }
    public void CarComeBackStart()
    {
        // Before 20 time units this waits unless the guide UI is open; the door opens only once
        // every car object is active.
        if (TimeManager.TimeTime < 20 && !UIManager.GetTranOpen<UIGuide>()) return;
        for (int i = 0; i < aICars.Count; i++)
        {
            if (!aICars[i].Tran.gameObject.activeSelf)
            {
                return;
            }
        }
        MapManagerProp.Inst.GetDoorRoom().OpenDoor();
    }
    public void CarComeBackExit()
    {
        // The door closes only when every car has people or is at action 7.
        if (TimeManager.TimeTime < 2) return;
        for (int i = 0; i < aICars.Count; i++)
        {
            if (aICars[i].CarPeople == 0 && aICars[i].Action != 7)
            {
                return;
            }
        }
        MapManagerProp.Inst.GetDoorRoom().CloseDoor();
    }
    #endregion
    public void ChangeTime(int _h, int _m)
    {
        // Passes the new time to every active employee, last index first.
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            humanList[i].ChangeTime(_h, _m);
        }
    }
    public void ChangeTimeCompulsion(int _h, int _m)
    {
        // Same as ChangeTime but calls each employee's compulsory variant.
        for (int i = humanList.Count - 1; i >= 0; i--)
        {
            humanList[i].ChangeTimeCompulsion(_h, _m);
        }
    }
    public void Exit()
    {
    }
}
