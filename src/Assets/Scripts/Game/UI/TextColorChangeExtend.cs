/*
 * Sets a UI vertex's color and then adds it to a VertexHelper in one call.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TextColorChangeExtendFunction
{

    //添加三角形顶点
    public static void AddVertWithColor(this VertexHelper _vh,UnityEngine.UIVertex _v,Color _color)
    {
        _v.color = _color;
        _vh.AddVert(_v);
    }
}
