/*
 * A mouse-type zombie that wanders near its spawn point, fights back against the first guard to
 * hurt it, and, once dead, waits two seconds before it is recycled. OnBorn resets health from the
 * zombie-animal config, the overhead UI vertex and the animator. OnUpdate then runs one handler
 * per frame, chosen by the state field. Injured, HourToBroadcast and ImmediatelyDie each move it
 * to Die. OnDie sets StartDie, which locks the state, and gives GeneDebris to the killing guard,
 * so InItDate should set that amount before death.
 */
using System;
using UnityEngine;

public class AIZombies_Mouse : AIManBase
{
	/// <summary>
	/// Once StartDie is set by OnDie, every later state change is ignored, so a dead mouse cannot
	/// be pulled back into Idle or AtkHero.
	/// </summary>
	private void ChangeState(AIZombies_Mouse.State _state)
	{
		if (this.StartDie)
		{
			return;
		}
		this.state = _state;
	}

	public string BornName
	{
		get
		{
			return this.bornName;
		}
	}

	public bool IsDie
	{
		get
		{
			return this.state == AIZombies_Mouse.State.Die || this.state == AIZombies_Mouse.State.Exit;
		}
	}

	protected virtual void ChangeAnim(ZombieAnimType _anim)
	{
		// After the die trigger is set, no other animation can replace it.
		if (this.Tran == null || this.currentAnim == ZombieAnimType.die)
		{
			return;
		}
		if (this.currentAnim != ZombieAnimType.no)
		{
			// Clearing the previous trigger stops an unconsumed one from firing after the new one.
			this.anim.ResetTrigger(this.currentAnim.ToString());
		}
		this.currentAnim = _anim;
		this.anim.SetTrigger(_anim.ToString());
	}

	protected override void OnBorn()
	{
		this.StartDie = false;
		this.vertexUI = UIProp.Inst.GetVertex(2, this.Tran, 2f);
		this.speed = 2f;
		base.OnBorn();
		this.hp = (this.hpMax = (float)AIManager.Inst.Zombieanimal.Hp);
		// Reciprocal of maximum health, for example Hp 50 gives 0.02.
		this.hpMaxFx = 1f / this.hpMax;
		this.vertexUI.gameObject.SetActive(true);
		this.bornCoordinate = this.tran.position;
		this.IdleStartTime = TimeManager.TimeTime;
		base.BindingColTools(this.Tran);
		this.ChangeState(AIZombies_Mouse.State.Idle);
		this.ChangeHpUI();
		// The Animator is looked up on the first child of the first child of the transform.
		this.anim = this.tran.GetChild(0).GetChild(0).GetComponent<Animator>();
		this.anim.enabled = true;
	}

	public void InItDate(string _bornName, int _geneDebris)
	{
		this.bornName = _bornName;
		this.GeneDebris = _geneDebris;
	}

	protected override void OnUpdate()
	{
		switch (this.state)
		{
		case AIZombies_Mouse.State.Idle:
			this.StateIdle();
			return;
		case AIZombies_Mouse.State.Run:
			this.StateRun();
			return;
		case AIZombies_Mouse.State.AtkHero:
			this.StateAtkHero();
			return;
		case AIZombies_Mouse.State.Die:
		case AIZombies_Mouse.State.Exit:
			// Both StartDie and two seconds past DieTime are needed, so the death animation can
			// play before OnExit recycles the object.
			if (this.StartDie && TimeManager.TimeTime - this.DieTime >= 2f)
			{
				this.OnExit();
			}
			return;
		default:
			return;
		}
	}

	private void StateIdle()
	{
		if (TimeManager.TimeTime - this.IdleStartTime < 5f)
		{
			return;
		}
		float mouseScopeActivities = GameProp.Inst.MyGameConfig.mouseScopeActivities;
		// Offsets are drawn independently on x and z, so with a scope of 3 the target lies in a 6
		// by 6 square centred on the born position.
		float x = UnityEngine.Random.Range(-mouseScopeActivities, mouseScopeActivities);
		float z = UnityEngine.Random.Range(-mouseScopeActivities, mouseScopeActivities);
		Vector3 tagerVe = this.bornCoordinate + new Vector3(x, 0f, z);
		this.ChangeState(AIZombies_Mouse.State.Run);
		this.ChangeAnim(ZombieAnimType.walk);
		this.moveAI.ChangeTarget(tagerVe, true);
	}

