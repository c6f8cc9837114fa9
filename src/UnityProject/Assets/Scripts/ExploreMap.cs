/*
 * Serializable data shapes for an explore map: rows that each carry an area type and grid cells
 * holding an id and x/y position.
 */
using System;
[Serializable]
public class ExploreMap
{
    public ExploreMapLine[] line;
}
[Serializable]
public class ExploreMapLine
{
    /// <summary>
    /// 地块类型
    /// </summary>
    public int area;
    /// <summary>
    /// 单格
    /// </summary>
    public ExploreMapGride[] g;
}

[Serializable]
public class ExploreMapGride
{
     public string id;
     public int x;
     public int y;
}
