/*
 * Destructible roadblock whose HP is the door's max HP scaled by skill 3's effect number. While it
 * has HP, zombies entering its trigger are told to target it. DropHp rolls the dodge chance,
 * records a statistic, clamps HP, shows damage, and calls Exit at zero. A head-up HP bar is hidden
 * until the first hit that is not dodged and is recycled on exit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡路障技能
/// </summary>
public class AIRoadblockSkill_Tempcamp : AIRoadblockBasic_Tempcamp
{

    //血量
    float hp = 0.1f;
    float maxHp;

    public float Hp
    {
        get
        {
            return hp;
        }
    }
    /// <summary>
    /// 最大血量
    /// </summary>
    public float MaxHp
    {
        get
        {
            return maxHp;
        }
    }

    //顶部ui信息
    protected Transform vertexUI;

    protected override void OnBorn()
    {
        base.OnBorn();
        //掩体血量跟随掩体刷新
        hp = maxHp = TempCampAIManager.Inst.GetDoor().MaxHp*TempCampSkillManager.Inst.GetTCPSkillInfo(3).TcpData.EffectNum;
        DebugGame.Log("活动路障的血量:" + maxHp);
        // Taken from the UI pool under type 1, and returned under the same type in OnExit.
        vertexUI = UIProp.Inst.GetVertex(1, tran, 1.5f);
        ChangeHpUI();
        vertexUI.gameObject.SetActive(false);
    }


    /// <summary>
    /// 重置血量
    /// </summary>
    /// <param name="_hp"></param>
    public void ResetHp(float _hp)
    {
        // Setting both values refills the bar.
        hp = maxHp = _hp;
        ChangeHpUI();
        vertexUI.gameObject.SetActive(false);
        DebugGame.Log("活动路障的血量刷新" + hp);
    }

    protected override void ControlAIEnter(AIZombies_TempCamp _ai)
    {
        DebugGame.Log("进入关卡碰撞"+hp);
        //路障生效并且而且ai可以攻击时
        if (hp>0 && false== _ai.IsRebel)
        {
          _ai.ChangeTargetRoadback(this);
        }
        

    }

    /// <summary>
    /// 掉血
    /// </summary>
    /// <param name="_num"></param>
    public override float DropHp(float _num, params DamageSource[] damageSources)
    {
        //掩体减伤反伤技能（基础属性必须排在掩体减伤技能前面）
        if (Random.Range(0, 1f) < skill_dodge_46)
        {
            return 0;//未受伤
        }
        vertexUI.gameObject.SetActive(true);
        // The hit is recorded before the zero-HP check, so hits on a broken block still count; the
        // cast to long drops any fraction.
        StatisticManager.Inst.AddData(StatisticType.RoadDefence, (long)_num, ID);
        if (hp <= 0)
        {
            return 0;
        }

        // Clamping keeps hp within 0..maxHp; for example, hp 50 hit for 80 becomes 0, and a
        // negative _num heals no higher than maxHp.
        hp = Mathf.Clamp(hp-_num ,0,maxHp);
        
        UIProp.Inst.ShowDamage(false,Tran ,_num, false, damageSources);
      

        if (hp <= 0)
        {
            //血量归零 退出
            Exit();
        }

        ChangeHpUI();
        // Always returns 0, whatever damage was applied.
        return 0;

    }
    void ChangeHpUI()
    {
        // Needs a child named "hp" with a Slider; the fill is hp/maxHp.
        vertexUI.Find("hp").GetComponent<Slider>().value = hp / maxHp;
    }

    protected override void OnExit()
    {
        DebugGame.LogError("关卡路障退出场景");
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
        base.OnExit();
    }

}
