using UnityEngine;

/// <summary>
/// 表格数据加载：各 *Reader 通过表名取得二进制数据。
/// 数据放在 Resources/Tables/&lt;表名&gt;.bytes（由 src/Tables/ 下的 .tsv 经 make_tables.py 生成）。
/// </summary>
public static class TableBytesLoader
{
    /// <summary>
    /// Resources 下存放表格数据的目录
    /// </summary>
    public const string Folder = "Tables";

    /// <summary>
    /// 读取表格的全部字节，找不到时返回 null
    /// </summary>
    public static byte[] Load(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(Folder + "/" + name);
        if (asset == null || asset.bytes == null || asset.bytes.Length == 0)
        {
            Debug.LogError("表格数据不存在: " + Folder + "/" + name);
            return null;
        }
        return asset.bytes;
    }
}
