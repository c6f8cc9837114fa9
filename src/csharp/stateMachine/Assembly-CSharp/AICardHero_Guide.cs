/*
 * A tutorial hero card born with fixed stats (level 1, attack range 5, 30000 hp) that targets the
 * guide's boss zombie. StateAtk runs AtkPrepare once, which sets the walk target and moveState 1.
 * AtkUpdate then waits for arrival, stops navigation, sets moveState 2 and tells the boss to
 * attack, after which AtkEnemy strikes whenever IsAtkTime allows. At hour 6 the hero switches to
 * StateExit, which calls Die and Exit 2.5 seconds later.
 */
using UnityEngine;

public class AICardHeroGuide : AICardHero
{
    /// <summary>
    /// 0 before preparation, 1 while walking to the spot, 2 once in position and fighting.
    /// </summary>
    int moveState;
    protected override void OnBorn()
    {
        base.OnBorn();
        Upgrade(new HeroAttribute(id) { level = 1, order = 0 });
        ChangeState(EmployeeActivityEnum.Atk, false);
        ChangeSkin(true);
        atkRange = 5;
        hp = hpMax = 30000;
        // The reciprocal of max hp is cached right after hp is overwritten.
        hpMaxFx = 1 / hpMax;
        DebugGame.LogColor("卡牌引导出生" + hp + "   " + atkRange, 3);
        ControlStrike(GuideManager.Inst.zombieBoss,true);
    }
    public override void AtkUpdate()
    {
        if (moveState == 1)
        {
            if (moveNav.IsArrived)
            {
                moveNav.ChangeEnable(false);
                moveState = 2;
                GuideManager.Inst.zombieBoss.MoveAtk();
            }
            return;
        }
        // The hero faces a fixed point on every update outside the walking phase, until an attack
        // turns it toward the target.
        Tran.LookAt(new Vector3(2f, 0.08f, 122f));
        if (isSkill)
        {
            return;
        }
        AtkEnemy();
    }
    public void CloseBody()
    {
        if (tran != null)
        {
            foreach (Transform item in tran)
            {
                item.gameObject.SetActive(false);
            }
        }

        vertexUI.gameObject.SetActive(false);
    }
    public void AtkEnemy()
    {
        // The target's height is flattened to the hero's so that LookAt only rotates horizontally.
        // The target is read before the moveState check.
        Vector3 tarpos = targetAI.Tran.position;
        tarpos.y = Tran.position.y;

        if (moveState != 2)
        {
            return;
        }
        if (IsAtkTime())
        {
            Tran.LookAt(tarpos);
            // AttackType picks which of the two attack animations plays.
            if (AttackType())
            {
                CardChangeAnim(AnimType.attack);
            }
            else
            {
                CardChangeAnim(AnimType.attack1);
            }
            PlaySoundCardMelee();
            DelayedHarmMonomer(false, targetAI, 1);
        }
    }
    protected override void ChangeState(EmployeeActivityEnum _state, bool bolt = false)
    {
        ChangeState();
        wu = _state;
        switch (wu)
        {
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
            case EmployeeActivityEnum.Exit:
                MyStateManager.TranslateTo<StateExit>(this);
                break;
        }
        // Walk speed is set for every state other than Atk.
        SetWalkSpeed(wu != EmployeeActivityEnum.Atk);
    }
    public override void HourToBroadcast(float _h)
    {
        base.HourToBroadcast(_h);

        // Hour 6 ends the tutorial fight and starts the exit.
        if (_h == 6)
        {

            ChangeState(EmployeeActivityEnum.Exit);
        }
    }
    protected override void OnExit()
    {
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
        AIManager.Inst.ControlHumanList(this, false, false);

        // The UI is recycled and the hero unregistered from the human list before the object is
        // destroyed.
        GameObject.Destroy(tran.gameObject);
    }
    protected class StateAtk : IStateAI
    {
        private AICardHeroGuide ai;
        //0 站立 1 休息 2 攻击
        private int state;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHeroGuide;
            // Clearing the flag makes the first fixed update run AtkPrepare exactly once.
            ai.isEnterState = false;
            ai.ChangeSkin(true);
            ai.IsSame();
            DebugGame.Log(ai.tran.name + "引导卡牌开始战斗" + ai.targetRoom + "  " + ai.workRoom + "  " + ai.endStr);
        }

        private void AtkPrepare()
        {
            ai.isEnterState = true;
            ai.CardChangeAnim(AnimType.run);
            ai.atkInitPos = new Vector3(-1.3f, 0.083f, 122);
            ai.moveNav.ChangeTarget(ai.atkInitPos);
            ai.moveState = 1;
            ai.RunAtkOrDaily(true);
            ai.targetAI = GuideManager.Inst.zombieBoss;
            // Preparation switches directly to the attack sub-state, skipping Idle.
            ChangeState((int)HeroState.Atk);
        }
        private void Atk()
        {
            // At zero hp the hero moves to Rest, which is empty, so it stays inert until the state
            // is left.
            if (ai.hp <= 0)
            {
                //状态修改：进入死亡
                ai.isRigidity = false;
                ai.targetAI = null;
                ai.ClearStrike();
                ChangeState((int)HeroState.Rest);
                return;
            }
            //僵直中不执行动画
            ai.Rigidity();
            ai.FixedH();
            //挨打后正在播放僵直动画不执行AI动作
            if (ai.IsRigidity || ai.controlState != unFunctionState.NoControl)
            {
                return;
            }
            ai.AtkUpdate();
        }
        private void Rest()
        {
        }

        private void Idle()
        {
            ai.RunAtkOrDaily(true);
            ai.CardChangeAnim(AnimType.attackIdle);
            ChangeState((int)HeroState.Atk);
        }

        //改变状态
        private void ChangeState(int _state)
        {
            DebugGame.Log("战斗卡牌切换状态" + _state);
            state = _state;
            // The inner state number is changed first, then the outer AI's parameterless
            // ChangeState is called.
            ai.ChangeState();
        }

        //退出状态
        public override void OnExit()
        {
            DebugGame.Log("离开");
            ai.SpecialHandling_Attack(false);
            ai.RunAtkOrDaily(false);
            ai.ClearStrike();
            ai.SetWalkSpeed(true);
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (!ai.isEnterState)
            {
                AtkPrepare();
                return;
            }
            switch (state)
            {

                case (int)HeroState.Idle:
                    Idle();
                    break;
                case (int)HeroState.Rest:
                    Rest();
                    break;
                case (int)HeroState.Atk:
                    Atk();
                    break;
            }
        }

    }
    protected class StateExit : IStateAI
    {
        private float time = float.MaxValue;
        private AIHuman ai;
        bool isDie;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIHuman;
            // Uses Unity's Time.time rather than TimeManager, and the isDie flag ensures Die and
            // Exit run only once.
            time = Time.time + 2.5f;

        }

        public override void OnFixedUpdate()
        {
            if (Time.time > time && !isDie)
            {
                isDie = true;
                ai.Die();
                ai.Exit();
            }
        }
    }
}
