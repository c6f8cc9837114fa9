/*
 * Flies its object along a gravity arc after StartMove, spinning it about its local x axis, until
 * it falls back to the start height plus an offset. It then snaps to that height, fires the
 * callback once, and removes this component.
 */
using System;
using UnityEngine;

/// <summary>
/// 斜抛：物体按水平方向速度与向上初速度飞出，受重力下落并旋转，落回起抛高度（加偏移）时回调
/// </summary>
public class ObliqueThrow : MonoBehaviour
{
    private const float Gravity = 9.8f;

    private Vector3 velocity;
    private float rotateSpeed;
    private float endY;
    private Action<GameObject> callback;
    private bool isMove;

    /// <summary>
    /// 开始斜抛
    /// </summary>
    /// <param name="_dir">水平速度（x 对应世界 x，y 对应世界 z）</param>
    /// <param name="_upSpeed">向上初速度</param>
    /// <param name="_rotateSpeed">飞行中每秒旋转角度</param>
    /// <param name="_endHeight">落点相对起抛点的高度</param>
    /// <param name="_callback">落地回调</param>
    public void StartMove(Vector2 _dir, float _upSpeed, float _rotateSpeed, float _endHeight, Action<GameObject> _callback)
    {
        velocity = new Vector3(_dir.x, _upSpeed, _dir.y);
        rotateSpeed = _rotateSpeed;
        endY = transform.position.y + _endHeight;
        callback = _callback;
        isMove = true;
    }

    private void Update()
    {
        if (!isMove)
        {
            return;
        }
        float dt = Time.deltaTime;
        // Velocity is updated before the position step, so each frame moves with the velocity
        // after gravity.
        velocity.y -= Gravity * dt;
        Vector3 pos = transform.position + velocity * dt;
        transform.Rotate(Vector3.right, rotateSpeed * dt);
        // Because downward velocity is required, a throw can start below endY. If endY is above
        // the peak, the object snaps up to it as soon as it starts falling.
        if (velocity.y < 0f && pos.y <= endY)
        {
            pos.y = endY;
            transform.position = pos;
            isMove = false;
            Action<GameObject> ac = callback;
            callback = null;
            if (ac != null)
            {
                ac(gameObject);
            }
            Destroy(this);
            return;
        }
        transform.position = pos;
    }
}
