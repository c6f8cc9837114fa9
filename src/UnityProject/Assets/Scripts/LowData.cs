using System;

/// <summary>
/// 最近一次购买组合礼包记录
/// </summary>
[Serializable]
public class LowData
{
    /// <summary>
    /// 最近是否有购买记录
    /// </summary>
    public bool isBuy;
    /// <summary>
    /// 上次购买的packID
    /// </summary>
    public string buyPack;
    /// <summary>
    /// 下次应该弹窗的组合包id
    /// </summary>
    public string unPack;
    /// <summary>
    /// 最近一次gameProp 中的 diamondPigNum值
    /// </summary>
    public int pigNum;
    /// <summary>
    /// 最近一次计时的开始时间 以小时为单位
    /// </summary>
    public long time;
}
