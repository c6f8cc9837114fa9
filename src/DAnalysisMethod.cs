/*
 * Converts a transform's local Euler angles to the signed form the Inspector shows, folding each
 * component into (-180, 180].
 */
using UnityEngine;

/// <summary>
/// 解析工具
/// </summary>
public class DAnalysisMethod
{
    public static readonly DAnalysisMethod Inst = Singleton<DAnalysisMethod>.Inst;

    /// <summary>
    /// 取物体在 Inspector 面板上显示的旋转值：本地欧拉角，各分量换算到 (-180, 180]
    /// </summary>
    public Vector3 GetInspectorRotationValueMethod(Transform _tran)
    {
        Vector3 e = _tran.localEulerAngles;
        return new Vector3(Normalize(e.x), Normalize(e.y), Normalize(e.z));
    }

    static float Normalize(float _angle)
    {
        // Example: 350 becomes -10; -190 stays -190 after the modulo, then becomes 170.
        _angle %= 360f;
        if (_angle > 180f) _angle -= 360f;
        else if (_angle <= -180f) _angle += 360f;
        return _angle;
    }
}
