/*
 * A destructible roadblock. It starts with base plus science-hall hp and an hp bar. It redirects
 * zombies that enter toward itself while it has hp, and removes itself and its bar when hp runs
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 关卡路障
/// </summary>
public class AIRoadblock_Checkpoint : AIRoadblockBasic_Checkpoint
{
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
        base.OnBorn();
        // For example, a base of 500 plus a science bonus of 100 gives 600 for both hp and maxHp.
        hp = maxHp = Config.roadblockBasicHP + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.ObstacleHealth);
        DebugGame.Log("关卡路障的血量:" + maxHp.ToString());
        vertexUI = UIProp.Inst.GetVertex(1, tran, 1.5f);
        ChangeHpUI();
        GameProp.Inst.ChangeColor(this.tran, CheckpointProp.Inst.IsNightColor);
    }
    public void ResetHp(float _hp)
    {
        // Sets both current and maximum hp, so the bar shows full after a reset.
        hp = maxHp = _hp;
        ChangeHpUI();
        DebugGame.Log("关卡路障的血量刷新" + hp.ToString());
    }
    protected override void ControlAIEnter(AIZombiesCheckoint _ai)
    {
        DebugGame.Log("进入关卡碰撞" + hp.ToString());
        // A destroyed roadblock no longer draws zombies.
        if ( hp > 0 && !_ai.IsRebel)
        {
            //转向
            _ai.ChangeTargetRoadback(this);
        }
    }

    public override float DropHp(float _num, params DamageSource[] damageSources)
    {
        if (UnityEngine.Random.Range(0f, 1f) < this.skill_dodge_46)
        {
            return 0;
        }

        // Recorded before the hp check, so hits on a destroyed roadblock still count. The cast
        // truncates, so 12.9 is logged as 12.
        StatisticManager.Inst.AddData(StatisticType.RoadDefence, (long)_num, ID, 0);
        if (hp <= 0)
        {
            return 0;
        }
        hp = Mathf.Clamp(hp - _num, 0, maxHp);
        UIProp.Inst.ShowDamage(false, this.Tran, _num, false, damageSources);
        if (hp <= 0)
        {
            Exit();
        }
        ChangeHpUI();
        return 0;
    }
    private void ChangeHpUI()
    {
        vertexUI.Find("hp").GetComponent<Slider>().value = hp / maxHp;
    }
    protected override void OnExit()
    {
        DebugGame.LogError("关卡路障退出场景");
        // Returns the bar to pool slot 1, the slot it came from in OnBorn, before the base
        // unregisters the obstacle.
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
        base.OnExit();
    }
}
