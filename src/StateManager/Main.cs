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
        DontDestroyOnLoad(gameObject);
        //服务器地址由环境变量 GAME_SERVER_URL 指定，未指定时用本机
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        HttpClient.Inst.url = string.IsNullOrEmpty(server) ? new UriBuilder(HttpClient.Inst.url) { Host = "127.0.0.1" }.Uri.ToString() : server;
        TableManager.LoadTables();
        GameProp.Inst.Awake();
        GameProp.Inst.ReadMyGmaeConfig();
        ReadWrite.Inst.Start();
    }

    private void Start()
    {
        UIManager.Show<UILogin>();
        StateManager.TranslateTo<StateLogin>();
    }

    private void FixedUpdate()
    {
        StateManager.FixedUpdate();
        UIManager.FixedUpdate();
        //主界面打开后关闭登录界面
        if (UIManager.GetTranOpen<UILogin>() && UIManager.GetTranOpen<UIMain>())
        {
            UIManager.Hide<UILogin>();
        }
    }
}
