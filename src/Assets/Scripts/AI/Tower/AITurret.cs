/*
 * An automatic defense turret that marks itself as AUTOMATICTURRET and staffed at birth, fires a
 * Bullet per attack, and adds a science-hall damage bonus to non-zero zombie types.
 */
using UnityEngine;
/// <summary>
///  自动防御设施
/// </summary>
public class AITurret : AITower
{
    protected override void OnBorn()
    {
        base.OnBorn();
        mContentType = ContentType.AUTOMATICTURRET;
        SetPeopleOn(true);
    }
    /// <summary>
    /// 帧更新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    protected override void InstrumentAttack(AIZombies _enemy)
    {
        Bullet bullet = new Bullet(_enemy, this);
        mBullets.Add(bullet);
    }

    public override float GetDamage(AIZombies _zombie, out bool _iscritical)
    {
        // Zombies of Type 0 get no bonus. For others the base damage is scaled, so a 0.25 bonus
        // turns 40 into 50. The critical flag from the base is unchanged.
        float finalMultipleNum1 = _zombie.Type == 0 ? 1 : 1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.automaticTurretDamage);
        return base.GetDamage(_zombie,out _iscritical) * finalMultipleNum1;
    }
}
