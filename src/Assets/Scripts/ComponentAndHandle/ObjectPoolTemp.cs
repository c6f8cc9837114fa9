/*
 * A second singleton pool, separate from ObjectPool's instance and with its own dictionary (the
 * static new GetInstance hides the base one). RemoveAll only forgets the idle objects; it does not
 * destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 临时对象池：僵尸、子弹、特效等频繁生成的物体按名字回收复用；切换场景(据点退出、每天8点)时 RemoveAll 清空
/// </summary>
public class ObjectPoolTemp : ObjectPool
{
    private static ObjectPoolTemp instance;

    private ObjectPoolTemp() { }

    public static new ObjectPoolTemp GetInstance()
    {
        if (instance == null)
        {
            instance = new ObjectPoolTemp();
        }
        return instance;
    }

    /// <summary>
    /// 清空对象池(池中物体随场景销毁)
    /// </summary>
    public void RemoveAll()
    {
        pool.Clear();
    }
}
