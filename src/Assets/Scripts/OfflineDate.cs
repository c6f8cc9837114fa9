using UnityEngine;

/// <summary>
/// 离线收益：Awake 记下离线时长(距上次存档时间 mapTime)，Start 按当前每小时收益结算离线收益(封顶 MaxH 小时)，
/// 欢迎界面(UIWelcome)展示并由 GetOffAward 领取到仓库临时资源。
/// </summary>
public class OfflineDate
{
    public static readonly OfflineDate Inst = Singleton<OfflineDate>.Inst;

    /// <summary>
    /// 离线收益封顶小时数
    /// </summary>
    public const int MaxH = 8;

    /// <summary>
    /// 离线秒数
    /// </summary>
    public long OffineSecs { get; private set; }

    /// <summary>
    /// 待领取的离线收益(临时资源)
    /// </summary>
    public float OffMoney { get; private set; }

    /// <summary>
    /// 记录离线时长：_lastTime 为上次存档的时间戳(毫秒)
    /// </summary>
    public void Awake(long _lastTime)
    {
        long secs = (PublicFunction.TimestampLongMs() - _lastTime) / 1000;
        OffineSecs = secs > 0 ? secs : 0;
        OffMoney = 0;
        DebugGame.Log("离线时长(秒) " + OffineSecs);
    }

    /// <summary>
    /// 结算离线收益：每小时收益 * 离线小时(封顶 MaxH)
    /// </summary>
    public void Start()
    {
        float hours = Mathf.Min(OffineSecs / 3600f, MaxH);
        OffMoney = Mathf.Max(0, MapManagerProp.Inst.GetProfitPerHour() * hours);
        DebugGame.Log("离线收益 " + OffMoney + " (" + hours + "小时)");
    }

    /// <summary>
    /// 领取离线收益(_multiple 倍)，计入仓库临时资源
    /// </summary>
    public void GetOffAward(float _multiple)
    {
        if (OffMoney > 0)
        {
            MapManagerProp.Inst.ControlMapProcessedResources(OffMoney * _multiple, true);
        }
        OffMoney = 0;
        OffineSecs = 0;
    }
}
