/*
 * Runs an expedition car through a numbered cycle tied to its quest room: explorers and dogs
 * board, the car drives off and hides while working, then reappears, drives back and pays out
 * resources. The action field is the state: 0 checks whether anyone boarded, 1 waits for boarding,
 * 2 is leaving, 3 working, 4 starts the return, 5 returning, 6 settles, 7 idle, and -1 means no
 * trip. Depart starts the cycle and OnUpdate polls the states. Timed SeqCallback callbacks move 2
 * to 3 and 5 to 6, and the hour broadcast moves 3 to 4. SetRoom must run before Depart, because
 * most steps read m_room.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// AI控制的车
/// </summary>
public class AICar : AIHuman
{
    #region 属性

    private Animator carAnimator; //动画参数
    /// <summary>
    /// Length of the departure clip, filled in by CarLeaveAni and used as the delay before the car
    /// hides; it stays 0 until a departure clip is found.
    /// </summary>
    private float startTime = 0; //移出场景动画时间
    /// <summary>
    /// Length of the return clip found by SetAnimatorInfo, used as the delay between starting the
    /// return and settling.
    /// </summary>
    private float returnTime = 0; //回来动画时间
    /// <summary>
    /// True when the last return clip found was the left one; it picks the left or right clip names
    /// for both departure and return.
    /// </summary>
    private bool left = false; //方向//trus为朝左

    /// <summary>
    /// A replacement model kept inactive until ReplacementModel swaps it in while the car is not
    /// travelling.
    /// </summary>
    private GameObject ModelReplacement; //模型替换用
    /// <summary>
    /// Snapshot of the room's ResourcesOnce, taken when the car leaves and when it hides;
    /// settlement pays this amount.
    /// </summary>
    private float backToResources = 0; //返回的资源数量
    private EmployeeTimeAxis activityTimeAxis;

    public int Action => action;

    //状态
    public int action = -1; //状态

    private List<AIExplore> manList = new List<AIExplore>();

    //车上狗座
    private Dictionary<int, AIDog> dogSeatDict = new Dictionary<int, AIDog>();

    private QuestTeamRoom m_room; //车所属探险场景

    /// <summary>
    /// Count of dogs already sent to wait points, used to number them; reset at settlement.
    /// </summary>
    private int waitDogNumber;

    #endregion

    /// <summary>
    /// Every state change goes through here so AIManager saves the car data again each time.
    /// </summary>
    private void SetAction(int number)
    {
        action = number;
        AIManager.Inst.WriteAICarJson();
    }


    public int carRoomId => m_room.ID;
    public int CarPeople => manList.Count;

    /// <summary>
    /// Counts only occupied seats; empty seats hold null and are skipped.
    /// </summary>
    public int CarDogNum
    {
        get
        {
            int c = 0;
            List<AIDog> a = new List<AIDog>(dogSeatDict.Values);
            for (int i = 0; i < a.Count; i++)
                if (a[i] != null)
                    c++;
            return c;
        }
    }

    /// <summary>
    /// Fetches the work time axis, whose EndTime later triggers the return in HourToBroadcast.
    /// </summary>
    protected override void OnBorn()
    {
        moveAI = Tran.gameObject.AddComponent<MoveAI>();
        moveAI.moveSpeed = speed = 10f;
        startStr = endStr = "carPot1";

        //获取活动时间轴
        activityTimeAxis = MapManagerProp.Inst.GetTimeAxis(1, EmployeeActivityEnum.Work, IsNight);
        DebugGame.Log("时间轴" + activityTimeAxis.Id);

        SetAnimatorInfo();
    }

    /// <summary>
    /// Called again after a model swap, because the new model has its own Animator; the animator
    /// stays disabled until a trip plays a clip.
    /// </summary>
    public void SetAnimatorInfo()
    {
        //动画部分
        carAnimator = Tran.Find("discoverycar").GetComponent<Animator>();
        foreach (AnimationClip temClip in carAnimator.runtimeAnimatorController.animationClips)
        {
            if (temClip.name == "discovery_left2" || temClip.name == "discovery_right2")
            {
                returnTime = temClip.length;
                left = temClip.name == "discovery_left2";
            }
        }

        carAnimator.enabled = false;
    }

    /// <summary>
    /// The swap happens at once only when the car is idle or boarding (action -1, 0, 1 or 7);
    /// during a trip the model waits until settlement calls ReplacementModel.
    /// </summary>
    public void SetModelReplacement(GameObject _newTran)
    {
        _newTran.transform.SetParent(AIManager.Inst.Tran);
        if (ModelReplacement != null) GameObject.Destroy(ModelReplacement);
        ModelReplacement = _newTran;
        ModelReplacement.SetActive(false);
        if (action <= 1 || action > 6)
        {
            ReplacementModel();
        }
    }

    /// <summary>
    /// Destroys the current model, adopts the pending one and reloads the animator info from it.
    /// </summary>
    private void ReplacementModel()
    {
        if (ModelReplacement != null)
        {
            GameObject.Destroy(tran.gameObject);
            tran = ModelReplacement.transform;
            tran.gameObject.SetActive(true);
            ModelReplacement = null;
            SetAnimatorInfo();
        }
    }

    protected override void OnUpdate()
    {
        switch (action)
        {
            // A one-frame decision: with someone aboard wait for boarding (1), otherwise drop back
            // to no trip (-1).
            case 0:
                if (manList.Count != 0) SetAction(1);
                else SetAction(-1);
                break;
            case 1: //等待玩家人员集满

                // Leaves once every boarded explorer is queued or sick, then boards everyone and
                // starts the departure animation.
                if (manList.Count >= 0 && ManListIsQueueState())
                {
                    EnterCar();
                    CarLeaveAni();
                    SetAction(2);
                }
                break;
            case 2: //战车上路

                break;
            case 3: //工作中
                break;
            case 4:
                CarBackAni();
                break;
            case 5:
                break;
            case 6: //返回结算

                // Records the dog count before the seats are emptied below.
                m_room.dogNum = CarDogNum;
                DebugGame.Log("车 check 探索队带回的资源量：" + backToResources + "____" + m_room.ResourcesOnce);
                UIEffectManager.Inst.ChangeTimeCar(carRoomId, false);
                //资源全部统一由This获得
                if (backToResources != 0)
                    MapManagerProp.Inst.ControlMapProcessedResources(backToResources, true);
                else
                    MapManagerProp.Inst.ControlMapProcessedResources(m_room.ResourcesOnce, true);

                // Walks backwards because each explorer is removed while the list is being walked.
                for (int i = manList.Count - 1; i >= 0; i--)
                {
                    AIExplore _ai = manList[i];
                    _ai.CarBack();
                    manList.Remove(_ai);
                }

                manList.Clear();

                //处理狗
                List<int> diclist = new List<int>(dogSeatDict.Keys);
                foreach (int key in diclist)
                    if (dogSeatDict[key] != null)
                    {
                        dogSeatDict[key].CarBack();
                        dogSeatDict[key] = null;
                    }

                waitDogNumber = 0;

                Transform car = Tran.GetChild(0).Find("car");
                if (car != null)
                {
                    SoundManager.Inst.ExitPlayMoveAmbientSound(car);
                }

                // The car is home, so a pending model can now be swapped in before the cycle ends
                // in state 7.
                ReplacementModel();
                SetAction(7);
                AIManager.Inst.CarComeBackExit();

                //上层报废箱刷新
                AirDropProp.Inst.Get_NewBox(false);
                break;
            case 7:

                break;
        }
    }

    /// <summary>
    /// 判断所有人都在排队了
    /// </summary>
    /// <returns></returns>
    public bool ManListIsQueueState()
    {
        // Sick members do not block departure; an empty list counts as all queued.
        for (int i = 0; i < manList.Count; i++)
        {
            if (manList[i].IsQueue == false &&
                manList[i].State != EmployeeActivityEnum.Sick) return false; // 没有在排队的
        }

        return true;
    }


    /// <summary>
    /// AI生成时告诉所属场景居民 
    /// </summary>
    /// <param name="_room"></param>
    public void SetRoom(QuestTeamRoom _room)
    {
        m_room = _room;
    }

    /// <summary>
    /// 上车
    /// </summary>
    /// <param name="_ai"></param>
    public void TakeCar(AIExplore _ai)
    {
        // Only explorers in the Work state can board, and each one only once.
        if (!manList.Contains(_ai) && _ai.State == EmployeeActivityEnum.Work)
        {
            manList.Add(_ai);
        }
    }

    /// <summary>
    /// Returns "dog_1" on the first call, "dog_2" on the second and so on, until settlement resets
    /// the counter.
    /// </summary>
    public string GetDogWaitWayPoint()
    {
        string moveStr = "dog_" + (waitDogNumber + 1);
        waitDogNumber++;
        return moveStr;
    }

    /// <summary>
    /// Puts the dog in the first empty seat and returns false when there are no seats or all are
    /// taken; e.g. with seats {0: dog, 1: null} it fills seat 1. The list position i is used as the
    /// seat key, matching AddDogSeat's keys.
    /// </summary>
    public bool TakeCar_Dog(AIDog _ai)
    {
        List<AIDog> a = new List<AIDog>(dogSeatDict.Values);
        DebugGame.Log("车座长度" + a.Count);
        for (int i = 0; i < a.Count; i++)
        {
            DebugGame.Log("狗座" + i + ":" + a[i]);
            if (a[i] == null)
            {
                a[i] = _ai;
                dogSeatDict[i] = _ai;
                return true;
            }
        }

        return false;
    }


    public void AddDogSeat()
    {
        // The key is the current count, so seats are numbered 0, 1, 2… and each one starts empty.
        dogSeatDict.Add(dogSeatDict.Count, null);

        DebugGame.Log("添加后狗座长度" + dogSeatDict.Count);
    }


    /// <summary>
    /// Hours 8–16 are mapped onto 0–1 for the corner display; e.g. hour 12 gives (12-8)/8 = 0.5.
    /// The return only starts when the hour exactly equals the axis EndTime.
    /// </summary>
    public override void HourToBroadcast(float _h)
    {
        //设置左上角数字
        if (_h >= 8 && _h <= 16) //左上角数字改变
            UIEffectManager.Inst.ChangeTimeCar2(carRoomId, (_h - 8) * (1 / 8f));
        if (_h == activityTimeAxis.EndTime)
            Back();
    }

    public void playDepart()
    {
    }

    /// <summary>
    /// 出发
    /// </summary>
    public void Depart()
    {
        // State 0 is set first, so OnUpdate can decide on the next frame whether anyone answered
        // the call to board.
        SetAction(0);


        InformTakeCar();
    }

    /// <summary>
    /// Asks every explorer of the room who is not yet aboard to come to the car.
    /// </summary>
    public void InformTakeCar()
    {
        List<AIExplore> _exploreList = m_room.GetAIExplores();
        for (int i = 0; i < _exploreList.Count; i++)
        {
            if (_exploreList[i] != null && !manList.Contains(_exploreList[i]))
            {
                _exploreList[i].TakeCar();
            }
        }
    }

    /// <summary>
    /// 人物和狗进车
    /// </summary>
    public void EnterCar()
    {
        // Boards all explorers first, then every seated dog.
        for (int i = 0; i < manList.Count; i++)
        {
            manList[i].EnterCar();
        }

        //处理狗
        List<AIDog> DogList = new List<AIDog>(dogSeatDict.Values);
        for (int i = 0; i < DogList.Count; i++)
        {
            if (DogList[i] != null) DogList[i].EnterCar();
        }
    }


    /// <summary>
    /// 车开往房屋(车，包含跑图的同时还有工作状态)
    /// </summary>
    /// <param name="playAnim">不是一直执行的回调置为false </param>
    public void CarLeaveAni(bool playAnim = true)
    {
        // With playAnim false the animation is skipped and startTime keeps its earlier value, so
        // the hide callback fires after that delay (0 if no departure has ever played).
        if (playAnim)
        {
            carAnimator.enabled = true;
            string nameAnim = left ? "discovery_left" : "discovery_right";
            carAnimator.Play(nameAnim);
            AnimationClip[] clips = carAnimator.runtimeAnimatorController.animationClips;
            DebugGame.Log(clips.Length);
            foreach (AnimationClip temClip in clips)
            {
                if (temClip.name.Equals(nameAnim))
                {
                    startTime = temClip.length;
                    break;
                }
            }
        }

        //play sounds
        if (Tran.gameObject.activeSelf)
        {
            Transform carSteerAmbientSound = Tran.GetChild(0).Find("car");
            if (carSteerAmbientSound != null)
            {
                SoundManager.Inst.StartPlayMoveAmbientSound(carSteerAmbientSound, SoundEffect.DiscoveryTeamCar);
            }
        }


        //开始往传送点跑
        SeqCallback _callback = new SeqCallback();
        _callback.GetSeq(startTime, () => //等待几秒后开始往探险场景跑
        {
            WorkTimeHidden();
        });

        //设置左上角数字
        UIEffectManager.Inst.ChangeTimeCar(carRoomId, true);

        // Records the resources the trip will bring back and tells AIManager the departure has
        // begun.
        backToResources = m_room.ResourcesOnce;
        AIManager.Inst.CarSetOutStart();
    }

    /// <summary>
    /// 停止移动，不显示自身
    /// </summary>
    public void WorkTimeHidden()
    {
        Tran.gameObject.SetActive(false);
        carAnimator.enabled = false;

        //移动中，剩余资源数量不动。包括探索队剩余数量也不会变。
        backToResources = m_room.ResourcesOnce;

        //声响的停止
        Transform carSteerAmbientSound = Tran.GetChild(0).Find("car");
        if (carSteerAmbientSound != null)
        {
            SoundManager.Inst.ExitPlayMoveAmbientSound(carSteerAmbientSound);
        }

        //进入工作状态（几秒后进入房间）
        SetAction(3);
        AIManager.Inst.CarSetOutExit();
    }

    /// <summary>
    /// 回来
    /// </summary>
    private void CarBackAni()
    {
        //占用体积
        Tran.gameObject.SetActive(true);
        carAnimator.enabled = true;
        string nameAnim = left ? "discovery_left2" : "discovery_right2";
        carAnimator.Play(nameAnim);
        {
            Transform carSteerAmbientSound = Tran.GetChild(0).Find("car");
            if (carSteerAmbientSound != null)
            {
                SoundManager.Inst.StartPlayMoveAmbientSound(carSteerAmbientSound, SoundEffect.DiscoveryTeamCar);
            }
        }
        SetAction(5);
        SeqCallback _callback = new SeqCallback();
        _callback.GetSeq(returnTime, () =>
        {
            SetAction(6);
            if (UIManager.GetTranOpen<UIGuide>())
            {
                GuideManager.Inst.MainAICar.isCameraFollow = false;
                GuideManager.Inst.SetMainaicar(null);
                TimelineManager.Inst.Play_mDirector();
            }
        });
        DebugGame.Log("归来");
        AIManager.Inst.CarComeBackStart();
    }

    /// <summary>
    /// Lets the guide jump straight to the hidden, working state without waiting for the departure
    /// clip.
    /// </summary>
    public void CarBackAni_Guide()
    {
        WorkTimeHidden();
    }

    public void CarBackAni_Guide2()
    {
        CarBackAni();
    }


    /// <summary>
    /// Acts only while the car is working; for room 5 the return is delayed by two seconds.
    /// </summary>
    private void Back()
    {
        if (action == 3)
        {
            if (m_room.ID == 5) // 5探险
            {
                SeqCallback seq = new SeqCallback();
                seq.GetSeq(2f, () =>
                {
                    SetAction(4);
                });
            }
            else
                SetAction(4);
        }
    }

    public override void ControlBody(bool _isOpen)
    {
    }
}
