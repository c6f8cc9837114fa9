/*
 * Hero-side summoned unit built on AICardHero. GetAISummon binds it to a scene object with a
 * ColTools link, a placeholder card table and a UI vertex; ImmediateEffect_34 or
 * ImmediateEffect_35 then makes it a stationary decoy that mocks zombies or a moving clone of the
 * casting hero. Both start a DOTween timer that calls OnDie after the skill's Duration unless the
 * unit already died, and OnDie applies the per-id ending, returns the vertex and destroys the
 * object. StateAtk drives the clone's searching and attacking.
 */
using DG.Tweening;
using UnityEngine;

public class HeroSkill_Summon : AICardHero
{
    /// <summary>
    /// Selects the behaviour in OnDie and OnTriggerEnter: 34 is the decoy, 35 the clone; 0 until an
    /// ImmediateEffect call.
    /// </summary>
    public int skillID=0;
    
    TCardSkill cardSkill;

    /// <summary>
    /// Set in OnDie so the Duration timer does not run OnDie a second time when the unit was killed
    /// earlier.
    /// </summary>
    bool die = false;
    
    public override void ControlMoveAI(bool _isOpen)
    {
        moveNav.ChangeEnable(_isOpen);
    }

    /// <summary>
    /// Must run before OnDie, which returns the vertexUI taken here.
    /// </summary>
    public void GetAISummon(GameObject _obj)
    {
        tran = _obj.transform;
        id = -1;
        if (colTools != null)
        {
            Destroy(colTools);
            colTools = null;
        }
        colTools = tran.gameObject.AddComponent<ColTools>();
        colTools.Born(this);
        cardTable = new TCard();
        cardTable.Fun = 1;
        vertexUI = UIProp.Inst.GetVertex(1, Tran,2);
    }

    public void ImmediateEffect_34(AICardHero _ai,TCardSkill _cardSkill,float _atkNum)
    {
        skillID = 34;
        cardSkill = _cardSkill;
        atk = _atkNum;
        // Decoy health is a fifth of the caster's: HPMax 500 gives hp 100 and hpMaxFx 0.01.
        hp = hpMax = _ai.HPMax * 0.2f;
        hpMaxFx = 1.0f / hpMax;
        if (colTools != null)
        {
            Destroy(colTools);
            colTools = null;
        }
        colTools = tran.gameObject.AddComponent<ColTools>();
        colTools.ai = this;
        // The radius 2 capsule becomes the trigger zone that mocks zombies; OnDie's release and
        // damage query uses the same radius 2.
        tran.GetComponent<CapsuleCollider>().radius = 2;
        tran.GetComponent<CapsuleCollider>().enabled = true;

        var seq = DOTween.Sequence();
        seq.AppendInterval(_cardSkill.Duration);
        seq.AppendCallback( () =>
        {
            if (!die)
            {
                OnDie();
            }
        });
    }

    public void ImmediateEffect_35(AICardHero _ai,TCardSkill _cardSkill, float skillNum)
    {
        skillID = 35;
        // Clone stats scale with skillNum: skillNum 0.5 with a caster of HPMax 400 and AtkNum 60
        // gives hp 200 and atk 30; range, attack interval and speed are copied unchanged.
        hp = hpMax = _ai.HPMax * skillNum;
        hpMaxFx = 1.0f / hpMax;
        atk = _ai.AtkNum * skillNum;
        atkRange = _ai.AtkRange;
        atkSpd = _ai.FinalAtkInterval;
        speed = _ai.Speed;
        
        moveAI = Tran.gameObject.AddComponent<MoveAI>();
        moveAI.moveSpeed = Speed;
        
        moveNav = Tran.gameObject.AddComponent<MoveAI_Nav>();
        moveNav.Born(_ai.IsMain);
        moveNav.ChangeSpeed(Speed);
        moveNav.ChangeEnable(true);
        
        // A fresh state manager starts in None; StateAtk is entered only when ChangeState receives
        // Atk.
        MyStateManager = new IStateManager();
        ChangeState(EmployeeActivityEnum.None);

        var seq = DOTween.Sequence();
        seq.AppendInterval(_cardSkill.Duration);
        seq.AppendCallback( () =>
        {
            if (!die)
            {
                OnDie();
            }
        });
    }

