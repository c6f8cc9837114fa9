/*
 * A zombie that flees once wounded. When its hp falls below half of HPMax, it runs back to its
 * spawn point at double speed and, on arriving, either leaves alive or dies. While it is fleeing,
 * the base update and the man-trigger handling are bypassed.
 */
using UnityEngine;

public class AIZombieRichMan : AIZombies
{
    private Vector3 initPos;
    private float runAwayHp;
    private bool isRunAway;
    protected override void OnBorn()
    {
        base.OnBorn();
        initPos = tran.position;
        // HPMax 100 gives a threshold of 50, so hp 49 triggers flight and hp 50 does not.
        runAwayHp = HPMax * 0.5f;
    }

    protected override void OnUpdate()
    {
        if (isRunAway)
        {
            if (state == State.Die)
            {
                // Reaching Die with hp left means the zombie escaped, so it exits instead of
                // playing the timed death.
                if (hp > 0)
                {
                    ChangeState(State.Exit);
                    Exit();
                    return;
                }
                else
                {
                    DieForTime();
                }
                return;
            }
            if (RigidityJudge()) return;
            if (moveNav.IsArrived)
            {
                moveNav.ChangeEndbleJump(false);

                if (hp > 0)
                {
                    // An escapee drops its treasureChest passive skill and gets a short dieT, and
                    // the Die branch above sends it out on the next frame.
                    skillListPassive.Remove(SkillEnum.treasureChest);
                    ChangeAnim(ZombieAnimType.idle);
                    dieT = 0.1f;
                }
                ChangeState(State.Die);

            }

            return;
        }

        base.OnUpdate();
    }

    protected override float OnBeHurt(float _damage)
    {
        // hp is read before base.OnBeHurt is called, and isRunAway makes this switch happen only
        // once.
        if (!isRunAway && hp < runAwayHp && hp > 0)
        {
            isRunAway = true;
            moveNav.ChangeTarget(initPos);
            ChangeState(State.Run);
            ChangeAnim(ZombieAnimType.run);
            speed *= 2;
            ChangeSpeed();
        }
        return base.OnBeHurt(_damage);
    }

    protected override void OnDieCommon()
    {
        ChangeAnim(ZombieAnimType.die);
        if (hp <= 0)
            EffectManager.Inst.CreatEffect("zombieDie", tran.position, 2);
        vertexUI.gameObject.SetActive(false);
        OnDieCommonAll();
    }
    protected override void OnManTriggerEnter(Collider _col)
    {
        if (!isRunAway) base.OnManTriggerEnter(_col);
    }
}
