/*
 * Keeps idle objects in lists keyed by name and hands them out again on request. ABGetObj pops
 * from the end of that name's list, dropping entries that were destroyed, and builds a new object
 * from the asset bundle only when none is left. RecycleObj hides the object and files it under its
 * current GameObject.name. An object therefore goes back to the list it came from only if its name
 * still matches the name used to get it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 常驻对象池：主场景与关卡共用的物体(召唤点、英雄技能、设施展示模型...)按名字回收复用
/// </summary>
public class ObjectPool
{
    private static ObjectPool instance;
    protected readonly Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    protected ObjectPool() { }

    public static ObjectPool GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPool();
        }
        return instance;
    }

    /// <summary>
    /// 取出物体：池里有同名的闲置物体就取出激活，否则从资源包新建(名字即预制体名，回收时按名字归池)
    /// </summary>
    public GameObject ABGetObj(ABProjectEnum _type, string _name)
    {
        if (pool.TryGetValue(_name, out List<GameObject> _list))
        {
            while (_list.Count > 0)
            {
                // Last in, first out. Destroyed entries (Unity null) are removed from the list
                // during the search and never returned.
                GameObject _pooled = _list[_list.Count - 1];
                _list.RemoveAt(_list.Count - 1);
                if (_pooled != null)
                {
                    _pooled.SetActive(true);
                    return _pooled;
                }
            }
        }
        else
        {
            pool.Add(_name, new List<GameObject>());
        }

        GameObject _obj = GameProp.Inst.ABCreatObj(_type, _name);
        if (_obj == null)
        {
            DebugGame.LogError("取出物体出错:" + _type + "    " + _name);
            return null;
        }
        _obj.SetActive(true);
        return _obj;
    }

    /// <summary>
    /// 回收物体：隐藏后按名字放回池中(已在池中的不重复放)
    /// </summary>
    public void RecycleObj(GameObject _obj, bool _isMap = false)
    {
        if (_obj == null)
        {
            return;
        }
        if (!pool.TryGetValue(_obj.name, out List<GameObject> _list))
        {
            _list = new List<GameObject>();
            pool.Add(_obj.name, _list);
        }
        // Linear scan. It stops one object from being listed twice and then handed to two callers.
        if (_list.Contains(_obj))
        {
            return;
        }
        _obj.SetActive(false);
        _list.Add(_obj);
    }
}
