/*
 * A pooled projectile that, once Born is called, tweens straight to a point half a unit above the
 * target's position at the current speed. After the travel time it sits at that point, damages
 * each Human-layer object within radius 1 whose ColTools links to an AICardHero_InstancePort, adds
 * an effect if its name contains "Xuli", and returns to the pool. ChangeSpeed must come before
 * Born to change the travel time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BulletTwo : MonoBehaviour
{
    // 移动速度
    float speed = 2f;// 60/s
    Vector3 need_direction; // 飞行方向
    private float verticalSpeed; // 垂直方向的速度
    private float startTime;
    public RunType runType = RunType.DirectorMotion;

    private Vector3 targetTranV;
    private float atk;

    public void ChangeSpeed(float _sp)
    {
        speed = _sp;
    }

    /// <summary>
    /// 普攻2专用
    /// </summary>
    /// <param name="_startTran"></param>
    /// <param name="_targetTran"></param>
    /// <param name="_atk"></param>
    public void Born(Transform _startTran, Transform _targetTran, float _atk) 
    {
        targetTranV = _targetTran.position + new Vector3(0, 0.5f, 0);
        atk = _atk;

        float distance = Vector3.Distance(transform.position, targetTranV);

        need_direction = (targetTranV - transform.position).normalized;

        startTime = TimeManager.TimeTime + 0.1f;
        // Travel time is distance over speed: 6 units at the default speed of 2 gives 3 seconds,
        // for both the tween and the delayed Die.
        float timeNeed = distance / speed;
        transform.DOMove(targetTranV, timeNeed);
        StartCoroutine(IEDie(timeNeed));
    }

    IEnumerator IEDie(float _time)
    {
        yield return new WaitForSeconds(_time);
        Die();
    }

    void Die()
    {
        // Placing it exactly at the target point makes the damage sphere centre on the landing
        // spot.
        transform.position = targetTranV;

        Harm();
        //召唤 学徒， 那就爆炸
        if (transform.name.Contains("Xuli"))
        {
            EffectManager.Inst.CreatEffect("ZSkillXuli_1", transform.position, 1.5f);
        }

        ObjectPoolTemp.GetInstance().RecycleObj(gameObject);
    }
    private void Harm()
    {
        LayerMask _mask = LayerMask.GetMask(new string[]
        {
            GameLayer.Human.ToString(),
        });
        List<Transform> list_tran = RangeDetector.Inst.Sphere(transform, 1f, _mask);
        foreach (Transform item in list_tran)
        {
            ColTools _coll = item.GetComponent<ColTools>();
            if (_coll != null)
            {
                AICardHero_InstancePort _target = _coll.ai as AICardHero_InstancePort;
                if (_target != null)
                {
                    _target.BeHurt(atk);
                }
            }
        }
    }
}
