/*
 * Launches checkpoint zombies along a tweened jump path when they enter a trigger.
 * CheckpointJumpPoint filters the collider to a live, non-rebel AIZombiesCheckoint through its
 * ColTools, builds the path from the landing spots, stops the AI's own movement and passes the
 * path to a JumpPoint on the zombie, which plays the tween and then restores movement.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 跳转点
/// </summary>
public class CheckpointJumpPoint : MonoBehaviour
{
    public List<Transform> landingSpotTrans;    //落点列表
    public float Times;

    Vector3[] paths = new Vector3[5];

    public void OnTriggerEnter(Collider _col)
    {
        DebugGame.Log("进入碰撞");

        AIZombiesCheckoint _ai = GetTagetAIZombie(_col.transform);
        if (_ai != null)
        {
            PlayJump(_ai);
        }
    }

    public AIZombiesCheckoint GetTagetAIZombie(Transform _targetTran)
    {
        ColTools _toosl = _targetTran.GetComponent<ColTools>();
        if (_toosl == null)
            return null;
        AIZombiesCheckoint _ai = _toosl.ai as AIZombiesCheckoint;
        if (!IsCanAtkAIZombie(_ai) || _ai.IsDie)
            return null;
        return _ai;
    }

    public bool IsCanAtkAIZombie(AIZombiesCheckoint _ai)
    {
        return _ai != null && !_ai.IsDie && !_ai.IsRebel;
    }
    /// <summary>
    /// 播放跳转
    /// </summary>
    private void PlayJump(AIZombiesCheckoint _ai)
    {
        // One random offset in [-1, 1] on X and Z is shared by every landing spot, so the whole
        // path shifts together; e.g. an offset of (0.5, 0, -0.3) moves each spot by that amount.
        float _x = Random.Range(-1f, 1f);
        float _z = Random.Range(-1f, 1f);
        Vector3 _paths = new Vector3(_x, 0, _z);
        for (int i = 0; i < landingSpotTrans.Count; i++)
        {
            paths[i] = landingSpotTrans[i].position + _paths;
        }
        _ai.ControlMoveJumpAI(false);
        JumpPoint _JumpPoint;
        // An existing JumpPoint on the zombie is reused, so repeated jumps don't stack components.
        if (_ai.Tran.gameObject.GetComponent<JumpPoint>() == null)
        {
            _JumpPoint = _ai.Tran.gameObject.AddComponent<JumpPoint>();
        }
        else
        {
            _JumpPoint = _ai.Tran.gameObject.GetComponent<JumpPoint>();
        }
        _JumpPoint.StartJump(paths, Times, _ai);
    }
}

public class JumpPoint : MonoBehaviour
{
    Vector3[] paths = new Vector3[5];
    AIZombiesCheckoint aI;
    float time;

    public void StartJump(Vector3[] _paths, float _time, AIZombiesCheckoint _ai)
    {
        paths = _paths;
        time = _time;
        aI = _ai;
        StartCoroutine(StayFuction());
    }

    IEnumerator StayFuction()
    {
        aI.jump = true;
        transform.DOPath(paths, time, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InQuad);
        // The extra second keeps the jump flag set and movement off briefly after the tween of
        // length time ends.
        yield return new WaitForSeconds(time + 1f);
        aI.jump = false;
        aI.ControlMoveJumpAI(true);
    }
}
