/*
 * Chain projectile that homes on a zombie at 0.5 units per frame, hits it when within 1 unit, then
 * jumps to another zombie near the one just hit. Born supplies the first target and stats, Update
 * moves, Click damages and retargets through Range, and Die returns the object to the pool.
 */
using UnityEngine;


public class HeroSkill_Chain : MonoBehaviour
{
    private int id = 0;

    private float range = 0;

    private float atkNum = 0;

    private int clickNum = 0;

    private AIZombies targetAI;
    private bool isMain;

    public void Born(AIZombies _targetAI, int _id, float _range, float _atkNum, bool _isMain)
    {
        isMain = _isMain;
        targetAI = _targetAI;
        id = _id;
        range = _range;
        atkNum = _atkNum;
    }

    private void Update()
    {
        // Runs only while the current module agrees with the Main flag given at Born, so a skill
        // made for one mode freezes in the other.
        if (isMain != (GameProp.Inst.FunModule == FunModuleEnum.Main))
        {
            return;
        }
        if (targetAI != null)
        {
            Vector3 pos = targetAI.Tran.position;
            transform.LookAt(pos);
            transform.Translate(Vector3.forward * 0.5f);
            if (Vector3.Distance(transform.position, pos) < 1)
            {
                Click();
            }
        }
        else Die();
    }

    private void Click()
    {
        clickNum++;
        targetAI.BeHurt(atkNum);
        // clickNum is raised before this check, so the sixth hit ends the chain.
        if (clickNum > 5)
        {
            Die();
            return;
        }

        if (!Range())
        {
            Die();
        }
    }

    private void Die()
    {
        ObjectPool.GetInstance().RecycleObj(gameObject);
        Destroy(gameObject.GetComponent<HeroSkill_Chain>());
    }

    private bool Range()
    {
        var targetList = RangeDetector.Inst.Sphere(targetAI.Tran.position, range, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        foreach (Transform tf in targetList)
        {
            // Only the zombie just hit is excluded, so the first other zombie the sphere query
            // returns becomes the next target.
            AIZombies ai = AIManager.Inst.GetTagetAIZombie(transform, tf, true);
            if (ai != null && ai != targetAI)
            {
                targetAI = ai;
                return true;
            }
        }
        
        return false;
    }
}
