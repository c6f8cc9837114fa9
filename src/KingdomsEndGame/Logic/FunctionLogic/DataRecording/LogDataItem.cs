/*
 * Describes one serializable log entry: its kind, time of day, text ids, name and event details.
 */
using System;
using UnityEngine;

//日志单数据
[Serializable]
public class LogItemData
{
    public bool isRandomEventItem;
    public LogDataItemType type;
    public int day;
    public int h;   //小时
    public int m;//分钟
    public int textId;   //预设文本
    public int roomTextId;
    public int occupationTextId;
    public long nameId = 0;  //名字
    public string name = null;  //名字
    public string description;   //详细
    public int cardId;
    public int eventID;   //事件id
    public int eventType;   //事件类型
    public bool isComplete;

    /// <summary>
    /// Minutes default to 0, so a call with only day and hour puts the entry on the hour.
    /// </summary>
    public void SetTimeInfo(int _day, int _h, int _m = 0)
    {
        day = _day;
        h = _h;
        m = _m;
    }
}
