/*
 * The checkpoint's main gate holds the shared hp for all of its planks. OnBorn sets hp to the map
 * maximum and attaches an hp bar. Planks forward damage to DropHp, which applies dodge and a
 * second-stage reduction, updates the bar, and fails the checkpoint when hp reaches 0. OnExit
 * unregisters the gate and returns its bar to the UI pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 门主体
/// </summary>
public class AIDoor_Checkpoint : AIRoadblockBasic_Checkpoint
{
    private float dodge;
    protected float skill_dodge_fx = 0f;
    protected float skill_dodge_basic = 0f;
    public float Dodge
    {
        get
        {
            // For example, a dodge of 0.1 plus a basic of 0.05 with fx 0.2 gives 0.15 * 1.2 =
            // 0.18, a chance compared against a 0–1 roll.
            return (this.dodge + skill_dodge_basic) * (1 + skill_dodge_fx);
        }
    }
    /// <summary>
    /// Both modifiers add up across calls, so passing a negative value removes an earlier bonus.
    /// </summary>
    public void ChangeSkillDodgeBasic(float _value)
    {
        this.skill_dodge_basic += _value;
    }
    public void ChangeSkillDodgeFx(float _value)
    {
        this.skill_dodge_fx += _value;
    }
    private List<AIDoorPlank_Checkpoint> aIDoorPlank_Checkpoints = new List<AIDoorPlank_Checkpoint>();
    public List<AIDoorPlank_Checkpoint> AIDoorPlank_Checkpoints
    {
        get
        {
            return aIDoorPlank_Checkpoints;
        }
    }
    /// <summary>
    /// Stays at 0.1 until OnBorn sets it to the map maximum.
    /// </summary>
    private float hp = 0.1f;
    public float Hp
    {
        get
        {
            return hp;
        }
    }

    
    private float maxHp;
    public float MaxHp
    {
        get
        {
            return maxHp;
        }
    }
    protected Transform vertexUI;

    protected override void OnBorn()
    {
        initialID = id = int.MaxValue;
        hp = maxHp = MapManagerProp.Inst.GetDoorAndBarricadesHpMax();
        DebugGame.Log("大门血量:" + maxHp.ToString());

        // vertexUI must be set before ChangeHpUI. The slot 0 used here is the one OnExit recycles.
        vertexUI = UIProp.Inst.GetVertex(0, tran, 1.5f);
        ChangeHpUI();
    }
    public void ADDAIDoorPlank(AIDoorPlank_Checkpoint aIDoorPlank)
    {
        if (!aIDoorPlank_Checkpoints.Contains(aIDoorPlank))
        {
            aIDoorPlank_Checkpoints.Add(aIDoorPlank);
        }
    }
    private void ChangeHpUI()
    {
        // Needs a child named "hp" with a Slider and a non-zero maxHp. The bar shows hp as a
        // fraction, for example 250 / 1000 = 0.25.
        vertexUI.Find("hp").GetComponent<Slider>().value = hp / maxHp;
    }
    public float DropHp(float _num, AIDoorPlank_Checkpoint _aIDoorPlank, params DamageSource[] damageSources)
    {
        if (UnityEngine.Random.Range(0f, 1f) < Dodge)
        {
            return 0;
        }
        // A gate already at 0 ignores further hits, so the failure and Exit run only once.
        if (hp <= 0)
        {
            return 0;
        }
        //二階大門傷害降低
        if (CheckpointProp.Inst.Level == 1 && hp < this.maxHp * 0.5f)
        {
            _num *= 0.1f;
        }

        // The hp is clamped to 0..maxHp, so negative damage can heal but never above the maximum.
        hp = Mathf.Clamp(hp - _num, 0, maxHp);
        ChangeHpUI();
        UIProp.Inst.ShowDamage(false, this.Tran, _num, false, damageSources );
        if (hp <= 0)
        {
            CheckpointManager.Inst.CustomsClearanceFailure();
            Exit();
        }
        return 0;
    }
    protected override void OnExit()
    {
        DebugGame.Log("关卡大门退出");
        CheckpointAIManager.Inst.RemoveAIRoadback(this);
        UIProp.Inst.RecycleVertex(0, vertexUI.gameObject);
    }
}
