/*
 * Drives one zombie in the temporary-camp mode: it walks toward the camp door, periodically scans
 * nearby colliders to pick a target, and attacks that target through the base class's attack-judge
 * cycle. SetInitData must run before OnBorn, because OnBorn reads zombieData to scale attack,
 * speed and HP. Each OnUpdate dispatches on state. In Run, FindTarget throttles scans and calls
 * IsFindCol, which routes hits to OnFindColStay or OnFindColStayDoor; these set targetAI,
 * targetEnum and state together. The damage overrides stop the nav agent while hitting, and AtkRun
 * restores the walk when a target is lost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIZombies_TempCamp : AIZombies
{
	/// <summary>
	/// Holds the data given to SetInitData; Fission passes it on, so split zombies keep the same
	/// multipliers.
	/// </summary>
	public TempcampZombie ZombieData
	{
		get
		{
			return this.zombieData;
		}
	}

	public override float Speed
	{
		get
		{
			// Product of the base speed and every active slowdown or boost. Example with every
			// other factor at 1: speed 2, speedBump_fx 0.25 and the snow tag with Snow_fx 0.5 give
			// 2 × 0.75 × 0.5 = 0.75; adding the encouraging tag multiplies this by 1.6, giving
			// 1.2.
			return this.speed * (1f - this.speedBump_fx) * ((!base.atkTagList.Contains(AtkZombieTagEnum.snow)) ? 1f : (1f - this.Snow_fx)) * ((!base.atkTagList.Contains(AtkZombieTagEnum.heroSkill23)) ? 1f : 0.7f) * ((!base.atkTagList.Contains(AtkZombieTagEnum.heroSkill43)) ? 1f : 0.8f) * ((!base.atkTagList.Contains(AtkZombieTagEnum.encouraging)) ? 1f : 1.6f) * ((!base.atkTagList.Contains(AtkZombieTagEnum.heroSkill61)) ? 1f : 0.8f) * ((!base.atkTagList.Contains(AtkZombieTagEnum.playerSkill)) ? 1f : TempCampSkillManager.Inst.PlayerSkillTwoNumber) * this.hero_spd_fx * TempCampScienceProp.Inst.GetTempcampScienceFx(TempcampScienceEnum.ZombieSpeedDown);
		}
	}

	public float AtkRange
	{
		get
		{
			return this.atkRange;
		}
	}

	public float AtkNum
	{
		get
		{
			// Example: basicAtk 10 and hero_atk_fx 0.2 give 12. The door, roadblock and explosion
			// damage all scale from this value.
			return this.basicAtk * (1f + this.hero_atk_fx);
		}
	}

	public void SetInitData(TempcampZombie _zombieData)
	{
		// The door position is captured once, at this call; FindTarget and AtkRun steer back to
		// this stored point.
		this.EndPoint = TempCampAIManager.Inst.GetDoor().Tran.position;
		this.zombieData = _zombieData;
	}

	protected override void OnBorn()
	{
		// With isMain false, FindTarget rescans every 0.1 s rather than every 0.5 s.
		this.isMain = false;
		TZombieman tzombieman = TZombiemanReader.Lookup(this.ID);
		this.basicAtk = tzombieman.Atk * this.zombieData.ATK;
		this.cZombieSpeed = GameProp.Inst.MyGameConfig.cZombieSpeed;
		this.speed = tzombieman.CheckpointSpeed * this.zombieData.Speed;
		this.atkSpd = (this.maxAtkSpd = tzombieman.AtkSp);
		// HP is the table HP times the per-zombie HP multiplier and the science factor; hpMaxFx
		// caches the reciprocal.
		this.hp = (this.hpMax = tzombieman.HP * this.zombieData.HP * TempCampScienceProp.Inst.GetTempcampScienceFx(TempcampScienceEnum.ZombieHpDown));
		this.hpMaxFx = 1f / this.hpMax;
		this.tenacity = tzombieman.Tenacity;
		this.spottingLen = tzombieman.SpottingLen;
		// Tag durations shrink with tenacity. Tenacity 0.25 gives 2.25 s, 1.5 s and 7.5 s for
		// these three; tenacity 1 gives 0, so those tags are dropped on the next LateUpdate.
		this.skill61SlowDownHeroTime = 3f * (1f - this.tenacity);
		this.sloweffectSnowTime = 2f * (1f - this.tenacity);
		this.skillPlayerSlowDownHeroTime = 10f * (1f - this.tenacity);
		base.OnBornCommon(tzombieman);
		this.ChangeAnim(ZombieAnimType.walk);
		// The agent is enabled only if it is not already one, then Run makes the first update
		// search for a target.
		if (!this.moveNav.IsAgent)
		{
			this.moveNav.ChangeEnable(true);
		}
		this.ChangeState(AIZombies.State.Run);
	}

	protected override void ChangeState(AIZombies.State _state)
	{
		base.ChangeState(_state);
	}

	protected override void OnUpdate()
	{
		// A dying zombie only runs its death timer; nothing below executes.
		if (this.state == AIZombies.State.Die)
		{
			this.DieForTime();
			return;
		}
		// While base RigidityJudge reports true, the zombie neither acts nor updates skills this
		// frame.
		if (base.RigidityJudge())
		{
			return;
		}
		// A rebel without a target follows and searches, and skips the state switch and skill
		// update.
		if (base.IsRebel && this.targetAI == null)
		{
			this.FollowTarget();
			this.FindTarget();
			return;
		}
		switch (this.state)
		{
		case AIZombies.State.AtkDoor:
			base.AtkJudge(AIZombies.TargetEnum.door);
			break;
		case AIZombies.State.AtkRodablock:
			base.AtkJudge(AIZombies.TargetEnum.roadblock);
			break;
		case AIZombies.State.AtkHero:
			base.AtkJudge(AIZombies.TargetEnum.hero);
			break;
		case AIZombies.State.AtkZombie:
			base.AtkJudge(AIZombies.TargetEnum.zombie);
			break;
		case AIZombies.State.Run:
			this.FindTarget();
			break;
		}
		// Skills update after the state action; if they killed the zombie, tag expiry and plague
		// are skipped.
		this.UpdateSkill();
		if (this.IsDie)
		{
			return;
		}
		this.LateUpdate();
	}

	protected override void LateUpdate()
	{
		this.UpdateZombieSkillObj();
		// Each tag is removed once the time since its matching timestamp field reaches its
		// tenacity-scaled duration.
		if (base.atkTagList.Contains(AtkZombieTagEnum.heroSkill61) && TimeManager.TimeTime - this.skill61_SlowDownHero_Time >= this.skill61SlowDownHeroTime)
		{
			base.ChangeAtkTag(AtkZombieTagEnum.heroSkill61, false);
		}
		if (base.atkTagList.Contains(AtkZombieTagEnum.snow) && TimeManager.TimeTime - this.sloweffect_snow_time >= this.sloweffectSnowTime)
		{
			base.ChangeAtkTag(AtkZombieTagEnum.snow, false);
		}
		if (base.atkTagList.Contains(AtkZombieTagEnum.playerSkill) && TimeManager.TimeTime - this.skillPlayer_SlowDownHero_Time >= this.skillPlayerSlowDownHeroTime)
		{
			base.ChangeAtkTag(AtkZombieTagEnum.playerSkill, false);
		}
		this.Plague();
	}

	protected override void FindTarget()
	{
		// An existing target suppresses all searching; AtkRun or a failed range check must clear
		// it first.
		if (this.targetAI != null)
		{
			return;
		}
		// The agent is re-aimed only when its goal differs from the door, so it is not re-pathed
		// every frame.
		if (this.moveNav.tagerVe3 != this.EndPoint)
		{
			this.moveNav.ChangeTarget(this.EndPoint);
			this.ChangeAnim(ZombieAnimType.walk);
		}
		// Throttles scans; findTime is stamped only when a scan actually runs.
		if (TimeManager.TimeTime - this.findTime < (this.isMain ? 0.5f : 0.1f))
		{
			return;
		}
		this.findTime = TimeManager.TimeTime;
		// Rebel or chaos zombies scan only for other zombies.
		if (base.IsRebel || base.atkTagList.Contains(AtkZombieTagEnum.chaos))
		{
			base.IsFindCol(GameLayer.Zombie);
			return;
		}
		AIRoadblockSkill_Tempcamp airoadblockSkill_Tempcamp = null;
		// A first door-layer scan; a draggable roadblock found here ends the search.
		if (this.IsFindCol(GameLayer.Door))
		{
			airoadblockSkill_Tempcamp = (this.targetAI as AIRoadblockSkill_Tempcamp);
			if (airoadblockSkill_Tempcamp != null && airoadblockSkill_Tempcamp.AIRoadblockEnum == AIRoadblockEnum.Draggable)
			{
				return;
			}
		}
		// Only when fun is 1 are heroes searched after the first door scan.
		if (this.fun == 1 && base.IsFindCol(GameLayer.Human))
		{
			return;
		}
		// A second door scan runs unless the first scan produced a roadblock whose enum is
		// DoorPlank.
		if (airoadblockSkill_Tempcamp == null || airoadblockSkill_Tempcamp.AIRoadblockEnum != AIRoadblockEnum.DoorPlank)
		{
			this.IsFindCol(GameLayer.Door);
		}
	}

	protected override void OnFindColStay(Transform _col, GameLayer _layer)
	{
		switch (_layer)
		{
		case GameLayer.Human:
		{
			// Heroes are skipped when fun is 2 or when the collider name lacks "card".
			if (this.fun == 2 || !_col.name.Contains("card"))
			{
				return;
			}
			AICardHero aicardHero = _col.GetComponent<ColTools>().ai as AICardHero;
			// Skips heroes the base class rules out, and heroes whose strike limit for this
			// attacker is reached.
			if (base.IsCantAtkHero(aicardHero) || aicardHero.IsMaxStrike(this.isRemote, this))
			{
				return;
			}
			// This flag is set before the air-wall test, so it stays true even when the wall
			// blocks the target.
			this.IsTFTimeAttack = true;
			if (AIManager.Inst.IsWallName(this.Tran, _col.transform, OtherStr.AirWall.ToString()))
			{
				return;
			}
			// TempCamp card heroes are preferred and summons are the fallback; any other type
			// leaves no target.
			this.targetAI = (_col.GetComponent<ColTools>().ai as AICardHero_TempCamp);
			if (this.targetAI == null)
			{
				this.targetAI = (_col.GetComponent<ColTools>().ai as HeroSkill_Summon);
			}
			if (this.targetAI == null)
			{
				return;
			}
			// The agent is aimed at the hero's position at the moment of detection.
			this.moveNav.ChangeTarget(this.targetAI.Tran.position);
			this.ChangeState(AIZombies.State.AtkHero);
			this.targetEnum = AIZombies.TargetEnum.hero;
			return;
		}
		case GameLayer.Zombie:
		{
			if (_col.GetComponent<ColTools>() == null)
			{
				return;
			}
			AIZombies aizombies = _col.GetComponent<ColTools>().ai as AIZombies;
			// Rebels ignore other rebels, and a zombie never targets itself.
			if (base.IsRebel && aizombies != null && aizombies.IsRebel)
			{
				return;
			}
			if (aizombies != null && aizombies != this)
			{
				this.targetAI = aizombies;
				this.IsTFTimeAttack = true;
				this.ChangeState(AIZombies.State.AtkZombie);
			}
			return;
		}
		}
		// The Human and Zombie cases have already returned, so only Door-layer colliders continue.
		if (_layer != GameLayer.Door)
		{
			return;
		}
		if (_col.transform == null || _col.transform.parent == null)
		{
			DebugGame.LogError("找不到大门  " + ((_col == null) ? null : _col.ToString()));
			return;
		}
		// ColTools is looked up on the parent first, then on the collider itself.
		ColTools component = _col.transform.parent.GetComponent<ColTools>();
		if (component == null)
		{
			component = _col.transform.GetComponent<ColTools>();
		}
		if (component == null)
		{
			return;
		}
		AIInstrument aiinstrument = component.ai as AIInstrument;
		if (aiinstrument != null)
		{
			this.GetAtkAIInstrumentC(aiinstrument);
		}
	}

	/// <summary>
	/// A draggable roadblock becomes the target at once and Draggable is reported; any other
	/// instrument only reports DoorPlank and changes nothing.
	/// </summary>
	protected AIRoadblockEnum GetAtkAIInstrumentC(AIInstrument _ai)
	{
		AIRoadblockSkill_Tempcamp airoadblockSkill_Tempcamp = _ai as AIRoadblockSkill_Tempcamp;
		if (airoadblockSkill_Tempcamp != null)
		{
			this.ChangeTargetRoadback(airoadblockSkill_Tempcamp);
			return AIRoadblockEnum.Draggable;
		}
		return AIRoadblockEnum.DoorPlank;
	}

	protected override bool IsEnterTheAtkRange()
	{
		switch (this.targetEnum)
		{
		case AIZombies.TargetEnum.hero:
		{
			AICardHero aicardHero = this.targetAI as AICardHero;
			if (base.IsCantAtkHero(aicardHero))
			{
				// An invalid hero clears the target and reports out of range, so FindTarget can
				// search again.
				this.targetAI = null;
				return false;
			}
			break;
		}
		case AIZombies.TargetEnum.roadblock:
		{
			AIRoadblockSkill_Tempcamp airoadblockSkill_Tempcamp = this.targetAI as AIRoadblockSkill_Tempcamp;
			if (airoadblockSkill_Tempcamp == null || airoadblockSkill_Tempcamp.Hp <= 0f)
			{
				this.targetAI = null;
				return false;
			}
			// In range when the door-layer sphere contains the target, or its centre lies within
			// AtkRange, and no wall lies between. The sphere test lets large colliders count even
			// when their centre is farther away.
			return (this.IsEnterIntoAtkRange() || Vector3.Distance(this.tran.position, this.targetAI.Tran.position) <= this.AtkRange) && !AIManager.Inst.IsWall(this.tran, this.targetAI.Tran);
		}
		case AIZombies.TargetEnum.zombie:
		{
			AIZombies aizombies = this.targetAI as AIZombies;
			if (aizombies == null || aizombies.Hp <= 0f)
			{
				this.targetAI = null;
				return false;
			}
			break;
		}
		case AIZombies.TargetEnum.door:
			// Same test as the roadblock case, without the HP check.
			return (this.IsEnterIntoAtkRange() || Vector3.Distance(this.tran.position, this.targetAI.Tran.position) <= this.AtkRange) && !AIManager.Inst.IsWall(this.tran, this.targetAI.Tran);
		}
		// Heroes and zombies use a plain centre distance after the null checks.
		return !(this.tran == null) && this.targetAI != null && !(this.targetAI.Tran == null) && Vector3.Distance(this.tran.position, this.targetAI.Tran.position) <= this.AtkRange;
	}

	private bool IsEnterIntoAtkRange()
	{
		// True when the target's own transform is among the door-layer colliders within AtkRange.
		foreach (Transform transform in RangeDetector.Inst.Sphere(base.Tran, this.AtkRange, LayerMask.GetMask(new string[]
		{
			GameLayer.Door.ToString()
		})))
		{
			if (!(transform != this.targetAI.Tran))
			{
				return true;
			}
		}
		return false;
	}

	protected override void AtkHero()
	{
		// Resolves the same two hero types as OnFindColStay; a dead or missing hero sends the
		// zombie back to Run.
		AICardHero aicardHero = this.targetAI as AICardHero_TempCamp;
		if (aicardHero == null)
		{
			aicardHero = (this.targetAI as HeroSkill_Summon);
		}
		if (aicardHero != null && aicardHero.Hp > 0f)
		{
			base.AtkAIManBase(aicardHero, AIZombies.TargetEnum.hero);
			return;
		}
		this.AtkRun(true);
	}

	protected override void AtkRun(bool _isLoss)
	{
		// Only a lost target is cleared; otherwise the target is kept while the state returns to
		// Run.
		if (_isLoss)
		{
			this.targetAI = null;
		}
		// Non-rebels re-aim at the door and re-enable the agent that the damage methods disabled;
		// rebels keep their current path.
		if (!base.IsRebel)
		{
			if (this.moveNav.tagerVe3 != this.EndPoint)
			{
				this.moveNav.ChangeTarget(this.EndPoint);
			}
			this.moveNav.ChangeEnable(true);
		}
		this.ChangeState(AIZombies.State.Run);
	}

	public void ChangeTargetRoadback(AIRoadblockSkill_Tempcamp _ai)
	{
		// Retargeting the same roadblock is a no-op.
		if (this.targetAI == _ai)
		{
			return;
		}
		// Any TempCamp hero held as the previous target is released before switching.
		this.SwitchTargetAI();
		if (this.targetAI != _ai)
		{
			this.targetAI = _ai;
			this.IsTFTimeAttack = true;
		}
		this.targetEnum = AIZombies.TargetEnum.roadblock;
		// Movement control is turned off only for roadblocks; the door-plank overload does not
		// call this.
		base.ControlMoveAI(false);
		this.ChangeState(AIZombies.State.AtkRodablock);
	}

	protected override bool IsFindCol(GameLayer _layer)
	{
		// Scan radius is spottingLen plus volume; for example 3 + 0.5 scans 3.5 units.
		List<Transform> list = RangeDetector.Inst.Sphere(base.Tran, this.spottingLen + base.volume, LayerMask.GetMask(new string[]
		{
			_layer.ToString()
		}));
		if (_layer != GameLayer.Door)
		{
			// For non-door layers, the first collider that yields a target wins.
			foreach (Transform transform in list)
			{
				this.OnFindColStay(transform, _layer);
				if (this.targetAI != null)
				{
					return true;
				}
			}
		}
		else
		{
			// Door colliders are handled as a batch, so a roadblock anywhere in the list can win
			// over a plank.
			this.OnFindColStayDoor(list);
			if (this.targetAI != null)
			{
				return true;
			}
		}
		return false;
	}

	private void OnFindColStayDoor(List<Transform> _col)
	{
		AIRoadblockBasic_Tempcamp airoadblockBasic_Tempcamp = null;
		AIRoadblockEnum airoadblockEnum = AIRoadblockEnum.Null;
		// Colliders behind walls or without ColTools are skipped, and the first draggable
		// roadblock returns at once.
		foreach (Transform transform in _col)
		{
			ColTools component = transform.GetComponent<ColTools>();
			if (!(component == null) && !AIManager.Inst.IsWall(this.tran, transform))
			{
				AIInstrument aiinstrument = component.ai as AIInstrument;
				if (aiinstrument != null)
				{
					airoadblockEnum = this.GetAtkAIInstrumentC(aiinstrument);
					if (airoadblockEnum == AIRoadblockEnum.Draggable)
					{
						return;
					}
				}
				if (aiinstrument is AIRoadblockBasic_Tempcamp)
				{
					airoadblockBasic_Tempcamp = (aiinstrument as AIRoadblockBasic_Tempcamp);
				}
			}
		}
		// Otherwise the last basic roadblock seen becomes the door target, if it is a door plank
		// and the last instrument checked reported DoorPlank.
		if (airoadblockEnum == AIRoadblockEnum.DoorPlank && airoadblockBasic_Tempcamp != null)
		{
			AIDoorPlank_Tempcamp aidoorPlank_Tempcamp = airoadblockBasic_Tempcamp as AIDoorPlank_Tempcamp;
			if (aidoorPlank_Tempcamp != null)
			{
				this.ChangeTargetRoadback(aidoorPlank_Tempcamp);
			}
		}
	}

	/// <summary>
	/// Unlike the roadblock overload, this has no early return for an unchanged target and moves to
	/// AtkDoor.
	/// </summary>
	public void ChangeTargetRoadback(AIDoorPlank_Tempcamp _ai)
	{
		this.SwitchTargetAI();
		if (this.targetAI != _ai)
		{
			this.targetAI = _ai;
			this.IsTFTimeAttack = true;
		}
		this.targetEnum = AIZombies.TargetEnum.door;
		this.ChangeState(AIZombies.State.AtkDoor);
	}

	/// <summary>
	/// If the current target is a TempCamp card hero, ControlStrike(this, false) is called on it.
	/// </summary>
	private void SwitchTargetAI()
	{
		if (this.targetAI == null)
		{
			return;
		}
		AICardHero_TempCamp aicardHero_TempCamp = this.targetAI as AICardHero_TempCamp;
		if (aicardHero_TempCamp != null)
		{
			aicardHero_TempCamp.ControlStrike(this, false);
		}
	}

	protected override void AtkJudeRoadBlock()
	{
		AIRoadblockSkill_Tempcamp airoadblockSkill_Tempcamp = this.targetAI as AIRoadblockSkill_Tempcamp;
		// A target of the wrong type returns to Run without clearing targetAI.
		if (airoadblockSkill_Tempcamp == null)
		{
			this.ChangeState(AIZombies.State.Run);
			return;
		}
		if (airoadblockSkill_Tempcamp.Hp > 0f)
		{
			this.GetAtk();
			return;
		}
		this.AtkRun(true);
	}

	protected override float HarmMonomerRRoadblock(AIBase _ai, float _harm, params DamageSource[] damageSources)
	{
		// The agent is stopped while hitting; AtkRun re-enables it.
		if (this.moveNav != null && this.moveNav.IsAgent)
		{
			this.moveNav.ChangeEnable(false);
		}
		AIRoadblockSkill_Tempcamp airoadblockSkill_Tempcamp = _ai as AIRoadblockSkill_Tempcamp;
		float result = 0f;
		if (airoadblockSkill_Tempcamp != null)
		{
			// Damage is AtkNum × _harm, for example 12 × 1.5 = 18, with empty damage sources. A
			// target of the wrong type is cleared and 0 is returned.
			result = airoadblockSkill_Tempcamp.DropHp(this.AtkNum * _harm, new DamageSource[0]);
		}
		else
		{
			this.targetAI = null;
		}
		return result;
	}

	protected override void AtkJudeDoor()
	{
		// Mirrors AtkJudeRoadBlock for door planks.
		AIDoorPlank_Tempcamp aidoorPlank_Tempcamp = this.targetAI as AIDoorPlank_Tempcamp;
		if (aidoorPlank_Tempcamp == null)
		{
			this.ChangeState(AIZombies.State.Run);
			return;
		}
		if (aidoorPlank_Tempcamp.Hp > 0f)
		{
			this.GetAtk();
			return;
		}
		this.AtkRun(true);
	}

	protected override float HarmMonomerRDoor(AIBase _ai, float _harm, params DamageSource[] damageSources)
	{
		if (this.moveNav.IsAgent)
		{
			this.moveNav.ChangeEnable(false);
		}
		AIDoorPlank_Tempcamp aidoorPlank_Tempcamp = _ai as AIDoorPlank_Tempcamp;
		float result = 0f;
		if (aidoorPlank_Tempcamp != null)
		{
			// Unlike the roadblock version, this forwards the caller's damage sources.
			result = aidoorPlank_Tempcamp.DropHp(this.AtkNum * _harm, damageSources);
		}
		else
		{
			this.targetAI = null;
		}
		return result;
	}

	protected override void OnDie()
	{
		// Each entry in instrumentList is treated as a TempCamp tower and asked to drop this
		// zombie before the death drop.
		for (int i = 0; i < this.instrumentList.Count; i++)
		{
			(this.instrumentList[i] as AITower_TempCamp).RemoveZombieAI(this);
		}
		TempCampProp.Inst.ZombiesDieDrop(this.Tran.position);
		this.OnDieCommon();
	}

	protected override void OnExit()
	{
		// The isOnExit guard makes repeated exits no-ops. The zombie then disables jumping, runs
		// the common exit, returns to the pool and notifies the manager.
		if (this.isOnExit)
		{
			return;
		}
		this.isOnExit = true;
		this.moveNav.ChangeEndbleJump(false);
		this.OnExitCommon();
		ObjectPoolCheckpoint.GetInstance().RecycleObj(this.Tran.gameObject, false);
		TempCampAIManager.Inst.ZombiesDie(this);
	}

	public override void ExplosionRange(float _range)
	{
		DebugGame.LogError("活动自爆2" + _range.ToString());
		// Example: an AtkAdd of 2 with AtkNum 12 gives 24 damage to everything hit.
		float hurt = TZombiemanSkillReader.Lookup(2).AtkAdd * this.AtkNum;
		bool flag = false;
		foreach (Transform transform in RangeDetector.Inst.Sphere(this.tran, _range, LayerMask.GetMask(new string[]
		{
			GameLayer.Door.ToString()
		})))
		{
			ColTools component = transform.GetComponent<ColTools>();
			if (!(component == null))
			{
				if (transform.name.Contains("Door"))
				{
					// The camp door takes damage once per explosion, however many door-named
					// colliders fall in range.
					if (!flag)
					{
						flag = true;
						TempCampAIManager.Inst.GetDoor().DropHp(hurt, new DamageSource[]
						{
							DamageSource.Zombie
						});
					}
				}
				else
				{
					AIBase ai = component.ai;
					if (ai != null)
					{
						// Other door-layer objects are damaged only if they are draggable
						// roadblocks.
						AIRoadblockSkill_Tempcamp airoadblockSkill_Tempcamp = ai as AIRoadblockSkill_Tempcamp;
						if (airoadblockSkill_Tempcamp != null)
						{
							airoadblockSkill_Tempcamp.DropHp(hurt, new DamageSource[]
							{
								DamageSource.Zombie
							});
						}
					}
				}
			}
		}
		foreach (Transform transform2 in RangeDetector.Inst.Sphere(this.tran, _range, LayerMask.GetMask(new string[]
		{
			GameLayer.Human.ToString()
		})))
		{
			// In the Human-layer pass, only TempCamp card heroes are hurt, with the same amount.
			AICardHero_TempCamp aicardHero_TempCamp = transform2.GetComponent<ColTools>().ai as AICardHero_TempCamp;
			if (aicardHero_TempCamp != null)
			{
				aicardHero_TempCamp.BeHurt(hurt, false, new DamageSource[]
				{
					DamageSource.Zombie
				});
			}
		}
	}

	protected override void Fission()
	{
		// The manager spawns a zombie with the same id, transform and data, and FissionHp is then
		// applied to that new zombie.
		TempCampAIManager.Inst.CreatAIZombieFission(this.id, this.tran, this.ZombieData).FissionHp();
	}

	private Vector3 EndPoint;

	private TempcampZombie zombieData;

	private bool isOnExit;

	/// <summary>
	/// Subtracted from 1 in Speed, so a value of 1 stops the zombie entirely.
	/// </summary>
	public float speedBump_fx;

	private float cZombieSpeed;

	/// <summary>
	/// These defaults equal the OnBorn results at tenacity 0 and are overwritten there.
	/// </summary>
	private float skill61SlowDownHeroTime = 3f;

	private float sloweffectSnowTime = 2f;

	private float skillPlayerSlowDownHeroTime = 10f;
}
