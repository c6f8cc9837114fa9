/*
 * Uses the base value and is in effect only when the current target has the HeavyArmer type. Each
 * check logs the target's type.
 */
using UnityEngine;

/// <summary>
/// 打重甲效果翻倍
/// </summary>
public class ChipSkill6 : ChipSkillBase
{
    public override float GetValue()
    {
        return base.GetValue();
    }

    public override bool IsEffective()
    {
        DebugGame.Log("check  ChipSkill6 "+ mChipObj.curEnemyTarget.Type.ToString());

        if (mChipObj.curEnemyTarget.Type == (int)EnemyType.HeavyArmer)
            return true;
        return false;
    }
}
