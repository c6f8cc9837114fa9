/*
 * Adds movement, health, stun and death to the AI base. OnBorn finds or adds a MoveAI and an
 * Animator and copies speed into the mover. BeHurt passes damage to HPControl, which clamps hp,
 * shows the damage number, refreshes the bar and calls Die at zero. Die runs OnDie once, which
 * ends any stun and forgets the instruments that targeted this AI.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 会移动、会受伤、会死亡的AI（人物、卡牌英雄、丧尸）的基类
/// </summary>
public class AIManBase : AIBase
{
    /// <summary>移动器（主地图上按直线走向目标点）</summary>
    protected MoveAI moveAI;
    protected float speed;
    protected float atk;
    /// <summary>攻击间隔（秒）</summary>
    protected float atkSpd = 1f;
    protected float maxAtkSpd = 1f;
    protected float atkRange = 1f;
    /// <summary>攻击距离</summary>
    public float AtkRange { get { return atkRange; } }
    /// <summary>体积（直径），攻击距离要加上双方体积的一半</summary>
    public float volume = 1f;
    /// <summary>辅助目标点（丧尸进攻的集合点等）</summary>
    protected Vector3 assistVe3;

    /// <summary>
    /// rigidityTime is the stun length in seconds and rigidityCurrentT its start time; BeRigidity
    /// sets both together with isRigidity, and OnDie clears isRigidity.
    /// </summary>
    protected bool isRigidity;
    protected float rigidityTime;
    protected float rigidityCurrentT;
    public bool IsRigidity { get { return isRigidity; } }

    protected bool isDie;
    protected bool isShaderOpen;

    /// <summary>正在以本AI为目标的设施（塔等）</summary>
    protected List<AIInstrument> instrumentList = new List<AIInstrument>();

    /// <summary>最终攻击间隔</summary>
    public float FinalAtkInterval { get { return Mathf.Max(atkSpd, 0.01f); } }

    protected override void OnBorn()
    {
        base.OnBorn();
        isDie = false;
        if (moveAI == null && tran != null)
        {
            moveAI = tran.GetComponent<MoveAI>();
            if (moveAI == null)
            {
                moveAI = tran.gameObject.AddComponent<MoveAI>();
            }
        }
        // speed is pushed only when positive, so it takes effect only if a subclass set it before
        // OnBorn ran; otherwise the mover keeps its own moveSpeed.
        if (moveAI != null && speed > 0f)
        {
            moveAI.moveSpeed = speed;
        }
        if (anim == null && tran != null)
        {
            anim = tran.GetComponentInChildren<Animator>();
        }
    }

    /// <summary>
    /// 被设施（塔）锁定
    /// </summary>
    public void BeMonitoring(AIInstrument _ai)
    {
        if (_ai != null && !instrumentList.Contains(_ai))
        {
            instrumentList.Add(_ai);
        }
    }

    /// <summary>
    /// 受到伤害，返回反伤值
    /// </summary>
    public virtual float BeHurt(float _damage, bool _isMustHurt = false, params DamageSource[] damageSources)
    {
        if (hp <= 0f)
        {
            return 0f;
        }
        HPControl(_damage, false, _isMustHurt, damageSources);
        // OnBeHurt runs even when this hit killed the AI, so overrides see the state after death.
        return OnBeHurt(_damage);
    }

    /// <summary>
    /// 受伤后的处理，返回反伤值
    /// </summary>
    protected virtual float OnBeHurt(float _damage)
    {
        return 0f;
    }

    /// <summary>
    /// 生命值变化，降到0时死亡
    /// </summary>
    public virtual void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        // Once hp is 0, further damage is ignored, with no popup and no bar refresh, but healing
        // still applies.
        if (hp <= 0f && !_isAdd)
        {
            return;
        }
        // Example: with hp 50 of 100, damage 70 gives 0, while a heal of 70 gives 100, not 120.
        hp = Mathf.Clamp(_isAdd ? hp + _num : hp - _num, 0f, hpMax);
        if (tran != null && UIProp.Inst != null)
        {
            UIProp.Inst.ShowDamage(false, tran, _num, _isAdd, damageSources);
        }
        ChangeHpUI();
        if (hp <= 0f)
        {
            Die();
        }
    }

    /// <summary>
    /// 死亡（只触发一次）
    /// </summary>
    public void Die()
    {
        // isDie blocks repeated calls, and an AI that has already exited is never marked dead.
        if (isDie || isExit)
        {
            return;
        }
        isDie = true;
        OnDie();
    }

    protected virtual void OnDie()
    {
        isRigidity = false;
        instrumentList.Clear();
    }

    /// <summary>
    /// 开关移动
    /// </summary>
    public virtual void ControlMoveAI(bool _isOpen)
    {
        if (moveAI != null)
        {
            moveAI.enabled = _isOpen;
        }
    }

    /// <summary>
    /// 眩晕 _timer 秒
    /// </summary>
    public virtual void BeRigidity(float _timer)
    {
        // A dead AI cannot be stunned; a new stun restarts the timer with the new length rather
        // than adding to the old one.
        if (isDie)
        {
            return;
        }
        isRigidity = true;
        rigidityTime = _timer;
        rigidityCurrentT = TimeManager.TimeTime;
        ControlMoveAI(false);
    }

    public override void OnTriggerEnter(Collider _col)
    {
        base.OnTriggerEnter(_col);
        OnManTriggerEnter(_col);
    }

    public override void OnTriggerExit(Collider _col)
    {
        base.OnTriggerExit(_col);
        OnManTriggerExit(_col);
    }

    protected virtual void OnManTriggerEnter(Collider _col)
    {
    }

    protected virtual void OnManTriggerExit(Collider _col)
    {
    }

    /// <summary>
    /// 开关描边/受击着色（材质属性 _IsOpen）
    /// </summary>
    public void ControlShader(bool _isShaderOpen)
    {
        isShaderOpen = _isShaderOpen;
        if (tran == null)
        {
            return;
        }
        // Each renderer keeps the other values in its property block and only _IsOpen is
        // overwritten with 1 or 0, so no material instances are created.
        foreach (Renderer renderer in tran.GetComponentsInChildren<Renderer>())
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            block.SetFloat("_IsOpen", _isShaderOpen ? 1f : 0f);
            renderer.SetPropertyBlock(block);
        }
    }

    public override void AnimPasue(bool _isPasue)
    {
        base.AnimPasue(_isPasue);
        if (moveAI != null)
        {
            // Resuming re-enables the mover even if ControlMoveAI or a stun had disabled it.
            moveAI.enabled = !_isPasue;
        }
    }
}
