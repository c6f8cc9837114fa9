/*
 * Tracks explored cells of a fog-of-war grid. FowMap holds one flag per unit cell between two
 * corners. FowViewer components register in a shared static list while enabled. Every frame,
 * InitMapByPhysics takes each active viewer's x and z, scales them into grid units, and marks
 * every cell whose centre lies within the viewer's range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FogOfWar
{
    /// <summary>
    /// 战争迷雾格子图：[起点, 终点] 范围按 1 单位一格，记录已探索的格子
    /// </summary>
    public class FowMap
    {
        private Vector2 startPos;
        private Vector2 endPos;
        private bool[,] explored = new bool[0, 0];

        public Vector2 StartPos { get { return startPos; } }
        public Vector2 EndPos { get { return endPos; } }

        /// <summary>
        /// 设置迷雾范围（重置探索记录）
        /// </summary>
        public void SetStartPos(Vector2 _start, Vector2 _end)
        {
            startPos = Vector2.Min(_start, _end);
            endPos = Vector2.Max(_start, _end);
            // Width and height round up and are at least 1, and SetStartPos discards earlier
            // exploration; for example, corners (0,0) and (2.5,0) give a 3 by 1 grid.
            int w = Mathf.Max(1, Mathf.CeilToInt(endPos.x - startPos.x));
            int h = Mathf.Max(1, Mathf.CeilToInt(endPos.y - startPos.y));
            explored = new bool[w, h];
        }

        /// <summary>
        /// 以 _center 为圆心、_range 为半径揭开迷雾
        /// </summary>
        public void Reveal(Vector2 _center, int _range)
        {
            // Until SetStartPos runs the grid is 0 by 0, so Reveal marks nothing and IsExplored is
            // false everywhere.
            int w = explored.GetLength(0), h = explored.GetLength(1);
            for (int x = 0; x < w; x++)
            {
                for (int y = 0; y < h; y++)
                {
                    // Cells are tested at their centres, and every cell is visited on each call.
                    Vector2 cell = new Vector2(startPos.x + x + 0.5f, startPos.y + y + 0.5f);
                    if (Vector2.Distance(cell, _center) <= _range)
                    {
                        explored[x, y] = true;
                    }
                }
            }
        }

        /// <summary>
        /// 该点是否已探索
        /// </summary>
        public bool IsExplored(Vector2 _pos)
        {
            // Points outside the grid, including those left of or below startPos, report
            // unexplored.
            int x = Mathf.FloorToInt(_pos.x - startPos.x), y = Mathf.FloorToInt(_pos.y - startPos.y);
            return x >= 0 && y >= 0 && x < explored.GetLength(0) && y < explored.GetLength(1) && explored[x, y];
        }
    }

    /// <summary>
    /// 迷雾管理：持有格子图
    /// </summary>
    public class FowManager
    {
        public FowMap map = new FowMap();
    }

    /// <summary>
    /// 视野：挂在探索者身上，按 viewerRange 揭开周围迷雾
    /// </summary>
    public class FowViewer : MonoBehaviour
    {
        public static readonly List<FowViewer> Viewers = new List<FowViewer>();
        public int viewerRange = 5;

        private void OnEnable()
        {
            if (!Viewers.Contains(this))
            {
                Viewers.Add(this);
            }
        }

        private void OnDisable()
        {
            Viewers.Remove(this);
        }
    }

    /// <summary>
    /// 迷雾物体：每帧用所有视野揭开迷雾（世界 x、z 按 scale 换算到格子坐标）
    /// </summary>
    public class InitMapByPhysics : MonoBehaviour
    {
        public FowManager fowManager = new FowManager();
        /// <summary>世界坐标到迷雾格子的比例</summary>
        public float scale = 4f;

        private void Update()
        {
            PhysicsCheck2();
        }

        /// <summary>
        /// 按当前所有视野刷新迷雾
        /// </summary>
        public void PhysicsCheck2()
        {
            foreach (FowViewer viewer in FowViewer.Viewers)
            {
                if (viewer == null || !viewer.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 p = viewer.transform.position;
                // Only the position is scaled, and viewerRange is used in grid units as given.
                // With scale 4, a viewer at world (2,0,3) reveals around the grid point (8,12).
                fowManager.map.Reveal(new Vector2(p.x, p.z) * scale, viewer.viewerRange);
            }
        }
    }
}
