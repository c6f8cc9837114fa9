/*
 * Acts as the boot object of the first scene. Awake points the HTTP client at the game server,
 * loads tables and local config, and builds the camera, character, sound and timeline roots. Start
 * then opens the login screen and moves the state machine to the login state. Each fixed step
 * drives the state machine and the UI and closes the login screen once the main screen is open.
 * Pausing and resuming hand the time spent away to GameProp.Reset.
 */
using System;
using UnityEngine;

/// <summary>
/// 启动类：第一个场景里的物体 Main 挂的脚本。读本地数据与配置表，打开登录界面，启动状态机（登录 -> 主界面）
/// </summary>
public class Main : MonoBehaviour
{
    public static Main MainScript;

    private void Awake()
    {
        MainScript = this;
        // Keeps this object alive across scene loads, together with the timeline root that is
        // parented under it below.
        DontDestroyOnLoad(gameObject);
        //服务器地址由环境变量 GAME_SERVER_URL 指定，未指定时用本机
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // Without the environment variable, the configured URL keeps its scheme, port and path,
        // and only its host becomes 127.0.0.1.
        HttpClient.Inst.url = string.IsNullOrEmpty(server) ? new UriBuilder(HttpClient.Inst.url) { Host = "127.0.0.1" }.Uri.ToString() : server;
        TableManager.LoadTables();
        // GameProp is set up and reads its config before the ABCreatObj calls below use it to
        // create the camera, sound and timeline roots.
        GameProp.Inst.Awake();
        GameProp.Inst.ReadMyGmaeConfig();
        //场景里的摄像机根节点
        CameraManager.Inst.Awake(GameProp.Inst.ABCreatObj("CameraManager", ABProjectEnum.resource_prefab_other).transform);
        ReadWrite.Inst.Start();
        //场景里的人物根节点（员工、僵尸、车辆的父物体）
        AIManager.Inst.Awake(new GameObject("AIManager").transform);
        //场景里的音源根节点（背景音乐、按钮音效、环境音效），读取音乐/音效开关
        SoundManager.Inst.Awake(GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_other, "SoundManager").transform);
        //测试包：环境变量 GAME_TEST=1 时开启测试数据与测试面板(UITest)
        GameProp.Inst.IsTest = Environment.GetEnvironmentVariable("GAME_TEST") == "1";
        //引导包：环境变量 GAME_GUIDE=1 时开启新手引导(GuideManager)，否则引导解锁的功能直接开放
        GameProp.Inst.IsGuideOpen = Environment.GetEnvironmentVariable("GAME_GUIDE") == "1";
        //场景里的引导时间轴根节点（TimelineManager，其父物体 Main 下还有 TimelineManager 1/2/3）
        Transform timeline = GameProp.Inst.ABCreatObj("TimelineManager", ABProjectEnum.resource_timeline_guide).transform;
        timeline.SetParent(transform);
        TimelineManager.Inst.Awake(timeline);
    }

    private void Start()
    {
        UIManager.Show<UILogin>();
        StateManager.TranslateTo<StateLogin>();
    }

    //切到后台的时间；回到前台时按这段离开时间重置(离线收益，GameProp.Reset)
    private long pauseTime;

    /// <summary>
    /// pauseTime holds the millisecond timestamp of the last pause. A resume with no earlier pause
    /// passes 0.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
            pauseTime = PublicFunction.TimestampLongMs();
        else
            GameProp.Inst.Reset(pauseTime);
    }

    private void FixedUpdate()
    {
        // The state machine is ticked before the UI in every fixed step.
        StateManager.FixedUpdate();
        UIManager.FixedUpdate();
        //主界面打开后关闭登录界面(首次登录；切回前台时的重置登录界面一秒后自行关闭)
        if (GameProp.Inst.isLoginShow && UIManager.GetTranOpen<UIMain>())
        {
            // While isLoginShow is set, this check runs every fixed step, so the login screen is
            // hidden as soon as UIMain reports open. In test builds the test panel is shown at the
            // same moment.
            UIManager.Hide<UILogin>();
            if (GameProp.Inst.IsTest)
                UIManager.Show<UITest>();
        }
    }
}
