/*
 * A trigger zone that reacts to player card heroes and works in one of two ways. For types other
 * than 3, a hero standing inside moves the zone from Judge to Take when
 * InstancePortAIManager.isPullUp is set, the hero has Hp and instance currency remains. After one
 * second in Take it calls the tower's Upgrade_TakeMoney about every 0.1 s while a looping spend
 * sound plays. For type 3, an airdrop, the object speeds toward the hero who entered and, once
 * within 0.5 units, adds currency_value through ControlCurrency and returns to a pool. Born must
 * run first because it creates the hero list that Update reads.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;


public class AICheck_InstancePort : MonoBehaviour
{
    /// <summary>
    /// 1。检测卡片成员。
    ///
    ///
    /// 检测局内货币变动。
    /// 检测僵尸卡片成员并没有在接近真理背包（一人）,则检测僵尸待命（？）。
    /// 检测僵尸卡片成员接近真理背包（一人）,则开启，并且开始卡牌成员冷却时间。
    /// 每次冷却时间到期，则获取金额。
    /// </summary>

    
    private int Type;//1自动车间检测，2手动车间检测，卡片检测

    /// <summary>
    /// Set only when Born receives a tower; without it Trigger_TakeMoney does nothing.
    /// </summary>
    private AITower_InstancePort mtower;

    /// <summary>
    /// Seconds spent in Take since the last reset.
    /// </summary>
    private float stayTimer;
    /// <summary>
    /// The stayTimer value at the last charge, used to space charges 0.1 s apart.
    /// </summary>
    private float trigger_takeTImer;

    //车间层面自动检测
    private Transform mrange;
    private MultiText mrestCurrency_text;
    private float hp;
    /// <summary>
    /// Currency granted when the airdrop reaches its hero.
    /// </summary>
    private float currency_value;

    private AICheckState mstate;

    /// <summary>
    /// The hero the airdrop is flying toward.
    /// </summary>
    private AICardHero_InstancePort target;

    /// <summary>
    /// Time the current chase started; the speed grows from this moment.
    /// </summary>
    private float airdropFollow_starttime;
    
    //人
    private List<AICardHero_InstancePort> aICardHero_InstancePorts;

    /// <summary>
    /// With a tower the zone becomes type 2 and shows the tower's price; without one it becomes
    /// type 1.
    /// </summary>
    public void Born(AITower_InstancePort _tower,int _type)
    {
        aICardHero_InstancePorts = new List<AICardHero_InstancePort>();
        mrange = transform.Find("Canvas/range");
        mrestCurrency_text = transform.Find("Canvas/restbag/num").GetComponent<MultiText>();
        if (_tower != null)
        {
            mtower = _tower;
            Refresh_rest(_tower.Attr.Price);
            Type = 2;
        }
        else
        {
            Type = 1;
        }
    }

    /// <summary>
    /// Used for pickups: stores the amount to grant and starts the chase clock.
    /// </summary>
    public void Born(int _type,float _value)
    {
        aICardHero_InstancePorts = new List<AICardHero_InstancePort>();
        Type = _type;//默认都是空投
        currency_value = _value;
        airdropFollow_starttime = Time.time;
    }

    
    private void Update()
    {
        if (Type == 3)
        {
            Update_airdropFollow();
            return;
        }
        Update_EnterTimer();
    }
    //进入实例层面检测时间。真理道具类型
    private void Update_EnterTimer()
    {
        if (aICardHero_InstancePorts.Count <= 0) return;
        
        if (aICardHero_InstancePorts.Count > 0)
        {
            switch (mstate)
            {
                case AICheckState.Judge:
                    // Charging starts only when pull-up is active, the hero is alive and there is
                    // currency left.
                    if(InstancePortAIManager.Inst.isPullUp && aICardHero_InstancePorts[0].Hp>0f&& InstancePortProp.Inst.InstanceportCurrency > 0f) ChanageState(AICheckState.Take);
                    break;
                case AICheckState.Take:
                    // Drops back to Judge as soon as any start condition fails; ChanageState
                    // resets both timers.
                    if (!InstancePortAIManager.Inst.isPullUp || aICardHero_InstancePorts[0].Hp <= 0f ||InstancePortProp.Inst.InstanceportCurrency <= 0f) ChanageState(AICheckState.Judge);
                    stayTimer += Time.deltaTime;
                    // E.g. the first charge comes at stayTimer 1.0, the next at 1.1 or later, so
                    // at most one per frame. A successful Upgrade_TakeMoney resets both timers,
                    // which restarts the one-second wait.
                    if(stayTimer>=1f && stayTimer - trigger_takeTImer >= 0.1f)
                    {
                        Trigger_TakeMoney();
                        trigger_takeTImer = stayTimer;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Judge and None stop the spend sound, Take starts it if it is not already playing; every
    /// state resets both timers.
    /// </summary>
    private void ChanageState(AICheckState _state)
    {
        mstate = _state;
        switch (mstate)
        {
            case AICheckState.Judge:
            case AICheckState.None:
                SoundManager.Inst.PauseLevelLoopSound(SoundEffect.IExpendMoney.ToString());
                stayTimer = 0;
                trigger_takeTImer = 0;
                break;
            case AICheckState.Take:
                if (!SoundManager.Inst.IsPlayLevelCycleAmbientSound(SoundEffect.IExpendMoney.ToString()))
                {
                    SoundManager.Inst.PlayLevelLoopSound(SoundEffect.IExpendMoney.ToString(),SoundEffect.IExpendMoney);
                }
                stayTimer = 0;
                trigger_takeTImer = 0;
                break;
        }
    }
    
    private void Update_airdropFollow()
    {
        if (aICardHero_InstancePorts.Count <= 0) return;

        // A lost target is replaced by the first tracked hero, and the speed-up starts again from
        // zero.
        if (target == null || target.Tran == null)
        {
            target = aICardHero_InstancePorts[0];
            airdropFollow_starttime = Time.time;
        }

        // With still no valid target the currency is granted anyway and the drop leaves.
        if (target == null || target.Tran == null || transform == null)
        {
            InstancePortProp.Inst.ControlCurrency(currency_value, true);
            Exit();
            return;
        }
        
        var dir = (target.Tran.position - transform.position).normalized;
        // Speed is 10 × min(t, 2)² units per second, with t in seconds since the chase began: 10
        // at t = 1 and 40 from t = 2 on.
        transform.Translate(dir * Mathf.Pow(Mathf.Clamp(Time.time - airdropFollow_starttime, 0, 2), 2) * Time.deltaTime *
                            10);
        if (Vector3.Distance(transform.position,target.Tran.position) <= 0.5f)
        {
            InstancePortProp.Inst.ControlCurrency(currency_value, true);
            SoundManager.Inst.PlayButton(SoundEffect.SortingMachinePly);
            Exit();
        }
    }

    private void Trigger_TakeMoney()
    {
        if (mtower != null)
        {
            if (mtower.Upgrade_TakeMoney())
            {
                stayTimer = 0f;
                trigger_takeTImer = 0f;
            }
        }
    }

    public void Refresh_rest(float _rest)
    {
        mrestCurrency_text.text = _rest.ToString();
        
    }

    /// <summary>
    /// Airdrops are reset and returned to the drop pool for reuse; other zones stop the sound by
    /// switching to None and are then destroyed.
    /// </summary>
    public void Exit()
    {
        DebugGame.Log("check sound Exit");
        if (transform != null && gameObject != null)
        {
            if (Type == 3)
            {
                aICardHero_InstancePorts.Clear();
                Type = 3;
                currency_value = 0f;
                target = null;
                InstancePortAIManager.Inst.Instanceport_droppool.RecycleObj(gameObject);
            }
            else
            {
                DebugGame.Log("check sound Exit default");
                ChanageState(AICheckState.None);
                Destroy(gameObject);
            }
        }
    }
    
    //检测
    public void OnTriggerEnter(Collider _col)
    {
        // Reacts only to player heroes on layer 8; the list holds at most one hero, so a new
        // arrival replaces the previous one.
        if (_col.gameObject.layer == 8)
        {
            ColTools colTools = _col.GetComponent<ColTools>();
            if (colTools != null)
            {
                AICardHero_InstancePort aInstanceport = colTools.ai as AICardHero_InstancePort;
                if (aInstanceport != null && aInstanceport.isPlayer) //只检测我方走入
                {
                    aICardHero_InstancePorts.Clear();
                    aICardHero_InstancePorts.Add(aInstanceport);
                    DebugGame.LogYellow("check Add!!!" + aICardHero_InstancePorts.Count);
                    
                    
                    trigger_takeTImer = Time.time;
                    // An airdrop clears its target so it picks the newcomer on the next update;
                    // other zones start again from Judge.
                    if (Type == 3)
                    {
                        target = null;
                        return;
                    }
                    ChanageState(AICheckState.Judge);
                }
            }
        }
    }

    public void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == 8)
        {
            ColTools colTools = _col.GetComponent<ColTools>();
            if (colTools != null)
            {
                RemoveZombieAI(colTools.ai as AICardHero_InstancePort);
            }
        }
    }


    /// <summary>
    /// Acts only on the hero being tracked, and stops charging by switching to None.
    /// </summary>
    public void RemoveZombieAI(AICardHero_InstancePort _ai)
    {
        DebugGame.LogYellow("check remove!!!");
        //存在并且自身并不是真正的在攻击状态时//用于杀火线
        if (aICardHero_InstancePorts.Contains(_ai))
        {
            aICardHero_InstancePorts.Remove(_ai);
            ChanageState(AICheckState.None);
           
        }
    }
    
    
    
    private enum AICheckState
    {
        Judge, 
        Take,
        None
    }
}
