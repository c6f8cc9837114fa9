/*
 * Draws a mesh's triangle edges as GL lines. Start copies the MeshFilter vertex positions in
 * triangle-index order, three per triangle, and builds an alpha-blended material. OnRenderObject
 * applies the object's local-to-world matrix and emits each triangle's three edges as vertex
 * pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class Wireframe : MonoBehaviour {
    //线框颜色
    public Color m_lineColor;

    /// <summary>
    /// 线框材质
    /// </summary>
    private Material m_lineMaterial;

    /// <summary>
    /// 线顶点表
    /// </summary>
    private List<Vector3> m_lineVertices;

    // Use this for initialization
    void Start()
    {
        m_lineVertices = new List<Vector3>();
        m_lineMaterial = new Material("Shader\"potato/Wireframe\" {SubShader { Pass {  Blend SrcAlpha OneMinusSrcAlpha } } }");
        m_lineMaterial.hideFlags = HideFlags.HideAndDontSave;
        m_lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
        Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
        for (int i = 0; i < mesh.triangles.Length; i++)
        {
            // Shared vertices are copied once for every triangle that uses them, so the list
            // length equals triangles.Length.
            m_lineVertices.Add(mesh.vertices[mesh.triangles[i]]);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnRenderObject()
    {
        m_lineMaterial.SetPass(0);
        GL.MultMatrix(transform.localToWorldMatrix);
        GL.Begin(GL.LINES);
        // Each triangle emits six vertices, giving the edges 0–1, 1–2 and 2–0.
        for (int i = 0; i < m_lineVertices.Count / 3; i++)
        {
            GL.Vertex(m_lineVertices[3 * i + 0]);
            GL.Vertex(m_lineVertices[3 * i + 1]);
            GL.Vertex(m_lineVertices[3 * i + 1]);
            GL.Vertex(m_lineVertices[3 * i + 2]);
            GL.Vertex(m_lineVertices[3 * i + 2]);
            GL.Vertex(m_lineVertices[3 * i + 0]);
        }
        GL.End();
    }
}
