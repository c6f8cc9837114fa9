/*
 * The temporary camp gate. Its hp comes from the attr buffer at birth and on upgrade, and is shown
 * on a bar that hides at full health. Hits pass a dodge roll and reduce hp, and hp reaching 0
 * settles the camp through SettleAccount(false). ADDHp and GuideHp set hp back up as a share of
 * the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 门板 营寨
/// </summary>
public class AIDoorPlank_Tempcamp : AIRoadblockBasic_Tempcamp
{
    private float hp = 0.1f;
    public float Hp
    {
        get
        {
            return hp;
        }
    }
    private float dodge;
    protected float skill_dodge_fx = 0f;
    protected float skill_dodge_basic = 0f;
    public float Dodge
    {
        get
        {
            return (this.dodge + skill_dodge_basic) * (1 + skill_dodge_fx);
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

    /// <summary>
    /// Cached reciprocal of maxHp for the bar. For example, maxHp 1000 gives 0.001, so hp 250 shows
    /// 0.25.
    /// </summary>
    private float hpFx;
    protected Transform vertexUI;
    AIInstrument_Tempcamp_Attr attr;
    public AIDoorPlank_Tempcamp(AIInstrument_Tempcamp_Attr _attr)
    {
        attr = _attr;
    }
    public override void TempcampBorn(AIInstrument_Tempcamp_Attr _attr, Transform _tran, int _id)
    {
        base.TempcampBorn(_attr, _tran, _id);
        
    }
    protected override void OnBorn()
    {
        initialID = id = int.MaxValue;
        // Resets the parent scale and stretches the plank to 5 along x before its collider is
        // bound.
        tran.parent.localScale = Vector3.one;
        tran.localScale = new Vector3(5, 1, 1);
        BindingColTools(tran);
        hp = maxHp = float.Parse(attr.GetMyBufferValue(ContentEffectEnum.hp));
        hpFx = 1 / maxHp;
        DebugGame.Log("大门血量:" + maxHp.ToString());
        // The bar hangs from the parent and uses pool slot 0, which OnExit recycles.
        vertexUI = UIProp.Inst.GetVertex(0, tran.parent, 1.5f);
        ChangeHpUI();
        aIRoadblockEnum = AIRoadblockEnum.Door;
    }
    protected override void OnUpgrade()
    {
        base.OnUpgrade();
        tran.localScale = new Vector3(5, 1, 1);
        BindingColTools(tran);
        DebugGame.LogError("门板升级");
        // An upgrade re-reads maximum hp and also refills current hp to it.
        hp = maxHp = float.Parse(attr.GetMyBufferValue(ContentEffectEnum.hp));
        hpFx = 1 / maxHp;
        ChangeHpUI();
    }
    public void ResetHp()
    {
        hp = maxHp;
        ChangeHpUI();
    }
    private void ChangeHpUI()
    {
        vertexUI.Find("hp").GetComponent<Slider>().value = hp * hpFx;
        // The bar is visible only while the gate is damaged.
        vertexUI.gameObject.SetActive(hp < maxHp);
    }
    public override float DropHp(float _num, params DamageSource[] damageSources)
    {
        if (UnityEngine.Random.Range(0f, 1f) < this.Dodge)
        {
            return 0;
        }
        if (hp <= 0)
        {
            return 0;
        }
        hp = Mathf.Clamp(hp - _num, 0, maxHp);
        ChangeHpUI();
        UIProp.Inst.ShowDamage(false, this.Tran, _num, false, damageSources);
        // The gate stays in place at 0 hp. Settlement is triggered here once, and later hits
        // return early.
        if (hp <= 0)
        {
            TempCampManage.Inst.SettleAccount(false);
        }
        return 0;
    }
    public void ADDHp(float number)
    {
        // Heals by a fraction of the maximum, capped at it. For example, maxHp 1000 and 0.25 add
        // 250.
        hp += maxHp * number;
        if (hp > maxHp)
        {
            hp = maxHp;
        }
        ChangeHpUI();
    }
    protected override void OnExit()
    {
        DebugGame.Log("关卡大门退出");
        // Re-enabled before recycling, so the pooled bar is not returned hidden.
        vertexUI.gameObject.SetActive(true);
        UIProp.Inst.RecycleVertex(0, vertexUI.gameObject);
    }
    public void GuideHp()
    {
        // Sets hp to 20% of the maximum, for example 200 out of 1000.
        hp = maxHp * 0.2f;
        ChangeHpUI();
    }
}
