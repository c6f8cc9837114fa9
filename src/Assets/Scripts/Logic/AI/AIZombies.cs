/*
 * Drives one zombie enemy: stats are built at birth from table rows scaled by an intensity row and
 * science modifiers, then OnUpdate runs a state machine that steers a MoveAI_Nav agent toward a
 * rally point, scans a sphere for heroes, doors, roadblocks or other zombies, and attacks on a
 * timed interval. The atkTagList is shared state read by Speed and AtkTag and written by other
 * systems through ChangeAtkTag; slow tags expire in LateUpdate after fixed durations. Table skills
 * split into ZombieSkillBase objects updated each frame and passive SkillEnum flags that change
 * hits, damage taken and death. Dying sets State.Die, DieForTime waits dieT seconds, then Exit
 * returns pooled objects.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AIZombies : AIManBase
{
	/// <summary>
	/// Invoked by OnDieCommonAll when a zombie carrying the rebel tag dies, with that zombie as
	/// argument.
	/// </summary>
	public delegate void RebelAIZombies(AIZombies _a);

	/// <summary>
	/// Values are the skill row IDs parsed from the table's SkillID string, so OnBornCommon casts
	/// the parsed int straight to this enum; ExplosiveMonomer reads skill row 1 and ExplosionRange
	/// reads row 2.
	/// </summary>
	public enum SkillEnum
	{
		explosiveMonomer = 1,
		explosionRange = 2,
		blow = 3,
		Xuli = 4,
		control = 5,
		farFrom = 6,
		sarcasm = 7,
		treasureChest = 8,
		latent = 9,
		encouraging = 10,
		summon = 11,
		blood = 12,
		plague = 13,
		fission = 14,
		doubt = 15 //疑惑(持续技能)
	}

	/// <summary>
	/// ChangeState derives isAtk by checking whether the state's name contains "Atk", so AtkDoor,
	/// AtkRodablock, AtkHero, AtkZombie and Atk all count as attacking.
	/// </summary>
	protected enum State
	{
		Born = 0,
		Run = 1,
		AtkDoor = 2,
		AtkRodablock = 3,
		AtkHero = 4,
		AtkZombie = 5,
		IsMocked = 6,
		Die = 7,
		Exit = 8,
		Atk = 9
	}

	/// <summary>
	/// Picks the branch AtkJudge, IsEnterTheAtkRange and HarmMonomerR take for the current
	/// targetAI.
	/// </summary>
	protected enum TargetEnum
	{
		hero = 0,
		door = 1,
		roadblock = 2,
		zombie = 3
	}

	protected State state;

	/// <summary>
	/// Set whenever a new target is taken so AtkJudge may strike at once even if atkStateTime is
	/// still in the future; AtkJudge clears it after each attack.
	/// </summary>
	public bool IsTFTimeAttack;

	protected TargetEnum targetEnum;

	private AIBase targetaI;

	protected AIBase followTargetAI;

	/// <summary>
	/// Copied from the table's Fun column: 1 makes FindTarget scan humans first and lets BeatBack
	/// retarget; 2 makes OnFindColStay ignore heroes.
	/// </summary>
	protected byte fun;

	protected float spottingLen;

	/// <summary>
	/// Read by OnBorn to fetch the TStrength row, so SetIntensityID must run before OnBorn; default
	/// row 1.
	/// </summary>
	protected int intensityID = 1;

	public int GeneDebris;

	private TStrength intensityInfo;

	/// <summary>
	/// Active skills; OnBornCommon also copies control, farFrom, latent and encouraging into
	/// skillListPassive so flag checks find them.
	/// </summary>
	protected List<ZombieSkillBase> skillList = new List<ZombieSkillBase>();

	protected List<SkillEnum> skillListPassive = new List<SkillEnum>();

	protected float tenacity;

	protected bool isRemote;

	public Transform summonPoint;

	public int bornAt;

	public int bloodID;

	public AITower damageSource;

	protected bool isAtk;

	/// <summary>
	/// Game time at which the next attack is allowed; AtkJudge advances it by FinalAtkInterval
	/// after each strike.
	/// </summary>
	protected float atkStateTime;

	public bool isSkill;

	protected float basicAtk;

	/// <summary>
	/// Additive attack bonus fraction used as (1 + hero_atk_fx) in AtkNum; set through ChangeAttr.
	/// </summary>
	protected float hero_atk_fx;

	/// <summary>
	/// Multiplier applied last in Speed; ChangeAttr stores it as 1 minus the aura value.
	/// </summary>
	protected float hero_spd_fx = 1f;

	/// <summary>
	/// Slow fraction used while the snow tag is present; Refresh_Snow_sloweffect overwrites it.
	/// </summary>
	private float snow_fx = 0.3f;

	protected float map_atk_fx = 1f;

	protected List<AtkZombieTagEnum> atkTagList = new List<AtkZombieTagEnum>();

	protected int type;

	public GameObject zombieSkillObj;

	public RebelAIZombies rebelAIZombies;

	/// <summary>
	/// Timestamps of when each slow tag was last applied; LateUpdate removes heroSkill61 after 3 s,
	/// snow after 2 s and playerSkill after 10 s.
	/// </summary>
	protected float skill61_SlowDownHero_Time;

	protected float skillPlayer_SlowDownHero_Time;

	protected float sloweffect_snow_time;

	protected MoveAI_Nav moveNav;

	private GameObject bufferEffectObj;

	private GameObject skillEffectObj;

	protected ZombieAnimType currentAnim;

	/// <summary>
	/// Selects main-map behaviour: slower target scans, direct hero targeting, plague effects on
	/// humans, and kill reporting in HPControl.
	/// </summary>
	protected bool isMain = true;

	protected float findTime;

	/// <summary>
	/// One sequence reused for hit flashes so SkillSeq can cancel a pending colour reset before a
	/// new one is scheduled.
	/// </summary>
	private SeqCallback hitSeq_hurt = new SeqCallback();

	/// <summary>
	/// Seconds spent in State.Die before Exit; explosions set 0.2, the treasure chest sets 1.5.
	/// </summary>
	protected float dieT = 1.3f;

	/// <summary>
	/// Next time the 30 s human fitness tick of Plague may run; plagueT2 gates the 1 s hero damage
	/// tick.
	/// </summary>
	private float plagueT;

	private float plagueT2;

	/// <summary>
	/// One MaterialPropertyBlock per renderer found in depth-first order; created on the first
	/// ChangeColor or ChangeColor2 pass and looked up by index afterwards.
	/// </summary>
	private List<MaterialPropertyBlock> skinMeshList;

	private Transform clickHint;

	public Transform names => tran.Find("yingzi").GetChild(0);

	/// <summary>
	/// Both Die and Exit count as dead, so callers treat a zombie awaiting recycling as gone.
	/// </summary>
	public bool IsDie
	{
		get
		{
			if (state != State.Die)
			{
				return state == State.Exit;
			}
			return true;
		}
	}

	protected AIBase targetAI
	{
		get
		{
			return targetaI;
		}
		set
		{
			targetaI = value;
		}
	}

	public bool IsTargetAI => targetAI != null;

	/// <summary>
	/// With no live target, returns a point 1.5 units in front of the zombie.
	/// </summary>
	public Vector3 GetTargetPos()
	{
		if (targetAI != null && targetAI.Tran != null)
		{
			return targetAI.Tran.position;
		}
		return Tran.position + Tran.forward * 1.5f;
	}

	public virtual void SetFollowTargetAI(AIBase _ai)
	{
		followTargetAI = _ai;
	}

	public byte Fun => fun;

	public float SpottingLen => spottingLen;

	public bool IsRemote => isRemote;

	public bool IsAtk => isAtk;

	public virtual float Speed
	{
		get
		{
			// Product of independent factors, each applied only while its tag is present. Example:
			// speed 2 with snow (snow_fx 0.3, science bonus 0) and heroSkill23 gives 2 × 0.7 × 0.7
			// = 0.98, then × hero_spd_fx. Type 0 and type 1 each lose a science fraction. Contains
			// makes a duplicated tag count once here, though each copy needs its own Remove.
			float num = speed * ((!atkTagList.Contains(AtkZombieTagEnum.snow)) ? 1f : (1f - Snow_fx * (1f + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.snowballDeceleration)))) * ((!atkTagList.Contains(AtkZombieTagEnum.heroSkill23)) ? 1f : 0.7f) * ((!atkTagList.Contains(AtkZombieTagEnum.heroSkill43)) ? 1f : 0.8f) * (atkTagList.Contains(AtkZombieTagEnum.encouraging) ? 1.6f : 1f) * ((!atkTagList.Contains(AtkZombieTagEnum.heroSkill61)) ? 1f : 0.8f) * ((!atkTagList.Contains(AtkZombieTagEnum.playerSkill)) ? 1f : 0.7f) * ((Type == 0) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesMovementSpeed)) : 1f) * ((Type == 1) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesDamageCards)) : 1f);
			return num * hero_spd_fx;
		}
	}

	/// <summary>
	/// Speed is computed on read, so this must be called after any tag or hero_spd_fx change for
	/// the agent to see the new value.
	/// </summary>
	public void ChangeSpeed()
	{
		if (moveNav != null)
		{
			moveNav.ChangeSpeed(Speed);
		}
	}

	public float Snow_fx
	{
		get
		{
			return snow_fx;
		}
		set
		{
			snow_fx = value;
		}
	}

	/// <summary>
	/// Example: basicAtk 10, map_atk_fx 1, hero_atk_fx 0.2, type 0 with an oZombiesAttack value of
	/// 0.1 gives 10 × 1 × 1.2 × 0.9 = 10.8.
	/// </summary>
	public float AtkNum => basicAtk * map_atk_fx * (1f + hero_atk_fx) * ((Type == 0) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesAttack)) : 1f) * ((Type == 1) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.eZombiesAttack)) : 1f);

	/// <summary>
	/// Only remote zombies have their reach shortened by the zombiesAttackScope science value.
	/// </summary>
	public float AtkRange => atkRange * (isRemote ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.zombiesAttackScope)) : 1f);

	public int Type => type;

	public bool IsRebel => atkTagList.Contains(AtkZombieTagEnum.rebel);

	public void UpdateSlowDownHeroTime()
	{
		skill61_SlowDownHero_Time = TimeManager.TimeTime;
	}

	public void StartPlayerSkill()
	{
		skillPlayer_SlowDownHero_Time = TimeManager.TimeTime;
		ChangeAtkTag(AtkZombieTagEnum.playerSkill, _isAdd: true);
	}

	/// <summary>
	/// Each call appends another snow entry; once 2 s pass since the latest call, LateUpdate
	/// removes one entry per frame until none are left.
	/// </summary>
	public void Refresh_Snow_sloweffect(float _snow_fx)
	{
		Snow_fx = _snow_fx;
		ChangeAtkTag(AtkZombieTagEnum.snow, _isAdd: true);
		sloweffect_snow_time = TimeManager.TimeTime;
	}

	/// <summary>
	/// Priority order: guide, then latent (reported as noOrdinary), then beingAssisted, else
	/// ordinary.
	/// </summary>
	public AtkZombieTagEnum AtkTag
	{
		get
		{
			if (atkTagList.Contains(AtkZombieTagEnum.guide))
			{
				return AtkZombieTagEnum.guide;
			}
			if (atkTagList.Contains(AtkZombieTagEnum.latent))
			{
				return AtkZombieTagEnum.noOrdinary;
			}
			if (atkTagList.Contains(AtkZombieTagEnum.beingAssisted))
			{
				return AtkZombieTagEnum.beingAssisted;
			}
			return AtkZombieTagEnum.ordinary;
		}
	}

	/// <summary>
	/// Adds or removes one list entry, then applies the side effects tied to that tag.
	/// </summary>
	public virtual void ChangeAtkTag(AtkZombieTagEnum _enum, bool _isAdd)
	{
		if (_isAdd)
		{
			atkTagList.Add(_enum);
		}
		else
		{
			atkTagList.Remove(_enum);
		}
		switch (_enum)
		{
		// Encouraging swaps in a buffer effect, sets atkSpd to 0.625 of maxAtkSpd and plays
		// animations at 1.6×, matching the 1.6 factor in Speed; removal restores all three. ID 15
		// gets a higher effect offset.
		case AtkZombieTagEnum.encouraging:
			if (_isAdd)
			{
				CreatBufferEffectObj("adcrt" + ((GameProp.Inst.FunModule == FunModuleEnum.InstancePort) ? "2" : ""));
				bufferEffectObj.transform.GetChild(0).localPosition = Vector3.up * ((ID == 15) ? 2.68f : 1f);
				atkSpd = maxAtkSpd * 0.625f;
				anim.speed = 1.6f;
			}
			else
			{
				RemoveBufferEffecObj();
				atkSpd = maxAtkSpd;
				anim.speed = 1f;
			}
			ChangeSpeed();
			break;
		// Rebel or chaos changes drop the current target and send the zombie back to its rally
		// point; only adding the tag switches it to hunting zombies.
		case AtkZombieTagEnum.rebel:
		case AtkZombieTagEnum.chaos:
			targetAI = null;
			AtkRun(_isLoss: true);
			if (_isAdd)
			{
				targetEnum = TargetEnum.zombie;
			}
			break;
		// These tags only change the Speed product, so the agent speed is refreshed.
		case AtkZombieTagEnum.snow:
		case AtkZombieTagEnum.heroSkill23:
		case AtkZombieTagEnum.heroSkill43:
		case AtkZombieTagEnum.heroSkill61:
		case AtkZombieTagEnum.playerSkill:
			ChangeSpeed();
			break;
		}
	}

	public override void ControlMoveAI(bool _isOpen)
	{
		if (moveNav != null)
		{
			moveNav.ChangeEnable(_isOpen);
		}
		else
		{
			DebugGame.Log(id + "寻路器为空");
		}
	}

	/// <summary>
	/// Returns the agent's current destination, or the zombie's own position without an agent,
	/// which makes GetMoveAIDis return 0.
	/// </summary>
	public Vector3 GetMoveAIPos()
	{
		if (moveNav != null)
		{
			return moveNav.tagerVe3;
		}
		return tran.position;
	}

	public float GetMoveAIDis()
	{
		return Vector3.Distance(GetMoveAIPos(), tran.position);
	}

	public bool IsMain => isMain;

	public void SetIntensityID(int _intensityID)
	{
		intensityID = _intensityID;
	}

	/// <summary>
	/// Table stats times intensity factors, or 1 when the TStrength row is missing. Example: Atk 20
	/// with intensity Atk 1.5 gives basicAtk 30. A zombie born outside night dies immediately.
	/// </summary>
	protected override void OnBorn()
	{
		TZombieman tZombieman = TZombiemanReader.Lookup(ID);
		intensityInfo = TStrengthReader.Lookup(intensityID);
		basicAtk = tZombieman.Atk * ((intensityInfo != null) ? intensityInfo.Atk : 1f);
		speed = tZombieman.Speed * ((intensityInfo != null) ? intensityInfo.Speed : 1f);
		// The attack-speed value is divided by the intensity factor: AtkSp 2 with factor 1.25
		// gives 1.6; maxAtkSpd keeps this base so encouraging can scale and restore it.
		atkSpd = (maxAtkSpd = tZombieman.AtkSp / ((intensityInfo != null) ? intensityInfo.AtkSp : 1f));
		spottingLen = (float)tZombieman.SpottingLen;
		// Each type has its own science reduction; hpMaxFx caches 1 / hpMax.
		hp = (hpMax = (float)tZombieman.HP * ((Type == 0) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesHp)) : 1f) * ((Type == 1) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.eZombiesDamageCards)) : 1f) * ((Type == 2) ? (1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.bZombiesDamageCards)) : 1f) * ((intensityInfo != null) ? intensityInfo.HP : 1f));
		hpMaxFx = 1f / hpMax;
		tenacity = (float)tZombieman.Tenacity * ((intensityInfo != null) ? intensityInfo.Tenacity : 1f);
		OnBornCommon(tZombieman);
		if (!TimeManager.Inst.CurrentIsNight())
		{
			Die();
		}
	}

	/// <summary>
	/// Shared birth setup: reads the table row, builds skills, attaches a fresh navigator and UI,
	/// and either starts running or plays the plague intro first.
	/// </summary>
	protected void OnBornCommon(TZombieman _tabel)
	{
		fun = (byte)_tabel.Fun;
		atkRange = _tabel.AtkRange;
		type = _tabel.Type;
		// Only IDs 7 and 8 fire projectiles; GetAtk uses this to choose RemoteAtk over a melee
		// hit.
		isRemote = ((ID == 7 || ID == 8) ? true : false);
		anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();
		anim.enabled = true;
		anim.speed = 1f;
		// Entries of "0" are skipped; an entry that is not an integer makes int.Parse throw.
		string[] array = _tabel.SkillID.Split(',');
		foreach (string text in array)
		{
			int num2;
			if ((num2 = int.Parse(text)) != 0)
			{
				TZombiemanSkill tZombiemanSkill = TZombiemanSkillReader.Lookup(num2);
				// Type 1 rows become active ZombieSkillBase objects; any other type is stored only
				// as a passive flag.
				if (tZombiemanSkill.Type == 1)
				{
					ZombieSkillBase item = new ZombieSkillBase(tZombiemanSkill, this, (SkillEnum)num2);
					skillList.Add(item);
					switch ((SkillEnum)num2)
					{
					case SkillEnum.control:
					case SkillEnum.farFrom:
					case SkillEnum.latent:
					case SkillEnum.encouraging:
						skillListPassive.Add((SkillEnum)num2);
						break;
					}
				}
				else
				{
					skillListPassive.Add((SkillEnum)num2);
				}
				switch ((SkillEnum)num2)
				{
				case SkillEnum.sarcasm:
					ChangeAtkTag(AtkZombieTagEnum.beingAssisted, _isAdd: true);
					break;
				case SkillEnum.control:
				case SkillEnum.latent:
				{
					// Control and latent create a pooled ZombieSkill object under the effect root
					// and hand this zombie to its ColToolsSkill through Born.
					zombieSkillObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie, "ZombieSkill");
					zombieSkillObj.transform.SetParent(EffectManager.Inst.Tran);
					ColToolsSkill colToolsSkill = zombieSkillObj.GetComponent<ColToolsSkill>();
					if (colToolsSkill == null)
					{
						colToolsSkill = zombieSkillObj.AddComponent<ColToolsSkill>();
					}
					colToolsSkill.Born(this);
					break;
				}
				// Both plague timers start at birth time, so the first ticks run on the first
				// Plague call.
				case SkillEnum.plague:
					DebugGame.LogError("丧尸——瘟疫-开启");
					plagueT = TimeManager.TimeTime;
					plagueT2 = TimeManager.TimeTime;
					break;
				}
				// Runs for every skill entry once the object exists, so each later entry re-parks
				// it 10000 units below and rescales it with its own Range; the last entry wins.
				// UpdateZombieSkillObj then tracks only x and z.
				if (zombieSkillObj != null)
				{
					zombieSkillObj.transform.position = tran.position + Vector3.down * 10000f;
					zombieSkillObj.transform.localScale = Vector3.one * tZombiemanSkill.Range;
					DebugGame.LogError(zombieSkillObj.transform.position + "   " + zombieSkillObj.transform.localScale + "  " + tZombiemanSkill.Range);
				}
			}
		}
		// UI vertex from pool 2 starts hidden; OnExitCommon recycles it to the same pool.
		vertexUI = UIProp.Inst.GetVertex(2, tran, 2.5f);
		vertexUI.gameObject.SetActive(value: false);
		BindingColTools(Tran);
		// A new navigator is added per spawn and destroyed in OnExitCommon, so a pooled object
		// does not collect several.
		moveNav = tran.gameObject.AddComponent<MoveAI_Nav>();
		moveNav.Born(IsMain);
		MoveNavChangeEnableBorn();
		ChangeSpeed();
		// Starting rally point; AtkRun and FindTarget return to assistVe3 whenever a target is
		// lost.
		assistVe3 = MapManager.Inst.atkWith_1.position;
		moveNav.ChangeTarget(assistVe3);
		// Plague zombies stay in Born with movement off while the skill animation plays, show the
		// wander effect at 1.3 s and only start running at 4.2 s.
		if (!skillListPassive.Contains(SkillEnum.plague))
		{
			InitZombieState();
		}
		else
		{
			ControlMoveAI(_isOpen: false);
			ChangeAnim(ZombieAnimType.skill);
			ChangeState(State.Born);
			new SeqCallback().GetSeq(1.3f, delegate
			{
				CreatSkillEffectObj("ZSkillwander");
			});
			new SeqCallback().GetSeq(4.2f, delegate
			{
				InitZombieState();
			});
		}
		ControlShader(_isShaderOpen: true);
		// The first ChangeColor call builds skinMeshList, so ChangeColor2 afterwards reuses the
		// same blocks by index.
		ChangeColor(tran, isMain || CheckpointProp.Inst.IsNightColor || GameProp.Inst.FunModule == FunModuleEnum.TempCamp, _isAwake: false);
		ChangeColor2(tran, _isHas: false);
		// Navigator priority by type: 60, 50, else 40.
		moveNav.ChangePriority((Type == 0) ? 60 : ((Type == 1) ? 50 : 40));
		GetSkillEffect(_isOpen: false);
		tran.localScale = Vector3.one;
	}

	protected virtual void InitZombieState()
	{
		ControlMoveAI(_isOpen: true);
		ChangeState(State.Run);
	}

	protected virtual void MoveNavChangeEnableBorn()
	{
		moveNav.ChangeEnable(_isOpen: true);
	}

	/// <summary>
	/// Once the die animation is set nothing replaces it; the previous trigger is reset first so a
	/// stale trigger cannot fire later, except when currentAnim is the enum's zero value.
	/// </summary>
	public virtual void ChangeAnim(ZombieAnimType _anim)
	{
		if (!(Tran == null) && currentAnim != ZombieAnimType.die)
		{
			if (currentAnim != 0)
			{
				anim.ResetTrigger(currentAnim.ToString());
			}
			currentAnim = _anim;
			anim.SetTrigger(_anim.ToString());
		}
	}

	/// <summary>
	/// Ends a stun once rigidityTime has passed since rigidityCurrentT, restoring movement and
	/// walking; returns whether the zombie is still stunned.
	/// </summary>
	protected virtual bool RigidityJudge()
	{
		if (isRigidity && TimeManager.TimeTime - rigidityCurrentT > rigidityTime && !IsDie)
		{
			isRigidity = false;
			ControlMoveAI(_isOpen: true);
			ChangeAnim(ZombieAnimType.walk);
		}
		return IsRigidity;
	}

	/// <summary>
	/// Order each frame: death countdown, stun check, rebel following, main-map range check, state
	/// action, skills, then LateUpdate while alive.
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
		switch (state)
		{
		case State.Die:
			DieForTime();
			return;
		}
		if (RigidityJudge())
		{
			return;
		}
		// A rebel without a target only follows its followTargetAI and searches; the rest of the
		// frame is skipped.
		if (IsRebel && targetAI == null)
		{
			FollowTarget();
			FindTarget();
			return;
		}
		// On the main map, reaching attack range switches to the matching attack state; a resting
		// hero is dropped instead.
		if (IsMain && state == State.Run && targetAI != null)
		{
			if (IsEnterTheAtkRange())
			{
				IsTFTimeAttack = true;
				switch (targetEnum)
				{
				case TargetEnum.hero:
				{
					AICardHero aICardHero = targetAI as AICardHero;
					if (aICardHero == null || !aICardHero.IsRest)
					{
						ChangeState(State.AtkHero);
						break;
					}
					targetAI = null;
					break;
				}
				case TargetEnum.door:
					ChangeState(State.AtkDoor);
					break;
				case TargetEnum.roadblock:
					ChangeState(State.AtkRodablock);
					break;
				case TargetEnum.zombie:
					ChangeState(State.AtkZombie);
					break;
				}
			}
			// Re-aims the agent only when the target has drifted over 0.2 units from the current
			// destination, avoiding a path request every frame.
			if (targetAI != null && Vector3.Distance(moveNav.tagerVe3, targetAI.Tran.position) > 0.2f)
			{
				if (targetEnum == TargetEnum.hero && targetAI is AICardHero && (targetAI as AICardHero).IsRest)
				{
					targetAI = null;
				}
				if (targetAI != null)
				{
					moveNav.ChangeTarget(targetAI.Tran.position);
				}
			}
		}
		switch (state)
		{
		case State.Run:
			FindTarget();
			break;
		case State.AtkDoor:
			AtkJudge(TargetEnum.door);
			break;
		case State.AtkRodablock:
			AtkJudge(TargetEnum.roadblock);
			break;
		case State.AtkHero:
			AtkJudge(TargetEnum.hero);
			break;
		case State.AtkZombie:
			AtkJudge(TargetEnum.zombie);
			break;
		}
		UpdateSkill();
		if (!IsDie)
		{
			LateUpdate();
		}
	}

	protected void UpdateSkill()
	{
		// Iterating backward keeps indices valid if an entry is removed during its own Update.
		for (int num = skillList.Count - 1; num >= 0; num--)
		{
			skillList[num].Update();
		}
	}

	/// <summary>
	/// Skill objects keep their parked height and follow only x and z; the buffer effect sits at
	/// the feet and the skill effect one unit up.
	/// </summary>
	protected void UpdateZombieSkillObj()
	{
		if (zombieSkillObj != null)
		{
			Vector3 position = zombieSkillObj.transform.position;
			Vector3 position2 = tran.position;
			zombieSkillObj.transform.position = new Vector3(position2.x, position.y, position2.z);
		}
		if (bufferEffectObj != null)
		{
			bufferEffectObj.transform.position = tran.position;
		}
		if (skillEffectObj != null)
		{
			skillEffectObj.transform.position = tran.position + Vector3.up;
		}
	}

	protected virtual void LateUpdate()
	{
		UpdateZombieSkillObj();
		if (atkTagList.Contains(AtkZombieTagEnum.heroSkill61) && TimeManager.TimeTime - skill61_SlowDownHero_Time >= 3f)
		{
			ChangeAtkTag(AtkZombieTagEnum.heroSkill61, _isAdd: false);
		}
		if (atkTagList.Contains(AtkZombieTagEnum.snow) && TimeManager.TimeTime - sloweffect_snow_time >= 2f)
		{
			ChangeAtkTag(AtkZombieTagEnum.snow, _isAdd: false);
		}
		if (atkTagList.Contains(AtkZombieTagEnum.playerSkill) && TimeManager.TimeTime - skillPlayer_SlowDownHero_Time >= 10f)
		{
			ChangeAtkTag(AtkZombieTagEnum.playerSkill, _isAdd: false);
		}
		Plague();
	}

	/// <summary>
	/// Runs each frame in an attack state: skip while a skill is casting, chase a target out of
	/// range, let any triggering skill replace the attack, then wait for atkStateTime unless
	/// IsTFTimeAttack is set.
	/// </summary>
	protected virtual void AtkJudge(TargetEnum _target)
	{
		if (isSkill || tran == null)
		{
			return;
		}
		if (targetAI != null && !IsEnterTheAtkRange() && targetAI != null)
		{
			moveNav.ChangeEnable(_isOpen: true);
			moveNav.ChangeTarget(targetAI.Tran.position);
			return;
		}
		foreach (ZombieSkillBase skill in skillList)
		{
			if (skill.IsTrigger())
			{
				return;
			}
		}
		if (TimeManager.TimeTime < atkStateTime && !IsTFTimeAttack)
		{
			return;
		}
		// Keeps a steady cadence. With FinalAtkInterval 1.5 at time 10: if atkStateTime was 5, the
		// gap exceeds 1.5 and the next attack is at 11.5; if it was 9.8, it becomes 11.3.
		if (TimeManager.TimeTime - atkStateTime > FinalAtkInterval)
		{
			atkStateTime = FinalAtkInterval + TimeManager.TimeTime;
		}
		else
		{
			atkStateTime += FinalAtkInterval;
		}
		IsTFTimeAttack = false;
		switch (_target)
		{
		case TargetEnum.hero:
			AtkHero();
			break;
		case TargetEnum.door:
			AtkJudeDoor();
			break;
		case TargetEnum.roadblock:
			AtkJudeRoadBlock();
			break;
		// A missing zombie target, or rebel versus rebel, drops the target; a living one is
		// attacked; a dead one sends the zombie back to running.
		case TargetEnum.zombie:
			{
				AIZombies aIZombies = targetAI as AIZombies;
				if (aIZombies == null || (IsRebel && aIZombies.IsRebel))
				{
					targetAI = null;
					AtkRun(_isLoss: true);
				}
				else if (aIZombies != null && !aIZombies.IsDie)
				{
					DebugGame.Log("丧尸相互攻击" + tran.name + "___" + aIZombies.tran.name);
					AtkAIManBase(aIZombies, TargetEnum.zombie);
				}
				else
				{
					AtkRun(_isLoss: true);
				}
				break;
			}
		}
	}

	protected void PlayZombieATKSS()
	{
		// Picks one of two attack sounds with even odds; the main map plays it through the ambient
		// channel and checkpoint, camp and instance modes as a level sound.
		SoundEffect soundEffect = ((UnityEngine.Random.Range(0f, 1000f) > 500f) ? SoundEffect.ZombieAtkOne : SoundEffect.ZombieAtkTwo);
		if (GameProp.Inst.FunModule == FunModuleEnum.Main)
		{
			SoundManager.Inst.PlaySpecialAmbientSound(soundEffect, SoundSource.ZombieATK, Vector3.zero);
		}
		else if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint)
		{
			SoundManager.Inst.PlayLevelSpecialAmbientSound(soundEffect);
		}
		else if (GameProp.Inst.FunModule == FunModuleEnum.TempCamp)
		{
			SoundManager.Inst.PlayLevelSpecialAmbientSound(soundEffect);
		}
		else if (GameProp.Inst.FunModule == FunModuleEnum.InstancePort)
		{
			SoundManager.Inst.PlayLevelSpecialAmbientSound(soundEffect);
		}
	}

	protected virtual void AtkHero()
	{
		// Attacks only a living AICardHero; otherwise gives up the target and runs.
		if (targetAI is AICardHero { Hp: >0f })
		{
			AtkAIManBase(targetAI as AICardHero, TargetEnum.hero);
		}
		else
		{
			AtkRun(_isLoss: true);
		}
	}

	/// <summary>
	/// A living roadblock is hit; a broken one hands off to TryFindRoadBlack to look for another.
	/// </summary>
	protected virtual void AtkJudeRoadBlock()
	{
		if (!(targetAI is AIRoadblock aIRoadblock))
		{
			AtkRun(_isLoss: true);
			return;
		}
		if (aIRoadblock.Hp > 0f)
		{
			GetAtk();
		}
		else
		{
			TryFindRoadBlack(aIRoadblock);
		}
	}

	/// <summary>
	/// A door is hit only while IsBeHurt reports it can take damage.
	/// </summary>
	protected virtual void AtkJudeDoor()
	{
		if (targetAI is AIDoorPlank aIDoorPlank && aIDoorPlank.IsBeHurt())
		{
			GetAtk();
		}
		else
		{
			AtkRun(_isLoss: true);
		}
	}

	/// <summary>
	/// Edge-to-edge reach test: centre distance minus half the summed volumes. Example: centres 3
	/// apart, volumes 1 and 1, gives 2, inside an AtkRange of 2.5, so the zombie faces, stops and
	/// strikes; otherwise it walks to a point from WithinRegionRan within AtkRange of the target.
	/// </summary>
	protected virtual void AtkAIManBase(AIManBase _ai, TargetEnum _enum)
	{
		if (targetAI == null || targetAI.Tran == null)
		{
			targetAI = null;
			return;
		}
		if (Vector3.Distance(Tran.position, targetAI.Tran.position) - (volume + _ai.volume) * 0.5f < AtkRange)
		{
			Tran.LookAt(targetAI.Tran);
			if (moveNav.IsAgent)
			{
				moveNav.ChangeEnable(_isOpen: false);
			}
			targetEnum = _enum;
			GetAtk();
		}
		else
		{
			if (!moveNav.IsAgent)
			{
				moveNav.ChangeEnable(_isOpen: true);
			}
			if (moveNav != null)
			{
				Vector3 target = AIManager.Inst.WithinRegionRan(_ai.Tran.position, AtkRange);
				moveNav.ChangeTarget(target);
			}
		}
	}

	/// <summary>
	/// Scans at most every 0.5 s on the main map and every 0.1 s elsewhere, and only with no
	/// target. Rebels and chaos zombies look only for zombies; fun 1 zombies try humans before
	/// doors.
	/// </summary>
	protected virtual void FindTarget()
	{
		if (targetAI != null || TimeManager.TimeTime - findTime < (float)((!isMain) ? 100 : 500) / 1000f)
		{
			return;
		}
		findTime = TimeManager.TimeTime;
		if (IsRebel || atkTagList.Contains(AtkZombieTagEnum.chaos))
		{
			IsFindCol(GameLayer.Zombie);
			return;
		}
		if (fun == 1 && IsFindCol(GameLayer.Human))
		{
			return;
		}
		if (IsFindCol(GameLayer.Door))
		{
			return;
		}
		// With nothing found, the agent heads back to the rally point.
		if (!IsRebel)
		{
			if (targetAI == null)
			{
				moveNav.ChangeTarget(assistVe3);
			}
			else if (targetEnum == TargetEnum.roadblock)
			{
				FindTargetRoadblock();
			}
		}
	}

	/// <summary>
	/// Keeps a rebel within one unit of the zombie it follows, walking when farther and idling with
	/// the agent off after arrival.
	/// </summary>
	protected void FollowTarget()
	{
		if (followTargetAI == null)
		{
			return;
		}
		Vector3 position = followTargetAI.Tran.position;
		if (Vector3.Distance(position, Tran.position) > 1f)
		{
			moveNav.ChangeEnable(_isOpen: true);
			moveNav.ChangeDistanceVe(1f);
			moveNav.ChangeTarget(position);
			ChangeAnim(ZombieAnimType.walk);
		}
		if (moveNav.IsArrived && moveNav.IsAgent)
		{
			ChangeAnim(ZombieAnimType.idle);
			moveNav.ChangeEnable(_isOpen: false);
		}
	}

	/// <summary>
	/// Drops a broken roadblock and returns to the rally point.
	/// </summary>
	protected virtual void FindTargetRoadblock()
	{
		if ((targetAI as AIRoadblock).Hp <= 0f)
		{
			targetAI = null;
			moveNav.ChangeTarget(assistVe3);
		}
	}

	/// <summary>
	/// Sphere radius is spottingLen plus volume on the layer named after the enum; stops at the
	/// first hit that makes OnFindColStay set a target.
	/// </summary>
	protected virtual bool IsFindCol(GameLayer _layer)
	{
		LayerMask mask = LayerMask.GetMask(_layer.ToString());
		foreach (Transform item in RangeDetector.Inst.Sphere(Tran, spottingLen + volume, mask))
		{
			OnFindColStay(item, _layer);
			if (targetAI != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Validates the target for its kind, clearing dead or wrong-typed ones, then compares centre
	/// distance with AtkRange. The roadblock class depends on FunModule; in any other module a
	/// roadblock target never counts as in range.
	/// </summary>
	protected virtual bool IsEnterTheAtkRange()
	{
		switch (targetEnum)
		{
		case TargetEnum.hero:
		{
			AICardHero aICardHero = targetAI as AICardHero;
			if (IsCantAtkHero(aICardHero))
			{
				targetAI = null;
				return false;
			}
			break;
		}
		case TargetEnum.roadblock:
			switch (GameProp.Inst.FunModule)
			{
			case FunModuleEnum.Main:
				if (targetAI == null)
				{
					return false;
				}
				if (!(targetAI is AIRoadblock aIRoadblock) || aIRoadblock.Hp <= 0f)
				{
					targetAI = null;
					return false;
				}
				break;
			case FunModuleEnum.Checkpoint:
			{
				if (!(targetAI is AIRoadblock_Checkpoint aIRoadblock_Checkpoint) || aIRoadblock_Checkpoint.Hp <= 0f)
				{
					targetAI = null;
					return false;
				}
				break;
			}
			case FunModuleEnum.TempCamp:
			{
				if (!(targetAI is AIRoadblockSkill_Tempcamp aIRoadblockSkill_Tempcamp) || aIRoadblockSkill_Tempcamp.Hp <= 0f)
				{
					targetAI = null;
					return false;
				}
				break;
			}
			default:
				return false;
			}
			break;
		case TargetEnum.zombie:
		{
			AIZombies aIZombies = targetAI as AIZombies;
			if (aIZombies == null || aIZombies.Hp <= 0f)
			{
				targetAI = null;
				return false;
			}
			break;
		}
		}
		if (tran == null || targetAI == null || targetAI.Tran == null)
		{
			return false;
		}
		return Vector3.Distance(tran.position, targetAI.Tran.position) <= AtkRange;
	}

	/// <summary>
	/// Heroes that are missing, not melee, dead or resting cannot be attacked.
	/// </summary>
	protected virtual bool IsCantAtkHero(AICardHero _aiHero)
	{
		if (_aiHero == null || !_aiHero.IsMelee || _aiHero.Hp <= 0f || _aiHero.IsRest)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns to the rally point in Run; _isLoss false keeps the target, as IsMockedRemove needs.
	/// </summary>
	protected virtual void AtkRun(bool _isLoss)
	{
		if (_isLoss)
		{
			targetAI = null;
		}
		moveNav.ChangeTarget(assistVe3);
		ChangeState(State.Run);
	}

	/// <summary>
	/// An explosive skill replaces the normal hit; otherwise remote zombies shoot and melee zombies
	/// hit directly.
	/// </summary>
	protected void GetAtk()
	{
		PlayZombieATKSS();
		ChangeAnim(ZombieAnimType.attack);
		if (!ExplosiveMonomer() && !ExplosionRange())
		{
			if (isRemote)
			{
				RemoteAtk();
			}
			else
			{
				HarmMonomer();
			}
		}
	}

	public void HarmMonomer(float _harm = 1f, params DamageSource[] damageSources)
	{
		HarmMonomer(targetAI, targetEnum, _harm, damageSources);
	}

	/// <summary>
	/// Damage the target returns is applied back to this zombie as hero damage.
	/// </summary>
	private void HarmMonomer(AIBase _ai, TargetEnum _state, float _harm, params DamageSource[] damageSources)
	{
		float num = HarmMonomerR(_ai, _state, _harm, damageSources);
		if (num > 0f)
		{
			DebugGame.Log("丧尸受到反伤" + num);
			BeHurt(num, _isMustHurt: false, DamageSource.Hero);
		}
	}

	/// <summary>
	/// Door and roadblock results are not kept, so only hero and zombie targets can return damage;
	/// a null target does nothing.
	/// </summary>
	private float HarmMonomerR(AIBase _ai, TargetEnum _state, float _harm, params DamageSource[] damageSources)
	{
		float result = 0f;
		if (_ai == null)
		{
			return result;
		}
		switch (_state)
		{
		case TargetEnum.door:
			HarmMonomerRDoor(_ai, _harm, damageSources);
			break;
		case TargetEnum.roadblock:
			HarmMonomerRRoadblock(_ai, _harm, damageSources);
			break;
		case TargetEnum.hero:
		{
			AICardHero aICardHero = _ai as AICardHero;
			float num = 1f;
			result = aICardHero.BeHurt(AtkNum * _harm * num, _isMustHurt: false, damageSources);
			break;
		}
		case TargetEnum.zombie:
		{
			AIZombies obj = _ai as AIZombies;
			result = obj.BeHurt(AtkNum * _harm);
			// The struck zombie gets a chance to fight back.
			obj.BeatBack(this);
			break;
		}
		}
		return result;
	}

	protected virtual float HarmMonomerRRoadblock(AIBase _ai, float _harm, params DamageSource[] damageSources)
	{
		if (!(_ai is AIRoadblock aIRoadblock))
		{
			return 0f;
		}
		return aIRoadblock.DropHp(AtkNum * _harm, damageSources);
	}

	protected virtual float HarmMonomerRDoor(AIBase _ai, float _harm, params DamageSource[] damageSources)
	{
		if (!(_ai is AIDoorPlank aIDoorPlank))
		{
			return 0f;
		}
		return aIDoorPlank.BeHurt(AtkNum * _harm, damageSources);
	}

	/// <summary>
	/// Only fun 1 zombies not already fighting a zombie switch to the attacker and strike at once.
	/// </summary>
	public void BeatBack(AIZombies _ai)
	{
		if (fun == 1 && targetEnum != TargetEnum.zombie)
		{
			targetAI = _ai;
			IsTFTimeAttack = true;
			targetEnum = TargetEnum.zombie;
			ChangeState(State.AtkZombie);
		}
	}

	/// <summary>
	/// Tints the model through _IsShadow2 for 0.2 s; a new hit cancels the pending reset first.
	/// </summary>
	protected override float OnBeHurt(float _damage)
	{
		if (!IsDie && (bool)tran)
		{
			ChangeColor2(tran, _isHas: true);
			hitSeq_hurt.SkillSeq();
			hitSeq_hurt.GetSeq(0.2f, delegate
			{
				ChangeColor2(tran, _isHas: false);
			});
		}
		return base.OnBeHurt(_damage);
	}

	/// <summary>
	/// Two scans of the given radius: door-layer objects, found through ColTools on the parent or
	/// the object, are damaged by room content type with skill row 2's AtkAdd as the multiplier on
	/// AtkNum; heroes on the human layer lose AtkAdd × AtkNum through HPControl.
	/// </summary>
	public virtual void ExplosionRange(float _range)
	{
		RangeDetector inst = RangeDetector.Inst;
		Transform tran = this.tran;
		float range = _range;
		string[] obj = new string[1] { GameLayer.Door.ToString() };
		foreach (Transform item in inst.Sphere(tran, range, LayerMask.GetMask(obj)))
		{
			ColTools colTools = item.parent.GetComponent<ColTools>();
			if (colTools == null)
			{
				colTools = item.GetComponent<ColTools>();
			}
			if (!(colTools == null))
			{
				AIInstrument obj2 = colTools.ai as AIInstrument;
				switch ((ContentType)TRoomcontentReader.Lookup(obj2.ID).Unitdescript)
				{
				case ContentType.ROADBLOCK:
					HarmMonomer(obj2, TargetEnum.roadblock, TZombiemanSkillReader.Lookup(2).AtkAdd, DamageSource.Zombie);
					break;
				case ContentType.DOORPANEL:
					HarmMonomer(obj2, TargetEnum.door, TZombiemanSkillReader.Lookup(2).AtkAdd, DamageSource.Zombie);
					break;
				}
			}
		}
		RangeDetector inst2 = RangeDetector.Inst;
		Transform tran2 = this.tran;
		float range2 = _range;
		obj = new string[1] { GameLayer.Human.ToString() };
		foreach (Transform item2 in inst2.Sphere(tran2, range2, LayerMask.GetMask(obj)))
		{
			AICardHero aICardHero = item2.GetComponent<ColTools>().ai as AICardHero;
			if (aICardHero != null)
			{
				aICardHero.HPControl(TZombiemanSkillReader.Lookup(2).AtkAdd * AtkNum, _isAdd: false, rangeddamage: false, DamageSource.Zombie);
			}
		}
	}

	/// <summary>
	/// The base ChangeState() runs before the new state is stored; movement is enabled only in Run
	/// or IsMocked and never while stunned.
	/// </summary>
	protected virtual void ChangeState(State _state)
	{
		ChangeState();
		state = _state;
		ControlMoveAI(!isRigidity && (state == State.IsMocked || state == State.Run));
		isAtk = _state.ToString().Contains(State.Atk.ToString());
		ControlStrike(_state);
	}

	/// <summary>
	/// Entering AtkHero claims a strike slot on the hero or returns to running when the hero is
	/// full; dying releases the slot if the hero is alive. Entering Run plays the walk animation.
	/// </summary>
	protected virtual void ControlStrike(State _state)
	{
		if (targetEnum == TargetEnum.hero && targetAI != null)
		{
			AICardHero aICardHero = targetAI as AICardHero;
			if (aICardHero == null)
			{
				return;
			}
			switch (_state)
			{
			case State.AtkHero:
				if (aICardHero.IsMaxStrike(isRemote, this))
				{
					AtkRun(_isLoss: true);
				}
				else
				{
					aICardHero.ControlStrike(this, _isAtk: true);
					ControlMoveAI(_isOpen: false);
				}
				break;
			case State.Die:
				if (aICardHero.Hp > 0f)
				{
					aICardHero.ControlStrike(this, _isAtk: false);
				}
				break;
			}
		}
		if (_state == State.Run)
		{
			ChangeAnim(ZombieAnimType.walk);
		}
	}

	/// <summary>
	/// hero_spd_fx is stored as 1 minus the value, so an aura of 0.2 slows to 0.8×, and the agent
	/// speed is refreshed at once.
	/// </summary>
	public void ChangeAttr(ZombiesAttrChanged _type, float _value)
	{
		switch (_type)
		{
		case ZombiesAttrChanged.hero_atk_fx:
			hero_atk_fx = _value;
			break;
		case ZombiesAttrChanged.hero_spd_fx:
			hero_spd_fx = 1f - _value;
			DebugGame.LogError("技能54 降速光环" + hero_spd_fx);
			moveNav.ChangeSpeed(Speed);
			break;
		}
	}

	/// <summary>
	/// Only layer 9 colliders whose name contains atkWith count. The sibling atkArea gives a new
	/// rally point, and the number after the first underscore picks the room, so atkWith_3 means
	/// room 3; a roadblock from that room becomes the target if one is found.
	/// </summary>
	protected override void OnManTriggerEnter(Collider _col)
	{
		if (_col.gameObject.layer != 9)
		{
			return;
		}
		if (_col.name.Contains(PathStr.atkWith.ToString()))
		{
			Transform parent = _col.transform.parent;
			Transform area = parent.Find(PathStr.atkArea.ToString());
			assistVe3 = MapManagerProp.Inst.GetRunArea(area, 0.5f, 0.5f);
			targetAI = (MapManagerProp.Inst.GetRoom(int.Parse(_col.name.Split('_')[1])) as DoorRoom).TryGetOtherRoadback(Tran.position);
			if (targetAI != null)
			{
				Vector3 runArea = MapManagerProp.Inst.GetRunArea(targetAI.Tran, 0.5f, 0.5f);
				targetEnum = TargetEnum.roadblock;
				moveNav.ChangeTarget(runArea);
				ChangeState(State.Run);
			}
			else
			{
				moveNav.ChangeTarget(assistVe3);
			}
		}
	}

	/// <summary>
	/// A roadblock goes through TryFindRoadBlack; a door panel supplies its own attack target, and
	/// stateTime is pulled back one interval.
	/// </summary>
	protected virtual void GetAtkAIInstrument(AIInstrument _ai)
	{
		switch ((ContentType)TRoomcontentReader.Lookup(_ai.ID).Unitdescript)
		{
		case ContentType.ROADBLOCK:
			TryFindRoadBlack(_ai as AIRoadblock);
			break;
		case ContentType.DOORPANEL:
		{
			AIDoorPlank aIDoorPlank = _ai as AIDoorPlank;
			targetAI = aIDoorPlank.GetAtkTarget();
			targetEnum = TargetEnum.door;
			IsTFTimeAttack = true;
			stateTime -= FinalAtkInterval;
			break;
		}
		}
	}

	/// <summary>
	/// Takes a living roadblock; for a broken one, asks it for another via TryGetOtherAI and walks
	/// to its run area. If neither gives a target, the zombie heads back to the rally point.
	/// </summary>
	private void TryFindRoadBlack(AIRoadblock _ai)
	{
		if (_ai.Hp > 0f)
		{
			targetAI = _ai;
			targetEnum = TargetEnum.roadblock;
			IsTFTimeAttack = true;
		}
		else
		{
			targetAI = _ai.TryGetOtherAI(Tran.position);
			if (targetAI != null)
			{
				Vector3 runArea = MapManagerProp.Inst.GetRunArea(targetAI.Tran, 0.5f, 0.5f);
				targetEnum = TargetEnum.roadblock;
				moveNav.ChangeTarget(runArea);
				ChangeState(State.Run);
			}
		}
		if (targetAI == null)
		{
			moveNav.ChangeTarget(assistVe3);
			ChangeState(State.Run);
		}
	}

	/// <summary>
	/// Any hour broadcast kills the zombie.
	/// </summary>
	public override void HourToBroadcast(float _h)
	{
		Die();
	}

	/// <summary>
	/// Leaves Die for Exit once dieT seconds have passed since stateTime.
	/// </summary>
	protected virtual void DieForTime()
	{
		if (TimeManager.TimeTime - stateTime > dieT)
		{
			ChangeState(State.Exit);
			Exit();
		}
	}

	/// <summary>
	/// Unregisters from each entry of instrumentList as an AITower, rolls the treasure chest,
	/// credits the killing tower, runs shared death handling and adds one to the kill statistic.
	/// </summary>
	protected override void OnDie()
	{
		base.OnDie();
		for (int i = 0; i < instrumentList.Count; i++)
		{
			(instrumentList[i] as AITower).RemoveZombieAI(this);
		}
		TreasureChest();
		if (damageSource != null)
		{
			damageSource.KillEffect(this);
		}
		OnDieCommon();
		StatisticManager.Inst.AddData(StatisticType.ZombieKillNum, 1L);
	}

	protected virtual void OnDieCommon()
	{
		ChangeAnim(ZombieAnimType.die);
		// IDs 4 and 5 skip the generic death effect.
		if (ID != 5 && ID != 4)
		{
			EffectManager.Inst.CreatEffect("zombieDie", tran.position, 2f);
		}
		if (vertexUI != null)
		{
			vertexUI.gameObject.SetActive(value: false);
		}
		OnDieCommonAll();
	}

	/// <summary>
	/// Forces hp to 0, lets a range exploder detonate (it then exits after 0.1 s), drops the skill
	/// object further out of view, notifies the rebel callback, exits and clears every skill and
	/// passive flag, and finally enters Die.
	/// </summary>
	protected void OnDieCommonAll()
	{
		RemoveClickHint();
		RemoveBufferEffecObj();
		RemoveSkillEffecObj();
		if (moveNav != null)
		{
			moveNav.ChangeEnable(_isOpen: false);
		}
		ControlShader(_isShaderOpen: false);
		hp = 0f;
		ExplosionRange(_isDie: true);
		if (zombieSkillObj != null)
		{
			zombieSkillObj.transform.position += Vector3.down * 10000f;
		}
		if (atkTagList.Contains(AtkZombieTagEnum.rebel) && rebelAIZombies != null)
		{
			DebugGame.Log("控制解除" + tran.name);
			Transform transform = tran.Find("controlMark");
			if (transform != null)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			rebelAIZombies(this);
			DebugGame.Log("控制解除成功" + tran.name);
		}
		for (int num = skillList.Count - 1; num >= 0; num--)
		{
			skillList[num].Exit();
		}
		skillList.Clear();
		skillListPassive.Clear();
		ChangeState(State.Die);
	}

	/// <summary>
	/// Returns UI and effects to their pools and destroys the navigator, summon point and skill
	/// object, clearing each reference.
	/// </summary>
	protected void OnExitCommon()
	{
		RemoveBufferEffecObj();
		RemoveSkillEffecObj();
		if (vertexUI != null)
		{
			UIProp.Inst.RecycleVertex(2, vertexUI.gameObject);
			vertexUI = null;
		}
		if (moveNav != null)
		{
			UnityEngine.Object.Destroy(moveNav);
			moveNav = null;
		}
		if (summonPoint != null)
		{
			UnityEngine.Object.Destroy(summonPoint.gameObject);
			summonPoint = null;
		}
		if (zombieSkillObj != null)
		{
			UnityEngine.Object.Destroy(zombieSkillObj);
			zombieSkillObj = null;
		}
	}

	/// <summary>
	/// Any previous buffer effect is recycled first, so a zombie holds at most one.
	/// </summary>
	private void CreatBufferEffectObj(string _name)
	{
		RemoveBufferEffecObj();
		bufferEffectObj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_effect, _name);
		bufferEffectObj.transform.SetParent(EffectManager.Inst.Tran);
	}

	private void RemoveBufferEffecObj()
	{
		if (bufferEffectObj != null)
		{
			ObjectPoolTemp.GetInstance().RecycleObj(bufferEffectObj);
			bufferEffectObj = null;
		}
	}

	/// <summary>
	/// Parenting to the zombie and zeroing local rotation gives the effect the zombie's rotation;
	/// reparenting keeps world rotation, so the effect stays aligned but no longer follows.
	/// </summary>
	private void CreatSkillEffectObj(string _name)
	{
		RemoveSkillEffecObj();
		skillEffectObj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_effect, _name);
		skillEffectObj.transform.SetParent(tran);
		skillEffectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		skillEffectObj.transform.SetParent(EffectManager.Inst.Tran);
	}

	private void RemoveSkillEffecObj()
	{
		if (skillEffectObj != null)
		{
			skillEffectObj.gameObject.SetActive(value: false);
			ObjectPoolTemp.GetInstance().RecycleObj(skillEffectObj);
			skillEffectObj = null;
		}
	}

	/// <summary>
	/// Recycles the body, clears attached objects, then hands the zombie back to AIManager.
	/// </summary>
	protected override void OnExit()
	{
		ObjectPoolTemp.GetInstance().RecycleObj(Tran.gameObject);
		OnExitCommon();
		AIManager.Inst.RecyleAIZombie(this);
	}

	/// <summary>
	/// Human hits need "card" in the name and are ignored by fun 2 zombies or unattackable or full
	/// heroes. Main-map zombies only set the target; elsewhere heroes behind an AirWall are skipped
	/// and a checkpoint hero or summon is chased at once. Zombies attack other zombies except rebel
	/// on rebel; door hits use ColTools on the parent.
	/// </summary>
	protected virtual void OnFindColStay(Transform _col, GameLayer _layer)
	{
		switch (_layer)
		{
		case GameLayer.Human:
		{
			if (fun == 2 || !_col.name.Contains("card"))
			{
				break;
			}
			AICardHero obj = _col.GetComponent<ColTools>().ai as AICardHero;
			if (IsCantAtkHero(obj) || obj.IsMaxStrike(isRemote, this))
			{
				break;
			}
			IsTFTimeAttack = true;
			if (isMain)
			{
				targetAI = obj;
				break;
			}
			if (AIManager.Inst.IsWallName(Tran, _col.transform, OtherStr.AirWall.ToString()))
			{
				break;
			}
			targetAI = _col.GetComponent<ColTools>().ai as AICardHero_Checkpoint;
			if (targetAI == null)
			{
				targetAI = _col.GetComponent<ColTools>().ai as HeroSkill_Summon;
			}
			if (targetAI != null)
			{
				moveNav.ChangeTarget(targetAI.Tran.position);
				ChangeState(State.AtkHero);
			}
			break;
		}
		case GameLayer.Zombie:
		{
			if (_col.GetComponent<ColTools>() == null)
			{
				break;
			}
			AIZombies aiZombies = _col.GetComponent<ColTools>().ai as AIZombies;
			if ((!IsRebel || !aiZombies.IsRebel) && aiZombies != null && aiZombies != this)
			{
				targetAI = aiZombies;
				IsTFTimeAttack = true;
				ChangeState(State.AtkZombie);
			}
			break;
		}
		case GameLayer.Door:
		{
			if (_col.transform == null || _col.transform.parent == null)
			{
				DebugGame.LogError("找不到大门  " + _col);
				break;
			}
			ColTools colTools = _col.transform.parent.GetComponent<ColTools>();
			if (colTools == null)
			{
				break;
			}
			if (colTools.ai is AIInstrument _ai)
			{
				GetAtkAIInstrument(_ai);
			}
			break;
		}
		}
	}

	/// <summary>
	/// The bullet deals damage on arrival through HarmMonomer, using whatever targetAI is at that
	/// moment; bullets named with Xuli fly at 0.6 speed.
	/// </summary>
	public void RemoteAtk(float _harm = 1f, bool _isParabola = false, string _b = "ZBullet", params DamageSource[] damageSources)
	{
		if (targetAI != null && !(targetAI.Tran == null))
		{
			BulletRemote obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect, _b, tran.position).AddComponent<BulletRemote>();
			obj.Born(Tran, isMain, targetAI.Tran.position, delegate
			{
				HarmMonomer(_harm, damageSources);
			}, _isParabola, _isRemove: true);
			if (_b.Contains("Xuli"))
			{
				obj.ChangeSpeed(0.6f);
			}
		}
	}

	/// <summary>
	/// Layer 10 zombies entering this zombie's latent field gain the latent tag. A layer 8 hero
	/// entering makes a control zombie tag itself, stop moving and control the hero's agent; the
	/// tag check limits this to the first hero.
	/// </summary>
	public override void OnSkillColEnter(Collider _col)
	{
		if (_col.gameObject.layer == 10)
		{
			if (_col.GetComponent<ColTools>() == null || _col.GetComponent<ColTools>().ai == null)
			{
				return;
			}
			AIZombies aiZombies = _col.GetComponent<ColTools>().ai as AIZombies;
			if (aiZombies == null)
			{
				return;
			}
			if (skillListPassive.Contains(SkillEnum.latent) && aiZombies != this)
			{
				aiZombies.ChangeAtkTag(AtkZombieTagEnum.latent, _isAdd: true);
			}
		}
		if (_col.gameObject.layer != 8)
		{
			return;
		}
		AICardHero aICardHero = _col.GetComponent<ColTools>().ai as AICardHero;
		if (skillListPassive.Contains(SkillEnum.control) && !atkTagList.Contains(AtkZombieTagEnum.control))
		{
			ChangeAtkTag(AtkZombieTagEnum.control, _isAdd: true);
			ControlMoveAI(_isOpen: false);
			aICardHero.ControlAgent(_isEnter: true);
		}
	}

	/// <summary>
	/// Reverses OnSkillColEnter: zombies lose latent, and a controlling zombie releases the hero
	/// and moves again.
	/// </summary>
	public override void OnSkillColExit(Collider _col)
	{
		if (_col.gameObject.layer == 10)
		{
			if (_col.GetComponent<ColTools>() == null || _col.GetComponent<ColTools>().ai == null)
			{
				return;
			}
			AIZombies aiZombies = _col.GetComponent<ColTools>().ai as AIZombies;
			if (aiZombies == null)
			{
				return;
			}
			if (skillListPassive.Contains(SkillEnum.latent) && aiZombies != this)
			{
				aiZombies.ChangeAtkTag(AtkZombieTagEnum.latent, _isAdd: false);
			}
		}
		if (_col.gameObject.layer == 8)
		{
			AICardHero aICardHero = _col.GetComponent<ColTools>().ai as AICardHero;
			if (atkTagList.Contains(AtkZombieTagEnum.control))
			{
				ChangeAtkTag(AtkZombieTagEnum.control, _isAdd: false);
				ControlMoveAI(_isOpen: true);
				aICardHero.ControlAgent(_isEnter: false);
			}
		}
	}

	public void ControlSkillEffect(bool _isOpen, SkillEnum _enum)
	{
		// Toggles the effect child named ZSkill plus the enum name, such as ZSkillsummon.
		GameProp.Inst.FindObjInTran(tran, "ZSkill" + _enum, ABProjectEnum.resource_prefab_effect).SetActive(_isOpen);
	}

	/// <summary>
	/// One-shot: removes the flag, shortens death to 0.2 s, hits the target with skill row 1's
	/// AtkAdd and dies; returns true so GetAtk skips the normal hit.
	/// </summary>
	protected bool ExplosiveMonomer()
	{
		if (!skillListPassive.Contains(SkillEnum.explosiveMonomer))
		{
			return false;
		}
		dieT = 0.2f;
		skillListPassive.Remove(SkillEnum.explosiveMonomer);
		EffectManager.Inst.CreatEffect("boom1", Tran.position, 1.5f);
		HarmMonomer(TZombiemanSkillReader.Lookup(1).AtkAdd, DamageSource.Zombie);
		Die();
		return true;
	}

	/// <summary>
	/// One-shot area blast of skill row 2's Range. State is set to Die directly without
	/// ChangeState, and after 0.1 s the zombie exits when called from death handling or dies
	/// otherwise.
	/// </summary>
	protected bool ExplosionRange(bool _isDie = false)
	{
		if (!skillListPassive.Contains(SkillEnum.explosionRange))
		{
			return false;
		}
		DebugGame.LogError("丧尸——自爆2");
		state = State.Die;
		dieT = 0.2f;
		skillListPassive.Remove(SkillEnum.explosionRange);
		EffectManager.Inst.CreatEffect("SelfBoomEffect", Tran.position, 3f);
		ExplosionRange(TZombiemanSkillReader.Lookup(2).Range);
		DOTween.Sequence().AppendInterval(0.1f).AppendCallback(delegate
		{
			if (_isDie)
			{
				Exit();
			}
			else
			{
				Die();
			}
		});
		return true;
	}

	/// <summary>
	/// Returns 0.1 with the farFrom flag: HPControl then scales ranged damage by 0.9 and other
	/// damage by 1.1.
	/// </summary>
	protected float FarFrom()
	{
		if (!skillListPassive.Contains(SkillEnum.farFrom))
		{
			return 0f;
		}
		DebugGame.LogError("丧尸——远免");
		return 0.1f;
	}

	/// <summary>
	/// One-shot reward: profit per hour, cast to int, times a random 6 to 11. Example: 100 × 8
	/// gives 800, shown and granted after 0.5 s; death lasts 1.5 s so the chest effect can play.
	/// </summary>
	private void TreasureChest()
	{
		if (!skillListPassive.Contains(SkillEnum.treasureChest))
		{
			return;
		}
		skillListPassive.Remove(SkillEnum.treasureChest);
		DebugGame.LogError("触发宝箱");
		int value = (int)MapManagerProp.Inst.GetProfitPerHour() * UnityEngine.Random.Range(6, 12);
		dieT = 1.5f;
		GetSkillEffect(_isOpen: true);
		if (value > 0)
		{
			Vector3 _pos = Tran.position + Vector3.up * 3f;
			DoTweenManager.Inst.DelayCallback(0.5f, delegate
			{
				UIEffectManager.Inst.CreatGetJump(0, _pos, value.ToString("0.#"));
				MapManagerProp.Inst.ControlMapResources(value);
			});
		}
	}

	/// <summary>
	/// Every 30 s, main-map only, living humans with fitness above 0 get FitnessControl(3f, false).
	/// Every second, each living hero takes 1% of HPMax, e.g. 5 from 500: room card 1 heroes on the
	/// main map, attack-type cards elsewhere.
	/// </summary>
	public void Plague()
	{
		if (!skillListPassive.Contains(SkillEnum.plague))
		{
			return;
		}
		if (TimeManager.TimeTime >= plagueT)
		{
			plagueT = TimeManager.TimeTime + 30f;
			List<AIHuman> humanList = AIManager.Inst.HumanList;
			if (isMain)
			{
				for (int i = 0; i < humanList.Count; i++)
				{
					AIHuman aIHuman = humanList[i];
					if (!aIHuman.IsExit && aIHuman.Fitness > 0f)
					{
						aIHuman.FitnessControl(3f, _isMinus: false);
					}
				}
			}
		}
		if (TimeManager.TimeTime < plagueT2)
		{
			return;
		}
		plagueT2 = TimeManager.TimeTime + 1f;
		List<AICardHero> list;
		if (isMain)
		{
			list = new List<AICardHero>();
			HeroAttribute[] roomCard = CardManage.Inst.GetRoomCard(1);
			for (int j = 0; j < roomCard.Length; j++)
			{
				AICardHero aICardHero = CardManage.Inst.GetAICardHero(roomCard[j].ID);
				list.Add(aICardHero);
			}
		}
		else
		{
			list = CheckpointAIManager.Inst.GetAttackTypeCards(1);
		}
		for (int k = 0; k < list.Count; k++)
		{
			if (list[k] != null && list[k].Hp > 0f)
			{
				list[k].BeHurt(0.01f * list[k].HPMax, _isMustHurt: false, DamageSource.Zombie);
			}
		}
	}

	/// <summary>
	/// Ignored while already stunned or dead. Tenacity shortens the stun: 2 s with tenacity 0.5
	/// lasts 1.5 s; at or above the timer it ends on the next RigidityJudge. Running skills are
	/// killed.
	/// </summary>
	public override void BeRigidity(float _timer)
	{
		if (!IsRigidity && !IsDie)
		{
			EffectManager.Inst.CreatEffect("dizzy", Tran.position, _timer);
			isRigidity = true;
			rigidityTime = _timer;
			rigidityCurrentT = TimeManager.TimeTime;
			rigidityTime -= tenacity;
			ControlMoveAI(_isOpen: false);
			for (int num = skillList.Count - 1; num >= 0; num--)
			{
				skillList[num].Kill();
			}
		}
	}

	/// <summary>
	/// With a taunting unit, frees the old hero's strike slot and attacks the taunter; with only a
	/// point, walks there in IsMocked with movement on.
	/// </summary>
	public void IsMocked(Vector3 _target, AIBase _aIBase = null)
	{
		DebugGame.LogError(tran.name + "被嘲讽");
		if (_aIBase != null)
		{
			if (targetAI != null)
			{
				(targetAI as AICardHero).ControlStrike(this, _isAtk: false);
			}
			targetAI = _aIBase;
			ChangeState(State.AtkHero);
		}
		else
		{
			ChangeState(State.IsMocked);
			moveNav.ChangeTarget(_target);
		}
	}

	public void IsMockedRemove()
	{
		AtkRun(_isLoss: false);
	}

	/// <summary>
	/// Ignored once hp is 0. Damage is scaled by FarFrom and hp clamped to 0..hpMax. A blood zombie
	/// does not die alone: both zombies of its bloodID pair die only when both are at 0.
	/// </summary>
	public override void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
	{
		if (hp <= 0f)
		{
			return;
		}
		if (_isAdd)
		{
			hp += _num;
		}
		else
		{
			float num = (rangeddamage ? (1f - FarFrom()) : (1f + FarFrom()));
			_num *= num;
			hp -= _num;
		}
		hp = Mathf.Clamp(hp, 0f, hpMax);
		UIProp.Inst.ShowDamage(_isSon: true, Tran, _num, _isAdd, damageSources);
		ChangeHpUI();
		if (skillListPassive.Contains(SkillEnum.blood))
		{
			if (!AIManager.Inst.bloodZombiesDic.ContainsKey(bloodID))
			{
				return;
			}
			AIZombies[] array = AIManager.Inst.bloodZombiesDic[bloodID];
			if (array[0].Hp <= 0f && array[1].Hp <= 0f)
			{
				DebugGame.LogError("丧尸——血缘-消灭");
				array[0].Die();
				array[1].Die();
			}
		}
		else if (hp <= 0f)
		{
			// The first lethal hit on a fission zombie shifts it 0.8 units along +x if that point
			// is inside the region, halves its hp and spawns a half-size twin instead of dying.
			if (skillListPassive.Contains(SkillEnum.fission))
			{
				EffectManager.Inst.CreatEffect("bswander_newskill", tran.position, 1f);
				skillListPassive.Remove(SkillEnum.fission);
				Vector3 position = tran.position - Vector3.left * 0.8f;
				if (AIManager.Inst.IsWithinRegion(position))
				{
					tran.position = position;
				}
				FissionHp();
				Fission();
			}
			else
			{
				Die();
				// Only main-map kills report to tasks and daily records.
				if (isMain)
				{
					TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type6);
					DailyPaperManager.Inst.KillZombies(ID);
				}
			}
		}
	}

	/// <summary>
	/// The twin gets the same id, transform and intensity, then is halved through FissionHp.
	/// </summary>
	protected virtual void Fission()
	{
		AIManager.Inst.CreatAIZombieFission(id, tran, intensityID).FissionHp();
	}

	public void FissionHp()
	{
		// Both hp and hpMax become half the old maximum: 100 becomes 50. Removing the flag keeps
		// each half from splitting again.
		hp = (hpMax *= 0.5f);
		hpMaxFx = 1f / hpMax;
		if (skillListPassive.Contains(SkillEnum.fission))
		{
			skillListPassive.Remove(SkillEnum.fission);
		}
		tran.localScale = Vector3.one * 0.5f;
		ChangeHpUI();
	}

	public void SetDamageSource(AITower _tower)
	{
		damageSource = _tower;
	}

	/// <summary>
	/// The navigator is paused and resumed together with the animation.
	/// </summary>
	public override void AnimPasue(bool _isPasue)
	{
		base.AnimPasue(_isPasue);
		moveNav.ChangeEnable(!_isPasue);
	}

	/// <summary>
	/// Walks the renderer tree depth first, setting _IsShadow to 0 when _isHas is true and 1
	/// otherwise. The first pass creates one block per renderer; later passes reuse blocks by
	/// index. Subtrees for which IsReturnColor is true are skipped.
	/// </summary>
	protected void ChangeColor(Transform _tran, bool _isHas, bool _isAwake = false, int _id = 0)
	{
		if (GameProp.Inst.IsReturnColor(_tran))
		{
			return;
		}
		if (skinMeshList == null)
		{
			skinMeshList = new List<MaterialPropertyBlock>();
			_isAwake = true;
		}
		MeshRenderer component = _tran.GetComponent<MeshRenderer>();
		SkinnedMeshRenderer component2 = _tran.GetComponent<SkinnedMeshRenderer>();
		if (component != null || component2 != null)
		{
			MaterialPropertyBlock materialPropertyBlock;
			if (_isAwake)
			{
				materialPropertyBlock = new MaterialPropertyBlock();
				skinMeshList.Add(materialPropertyBlock);
			}
			else
			{
				materialPropertyBlock = skinMeshList[_id];
				_id++;
			}
			materialPropertyBlock.SetFloat("_IsShadow", _isHas ? 0 : 1);
			if (component != null)
			{
				component.SetPropertyBlock(materialPropertyBlock);
			}
			if (component2 != null)
			{
				component2.SetPropertyBlock(materialPropertyBlock);
			}
		}
		if (_tran.childCount <= 0)
		{
			return;
		}
		foreach (Transform item in _tran)
		{
			ChangeColor(item, _isHas, _isAwake, _id);
		}
	}

	/// <summary>
	/// Same walk as ChangeColor, but sets _IsShadow2 to 1 while hit and 0 otherwise, sharing the
	/// same blocks.
	/// </summary>
	protected void ChangeColor2(Transform _tran, bool _isHas, bool _isAwake = false, int _id = 0)
	{
		if (GameProp.Inst.IsReturnColor(_tran))
		{
			return;
		}
		if (skinMeshList == null)
		{
			skinMeshList = new List<MaterialPropertyBlock>();
			_isAwake = true;
		}
		MeshRenderer component = _tran.GetComponent<MeshRenderer>();
		SkinnedMeshRenderer component2 = _tran.GetComponent<SkinnedMeshRenderer>();
		if (component != null || component2 != null)
		{
			MaterialPropertyBlock materialPropertyBlock;
			if (_isAwake)
			{
				materialPropertyBlock = new MaterialPropertyBlock();
				skinMeshList.Add(materialPropertyBlock);
			}
			else
			{
				materialPropertyBlock = skinMeshList[_id];
				_id++;
			}
			materialPropertyBlock.SetFloat("_IsShadow2", _isHas ? 1 : 0);
			if (component != null)
			{
				component.SetPropertyBlock(materialPropertyBlock);
			}
			if (component2 != null)
			{
				component2.SetPropertyBlock(materialPropertyBlock);
			}
		}
		if (_tran.childCount <= 0)
		{
			return;
		}
		foreach (Transform item in _tran)
		{
			ChangeColor2(item, _isHas, _isAwake, _id);
		}
	}

	/// <summary>
	/// Restores the hint's scale before returning it to pool 28.
	/// </summary>
	public void RemoveClickHint()
	{
		if (clickHint != null)
		{
			clickHint.localScale = Vector3.one;
			UIProp.Inst.RecycleVertex(28, clickHint.gameObject);
			clickHint = null;
		}
	}

	/// <summary>
	/// Swaps between a clickable state (hint shown, beingAssisted) and a hidden one (latent) by
	/// editing the tag list directly; Contains checks keep each tag to one entry, and neither tag
	/// affects Speed.
	/// </summary>
	public virtual void FireGathering(bool _isFire)
	{
		if (_isFire)
		{
			if (clickHint == null)
			{
				clickHint = UIProp.Inst.GetVertex(28, Tran, -0.8f);
				clickHint.localScale = Vector3.one * 2f;
			}
			if (atkTagList.Contains(AtkZombieTagEnum.latent))
			{
				atkTagList.Remove(AtkZombieTagEnum.latent);
			}
			if (!atkTagList.Contains(AtkZombieTagEnum.beingAssisted))
			{
				atkTagList.Add(AtkZombieTagEnum.beingAssisted);
			}
			return;
		}
		RemoveClickHint();
		if (!atkTagList.Contains(AtkZombieTagEnum.latent))
		{
			atkTagList.Add(AtkZombieTagEnum.latent);
		}
		if (atkTagList.Contains(AtkZombieTagEnum.beingAssisted))
		{
			atkTagList.Remove(AtkZombieTagEnum.beingAssisted);
		}
	}

	/// <summary>
	/// Only IDs 7, 13 and 16 have a skill effect child; other IDs do nothing.
	/// </summary>
	public void GetSkillEffect(bool _isOpen)
	{
		Transform transform = null;
		switch (ID)
		{
		case 7:
			transform = tran.Find("body/et_scavenger@skin/root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bone003/etball_skill");
			break;
		case 13:
			transform = tran.Find("effect/box");
			break;
		case 16:
			transform = tran.Find("body/witch@skin/Bone032/Bip001/Bip001 Prop1/ZSkillwitch");
			break;
		}
		if (transform != null)
		{
			transform.gameObject.SetActive(_isOpen);
		}
	}

	/// <summary>
	/// Returns the length of the first clip whose name contains "skill"; otherwise the last
	/// "attack" clip's length, or 0 if neither exists.
	/// </summary>
	public float GetAnimationAtkTime()
	{
		float result = 0f;
		AnimationClip[] animationClips = anim.runtimeAnimatorController.animationClips;
		foreach (AnimationClip animationClip in animationClips)
		{
			if (animationClip.name.Contains("attack"))
			{
				result = animationClip.length;
			}
			if (animationClip.name.Contains("skill"))
			{
				return animationClip.length;
			}
		}
		return result;
	}
}
