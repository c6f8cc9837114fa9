/*
 * Runs the game's scripted tutorial. It decides at startup, or on request, which timeline step to
 * enter. It runs setup for that step and hands it to TimelineManager with an optional start delay.
 * On exit it runs per-step cleanup, sets the guide pointer back to 0 and saves progress. It also
 * owns the tutorial actors: a name-keyed dictionary of AIGuide characters that Undate ticks each
 * frame, plus the scripted zombie crowd, boss, card hero and jeep used by the zombie scenes. A
 * counter of pending character moves resumes the playing director once every move issued through
 * ChangeTargetPoint has reported back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.Playables;
using Spine.Unity;

/// <summary>
/// Shared through Inst. The constructor builds the actor dictionary, the gray-shader path list and
/// the guide zombie list, so all three are non-null from creation.
/// </summary>
public class GuideManager
{
    /// <summary>
    /// Used as keys for mguidestates. Translate casts an integer to this type, so 0 is dialog, 1 is
    /// click and 2 is timeline.
    /// </summary>
    public enum GuideStateType
    {
        dialog,
        click,
        timeline
    }
    public static readonly GuideManager Inst = Singleton<GuideManager>.Inst;
    
    //状态集
    private IGuideState curGuideState;
    /// <summary>
    /// Maps each state type to its state object; Translate swaps curGuideState through this table.
    /// </summary>
    private Dictionary<GuideStateType, IGuideState> mguidestates;

    /// <summary>
    /// Set to the first character created by CreatAIGuide(Guide), which the camera follows.
    /// ExitGuide clears it back to null.
    /// </summary>
    private AIGuide mainAIGuide;

    /// <summary>
    /// Set by SetMainaicar. While its isCameraFollow flag is on, Updata_Guide2702 recentres the
    /// camera on the car every frame.
    /// </summary>
    private AICar mainAICar;
    public AIGuide MainAIGuide {get { return mainAIGuide; }}
    
    public AICar MainAICar {get { return mainAICar; }}
    
    /// <summary>
    /// Registered by Set_UIOvertag and shown or hidden by Switch_overtag; both do nothing until an
    /// object is registered.
    /// </summary>
    private GameObject uiguide_dialog_overTag;//记录引导返回提示v


    /// <summary>
    /// EnterGuideOnce sets this to true, and a delayed callback clears it 0.5 seconds later.
    /// ExitGuide also clears it.
    /// </summary>
    public bool isEnterGuide = false;//防止引导的时候按钮引发bug


    //解锁引导：2101，尖刺
    private bool isGuide2107 = false;
    /// <summary>
    /// While set, Undate waits for a click. The first click plays TimelineManager.Guide_2107 with
    /// guide_initialTime and then clears the flag, so it fires at most once per set.
    /// </summary>
    public bool IsGuide2107 {set { isGuide2107 = value; }}

    private float guide_initialTime;
    public float Guide_initialTime {set { guide_initialTime = value; }}
    /// <summary>
    /// Recorded from the game camera's focal length on each EnterGuideOnce call that gets past its
    /// first checks. ExitGuide case 11 and both zombie exits use it as the target when tweening the
    /// camera back.
    /// </summary>
    float Guide_CameraHeight;//引导初始化摄像机大小

    //引导AI集合(时间线引导用的人物集合)
    public Dictionary<string,AIGuide> aiGuideList;
    
    //建造按钮(用于结束的时候回收建造按钮)
    List<GameObject> guide_constructicon;
    /// <summary>
    /// Counts ChangeTargetPoint calls not yet matched by ChangeTargetPointEnd. ExitGuide resets it
    /// to 0 for timelines 4 to 6 before branching.
    /// </summary>
    private int moveNum;
    
    /// <summary>
    /// 引导时关闭着色器
    /// </summary>
    List<string> Guide_Switch_GrayShader;

    /// <summary>
    /// Only allocates collections; no scene objects are touched until Start or a guide call.
    /// </summary>
    public GuideManager()
    {
        aiGuideList = new Dictionary<string, AIGuide>();
        // Switch_GrayShader resolves these with Transform.Find under MapManager.Inst.other, so
        // each path, including spaces and parenthesised suffixes, must match the scene hierarchy
        // exactly.
        Guide_Switch_GrayShader = new List<string>() { "posun/5/456 (1)", "posun/5/waiqiang (1)", "posun/5/sortingMachine (2)", 
        "posun/5/junxieku (1)/junxieku_qiang", "posun/5/junxieku (1)/junxieku_wuqiqiang", "posun/5/junxieku (1)/junxieku_xiangzi", 
        "posun/5/junxieku (1)/Object018", "posun/5/junxieku (1)/wuqiku_caozuotai", "posun/5/junxieku (1)/wuqiku_dianlu", 
        "posun/5/junxieku (1)/wuqiku_jiqidi", "posun/5/junxieku (1)/wuqiku_lizhu1", "posun/5/junxieku (1)/wuqiku_lizhu2",
        "posun/5/junxieku (1)/wuqiku_pinmukaiguan", "posun/5/junxieku (1)/wuqiku_shoubi", "posun/5/junxieku (1)/wuqiku_shoubidizuo", 
        "posun/5/junxieku (1)/wuqiku_zhengmianqiang","posun/5/junxieku (1)/junxieku_men", "posun/5/Object003 (1)" ,
        "posun/5/door/left/men","posun/5/door/right/men001"};

        allGuideZombieList = new List<AIGuideZombies>();
    }

    /// <summary>
    /// Called once at launch to pick the tutorial entry point. If the current map has no AI JSON,
    /// it enters the first unfinished timeline of 1 and 2, or 25 when both are done. Otherwise it
    /// only reapplies chapter-based scene setup through Init_OnStart.
    /// </summary>
    public void Start()
    {
        string _aijson = MapManagerProp.Inst.GetMapCurrent().attribute.aiJson;
        DebugGame.Log("员工："+_aijson);
        // Null and "" are both treated as having no AI data. With timeline 1 complete and timeline
        // 2 not complete, for example, this enters timeline 2.
        if (_aijson == null || _aijson == "")
        {
            if (!GuideProp.Inst.Check_Timeline(1))
            {
                EnterGuideOnce(1);
            }
            else if(!GuideProp.Inst.Check_Timeline(2))
            {
                EnterGuideOnce(2);
            }
            else
            {
                DebugGame.LogError("跳转引导  第三幕");
                EnterGuideOnce(25);
            }
        }
        else
        {
            DebugGame.Log("check guide start TaskProp.Inst.CurrentChapter  "+TaskProp.Inst.CurrentChapter.ToString());
            
            Init_OnStart();
        }


    }

    /// <summary>
    /// Per-frame tick. It updates every guide character, handles the one-shot click for 2107, and
    /// lets the main car drive the camera.
    /// </summary>
    public void Undate()
    {
        // A fresh key list is built for each index rather than enumerating the dictionary
        // directly. This way a character's Update can change aiGuideList without invalidating a
        // live enumerator.
        for (int i = aiGuideList.Count - 1; i >= 0; i--)
        {
            aiGuideList[(new List<string>(aiGuideList.Keys))[i]].Update();
        }

        if (isGuide2107)
        {
            if (PublicFunction.CheckClick())
            {
                TimelineManager.Inst.Guide_2107(guide_initialTime);
                isGuide2107 = false;
            }
        }
        
        // Called every frame whether or not Isguide2707-style flags are set; it acts only when a
        // main car is assigned and following.
        Updata_Guide2702();

    }

    public void Exit()
    {
    }

    /// <summary>
    /// Calls OnExit on the old state before OnEnter on the new one, so two states never overlap.
    /// </summary>
    private void Translate(int _nextId)
    {
        GuideStateType stateID = (GuideStateType)_nextId;
        if (curGuideState != null)
            curGuideState.OnExit();
        curGuideState = mguidestates[stateID];
        curGuideState.OnEnter();
    }
    /// <summary>
    /// 写入引导
    /// </summary>
    /// <param name="_guide"></param>
    public void SetGuideData(string _guide, bool _iskeep = true)
    {
        // Always written locally first. Passing false for _iskeep skips the DateHandle keep-alive
        // post.
        ReadWrite.Inst.GuideData.Write(_guide);
        if (_iskeep)
        {
            DateHandle.Inst.PostUserKeepAlive();
        }
    }

    /// <summary>
    /// 从服务器拿到引导
    /// </summary>
    /// <param name="_guide"></param>
    public void GetGuideData(string _guide)
    {
        DebugGame.LogError("登录获得到的引导指针   "+ _guide);
        // Hands the pointer received at login to GuideProp, which StartEnter later reads as
        // CurTimeLineId.
        GuideProp.Inst.GetData(_guide);
    }
    /// <summary>
    ///  开启步骤
    /// </summary>
    public void StartEnter()
    {


        // Resumes a guide from the stored pointer. It returns at once if that timeline is already
        // complete.
        int _curtimeline = GuideProp.Inst.CurTimeLineId;
        DebugGame.Log("check guide StartEnter " + GuideProp.Inst.CurTimeLineId.ToString() + " : "+ GuideProp.Inst.Check_Timeline(_curtimeline).ToString());
        if (GuideProp.Inst.Check_Timeline(_curtimeline))
        {
            return;
        }
        
        //额外检查机制

        if (_curtimeline == 0)
        {
            if (GuideProp.Inst.Check_Timeline(25) && !GuideProp.Inst.Check_Timeline(13))
            {
                if(ProsperityProp.Inst.Level == 2)
                {
                    _curtimeline = 13;
                }
            }
            
            if (!GuideProp.Inst.Check_Timeline(14))
            {
                if (ProsperityProp.Inst.Level == 7)
                {
                    _curtimeline = 14;
                }
            }
        }
        
        
        // Only these ids are re-entered on resume; any other pointer value is ignored here.
        switch (_curtimeline)
        {
            case 8:
            case 13:
            case 17:
            case 20:
            case 21:
            case 28:
                EnterGuideOnce(_curtimeline);
                break;
            case 14:
                // The chip unlock flag is set only on this resume path, not when 14 is entered
                // elsewhere.
                UIProp.Inst.IsUnlockChip2 = true;
                EnterGuideOnce(_curtimeline);
                break;                
            case 27:
                EnterGuideOnce(27);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Starts timeline _id unless guides are disabled or the timeline is already complete. Returns
    /// true only when the timeline was passed to TimelineManager. The per-id switch can set
    /// delayStartTime, the pause before the timeline plays. It can also mark the timeline finished
    /// and return false without playing it.
    /// </summary>
    public bool EnterGuideOnce(int _id)
    {
        
        if (!GameProp.Inst.IsGuideOpen)
        {
            return false;
        }

        // Timeline 13 is skipped once checkpoint level reaches 2.
        if (_id == 13)
        {
            if (CheckpointProp.Inst.GetLevel >= 2)
            {
                return false;
            }
        }
        
        // Recorded before the completion check, so the camera height is refreshed even when the
        // call later returns false.
        Guide_CameraHeight = CameraManager.Inst.gameCamera.focalLength;
         


        DebugGame.Log("check guide timelinestate " + _id.ToString() + " : " + TimelineManager.Inst.IsTimelineOn().ToString());
        // These ids keep the current UI. Every other id returns to the home screen first, even if
        // the timeline turns out to be complete.
        if(_id != 20 && _id != 21 && _id != 17
        && _id != 36 && _id != 37 && _id != 39 && _id != 40)
            UIManager.Home();

        isEnterGuide = true;
        DoTweenManager.Inst.DelayCallback(0.5f,()=>{
            isEnterGuide = false;
        });

        float delayStartTime = 0;

        // Check_Timeline true means the timeline is already finished. In that case the method
        // falls through to return false.
        if (!GuideProp.Inst.Check_Timeline(_id))
        {

            switch (_id)
            {
                // Timelines 1 and 2 play the CG with the same number and reset the guide task
                // timer state to 0.
                case 1:
                case 2:
                    {
                        TimeManager.Inst.UpdateColorCG(0);
                        TimelineManager.Inst.Start_CG(_id);
                        TaskProp.Inst.Change_GuideTask_timerState(0);
                    }
                    break;
                case 3:
                    TimeManager.Inst.UpdateColor();
                    UIEffectManager.Inst.ControlGuide(true);
                    UIManager.Show<UIGuide>(GuideReader.Lookup(304));

                    TaskProp.Inst.Change_GuideTask_timerState(0);
                    break;
                case 8:
                    SDKManager.inst.BuryThePointOnce(11);
                    break;
                case 9:
                    {
                        if (UIManager.GetTranOpen<UITask>())
                        {
                            UIManager.Hide<UITask>();
                        }

                        SDKManager.inst.BuryThePointOnce(6);
                    }
                    break;
                case 10:
                    {
                        SDKManager.inst.BuryThePointOnce(7);
                        MapManagerProp.Inst.GetDoorRoom().Change_GuidePoint_Close();
                    }
                    break;
                case 11:
                    {
                        MapManagerProp.Inst.GetDoorRoom().Change_GuidePoint_Close();
                        // Timeline 11 starts 1.5 seconds late.
                        delayStartTime = 1.5f;

                    }
                    break;
                case 13:
                    {
                        
                        UIProp.Inst.IsUnlockCheckpoint2 = true;
                        UIProp.Inst.UnlockNotice(3);
                        SDKManager.inst.BuryThePointOnce(10);
                    }
                    break;
                case 14:
                    {
                        AirDropProp.Inst.Get_NewBox_Guide();
                    }
                    break;
                case 17:
                    {
                        // The delay grows with progress. Hero 8 placed (order not -1) gives 4.41
                        // s, and cards in room 1 raise it to 5.71 s. If the hero is also level 2
                        // or more, the timeline is marked finished and skipped. For example:
                        // placed hero, one room card, level 1 gives 5.71 s.
                        HeroAttribute hero = CardManage.Inst.GetHeroAttribute(8);
                        var _roomcards = CardManage.Inst.GetRoomCard(1);
                        if (hero != null && hero.order != -1)
                        {
                            delayStartTime = 4.41f;
                            if (_roomcards.Length != 0)
                            {
                                delayStartTime = 5.71f;
                                if (hero.level >= 2)
                                {
                                    delayStartTime = 0;
                                    GuideProp.Inst.Add_Timeline_OnOver(17);
                                    return false;
                                }
                            }
                        }

                        DebugGame.Log("check guidemanager Switch_Timeline 17" + _roomcards.Length + " : " + delayStartTime + " : " + hero+" : "+(hero != null ? hero.order.ToString() : ""));
                        for (int i = 0; i < _roomcards.Length; i++)
                        {
                            DebugGame.Log("check guidemanager _roomcards " + _roomcards[i]?.ToString() );
                        }

                        // Hides the first child of effectBag_win under the UI link effect before
                        // the timeline starts.
                        UIProp.Inst.linkEffect.Find("effectBag_win").GetChild(0).gameObject.SetActive(false);
                    }
                    break;
                case 20:
                    {
                        DateHandle.Inst.GetTaskSevenDayTaskActivate(()=>{});

                    }
                    break;
                case 25:
                    {
                        UIManager.Show<UIMain2>();
                        AIManager.Inst.StartInitializerCallback_Guide();
                        Init_OnStart();
                    }
                    break;
                case 26:
                    {
                        SDKManager.inst.BuryThePointOnce(8);
                    }
                    break;
                case 27:
                {
                    //日夜时间弊端
                    if (TimeManager.Inst.H > 16 || TimeManager.Inst.H < 8)
                    {
                        AIManager.Inst.IsNightAllTime = false;
                    }
                    (MapManagerProp.Inst.GetRoom(4) as QuestTeamRoom).m_car.CarBackAni_Guide();
                    AIManager.Inst.ControlAIHumanBody(false);
                }
                    break;
                case 28:
                    // Reads four instrument menu levels and starts from the furthest reached.
                    // Machete level 2 or more finishes the timeline. Otherwise refining sends room
                    // 6 with 3.9 s, anvil sends room 6 with 3.2 s, and ticktock sends room 4 with
                    // 1.95 s. Checkpoint level above 5 gives 0.5 s, and anything else gives 0.
                    // Example: anvil 2, refining 1, machete 1 opens room 6 with a 3.2 s delay.
                    int ticktockLevel = MapManagerProp.Inst.GetRoom(4).GetInstrument(33).Menulevel;
                    int anvilLevel = MapManagerProp.Inst.GetRoom(4).GetInstrument(40).Menulevel;
                    int refiningLevel = MapManagerProp.Inst.GetRoom(6).GetInstrument(55).Menulevel;
                    int macheLevel = MapManagerProp.Inst.GetRoom(6).GetInstrument(57).Menulevel;

                    DebugGame.Log("check guide level "+ ticktockLevel +" : "+ anvilLevel + " : "+ refiningLevel + " : "+ macheLevel);
                    
                    //1240
                    if(GuideProp.Inst.CurTimeLineId != 28)
                    {
                        // Runs only when the stored pointer is not already 28. It passes 820,
                        // computed as 1240 − 420.
                        MapManagerProp.Inst.ControlMapResources(1240f - 420f,true,true);

                    }
                    if(macheLevel>=2)
                    {
                        delayStartTime = 0f;

                        GuideProp.Inst.Add_Timeline_OnOver(28);
                        return false;

                    }
                    else if (refiningLevel >= 2)
                    {
                        UIManager.Show<UIRoom>(6);
                        delayStartTime = 3.9f;
                    }
                    else if (anvilLevel >= 2)
                    {
                        UIManager.Show<UIRoom>(6);

                        delayStartTime = 3.2f;
                        
                    }
                    else if (ticktockLevel >= 2)
                    {
                        UIManager.Show<UIRoom>(4);

                        delayStartTime = 1.95f;
                        
                    }
                    else if(CheckpointProp.Inst.Level > 5)
                    {
                        delayStartTime = 0.5f;
                    }

                    break;
                case 31:
                    {
                        TempCampProp.Inst.ControlMoney("20", true, true);
                    }
                    break;
                case 32:
                    {
                        TempCampSlotMachine.Inst.ControlSlotMachine(5, true, false, true);
                    }
                    break;
                case 35:
                    {
                        TempCampAIManager.Inst.GuideControlDoor();
                    }
                    break;
                case 36:
                case 37:
                     // Deactivates the checkpoint panel's GameObject directly instead of going
                     // through UIManager.Hide.
                     if(UIManager.GetTranOpen<UICheckpoint>())
                    {
                        UIManager.GetTran<UICheckpoint>().gameObject.SetActive(false);
                    }
                    break;
                case 41:
                    {
                        TimelineManager.Inst.Start_CG(3);   
                    }
                    break;
                default: break;
            }

            // Every case that did not return reaches here; delayStartTime stays 0 unless a case
            // changed it.
            TimelineManager.Inst.Switch_Timeline(_id, delayStartTime);

            // Once 5 seconds of play have passed, any UIRoom still open 0.5 s later is hidden.
            // This includes a room opened by case 28 above.
            if(Time.time >= 5)
            {
                DoTweenManager.Inst.DelayFunction(0.5f, ()=>{
                    if(UIManager.GetTranOpen<UIRoom>())
                    {
                        DebugGame.LogBlue("Warning:There is a uiroom open!!!");
                        UIManager.Hide<UIRoom>();
                    }
                });
            }

            
            return true;
        }
        return false;
        
    }
    /// <summary>
    /// Puts the game into guide mode, hides the hint message (except for guide 8) and pauses AI
    /// animation. ExitGuide restores all three.
    /// </summary>
    public void EnterGuide(int _id)
    {
        GameProp.Inst.isGuide = true;
        if (_id != 8)
        {
            UIManager.GetTran<UIHintMessage>().gameObject.SetActive(false);
        }

        AIManager.Inst.AIAnimPasue(true);
    }
    
    /// <summary>
    /// Takes its id from the stored CurTimeLineId instead of a parameter. The steps run in this
    /// order: per-id cleanup, hide UIGuide, restore the camera, exit the actors, clear the flags,
    /// reset the pointer to 0, run per-id post steps, save.
    /// </summary>
    public void ExitGuide() //退出引导
    {
        int _id = GuideProp.Inst.CurTimeLineId;
        DebugGame.Log("check guide exitguide "+ _id);
        UIManager.Show<UIHintMessage>();
        
        CameraManager.Inst.ClearShowObj();
        
        switch (_id)
        {
            // Ids 4 to 6 leave early: no UIGuide hide, no pointer reset and no save. Control
            // passes to the branch chooser, with the pending move count discarded first.
            case 4:
            case 5:
            case 6:
                {
                    //由于有大量摄像机移动动画,会导致回调冲突,因此此处直接开启引导环节
                     moveNum = 0;
                     TimelineManager.Inst.SP_ChooseBranch(_id);
                }
                return;
            case 7:
                {
                    
                    DebugGame.Log("引导：初始化引导回调");
                    // Hides the guide marker that the 301 branch of CreatAIGuide activated.
                    MapManager.Inst.other.Find("rubbish/guide").gameObject.SetActive(false);

                    AIManager.Inst.StartInitializerCallback();
                    RandomEventManager.Inst.Callback_GetCurRandomEvent();
                    CardManage.Inst.LoadCardInfo();
                    UIManager.Show<UIMain2>();
                    
                    Inst.Recycle_GuideConstructIcon();
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(7));

                    TaskProp.Inst.Change_GuideTask_timerState(1);
                    TaskProp.Inst.Check_GuidePoint();
                    
                    UIEffectManager.Inst.ControlGuide(false);

                }
                break;
            case 9:
                {
                    TaskProp.Inst.Change_GuideTask_timerState(2);
                    TaskProp.Inst.Check_GuidePoint();
                    TimeManager.Inst.ChangeTime(23);

                    MapManagerProp.Inst.GetDoorRoom().Change_GuidePoint(true);
                    
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(28,true));
                }
                break;
            case 10:
                {
                    if (TaskProp.Inst.CurrentChapter == 2)
                    {
                        if (TaskProp.Inst.CurrentTaskDic.Count >= 1)
                        {
                            MapManagerProp.Inst.GetDoorRoom().Change_GuidePoint(true);
                        }
                    }
                }
                break;
            case 11:
                {
                    Switch_GrayShader(false);
                    
                    TaskProp.Inst.TaskComplete(1002);
                    AIManager.Inst.StartInitializerCallback();//走完流程再刷新工人

                    SDKManager.inst.BuryThePointOnce(9);
                    
                    // Jumps the touch controller to a fixed point with value 32, then tweens the
                    // camera there back to the recorded height over 1.5 s.
                    CameraManager.Inst.touch.ChangeMovePosition(new Vector3(3.4f,0,109.4f ),32);
                    DoTweenManager.Inst.CameraMoveTweenOpen(new Vector3(3.4f,0,109.4f),Guide_CameraHeight,1.5f);
                    
                    if (TaskProp.Inst.CurrentChapter == 2)
                    {
                        if (TaskProp.Inst.CurrentTaskDic.Count >= 1)
                        {
                            MapManagerProp.Inst.GetDoorRoom().Change_GuidePoint(true);
                        }
                    }
                }
                break;
            case 13:
                {
                    // The bounds are exclusive: TimeFloat 7.75 or 17 exactly does not refresh
                    // refugees.
                    if (TimeManager.Inst.TimeFloat > 7.75f && TimeManager.Inst.TimeFloat < 17f)
                    {
                        //游民难民冲突
                        AIManager.Inst.RefreshRefugees(false);
                    }

                    SDKManager.inst.BuryThePointOnce(12);
                    
                }
                break;            
            case 14:
                {

                    
                    SDKManager.inst.BuryThePointOnce(16);

                }
                break;
            case 17:
                {
                    SDKManager.inst.BuryThePointOnce(14);
                    GlobalNotifier.Notify(EventProp.ProsperityEvent.Name, new EventProp.ProsperityEvent(2));

                }
                break;
            case 21:
                {
                    MapManagerProp.Inst.GetGuardRoom().UpdateReceiveButton();

                    SDKManager.inst.BuryThePointOnce(15);
                }
                break;
            case 22:
                {
                    UIManager.Show<UIMain2>();
  
                }
                break;
            case 25:
                {
                    {
                        if (MapManagerProp.Inst.GetRoom(2) is TowerRoom)
                        {
                            (MapManagerProp.Inst.GetRoom(2) as TowerRoom).Change_GuidePoint(true);
                        }

                        if (MapManagerProp.Inst.GetRoom(3) is TowerRoom)
                        {
                            (MapManagerProp.Inst.GetRoom(3) as TowerRoom).Change_GuidePoint(true);
                        }
                    }
                    TaskProp.Inst.OneKeyCompleteChapter();//第一章
                    DoTweenManager.Inst.DelayFunction(1,()=>{GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(24));});
                    DoTweenManager.Inst.DelayFunction(2.7f,()=>{GlobalNotifier.Notify(EventProp.UITaskUpdate.Name, new EventProp.UITaskUpdate(0));});
                    
                }
                break;
            case 28:
                {
                    UIManager.Show<UIMain2>();
                    // _iscom is captured before 27 is marked finished. Exiting at TimeFloat 20
                    // with 27 unfinished marks it done and shows AI bodies. At TimeFloat 12 it
                    // marks 27 done, but bodies stay as they are.
                    bool _iscom = GuideProp.Inst.Check_Timeline(27);
                    //该时间线结束时,如果时间不是老鼠回来的时间,那么该事件将不会被执行,因此此处会有
                    if (!_iscom)
                    {
                        GuideProp.Inst.Add_Timeline_OnOver(27);
                    }
                    DoTweenManager.Inst.DelayFunction(1,()=>
                    {
                        AIManager.Inst.CarComeBackExit();
                    });
                    if (TimeManager.Inst.TimeFloat < 9 || TimeManager.Inst.TimeFloat >= 16 || _iscom)
                    {
                        AIManager.Inst.ControlAIHumanBody(true);
                            
                    }

                }
                break;
            case 29:
                {
                    DebugGame.Log("check guide guidemanager " + MapManagerProp.Inst.End_ProfitPerHour);
                    DoTweenManager.Inst.UITween_Ueattifly(0, 500f);
                }
                break;
            case 30:
                {
                    // Marks 30 finished only if it is not already recorded.
                    if (!GuideProp.Inst.Check_Timeline(30))
                    {
                        GuideProp.Inst.Add_Timeline_OnOver(30);
                    }
                }
                break;
            default: break;

        }

        UIManager.Hide<UIGuide>();
        // Guides 21 and 14 skip the UIMain2 refresh event.
        if (_id != 21 && _id != 14)
        {
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3,true));
        }
        //检查是否玩家打开界面再退出引导
        GuideProp.Inst.Check_Timeline(_id);
        DoTweenManager.Inst.CameraMoveTween_Guide_Focus(false); //取消暂停

        
        TimelineManager.Inst.SetDialog_Over(false);//防止鸽了后强制进入对话后层没退出的bug
        DebugGame.LogYellow("check guide 退出引导   "+_id);

        //退出引导对象

        var list = new List<string>(aiGuideList.Keys);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            aiGuideList[list[i]].Exit();
        }


        // Clears both the game-wide guide flag and the local entry guard in one assignment.
        GameProp.Inst.isGuide = isEnterGuide = false;

        
        

        mainAIGuide = null;
        AIManager.Inst.AIAnimPasue(false);
        
        //退出引导之后,归零
        GuideProp.Inst.Add_Timeline(0);


        switch (_id)
        {
            case 11:
            {
                //2023/1/6 测试避免出现BUG
                TimeManager.Inst.ChangeTime(7);
            }
                break;
            case 17:
            {
                
                DebugGame.Log("引导：弹出礼包");
                DebugGame.Log("TODO :关闭礼包的时候执行回调");



            }
                break;
            default:break;
        }

        MapManagerProp.Inst.SetDateGuide();
        //结束标记点存档
        {
            // Saves the end of the guide. 19 and the default both refresh the keep timer, 25 posts
            // keep-alive with false, and 32 and 35 post the activity keep-alive.
            switch (_id)
            {
                case 19:
                    {
                        DateHandle.Inst.KeepTimeCalculateRefresh();
                    }
                break;
                case 25:
                    {
                        DateHandle.Inst.PostUserKeepAlive(false);
                    }
                break;
                case 32:
                case 35:
                    {
                        TempCampProp.Inst.PostActivityKeepAlive();
                    }
                break;
                default:
                {
                    DateHandle.Inst.KeepTimeCalculateRefresh();
                }
                    break;
            }
        }

        // Runs after every exit that reaches this point, which excludes ids 4 to 6.
        ShopManager.Inst.OpenPopUpUI();

    }

    /// <summary>
    /// The list is created on first use, so Recycle_GuideConstructIcon must handle it still being
    /// null.
    /// </summary>
    public void Add_guide_constructicon(GameObject _obj)
    {
        if(guide_constructicon == null)
        {
            guide_constructicon = new List<GameObject>();
        }
       guide_constructicon.Add(_obj);
    }
    /// <summary>
    /// Private; ExitGuide case 7 calls it. Each icon is returned with pool id 25 before the list is
    /// cleared, and nothing happens if no icon was ever added.
    /// </summary>
    void Recycle_GuideConstructIcon()
    {
        if (guide_constructicon != null)
        {
            for (int i = guide_constructicon.Count - 1; i >= 0; i--)
            {
                UIProp.Inst.RecycleVertex(25, guide_constructicon[i]);
            }

            UIProp.Inst.Recycle_GuideConstructIcon();

            guide_constructicon.Clear();
        }

    }


    /// <summary>
    /// Move_AI holds entries separated by ';', each "name,startPos". For example, "a,3;b,5" creates
    /// a at 3 and b at 5. Every entry spawns a character through the other overload, which yields
    /// null for a name already in use.
    /// </summary>
    public void CreatAIGuide(Guide _guide)
    {
        var json = _guide.Move_AI.Split(';');
       

            for (int i = 0; i < json.Length; i++)
            {
                var cur = json[i].Split(',');
                var ainame = cur[0];
                var pos = cur[1];
            var curguideID = _guide.ID;
            var guideAI = CreatAIGuide(false, ainame, pos, curguideID);
    
            //判断引导要不要加速
            if ((curguideID >= 419 && curguideID <= 422) || curguideID == 617 )
            {
                if (guideAI != null) {guideAI.ChangeGuideSpeed();}
            }

                    // Only the first entry can become the main, camera-followed character. If its
                    // name was a duplicate, mainAIGuide keeps its earlier value.
                    if (i == 0)
                    {
                        if (guideAI != null)
                        {
                            mainAIGuide = guideAI;
                            if (mainAIGuide != null) mainAIGuide.isCameraFollow = true;
                        }
                    }
            }

        // Guide 301 adds four cleaners from "name,int,path" records. These skip Check_AIGuide, so
        // the names must not already be in aiGuideList, because Dictionary.Add throws on a
        // duplicate key.
        if (_guide.ID == 301)
        {
            DebugGame.Log("引导：301创建一批打扫人物");
            List<string> cleanManAllList = new List<string>();
            cleanManAllList.Add("refugees4,7,clean_11");
            cleanManAllList.Add("refugees6,7,clean_10");
            cleanManAllList.Add("refugees8,7,clean_8");
            cleanManAllList.Add("refugees12,7,clean_9");

            foreach (var item in cleanManAllList)
            {
                var jsondata = item.Split(',');
                GameObject _gobj= GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_normal, jsondata[0],true);
                _gobj.transform.SetParent(AIManager.Inst.Tran);
                AIGuide a = new AIGuide();
                a.Born(_gobj.transform,_guide.ID);
                a.BornStartPosClean(int.Parse(jsondata[1]),jsondata[2]);
                aiGuideList.Add(jsondata[0], a);

            }
            
            // Rubbish children are named "<roomKey>_<n>". Each "_1" child and its "_2" sibling,
            // with all their children, are shown only if BaseRoomDic contains the key; "guide" is
            // always shown. For example, "5_1" with room 5 built shows both 5_1 and 5_2.
            Transform _trangu = MapManager.Inst.other.Find("rubbish");
            _trangu.gameObject.SetActive(true);
            
            var _basedic = MapManagerProp.Inst.BaseRoomDic;
            
            foreach (Transform _tran in _trangu)
            {

                if (_tran.name != "guide")
                {
                    string[] _stra = _tran.name.Split('_');
                    if (_stra[1] == "1")
                    {
                        int _key = int.Parse(_stra[0]);
                        bool _iscontain = _basedic.ContainsKey(_key);
                        _tran.gameObject.SetActive(_iscontain);
                        foreach (Transform _itran in _tran)
                        {
                            _itran.gameObject.SetActive(_iscontain);
                        }


                        Transform _itran1 = _trangu.Find(_key + "_2");
                        _itran1.gameObject.SetActive(_iscontain);

                        foreach (Transform _itran in _itran1)
                        {
                            _itran.gameObject.SetActive(_iscontain);
                        }
                    }

                }
                else
                {
                    _tran.gameObject.SetActive(true);
                }
                
            }
            
        }

    }

    /// <summary>
    /// Closes the boss and card hero and nulls their fields, so a second call skips them, then
    /// removes the jeep.
    /// </summary>
    public void CloseZombieWaveShow()
    {
                    //针对特殊僵尸的判断,可以消失的必须在这里提前关闭
        if (zombieBoss != null)
        {
            zombieBoss.Exit();
            zombieBoss = null;
        }
        if (cardHero != null)
        {
            cardHero.CloseBody();
            cardHero = null;
        }
        
        JeepRoadbackDestory();
    }

    /// <summary>
    /// 添加一个引导人物
    /// 如果不是卡牌家族人,写普通家族人
    /// </summary>
    /// <param name="_isCard">是否是卡牌家族</param>
    /// <param name="_name">AI名字</param>
    /// <param name="_startPos">开始路径点id</param>
    /// <param name="_guideID"></param>
    public AIGuide CreatAIGuide(bool _isCard, string _name, string _startPos,int _guideID)
    {
        if(Check_AIGuide(_name)){
            return null;
        }
        ABProjectEnum _ab = _isCard ? ABProjectEnum.resource_prefab_human_card: ABProjectEnum.resource_prefab_human_normal;
        var obj = GameProp.Inst.ABCreatObj(_ab, _name,true);
        obj.transform.SetParent(AIManager.Inst.Tran);
        AIGuide a = new AIGuide();
        a.Born(obj.transform,0);
        a.BornStartPos(_startPos,aiGuideList.Count,_guideID);
        a.Tran.name = _name;
        DebugGame.Log("check guide CreatAIGuide " + _name);
        aiGuideList.Add(_name, a);
        return a;
    }
    /// <summary>
    /// 检查引导人物是否存在
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    bool Check_AIGuide(string _name)
    {
        return aiGuideList.ContainsKey(_name);
    }
    /// <summary>
    /// 通过传入对象删除
    /// </summary>
    /// <param name="_ai"></param>
    public void RecycleAIGuide(AIGuide _ai)
    {
        // Relies on the transform name matching the dictionary key; CreatAIGuide(bool, ...) sets
        // that name.
        aiGuideList.Remove(_ai.Tran.name);
    }

    /// <summary>
    /// 非自动化
    /// 通过ID删除
    /// </summary>
    /// <param name="_name"></param>
    public void RecycleAIGuideWithPara(string _name)
    {
        DebugGame.Log("check guide RecycleAIGuideWithPara "+_name);
        // Calls Exit on the named character if present; it does not remove the entry from
        // aiGuideList here.
        if (aiGuideList.ContainsKey(_name))
        {
            aiGuideList[_name].Exit();
        }
    }
    
    public void ChangeTargetPoint(string _name, string _endPos, bool _isattitude = false)
    {
        DebugGame.Log("check guide ChangeTargetPoint "+_name+":"+_endPos + " : "+ aiGuideList.Count);
        // Every issued move raises moveNum, and the matching ChangeTargetPointEnd lowers it.
        aiGuideList[_name].ChangeTargetPoint(_endPos);
        moveNum++;
    }

    /// <summary>
    /// 处理ai回调
    /// </summary>
    public void ChangeTargetPointEnd()
    {
        // Example: three moves issued gives 3, and the third end call reaches 0 and resumes the
        // director. A surplus end call goes to −1, does not replay, and is clamped back to 0.
        moveNum--;
        if (moveNum == 0)
        {
            TimelineManager.Inst.MDirector.Play();
            DebugGame.Log("check guide 该执行回调方法了");
        }
        DebugGame.Log("check guide ChangeTargetPointEnd " + moveNum);
        if (moveNum < 0)
        {
            moveNum = 0;
        }
    }

    public void AIHumanAnim(string _name, AnimType _type)
    {
        aiGuideList[_name].ChangeAnim(_type);
    }
    /// <summary>
    /// Stops the main guide's camera follow when guide characters exist, then starts a late camera
    /// shake and a 1.2 s sequence whose callback only logs.
    /// </summary>
    public void CameraVibration()
    {
        if (aiGuideList.Count > 0)//引导里面没有人的情况
        {
            if (mainAIGuide.isCameraFollow)
            {
                mainAIGuide.isCameraFollow = false;
            }
        }

        CameraManager.Inst.CameraLateVibration(false);
        SeqCallback seqcb = new SeqCallback();
        var _seq = seqcb.GetSeq(1.2f,(() =>
            {
                DebugGame.Log("执行屏幕震动回调方法");

            }
            ));
    }

    public void GetDirector(int _id, System.Action _action)
    {
        
    }

    /// <summary>
    /// Returns false only when the language entry exists and its ImgState is 1; a missing entry
    /// counts as on.
    /// </summary>
    public bool Check_GuideLanguageOn(int _guideLanguageId)
    {
        var guide = GuideLangueReader.Lookup(_guideLanguageId);
        if (guide != null)
        {
            DebugGame.Log("check uiguide Check_GuideLanguageOn "+_guideLanguageId.ToString() + " : " + guide.ImgState);
            if (guide.ImgState == 1)
            {
                return false;
            }
            return true;
        }

        return true;
    }

    /// <summary>
    /// The gray shader is turned on in chapter 0 before 25 is finished, throughout chapter 1, and
    /// in chapter 2 until 11 is finished. Once 25 is done, the tower guide points on rooms 2 and 3
    /// are also shown. The time manager updates only in chapter 2. Chapter 2 with 11 done does
    /// nothing.
    /// </summary>
    void Init_OnStart()
    {
        if ((TaskProp.Inst.CurrentChapter == 0 && GuideProp.Inst.Check_Timeline(25) == false) ||//第一章没有完成25引导
            TaskProp.Inst.CurrentChapter == 1 || 
           (TaskProp.Inst.CurrentChapter == 2 && !GuideProp.Inst.Check_Timeline(11)))
        {
                Switch_GrayShader(true);

                if (GuideProp.Inst.Check_Timeline(25))
                {
                    if (MapManagerProp.Inst.GetRoom(2) is TowerRoom)
                    {
                        (MapManagerProp.Inst.GetRoom(2) as TowerRoom).Change_GuidePoint(true);
                    }

                    if (MapManagerProp.Inst.GetRoom(3) is TowerRoom)
                    {
                        (MapManagerProp.Inst.GetRoom(3) as TowerRoom).Change_GuidePoint(true);
                    }
                }

                TimeManager.Inst.SetIsUpdate(TaskProp.Inst.CurrentChapter == 2);
        }
    }

    /// <summary>
    /// Turning it on grays the listed paths, root children from index 3 up, the map body and the
    /// discovery car. It also makes the LED texts black and hides the laundry, meal and "add"
    /// objects. Turning it off restores all of these.
    /// </summary>
    void Switch_GrayShader(bool _isopen)
    {
            foreach (var item in Guide_Switch_GrayShader)
            {
                Switch_SingleGrayShader(MapManager.Inst.other, _isopen,item);
            }

            //5层后其他建筑
            for (var i = 3; i < MapManager.Inst.root.childCount; i++)
            {
                Switch_SingleGrayShader(MapManager.Inst.root.GetChild(i), _isopen);
            }
            Switch_SingleGrayShader(MapManager.Inst.body, _isopen);
            Switch_SingleGrayShader(AIManager.Inst.Tran, _isopen,"discoverycar_1/discoverycar");
            
            
            UIEffectManager.Inst.transform.Find("other2/led1/Text").GetComponent<Text>().color =
                _isopen ? Color.black : Color.white;
            UIEffectManager.Inst.transform.Find("other2/led2/Text").GetComponent<Text>().color =
                _isopen ? Color.black : Color.white;
            
            //其他景象
            UIEffectManager.Inst.transform.Find("other2/laundry1").gameObject.SetActive(!_isopen);
            UIEffectManager.Inst.transform.Find("other2/laundry2").gameObject.SetActive(!_isopen);
            UIEffectManager.Inst.transform.Find("other2/meal").gameObject.SetActive(!_isopen);
            
            
            
            MapManager.Inst.other.Find("add").gameObject.SetActive(!_isopen);
            DebugGame.Log("check guide other "+MapManager.Inst.other.Find("add").gameObject.activeSelf);
    }

    /// <summary>
    /// An empty path applies to the parent itself. Reading Renderer.material gives each renderer
    /// its own material instance, so "_Zhihui" (1 on, 0 off) changes per renderer rather than on
    /// the shared asset.
    /// </summary>
    void Switch_SingleGrayShader(Transform _parent, bool _isopen, string _path = "")
    {
        Transform _tran = _parent.Find(_path);
        if (_path == "")
        {
            _tran = _parent;
        }
        var _group = _tran.GetComponentsInChildren<Renderer>();//mainobj backobj property
        foreach (var _renderer in _group)
        {
            _renderer.material.SetFloat("_Zhihui", _isopen ? 1 : 0);
        }
    }
    public void Set_UIOvertag(GameObject _obj)
    {
        uiguide_dialog_overTag = _obj;
    }

    /// <summary>
    /// Turning it off is always applied. Turning it on is skipped when the tag is already active.
    /// </summary>
    public void Switch_overtag(bool _isOn)
    {
        if (uiguide_dialog_overTag == null)
        {
            return;
        }
        if (_isOn == true && uiguide_dialog_overTag.activeSelf == true)
        {
            return;
        }
        uiguide_dialog_overTag.SetActive(_isOn);
    }

    public bool IsGuideRecruitment1()
    {
         // Casts room 37 to DiningRoom and inverts its own recruitment check.
         return !(MapManagerProp.Inst.GetRoom(37) as DiningRoom).IsGuideRecruitment1();
    }

    public bool IsGuideCheckpoint()
    {
        int _curLevel = CheckpointProp.Inst.Level;
        DebugGame.LogError("检查当前进入等级" + _curLevel);
        // True only at checkpoint levels 1 and 3.
        List<int> _list = new List<int>() {1,3};
        return _list.Contains(_curLevel);
    }

    #region 僵尸引导

    //引导中的僵尸1
    public List<AIGuideZombies> allGuideZombieList;
    /// <summary>
    /// Spawns guide zombies at the positions AIManager supplies, then hides road dots 7 to 10.
    /// </summary>
    public void EnterGuideZombie2()
    {
        {

            List<Vector3> allVe = AIManager.Inst.GetZombiesListPosList();
            
            CreatAllZombie(allVe);
            ControlRoadbackSwitch(false);
        }
    }

    public void EnterGuideZombie1()
    {
        // Hides up to two "7_" objects before spawning. The string is split on ';' between points
        // and ',' between coordinates, giving one zombie per position.
        ChangeOpen(false);
        List<Vector3> allVe = PublicFunction.SplitStringToVector3(
            "5.2428,0.07,148.34;0.86433,0.07,127.76;-0.15,0.07,149.25;-3.22,0.07,148.98;-2.0986,0.07,149.79;1.81,0.07,131.14;4.5353,0.07,129.76;5.85,0.07,130.61;0.44,0.07,152.2;-8.33,0.06999999,129.27;4.63,0.07,149.07;-6.63,0.07,132.39;-1.2,0.07,129.73;-4.09,0.07,127.53;2.8088,0.07,149.47;-0.4484,0.07,133.89;-5.2,0.07,133.6;-7.94,0.07,136.78;-9.94,0.07,148.73;-2.6726,0.07,132.26;6.55,0.07,132.88;-5.31,0.07,140.12;6.89,0.07,150.88;4.63,0.07,135.94;10.4,0.07,135.27;0.93532,0.07,150.18;4.29,0.07,126.14;9.12,0.07,127.18;-2.09,0.07,134.49;-3.7593,0.07,137.43;-0.87,0.07,137.44;-9.55,0.07,134.65;1.31,0.07,135.86;3.4125,0.07,136.9;-6.33,0.07,138.91;-6.34,0.07,143.66;-4.48,0.07,139.4;-5.09,0.07,135.09;3.43,0.07,138.77;6.65,0.07,139.39;2.59321,0.07,139.62;-0.05,0.07,138.6;-4.58,0.07,140.93;-7.8,0.07,140.12;-0.69,0.07,140.83;1.1949,0.07,141.73;4.5612,0.07,140.53;2.9588,0.07,142.27;-3.6,0.07,141.86;-6.86,0.07,141.78;-8.33,0.07,142.52;-5.12,0.07,143.48;-2.41,0.07,143.27;0.89,0.07,142.84;1.29,0.07,144.65;4.45,0.07,143.7;3.42,0.07,144.69;-2.96,0.07,144.23;-1.32,0.07,145.12;0.1582999,0.07,146.16;1.31121,0.07,146.37;4.74,0.07,146.23;-4.93,0.07,145.66;-3.03,0.07,146.68;-1.48,0.07,146.88;6.0008,0.07,141.53;7.55,0.07,135.49;7.23,0.07,138.13;-2.32,0.07,150.99;-3.3607,0.07,150.46;-5.27,0.07,128.67;-5.9009,0.07,148.16;-3.44,0.07,147.94;-8.98,0.07,149.6;-0.5697,0.07,147.95;2.1,0.07,147.9;3.64,0.07,145.61;6.3645,0.07,146.92;-6.88,0.07,148.74;1.11,0.07,148.34;3.6354,0.07,148;3.5945,0.07,150.51;1.68,0.07,150.71;-6.3998,0.07,150.23;-5.03,0.07,151.22;5.82,0.07,149.53;4.65,0.07,150.82;-0.11,0.07,151.04;-8.55,0.07,151.1;3.2904,0.07,152.38;-10.03,0.07,124.94;-0.5232443,0.06999999,153.9716;4.959315,0.06999999,152.2471;-3.432526,0.06999999,152.9548;-2.544798,0.06999999,154.0158;4.154189,0.06999999,154.9728;2.290562,0.06999999,154.9125;0.3,0.06999999,155.14;-1.229471,0.06999999,151.3472;-5.7,0.06999999,152.27;-3.4,0.06999999,151.76;-0.6103091,0.06999999,152.6084;1.989675,0.06999999,153.2165;4.927713,0.06999999,154.4159;6.364206,0.06999999,153.3155;0.9218664,0.06999999,153.3995;-6.921081,0.06999999,151.822;3.453322,0.06999999,153.691;-3.932925,0.06999999,154.3548;-6.822107,0.06999999,153.3844;23.81145,0.06999999,114.9222;26.14054,0.06999999,111.567;14.80664,0.06999999,117.9132;18.13647,0.06999999,116.8038;16.62516,0.06999999,114.149;17.41001,0.06999999,112.7944;16.76341,0.06999999,127.0229;19.79676,0.06999999,125.1727;16.87503,0.06999999,119.879;14.81863,0.06999999,122.8729;20.99339,0.06999999,118.9253;20.93559,0.06999999,123.6854;24.24546,0.06999999,126.267;19.47382,0.06999999,121.2264;19.64317,0.06999999,111.9845;22.79319,0.06999999,113.753;13.02146,0.06999999,114.5706;13.82455,0.06999999,109.6957;21.67277,0.06999999,120.5357;24.69073,0.06999999,122.0596;24.55975,0.06999999,119.1732;22.87527,0.06999999,117.0729;26.29435,0.06999999,124.555;26.69354,0.06999999,122.6833;22.41842,0.06999999,123.5028;25.67836,0.06999999,114.8135;26.56818,0.06999999,115.6078;25.67836,0.06999999,118.2976;27.93692,0.06999999,118.828;28.74387,0.06999999,116.9015;27.38109,0.06999999,113.5977;29.19719,0.06999999,115.1133",
            ';',',');
        
        CreatAllZombie(allVe);
    }

    void CreatAllZombie(List<Vector3> _allVe)
    {
        // Each zombie gets a new id from AIManager, an AIGuideZombies component and a spot in
        // allGuideZombieList, which ExitGuideZombie later empties.
        foreach (var _ve in _allVe)
        {
            var _go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(1), true);
            var _ai = _go.AddComponent<AIGuideZombies>();
            _ai.transform.SetParent(AIManager.Inst.Tran);
            _ai.Born(_ve);
            allGuideZombieList.Add(_ai);
        }
    }
    ///点击后一键移动僵尸
    public void ClickMoveAllZombie()
    {
        // Walks backward so that a zombie removed through RemoveAIGuideZombie during ChangeMove
        // does not shift the ones not yet visited.
        for (int i = allGuideZombieList.Count - 1; i >= 0; i--)
        {
            allGuideZombieList[i].ChangeMove();
        }
    }
    public void RemoveAIGuideZombie(AIGuideZombies _ai)
    {
        allGuideZombieList.Remove(_ai);
    }

    public void ExitGuideZombie1()
    {
        // Reopens the objects hidden on entry and turns part of the crowd into real zombies. It
        // then hides the lion, places pooled zombie15 as the boss at a fixed pose and moves the
        // camera there.
        ChangeOpen(true);
        ExitGuideZombie(true);
        
           //狮子
        Transform _tran1 = TimelineManager.Inst.Tran.parent.Find("TimelineManager 1/boss_lion");
        if (_tran1 != null)
            _tran1.gameObject.SetActive(false);
        
        
        
        var _go = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie15");
        _go.transform.position = new Vector3(0.08f,0.07f,138.269f);
        _go.transform.rotation = Quaternion.Euler(new Vector3(-90,0,-177.19f));
        
        
        _go.transform.SetParent(AIManager.Inst.Tran);
        AIZombiesGuideBoss _ai = new AIZombiesGuideBoss();
        _ai.Born(_go.transform,15);
        AIManager.Inst.AddZombie(_ai);
        zombieBoss = _ai;
        
        CameraManager.Inst.touch.ChangeMovePosition(new Vector3(14.30963f, 0f, 103.2589f),36);
        DoTweenManager.Inst.CameraMoveTweenOpen(new Vector3(14.30963f, 0f, 103.2589f),Guide_CameraHeight,1f);
    }

    void ChangeOpen(bool _isOpens)
    {
            // _isC flips on each child whose name contains "7_", so only the 1st, 3rd and so on
            // are set. The loop stops after the second one set. Given matches A, B, C and D, A and
            // C change, and the loop returns at C.
            bool _isC = false;
            int _num = 0;
            foreach (Transform _tran in AIManager.Inst.Tran)
            {
                if (_tran.name.Contains("7_"))
                {
                    _isC = !_isC;
                    if (_isC)
                    {
                        _num++;
                        _tran.gameObject.SetActive(_isOpens);
                        if (_num >= 2) return;
                    }
                }
            }

    }

    //引导中的僵尸2
    public AIZombiesGuideBoss zombieBoss;
    public AICardHeroGuide cardHero;
    public void ExitGuideZombie2()
    {
        // Removes the guide zombies without converting any. It then spawns card hero 25 at a fixed
        // pose, adds the jeep, shows road dots 7 to 10, moves the camera and sets time with
        // ChangeTime(3, 40).
        ExitGuideZombie(false);
        Transform _tran = TimelineManager.Inst.Tran.parent.Find("TimelineManager 2/TestMarkisa_Cloak");
        var _go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_card, "cardHero25",true);
        _go.transform.position = new Vector3(1.96f, 0.04f, 115.188f);
        _go.transform.rotation = Quaternion.Euler(new Vector3(0, 5.351f , 0f));
        _go.transform.SetParent(AIManager.Inst.Tran);
        
        AICardHeroGuide _ai = new AICardHeroGuide();
        _ai.Born(_go.transform,25);
        AIManager.Inst.ControlHumanList(_ai, true);

        cardHero = _ai;
        JeepRoadbackCreat();
        ControlRoadbackSwitch(true);
            
        DoTweenManager.Inst.CameraMoveTweenOpen(new Vector3(2f, 0f, 120f),Guide_CameraHeight,1f);
        
        TimeManager.Inst.ChangeTime(3,40);
    }

    private GameObject jeepRodabackObj;

    public void JeepRoadbackCreat()
    {
        var _gobj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_timeline_guide,"Jeep_Roadback",true);
        _gobj.transform.SetParent(AIManager.Inst.Tran);
        jeepRodabackObj = _gobj;
    }
    
    public void JeepRoadbackDestory()
    {
        if (jeepRodabackObj != null)
        {
            GameObject.Destroy(jeepRodabackObj);
        }
    }
    public void ControlRoadbackSwitch(bool _isOpen)
    {
        // Toggles the children named "7" to "10" under root path "1/dot"; Find on a missing name
        // returns null.
        Transform _tran = MapManager.Inst.root.Find("1/dot");
        List<string> _list = new List<string>();
        _list.Add("7");
        _list.Add("8");
        _list.Add("9");
        _list.Add("10");

        foreach (var _path in _list)
        {
            _tran.Find(_path).gameObject.SetActive(_isOpen);
        }
    }
    
   
    
    
    public void HourToBroadcast(float _h)
    {
        // At hour 0, the boss is told to move if one exists.
        if(_h == 0)
        {
            if(zombieBoss!= null)
            {
                zombieBoss.Move();
            }
        }
    }

    /// <summary>
    /// With _isCreat, indices divisible by 3 inside AIManager's region spawn a real zombie at their
    /// position before being destroyed. With 10 zombies, indices 9, 6, 3 and 0 are checked. The
    /// list is cleared afterwards.
    /// </summary>
    private void ExitGuideZombie(bool _isCreat)
    {
        for (int i = allGuideZombieList.Count-1; i >=0;i--)
        {
            GameObject _obj = allGuideZombieList[i].gameObject;
            if (_isCreat && i % 3 == 0 && AIManager.Inst.IsWithinRegion(_obj.transform.position))
            {
                AIManager.Inst.CreatAIZombie(_obj.transform);
            }
            
            GameObject.Destroy(_obj);
        }
        allGuideZombieList.Clear();
    }
    #endregion

    #region 现代燃木工坊

    public bool Isguide2702;

    public void Updata_Guide2702()
    {
        // Follows the car's first child with touch value 36 while the car requests camera follow.
        if (MainAICar != null && MainAICar.isCameraFollow)
        {
            var _pos = MainAICar.Tran.GetChild(0).position;
            CameraManager.Inst.touch.ChangeMovePosition(_pos,36);
        }
    }

    public void SetMainaicar(AICar _car)
    {
        DebugGame.Log("check guide SetMainaicar "+_car);
        mainAICar = _car;
        
        
        
    }
    #endregion
}
