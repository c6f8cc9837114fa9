/*
 * A land mine that arms when any collider enters its trigger, with no zombie or game-state check.
 * About 0.2 seconds later it hits every valid zombie within Config.mineRange and removes itself.
 * It shows the explosion effect only when it left by blowing up.
 */
using UnityEngine;
/// <summary>
/// 地雷
/// </summary>
public class AIExplosiveMines : AIRoadblockBasic_Checkpoint
{
    private State state = State.born;
    private float colTime = 0;
    protected override void OnBorn()
    {
        base.OnBorn();
        // The marker's x and z are the blast diameter, 2 * mineRange, flattened to 0.1 in height.
        Vector3 ve3 = Vector3.one * Config.mineRange * 2;
        ve3.y = .1f;
        tran.Find("show").localScale = ve3;
    }
    /// <summary>
    /// 碰撞进入
    /// </summary>
    /// <param name="_col"></param>
    public override void OnTriggerEnter(Collider _col)
    {
        // Once armed, later entries do not restart the fuse.
        if (state == State.col)
        {
            return;
        }
        DebugGame.Log("进入地雷碰撞，创建闪烁危险特效" + tran.position.ToString() +"  " + _col.transform.position.ToString() +"  "+ Vector3.Distance(tran.position, _col.transform.position).ToString());
        state = State.col;
        colTime = TimeManager.TimeTime;
    }
    protected override void OnUpdate()
    {
        // State changes to boom before Exit, so this block runs once and OnExit knows to show the
        // explosion.
        if (state == State.col && TimeManager.TimeTime - colTime > .2f)
        {
            //创建爆炸特效
            DebugGame.Log("创建爆炸特效");
            foreach (Transform trans in RangeDetector.Inst.Sphere(this.tran, Config.mineRange, LayerMask.GetMask(new string[] { GameLayer.Zombie.ToString() })))
            {
                // GetTagetAIZombie drops colliders without ColTools and zombies that are dead or
                // rebel.
                AIZombiesCheckoint ai = GetTagetAIZombie(trans);
                if (ai != null)
                {
                    ai.BeExplosiveMines();
                }
            }
            state = State.boom;
            Exit();
        }
    }
    protected override void OnExit()
    {
        DebugGame.Log("地雷退出爆炸");
        // A mine removed without exploding leaves no effect.
        if (state == State.boom)
        {
            EffectManager.Inst.CreatEffect("box", Tran.position, 1.5f);
        }
        base.OnExit();
    }
    private enum State
    {
        born,
        col,
        boom
    }
}
