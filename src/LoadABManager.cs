/*
 * Loads asset bundles from local files and caches each open bundle by its combined path, so every
 * asset request goes through LoadAssetBundle and reuses a bundle already opened. LoadAsset first
 * looks in Resources, but only when a TextAsset is requested, and otherwise falls back to the
 * bundle. LoadAllAsset and the sprite and async helpers all route through the same cache, which
 * lives in the singleton instance.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 资源包加载：资源包按 路径/平台/Bundle/包名 从本地读取，加载过的包缓存复用。
/// 包内的文本(表、json配置)先在 Resources/包名/资源名 下找(随程序发布的文本)，找不到再从资源包取；
/// 缺失的包和资源按占位规则由引擎给出同名空白资源。
/// </summary>
public class LoadABManager
{
    public static readonly LoadABManager Inst = Singleton<LoadABManager>.Inst;

    private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// 加载(或取缓存的)资源包
    /// </summary>
    public AssetBundle LoadAssetBundle(string _way, string _path, string _bundleName)
    {
        // The cache key is the combined path, with a null way or path treated as empty. For
        // example (null, "Android", "ui.ab") keys as "Android" plus the platform separator plus
        // "ui.ab".
        string full = Path.Combine(_way ?? "", _path ?? "", _bundleName);
        // A cached entry that has become null, for example an unloaded bundle, is ignored and the
        // file is opened again below.
        if (bundles.TryGetValue(full, out AssetBundle bundle) && bundle != null)
        {
            return bundle;
        }
        bundle = AssetBundle.LoadFromFile(full);
        if (bundle == null)
        {
            DebugGame.LogError("资源包加载失败 " + full);
            // Failures are not cached, so the next call tries the file again.
            return null;
        }
        bundles[full] = bundle;
        return bundle;
    }

    /// <summary>
    /// 从资源包取一个资源
    /// </summary>
    public T LoadAsset<T>(string _way, string _path, string _bundleName, string _name) where T : Object
    {
        if (typeof(T) == typeof(TextAsset))
        {
            // The bundle name without its extension becomes the Resources folder. For example,
            // bundle "table.ab" and name "Hero" look up Resources/table/Hero.
            T text = Resources.Load<T>(Path.GetFileNameWithoutExtension(_bundleName) + "/" + _name);
            if (text != null) return text;
        }
        AssetBundle bundle = LoadAssetBundle(_way, _path, _bundleName);
        if (bundle == null) return null;
        return bundle.LoadAsset<T>(_name);
    }

    /// <summary>
    /// 取资源及其子资源(图集里的全部 Sprite、预制体与其子物体...)
    /// </summary>
    public T[] LoadAllAsset<T>(string _way, string _path, string _bundleName, string _name) where T : Object
    {
        AssetBundle bundle = LoadAssetBundle(_way, _path, _bundleName);
        // A missing bundle yields an empty array, never null.
        if (bundle == null) return new T[0];
        List<T> result = new List<T>();
        foreach (Object item in bundle.LoadAssetWithSubAssets(_name))
        {
            // Only sub-assets of type T are kept. For example, with T as Sprite, an atlas texture
            // is dropped and its sprites remain.
            if (item is T t) result.Add(t);
        }
        return result.ToArray();
    }

    /// <summary>
    /// 取图片
    /// </summary>
    public Sprite LoadAssetBundleSprite(string _way, string _path, string _bundleName, string _name)
    {
        return LoadAsset<Sprite>(_way, _path, _bundleName, _name);
    }

    /// <summary>
    /// 异步取资源：包在本地, 取到即回调(房间 Start 之后的 OnLateStart 读刚创建的设施)
    /// </summary>
    public void LoadAssetBundleAsync(string _way, string _path, string _bundleName, string _name, CallBack<Object> _callBack)
    {
        // This runs synchronously, so the callback fires before the method returns, and it
        // receives null when the bundle or asset is missing.
        _callBack?.Invoke(LoadAsset<Object>(_way, _path, _bundleName, _name));
    }
}
