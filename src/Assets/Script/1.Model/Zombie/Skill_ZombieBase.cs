/*
 * Runs one zombie skill as a timed state machine: it waits out the cooldown, then moves through
 * trigger, effect, release and rigidity phases before handing control back to the zombie AI. Each
 * phase is timed from stateTime, which ChangeState resets, so each timer measures time since the
 * last phase change. The owner calls Update each frame; it only advances while the zombie attacks
 * or the skill is long-lasting. Control, latent and encouraging skills leave a lasting effect
 * after release, which IsTrigger ends after 5 or 10 seconds and Exit or Kill can cut short.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using DG.Tweening;
using static AIZombies;

/// <summary>
/// All tuning values come from one skill table row in the constructor.
/// </summary>
public class ZombieSkillBase
{
    /// <summary>
    /// Runtime order is no, trigger, effect, release, rigidity, then back to no; it differs from
    /// the declaration order.
    /// </summary>
    protected enum State //技能普攻状态
    {
        no,//无状态
        effect,
        trigger,
        release,
        rigidity,//硬直状态
    }

    /// <summary>
    /// Starts idle, so the first cooldown check runs on the first update.
    /// </summary>
    protected State state = State.no;
    protected AIZombies ai;

    /// <summary>
    /// Set in the constructor and by ChangeState, so the first cooldown counts from construction.
    /// </summary>
    private float stateTime; //技能持续时间
    private float effectTime;
    protected AIZombies.SkillEnum skill;
    protected bool isLong;
    /// <summary>
    /// True while a lasting control, latent or encouraging effect is on; only then does IsTrigger
    /// check for expiry.
    /// </summary>
    private bool isEffect;

    protected int type { get; set; }
    protected float triggerTime { get; set; }
    protected float idel { get; set; }
    protected float atkAdd { get; set; }
    protected float CD { get; set; }
    protected float range { get; set; }

    /// <summary>
    /// Zombies given the encouraging tag, kept so the tag can be removed when the effect ends.
    /// </summary>
    List<AIZombies> bufferZombies = new List<AIZombies>();

    public ZombieSkillBase(TZombiemanSkill _table, AIZombies _ai, AIZombies.SkillEnum _skill)
    {
        this.type = _table.Type;
        this.triggerTime = _table.TriggerTime;
        this.idel = _table.Idel;
        this.atkAdd = _table.AtkAdd;
        this.CD = _table.CD;
        this.range = _table.Range;
        this.ai = _ai;
        this.skill = _skill;
        stateTime = TimeManager.TimeTime;
        // Example: a 1.0 s attack animation and triggerTime 0.8 give min(0.6, 0.7) = 0.6, so
        // Effect runs 0.2 s before Release.
        effectTime = Mathf.Min(_ai.GetAnimationAtkTime() * 0.6f,triggerTime - 0.1f);//取技能释放和动画的谦逊时间
        switch (skill)
        {
            case AIZombies.SkillEnum.control:
            case AIZombies.SkillEnum.doubt:
            case AIZombies.SkillEnum.latent:
                isLong = true;
                break;
        }
    }
    /// <summary>
    /// First expires any lasting effect, then starts the skill if the cooldown has passed; both
    /// checks use the same stateTime.
    /// </summary>
    public bool IsTrigger()
    {
        if (isEffect)
        {
            switch (skill)//长时间技能
            {
                case AIZombies.SkillEnum.control:
                    if (TimeManager.TimeTime - stateTime > 5)
                        ControlAICol(false,skill);
                    break;
                case AIZombies.SkillEnum.encouraging:
                    if (TimeManager.TimeTime - stateTime > 10)
                        ControlAIEncouraging(false);
                    break;
                case AIZombies.SkillEnum.latent:
                    if (TimeManager.TimeTime - stateTime > 5)
                        ControlAICol(false, skill);
                    break;
            }
        }
        bool _istarget = true;
        if(skill == AIZombies.SkillEnum.blow)
        {
            // Blow only fires with a target inside the zombie's attack range; other skills need
            // only the cooldown.
            _istarget = ai.IsTargetAI && Vector3.Distance(ai.Tran.position, ai.GetTargetPos()) <= ai.AtkRange;
        }
        if (TimeManager.TimeTime - stateTime > CD & _istarget)
        {
            // Marks the zombie as busy and stops its movement before the animation starts;
            // ChangeState then restarts the clock for effectTime.
            ai.isSkill = true;
            ai.ControlMoveAI(false);
            ReleasePre();
            ChangeState(State.trigger);
            return true;
        }
        return false;
    }

    public virtual void Update()
    {
        if (!isUpdate)
            return;
        switch (state)
        {
            case State.no:
                IsTrigger();
                break;
            case State.trigger:
                // The state is set directly, not through ChangeState, so stateTime is not reset
                // and triggerTime is also counted from trigger start. Example: effectTime 0.6,
                // triggerTime 0.8 gives Effect at 0.6 s and Release at 0.8 s.
                if (TimeManager.TimeTime - stateTime > effectTime)
                {
                    Effect();
                    state = State.effect;
                }
                break;
            case State.effect:
                if (TimeManager.TimeTime - stateTime > triggerTime)
                {
                    ChangeState(State.release);
                }
                break;
            // Release runs exactly once, then the idel timer starts.
            case State.release:
                Release();
                ChangeState(State.rigidity);
                break;
            case State.rigidity:
                if (TimeManager.TimeTime - stateTime > idel)
                {
                    DebugGame.LogError("触发技能"+skill.ToString()+" end "+ TimeManager.TimeTime.ToString()+"  "+ stateTime.ToString()+"   "+ idel.ToString());
                    ai.isSkill = false;
                    // Movement resumes only if the AI is not in its own rigidity; walk plays only
                    // when more than 0.3 remains to the move target.
                    if (!ai.IsRigidity)
                    {
                        ai.ControlMoveAI(true);
                        if (ai.GetMoveAIDis() > 0.3f)
                        {
                            ai.ChangeAnim(ZombieAnimType.walk);
                        }
                    }
                    // ReleaseLate runs after the reset to no, so the encouraging effect's 10 s
                    // expiry counts from this moment.
                    ai.ChangeState();
                    ChangeState(State.no);
                    ReleaseLate();
                }

                break;

        }
    }

    /// <summary>
    /// Control, doubt and latent keep updating even when the zombie is not attacking.
    /// </summary>
    protected bool isUpdate
    {
        get
        {
            return ai.IsAtk || isLong;
        }
    }
    /// <summary>
    /// Only encouraging needs cleanup here: it removes the tag from every buffered living zombie.
    /// </summary>
    public virtual void Exit()
    {
        if (this.skill == AIZombies.SkillEnum.encouraging)
        {
            ControlAIEncouraging(false);
        }
    }

    protected void ChangeState(State _state)
    {
        state = _state;
        stateTime = TimeManager.TimeTime;
    }

    /// <summary>
    /// Encouraging plays idle here and its skill animation later in Release; the other skills
    /// animate at trigger time.
    /// </summary>
    protected virtual void ReleasePre()
    {
        if (skill != AIZombies.SkillEnum.encouraging)
        {
            PlaySkillAnim();
            if (skill == AIZombies.SkillEnum.Xuli)
            {
                ai.GetSkillEffect(true);
            }
            else if (skill == AIZombies.SkillEnum.blow)
            {
                // The blow effect is spawned at the zombie and rotated to match it.
                GameObject _skillObj = EffectManager.Inst.CreatEffect("ettest_skill", ai.Tran.position, 1.33f);
                _skillObj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(ai.Tran));
            }
            else if (skill == AIZombies.SkillEnum.summon)
            {
                ai.GetSkillEffect(true);
            }
        }
        else
        {
            ai.ChangeAnim(ZombieAnimType.idle);
        }
    }
    protected virtual void Effect()
    {
        DebugGame.Log("技能生效" + skill.ToString()+"   "+ Time.realtimeSinceStartup.ToString());
        if (skill == AIZombies.SkillEnum.blow)
        {
            // Blow damage is the raw atkAdd value from the table.
            ai.HarmMonomer(GetAtkNum(), DamageSource.Zombie);
        }
    }
    protected virtual void Release()
    {
        DebugGame.Log("释放技能" + skill.ToString());
        switch (skill)
        {
            case AIZombies.SkillEnum.Xuli:
                ai.GetSkillEffect(false);
                if (GameProp.Inst.FunModule != FunModuleEnum.InstancePort)
                {
                    ai.RemoteAtk(GetAtkNum(), false, "ZSkill" + skill.ToString(), DamageSource.Zombie); //远距离攻击：主角不触发副武器，其他丧尸直接造成伤害
                }
                else
                {
                    (ai as AIZombies_InstancePort).RemoteAtk_Inst(GetAtkNum(), false, "ZSkill" + skill.ToString(), DamageSource.Zombie);
                }
                break;
            case AIZombies.SkillEnum.summon:
                ai.GetSkillEffect(false);
                DebugGame.Log("在周围召唤6个炮灰");
                DebugGame.LogError("丧尸——召唤-触发");
                // Six summons share one _indexs list, so each picks a different summon point
                // unless GetCallPosition falls back to point "0".
                if (ai != null)
                {
                    List<string> _indexs = new List<string>();
                    for (int i = 0; i < 6; i++)
                    {
                        Transform _call = GetCallPosition(_indexs);
                        AIManager.Inst.ZombieSummonSkill(ai, _call);
                    }
                }
                break;
            case AIZombies.SkillEnum.encouraging:
                PlaySkillAnim();
                // Encouraging plays its animation, effect and delayed sound here; the tags are
                // applied later in ReleaseLate.
                EffectManager.Inst.CreatEffect("ZSkilllatentencouraging",ai.Tran.position,2);
                SeqCallback _seq = new SeqCallback();
                _seq.GetSeq(0.66f, () => {
                    if (ai.IsMain)
                    {
                        SoundManager.Inst.playNGClip(SoundEffect.ZombieSkill10);
                    }
                    else
                    {
                        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.ZombieSkill10);
                    }
                });
                break;
            case AIZombies.SkillEnum.control:
            case AIZombies.SkillEnum.latent:
                // The effect opened here is closed by IsTrigger 5 s after the state returns to no.
                ControlAICol(true,skill);
                DebugGame.Log("开始持续"+ skill.ToString());
                break;

        }
    }

    protected virtual void ReleaseLate()
    {
        if (this.skill == AIZombies.SkillEnum.encouraging)
        {
            ControlAIEncouraging(true);
        }
    }

    /// <summary>
    /// Summon points are children of summonPoint named by their index. Tries up to 20 random
    /// indices, skipping ones already used or with no NavMesh within 0.5; if all fail it returns
    /// child "0", which may repeat.
    /// </summary>
    private Transform GetCallPosition(List<string> indexs)
    {
        int _count = ai.summonPoint.childCount;
        int _index = -1;
        int _whilCount = 0;
        while (_index == -1 && _whilCount < 20)
        {
            _whilCount += 1;
            _index = Random.Range(0, _count);
            if (!indexs.Contains(_index.ToString()))
            {
                Transform _call = ai.summonPoint.Find(_index.ToString());
                if (!UnityEngine.AI.NavMesh.SamplePosition(_call.position, out UnityEngine.AI.NavMeshHit hit, 0.5f, UnityEngine.AI.NavMesh.AllAreas))
                {
                    _index = -1;
                }else
                {
                    indexs.Add(_index.ToString());
                    return _call;
                }
            }
            else
            {
                _index = -1;
            }
        }
        return ai.summonPoint.Find("0");
    }
    /// <summary>
    /// No scaling is applied; subclasses and callers get atkAdd as is.
    /// </summary>
    protected float GetAtkNum()
    {
        return this.atkAdd;
    }

    private void ControlAICol(bool _isOpen, SkillEnum _enum)
    {
        DebugGame.LogError("改变技能"+ _isOpen.ToString());
        // isEffect changes even for a dead zombie, so expiry checks stop either way.
        isEffect = _isOpen;
        if (ai.IsDie)
        {
            return;
        }
        // Only the height of zombieSkillObj changes: open puts it at 0 for the main zombie or -500
        // otherwise, close at -100000, with x and z kept.
        Vector3 _targetPos = ai.zombieSkillObj.transform.position;
        if (_isOpen)
            ai.zombieSkillObj.transform.position = new Vector3(_targetPos.x, ai.IsMain ? 0 : -500, _targetPos.z);
        else
            ai.zombieSkillObj.transform.position = new Vector3(_targetPos.x, -100000, _targetPos.z);
        ai.ControlSkillEffect(_isOpen, _enum);
    }
    private void ControlAIEncouraging(bool _isOpen)
    {
        DebugGame.LogError("改变技能:鼓舞" + _isOpen.ToString());
        isEffect = _isOpen;
        if (_isOpen)
        {
            if(ai.IsDie)
            {
                return;
            }
            // Radius is half the table range, limited to the Zombie layer; only hits carrying
            // ColTools are considered.
            List<Transform> _list = RangeDetector.Inst.Sphere(ai.Tran, this.range * 0.5f, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            for (int i = 0; i < _list.Count; i++)
            {
                Transform _tran = _list[i];
                ColTools _tool = _tran.GetComponent<ColTools>();
                if (_tool != null)
                {
                    AIZombies _ai = _tool.ai as AIZombies;
                    if (IsEffectZombie(_ai))
                    {
                        _ai.ChangeAtkTag(AtkZombieTagEnum.encouraging, true);
                        bufferZombies.Add(_ai);
                    }
                }
            }
            // The caster tags itself too, so it is cleared with the others.
            ai.ChangeAtkTag(AtkZombieTagEnum.encouraging, true);
            bufferZombies.Add(ai);
        }
        else
        {
            // Dead zombies are skipped, but the whole buffer is cleared so no stale entries remain
            // for the next cast.
            for (int i = bufferZombies.Count - 1; i >= 0; i--)
            {
                AIZombies _ai = bufferZombies[i];
                if (IsEffectZombie(_ai))
                {
                     _ai.ChangeAtkTag(AtkZombieTagEnum.encouraging, false);
                }
            }
            bufferZombies.Clear();
        }
    }

    private bool IsEffectZombie(AIZombies _ai)
    {
        return _ai != null && !_ai.IsDie;
    }

    /// <summary>
    /// Returns to idle without calling Release or ReleaseLate and does not end a lasting effect
    /// already applied.
    /// </summary>
    public void Kill()
    {
        if (this.state != State.no)
        {
            ai.isSkill = false;
            ai.ChangeState();
            ChangeState(State.no);
        }
    }

    private void PlaySkillAnim()
    {
        ai.ChangeAnim(ZombieAnimType.skill);
    }
}
