/*
 * Uses the base value and is in effect only while the game hour is 6 or less.
 */
using UnityEngine;

/// <summary>
/// 夜间 伤害提高
/// </summary>
public class ChipSkill19 : ChipSkillBase
{
    public override float GetValue()
    {
        return base.GetValue();
    }

    public override bool IsEffective()
    {
        if (TimeManager.Inst.H <= 6)
            return true;

        return false;
    }
}
