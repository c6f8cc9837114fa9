/*
 * Raises the base chip value more the closer the targeted enemy is to the tower.
 */
using UnityEngine;

/// <summary>
/// 近距 伤害增加
/// 越靠近 伤害越高
/// </summary>
public class ChipSkill13:ChipSkillBase
{
    public override float GetValue()
    {
        float value= base.GetValue();

        AITower tower = mChipObj.mTower!=null? mChipObj.mTower: mChipObj.mTempcampTower;


        float dis = Vector3.Distance(mChipObj.curEnemyTarget.Tran.position, tower.Tran.position);

       // With range 10, distance 4 gives 1.6x, distance 0 gives 2x, and 10 or more gives 1x.
       return value* (1+ (tower.AtkRange - Mathf.Clamp(dis,0,tower.AtkRange))/ tower.AtkRange) ;
    }

}
