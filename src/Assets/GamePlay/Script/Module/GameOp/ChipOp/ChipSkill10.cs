/*
 * Skill with a fixed value of -15 that is always in effect.
 */
using UnityEngine;

/// <summary>
/// 没什么用
/// </summary>
public class ChipSkill10 : ChipSkillBase
{
    public override float GetFixedValue()
    {
        return -15;
    }

    public override bool IsEffective()
    {
        return true;
    }
}
