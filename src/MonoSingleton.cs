/*
 * Keeps one cached T per subclass in a static field, since each closed generic type gets its own
 * copy. Instance searches the scene first and, only if it finds none, builds a DontDestroyOnLoad
 * object named after T and adds T to it.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour 单例：第一次取 Instance 时在场景中找，找不到就新建一个同名常驻物体挂上
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected virtual void OnDestroy()
    {
        // Only the cached object clears the field, so the next Instance call searches again or
        // rebuilds.
        if (instance == this) instance = null;
    }
}
