/*
 * Builds an undirected graph over the direct children of a root transform and finds routes on it.
 * The constructor links each child to any sibling whose name matches one of its own children's
 * names, and Link can add more edges. GetPathWay runs a breadth-first search from the start,
 * records each node's predecessor, and walks back from the end to produce the route with the
 * fewest hops.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 路径点寻路图：节点是根物体下的子物体（按名字），
/// 相邻关系来自节点下以相邻节点命名的标记子物体，或 Link 显式连接；
/// GetPathWay 用广度优先求经过节点最少的路线。
/// </summary>
public class FindWayPath
{
    private readonly Transform root;
    /// <summary>
    /// Adjacency by node name; every edge is stored in both directions, and the HashSet drops
    /// repeated links.
    /// </summary>
    private readonly Dictionary<string, HashSet<string>> links = new Dictionary<string, HashSet<string>>();

    public FindWayPath(Transform _root)
    {
        root = _root;
        if (root == null)
        {
            return;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform node = root.GetChild(i);
            for (int j = 0; j < node.childCount; j++)
            {
                string other = node.GetChild(j).name;
                // root.Find matches direct children by name, and a marker named after its own node
                // is skipped, so there are no self-loops.
                if (root.Find(other) != null && other != node.name)
                {
                    Link(node.name, other);
                }
            }
        }
    }

    /// <summary>
    /// 连接两个路径点（双向）
    /// </summary>
    public void Link(string _a, string _b)
    {
        Add(_a, _b);
        Add(_b, _a);
    }

    private void Add(string _a, string _b)
    {
        HashSet<string> set;
        if (!links.TryGetValue(_a, out set))
        {
            set = new HashSet<string>();
            links[_a] = set;
        }
        set.Add(_b);
    }

    /// <summary>
    /// 路径点名对应的子物体名
    /// </summary>
    public string GetPathName(string _name)
    {
        return _name;
    }

    public bool IsPath(string _name)
    {
        return root != null && !string.IsNullOrEmpty(_name) && root.Find(_name) != null;
    }

    public Transform GetPathTran(string _name)
    {
        return root != null && !string.IsNullOrEmpty(_name) ? root.Find(GetPathName(_name)) : null;
    }

    public Vector3 GetPathPos(string _name)
    {
        Transform t = GetPathTran(_name);
        // A missing point falls back to the root position, or to the origin without a root,
        // instead of failing.
        return t != null ? t.position : (root != null ? root.position : Vector3.zero);
    }

    /// <summary>
    /// 离位置最近的路径点
    /// </summary>
    public string GetNearest(Vector3 _pos)
    {
        string best = "";
        float dis = float.MaxValue;
        if (root == null)
        {
            return best;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform node = root.GetChild(i);
            float d = Vector3.Distance(node.position, _pos);
            // The strict less-than keeps the first child on ties; with no root or no children, no
            // node is chosen.
            if (d < dis)
            {
                dis = d;
                best = node.name;
            }
        }
        return best;
    }

    /// <summary>
    /// 从 _start 到 _end 经过的路径点（含起点与终点）；两点不相连时直达
    /// </summary>
    public List<string> GetPathWay(string _start, string _end)
    {
        List<string> result = new List<string>();
        // With no start the route is just the end. An unreachable end yields start then end, so
        // the result is never empty.
        if (string.IsNullOrEmpty(_start))
        {
            result.Add(_end);
            return result;
        }
        if (_start == _end)
        {
            result.Add(_start);
            return result;
        }
        Dictionary<string, string> from = new Dictionary<string, string>();
        Queue<string> queue = new Queue<string>();
        queue.Enqueue(_start);
        from[_start] = null;
        while (queue.Count > 0)
        {
            string cur = queue.Dequeue();
            if (cur == _end)
            {
                // Stopping when the end is dequeued is enough, because BFS fixes each predecessor
                // when the node is first discovered.
                break;
            }
            HashSet<string> next;
            if (!links.TryGetValue(cur, out next))
            {
                continue;
            }
            foreach (string n in next)
            {
                if (!from.ContainsKey(n))
                {
                    from[n] = cur;
                    queue.Enqueue(n);
                }
            }
        }
        if (!from.ContainsKey(_end))
        {
            result.Add(_start);
            result.Add(_end);
            return result;
        }
        // Example: with links A-B, B-C and A-D, the route from A to C is A, B, C.
        for (string p = _end; p != null; p = from[p])
        {
            result.Insert(0, p);
        }
        return result;
    }
}
