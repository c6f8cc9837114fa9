/*
 * Moves a bullet toward a target point each frame, either in a straight line or along a falling
 * arc. When it arrives it snaps onto the target, runs a callback and removes its own script. Born
 * must be called first to set the target, callback and mode. GameProp's current module decides
 * whether the bullet moves, pauses or is dropped without a callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BulletRemote : MonoBehaviour
{
    // 移动速度
    float speed = 2f;// 60/s
    /// <summary>
    /// MaxValue keeps the arrival and fall checks off until Born sets this to 0.1 seconds after
    /// spawn, so a bullet that starts next to its target still gets time to move.
    /// </summary>
    float startTime = float.MaxValue;

    public Vector3 targetPos;
    Action ac;

    //抛物线
    public bool isParabola;
    private float verticalSpeed; // 垂直方向的速度
    private Vector3 need_direction; // 飞行方向

    private bool isMain; //是不是主线
    private Transform startTran;

    public bool isRemove = true;//是不是 die后回收

    public void ChangeSpeed(float _sp)
    {
        speed = _sp;
    }

    /// <summary>
    /// 这是去fix子弹轨迹的 普攻2 用
    /// </summary>
    /// <param name="_startTran"></param>
    /// <param name="_isMain"></param>
    /// <param name="_targetPos"></param>
    /// <param name="_a"></param>
    /// <param name="_isParabola"></param>
    public void Born(Transform _startTran, bool _isMain, Vector3 _targetPos, Action _a, bool _isParabola,bool _isRemove = true) 
    {
        isRemove = _isRemove;
        startTran = _startTran;
        isMain = _isMain;
        targetPos = _targetPos;
        ac = _a;
        isParabola = _isParabola;
        if (isParabola)
        {
            // The starting upward speed grows with distance: at 40 units it is 10, and the gravity
            // of 10 per second in Update brings it to zero after one second.
            float horizonDis = Vector3.Distance(transform.position, targetPos);

            need_direction = (targetPos - transform.position).normalized;

            //需要达到最大竖直高度的 距离 是初始水平距离的 1/4 可以修改
            verticalSpeed = 0.25f * horizonDis;
        }

        startTime = TimeManager.TimeTime + 0.1f;
    }

    private void Update()
    {
        bool nowModule = GameProp.Inst.FunModule == FunModuleEnum.Main;

        // When Main is active, non-main bullets pause. When Main is left, main bullets die without
        // the callback.
        if (isMain != nowModule)
        {
            if (nowModule == true)
            {
                return;
            }
            else
            {
                Die(false);
                return;
            }
        }
            

        // With speed 2 this is a step of 60 units per second.
        float need_time = 30 * Time.deltaTime;

        if (isParabola)
        {
            verticalSpeed -= 10 * Time.deltaTime;
            // The horizontal arc speed is fixed at 20 and ignores speed.
            transform.Translate(need_direction * 20 * Time.deltaTime, Space.World);
            transform.Translate(Vector3.up * verticalSpeed * Time.deltaTime, Space.World);

            float overY = isMain ? -5f : -1000f;

            if (TimeManager.TimeTime > startTime && transform.position.y < overY)
            {
                Die();
                return;
            }
        }
        else
        {
            transform.LookAt(targetPos);
            transform.Translate(Vector3.forward * speed * need_time);
        }

        // The arrival radius is 1.5 steps so the bullet can't skip past: at 60 fps that is 2 × 0.5
        // × 1.5 = 1.5 units.
        if (TimeManager.TimeTime > startTime && Vector3.Distance(transform.position, targetPos) <= speed * need_time * 1.5f)
        {
            Die();
        }
    }

    void Die(bool _isCallback = true)
    {
        transform.position = targetPos;

        // The callback runs only when a start transform was given; otherwise it is cleared.
        if(_isCallback && startTran != null)
        {
            ac?.Invoke();
        }
        else
        {
            ac = null;
        }
        //召唤 学徒， 那就爆炸
        if (transform.name.Contains("Xuli"))
        {
            EffectManager.Inst.CreatEffect("ZSkillXuli_1", transform.position, 1.5f);
        }

        if (isRemove)
        {
            ObjectPoolTemp.GetInstance().RecycleObj(gameObject);
        }
        Destroy(gameObject.GetComponent<BulletRemote>());
    }
}
