/*
 * Uses the base value and is in effect only when the chip's current target has the Aromor enemy
 * type.
 */
using UnityEngine;

/// <summary>
/// 打软甲效果翻倍
/// </summary>
public class ChipSkill5 : ChipSkillBase
{
    public override float GetValue()
    {
        return base.GetValue();
    }

    public override bool IsEffective()
    {
        if (mChipObj.curEnemyTarget.Type==(int)EnemyType.Aromor)
            return true;
        return false;
    }
}
