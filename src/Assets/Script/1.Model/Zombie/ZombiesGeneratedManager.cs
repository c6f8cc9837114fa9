/*
 * Builds the night's zombie spawn list over several frames and keeps the zombie-generation speed
 * bonus. ZombiesGenerated converts the night length to real seconds. ZombiesDataGenerated then
 * asks AIManager for entries until its cumulative time reaches that length, afterwards
 * initialising gene debris generation and, on day 0, wrapping the list for the guide.
 */
using CS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombiesGeneratedManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static ZombiesGeneratedManager Inst;
    float nightTime;

    private float skill_zombieGenerate_Rate = 0;

    private void Awake()
    {
        Inst = this;
    }

    public void ZombiesGenerated()
    {
        nightTime = TimeManager.Inst.GameToRealityS(32400, TimeManager.StateEnum.s);

        StartCoroutine(ZombiesDataGenerated());
    }

    public IEnumerator ZombiesDataGenerated()
    {
        while (nightTime > AIManager.Inst.ZWCumulativeTime)
        {
            // Ten entries per pass with a 0.02 s wait between passes spreads the generation across
            // frames.
            for (int i = 0; i < 10; i++)
                AIManager.Inst.ZombiesGeneratedList();
            yield return new WaitForSeconds(0.02f);
        }
        DebugGame.Log("丧尸生成列表完成");
        yield return new WaitForSeconds(0.02f);
        ScienceManage.Inst.InitializeZWGeneDebris();//初始化丧尸生成表后初始化丧尸素材生成
        if (ReadWrite.Inst.DayNum.Read() == 0)
        {
            GuideZombiesGenerat _guide = new GuideZombiesGenerat(AIManager.Inst.zombiesGeneratedList);
        }
    }

    /// <summary>
    /// 丧尸生成速度加成
    /// </summary>
    public float Skill_zombieGenerate_Rate { get => skill_zombieGenerate_Rate; }

    /// <summary>
    /// 升级丧尸生成速度加成
    /// </summary>
    public void Upgrade_zombieGenerate(float _value)
    {
        // Bonuses accumulate; e.g. two upgrades of 0.1 give a rate of 0.2.
        skill_zombieGenerate_Rate += _value;
    }

    /// <summary>
    /// 获取强度表对应关卡信息的ID
    /// </summary>
    /// <returns></returns>
    public int GetTStrengthID(int _strengthID, int _zombieID)
    {
        // Rows are scanned by ID from 1 to dataCount, and the first row matching both StrengthID
        // and ZombieID wins.
        for (int i = 1; i <= TStrengthReader.dataCount; i++)
        {
            TStrength _tStrength = TStrengthReader.Lookup(i);
            if (_tStrength.StrengthID == _strengthID &&
                _tStrength.ZombieID == _zombieID)
            {
                return _tStrength.ID;
            }
        }
        return 1;//若没找到对应ID,则返回最低ID,关卡测试用
    }
}

[System.Serializable]
public class ZombiesGenerated
{
    public int ID;                  //序号
    public int SpawningPosition;    //出现位置(1上)(2下)(3左)(4右)
    public float Time;             //出现时间
    public int GeneDebris;          //丧尸配装对应素材ID
    public int StrengthID;          //PVE强度减周目数量表
}

public class GuideZombiesGenerat
{
    public List<ZombiesGenerated> ZombiesGeneratedList;
    public GuideZombiesGenerat(List<ZombiesGenerated> zombiesGeneratedList)
    {
        ZombiesGeneratedList = zombiesGeneratedList;
    }
}
