/*
 * A plain serializable record with no logic; each public field is one stored value.
 */
using System;

/// <summary>
/// 帮助提示的查看记录(存档 json)：各界面是否看过帮助(1看过)，看过帮助的房间id列表(逗号分隔)
/// </summary>
[Serializable]
public class HelpRecord
{
    public int profittab;
    public int uicamp;
    public int uiemploy;
    public int uicard;
    public string openRooms;
}
