/*
 * Moves an object to a target in a straight line using a linear DOTween move over a given time,
 * while Update separately turns it to face the target. Rotation runs only while isGuide matches
 * the game's guide flag and the Common module is active. CloseMove is scheduled for when the move
 * time ends and marks the object as arrived.
 */
using UnityEngine;
using DG.Tweening;

public class MoveAI_Refugees : MonoBehaviour
{
    public bool isTilt;
    float distance = 3f;
    float distanceVe = 0.1f;
    float rotateSpeed = 15;
    public bool isArrived = true;
    public float moveTime;
    public bool isRotate;
    public bool isGuide;
    private Vector3 target;
    public Vector3 Target => target;
    public void ChangeTarget(Vector3 _target, float _time, bool _isRotate = true)
    {
        target = _target;
        isRotate = _isRotate;
        isArrived = false;
        moveTime = _time;
        ToMove();
    }

    void Update()
    {
        if (isGuide != GameProp.Inst.isGuide) return;
        if (GameProp.Inst.FunModule != FunModuleEnum.Common) return;
        if (isArrived) return;
        if (isRotate) //移动时的状态
        {
            ToRotate();
        }
    }

    private void ToRotate()
    {
        Vector3 target = this.target;
        target.y = transform.position.y;
        Vector3 directionVe = target - transform.position;
        if (directionVe == Vector3.zero)
        {
            isRotate = false;
            return;
        }

        Quaternion toRotation = Quaternion.LookRotation(directionVe);

        // Beyond 3 degrees it eases by rotateSpeed * deltaTime each frame, which at 60 fps is a
        // quarter of the remaining turn. Within 3 degrees it snaps and stops.
        if (Vector3.Angle(directionVe, transform.forward) > distance)
        {
            transform.rotation = Quaternion.Lerp(transform.localRotation, toRotation, rotateSpeed * Time.deltaTime);
        }
        else
        {
            transform.rotation = toRotation;
            isRotate = false;
        }
    }
    /// <summary>
    /// 当匀速移动时 需要写逐渐移动
    /// </summary>
    private void ToMove()
    {
        //模糊移动 自己就匀速且动画中有走路
        transform.DOMove(target, moveTime).SetEase(Ease.Linear);
        Invoke("CloseMove", moveTime);
    }

    public void CloseMove()
    {
        // Cancelling first lets callers end the move early without the scheduled call firing
        // later. Only the flag changes; the tween keeps running.
        CancelInvoke("CloseMove");
        isArrived = true;
    }
}
