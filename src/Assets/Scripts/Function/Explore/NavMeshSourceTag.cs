/*
 * Keeps two static registries in step with enabled objects. OnEnable adds this component and its
 * MeshFilter, if any, at most once each; OnDisable removes them. Being static, the lists are
 * shared by every instance until each object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 导航网格来源标记（Unity NavMeshComponents 示例脚本）：启用时把物体的 MeshFilter 登记为局部导航网格的来源，
/// 禁用时移除。探险地图的墙和暂停移动的角色挂上它，作为障碍参与局部导航网格构建。
/// </summary>
public class NavMeshSourceTag : MonoBehaviour
{
    // 局部导航网格构建器收集的来源
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();
    public static List<NavMeshSourceTag> m_Tags = new List<NavMeshSourceTag>();

    private void OnEnable()
    {
        if (!m_Tags.Contains(this)) m_Tags.Add(this);
        MeshFilter m;
        if (TryGetComponent(out m) && !m_Meshes.Contains(m)) m_Meshes.Add(m);
    }

    private void OnDisable()
    {
        m_Tags.Remove(this);
        MeshFilter m;
        if (TryGetComponent(out m)) m_Meshes.Remove(m);
    }
}
