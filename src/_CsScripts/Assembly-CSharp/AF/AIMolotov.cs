/*
 * Tower variant tagged as the Molotov cocktail type. Each attack adds a Bullet. Damage against
 * zombies of Type 0 is multiplied by 1 plus the science bonus; other types take base damage.
 */
using System;
using UnityEngine;

public class AIMolotov : AITower
{
	protected override void OnBorn()
	{
		base.OnBorn();
		this.mContentType = ContentType.MOLOTOVCOCKTAIL;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	public override float GetDamage(AIZombies _zombie, out bool _iscritical)
	{
		float num = (_zombie.Type == 0) ? (1f + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.molotovCocktailsDamage)) : 1f;
		return base.GetDamage(_zombie, out _iscritical) * num;
	}

	protected override void InstrumentAttack(AIZombies _enemy)
	{
		Bullet item = new Bullet(_enemy, this);
		this.mBullets.Add(item);
	}
}