	private void StateRun()
	{
		if (this.moveAI.isArrived)
		{
			this.IdleStartTime = TimeManager.TimeTime;
			this.ChangeState(AIZombies_Mouse.State.Idle);
			this.ChangeAnim(ZombieAnimType.idle);
		}
	}

	private void StateAtkHero()
	{
		if (this.moveAI == null)
		{
			DebugGame.Log(string.Concat(new string[]
			{
				"丧尸老鼠hp",
				this.hp.ToString(),
				"__StartDie",
				this.StartDie.ToString(),
				"Time",
				TimeManager.TimeTime.ToString(),
				"__H:",
				TimeManager.Inst.H.ToString()
			}));
			return;
		}
		// A target farther than 2 units is chased. Otherwise, or when there is no target, movement
		// stops and an attack triggers at most once per second.
		if (this.targetAI != null && Vector3.Distance(this.tran.position, this.targetAI.Tran.position) > 2f)
		{
			this.moveAI.enabled = true;
			this.moveAI.ChangeTarget(this.targetAI.Tran.position, true);
			return;
		}
		this.moveAI.enabled = false;
		if (TimeManager.TimeTime - this.LastAtkTime >= 1f)
		{
			this.LastAtkTime = TimeManager.TimeTime;
			this.ChangeAnim(ZombieAnimType.attack);
		}
	}

	public void Injured(float _harm, AIGuards _aIGuards, params DamageSource[] damageSources)
	{
		// Damage after death is ignored, so Die runs only once.
		if (this.hp <= 0f || this.state == AIZombies_Mouse.State.Die || this.state == AIZombies_Mouse.State.Exit)
		{
			return;
		}
		this.hp -= _harm;
		UIProp.Inst.ShowDamage(true, this.Tran, _harm, false, damageSources);
		this.ChangeHpUI();
		if (this.hp <= 0f)
		{
			this.whoSmoteAI = _aIGuards;
			this.ChangeState(AIZombies_Mouse.State.Die);
			this.Die();
			this.ChangeAnim(ZombieAnimType.die);
			return;
		}
		// Only the first attacker becomes the target. Resetting LastAtkTime to 0 lets the first
		// attack fire at once.
		if (this.targetAI == null)
		{
			this.targetAI = _aIGuards;
			this.LastAtkTime = 0f;
			this.ChangeState(AIZombies_Mouse.State.AtkHero);
		}
	}

	public override void HourToBroadcast(float _h)
	{
		DebugGame.Log("丧尸老鼠死亡Die");
		this.ChangeAnim(ZombieAnimType.down);
		this.ChangeState(AIZombies_Mouse.State.Die);
		this.Die();
	}

	public void ImmediatelyDie()
	{
		this.ChangeAnim(ZombieAnimType.down);
		this.ChangeState(AIZombies_Mouse.State.Die);
		this.Die();
	}

	protected override void OnDie()
	{
		base.OnDie();
		this.hp = 0f;
		DebugGame.Log("丧尸老鼠死亡");
		// GeneDebris is awarded only when a guard landed the killing blow, which HourToBroadcast
		// and ImmediatelyDie do not record.
		if (this.whoSmoteAI != null)
		{
			UIEffectManager.Inst.CreatGetJump(3, this.Tran.position + Vector3.up * 3f, this.GeneDebris.ToString());
			TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type12, 1, 0, 0);
			this.whoSmoteAI.GeneDebris += this.GeneDebris;
		}
		this.DieTime = TimeManager.TimeTime;
		this.StartDie = true;
	}

	protected override void OnExit()
	{
		DebugGame.Log("删除丧尸老鼠");
		// The GameObject goes back to the object pool and the vertex UI to the UI pool, and then
		// the manager takes this AI back.
		ObjectPoolTemp.GetInstance().RecycleObj(this.Tran.gameObject, false);
		if (this.colTools != null)
		{
			UnityEngine.Object.Destroy(this.colTools);
		}
		if (this.vertexUI != null)
		{
			UIProp.Inst.RecycleVertex(2, this.vertexUI.gameObject);
			this.vertexUI = null;
		}
		AIManager.Inst.RecyleAIZombieMouse(this);
	}

	private AIZombies_Mouse.State state;

	private float IdleStartTime;

	private float LastAtkTime;

	private string bornName;

	private Vector3 bornCoordinate;

	private bool StartDie;

	private float DieTime;

	protected AIGuards targetAI;

	protected ZombieAnimType currentAnim;

	public int GeneDebris;

	private AIGuards whoSmoteAI;

	protected enum State
	{
		Born,
		Idle,
		Run,
		AtkHero,
		Die,
		Exit
	}
}
