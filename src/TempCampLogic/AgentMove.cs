/*
 * Moves this object along a NavMesh path by translating its transform directly, corner by corner,
 * using the NavMeshAgent only to calculate the path. GetNav computes the path, resets the corner
 * indices and sets isUpdate. Update then calls RunToTarget every frame until the last corner is
 * reached. Each step is speed world units per frame and is not scaled by frame time.
 */
using UnityEngine;
using UnityEngine.AI;  //导入AI命名空间

/// <summary>
/// 自定义AI运动方式
/// </summary>
public class AgentMove : MonoBehaviour
{
    public float speed = 0.5f;
    private NavMeshAgent agent;  //变量：AI代理器
    private NavMeshPath m_NavMeshPath;
    private int m_previousIndex;
    private int m_currentIndex=1;
    public bool isUpdate;
    private void Start()
    {
        StartAgent();
    }

    private void StartAgent()
    {
        agent = this.transform.gameObject.GetComponent<NavMeshAgent>();   //赋值AI代理器
        m_NavMeshPath = new NavMeshPath();
    }

    public void GetNav(Vector3 _pos)
    {
        isUpdate = true;
        agent.CalculatePath(_pos, m_NavMeshPath);
        m_previousIndex = 0;
        m_currentIndex = 1;
    }

    public void RunToTarget()
    {
        isUpdate = m_currentIndex <= m_NavMeshPath.corners.Length - 1;
        if (!isUpdate)
        {
            return;
        } 
        Vector3 temp_pos = transform.position;
        // Matches the height to the corner so that only horizontal distance decides whether the
        // corner has been reached.
        temp_pos.y = m_NavMeshPath.corners[m_currentIndex].y;
        if ((temp_pos - m_NavMeshPath.corners[m_currentIndex]).magnitude <= 0.1f)
        {
            m_previousIndex++;
            m_currentIndex++;
            if (m_currentIndex > m_NavMeshPath.corners.Length - 1)
            {
                return;
            }
        }
        // The direction follows the segment from the previous corner to the current one. The step
        // is clamped to the remaining distance so it never overshoots. For example, with speed 0.5
        // and 0.3 left, it moves 0.3.
        Vector3 temp_step = (-m_NavMeshPath.corners[m_previousIndex] + m_NavMeshPath.corners[m_currentIndex]).normalized * speed;
        transform.Translate(Vector3.ClampMagnitude(temp_step, (m_NavMeshPath.corners[m_currentIndex] - temp_pos).magnitude), Space.World);
    }

    public void EnterMove()
    {
        // Covers a call made before Start has run.
        if (agent == null)
        {
            StartAgent();
        }
        agent.enabled = false;
        agent.enabled = true;
    }
    public void Update()
    {
        if (isUpdate)
        {
            RunToTarget();
        }
    }
}
