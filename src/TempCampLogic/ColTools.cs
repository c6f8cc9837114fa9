/*
 * Forwards this object's trigger enter and exit events to the AIBase given in Born; until Born
 * runs, ai is null and the events are dropped.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;

/// <summary>
/// 碰撞相关
/// </summary>
public class ColTools : MonoBehaviour
{
    public AIBase ai;
    public void Born(AIBase _ai)
    {
        ai = _ai;
    }

    void OnTriggerEnter(Collider _col)
    {
        if (ai != null)
        {
            ai.OnTriggerEnter(_col);
        }
    }
    private void OnTriggerExit(Collider _col)
    {
        if (ai != null)
        {
            ai.OnTriggerExit(_col);
        }
    }
}
