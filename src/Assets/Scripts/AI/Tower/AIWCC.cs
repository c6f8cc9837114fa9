/// <summary>
/// 武器站
/// </summary>
public class AIWCC : AITower
{
    protected override void OnBorn()
    {
        base.OnBorn();
        // Set after base.OnBorn, so the weapon-station type is the value in place when birth
        // finishes.
        mContentType = ContentType.WEAPONSTATION;
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    protected override void InstrumentAttack(AIZombies _enemy)
    {
        Bullet bullet = new Bullet(_enemy, this);
        mBullets.Add(bullet);
    }
}
