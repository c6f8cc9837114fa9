/*
 * Holds battle figures as one shared instance: a break flag kept in local storage, an enemy
 * strength value built from map contact, noise and health, and a morale multiplier that is pushed
 * to listeners when it changes.
 */
using UnityEngine;
/// <summary>
/// 战斗属性
/// </summary>
public class BattleProp
{
    // 战斗获得 可重置
    private float moralTower;
    /// <summary>
    /// Stored as text; when it's empty, "False" is written first so that the parse succeeds.
    /// </summary>
    public bool isBreak
    {
        get 
        {
            if (string.IsNullOrEmpty(ReadWrite.Inst.IsBreak.Read()))
            {
                ReadWrite.Inst.IsBreak.Write(false.ToString());
            }  
            return bool.Parse(ReadWrite.Inst.IsBreak.Read());
        }
        set
        {
            ReadWrite.Inst.IsBreak.Write(value.ToString());
        }
    }
    public float zombieStrLv = 1f;// 敌人强度值(浓度+人气（当前人数）)
    public float GetzombieStrengthValue()
    {
        MapAttribute _attribute = MapManagerProp.Inst.GetAttribute();
        // Example: contact 30, noise 20 and health 500 give 50 × 1.1 = 55, which is multiplied by
        // the breach ratio when isBreak is set.
        float _zombieStr = (MapManagerProp.Inst.GetContact() + MapManagerProp.Inst.GetNoise()) * (1f + _attribute.health * 0.0002f);

        zombieStrLv = _zombieStr * (isBreak ? GameProp.Inst.MyGameConfig.breachZombieIntensityRatio : 1);
        return zombieStrLv;
    }

    public float MoralTower { get { return moralTower; } }
    /// <summary>
    /// 士气计算
    /// </summary>
    /// <param name="_moral"></param>
    public void SetMoralTower(float _moral)
    {
        MyGameConfig config = GameProp.Inst.MyGameConfig;
        float _medianMorale = config.moraleShowerMedian;
        // Morale is capped at the configured maximum, then scaled around the median. Example:
        // median 50, add 2 and morale 60 give 120, stored as 1.2.
        _moral = Mathf.Min(_moral, config.moraleShowerMax);
        // 士气高时
        if (_moral > _medianMorale)
        {
            moralTower = 100 + (_moral - _medianMorale) * config.moraleShowerAdd;
        }
        else if (_moral == _medianMorale)
        {
            moralTower = 100;
        }
        else // 士气低时
        {
            // Below the median, the loss is scaled by one minus the science morale bonus.
            moralTower = (100 - (_medianMorale - _moral) * config.moraleShowerReduce) * ((1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.moraleVersusAttack)));
        }
        moralTower = moralTower * 0.01f;//取百分数
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)EventProp.RefreshResEnum.刷新士气));
    }


    // 战斗固定
    private byte zWaveLv = 1; //丧尸波次
    public int ZombieWaveLv { get { return zWaveLv; } } //丧尸波次
    private float zWaveTime; // 刷新时间
    private int zWaveStaffID;   //存储上次刷新的怪物ID(防止服务器时长过短)


    public static readonly BattleProp Inst = Singleton<BattleProp>.Inst;
}
