using UnityEngine;

/// <summary>
/// 跟随3D物体的界面(设施计时条等)的内容偏移：界面根节点由 VertexFollow 放到物体上方，内容(第一个子节点)再偏移 distanVe3
/// </summary>
public class VettexUI3D : MonoBehaviour
{
    /// <summary>
    /// 内容相对跟随点的偏移
    /// </summary>
    public Vector3 distanVe3;

    private void LateUpdate()
    {
        if (transform.childCount > 0)
        {
            transform.GetChild(0).localPosition = distanVe3;
        }
    }
}
