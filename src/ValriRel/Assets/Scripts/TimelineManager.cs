/*
 * Drives the game's guide and cutscene playback through Unity Timeline directors and additively
 * loaded CG scenes. A main director on the transform passed to Awake plays most guide timelines by
 * swapping in an asset named from the timeline id. Ids 9, 10 and 11 instead play on three prefab
 * instances that are created only on first access, with only one of the four objects left active.
 * A separate director found by name plays branch timelines whose wrap mode depends on the branch
 * index. Flags set by other code decide which branch timelines the Check methods start, and
 * MDirector picks whichever director is currently active for pause and resume.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;

public class TimelineManager
{
    /// <summary>
    /// Taken from the shared Singleton holder, so every caller uses one manager.
    /// </summary>
    public static readonly TimelineManager Inst = Singleton<TimelineManager>.Inst;

    // 动画控制
    public Transform Tran;
    Transform tran1;
    Transform tran2;
    Transform tran3;
    /// <summary>
    /// Lazily instantiates the first prefab under the "Main" object and caches its director in
    /// mDirector1, so mDirector1 is null until this getter has run once.
    /// </summary>
    public Transform Tran1
    {
        get
        {
            if (tran1 == null)
            {
                tran1 = GameProp.Inst.ABCreatAllObj(ABProjectEnum.resource_timeline_guide, "TimelineManager 1").transform;
                tran1.SetParent(GameObject.Find("Main").transform);
                mDirector1 = tran1.GetComponent<PlayableDirector>();
            }
            return tran1;
        }
    }
    /// <summary>
    /// Unlike Tran1, the second instance is deactivated as soon as it is created, so the first
    /// access never starts its timeline.
    /// </summary>
    public Transform Tran2
    {
        get
        {
            if (tran2 == null)
            {
                tran2 = GameProp.Inst.ABCreatAllObj(ABProjectEnum.resource_timeline_guide, "TimelineManager 2").transform;
                tran2.SetParent(GameObject.Find("Main").transform);
                mDirector2 = tran2.GetComponent<PlayableDirector>();
                tran2.gameObject.SetActive(false);
            }
            return tran2;
        }
    }
    public Transform Tran3
    {
        get
        {
            if (tran3 == null)
            {
                tran3 = GameProp.Inst.ABCreatAllObj(ABProjectEnum.resource_timeline_guide, "TimelineManager 3").transform;
                tran3.SetParent(GameObject.Find("Main").transform);
                mDirector3 = tran3.GetComponent<PlayableDirector>();
                tran3.gameObject.SetActive(false);
            }
            return tran3;
        }
    }


    Animator mAni;
    PlayableDirector mDirector;

    PlayableDirector mDirector1;
    PlayableDirector mDirector2;
    PlayableDirector mDirector3;

    /// <summary>
    /// Returns the first active director in the order main, 1, 2, 3; for example, with the main
    /// object off and instance 2 on, mDirector2 is returned. If none is active it falls back to the
    /// main director.
    /// </summary>
    public PlayableDirector MDirector
    {
        get
        {
            if (mDirector.gameObject.activeSelf == true)
            {
                return mDirector;
            }
            if (mDirector1 != null && mDirector1.gameObject.activeSelf == true)
            {
                return mDirector1;
            }
            if (mDirector2 != null && mDirector2.gameObject.activeSelf == true)
            {
                return mDirector2;
            }
            if (mDirector3 != null && mDirector3.gameObject.activeSelf == true)
            {
                return mDirector3;
            }
            return mDirector;
        }
    }
    Transform subTran;
    PlayableDirector subDirector;


    SignalReceiver mSignalReceiver;


    // 标记上一个时间轴
    int lastTimelineId;


    // 判断第一个引导是否结束
    public bool isGuide101_Over = false;
    // 判断第二个引导是否结束
    public bool isGuide102_Over = false;
    // 判断第三个引导是否结束
    public bool isGuide103_Over = false;
    // 判断第二个引导是否结束
    bool[] isGuide2_Over = new bool[2];


    /// <summary>
    /// 激活引导
    /// </summary>
    /// <param name="_tran"></param>
    public void Awake(Transform _tran)
    {
        Tran = _tran;

        // Instantiates the preload object from the guide bundle; the returned object is not kept.
        GameProp.Inst.ABCreatAllObj(ABProjectEnum.resource_timeline_guide, "preload");
        mAni = _tran.GetComponent<Animator>();
        mDirector = _tran.GetComponent<PlayableDirector>();

        Tran.Find("GameMove").gameObject.SetActive(false);
    }
    public void Start()
    {
    }
    public void Start_CG(int _id)
    {
        // The mask is shown, hidden after one second, then shown again below and hidden when the
        // scene finishes loading, so it covers both the delay and the load.
        UIManager.Show<UIMask>();


        DoTweenManager.Inst.DelayFunction(1.0f, () =>
        {
            UIManager.Hide<UIMask>();
        });

        UIManager.Hide<UIMain2>();

        // Any id other than 2 or 3 loads the scene named "CG"; End_Cg unloads the scene name
        // matching each id.
        string name = "CG";
        switch (_id)
        {
            case 2:
                name = "CG2";
                break;
            case 3:
                UIManager.GetTran<UIMain>().gameObject.SetActive(false);

                TimeManager.Inst.UpdateColorCG(0);
                name = "CG3";
                break;
        }

        UIManager.Show<UIMask>();

        // GetScene is called with the same name before the scene is loaded additively by that
        // name.
        GameProp.Inst.GetScene(ABProjectEnum.scene_other, name);
        SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive).completed += (AsyncOperation _the) =>
        {
            UIManager.Hide<UIMask>();
        };

        GameProp.Inst.FunModule = FunModuleEnum.CG;
    }
    public void End_Cg(int _id)
    {
        DebugGame.Log("check guide endcg!!!");
        switch (_id)
        {
            // Unlike cases 2 and 3, this case does not set FunModule back to Main.
            case 1:
                {
                    SceneManager.UnloadSceneAsync("CG");

                    GuideManager.Inst.EnterGuideOnce(2);
                }
                break;
            case 2:
                {
                    SceneManager.UnloadSceneAsync("CG2");
                    GameProp.Inst.FunModule = FunModuleEnum.Main;

                    GuideManager.Inst.EnterGuideOnce(25);
                }
                break;
            case 3:
                {
                    SceneManager.UnloadSceneAsync("CG3");
                    GameProp.Inst.FunModule = FunModuleEnum.Main;

                    UIManager.GetTran<UIMain>().gameObject.SetActive(true);

                    UIManager.Show<UIMain2>();

                    GuideManager.Inst.ExitGuide();

                    UIManager.Show<UIMask>();
                    // The short mask delay runs before EndResinTide is called.
                    DoTweenManager.Inst.DelayFunction(0.2f, () =>
                    {
                        UIManager.Hide<UIMask>();

                        MapManager.Inst.EndResinTide();

                    });
                }
                break;
        }
    }


    /// <summary>
    /// 开启mdirector
    /// </summary>
    public void Play_mDirector()
    {
        DebugGame.Log("check guide Play_mDirector ");

        // Resumes whichever director MDirector picks, so it acts on instance 1 to 3 when one of
        // those is the active object.
        MDirector.Resume();
    }

    /// <summary>
    /// 暂停mdirector
    /// </summary>
    public void Pause_mDirector()
    {
        MDirector.Pause();
    }



    /// <summary>
    /// 开启subdirector
    /// </summary>
    public void Play_subDirector()
    {
        // subDirector is only assigned in Switch_SubTimeline, so that must have run first.
        subDirector.Resume();
    }



    /// <summary>
    /// 切换时间轴
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_initialTime"></param>
    public void Switch_Timeline(int _id, float _initialTime = 0)
    {
        DebugGame.Log("check guide 切换时间轴 " + _id + " : " + GameProp.Inst.ABGetPlaybleAsset(ABProjectEnum.resource_timeline_guide, "TimelineManagerTimeline_" + _id));

        GuideManager.Inst.EnterGuide(_id);
        // Timeline 1 started at a non-zero time is not added to GuideProp; every other start, and
        // timeline 1 from zero, is added.
        if (_id != 1 || _initialTime == 0.0f)
        {
            GuideProp.Inst.Add_Timeline(_id);
        }

        // Ids 9 to 11 move the camera, then after one second activate their own prefab instance
        // and deactivate the others, including the main object.
        if (_id == 9)
        {
            DoTweenManager.Inst.CameraMoveTweenOpen(new Vector3(3.8f, 0f, 133f), 36);
            GuideManager.Inst.EnterGuideZombie1();
            DoTweenManager.Inst.DelayFunction(1, () =>
            {
                Tran.gameObject.SetActive(false);
                // Reading Tran1 creates the instance if needed, which is also what assigns
                // mDirector1 before it is stopped and played below.
                Tran1.gameObject.SetActive(true);
                // The private field is tested so that an instance never created is not
                // instantiated just to be hidden.
                if (tran2 != null)
                {
                    Tran2.gameObject.SetActive(false);
                }
                if (tran3 != null)
                {
                    Tran3.gameObject.SetActive(false);
                }
                mDirector1.Stop();
                mDirector1.initialTime = _initialTime;
                mDirector1.Play();
            });
        }
        else if (_id == 10)
        {
            DoTweenManager.Inst.CameraMoveTweenOpen(new Vector3(29.8f, 0f, 111.3f), 32);
            DoTweenManager.Inst.DelayFunction(1, () =>
            {
                Tran.gameObject.SetActive(false);
                Tran2.gameObject.SetActive(true);
                if (tran1 != null)
                {
                    Tran1.gameObject.SetActive(false);
                }
                if (tran3 != null)
                {
                    Tran3.gameObject.SetActive(false);
                }
                mDirector2.Stop();
                mDirector2.initialTime = _initialTime;
                mDirector2.Play();
            });
        }
        else if (_id == 11)
        {
            // 修改镜头相关
            DoTweenManager.Inst.CameraMoveTweenOpen(new Vector3(1f, 0, 124f), 32);
            DoTweenManager.Inst.DelayFunction(1, () =>
            {
                Tran.gameObject.SetActive(false);
                Tran3.gameObject.SetActive(true);
                if (tran1 != null)
                {
                    Tran1.gameObject.SetActive(false);
                }
                if (tran2 != null)
                {
                    Tran2.gameObject.SetActive(false);
                }

                GuideManager.Inst.CloseZombieWaveShow();

                mDirector3.Stop();
                mDirector3.initialTime = _initialTime;
                mDirector3.Play();
            });
        }
        else
        {
            // All other ids reuse the main director: its asset is replaced by
            // "TimelineManagerTimeline_" plus the id, for example "TimelineManagerTimeline_16".
            Tran.gameObject.SetActive(true);
            if (tran1 != null)
            {
                Tran1.gameObject.SetActive(false);
            }
            if (tran2 != null)
            {
                Tran2.gameObject.SetActive(false);
            }
            if (tran3 != null)
            {
                Tran3.gameObject.SetActive(false);
            }

            mDirector.Stop();
            mDirector.playableAsset = GameProp.Inst.ABGetPlaybleAsset(ABProjectEnum.resource_timeline_guide, "TimelineManagerTimeline_" + _id);

            mDirector.Stop();
            mDirector.initialTime = _initialTime;
            mDirector.Play();
        }
    }


    /// <summary>
    /// Restarts only the third instance at the given time; mDirector3 is set only once Tran3 has
    /// been read.
    /// </summary>
    public void Switch_Timeline_initialTime(float _initialTime)
    {
        mDirector3.Stop();
        mDirector3.initialTime = _initialTime;
        mDirector3.Play();
    }


    /// <summary>
    /// 开始支线
    /// </summary>
    /// <param name="_lineId"></param>
    /// <param name="_index"></param>
    /// <param name="_initialTime"></param>
    public void Switch_SubTimeline(int _lineId, int _index, float _initialTime = 0)
    {
        // The branch asset name joins line and index, for example 23 and 3 give
        // "TimelineManagerTimeline_23_3".
        DebugGame.Log("check guide 切换时间轴 " + _lineId + " : " + _index + " : " + GameProp.Inst.ABGetPlaybleAsset(ABProjectEnum.resource_timeline_guide, "TimelineManagerTimeline_" + _lineId + "_" + _index) + " : " + _initialTime);

        if (subDirector == null)
        {
            // The branch director is looked up by object name once and cached.
            subDirector = GameObject.Find("TimelineManager 5").GetComponent<PlayableDirector>();
        }

        subDirector.Stop();
        subDirector.playableAsset = GameProp.Inst.ABGetPlaybleAsset(ABProjectEnum.resource_timeline_guide, "TimelineManagerTimeline_" + _lineId + "_" + _index);
        subDirector.initialTime = _initialTime;
        // Even indexes 2, 4 and 6 loop, odd indexes 3, 5 and 7 hold their last frame; any other
        // index keeps the mode the director already had.
        switch (_index)
        {
            case 2:
            case 4:
            case 6:
                subDirector.extrapolationMode = DirectorWrapMode.Loop;
                break;
            case 3:
            case 5:
            case 7:
                subDirector.extrapolationMode = DirectorWrapMode.Hold;
                break;
        }
        subDirector.Play();
    }

    /// <summary>
    /// 延时伏击
    /// </summary>
    public void Check_Guide101()
    {
        // Starts branch 23_3 only when the flag has already been set; otherwise nothing plays.
        if (isGuide101_Over)
        {
            Switch_SubTimeline(23, 3);
        }
    }

    /// <summary>
    /// 伏击云梯
    /// </summary>
    public void Check_Guide102()
    {
        if (isGuide102_Over)
        {
            Switch_SubTimeline(23, 5);
        }
    }

    /// <summary>
    /// 伏击黑脸
    /// </summary>
    public void Check_Guide103()
    {
        if (isGuide103_Over)
        {
            Switch_SubTimeline(23, 7);
        }
    }



    /// <summary>
    /// 修改第三个引导分支判断
    /// </summary>
    /// <param name="_index"></param>
    public void Change_Guide2_Over(int _index)
    {
        // Indexes at or above the array length (2) are ignored rather than written.
        if (isGuide2_Over.Length > _index)
        {
            isGuide2_Over[_index] = true;
        }
    }

    /// <summary>
    /// 判断第二支线引导是否结束
    /// </summary>
    /// <param name="_index"></param>
    public void Check_Guide2_Over(int _index)
    {
        // Index 0 starts branch 24_3 and any other index starts 24_5; there is no length check, so
        // an index outside 0 to 1 throws.
        if (isGuide2_Over[_index])
        {
            Switch_SubTimeline(24, _index == 0 ? 3 : 5);
        }
    }

    /// <summary>
    /// 检测需要启动的支线
    /// </summary>
    /// <param name="_timelineId"></param>
    public void SP_ChooseBranch(int _timelineId)
    {
        string[] tempAry = "5,6".Split(',');
        // After timeline 3, timeline 16 plays unless GuideProp reports both 5 and 6; after 5 the
        // other id is 6, and after 6 or any other id it is 5. Example: finishing 5 with 6 not
        // reported plays 6, with 6 reported plays 7.
        if (_timelineId == 3)
        {
            if (!(GuideProp.Inst.Check_Timeline(5) && GuideProp.Inst.Check_Timeline(6)))
            {
                Inst.Switch_Timeline(16);
                return;
            }
        }
        else
        {
            int tempId = (_timelineId == 5 ? 6 : 5);
            if (!GuideProp.Inst.Check_Timeline(tempId))
            {
                Inst.Switch_Timeline(tempId);
                return;
            }
        }
        Inst.Switch_Timeline(7);
    }


    public void Play_BackAni(string _triggerName)
    {
        // Fires the trigger on the Animator of the transform given to Awake.
        mAni.SetTrigger(_triggerName);
    }
    public bool IsTimelineOn()
    {
        // Checks only the main director, not the instance directors that MDirector may choose.
        if (mDirector.state == PlayState.Playing)
        {
            return true;
        }
        return false;
    }

    public void Guide_2107(float _initialTime)
    {
        // Restarts the main director's current asset from the given time without changing the
        // asset.
        mDirector.Stop();
        mDirector.initialTime = _initialTime;
        mDirector.Play();
    }


    #region 信号
    /// <summary>
    /// 注册无参
    /// </summary>
    void Register_Signal(Action _ac, GuideSignalType _type)
    {
        // 创建事件
        UnityEngine.Events.UnityEvent tempEven = new UnityEngine.Events.UnityEvent();
        // The listener only forwards to the given action; the signal asset is loaded by the enum
        // value's name.
        tempEven.AddListener(() =>
        {
            _ac();
        });
        // 读取信号asset
        SignalAsset tempSignal = GameProp.Inst.ABGetSignalAsset(ABProjectEnum.resource_timeline_guide, _type + "");
        // 创建reaction
        mSignalReceiver.AddReaction(tempSignal, tempEven);
    }
    /// <summary>
    /// 注册有参
    /// </summary>
    void Register_SignalWithPara(Action<string> _ac, GuideSignalType _type)
    {
        // 创建事件
        UnityEngine.Events.UnityEvent tempEven = new UnityEngine.Events.UnityEvent();
        // 读取信号asset
        SignalAsset tempSignal = GameProp.Inst.ABGetSignalAsset(ABProjectEnum.resource_timeline_guide, _type + "");
        tempEven.AddListener(() =>
        {
            // The callback receives the loaded signal asset's name, not the enum value.
            _ac(tempSignal.name);
        });
        // 创建reaction
        mSignalReceiver.AddReaction(tempSignal, tempEven);
    }


    // 获取对应的时间轴资源
    public PlayableAsset GetPlaybleAsset(string _id)
    {
        switch (_id)
        {
            case "9":
                // Each case looks the instance up as a child of Tran by name and returns that
                // director's asset; any other id returns null.
                return Tran.Find("TimelineManager 1").GetComponent<PlayableDirector>().playableAsset;
            case "10":
                return Tran.Find("TimelineManager 2").GetComponent<PlayableDirector>().playableAsset;
            case "11":
                return Tran.Find("TimelineManager 3").GetComponent<PlayableDirector>().playableAsset;
        }
        return null;
    }
    /// <summary>
    /// 关闭其它时间轴的初始时间轴
    /// </summary>
    public void Callback_CloseOtherTimelinemanger(int _index)
    {
        switch (_index)
        {
            case 1:
                // Going through the property creates the instance if it does not exist yet and
                // then deactivates it.
                Tran1.gameObject.SetActive(false);
                break;
            case 2:
                Tran2.gameObject.SetActive(false);
                break;
            case 3:
                Tran3.gameObject.SetActive(false);
                break;
        }
    }
    #endregion




    private bool isDialog = false;
    //是否升级弹窗
    public bool IsDialog
    {
        get { return isDialog; }
    }

    public void SetDialog(bool _isdialog)
    {
        // Passing true pauses the active director, but passing false only clears the flag and does
        // not resume playback.
        if (MDirector == null)
        {
            return;
        }

        if (_isdialog == true)
        {
            MDirector.Pause();
        }

        isDialog = _isdialog;
    }

    private bool isdialog_over = false;
    //是否升级弹窗
    public bool IsDialog_Over
    {
        get { return isdialog_over; }
    }

    public void SetDialog_Over(bool _isdailogover)
    {
        // Only stores the flag; nothing in this class reads it apart from the getter.
        isdialog_over = _isdailogover;
    }
}
