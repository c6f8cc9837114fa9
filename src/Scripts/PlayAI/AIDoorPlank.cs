/*
 * Plank AI of a rest-stop door; all planks share the DoorRoom's Hp, so a hit on any plank goes to
 * DoorRoom.DropHp unless a dodge roll avoids it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using Random = UnityEngine.Random;

/// <summary>
/// 休息站的木板类AI
/// </summary>
public class AIDoorPlank : AIInstrument
{
    # region 属性

    /// <summary>
    /// Dodge chance from 0 to 1; e.g. 0.25 makes about a quarter of hits deal 0.
    /// </summary>
    protected float skill_dodge_46;
    public float Dodge => skill_dodge_46;

    #endregion

    public void ChangeSkillDodgeBasic(float _value)
    {
        skill_dodge_46 = _value;
    }

    //出生
    protected override void OnBorn()
    {
        base.OnBorn();

        //添加血量条
        DebugGame.Log(">>>>>>>>>>>>>>>>> " + Tran + " :: " + Tran.parent);
        // The collision tools are bound to the parent object rather than to the model itself.
        BindingColTools(Tran.parent);
    }

    //判断木板是否还能承受伤害
    public bool IsBeHurt()
    {
        if ((GetRoom() as DoorRoom).Hp > 0) return true;
        return false;
    }

    /// <summary>
    /// 执行行为：收到一次伤害（与寻求另外一方的伤害有计算关系。）
    /// </summary>
    /// <param name="_damage">伤害量</param>
    /// <param name="damageSources">伤害类型</param>
    public virtual float BeHurt(float _damage, params DamageSource[] damageSources)
    {
        //根据闪避率来决定是否闪避
        if (UnityEngine.Random.Range(0f, 1f) < Dodge)
        {
            return 0;
        }

        return (GetRoom() as DoorRoom).DropHp(_damage, damageSources);
    }

    /// <summary>
    /// 休息站的木板被攻击的时候，随机选出一块木板承受这份伤害
    /// </summary>
    /// <returns></returns>
    public AIDoorPlank GetAtkTarget()
    {
        // The upper bound of the integer Random.Range is exclusive, so any plank can be chosen;
        // with no planks the result is null.
        List<AIDoorPlank> doorPlanks = (GetRoom() as DoorRoom).GetDoorPlanks();
        int index = Random.Range(0, doorPlanks.Count);
        if (doorPlanks.Count > index) return doorPlanks[index];

        return null;
    }
}