    protected override void OnDie()
    {
        die = true;
        switch (skillID)
        {
            case 34:
                // Releases each zombie within 2 of the decoy and hits it with the decoy's atk
                // through DelayedHarmMonomer.
                var targetList = RangeDetector.Inst.Sphere(tran,2, LayerMask.GetMask(GameLayer.Zombie.ToString()));
                foreach (Transform tf in targetList)
                {
                    ColTools tools = tf.GetComponent<ColTools>();
                    if (tools == null)
                    {
                        break;
                    }

                    AIZombies _ai = tools.ai as AIZombies;
                    if (_ai == null)
                    {
                        break;
                    }
                    _ai.IsMockedRemove();
                    DelayedHarmMonomer(true,_ai, atk,DamageSource.Hero);
                }
                break;
            case 35:
                Destroy(moveNav);
                break;
        }
        UIProp.Inst.RecycleVertex(1,vertexUI.gameObject);
        base.OnDie();
        // Destroys the whole summoned object after base cleanup, so none of it is pooled.
        Destroy(tran.gameObject);
        
    }

    public override void OnTriggerEnter(Collider other)
    {
        switch (skillID)
        {
            case 34:
                if (other.gameObject.layer == 10)
                {
                    ColTools tools = other.transform.GetComponent<ColTools>();
                    if (tools == null)
                    {
                        return;
                    }

                    AIZombies ai = tools.ai as AIZombies;
                    if (ai == null)
                    {
                        return;
                    }
                    ai.IsMocked(tran.transform.position,this);
                }
                break;
        }

    }

    /// <summary>
    /// Empty: zombies leaving the decoy stay mocked; the only release in this class is in OnDie.
    /// </summary>
    public override void OnTriggerExit(Collider other)
    {
    }

    protected override void ChangeState(EmployeeActivityEnum _state,bool bolt=false)
    {
        ChangeState();
        wu = _state;
        DebugGame.Log("~~~~~~~~~~" + wu.ToString());
        switch (wu)
        {
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
        }
    }

    protected class StateAtk:IStateAI
    {
        HeroSkill_Summon ai;

        float findTime;
        
        float spottingTime;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as HeroSkill_Summon;
        }
        
        private void Atk()
        {
            if (ai.targetAI == null)
            {
                // Without a target the clone wanders: every 3 s it heads to a random path point
                // named 7, 8 or 9 (Random.Range excludes 10) in targetRoom.
                if (TimeManager.TimeTime - spottingTime > 3)
                {
                    spottingTime = TimeManager.TimeTime;
                    Vector3 pos = MapManager.Inst.GetPathPos(Random.Range(7, 10).ToString(), ai.targetRoom);
                    ai.moveNav.ChangeTarget(pos);
                }

                // Every 0.3 s it scans AtkRange plus volume for non-rebel zombies. In normal mode
                // a Type 0 zombie is taken at once, else the last other zombie found; outside
                // normal mode the scan stops at the first zombie IsTagetAIZombie accepts.
                if (TimeManager.TimeTime - findTime > 0.3f)
                {
                    findTime = TimeManager.TimeTime;
                    var targetList =
                        RangeDetector.Inst.Sphere(ai.Tran, ai.AtkRange + ai.volume, LayerMask.GetMask(GameLayer.Zombie.ToString()));
                    AIZombies _ai = null;
                    foreach (Transform tf in targetList)
                    {
                        AIZombies ai1 = AIManager.Inst.GetTagetAIZombie(ai.Tran, tf,true);
                        if (ai1 != null && !ai1.IsRebel)
                        {
                            if (ai.isNormal)
                            {
                                if (ai1.Type == 0)
                                {
                                    ai.targetAI = ai1;
                                    return;
                                }
                                _ai = ai1;
                            }
                            else
                            {
                                if (ai.IsTagetAIZombie(tf))
                                {
                                    break;
                                }
                            }
                        }
                    }

                    if (ai.isNormal && _ai != null)
                    {
                        ai.targetAI = _ai;
                    }
                }
            }
            else
            {
                ai.AtkEnemy();
            }
        }

        private AIZombies GetBossTarget()
        {
            AIZombies target = null;
            var targetList = RangeDetector.Inst.Sphere(ai.Tran, ai.AtkRange, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            foreach (Transform tf in targetList)
            {
            }
            return target;
        }

        public override void OnFixedUpdate()
        {
            // Skips the frame when the unit's Main flag differs from the current module.
            if (ai.IsMain != (GameProp.Inst.FunModule == FunModuleEnum.Main))
            {
                return;
            }
            if (ai != null)
            {
                Atk();
            }
        }
    }
}
