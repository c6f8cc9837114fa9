/*
 * Adds Time.deltaTime to passTime each frame and hands the object to EffectManager for recycling
 * once passTime reaches the set duration. Assigning closeTime restarts the count, and disabling
 * the object clears both values.
 */
using UnityEngine;

/// <summary>
/// 特效定时关闭：挂在特效上，closeTime 秒后回收到对象池(EffectManager.Rrecycling)
/// 由 EffectExtendFunction.AddEffectClose 添加并设置时长，回收后清零，复用时不会误关
/// </summary>
public class CloseEffect : MonoBehaviour
{
    private float _closeTime;
    private float passTime;

    /// <summary>
    /// 持续时间(秒)，设置时重新计时，<=0 不关闭
    /// </summary>
    public float closeTime
    {
        get { return _closeTime; }
        set
        {
            _closeTime = value;
            passTime = 0;
        }
    }

    private void Update()
    {
        if (_closeTime <= 0) return;
        passTime += Time.deltaTime;
        if (passTime >= _closeTime)
        {
            // Zeroed before recycling, so later frames skip the timer even if the object stays
            // active.
            _closeTime = 0;
            EffectManager.Inst.Rrecycling(gameObject);
        }
    }

    private void OnDisable()
    {
        _closeTime = 0;
        passTime = 0;
    }
}
