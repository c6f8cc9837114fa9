/*
 * Builds the local paths and download URLs for asset bundles, and manages the bundle directory on
 * disk. PathUrl and HttpDownLoadUrl both reduce a manifest entry to its file name under the
 * platform folder. GetMD5HashFromFile returns the lowercase hex digest used to compare a local
 * file with the manifest. DeleteOtherBundles removes local files whose names are not in the given
 * list.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// 基础配置：资源包的本地根路径、平台目录、下载地址，登录时服务器给的资源包MD5清单(loginBundle)，版本信息
/// </summary>
public class BaseConfig
{
    public static readonly BaseConfig Inst = Singleton<BaseConfig>.Inst;

    /// <summary>
    /// 游戏版本配置
    /// </summary>
    [Serializable]
    public class GameConfigInfo
    {
        /// <summary>
        /// 资源包版本，随登录上报
        /// </summary>
        public string abVersion;
    }

    /// <summary>
    /// 服务器下发的最新资源包清单(FileMD5 的 json)，为空时用上次保存的清单
    /// </summary>
    public string loginBundle = "";

    public GameConfigInfo GameConfig = new GameConfigInfo { abVersion = Application.version };

    /// <summary>
    /// 资源包平台目录
    /// </summary>
    public string platform
    {
        get
        {
            // iOS and macOS players use "IOS"; every other platform, the editor included, uses
            // "Android".
            return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer ? "IOS" : "Android";
        }
    }

    /// <summary>
    /// 资源包所在的本地根路径(可写目录)
    /// </summary>
    public string GetTerracePath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// 资源包文件的本地路径：根路径/平台/Bundle/文件名
    /// </summary>
    public string PathUrl(string _file)
    {
        return Path.Combine(GetTerracePath(), platform, "Bundle", Path.GetFileName(_file.Replace("\\", "/")));
    }

    /// <summary>
    /// 资源包的下载地址：服务器地址/bundle/平台/文件名
    /// </summary>
    public string HttpDownLoadUrl(string _file)
    {
        // The relative path is resolved against HttpClient.url by Uri rules, so a base URL without
        // a trailing slash has its last segment replaced.
        return new Uri(new Uri(HttpClient.Inst.url), "bundle/" + platform + "/" + Path.GetFileName(_file.Replace("\\", "/"))).ToString();
    }

    /// <summary>
    /// 本地文件的MD5(小写16进制)，文件不存在返回空串
    /// </summary>
    public string GetMD5HashFromFile(string _path)
    {
        if (!File.Exists(_path)) return "";
        using (MD5 md5 = MD5.Create())
        using (FileStream fs = File.OpenRead(_path))
        {
            byte[] hash = md5.ComputeHash(fs);
            // Lowercase hex without dashes; a missing file gives "".
            return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        }
    }

    /// <summary>
    /// 删除本地资源包目录中不在最新清单里的文件
    /// </summary>
    public void DeleteOtherBundles(MD5Message[] _files)
    {
        string dir = Path.Combine(GetTerracePath(), platform, "Bundle");
        if (!Directory.Exists(dir)) return;
        var keep = new System.Collections.Generic.HashSet<string>();
        if (_files != null)
        {
            foreach (MD5Message item in _files)
            {
                keep.Add(Path.GetFileName(item.file.Replace("\\", "/")));
            }
        }
        foreach (string file in Directory.GetFiles(dir))
        {
            // Only names are compared, so a file listed in the manifest is kept even if its
            // content differs.
            if (!keep.Contains(Path.GetFileName(file)))
            {
                File.Delete(file);
            }
        }
    }
}
