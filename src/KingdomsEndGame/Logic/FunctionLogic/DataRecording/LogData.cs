/*
 * Holds one day's log: its entries, work-rest times, random event counts and id lists. AddData
 * appends a new entry, then saves and broadcasts it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//日志数据
[Serializable]
public class LogData
{
    public int day;
    public SystemLanguage mLanguage;
    public List<LogItemData> logItemDatas = new();
    public List<int> workRestTimes = new();
    public int randomEventsNumber;
    public int aRandomEventsNumber;
    public List<long> aiNames = new();
    public List<long> aiDailyNames = new();

    public void AddData(LogItemData logItemData)
    {
        // A duplicate entry is ignored, so saving and notifying happen only when the list grows.
        if (!logItemDatas.Contains(logItemData))
        {
            logItemDatas.Add(logItemData);
            DailyPaperManager.Inst.SaveData(1);
            GlobalNotifier.Notify(EventProp.NewLogItem.Name, new EventProp.NewLogItem(1, logItemData));
        }
    }
}
