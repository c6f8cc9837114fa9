using System;
//临时营地地图数据
[Serializable]
public class TempcampMap
{
    public int ID;
    /// <summary>
    /// 临时营地等级
    /// </summary>
    public int level;
    /// <summary>
    /// 核心建筑
    /// </summary>
    public int core;
    /// <summary>
    /// 临时营地货币
    /// </summary>
    public string money;

    /// <summary>
    /// 里程碑
    /// </summary>
    public int mileSton;

    /// <summary>
    /// 老虎机次数
    /// </summary>
    public int slotMachine;

    /// <summary>
    /// 建筑等级
    /// </summary>
    public int[] facLevel;

    /// <summary>
    /// 科技值
    /// </summary>
    public int[] sciencePoint;
    /// <summary>
    /// 科技等级
    /// </summary>
    public int[] scienceLv;

    /// <summary>
    /// 科技当天获得次数
    /// </summary>
    public int scienceGetNum;


    /// <summary>
    /// 临时营地可提交任务
    /// </summary>
    public string taskHave;
    /// <summary>
    /// 进行中任务
    /// </summary>
    public string taskCurrent;

    /// <summary>
    /// 卡槽位置
    /// </summary>
    public string cardPot;

    /// <summary>
    /// 刷新的时间
    /// </summary>
    public string mapTime;
    /// <summary>
    /// 小游戏1  胜利几次
    /// </summary>
    public int miniOne;
    /// <summary>
    /// 小游戏2  可以参加的次数
    /// </summary>
    public int miniThree;
    /// <summary>
    /// 猪猪的数量
    /// </summary>
    public int pigNum;
    /// <summary>
    /// 里程碑是否领取
    /// </summary>
    public string getSMilestone;
    /// <summary>
    /// 是否升过级 决定滚动值是否刷新一次
    /// </summary>
    public bool isFirst;
    /// <summary>
    /// 游戏眼 开启还是关闭
    /// </summary>
    public int slotExtract;
    /// <summary>
    /// 科技树升级是否等级高于临时建筑屋
    /// </summary>
    public int TempCampTwoSp;
    /// <summary>
    /// 科技树固定次数下 到末尾，重置科技树图片事件完成
    /// </summary>
    public bool isScienceGet;

    public bool isGuide;

}
