/*
 * Skill with a fixed value of -15 that is always in effect.
 */
using UnityEngine;

/// <summary>
///受到的伤害提升一定比列
/// </summary>
public class ChipSkill9 : ChipSkillBase
{
    public override float GetFixedValue()
    {
        return  -15f;
    }

    public override bool IsEffective()
    {

        return true;
    }
}
