/*
 * Skill with a fixed value of -15 that is always in effect.
 */
using UnityEngine;

/// <summary>
/// 自身受伤提升
/// </summary>
public class ChipSkill8 : ChipSkillBase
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
