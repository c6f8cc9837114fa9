/*
 * Moves an object corner by corner along a NavMesh path by setting its transform directly; the
 * NavMeshAgent only calculates the path. ChangeTarget builds the path and turns on Update, which
 * each frame turns toward the current corner and steps to it until the last corner is passed.
 * Start must have run before ChangeTarget or ChangeAIMoveStop, since both rely on the agent and
 * obstacle it fetches or adds.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveAI_NavSp : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    NavMeshPath m_NavMeshPath;
    NavMeshObstacle navObstacle;
    float distance = 3f;
    public float moveSpeed = 3f;
    /// <summary>
    /// Outside the InstancePort module the speed is moveSpeed unchanged; inside it, the speed is
    /// scaled by the manager's CardSpeedFx.
    /// </summary>
    float MoveSp => moveSpeed * (GameProp.Inst.FunModule == FunModuleEnum.InstancePort ? InstancePortAIManager.Inst.CardSpeedFx : 1);
    float rotateSpeed = 3;
    public bool isRotate = true;
    bool isRotate2 = true;
    int m_currentIndex = 1;
    public bool isUpdate;
    string testName = ""; // zombie_n_Clone (2)

    private void Start()
    {
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        if (navMeshAgent == null) navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
        m_NavMeshPath = new NavMeshPath();

        navObstacle = gameObject.GetComponent<NavMeshObstacle>();
        if (navObstacle == null) navObstacle = gameObject.AddComponent<NavMeshObstacle>();
        navObstacle.enabled = false;
    }

    public void ChangeTarget(Vector3 _pos, bool _isGhost = false)
    {
        if (navMeshAgent == null) return;
        navMeshAgent.enabled = true;
        isUpdate = true;
        // Index 1 skips corner 0, which CalculatePath places at the agent's own position.
        m_currentIndex = 1;
        navMeshAgent.CalculatePath(_pos, m_NavMeshPath);

        if (transform.name == testName)
        {
            Debug.LogError(transform.position.ToString() + " 寻路开始了 " + _pos.ToString());
            foreach (Vector3 item in m_NavMeshPath.corners)
            {
                Debug.LogError(item);
            }
        }
        if (isRotate)
        {
            isRotate2 = true;
        }

        // A ghost keeps the computed path but turns its agent off, so it still moves through the
        // transform.
        if (_isGhost) navMeshAgent.enabled = false;
    }

    private void Update()
    {
        if (!isUpdate) return;
        RunToTarget();
    }

    private void RunToTarget()
    {
        // A failed calculation leaves an empty path, which gives Length - 1 = -1 and stops
        // movement at once. A two-corner path only ever uses index 1.
        isUpdate = m_currentIndex <= m_NavMeshPath.corners.Length - 1;
        if (!isUpdate) return;
        Vector3 targetVe = m_NavMeshPath.corners[m_currentIndex];
        ToRotate(targetVe);
        ToMove(targetVe);
    }

    private void ToRotate(Vector3 _targetVe)
    {

        if (!isRotate2) return;

        _targetVe.y = transform.position.y;
        Vector3 directionVe = _targetVe - transform.position;
        if (directionVe == Vector3.zero)
        {
            isRotate2 = false;
            return;
        }

        Quaternion toRotation = Quaternion.LookRotation(directionVe);

        // Within 3 degrees the rotation snaps and turning stops. Beyond that it eases toward the
        // corner by a rotateSpeed * deltaTime fraction each frame.
        if (Vector3.Angle(directionVe, transform.forward) > distance)
        { //目标点和角色需要成直线
                                                                         //角色旋转为当前位置到目标位置的旋转(v3.lookRotation:位置到目标位置的旋转向量)
            transform.rotation = Quaternion.Lerp(transform.localRotation, toRotation, rotateSpeed * Time.deltaTime);
        }
        else
        {
            transform.rotation = toRotation;
            isRotate2 = false;
        }
    }

    private void ToMove(Vector3 _targetVe3)
    {
        _targetVe3.y = transform.position.y;
        float MovemVe = MoveSp * Time.deltaTime;
        if (Vector3.Distance(transform.position, _targetVe3) > MovemVe)
        {
            //MoveTowards  角色当前位置和目标位置间移动，求出目标向量，根据目标向量及单位向量计算人物向目标点单位向量，乘以速度，得到人物由当前位置到目标位置的速度
            transform.position = Vector3.MoveTowards(transform.position, _targetVe3, MovemVe);
        }
        else
        {
            // When one step would reach the corner, the object snaps onto it. The index only
            // advances once turning is finished, and at the corner the flattened direction is
            // zero, so ToRotate ends turning on the next frame.
            transform.position = m_NavMeshPath.corners[m_currentIndex];
            if (!isRotate2)
            {
                m_currentIndex++;
                if (m_currentIndex > m_NavMeshPath.corners.Length - 1) return;
                if (isRotate)
                {
                    isRotate2 = true;
                }
            }
        }
    }

    public void CloseMove()
    {
        isUpdate = false;
    }
    public void ChangeSpeed(float _sp)
    {
        moveSpeed = _sp;
    }

    /// <summary>
    /// 用来控制AI躲避人谢谢
    /// </summary>
    public void ChangeAIMoveStop(bool _isStop)
    {
        // Enables exactly one of the agent and the obstacle. When stopped, the object acts as an
        // obstacle for other agents instead of navigating.
        if (navMeshAgent != null)
        {
            navMeshAgent.enabled = !_isStop;
            navObstacle.enabled = _isStop;
        }
    }
}
