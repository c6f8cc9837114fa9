/*
 * Forwards trigger enter and exit on this skill-range collider to OnSkillColEnter and
 * OnSkillColExit of the AI set in Born; earlier events are ignored.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;
/// <summary>
/// 碰撞相关-技能范围
/// </summary>
public class ColToolsSkill : MonoBehaviour
{
    public AIBase ai;
    public void Born(AIBase _ai)
    {
        ai = _ai;
    }

    private void OnTriggerEnter(Collider _col)
    {
        if (ai != null)
        {
            ai.OnSkillColEnter(_col);
        }
    }
    private void OnTriggerExit(Collider _col)
    {
        if (ai != null)
        {
            ai.OnSkillColExit(_col);
        }
    }
}
