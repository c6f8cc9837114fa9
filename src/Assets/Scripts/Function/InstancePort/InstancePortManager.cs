/*
 * Runs an instance-port battle. Start loads the InstancePortPre scene additively and, once that
 * completes, the InstancePort scene. StartTran binds the map transforms, spawn points and touch
 * input, then builds towers and resource points for the current level. ChangeState does the
 * per-state work: Run drops the Pre scene, enables the camera and touch and starts the battle and
 * the rain loop, and End stops touch and the rain. Update advances the clock unless suspended and
 * drives the AI only in Run. Exit returns to the main screens, and Retry reloads the same level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Spine;
using Spine.Unity;

public class InstancePortManager
{
    public static readonly InstancePortManager Inst = Singleton<InstancePortManager>.Inst;

    public Transform mainTran;
    public Transform aiMangagerTran;
    public Transform ZombiesParent;
    public List<Transform> ZombieSpawnPoint = new List<Transform>();    // 僵尸出生点
    public Transform body_tower;
    public Transform body_resource;

    public TouchInstancePort touch;
    /// <summary>
    /// Reads through touch, so it is only valid after StartTran.
    /// </summary>
    public Camera mainCamera => touch.GetCamera();

    private enum SceneName
    {
        InstancePort = 0,
        Main = 1,
        InstancePortPre = 2,
    }
    public ProcessStateAug GameState => state;

    private ProcessStateAug state = ProcessStateAug.Prepare;

    /// <summary>
    /// 当前状态持续运行时间
    /// </summary>
    public float StateTime => stateTime;
    private float stateTime;

    /// <summary>
    /// While InstancePortProp reports suspended, UpdateTime stops advancing the battle clock.
    /// </summary>
    public bool suspended => InstancePortProp.Inst.suspended;

    private int timeScale = 1;
    public float TimeScale => timeScale;

    /// <summary>
    /// 设置GameState状态
    /// </summary>
    public void ChangeState(ProcessStateAug _state)
    {
        state = _state;
        // Stores the clock at the moment of the change rather than an elapsed time.
        stateTime = TimeTime;
        switch (_state)
        {
            case ProcessStateAug.Run:
                DebugGame.LogError("进入战斗");
                // The Pre scene is unloaded only once. isTemp is cleared by whichever of Run, Exit
                // or Retry unloads it first.
                if (isTemp)
                {
                    SceneManager.UnloadSceneAsync(InstancePortManager.SceneName.InstancePortPre.ToString());
                    isTemp = false;
                }
                // StartTran disables this camera, so the scene stays on its other view until the
                // battle starts.
                this.touch.GetComponent<Camera>().enabled = true;
                this.touch.IsUpdate = true;
                InstancePortProp.Inst.StartGame();
                InstancePortAIManager.Inst.EnterBattle();
                SoundManager.Inst.PlayLevelLoopSound(SoundEffect.IRain.ToString(), SoundEffect.IRain);
                break;
            case ProcessStateAug.End:
                this.touch.IsUpdate = false;
                SoundManager.Inst.PauseLevelLoopSound(SoundEffect.IRain.ToString());
                break;
        }
    }

    public float InstancePortTime => TimeTime;
    public void Start(int _level)
    {
        UIManager.Show<UIMask>();
        UIManager.Hide<UILevel>();
        UIManager.Hide<UIInstancePort>();
        UIManager.Hide<UIMain>();
        UIManager.Hide<UIMain2>();
        if (GameProp.Inst.IsTest)
        {
            UIManager.Hide<UITest>();
        }
        // Zombie data for the level is prepared before either scene begins loading.
        InstancePortProp.Inst.InitZombieData(_level);
        SoundManager.Inst.EnterInstancePort();
        mainTran = null;
        //表现层需要在下场景加载匹配
        string _name = InstancePortManager.SceneName.InstancePort.ToString();
        GameProp.Inst.FunModule = FunModuleEnum.InstancePort;
        //先启动这个
        string _perName = InstancePortManager.SceneName.InstancePortPre.ToString();
        GameProp.Inst.GetScene(ABProjectEnum.scene_instanceport, _perName, true);
        // The InstancePort scene is requested only from the Pre scene's completion callback, so
        // the two loads happen in sequence.
        SceneManager.LoadSceneAsync(_perName,
            LoadSceneMode.Additive).completed += delegate (AsyncOperation _the)
        {
            //完成后启动
            GameProp.Inst.GetScene(ABProjectEnum.scene_instanceport, _name, true);
            SceneManager.LoadSceneAsync(_name,
                LoadSceneMode.Additive).completed += delegate (AsyncOperation _op)
            {
                DebugGame.Log(GameObject.Find("LittleMain"));
                // The effect object must exist in the loaded scenes, or Find returns null and this
                // throws. It is shown only on level 1.
                GameObject.Find("UIEffectInstance2").gameObject.SetActive(InstancePortProp.Inst.Level == 1);
            };
        };

        // Set at once, before either load completes, so an early Exit or Retry still unloads the
        // Pre scene.
        isTemp = true;
        TimeManager.Inst.UpdateColorCG(0);
    }

    public void StartTran(Transform _tran, TouchInstancePort _touch)
    {
        mainTran = _tran;
        body_tower = mainTran.Find("Map/body/tower");
        body_resource = mainTran.Find("Map/body/resource");
        aiMangagerTran = _tran.Find("AIManager");
        ZombiesParent = aiMangagerTran.Find("ZombiesParent");
        ZombieSpawnPoint.Clear();
        // Spawn points are children named "1" to "10". A missing one is added as null, which keeps
        // list index i-1 matched to name i.
        for (int i=1;i<=10;i++)
        {
            Transform boss = _tran.Find("Map/body/zombieBorn/" + i);
            ZombieSpawnPoint.Add(boss);
        }

        touch = _touch;

        touch.GetComponent<Camera>().enabled = false;
        UIManager.Show<UIInstancePortMain>();
        UIManager.Hide<UIMask>();
        InstancePortAIManager.Inst.Start();
        InstancePortProp.Inst.Start();
        // Runs after InstancePortProp.Start, because it resets tower attack values on that prop
        // and reads its level.
        CreateTower(InstancePortProp.Inst.Level);
    }

    public void Update()
    {
        UpdateTime();

        if (state == ProcessStateAug.Run)
        {
            InstancePortAIManager.Inst.Update();
        }
    }


    public void Exit()
    {
        // Over matches no case in ChangeState, so only the state and the timestamp change here.
        ChangeState(ProcessStateAug.Over);

        InstancePortAIManager.Inst.Exit();
        InstancePortProp.Inst.Exit();
        GameProp.Inst.FunModule = FunModuleEnum.Main;
        SceneManager.UnloadSceneAsync(InstancePortManager.SceneName.InstancePort.ToString());
        if (isTemp)
        {
            SceneManager.UnloadSceneAsync(InstancePortManager.SceneName.InstancePortPre.ToString());
            isTemp = false;
        }

        InstancePortProp.Inst.SuspendedEnd();
        UIManager.Home();
        UIManager.Show<UIMain2>();
        UIManager.Show<UIMain>();
        // The level screen is shown with argument 1, and the instance-port list is shown on top of
        // it.
        UIManager.Show<UILevel>(1);
        UIManager.Show<UIInstancePort>();
        if (GameProp.Inst.IsTest)
        {
            UIManager.Show<UITest>();
        }

        SoundManager.Inst.EixtInstancePort();
    }

    /// <summary>
    /// 重试
    /// </summary>
    public void Retry()
    {
        // Prepare keeps Update from driving the AI while the scenes reload.
        ChangeState(ProcessStateAug.Prepare);

        InstancePortAIManager.Inst.Exit();
        InstancePortProp.Inst.Exit();

        SceneManager.UnloadSceneAsync(InstancePortManager.SceneName.InstancePort.ToString());
        if (isTemp)
        {
            SceneManager.UnloadSceneAsync(InstancePortManager.SceneName.InstancePortPre.ToString());
            isTemp = false;
        }

        // Reloads both scenes for the same level. SuspendedEnd runs after Start is called.
        Inst.Start(InstancePortProp.Inst.Level);
        InstancePortProp.Inst.SuspendedEnd();
    }

    bool isTemp;

    #region 持续时间
    /// <summary>
    /// Never reset, so it keeps counting across Retry and Exit.
    /// </summary>
    private float TimeTime;
    public float secondsTime = 0f;
    /// <summary>
    /// 游戏运行持续时间
    /// </summary>
    public void UpdateTime()
    {
        if (suspended)
        {
            return;
        }
        TimeTime += Time.deltaTime;
    }

    public void SettleAccount(bool isWin)
    {
        // Analytics are reported only on the first entry. A count from 0 to 3 maps to one point
        // ID, and any other count reports nothing for that switch.
        if (InstancePortProp.Inst.IsFirstEnter)
        {
            switch (InstancePortProp.Inst.ResourcesDestroyedNum)
            {
                case 0:
                    SDKManager.inst.BuryThePointOnce(1152);
                    break;
                case 1:
                    SDKManager.inst.BuryThePointOnce(1153);
                    break;
                case 2:
                    SDKManager.inst.BuryThePointOnce(1154);
                    break;
                case 3:
                    SDKManager.inst.BuryThePointOnce(1155);
                    break;
            }

            switch (InstancePortProp.Inst.HasbuildorupgradeNum)
            {
                case 0:
                    SDKManager.inst.BuryThePointOnce(1156);
                    break;
                case 1:
                    SDKManager.inst.BuryThePointOnce(1157);
                    break;
                case 2:
                    SDKManager.inst.BuryThePointOnce(1158);
                    break;
                case 3:
                    SDKManager.inst.BuryThePointOnce(1159);
                    break;
            }
        }

        // The state becomes End before the result is handled, so touch and the rain loop stop in
        // both the win and the loss case.
        ChangeState(ProcessStateAug.End);

        if (isWin)
        {
            DateHandle.Inst.DailyCustomsClearance(InstancePortProp.Inst.Level);
        }
        else
        {
            GlobalNotifier.Notify(EventProp.UIInstancePortMainEvent.Name,
                new EventProp.UIInstancePortMainEvent((int)EventProp.UIInstancePortMainEvent.EventClass.showLost));
        }
    }
    #endregion

    #region 摇杆控制
    public void ControlIsUpdate(bool _isUpdate)
    {
    }

    public Image center;
    public Image land;
    public void SetJoyStick(Image _center, Image _land)
    {
        center = _center;
        land = _land;
    }


    Vector2 startDis;
    /// <summary>
    /// 初始触摸坐标
    /// </summary>
    /// <param name="_dis"></param>
    public void Control_JoyStickStart(Vector2 _dis)
    {
        var _landTran = land.GetComponent<RectTransform>();
        //定点  移动到鼠标位置
        var pos = startDis = _dis * GameProp.Inst.temp;
        center.GetComponent<RectTransform>().anchoredPosition = pos;
        //移动到鼠标位置
        _landTran.anchoredPosition = pos;
        // Touching also tries to show the stick and start agent movement, subject to the checks in
        // IsTouchMove.
        IsTouchMove(true);
    }

    public void Control_JoyStick(Vector2 _dis)
    {
        float _controlTemp = 0.3f;
        Vector2 keep = new Vector2(Mathf.Clamp(_dis.x * _controlTemp, -150, 150), Mathf.Clamp(_dis.y * _controlTemp, -150, 150));
        center.GetComponent<RectTransform>().anchoredPosition = startDis + keep;

        // The role receives the raw drag, not the clamped knob offset. A drag of (200,-800) moves
        // the knob by (60,-150), but ControlRole gets (200,0,-800).
        InstancePortAIManager.Inst.ControlRole(new Vector3(_dis.x, 0, _dis.y));
    }

    public void IsTouchMove(bool _isMove)
    {
        // Showing goes ahead only while isPullUp is true, and hiding only while it is false.
        // Otherwise, or with no joystick bound, the call does nothing.
        if (center == null || InstancePortAIManager.Inst.isPullUp == !_isMove)
        {
            return;
        }
        center.gameObject.SetActive(_isMove);
        land.gameObject.SetActive(_isMove);
        InstancePortAIManager.Inst.ControlAgentMove(_isMove);
    }
    #endregion

    /// <summary>
    /// 按难度生成塔和资源点
    /// </summary>
    /// <param name="_difficuty"></param>
    private void CreateTower(int _difficuty)
    {
        // A difficulty with no data row builds nothing and leaves every resource point visible.
        InstancePortDifficulty _mapData = InstancePortDifficultyReader.Lookup(_difficuty);
        DebugGame.Log("check iptower CreateTower " + _difficuty);
        if (_mapData != null)
        {
            // The two comma lists are matched by index. Type "0" skips a slot, and tower slot
            // numbers are the index plus 1. With types "2,0,1" and levels "3,0,1", slot 1 gets
            // type "2" at level 3 and slot 3 gets type "1" at level 1. The level list must be at
            // least as long as the type list.
            string[] TowerTotalType = _mapData.TowerTotalType.Split(',');
            string[] TowerTotalLevel = _mapData.TowerTotalLevel.Split(',');
            InstancePortProp.Inst.ResetTowerBasicAtk(_mapData.EachTowerBasicAtk);
            for (int i = 0; i < TowerTotalType.Length; i++)
            {
                if (TowerTotalType[i] != "0")
                {
                    DebugGame.Log("check iptower CreatAIInstrument " + i + " : " + TowerTotalLevel[i] + " : " + TowerTotalType[i]);
                    int tt = i + 1;
                    InstancePortAIManager.Inst.CreatAIInstrument(tt, int.Parse(TowerTotalLevel[i]),
                        TowerTotalType[i], true);
                }
            }

            int resourcePointNum = _mapData.ResourcePointNum;
            // Picks which of the resource point IDs 1 to 20 are active, using ResourcePointNum as
            // the count.
            List<int> resPointNumList = PublicFunction.GetRandomListInList(resourcepoints, resourcePointNum);
            //资源点生成
            for (int i = 0; i < Inst.body_resource.childCount; i++)
            {
                // Resource child names must parse as integers, or int.Parse throws. Chosen points
                // spawn a zombie packet at their position, and all the others are hidden.
                var resPoint = int.Parse(Inst.body_resource.GetChild(i).name);
                if (resPointNumList.Contains(resPoint))
                {
                    InstancePortAIManager.Inst.CreatAIZombiesPacket(Inst.body_resource.Find(resPoint.ToString()).position);
                    continue;
                }
                Inst.body_resource.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    // 使用了的资源点
    private List<int> resourcepoints = new List<int>()
    {
        1,
        2,
        3,
        4,
        5,
        6,
        7,
        8,
        9,
        10,
        11,
        12,
        13,
        14,
        15,
        16,
        17,
        18,
        19,
        20,
    };
}
