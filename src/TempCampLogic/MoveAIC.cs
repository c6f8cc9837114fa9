/*
 * Drives an object with a NavMeshAgent toward tagerVe3. Born must run before the first Update: it
 * gets or adds the agent, sets acceleration and turn speed, and disables the agent; ChangeTarget
 * enables it again and sets the target. Each Update first suspends the agent while the active
 * module's Main-ness differs from isMain. Then, while the agent is enabled and isLoop is set, it
 * sends the destination again and recomputes isArrived from horizontal distance.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 新的AI移动
/// </summary>
public class MoveAI_Nav : MonoBehaviour
{
    private NavMeshAgent agent;
    public Vector3 tagerVe3;
    private float distanceVe = 0.2f;

    public bool isMain = true;
    private Vector3 tagerVe3Two;
    private bool isLoop = true;
    /// <summary>
    /// 是否到达
    /// </summary>
    public bool isArrived;
    public bool IsArrived { get { return isArrived; } }
    /// <summary>
    /// With end set it only reports arrival. Otherwise it is also true once the object is
    /// horizontally as close to the next point as the current target is; with target (0,0,0), next
    /// (10,0,0) and the object at (3,0,0), 7 ≤ 10 gives true.
    /// </summary>
    public bool IsArrivedZm(Vector3 _nextTagerVe3,bool end= false)
    {
        if (end)
        {
            return isArrived;
        }
        tagerVe3Two = new Vector3(_nextTagerVe3.x, transform.position.y, _nextTagerVe3.z);
        return isArrived||Vector3.Distance(transform.position, tagerVe3Two) <= Vector3.Distance(_nextTagerVe3, tagerVe3);
    }
    /// <summary>
    /// 更换避让优先度
    /// </summary>
    /// <param name="_num"></param>
    public void ChangePriority(int _num)
    {
        agent.avoidancePriority = _num;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_isMain"></param>
    public void Born(bool _isMain)
    {
        isMain = _isMain;
        agent = GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            agent = gameObject.AddComponent<NavMeshAgent>();
        }
        agent.acceleration = 800f; //加速度
        ChangeAngSpeed(720f);
        ChangeEndbleJump(false);
    }
    /// <summary>
    /// 改变代理半径
    /// </summary>
    public void ChnageAgentRange()
    {
        CapsuleCollider capsuleCollider = transform.GetComponent<CapsuleCollider>();
        if (capsuleCollider ==null)
        {
            return;
        }
        // Matches the agent radius to the scaled capsule, so a scale of 2 and a radius of 0.5 give
        // 1; without a capsule the radius is left unchanged.
        agent.radius = transform.localScale.x * capsuleCollider.radius;
    }

    public void ChangeSpeed(float _speed)
    {
        agent.speed = _speed;
    }

    public void ChangeAngSpeed(float _speed)
    {
        agent.angularSpeed = _speed;
    }
    /// <summary>
    /// 改变距离  根据AI目标位置配置
    /// </summary>
    /// <param name="_dis"></param>
    public void ChangeDistanceVe(float _dis)
    {
        distanceVe = _dis;
    }

    public void ChangeLoop(bool _isOpen)
    {
        isLoop = _isOpen;
    }

    /// <summary>
    /// Acts only while the agent is enabled, setting isLoop and stopping or resuming the agent to
    /// match; ChangeLoop alone only stops the per-frame destination updates.
    /// </summary>
    public void ChangeEnable(bool _isOpen = true)
    {
        if (agent.enabled)
        {
            isLoop = _isOpen;
            agent.isStopped = !isLoop;
        }
    }

    public void ChangeEndbleJump(bool _isOpen)
    {
        if (agent.enabled != _isOpen)
        {
            agent.enabled = _isOpen;
        }
    }
    public void ChangeTarget(Vector3 _ve)
    {
        ChangeEndbleJump(true);
        tagerVe3 = _ve;
        IsArrivedJudge();
    }

    public bool IsLoop{ get { return isLoop; }}
    public bool IsAgent { get { return agent.enabled&&isLoop; } }
    private byte state;
    // Update is called once per frame
    void Update()
    {
        ChangeState();
        if (IsAgent)
        {
            agent.SetDestination(tagerVe3);
            IsArrivedJudge();
        }
    }

    /// <summary>
    /// 判断是否到达
    /// </summary>
    private void IsArrivedJudge()
    {
        if (transform ==null)
        {
            return;
        }
        Vector3 _ve3 = new Vector3(tagerVe3.x, transform.position.y, tagerVe3.z);
        // Height is ignored by copying the object's own y into the target.
        isArrived = Vector3.Distance(transform.position, _ve3) <= distanceVe;
    }

    /// <summary>
    /// State 0 is active. On a mismatch it records whether the agent was on (1) or off (2) and
    /// disables it. When the modules match again, only state 1 turns the agent back on.
    /// </summary>
    private void ChangeState()
    {
        bool _main = GameProp.Inst.FunModule == FunModuleEnum.Main;
        switch (state)
        {
            case 0:
                if (isMain != _main)
                {
                    state = (byte)(agent.enabled ? 1 : 2);
                    agent.enabled = false;
                }
                break;
            case 1:
                if (isMain == _main)
                {
                    state = 0;
                    agent.enabled = true;
                }
                break;
            case 2:
                if (isMain == _main)
                {
                    state = 0;
                }
                break;
        }
    }
}
