/*
 * Gives a GameObject a CloseEffect if it has none, then sets that component's closeTime to the
 * duration.
 */
using UnityEngine;

public static class EffectExtendFunction
{
    public static void AddEffectClose(this GameObject _obj,float duration) {
        if (_obj.GetComponent<CloseEffect>() == null)
        {
            _obj.AddComponent<CloseEffect>();
        }
        _obj.GetComponent<CloseEffect>().closeTime = duration;
    }
}
