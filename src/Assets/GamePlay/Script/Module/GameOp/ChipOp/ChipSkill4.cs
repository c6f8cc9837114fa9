/*
 * Uses the base value and is in effect only when the chip's current target has the Normal enemy
 * type.
 */
using UnityEngine;

/// <summary>
/// 打普通对你效果翻倍
/// </summary>
public class ChipSkill4 : ChipSkillBase
{
    public override float GetValue()
    {
        return base.GetValue();
    }

    

    public override bool IsEffective()
    {
        if (mChipObj.curEnemyTarget.Type==(int)EnemyType.Normal)
            return true;

        return false;
    }
}
