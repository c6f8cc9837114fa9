/*
 * Skill that keeps the unchanged base table value and is always in effect.
 */
using UnityEngine;

/// <summary>
/// 没什么用
/// </summary>
public class ChipSkill11 : ChipSkillBase
{

    public override float GetValue()
    {
        return base.GetValue();
    }

    public override bool IsEffective()
    {
        return true;
    }
}
