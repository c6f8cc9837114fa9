/*
 * Runs the temporary-camp mode. Start swaps the UI, loads the camp scene additively and applies
 * guide and offline rules. StartTran resolves map, camera and AI parents from the loaded scene
 * root and then builds the facilities. Each frame, Update advances a local clock, the prop data,
 * AI and random events, and advances skills only during battle. A state field moves through
 * Prepare, Awake, Run and End. SettleAccount only clears a flag, and the next Update turns that
 * into ExitGame. Exit unloads the scene, restores the main UI, and may show rewards or offline
 * income.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempCampManage
{
    /// <summary>
    /// The shared instance comes from Singleton; UpdateTime and the exit dialog read state through
    /// Inst rather than this.
    /// </summary>
    public static readonly TempCampManage Inst=Singleton<TempCampManage>.Inst;
    /// <summary>
    /// The enum member's ToString() is the scene name used for both loading and unloading, so
    /// renaming TempCamp changes which scene is looked up.
    /// </summary>
    enum SceneName
    {
        TempCamp,Main
    }
    
    //触摸
    public TouchTempCamp touchDay;
    public TouchTempCamp touchNight;

    //场景目标
    private Transform mainTran;

    private Transform mapTran;
    //Camera
    public Transform CameraParent;

    public Camera NightCamera;
    //父对象
    public Transform CardsParent;
    public Transform ZombiesParent;
    public Transform TowerParent;
    public Transform RoadBackParent;
    public Transform SkilParent;
    public Transform Skill4;

    //地图对象
    public Transform body;
    public Transform root;
    public Transform path;
    public Transform cardPlaceP;
    public Transform carParent;
    public Transform obstaclesPlace;//进度障碍Parent
    
    public Transform GuidePoint1;//引导 1点

    //章节上桌机解锁隐藏
    public GameObject SlotClubOBj;
    public GameObject GuardTowerOBj;
        
    //卡牌的出现位置
    private Dictionary<int, Transform[]> cardActiveTranDic =
        new Dictionary<int, Transform[]>();

    /// <summary>
    /// Filled by StartTran: key i is the child named i under Map/Place/Card, and the value holds
    /// that child's children "0" and "1" (null if missing).
    /// </summary>
    public Dictionary<int, Transform[]> CardActiveTranDic
    {
        get { return cardActiveTranDic; }
    }

    private List<Transform> zombieSpawnPoint = new List<Transform>();

    /// <summary>
    /// Ordered by child index of Map/born, each entry found by the child name equal to its index.
    /// </summary>
    public List<Transform> ZombieSpawnPoint
    {
        get { return zombieSpawnPoint; }
    }

    /// <summary>
    /// Read through TempCampProp on every access, so flags changed here (isFirst, TempCampTwoSp)
    /// change the prop's data and persist only after WriteMapDataJson.
    /// </summary>
    private TempcampMap mapData
    {
        get { return TempCampProp.Inst.MapData; }
    }
    
    //引导
    private Action guideAc;

    /// <summary>
    /// A null argument is ignored, so it cannot clear a pending action; a non-null one replaces any
    /// earlier action.
    /// </summary>
    public void SetGuideAction(Action _ac)
    {
        if (_ac != null)
        {
            guideAc = _ac;
        }
    }

    /// <summary>
    /// The stored action runs at most once per registration because the field is nulled right after
    /// the call.
    /// </summary>
    public void CallbackGuideAC()
    {
        if (guideAc != null)
        {
            guideAc();
            guideAc = null;
        }
    }
    
    public void Start()
    {
        // The main camera is hidden while the camp is open and turned back on in Exit.
        CameraManager.Inst.Tran.gameObject.SetActive(false);
        TempCampProp.Inst.Start();
        TempCampSkillManager.Inst.Awake();
        SoundManager.Inst.EnterLevel();
        UIManager.Show<UIMask>();
        UIManager.Hide<UITempCamp>();
        UIManager.Hide<UIMain>();
        UIManager.Hide<UIMain2>();
        
        UIManager.Show<UITempCampMain>();
        if (GameProp.Inst.IsTest)
        {
            UIManager.Hide<UITest>();
        } 

        //场景
        string _SceneName = SceneName.TempCamp.ToString();
        GameProp.Inst.GetScene(ABProjectEnum.scene_tempcamp,_SceneName, true);
        // The mask shown above stays up until the additive load completes.
        SceneManager.LoadSceneAsync(_SceneName, LoadSceneMode.Additive).completed += (_the) =>
        {
            UIManager.Hide<UIMask>();  
        }; 
        
        GameProp.Inst.FunModule = FunModuleEnum.TempCamp; //切换模式放到末尾
        ChangeState(ProcessStateAug.Prepare);
        
        //引导
        if (GuideProp.Inst.Check_Timeline(34)&& GuideProp.Inst.Check_Timeline(31) && !GuideProp.Inst.Check_Timeline(32))
        {
            if (TempCampProp.Inst.Level>1 || TempCampProp.Inst.MapData.slotMachine<5)
            {
                GuideProp.Inst.Add_Timeline_OnOver(32);
            }
            else
            {
                GuideManager.Inst.EnterGuideOnce(32);
            }
        }

        //首次进入
        if (mapData.isFirst)
        {
             mapData.isFirst=false;
             TempCampProp.Inst.WriteMapDataJson();
        }
        else
        {
            if (!string.IsNullOrEmpty(mapData.mapTime))
            {
                TempCampProp.Inst.ResetOffineData(long.Parse(mapData.mapTime)); //进来根据离线时间改变数据；
            }
           
        }
        
        // Entry timestamp in milliseconds; Exit subtracts it to decide on the offline-income
        // screen.
        focusTime = PublicFunction.TimestampLongMs();
        SoundManager.Inst.SwithBgm(SoundEffect.TempCampBgm);
    }
    
    //--------------------------------------------
    //-----------------当前状态
    //--------------------------------------------
    private ProcessStateAug state = ProcessStateAug.Prepare;
    
    public ProcessStateAug GameState { get { return state; } }
    
    private float stateTime;

    /// <summary>
    /// 状态切换时间
    /// </summary>
    public float StateTime { get { return stateTime; } }
    
    /// <summary>
    /// Stored as int. ChangeTimeScale updates it only for nonzero ratios, so it keeps the last real
    /// speed while paused.
    /// </summary>
    private int timeScale = 1;

    /// <summary>
    /// TimeScale
    /// </summary>
    public float TimeScale { get { return timeScale; } }
    
    /// <summary>
    /// Seconds on the local clock since the last ChangeState; e.g. a change at TimeTime 10 read at
    /// 25 gives 15.
    /// </summary>
    public float StateDurationTime { get { return TimeTime - StateTime; } }
    
    /// <summary>
    /// Recording TimeTime here makes every state switch restart StateDurationTime and the
    /// GameEndTime countdown.
    /// </summary>
    public void ChangeState(ProcessStateAug _state)   
    {
        state = _state;
        stateTime = TimeTime;
    }

    //--------------------------------------------
    //--------------------------------------------
    //--------------------------------------------

    float timer_PostActivity_receive;

    /// <summary>
    /// Set by SetCouldGuideWin and consumed once in TogglePrepare to enter guide 32.
    /// </summary>
    private bool couldguidewin;

    private long focusTime;

    public float TempCampTime
    {
        get
        {
            return TimeTime;
        }
    }
    
    /// <summary>
    /// Local clock fed by Time.deltaTime, so it follows Time.timeScale and stops entirely while
    /// suspended.
    /// </summary>
    private float TimeTime;

    public float secondsTime;

    /// <summary>
    /// Remaining battle time: WinTime minus the time since stateTime, measured against
    /// TimeManager.TimeTime. With WinTime 120 and 30 elapsed this gives 90; Update ends the run
    /// once it is zero or less.
    /// </summary>
    public float GameEndTime
    {
        get { return TempCampProp.Inst.tempcampIndex.WinTime-(TimeManager.TimeTime-stateTime);}
    }

    /// <summary>
    /// Expects the loaded scene's root transform. Every lookup uses a fixed child path, so a
    /// missing child returns null and the next member access throws.
    /// </summary>
    public void StartTran(Transform _mainTran)
    {
        mainTran = _mainTran;
        mapTran = mainTran.Find("Map");
        cardPlaceP = mapTran.Find("Place/Card");
        cardActiveTranDic.Clear();
        // Slot children must be named by index "0".."n-1". Clearing the dictionary first keeps a
        // second StartTran call from throwing on duplicate keys in Add.
        for (int i = 0; i < cardPlaceP.childCount; i++)
        {
            Transform[] ts=new Transform[2];
            Transform tsParent=cardPlaceP.Find(i.ToString());
            ts[0]=tsParent.Find("0");
            ts[1]=tsParent.Find("1");
            cardActiveTranDic.Add(i,ts);
        }
        
        zombieSpawnPoint.Clear();
        Transform place = mapTran.Find("born");
        for (int i = 0; i < place.childCount; i++)
        {
            zombieSpawnPoint.Add(place.Find(i.ToString()));
        }

        //Camera
        CameraParent = mainTran.Find("CameraManager");
        NightCamera = CameraParent.Find(CameraTag.night.ToString()).GetComponent<Camera>();

        CardsParent = mainTran.Find("AIManager/CardsParent");
        ZombiesParent = mainTran.Find("AIManager/ZombiesParent");
        TowerParent = mainTran.Find("AIManager/TowerParent");
        RoadBackParent = mainTran.Find("AIManager/RoadBackParent");
        SkilParent = mainTran.Find("AIManager/SkilParent");
        Skill4 = mainTran.Find("AIManager/Skill4");

        //地图
        body = mainTran.Find("Map/body").transform;
        root = mainTran.Find("Map/root").transform;
        path = mainTran.Find("Map/path").transform;
        obstaclesPlace = mainTran.Find("Map/Place/obstacles").transform;
        GuidePoint1 = mainTran.Find("Map/other/guidepoint1");
        GuidePoint1.gameObject.SetActive(false);
        carParent = mainTran.Find("Map/carParent").transform;

        // The night camera stays active for 0.1 s and is then switched off by a delayed callback.
        NightCamera.gameObject.SetActive(true);
        DoTweenManager.Inst.DelayCallback(0.1f, () =>
        {
            NightCamera.gameObject.SetActive(false);
        });

        TempCampRandomEventManager.Inst.Start();

        CreatMap();

        TempCampAIManager.Inst.Start();

        StatisticManager.Inst.ClearData();
        
        //章节解锁功能特效
        SlotClubOBj=GameObject.Find("UIEffectTempManager").transform.Find("roomName/1").gameObject;
        SlotClubOBj.transform.Find("nameImg/nameT").GetComponent<UnityEngine.UI.Text>().text=UIMainProp.Inst.GetLanguage(6505) +"  ";

        GuardTowerOBj=GameObject.Find("UIEffectTempManager").transform.Find("roomName/2").gameObject;
        GuardTowerOBj.transform.Find("nameImg/nameT").GetComponent<UnityEngine.UI.Text>().text=UIMainProp.Inst.GetLanguage(6512) +"  ";
    }

    

    /// <summary>
    /// 创建地图
    /// </summary>
    public void CreatMap()
    {
        // facLevel index i drives facility id i+1, with the flag true only for a level above zero;
        // e.g. {3,0} creates id 1 at level 3 with true, and id 2 at level 0 with false.
        int[] levels=TempCampProp.Inst.MapData.facLevel;
        for (int i = 0; i < levels.Length; i++)
        {
            int level = levels[i];
            TempCampAIManager.Inst.CreatAIInstrument(i + 1, level,level>0);
        }
        
        TimeManager.Inst.UpdateColorCG(0.5f); //白天夜晚环境更换
    }


    /// <summary>
    /// 改变相机-》是否跳战斗相机
    /// </summary>
    /// <param name="_isBattle"></param>
    public void ChangeCamera(bool _isBattle,Action _ac)
    {
        // For battle the "day" object is passed first and "night" second; for prepare the order
        // flips. UINet is shown until the tween callback has run _ac.
        GameObject CameraObj = CameraParent.Find(_isBattle ? "day" : "night").gameObject;
        GameObject CameraObj2 = CameraParent.Find(_isBattle ? "night" : "day").gameObject;
        Camera ChangeCamera=CameraParent.Find(CameraTag.change.ToString()).GetComponent<Camera>();
        UIManager.Show<UINet>();
        DoTweenManager.Inst.CameraMoveTweenDay_Temp(ChangeCamera, CameraObj, CameraObj2,_isBattle, () =>
        {
            _ac?.Invoke();
            UIManager.Hide<UINet>();
        });
        // These two children of root/1 switch immediately, before the camera tween finishes.
        root.Find("1").GetChild(1).gameObject.SetActive(!_isBattle);
        root.Find("1").GetChild(2).gameObject.SetActive(_isBattle);
        DebugGame.Log("check tc ChangeCamera !!!!");
    }

    /// <summary>
    /// 获取相机高度
    /// </summary>
    /// <returns></returns>
    public float GetCameraH()
    {
        // touchDay is public and no method here assigns it, so it must be set before this is
        // called.
        return touchDay.GetH();
    }

    //相机动效--前台

    /// <summary>
    /// 镜头平移动效
    /// </summary>
    /// <param name="_posid"></param>
    public void CameraMoveFac(int _posid,bool _isMove)
    {
        // Any earlier preview is cleared first, then root/_posid is altered through ChangeShow and
        // a preview object is built at it. With _isMove false, the camera stays put.
        ClearShowObj();
        showT = root.Find(_posid.ToString());
        CreatShowObj(_posid);
        ChangeShow(showT, false);
        if (!_isMove)
        {
            return;
        }
        // Fixed offset (-10, 0, 16); a facility at (100, 0, 50) targets (90, 0, 66).
        Vector3 add = new Vector3(120 - 130, 0, 16);
        Vector3 tagPos = showT.position +add;

        DoTweenManager.Inst.CameraMoveTweenOpen_Temp(tagPos, 50f, 0.93522f);
    }
    void CreatShowObj(int _posid)
    {
        AIInstrument_Tempcamp_Attr attr=TempCampAIManager.Inst.GetInstrumentAttr(_posid);
        // Previews the next level, capped at MaxLv: MenuLevel 1 with MaxLv 3 shows level 2, and
        // MenuLevel 3 shows level 3.
        TempcampFacility data=TempCampProp.Inst.GetFacTable(_posid, Mathf.Min( attr.MenuLevel+1,attr.MaxLv));
        // Position 1 clones the existing child 1 of root/1 instead of taking a pooled prefab, so
        // its prefab table entry is not used for the model.
        if (_posid == 1)
        {
            Transform tran = root.Find("1").GetChild(1);
            showObj=UnityEngine.Object.Instantiate(tran.gameObject);
            showObj.transform.position = tran.position;
        }
        else
        {
            showObj=ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_instrument, data.Resources1);
            showObj.transform.rotation=Quaternion.Euler( DAnalysisMethod.Inst.GetInspectorRotationValueMethod(showT));
            showObj.transform.position = showT.position;
        }
        // The shader name depends on whether the facility is unlocked.
        GameProp.Inst.ChangeShader(showObj.transform,
            GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader,
                attr.IsUnlock ?"YydShanShader":"YydGreenShader"));
    }
    
    /// <summary>
    /// Facility transform currently altered by ChangeShow; ClearShowObj restores it.
    /// </summary>
    Transform showT;

    /// <summary>
    /// Preview instance owned here and destroyed by ClearShowObj.
    /// </summary>
    GameObject showObj;
    /// <summary>
    /// Both fields are nulled after use, so a repeated call does nothing.
    /// </summary>
    public void ClearShowObj()
    {
        if (showT != null)
        {
            ChangeShow(showT, true);
            showT = null;
        }
        if (showObj != null)
        {
            GameObject.Destroy(showObj);
            showObj = null;
        }
    }
    /// <summary>
    /// 地图镜头移动
    /// </summary>
    /// <param name="_pos"></param>
    public void CameraMove(Vector3 _pos)
    {
        DebugGame.Log("打开移动");
        ClearShowObj();
        // Same offset as CameraMoveFac, with a shorter tween value and no preview object.
        Vector3 add = new Vector3(120 - 130, 0, 16);
        Vector3 tagPos = _pos + add;
        DoTweenManager.Inst.CameraMoveTweenOpen_Temp(tagPos, 50f, 0.45f);
    }

    private void ChangeShow(Transform _tran, bool _isOpen, bool _isStrt = true)
    {
        // Passing true restores the parent set aside by an earlier call with false.
        GameProp.Inst.ChangeShowParent(_tran, _isOpen);
    }

    //镜头返回
    public void CameraMoveFacExit()
    {
        DebugGame.LogError("移动Exit>>>>高度");
        // The tween back starts before the preview is cleared, so the facility's look is restored
        // as the camera returns.
        DoTweenManager.Inst.CameraMoveTweenBack_Temp(0.3861f);
        ClearShowObj();
    }

    public void CameraMoveFacExit_Card()
    {
        touchDay.ChangeMovePosition(50);
    }

    //--------------------------------------------
    //--------------------------------------------
    //--------------------------------------------
    public void Update()
    {
        // Order per frame: clock, prop data, skills and end check only while running, then AI,
        // random events, and finally the settlement flag.
        UpdateTime();
        TempCampProp.Inst.Update();//时间轴属性

        if (state == ProcessStateAug.Run)//时间跳转-战斗
        {
            TempCampSkillManager.Inst.Update();

            // Ending here calls SettleAccount, so the flag check at the end of this same Update
            // runs ExitGame in the same frame.
            if (GameEndTime <= 0)//战斗结束
            {
                ChangeState(ProcessStateAug.End);
                SettleAccount(true);
            }
        }

        TempCampAIManager.Inst.Update();//AI逻辑

        TempCampRandomEventManager.Inst.Update();

        //因为重开当日状态切换有间隔，所以放在末尾用状态切换达不到目的，所以用变量
        if (!IsSettleAccount)
        {
            IsSettleAccount = true;
            ExitGame();  
        }
    }
    

    /// <summary>
    /// Acts only in End. After the camera returns to the prepare view, an ended activity goes to
    /// TempCampEnd_Exit; otherwise a pending win guide is entered once.
    /// </summary>
    public void TogglePrepare()
    {
        if (state==ProcessStateAug.End)
        {
            ChangeState(ProcessStateAug.Prepare);
            ChangeCamera(false, () =>
            {
                if (TempCampProp.Inst.IsTempCampEnd)
                {
                    TempCampEnd_Exit();
                    return;
                }

                if (couldguidewin)
                {
                    couldguidewin=false;
                    GuideManager.Inst.EnterGuideOnce(32);
                }
            });
        }
    }

    public void SetCouldGuideWin()
    {
        couldguidewin = true;
    }
    
    /// <summary>
    /// 时间
    /// </summary>
    public void UpdateTime()
    {
        if (Inst.suspended)
        {
            return;
        }
        TimeTime += Time.deltaTime;
    }
    /// <summary>
    /// True means no settlement is pending; EnterGame resets it so a stale false cannot end a new
    /// battle.
    /// </summary>
    public bool IsSettleAccount = true;

    public bool IsWin;

    /// <summary>
    /// 胜利结算
    /// </summary>
    /// <param name="_isWin"></param>
    public void SettleAccount(bool _isWin)
    {
        IsWin = _isWin;
        IsSettleAccount = false;
    }

    //--暂停时间
    public bool suspended = false;

    /// <summary>
    /// 进入战斗
    /// </summary>
    public void EnterGame(GameObject _btn,bool _isChangeCamera)
    {
        // Awake holds until the camera switch finishes, and the inner EnterGame then sets Run.
        // Because ChangeState resets stateTime, the battle countdown starts at Run.
        ChangeState(ProcessStateAug.Awake);

        IsSettleAccount = true;

        TempCampAIManager.Inst.StartGame(); //启动游戏

        TempCampSkillManager.Inst.Start();//启动技能管理器

        DebugGame.Log("check tc TempCampProp.Inst.Level "+TempCampProp.Inst.Level);
        
        if (_isChangeCamera)
        {
            // The button stays hidden during the camera tween, which blocks a second entry.
            _btn.gameObject.SetActive(false);
            ChangeCamera(true, () =>
            {
                EnterGame();
                _btn.gameObject.SetActive(true);
            }); //切换相机周期-----------
        }
        else
        {
            EnterGame();
        }
        
        SoundManager.Inst.SwithBgm(SoundEffect.TempCampGameBgm);
        
        // These room-name objects stay hidden during battle and reappear in ExitGame.
        SlotClubOBj.SetActive(false);
        GuardTowerOBj.SetActive(false);
    }
     /// <summary>
     /// Enters Run. On level 1 with timeline 35 not done, it also starts guide 35, shows the main
     /// camp UI and sends event 9 with "3501".
     /// </summary>
     void EnterGame()
     {
         ChangeState(ProcessStateAug.Run);//进入战斗
         if (!GuideProp.Inst.Check_Timeline(35) && TempCampProp.Inst.Level == 1)
         {
             GuideManager.Inst.EnterGuideOnce(35);//第一次大厅第一关引导
             UIManager.Show<UITempCampMain>();
             DebugGame.Log("check guide EnterGame "+ UIManager.GetTranOpen<UITempCampMain>());
             GlobalNotifier.Notify(EventProp.TempcampEvent.Name,
                 new EventProp.TempcampEvent(9, new []{"3501"}));
         }
     }
    

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        // Both win and loss pass through here: AI stops, skills are interrupted, and the music and
        // towers return to camp mode.
        ChangeState(ProcessStateAug.End);

        TempCampAIManager.Inst.ExitGame();

        TempCampSkillManager.Inst.InterruptSkill();

        if (IsWin)
        {
            // The new level is L+1, but BuryThePoint receives the cleared level L together with
            // the two lists as given.
            int L = TempCampProp.Inst.Level;
            int levelLast = L+1;//++后就是下一个章节；
            TempCampProp.Inst.SetLevel(levelLast,false);
            // 打点添加
            List<int> iList = new List<int>()
            {
                1,2,3,4,5,6,9,12,15,18,21,24,29,34,39,44,49,54,59,64,69,74,79,84,89,94,99,104,109,114,120,126,132,138,144,149,
            };
            List<int> cashList = new List<int>()
            {
                967,969,971,973,975,977,979,981,983,985,987,989,991,993,995,997,999,
                1001,1003,1005,1007,1009,1011,1013,1015,1017,1019,1021,1023,1025,1027,1029,1031,1033,1035,1037,
            };
            SDKManager.inst.BuryThePoint(L, iList, cashList);
        }

        // Event 1 carries IsWin as its payload.
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(1, IsWin));

        StatisticManager.Inst.ClearData();

        SoundManager.Inst.SwithBgm(SoundEffect.TempCampBgm);
        
        TempCampAIManager.Inst.ChangeTowerOnBattle(false);
        
        SlotClubOBj.SetActive(true);
        GuardTowerOBj.SetActive(true);
    }

    public void Exit()
    {
        // Undoes Start: colours, main camera, sound, AI and prop state, pooled objects, the
        // additive scene and the module flag.
        TimeManager.Inst.UpdateColor();
        CameraManager.Inst.Tran.gameObject.SetActive(true);

        SoundManager.Inst.EixtLevel();

        TempCampAIManager.Inst.Exit();
        TempCampProp.Inst.Exit();
        UIManager.Hide<UITempCampMain>();
        ObjectPoolTemp.GetInstance().RemoveAll();

        SceneManager.UnloadSceneAsync(SceneName.TempCamp.ToString());

        GameProp.Inst.FunModule = FunModuleEnum.Main;

        //UI
        UIManager.Home();
        UIManager.Show<UIMain2>();
        // Showing UIMain last leaves it on top of the screens reopened by Home.
        UIManager.Show<UIMain>(); //放这里是防止打开界面的时候打开了战斗界面  然后返回前台开启了战斗界面
        AIManager.Inst.CarHourToBroadcast();
        if (GameProp.Inst.IsTest)
        {
            UIManager.Show<UITest>();
        } 
        
        //超十分钟 离场前台-补花-离线收益

        long focusTime2 = PublicFunction.TimestampLongMs() - focusTime;
        // An ended activity requests rewards directly and skips the offline check.
        if (TempCampProp.Inst.IsTempCampEnd) //章节刚好结束--不考虑离线时间，直接奖励
        {
            DateHandle.Inst.PostActivity_receive(Callback_GetTempCampRewards);
        }
        else if (focusTime2 * 0.001 > 600 && !GameProp.Inst.isGuide)
        {
            DebugGame.Log("重启游戏  " + focusTime2);

            OfflineDate.Inst.Awake(focusTime);
            OfflineDate.Inst.Start();
            UIManager.Show<UIWelcome>();
        }
        
    }

    public void TempCampEnd_Exit(bool _ismain=false)
    {
        DebugGame.Log("check tc TempCampProp.Inst.MapData " + TempCampProp.Inst.MapData.ID + " : "+TempCampProp.Inst.ActivityId);

        // Time.time does not change within a frame, so a second call in the same frame opens the
        // shop popup instead of repeating the request.
        if (timer_PostActivity_receive == Time.time)
        {
            ShopManager.Inst.OpenPopUpUI();
            return;
        }
        timer_PostActivity_receive = Time.time;

        // The _ismain path requests rewards directly with no dialog.
        if (_ismain)
        {
            DateHandle.Inst.PostActivity_receive(Callback_GetTempCampRewards);
            return;
        }

        string strTitle=UIMainProp.Inst.GetLanguage(404);// Information
        string strContent= UIMainProp.Inst.GetLanguage(6506);// 时间已冻结”的UI提示框
        UITIPSMessage mes = new UITIPSMessage(strTitle, strContent,
            delegate
            {
                // Still inside the camp, confirming calls Exit, which requests rewards itself when
                // IsTempCampEnd holds.
                if (GameProp.Inst.FunModule == FunModuleEnum.TempCamp)
                {
                    Inst.Exit();
                    return;
                }
                DateHandle.Inst.PostActivity_receive(Callback_GetTempCampRewards);
            }, null, true, SoundEffect.ButtonClick, SoundEffect.ButtonClick);
        mes.istempcampexitmsg = true;
        UIManager.Show<UITIPS>(mes);
    }

    /// <summary>
    /// 收到领奖励数据 展示
    /// </summary>
    /// <param name="_d">金币</param>
    /// <param name="_c">免费补花包</param>
    /// <param name="_tcardlist">卡片</param>
    /// <param name="_tchiplist">筹码</param>
    void Callback_GetTempCampRewards(int _d,int _c,List<CS.TCardExtractCallbackDataTcardList> _tcardlist, List<CS.TChipData> _tchiplist,int _d_rank,List<CS.TCardExtractCallbackDataTcardList> _tcardlist_rank)
    {
        DebugGame.Log("check tc Callback_GetTempCampRewards !!!");
        List<PresentationRewards> list=new List<PresentationRewards>();

        List<PresentationRewards> list2=new List<PresentationRewards>();
        // The rank amount _d_rank is added only when _d is nonzero.
        if (_d!=0)
        {
            PresentationRewards p=new PresentationRewards(4,0,0,0, _d+ _d_rank);
            list.Add(p);
        }
        if (_c!=0)
        {
            PresentationRewards p=new PresentationRewards(8,0,0,0, _c);
            list.Add(p);
        }
        // The level-based resource is added whatever the server amounts are.
        int d = (int)TempCampProp.Inst.GetResourcesWithLevel();
        if (d !=0)
        {
            PresentationRewards p=new PresentationRewards(3,0,0,0, d);
            list.Add(p);
        }

        // Merges rank cards into _tcardlist by id, changing the caller's list. Matches add
        // currentNum; others are appended only after the scan, so they are never matched against
        // each other. E.g. {5×2} plus rank {5×1, 7×3} gives {5×3, 7×3}.
        List<CS.TCardExtractCallbackDataTcardList> addcardlist = new List<CS.TCardExtractCallbackDataTcardList>();
        for (int i = 0; i < _tcardlist_rank.Count; i++)
        {
            bool isinlist = false;
            CS.TCardExtractCallbackDataTcardList targetcard = _tcardlist_rank[i];
            for (int j = 0; j < _tcardlist.Count; j++)
            {
                if (_tcardlist[j].id == targetcard.id)
                {
                    _tcardlist[j].currentNum += targetcard.currentNum;
                    isinlist = true;
                    break;
                }
            }
            if (!isinlist)
            {
                addcardlist.Add(targetcard);
            }
        }
        for (int i = 0; i < addcardlist.Count; i++)
        {
            _tcardlist.Add(addcardlist[i]);
        }

        //卡片
        _tcardlist.Sort((CS.TCardExtractCallbackDataTcardList a, CS.TCardExtractCallbackDataTcardList b) => { return -a.id.CompareTo(b.id); });
        for (int i = 0; i < _tcardlist.Count; i++)
        {
            CS.TCardExtractCallbackDataTcardList rwd = _tcardlist[i];
            TCard tCard = TCardReader.Lookup(rwd.id);
            PresentationRewards pr = new PresentationRewards(5, rwd.id, tCard.Rarity, rwd.order, rwd.currentNum);
            list.Add(pr);
        }

        // 筹码
        
        _tchiplist.Sort((CS.TChipData a, CS.TChipData b) => { return -a.id.CompareTo(b.id); });
        for (int i = 0; i < _tchiplist.Count; i++)
        {
            CS.TChipData rwd = _tchiplist[i];
            TChip tChip = TChipReader.Lookup(rwd.id);
            PresentationRewards pr = new PresentationRewards(1, rwd.id, tChip.Rarity,rwd.upgrade, rwd.currentNum);
            list.Add(pr);
        }
        
        DebugGame.Log("check tc level " + TempCampProp.Inst.myRankMessage.level + " : " + TempCampProp.Inst.LevelPass);
        // list2 is always passed empty.
        UIManager.Show<UIPresentationRewardsThree>(new UIPresentationRewardsMessage(list),
            new UIPresentationRewardsMessage(list2), TempCampProp.Inst.GetStageWithLevel(),TempCampProp.Inst.myRankMessage.rank);

        //章节结束归0
        TempCampProp.Inst.Chanage_hasClaimed();
    }

    /// <summary>
    /// Stops the local clock and the AI together; Time.timeScale is untouched.
    /// </summary>
    public void SuspendedStart()
    {
        suspended = true;
        TempCampAIManager.Inst.StopAI(suspended);
        SoundManager.Inst.UpdateLevelSoundStateTwo();
    }

    /// <summary>
    /// Undoes SuspendedStart.
    /// </summary>
    public void SuspendedEnd()
    {
        suspended = false;
        TempCampAIManager.Inst.StopAI(suspended);
        SoundManager.Inst.UpdateLevelSoundStateTwo();
    }
    
    

    /// <summary>
    /// Sets Unity's global Time.timeScale. A ratio of 0 pauses without overwriting the stored
    /// speed; e.g. 2 saves 2, and a later 0 pauses while TempCampTwoSp stays 2.
    /// </summary>
    public void ChangeTimeScale(int _ratio)
    {
        Time.timeScale = _ratio; 
        if (_ratio!=0)
        {
            timeScale = _ratio;
            mapData.TempCampTwoSp=timeScale;
            TempCampProp.Inst.WriteMapDataJson();
        } 
    }
}
