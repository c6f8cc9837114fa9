using System;
using System.Collections.Generic;
using UnityEngine;

//到日终结算时，发给报纸的数据为四个小表，其中我们需要讨论具体数据如下：

[Serializable]
public class DailyInfo
{
    /// <summary>
    /// 游戏语言
    /// </summary>
    public SystemLanguage mLanguage;

    /// <summary> 本日守卫成功（没有死人）/// </summary>
    public bool isGuardSuccess;

    #region 僵尸相关

    /// <summary> 本日，僵尸初始时，普通僵尸数量///</summary>
    public int ordinaryZombieNumber;

    /// <summary> 本日，僵尸初始时，精英僵尸数量///</summary>
    public int eliteZombieNumber;

    /// <summary> 本日，僵尸初始时，boss僵尸数量///</summary>
    public int boosZombieNumber;

    /// <summary> 基地内AI人员总数///</summary>
    public int aiHumanNumber;

    /// <summary> 本日，僵尸初始时，进攻强度///</summary>
    public float zombieStrengthStart;

    /// <summary> 本日，僵尸结算时，进攻强度///</summary>
    public float zombieStrengthExit;

    /// <summary> 本日，僵尸初始时，进攻概率///</summary>
    public float zombieProbabilityStart;

    /// <summary> 本日，僵尸结算时，进攻概率///</summary>
    public float zombieProbabilityExit;

    /// <summary> 本日，僵尸初始时，噪声///</summary>
    public float noiseStart;

    /// <summary> 本日，僵尸结算时，噪声///</summary>
    public float noiseExit;

    /// <summary> 本日，僵尸初始时，腐化///</summary>
    public float erosionStart;

    /// <summary> 本日，僵尸结算时，腐化///</summary>
    public float erosionExit;

    #endregion

    #region 城镇属性

    /// <summary> 本日，城镇初始时，卫生状况/// </summary>
    public float hygieneStart;

    /// <summary> 本日，城镇结算时，卫生状况/// </summary>
    public float hygieneExit;

    #endregion

    //探索总结
    public int exploreSummarize;

    public float bringBackSupplies;

    public float suppliesUp;

    //本日执行任务后满意度-僵尸攻击后满意度
    public float satisfactionDegree;

    public List<string> DailyDatas;

    public float moodValue;
    public float satietyValue;
    public float healthyValue;
    public float hygieneValue;
}
