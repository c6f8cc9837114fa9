/*
 * Tower variant tagged as the snowball type. Each attack on a zombie adds a new Bullet aimed at
 * it.
 */
using UnityEngine;

public class AISnowBall : AITower
{
	protected override void OnBorn()
	{
		base.OnBorn();
		this.mContentType = ContentType.SNOWBALL;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	protected override void InstrumentAttack(AIZombies _enemy)
	{
		Bullet item = new Bullet(_enemy, this);
		this.mBullets.Add(item);
	}
}
