/*
 * A pooled skill object bombs random points for nine strikes, damaging zombies near each one, and
 * then recycles itself. Born sets the radius, damage and mode flag and starts the timer. Update
 * fires one strike every 0.3 seconds of TimeManager time. The tenth tick recycles the object
 * instead of striking.
 */
using UnityEngine;

public class HeroSkill_Bomber : MonoBehaviour
{
    private float range = 0;

    private float atkNum = 0;

    private float clickCurrerT;

    private int clickNum = 0;
    private bool isMain;

    public void Born(float _range, float _atkNum,bool _isMain)
    {
        range = _range;
        atkNum = _atkNum;
        isMain = _isMain;
        // Starting the timer here makes the first strike land about 0.3 seconds after spawning
        // rather than at once.
        clickCurrerT = TimeManager.TimeTime;
    }

    private void Update()
    {
        // A skill born with isMain true runs only in Main mode, and one born with false runs only
        // outside it.
        if (isMain != (GameProp.Inst.FunModule == FunModuleEnum.Main))
        {
            return;
        }
        if (TimeManager.TimeTime - clickCurrerT > 0.3f)
        {
            clickCurrerT = TimeManager.TimeTime;
            clickNum++;
            // clickNum values 1 to 9 strike, and 10 ends the skill.
            if (clickNum < 10)
            {
                Range();
            }
            else Die();
        }
    }

    private void Range()
    {
        Vector3 pos = GetZombiesTran();
        transform.position = pos;
        var targetList = RangeDetector.Inst.Sphere(pos, range, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        EffectManager.Inst.CreatEffect_HeroSkill("effect_" +23.ToString(), pos);

        foreach (Transform tf in targetList)
        {
            AIZombies ai = AIManager.Inst.GetTagetAIZombie(transform, tf,false);
            if (AIManager.Inst.IsCanAtkAIZombie(ai))
            {
                ai.BeHurt(atkNum);
            }
        }
    }

    private Vector3 GetZombiesTran()
    {
        // With no target, or in another mode, the bomb strikes the world origin.
        Vector3 pos = Vector3.zero;

        switch (GameProp.Inst.FunModule)
        {
            case FunModuleEnum.Main:
                var posList = MapManager.Inst.path.Find("zombie/bombingPoint");
                pos = posList.GetChild(Random.Range(0, posList.childCount)).position;
                    break;
            case FunModuleEnum.Checkpoint:
                    var list = CheckpointAIManager.Inst.ZombiesList;
                    if (list.Count > 0)
                        pos = list[Random.Range(0, list.Count)].Tran.position;
                    break;
            case FunModuleEnum.Explore:
                var expList = ExploreAIManager.Inst.GetActivationAIZombies();
                if (expList != null && expList.Count > 0)
                {
                    pos = expList[Random.Range(0, expList.Count)].Tran.position;
                }
                break;
        }

        return pos;
    }

    private void Die()
    {
        ObjectPool.GetInstance().RecycleObj(gameObject);
        // Removing this component stops Update from ticking on the pooled object.
        Destroy(gameObject.GetComponent<HeroSkill_Bomber>());
    }
}
