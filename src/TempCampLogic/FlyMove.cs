/*
 * Flies a pooled projectile level from its spawn point toward a target and recycles it after it
 * has covered that distance. Born must be called on every reuse to reset its state.
 */
using UnityEngine;

/// <summary>
/// 飞镖类
/// </summary>
public class FlyMove : MonoBehaviour
{
    private bool isDie;
    /// <summary>
    /// 初始化位置信息
    /// </summary>
    public void Born(Vector3 _bornPos,Vector3 _lookPos)
    {
        transform.position = _bornPos;
        // Flattens the target to the spawn height so the flight stays horizontal.
        _lookPos.y = _bornPos.y;
        transform.LookAt(_lookPos);
        moveLen = Vector3.Distance(_bornPos, _lookPos);
        isDie = false;
        // A speed of twice the distance makes each flight last about half a second. For example, 8
        // units are covered at 16 per second.
        moveSp = moveLen * 2;
        selfMove = 0f;
    }
    private float moveLen = 8f;
    private float moveSp = 8f;
    private float selfMove;
    void Update()
    {
        if (isDie)
        {
            return;
        }
        float _x = moveSp * Time.deltaTime;
        selfMove += _x;
        if (selfMove >moveLen)
        {
            // Stops further updates until Born is called again.
            isDie = true;
            ObjectPoolTemp.GetInstance().RecycleObj(gameObject, false);
            return;
        }
        transform.Translate(moveSp * Time.deltaTime * transform.forward, Space.World);
    }
}
