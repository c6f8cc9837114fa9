/*
 * Moves this object around a loop through the world positions of a root's children at moveSpeed
 * units per second, then jumps back to the first point and clears its trail after the last.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 循环移动
/// </summary>
public class CyclicDisplayShow : MonoBehaviour
{
    List<Vector3> moveList = new List<Vector3>();
    public float moveSpeed = 10;
    /// <summary>
    /// 出生
    /// </summary>
    /// <param name="_root"></param>
    public void Born(Transform _root)
    {
        // Appends instead of replacing, so calling Born twice doubles the route; the root needs at
        // least one child, or indexing the empty list throws.
        foreach (Transform _transform in _root)
        {
            moveList.Add(_transform.position);
        }
        ResetPos();
    }

    private void ResetPos()
    {
        GameProp.Inst.ClearTrailRenderPoint(gameObject.transform);
        transform.position = moveList[startID = 0];
    }
    private int startID;
    private void Update()
    {
        // A point counts as reached when the gap fits in one frame's step. Point 0 is not snapped
        // because ResetPos already placed the object there.
        if (Vector3.Distance(transform.position, moveList[startID]) <= moveSpeed * Time.deltaTime)
        {
            if (startID != 0)
            {
                transform.position = moveList[startID];
            }
            startID++;
            if (startID>= moveList.Count)
            {
                ResetPos();
            }
            transform.LookAt(moveList[startID]);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, moveList[startID], moveSpeed * Time.deltaTime);
        }

    }
}
