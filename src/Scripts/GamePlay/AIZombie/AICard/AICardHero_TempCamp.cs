/*
 * Runs a card hero defending a fixed spot in the temporary camp. Its attack and health are derived
 * from the camp manager's tower strength and the card's order. Each Update ticks its attack skills
 * while in Atk, and leashes the card back to atkInitPos when it or its target strays too far.
 * Death passes straight through Die into Exit, which ends skills and hides the card. Recover and
 * StartGame reset it for another round.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 临时营地卡牌占位AI
/// </summary>
public class AICardHero_TempCamp : AICardHero
{
    /// <summary>
    /// 卡牌序列值
    /// </summary>
    int coordinateIndex;
    /// <summary>
    /// These read config and manager values on every access, so stats follow the current tower
    /// totals when RefreshCardStats runs.
    /// </summary>
    private float EiboldAtk { get { return TempCampProp.Inst.config.TCCardEiboldAtk; } }
    private float maximumTurretStrength { get { return TempCampAIManager.Inst.MaxTowerStrength; } }
    private float totalTowerStrength { get { return TempCampAIManager.Inst.TotalTowerStrength; } }
    private float totalTowerStrengthSpecial { get { return TempCampAIManager.Inst.TotalTowerStrengthSpecial; } }

    public int CoordinateIndex { get => coordinateIndex; }

    public void SetCoordinateIndex(int _coordinateIndex, Vector3 vector3)
    {
        coordinateIndex = _coordinateIndex;
        if (tran != null)
        {
            tran.position = vector3;
        }
        // The home point for leashing and Recover moves with each new coordinate.
        atkInitPos = Tran.position;
    }

    protected override void OnBorn()
    {
        isMain = false;
        // Home is taken before the common setup runs. Order comes from the card's HeroAttribute
        // entry.
        atkInitPos = Tran.position;
        OnBornCommon();
        HeroAttribute model = CardManage.Inst.HeroDic[cardID];
        order = model.order;
        RefreshCardStats();
    }

    public void RefreshCardStats()
    {
        // Example: strength 1000, order 2, AtkBasic 50, EiboldAtk 100 give atk 1000 × 1.2 × 50 /
        // 100 = 600. With HPBasic 200 and magnification 1.5, hpMax is 600 × 4 × 1.5 = 3600. hp is
        // refilled to full.
        atk = totalTowerStrengthSpecial * (1 + order * 0.1f) * cardTable.AtkBasic / EiboldAtk;
        hpMax = atk * (cardTable.HPBasic / cardTable.AtkBasic) * TempCampProp.Inst.config.TCCardHPMagnification;
        hp = hpMax;
        hpMaxFx = 1 / hpMax;
       
        foreach (var item in skillListAtk)
        {
            item.Upgrad(this.order);
        }
        ChangeHpUI();
        DebugGame.LogError("卡牌属性：ATK:" + atk + " HPMAX" + hpMax + " 炮塔强度" + totalTowerStrengthSpecial + " 阶级" + order + " 基础攻击值" + cardTable.AtkBasic + " 基础生命值" +
            cardTable.HPBasic);
    }

    public void CardDownarray()
    {
        // −1 marks the card as holding no coordinate slot.
        coordinateIndex = -1;
        if (vertexUI != null)
        {
            vertexUI.gameObject.SetActive(false);
        }
        ChangeBehavior(CardBehaviorEnum.array);
    }

    protected override void ChangeState(EmployeeActivityEnum _state, bool bolt = false)
    {
        DebugGame.Log("活动英雄"+cardID+"状态"+_state);
        ChangeState();
        wu = _state;
        // There is no Work case. Other values are only stored in wu.
        switch (wu)
        {
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
            case EmployeeActivityEnum.Die:
                if (!isDie)
                {
                    MyStateManager.TranslateTo<StateDie>(this);
                }
                break;
            case EmployeeActivityEnum.Exit:
                MyStateManager.TranslateTo<StateExit>(this);
                break;
        }
    }

    protected class StateAtk : IStateAI
    {
        private AICardHero_TempCamp ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_TempCamp;
            ai.SpecialHandling_Attack(true);
        }

        public override void OnExit()
        {
            DebugGame.Log("活动英雄离开活动战斗状态");
            // Leaving combat switches the card out of its attack routine through
            // RunAtkOrDaily(false).
            ai.RunAtkOrDaily(false);
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (ai.IsRigidity)
            {
                return;
            }
            ai.AtkUpdate();
        }
    }


    protected class StateDie : IStateAI
    {
        private AICardHero_TempCamp ai;
        float time;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_TempCamp;
            time = TimeManager.TimeTime;
            // Death goes straight on to Exit within the same entry.
            ai.ChangeState(EmployeeActivityEnum.Exit);
        }

        public override void OnExit()
        {

        }

        public override void OnFixedUpdate()
        {
        }
    }

    protected class StateExit : IStateAI
    {
        private AICardHero_TempCamp ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_TempCamp;
            // Skills end before the card and its UI are hidden. Unlike Exit, nothing is destroyed.
            ai.OnDie();
            ai.OnExit();
        }
    }

    public void Exit()
    {
        Tran.gameObject.SetActive(false);
        DebugGame.LogError("活动英雄离场" + tran.name);
        GameObject.Destroy(Tran.gameObject);
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
    }

    protected override void OnDie()
    {
        foreach (var item in skillListAtk)
        {
            item.Exit();
        }
        // The card with ID 21 also has its special skill switched off.
        if (ID == 21)
        {
            Skill21Switch(false);
        }
    }

    protected override void OnExit()
    {
        Tran.gameObject.SetActive(false);
        vertexUI.gameObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// 回到初始位置
    /// </summary>
    public void Recover()
    {
        DebugGame.Log("活动英雄复原" + cardID);
        // Outside a running game, a non-idle card is set idle first and its nav jumping turned
        // off. It is then restored to full hp at home.
        if (TempCampManage.Inst.GameState != ProcessStateAug.Run&&currentAnim!= AnimType.idle)
        {
            CardChangeAnim(AnimType.idle, false);
            if (moveNav != null)
            {
                moveNav.ChangeEndbleJump(false);
            }
        }

        targetAI = null;
        hp = HPMax;
        Tran.position = atkInitPos;
        Tran.gameObject.SetActive(true);
        vertexUI.gameObject.gameObject.SetActive(false);
        CardChangeAnim(AnimType.attackIdle, false);
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartGame()
    {
        DebugGame.Log("活动英雄开始游戏_" + id);
        isSkill = false;
        IsRest = false;
        isDie = false;
        targetAI = null;
        // findTime set to now lets Spotting search on the next tick, because it requires a
        // strictly later time.
        findTime = TimeManager.TimeTime;
        hp = HPMax;
        ClearStrike();
        ChangeState(EmployeeActivityEnum.Atk);
    }

	/// <summary>
	/// 特殊处理
	/// </summary>
	protected override void OnUpdate()
    {
        if (wu == EmployeeActivityEnum.Die)
        {
            return;
        }
        Rigidity();
        FixedH();
        // In Atk this ticks skills rather than pathing.
        if (wu == EmployeeActivityEnum.Atk)
        {
            FindWayAtk();
        }
        if (moveNav != null)
        {
            IsOutRange();
        }
        //备用转动方向
        if (TempCampManage.Inst.GameState == ProcessStateAug.Run && 
            targetAI == null && Vector3.Distance(tran.position, atkInitPos) < 0.1f)
        {
            CardChangeAnim(AnimType.attackIdle, false);
        }
    }

    /// <summary>
    /// 是否超出范围
    /// </summary>
    void IsOutRange()
    {
        // The target leash is measured from home. With spottingLen 5 and AtkRange 1.5, a target
        // past 6.5 is dropped and the card walks home. The card itself is pulled back once it is
        // past 5 from home.
        if (targetAI != null && targetAI.Tran != null && GetTargetAIIsOutRange(targetAI.Tran))
        {
            targetAI = null;
            if (!moveNav.IsAgent)
            {
                moveNav.ChangeEnable(true);
            }
            moveNav.ChangeTarget(atkInitPos);
        }
        else if (GetThisAIIsOutRange())
        {
            if (!moveNav.IsAgent)
            {
                moveNav.ChangeEnable(true);
            }
            moveNav.ChangeTarget(atkInitPos);
        }
    }

    /// <summary>
    /// 目标是否超过范围
    /// </summary>
    /// <param name="_tartran"></param>
    /// <returns></returns>
    private bool GetTargetAIIsOutRange(Transform _tartran)
    {
        float atkRange = spottingLen + AtkRange;
        return Vector3.Distance(_tartran.position, atkInitPos) > atkRange;
    }

    /// <summary>
    /// 主角是否超出范围
    /// </summary>
    /// <returns></returns>

    private bool GetThisAIIsOutRange()
    {
        return Vector3.Distance(tran.position, atkInitPos) > spottingLen;
    }

    /// <summary>
    /// 检测目标 通过检测对应区域的 怪物
    /// 目标 有多个 优先级高的优先 同级优先攻击距离最短
    /// </summary>
    public override void Spotting(bool _isWall = false)
    {

        if (TimeManager.TimeTime > findTime)
        {
            // Searches at most every 0.25 s. When nothing qualifies, the current target is kept.
            findTime = TimeManager.TimeTime + 0.25f;
            List<Transform> detectorObjs = RangeDetector.Inst.Sphere(Tran, spottingLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            AIZombies _tempAIAim = null;
            int _atkLv = 0;
            float _dis = float.MaxValue;
            foreach (var item in detectorObjs)
            {
                AIZombies _aiTemp = AIManager.Inst.GetTagetAIZombie(Tran, item, _isWall);
                if (_aiTemp != null && _aiTemp.AtkTag != AtkZombieTagEnum.noOrdinary && !_aiTemp.IsRebel)
                {
                    // While a live target exists, only candidates inside the home leash are
                    // considered.
                    if (targetAI == null || targetAI.Tran == null || !GetTargetAIIsOutRange(_aiTemp.Tran) )
                    {
                        float colm = Vector3.Distance(Tran.position, _aiTemp.Tran.position);
                        int atkLv = 1;
                        // Level 4 goes to zombies tagged beingAssisted, or whose Type fits this
                        // card (isNormal with Type 0, isBoss with Type > 0). Level 3 goes to those
                        // in the strike lists, and level 1 to the rest. A level 3 zombie at 6 m
                        // beats a level 1 zombie at 2 m; equal levels go to the nearest.
                        if (_aiTemp.AtkTag == AtkZombieTagEnum.beingAssisted || (isNormal && _aiTemp.Type == 0) || (isBoss && _aiTemp.Type >0))
                        {
                            atkLv = 4;
                        }
                        else if (strikeManRemote.Contains(_aiTemp) || strikeManMelee.Contains(_aiTemp))
                        {
                            atkLv = 3;
                        }
                        if (atkLv > _atkLv || (atkLv == _atkLv && colm < _dis))
                        {
                            _tempAIAim = _aiTemp;
                            _atkLv = atkLv;
                            _dis = colm;
                        }
                    }
                }
                
            }
            if (_tempAIAim != null)
            {
                targetAI = _tempAIAim;
            }
        }
    }

    protected override void FindWayAtk()
    {
        foreach (var item in skillListAtk)
        {
            item.Update();
        }
    }
}
