using UnityEngine;

public class TempcampConfig
{
    /// <summary>
    /// 机器概率
    /// </summary>
    public float[] slotMachineClass;
    /// <summary>
    /// 机器等级
    /// </summary>
    public float[] slotMachineType;
    /// <summary>
    /// 机器一的奖励
    /// </summary>
    public float[] awardOne;

    /// <summary>
    /// 机器二的奖励
    /// </summary>
    public float[] awardTwo;
    /// <summary>
    /// 机器三的奖励
    /// </summary>
    public float[] awardThree;

    /// <summary>
    /// 起始等级
    /// </summary>
    public int[] startLv;


    /// <summary>
    /// 解锁的核心建筑
    /// </summary>
    public int[] unlockCore;


    /// <summary>
    /// 离线时间
    /// </summary>
    public float[] offTime;
    //科技树免费升级次数

    /// <summary>
    /// 科技前期升级次数
    /// </summary>
    public int[] scienceUp;
    /// <summary>
    /// 科技事件检测概率
    /// </summary>
    public float[] scienceRan;

    /// <summary>
    /// 猪猪的数量
    /// </summary>
    public int[] pigNum;



    /// <summary>
    /// 临时营地防御塔攻击力
    /// </summary>
    public int TCCardEiboldAtk;

    /// <summary>
    /// 与等级局塔血量增长倍数
    /// </summary>
    public int TCCardHPMagnification;

    public float[] TCardTowerStrength;
    //--------------------------------------------------[ PlayerSkill_AllConfig ]
    public int PlayerSkillEnergyMax;
    public int PlayerSkillInitEnergy;
    public int PlayerSkillSRecoverEnergy;
    public float[] PlayerSkillOneNumbers; // [Tower1 Hp Boost] [Tower1 Agg Boost] [Tc Res Reward] [Ice Damage] [Bomber Damage]
    public float PlayerSkillBomberTime;
    public float PlayerSkillBomberSoundTime;
    public float PlayerSkillBomberIcicleTime;
    public float PlayerSkillbarricade;



    /// <summary>
    /// 老虎机每次摇的金币量
    /// </summary>
    public int SlotCoinOne;
    public int SlotCoinTwo;
    public int SlotCoinThree;
}
