using System;

/// <summary>
/// 资源包MD5清单(服务器下发的 json：{"files":[{"file":..,"md5":..,"fileLength":..}]})
/// </summary>
[Serializable]
public class FileMD5
{
    public MD5Message[] files;
}

/// <summary>
/// 单个资源包文件的信息
/// </summary>
[Serializable]
public class MD5Message
{
    /// <summary>
    /// 文件(相对路径)
    /// </summary>
    public string file;
    public string md5;
    /// <summary>
    /// 文件字节数
    /// </summary>
    public string fileLength;
}
