/*
 * Turns an object toward a target on the horizontal plane and slides it there in a straight line,
 * without a navmesh. ChangeTarget starts a move. Update runs it only while this object's isGuide
 * flag equals the global guide flag and the Main module is active, rotating first when isRotate is
 * set and moving every frame. Arrival is declared only within 0.1 units and after turning is done;
 * CloseMove stops the move by marking arrival.
 */
using UnityEngine;

public class MoveAI : MonoBehaviour
{
    /// <summary>
    /// 是否开启引导
    /// </summary>
    public bool isGuide;
    /// <summary>
    /// 倾斜角
    /// </summary>
    public bool isTilt = false;
    /// <summary>
    /// 旋转角
    /// </summary>
    public bool isRotate = false;

    private Vector3 target;
    public Vector3 Target {get { return target; }}
    /// <summary>
    /// Angle threshold in degrees: within 3 degrees the rotation snaps to the target.
    /// </summary>
    private float distance = 3;
    private float distanceVe = 0.1f;
    public float moveSpeed = 15;
    private float rotateSpeed = 15;
    /// <summary>
    /// 改变AI移动目标
    /// </summary>
    /// <param name="_target"></param>
    /// <param name="_isRotate"></param>
    public void ChangeTarget(Vector3 _target, bool _isRotate = true)
    {
        target = _target;
        isRotate = _isRotate;
        isArrived = false;
    }
    /// <summary>
    /// 到达目的地
    /// </summary>
    public bool isArrived = true;
    void Update()
    {
        if (isGuide != GameProp.Inst.isGuide)
        {
            return;
        }
        if (GameProp.Inst.FunModule!= FunModuleEnum.Main)
        {
            return;
        }
        if (isArrived)
        {
            return;
        }
        if (isRotate)
        {
            ToRotate();
        }
        ToMove();
    }

    private void ToRotate()
    {
        Vector3 _tag = target;
        _tag.y = transform.position.y;
        Vector3 _dir = _tag - transform.position;
        if (_dir == Vector3.zero)
        {
            isRotate = false;
            return;
        }
        Quaternion _qua = Quaternion.LookRotation(_dir);
        if (Vector3.Angle(_dir, transform.forward) > distance)
        {
            // Lerp covers rotateSpeed × deltaTime of the remaining turn each frame, for example 15
            // × 0.02 = 0.3.
            transform.rotation = Quaternion.Lerp(transform.localRotation, _qua, rotateSpeed * Time.deltaTime);
        }
        else
        {
            transform.rotation = _qua;
            isRotate = false;
        }
    }

    private void ToMove()
    {
        if (Vector3.Distance(transform.position, target) > distanceVe)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, moveSpeed * Time.deltaTime);
        }
        else
        {
            // Arrival waits for rotation to finish, so a turn still in progress keeps Update
            // running.
            if (!isRotate)
            {
                isArrived = true;
            }
        }
    }
    /// <summary>
    /// 关闭运动
    /// </summary>
    public void CloseMove()
    {
        isArrived = true;
    }
}
