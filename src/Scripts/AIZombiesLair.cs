/*
 * Acts as a zombie nest that tries to spawn a zombie every 4–6 seconds of game time, but only at
 * night. A spawned object is placed at the nest and tweened 3 units forward with its collider off.
 * It then becomes a live zombie, or is destroyed if day has come or the bunker room reports
 * IsEndResin. The nest loses exactly one hp per hit, so 30 hits destroy it. On destruction it pays
 * out the hourly profit after a short delay. A local pause flag freezes spawning and is passed on
 * to new zombies.
 */
using UnityEngine;
//僵尸巢
public class AIZombiesLair : AIZombies
{
    /// <summary>
    /// Absolute TimeManager.TimeTime at which the next spawn attempt happens.
    /// </summary>
    float creatTime;
    GameObject hintObj;
    protected override void OnBorn()
    {
        dieT = 0.2f;
        hp = hpMax = 30;
        hpMaxFx = 1 / hpMax;
        vertexUI = UIProp.Inst.GetVertex(VertexUIEnum.boss, Tran);
        vertexUI.gameObject.SetActive(false);
        GetRanTime();
        BindingColTools(Tran);
        tran.GetChild(0).name = ID + "";
        FireGathering(false);
        hintObj = UIProp.Inst.GetVertex(VertexUIEnum.hint, Tran,1.5f).gameObject;
        hintObj.transform.localScale = 0.8f * Vector3.one;
    }
    public override void ChangeAtkTag(AtkZombieTagEnum _enum, bool _isAdd)
    {
    }
    //获取随机时间
    void GetRanTime()
    {
        // At TimeTime 100, the next attempt falls somewhere between 104 and 106.
        creatTime = TimeManager.TimeTime + Random.Range(4f, 6f);
    }
    protected override void OnUpdate()
    {
        if (state == State.Die)//死亡状态
        {
            DieForTime();
            return;
        }
        if (IsDie || isPause)//尸体状态
        {
            return;
        }
        if(TimeManager.TimeTime > creatTime)
        {
            // The timer is rescheduled before the day check, so a skipped daytime attempt still
            // waits another 4–6 seconds.
            GetRanTime();
            CreatAIZombie();
        }
    }
    bool IsDay()
    {
        // Day runs from 5:30 up to 19:59: 5:29 and 20:00 count as night, 5:30 and 19:59 as day.
        return ((TimeManager.Inst.H== 5&& TimeManager.Inst.M>=30)|| (TimeManager.Inst.H >= 6 && TimeManager.Inst.H < 20));
    }
    void CreatAIZombie()
    {
        if (IsDay())
        {
            return;
        }
        EffectManager.Inst.CreatEffect("Zbdigout", tran.position, 1.5f);
        GameObject _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(1));
        _obj.transform.position = tran.position;
        _obj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(tran));
        _obj.transform.SetParent(AIManager.Inst.Tran);
        // The collider stays off during the emerge tween and is enabled only once the object is
        // registered as an AI.
        _obj.GetComponent<CapsuleCollider>().enabled = false;
        DoTweenManager.Inst.ZombieTranMove(_obj.transform, _obj.transform.position + _obj.transform.forward * 3, () => {
            // Checked again because day may begin, or the bunker may finish, while the tween runs.
            if (IsDay() || MapManagerProp.Inst.GetBunkerRoom().IsEndResin)
            {
                Destroy(_obj);
                return;
            }
            AIZombies _ais = AIManager.Inst.CreatAIZombie(_obj, intensityID);
            if (isPause)
            {
                // A zombie spawned while the nest is paused starts paused as well.
                _ais.AnimPasue(isPause);
            }
            _obj.GetComponent<CapsuleCollider>().enabled = true;
        });
    }
    //设置移动
    public override void ControlMoveAI(bool _isOpen)
    {
    }
    public override void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        if (hp <= 0)
            return;
        // _num, _isAdd and rangeddamage are ignored, so each call removes exactly one hp.
        hp -= 1;
        ChangeHpUI();
       
        if (hp <= 0)
        {
            Vector3 _pos;
            Die();
            // The profit is truncated to a whole number, so 12.7 gives 12; zero or negative gives
            // no reward.
            float _value = (int)MapManagerProp.Inst.GetProfitPerHour() * 1f;
            if (_value > 0)
            {
                // The position is captured now, so the delayed popup appears where the nest died.
                _pos = Tran.position + Vector3.up * 3f;
                DoTweenManager.Inst.DelayCallback(0.5f, () =>
                {
                    UIEffectManager.Inst.CreatGetJump(0, _pos, _value.ToString("0.#"));
                    MapManagerProp.Inst.ControlMapResources(_value, true, true);
                });
            }
            
        }
    }
    protected override void OnManTriggerEnter(Collider _col)
    {
    }
    protected override void OnManTriggerExit(Collider _col)
    {
    }
    bool isPause;
    public override void AnimPasue(bool _isPasue)
    {
        // Only the spawning in OnUpdate reads this flag; the nest has no animation to pause.
        isPause =_isPasue;
    }
    public override void FireGathering(bool _isFire)
    {
        base.FireGathering(_isFire);
        if (_isFire)
        {
            SDKManager.inst.BuryThePoint(900);
        }
    }
    public override void BeRigidity(float _timer)
    {
    }
    protected override void OnDie()
    {
        RemoveClickHint();
        for (int i = 0; i < instrumentList.Count; i++)
        {
            (instrumentList[i] as AITower).RemoveZombieAI(this);
        }
        if (damageSource != null)
        {
            damageSource.KillEffect(this);
        }
        vertexUI.gameObject.SetActive(false);
        ChangeState(State.Die);
    }
    protected override void OnExit()
    {
        // Scale is reset from the 0.8 set in OnBorn before the hint object goes back to the pool.
        hintObj.transform.localScale = Vector3.one;
        UIProp.Inst.RecycleVertex(VertexUIEnum.hint, hintObj);
        EffectManager.Inst.CreatEffect("Zbmuboom", tran.position, 1.5f);
        AIManager.Inst.RemoveAILair(this);
        base.OnExit();
    }
}
