/*
 * Gathers the transforms of colliders near a point or ahead of a transform, using Unity overlap
 * queries or fans of raycasts. The overlap methods add each collider's transform with no
 * de-duplication, so an object with several colliders can appear more than once. The sector
 * methods sweep rays on both sides of the forward direction and merge hits through AddLook, so
 * each transform appears once. Every call builds a fresh list, and the class keeps no state
 * besides the shared Inst.
 */
using UnityEngine;
using System.Collections.Generic;
public class RangeDetector
    {
    /// <summary>
    /// Singleton&lt;RangeDetector&gt; builds this object once with new T(), so Inst and
    /// Singleton&lt;RangeDetector&gt;.Inst are the same instance.
    /// </summary>
    public static readonly RangeDetector Inst = Singleton<RangeDetector>.Inst;

    /// <summary>
    /// 在target目标附近范围进行球形检测
    /// </summary>
    public  List<Transform> Sphere(Transform _tran,float _range,int _layer)
    {
        return Sphere(_tran.position, _range, _layer);
    }
    /// <summary>
    /// Here _layer is passed to OverlapSphere as a layer mask.
    /// </summary>
    public List<Transform> Sphere(Vector3 _ve, float _range, int _layer)
    {
        List<Transform> list1 = new List<Transform>();
        Collider[] _colliders = Physics.OverlapSphere(_ve, _range, _layer);

        foreach (var col in _colliders)
        {
            list1.Add(col.transform);
        }
        return list1;
    }
    /// <summary>
    /// 真圆形扫描法
    /// </summary>
    public List<Transform> Circle(Transform _tran,float _range, int _layer ) {
        Vector3 pos = _tran.position;
        List<Transform> list1 = new List<Transform>();
        Collider[] _colliders = Physics.OverlapSphere(pos, _range, _layer);

        foreach (var col in _colliders)
        {
            // Keeps only hits whose transform pivot is strictly inside _range, dropping colliders
            // that only graze the sphere.
            if (Vector3.Distance(pos, col.transform.position) < _range)
            {
                list1.Add(col.transform);
            }
        }
        return list1;
    }
    /// <summary>
    /// 在物体正前方扇形范围的检测
    /// </summary>
    public List<Transform> Sector(Transform _tran, float _angle,float _accurate,float _range, int _layer,Color _debugColor) {
        List<Transform> lookList = new List<Transform>();
        AddLook(lookList,LookAround(_tran, Quaternion.identity, _range, _layer, _debugColor));
        //射线与正前方的夹角
        float angle = (_angle*0.5f) / _accurate;
        for (int i = 0; i < _accurate; i++)
        {
            //左右两边各个角度的检测
            float _leftAngle = angle * (i + 1);
            AddLook(lookList, LookAround(_tran, Quaternion.Euler(0, -_leftAngle, 0), _range, _layer, Color.green));
            AddLook(lookList, LookAround(_tran, Quaternion.Euler(0, _leftAngle, 0), _range, _layer, Color.green));
        }
        return lookList;
    }

    /// <summary>
    /// Skips misses (null) and transforms already in the list, using a linear Contains.
    /// </summary>
    private void AddLook(List<Transform> _list,Transform _t) {
        if (_t != null && !_list.Contains(_t))
        {
            _list.Add(_t);
        }
    }

    public Transform LookAround(Transform _tran,Quaternion _eulerAnger, float _lookRange, int _layer, Color _debugColor)
    {
        Debug.DrawRay(_tran.transform.position, _eulerAnger * _tran.transform.forward.normalized * _lookRange, _debugColor);
        RaycastHit hitInfo;
        // The raycast has no mask, so the first object hit blocks the ray. It counts only if its
        // layer index equals _layer exactly.
        if (Physics.Raycast(_tran.position, _eulerAnger * _tran.forward, out hitInfo,_lookRange))
        {
            if (hitInfo.transform.gameObject.layer == _layer)
            {
                return hitInfo.transform;
            }
        }

        return null;
    }
    public List<Transform> SectorAll(Transform _tran, float _angle, float _accurate, float _range, string _layerName, Color _debugColor)
    {
        List<Transform> lookList = new List<Transform>();
        LookAroundAll(lookList, _tran, Quaternion.identity, _range, _layerName, _debugColor);
        //射线与正前方的夹角
        float angle = (_angle * 0.5f) / _accurate;
        for (int i = 0; i < _accurate; i++)
        {
            //左右两边各个角度的检测
            float _leftAngle = angle * (i + 1);
            LookAroundAll(lookList, _tran, Quaternion.Euler(0, (_leftAngle), 0), _range, _layerName, _debugColor);
            LookAroundAll(lookList, _tran, Quaternion.Euler(0, -(_leftAngle), 0), _range, _layerName, _debugColor);
        }
        return lookList;
    }

    public void LookAroundAll(List<Transform> _list,Transform _tran, Quaternion _eulerAnger, float _lookRange, string _layerName, Color _debugColor)
    {
        Debug.DrawRay(_tran.transform.position + Vector3.up*0.3f, _eulerAnger * _tran.transform.forward.normalized * _lookRange, _debugColor);
        //计量射线
        RaycastHit[] hitInfos = Physics.RaycastAll(_tran.position + Vector3.up * 0.3f, _eulerAnger * _tran.forward, _lookRange, LayerMask.GetMask(_layerName));
        foreach (var info in hitInfos)
        {
            AddLook(_list, info.transform);
        }
    }

    public List<Transform> LookAroundAllBox(Vector3 _center,Quaternion _eulerAnger, float _lookRange, float _size, string _layerName, Color _debugColor)
    {
        List<Transform> _list = new List<Transform>();
        // Half extents. Size 2 with range 10 gives (1, 0.5, 5), which is a box 2 wide, 1 tall and
        // 10 long, centred on _center.
        Collider[] cols = Physics.OverlapBox(_center,new Vector3(_size,1, _lookRange)*0.5f,_eulerAnger, LayerMask.GetMask(_layerName));
        foreach (var t in cols)
        {
            _list.Add(t.transform);
        }

        DebugGame.LogError("当前范围内目标：" + _list.Count);
        return _list;
    }

}
