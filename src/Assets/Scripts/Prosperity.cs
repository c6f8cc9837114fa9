using UnityEngine;

[PreLoadAttributes]
public class Prosperity 
{
    [KeyPropAttributes]
    public int Id { get; set; }
    /// <summary>
    /// 达成条件繁荣兴值
    /// </summary>
    public int Num { get; set; }
    /// <summary>
    /// 奖励类型
    /// </summary>
    public int awardType { get; set; }
    /// <summary>
    /// 奖励数量
    /// </summary>
    public int awardNum { get; set; }
}
