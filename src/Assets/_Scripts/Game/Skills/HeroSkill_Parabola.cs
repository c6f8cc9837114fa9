/*
 * Lobbed area skill: a BulletRemote added at Born carries the object to the target point and on
 * arrival calls Click, which stamps the landing time and applies the area effect through Range.
 * Range damages and tags zombies by skill id and records some in targetList. Update then ticks
 * damage on that list for ids 24 and 43 and calls Die once durationTime has passed since landing.
 * Die clears the tags Range set, returns the object to the pool and removes this component.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HeroSkill_Parabola : MonoBehaviour
{
    /// <summary>
    /// Zombies that later effects apply to: ids 23, 24 and 43 add every zombie found at landing, id
    /// 42 only those with Fun 1, and id 25 adds none.
    /// </summary>
    List<AIZombies> targetList = new List<AIZombies>();

    private Vector3 targetPos;
    private int id = 0;
    private float range = 0;

    private float atkNum = 0;

    //持续时间
    private float durationTime = 0;

    private bool isClick;
    private float clickT;

    private float clickCurrerT;

    private bool isMain;
    public void Born(Vector3 _targetPos, int _id, float _range, float _atkNum, float _durationTime,bool _isMain)
    {
        isMain = _isMain;
        targetPos = _targetPos;
        id = _id;
        range = _range;
        atkNum = _atkNum;
        durationTime = _durationTime;
        gameObject.AddComponent<BulletRemote>().Born(transform, isMain, _targetPos, delegate { Click(); }, true, false);
    }
    /// <summary>
    /// Same as the first Born, but _a runs on arrival before Click; a null _a is skipped.
    /// </summary>
    public void Born(Vector3 _targetPos, int _id, float _range,Action _a, float _atkNum, float _durationTime,bool _isMain)
    {
        isMain = _isMain;
        targetPos = _targetPos;
        id = _id;
        range = _range;
        atkNum = _atkNum;
        durationTime = _durationTime;
        gameObject.AddComponent<BulletRemote>().Born(transform, isMain, _targetPos, delegate { _a?.Invoke(); Click(); }, true, false);
    }
    private void Click()
    {
        isClick = true;
        clickCurrerT = clickT = TimeManager.TimeTime;
        Range();
    }

    private void Update()
    {
        if (isMain != (GameProp.Inst.FunModule == FunModuleEnum.Main))
        {
            return;
        }
        if (isClick)
        {
            // Duration counts from landing, not launch, because clickT is set in Click.
            if (TimeManager.TimeTime - clickT > durationTime)
            {
                Die();
                return;
            }

            switch (id)
            {
                case 24:
                case 43:
                    // Ticks about once a second: with durationTime 3.5, ticks fall near 1, 2 and 3
                    // seconds after landing, on top of the hit from Range. Zombies that can no
                    // longer be attacked are skipped but stay in the list.
                    if (TimeManager.TimeTime - clickCurrerT > 1)
                    {
                        clickCurrerT = TimeManager.TimeTime;
                        foreach (AIZombies ai in targetList)
                        {
                            if (AIManager.Inst.IsCanAtkAIZombie(ai))
                            {
                                ai.BeHurt(atkNum);
                            }
                        }
                    }
                    break;
            }
        }
    }

    private void Die()
    {
        // Undoes the attack tags applied in Range, only on zombies still attackable; ids 24 and 25
        // set no tag.
        switch (id)
        {
            case 23:
                foreach (AIZombies ai in targetList)
                {
                    if (AIManager.Inst.IsCanAtkAIZombie(ai))
                    {
                        ai.ChangeAtkTag(AtkZombieTagEnum.heroSkill23, false);
                    }
                }
                break;
            case 42:
                foreach (AIZombies ai in targetList)
                {
                    if (AIManager.Inst.IsCanAtkAIZombie(ai))
                    {
                        ai.ChangeAtkTag(AtkZombieTagEnum.chaos, false);
                    }
                }
                break;
            case 43:
                foreach (AIZombies ai in targetList)
                {
                    if (AIManager.Inst.IsCanAtkAIZombie(ai))
                    {
                        ai.ChangeAtkTag(AtkZombieTagEnum.heroSkill43, false);
                    }
                }
                break;
        }
        
        targetList = null;
        var bullet = gameObject.AddComponent<BulletRemote>();
        if (bullet != null)
        {
            Destroy(bullet);
        }
        ObjectPool.GetInstance().RecycleObj(gameObject);
        Destroy(gameObject.GetComponent<HeroSkill_Parabola>());
        DebugGame.Log("卡牌回收完毕" + id.ToString());
    }

    private void Range()
    {

        var colList = RangeDetector.Inst.Sphere(targetPos, range, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        DebugGame.Log("卡牌：产生技能效果" + id.ToString() + "  伤害" + atkNum.ToString() + "   范围" + range.ToString() + " 持续时间" +
                      durationTime.ToString() + " 找到个数" + colList.Count.ToString());
        // The clamp keeps the effect visible at least 1.5 s: durationTime 0.5 gives 1.5,
        // durationTime 4 stays 4.
        EffectManager.Inst.CreatEffect_HeroSkill("effect_" + id.ToString(), transform.position, Mathf.Clamp(durationTime,1.5f,durationTime));

        foreach (Transform tf in colList)
        {
            AIZombies ai = AIManager.Inst.GetTagetAIZombie(transform, tf, false);
            if (ai != null)
            {
                // Id 42 deals no damage; it only marks Fun 1 zombies as chaos.
                if (id != 42)
                {
                    ai.BeHurt(atkNum);
                }
                
                switch (id)
                {
                    case 23:
                        targetList.Add(ai);
                        ai.ChangeAtkTag(AtkZombieTagEnum.heroSkill23, true);
                        break;
                    case 24:
                        targetList.Add(ai);
                        break;
                    case 25:
                        // BeRigidity(3) is applied only to zombies whose Type is below 2.
                        if (ai.Type < 2)
                        { 
                            ai.BeRigidity(3);
                        }
                        break;
                    case 42:
                        if (ai.Fun == 1)
                        {
                            targetList.Add(ai);
                            ai.ChangeAtkTag(AtkZombieTagEnum.chaos, true);
                        }
                        break;
                    case 43:
                        targetList.Add(ai);
                        ai.ChangeAtkTag(AtkZombieTagEnum.heroSkill43, true);
                        break;
                }
            }
        }
    }
}
