/*
 * Keeps one shared pool of inactive GameObjects, keyed by name. ABGetObj hands out the first
 * pooled object under the requested name, or creates one through GameProp.Inst.ABCreatObj and
 * registers that name. RecycleObj deactivates an object and files it under its current name, so
 * reuse only works when that name equals the _objName later passed to ABGetObj.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
public class ObjectPoolCheckpoint
{
    private static ObjectPoolCheckpoint instance;
    /// <summary>
    /// Maps a name to the inactive objects waiting for reuse under it.
    /// </summary>
    private Dictionary<string, List<GameObject>> Pool;
    
    private ObjectPoolCheckpoint()
    {
        Pool = new Dictionary<string, List<GameObject>>();
    }

    /// <summary>
    /// The pool is created on first use, and every caller shares it.
    /// </summary>
    public static ObjectPoolCheckpoint GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPoolCheckpoint();
        }

        return instance;
    }    
    
    public GameObject ABGetObj(ABProjectEnum _type, string _objName)
    {
        GameObject gameObject = null;
        try
        {
            if (Pool.ContainsKey(_objName) && Pool[_objName].Count > 0)
            {
                gameObject = Pool[_objName][0];
                // A destroyed entry compares equal to null in Unity. It is dropped and logged, and
                // control falls through to create a fresh object.
                Pool[_objName].Remove(gameObject);
                if (gameObject == null)
                {
                    DebugGame.LogError(Pool[_objName].Count.ToString()+"  "+_objName+"为空");
                }
                else
                {
                    gameObject.SetActive(true);
                    return gameObject;
                }
            }

            gameObject = GameProp.Inst.ABCreatObj(_type, _objName, true);
            gameObject.SetActive(true);
            // Registering an empty list here lets a later RecycleObj treat the object as belonging
            // to the pool.
            if (!Pool.ContainsKey(_objName))
            {
                Pool.Add(_objName, new List<GameObject>());
            }
        }
        catch 
        {
            // Any exception is only logged. The caller then gets whatever gameObject holds, which
            // may be null or a created object.
            DebugGame.LogError("取出物体出错:"+_type+"    "+_objName);
        }

        return gameObject;
    }

    public void RecycleObj( GameObject _obj,bool _isMap=false)
    {
        // Null objects and objects already in their list are ignored. This stops one object being
        // queued twice and then handed out twice.
        if (_obj == null||Pool.ContainsKey(_obj.name)&&Pool[_obj.name].Contains(_obj))
        {
            return;
        }

        _obj.SetActive(false);
        if (Pool.ContainsKey(_obj.name))
        {
            Pool[_obj.name].Add(_obj);
        }
        else
        {
            DebugGame.LogError("回收到一个不属于对象池的物体："+_obj.name);
            Pool.Add(_obj.name,new List<GameObject> {_obj});
        }

      

    }

    /// <summary>
    /// 删除对象池所有内容
    /// </summary>
    public void RemoveAll()
    {
        // Only the references are dropped. The pooled objects stay in the scene, inactive.
        Pool.Clear();
    }
    
    /// <summary>
    /// 调试当前对象池
    /// </summary>
    public String DebugAllPool()
    {
        int num = 0;
        var result="\n";
        foreach (var p in Pool)
        {
            // For example, keys "A" with 2 objects and "B" with 0 objects give "\nA-2,B-0,".
            result += p.Key + "-" + p.Value.Count + ",";
            num +=p.Value.Count;
        }
        return result;
    }
}
