/*
 * Raises the base chip value more the farther the targeted enemy is from the tower.
 */
using UnityEngine;

/// <summary>
/// 中距 伤害增加
/// 越远伤害 越高
/// </summary>
public class ChipSkill14 : ChipSkillBase
{
    public override float GetValue()
    {
        float value = base.GetValue();

        AITower tower = mChipObj.mTower != null ? mChipObj.mTower : mChipObj.mTempcampTower;

        float dis = Vector3.Distance(mChipObj.curEnemyTarget.Tran.position, tower.Tran.position);

        // With range 10, distance 4 gives 1.4x, distance 0 gives 1x, and 10 or more gives 2x.
        return value * (1 + Mathf.Clamp(dis, 0, tower.AtkRange) / tower.AtkRange);
    }
}
