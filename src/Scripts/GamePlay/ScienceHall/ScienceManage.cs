/*
 * Tracks the science hall's two currencies (science points and gene debris), their unclaimed
 * pools, the level of the point-producing machine, and each technology's level and attribute
 * value. All of this is saved as one delimited string through ReadWrite.Inst.ScienceDate. Start
 * must run first: it loads or seeds scienceDic, builds the type and prerequisite tables from
 * ScienceHallReader, and credits output earned while offline. After that, Update polls
 * OutputCountdown, which adds one cycle of output to the unclaimed pool each time the 60-second
 * countdown runs out, and claiming moves that pool into the spendable balance. Type 1 technologies
 * cost science points, type 2 cost gene debris, and type 3 are timed upgrades held in two slots.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using System.Globalization;
using UnityEngine.Events;

public class ScienceManage
{
    /// <summary>
    /// Shared instance from Singleton&lt;ScienceManage&gt;; Update and the unlock dialog callback
    /// call back through it.
    /// </summary>
    public static readonly ScienceManage Inst = Singleton<ScienceManage>.Inst;
    private MyGameConfig config => GameProp.Inst.MyGameConfig;

    /// <summary>
    /// Points produced but not yet claimed; every output path clamps it to
    /// NotReceiveScienceTechnologyPointMax.
    /// </summary>
    private int notReceiveScienceTechnologyPoint = 0; //未领取的科技点
    private int scienceTechnologyPoint = 0; //科技点
    private int scienceTechnologyPointLevel = 1; //科技点等级
    /// <summary>
    /// Held as a local-time "yyyy-MM-dd HH:mm:ss" string and compared with
    /// PublicFunction.CompareTimeWithSecond. Both OffLineOutput and OutputCountdown measure from
    /// it, so resetting it restarts the production cycle.
    /// </summary>
    private string OutputStartTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"); //产出起始时间
    /// <summary>
    /// Seconds left in the current cycle, counted from OutputStartTime; 60 is a full cycle.
    /// </summary>
    private int scienceTechPointOutputCountdown = 60; //产出倒计时
    private bool isScienceOpen = false; //科技馆解锁状态

    private bool sTTwoUnlockState = false; //二级科技解锁状态
    private int notReceiveGeneDebris = 0; //未领取的基因碎片
    private int geneDebris = 0; //基因碎片
    private int periodTimeoutPutGD;
    /// <summary>
    /// Gene debris budget that ZWGeneDebrisAssignment spreads over the generated zombies; that
    /// method always drains it to zero.
    /// </summary>
    private int ZWGeneDebris; //僵尸死亡碎片数量

    private bool sTThreeUnlockState = false; //三级科技第二空位解锁状态
    /// <summary>
    /// The two type 3 upgrade slots. ISUnlockST and ScienceLvUp treat a slot whose value converts
    /// to 0 or less as empty.
    /// </summary>
    private ScienceHallEffectEnum[] unlockSTId = { 0, ScienceHallEffectEnum.Null }; //3级科技升级ID
    /// <summary>
    /// Start time string for each slot, matched to unlockSTId by index; cleared to "" when the
    /// slot's upgrade completes or the slot is freed.
    /// </summary>
    private string[] unlockSTIdTime = { "", "" }; //3级科技升级起始时间
    /// <summary>
    /// Level and current attribute value per technology id. Start adds an entry for every id from 1
    /// to ScienceHallReader.dataCount, so lookups by those ids do not throw.
    /// </summary>
    private Dictionary<ScienceHallEffectEnum, ScienceTechnologyAttribute> scienceDic = new Dictionary<ScienceHallEffectEnum, ScienceTechnologyAttribute>(); //科技ID表

    /// <summary>
    /// ScienceHall rows grouped by TypeID; filled by LoadScienceTypeDic.
    /// </summary>
    private Dictionary<int, List<ScienceHall>> scienceTypeDic = new Dictionary<int, List<ScienceHall>>();// 分类字典表

    /// <summary>
    /// For type 1, rows grouped by their Pre value, so one lookup returns every row that names that
    /// prerequisite; the next two fields do the same for types 2 and 3.
    /// </summary>
    private Dictionary<int, List<ScienceHall>> scienceOnePreDic = new Dictionary<int, List<ScienceHall>>(); //1级前置字典表
    private Dictionary<int, List<ScienceHall>> scienceTwoPreDic = new Dictionary<int, List<ScienceHall>>(); //2级前置字典表
    private Dictionary<int, List<ScienceHall>> scienceThreePreDic = new Dictionary<int, List<ScienceHall>>(); //3级前置字典表

    public void Start()
    {
        // An empty result means no save exists yet.
        var jsonStr = ReadWrite.Inst.ScienceDate.Read(false);
        if (string.IsNullOrEmpty(jsonStr))
        {
            // New save: one zeroed entry per configured technology, written at once so the next
            // launch loads it instead.
            for (int i = 1; i <= ScienceHallReader.dataCount; i++)
            {
                scienceDic.Add((ScienceHallEffectEnum)i, new ScienceTechnologyAttribute());
            }
            SetDateJson();
        }
        else
        {
            GetDateJson(jsonStr);
        }
        GlobalNotifier.Notify(EventProp.UIScienceUpEvent.Name, new EventProp.UIScienceUpEvent(0, 3));
        // Order matters: LoadScienceTypePreDic reads the lists that LoadScienceTypeDic builds.
        LoadScienceTypeDic();
        LoadScienceTypePreDic();
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name, new EventProp.UIScienceAndGeneDebrisEvent(1));
        // Credits whole minutes elapsed since the saved OutputStartTime.
        OffLineOutput();
    }

    /// <summary>
    /// Writes the layout GetDateJson parses. The header is comma-separated groups of '|'-separated
    /// values, followed by the machine level and '_'. Then comes one "id,level,attribute;" entry
    /// per technology, e.g. id 3, level 2, attribute 0.15 gives "3,2,0.15;". Booleans are written
    /// as "True"/"False", which bool.Parse accepts.
    /// </summary>
    private string SetDateJson()
    {
        string Json = "";
        Json += this.GeneDebris + "|" + this.STTwoUnlockState + "|" + this.NotReceiveGeneDebris + ",";
        Json += this.ScienceTechnologyPoint + "|" + this.NotReceiveScienceTechnologyPoint + "|" + this.OutputStartTime + ",";
        Json += ((int)UnlockSTId(0)) + "|" + ((int)UnlockSTId(1)) + "|" + sTThreeUnlockState + ",";
        Json += unlockSTIdTime[0] + "|" + unlockSTIdTime[1] + ",";
        // The machine level is written as a fifth header field; GetDateJson reads only the first
        // four, and STMuseumInit and ScienceTechnologyTypeOneUp set this value.
        Json += this.ScienceTechnologyPointLevel + "_";
        foreach (var one in scienceDic)
        {
            Json += ((int)one.Key) + ",";
            Json += one.Value.level + ",";
            // InvariantCulture keeps '.' as the decimal mark, so a locale that uses ',' cannot
            // collide with the ',' separator.
            Json += one.Value.attributeNumber.ToString(CultureInfo.InvariantCulture) + ";";
        }
        ReadWrite.Inst.ScienceDate.Write(Json);
        return Json;
    }

    private void GetDateJson(string _json)
    {
        scienceTypeDic.Clear();
        var oneSplit = _json.Split('_')[0];
        var twoSplit = _json.Split('_')[1];
        var splitString = oneSplit.Split(',');
        string[] temp1 = splitString[0].Split('|');
        // Gene debris fields are read only when the first group has all three values; otherwise
        // they keep their defaults.
        if (temp1.Length >= 3)
        {
            this.geneDebris = int.Parse(temp1[0]);
            this.sTTwoUnlockState = bool.Parse(temp1[1]);
            this.notReceiveGeneDebris = int.Parse(temp1[2]);
        }
        string[] temp2 = splitString[1].Split('|');
        this.scienceTechnologyPoint = int.Parse(temp2[0]);
        this.notReceiveScienceTechnologyPoint = int.Parse(temp2[1]);
        // Restores the cycle start so OffLineOutput can measure the time spent offline.
        this.OutputStartTime = temp2[2];
        string[] temp3 = splitString[2].Split('|');
        string[] temp4 = splitString[3].Split('|');
        for (int i = 0; i < 2; ++i)
        {
            unlockSTId[i] = (ScienceHallEffectEnum)(int.Parse(temp3[i]) == 0 ? 0 : int.Parse(temp3[i]));
            unlockSTIdTime[i] = temp4[i];
        }

        // The trailing ';' written by SetDateJson leaves an empty last element, which the check
        // below skips.
        var twoSplitString = twoSplit.Split(';');
        foreach (var var in twoSplitString)
        {
            if (string.IsNullOrEmpty(var))
                continue;
            var splitString_1 = var.Split(',');
            var attribute = new ScienceTechnologyAttribute();
            attribute.level = int.Parse(splitString_1[1]);
            attribute.attributeNumber = float.Parse(splitString_1[2], CultureInfo.InvariantCulture);
            var index = (ScienceHallEffectEnum) int.Parse(splitString_1[0]);
            // Add throws if an id appears twice; SetDateJson writes each dictionary key once.
            scienceDic.Add(index, attribute);
        }
        // Fills ids the save lacks, for example when dataCount exceeds the number of saved
        // entries, with zeroed entries.
        for (int i = 1; i <= ScienceHallReader.dataCount; i++)
        {
            if (!scienceDic.ContainsKey((ScienceHallEffectEnum)i))
                scienceDic.Add((ScienceHallEffectEnum)i, new ScienceTechnologyAttribute());
        }
    }

    private void LoadScienceTypeDic()
    {
        for (int i = 1; i <= ScienceHallReader.dataCount; i++)
        {
            var data = ScienceHallReader.Lookup(i);
            // Ids with no config row are skipped; the Contains check keeps a repeated call from
            // adding duplicates.
            if (data == null)
                continue;
            if (!scienceTypeDic.ContainsKey(data.TypeID))
            {
                var list = new List<ScienceHall>();
                scienceTypeDic.Add(data.TypeID, list);
            }

            if (!scienceTypeDic[data.TypeID].Contains(data))
                scienceTypeDic[data.TypeID].Add(data);
        }
    }

    private void LoadScienceTypePreDic()
    {
        for (int i = 1; i <= 3; i++)
        {
            // Requires scienceTypeDic to hold keys 1, 2 and 3; the indexer throws
            // KeyNotFoundException otherwise.
            var list = scienceTypeDic[i];
            var scienceDic = scienceOnePreDic;

            switch (i)
            {
                case 1:
                    scienceDic = scienceOnePreDic;
                    break;
                
                case 2:
                    scienceDic = scienceTwoPreDic;
                    break;
                
                case 3:
                    scienceDic = scienceThreePreDic;
                    break;
            }

            foreach (var val in list)
            {
                if (val == null)
                    continue;

                // Creates the list for a Pre value the first time that value appears.
                if (!scienceDic.ContainsKey(val.Pre))
                {
                    var templist = new List<ScienceHall>();
                    scienceDic.Add(val.Pre, templist);
                }

                if (!scienceDic[val.Pre].Contains(val))
                    scienceDic[val.Pre].Add(val);
            }
        }
    }

    //科技馆初始化数据
    public void STMuseumInit(CS.STMuseumInitDate _date)
    {
        // Server data sets the machine level, and the second slot counts as unlocked when
        // unlockScienceSkillBar is positive.
        this.scienceTechnologyPointLevel = _date.level;
        sTThreeUnlockState = _date.unlockScienceSkillBar > 0;
    }

    //未领取的科技点最大值
    public int NotReceiveScienceTechnologyPointMax => (int)(GetScienceTechnologyPoint.Max * (1 + (MonthCardManager.Inst.MonthCardOne ? 4f : 0)));

    //未领取的科技点
    public int NotReceiveScienceTechnologyPoint => notReceiveScienceTechnologyPoint;

    //科技点是否存满
    public bool ISScienceTechnologyPointMax => NotReceiveScienceTechnologyPoint >= NotReceiveScienceTechnologyPointMax;

    //科技点
    public int ScienceTechnologyPoint => scienceTechnologyPoint;

    //科技产量
    public int ScienceTechnologyOutput => (int)(GetScienceTechnologyPoint.Output *
                                                (1 + (MonthCardManager.Inst.MonthCardOne ? 0.5f : 0)));

    //科技机等级
    public int ScienceTechnologyPointLevel => scienceTechnologyPointLevel;

    //最顶级？
    public bool ScienceTechPointMax => scienceTechnologyPointLevel >= ScienceHallOtherReader.dataCount;

    //科技点产出倒计时
    public int ScienceTechPointOutputCountdown => scienceTechPointOutputCountdown;

    //设置科技点产出时间条
    public void SetScienceTechPointOutputCountdown(int _time)
    {
        // The new value is measured from the current OutputStartTime by OutputCountdown.
        scienceTechPointOutputCountdown = _time;
    }

    //二级科技是否解锁
    public bool STTwoUnlockState => sTTwoUnlockState;

    //未领取的基因碎片存储空间
    public int NotReceiveGeneDebrisMax =>
        (int)(GameProp.Inst.MyGameConfig.NotReceiveGeneDebrisMax *
              (1 + (MonthCardManager.Inst.MonthCardOne ? 0.5f : 0)));

    //未领取的基因碎片
    public int NotReceiveGeneDebris => notReceiveGeneDebris;

    //是否已达产出上限
    public bool ISGeneDebrisMax =>
        NotReceiveGeneDebris >= NotReceiveGeneDebrisMax && GuideProp.Inst.Check_Timeline(21);

    //是否满足解锁条件
    public bool ISUnlockCondition
        => !sTTwoUnlockState && geneDebris >= GameProp.Inst.MyGameConfig.scienceTechnologyTwoUnlockPrice;

    //基因碎片
    public int GeneDebris => geneDebris;

    //三级科技解锁状态
    public bool STThreeUnlockState => MonthCardManager.Inst.MonthCardOne;

    /// <summary>
    /// 获取3级科技id
    /// </summary>
    /// <param name="_index">0：1栏位；1：2栏位</param>
    public ScienceHallEffectEnum UnlockSTId(int _index) => unlockSTId[_index];
    
    //是否满足3级科技点解锁条件
    public bool ISUnlockST => CheckpointProp.Inst.GetLevel > GameProp.Inst.MyGameConfig.scienceTechnologyThreeUnlockLevel
                             && ((int)unlockSTId[0] <= 0 || (MonthCardManager.Inst.MonthCardOne && (int)unlockSTId[1] <= 0));

    /// <summary>
    /// 获取3级科技升级起始时间
    /// </summary>
    /// <param name="_index">0：1栏位；1：2栏位</param>
    public string UnlockSTIdTime(int _index) => unlockSTIdTime[_index];
    #region 科技点

    /// <summary>
    /// 获取科技点系数
    /// </summary>
    public ScienceHallOther GetScienceTechnologyPoint =>
        ScienceHallOtherReader.Lookup(scienceTechnologyPointLevel);

    /// <summary>
    /// Grants 1000 of both currencies and only notifies the UI; it does not call SetDateJson.
    /// </summary>
    public void ADDGeneDebris()
    {
        scienceTechnologyPoint += 1000;
        geneDebris += 1000;
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name, new EventProp.UIScienceAndGeneDebrisEvent(1));
    }

    public void ScienceUnlock()
    {
        // Starts the cycle now, so OffLineOutput does not credit time before this call.
        OutputStartTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        SetDateJson();
    }

    public ScienceTechnologyAttribute GetScienceAttribute(ScienceHallEffectEnum _id)
    {
        // Throws KeyNotFoundException for an id absent from scienceDic.
        return scienceDic[_id];
    }

    public float GetScienceAttributeNum(ScienceHallEffectEnum _id)
    {
        return GetScienceAttribute(_id).attributeNumber;
    }

    public int GetScienceAttributeLv(ScienceHallEffectEnum _id)
    {
        return GetScienceAttribute(_id).level;
    }

    #endregion

    #region 全部科技升级

    public List<ScienceHall> GetScienceType(int _type)
    {
        // Throws for a type that has no configured rows.
        return scienceTypeDic[_type];
    }

    public Dictionary<int, List<ScienceHall>> GetScienceTypePre(int _type)
    {
        // Any type other than 2 or 3 falls back to the type 1 table.
        var scienceDic = scienceOnePreDic;
        switch (_type)
        {
            case 1:
                scienceDic = scienceOnePreDic;
                break;
            
            case 2:
                scienceDic = scienceTwoPreDic;
                break;
                
            case 3:
                scienceDic = scienceThreePreDic;
                break;
        }
        return scienceDic;
    }

    public void OffLineOutput()
    {
        float time;
        time = (float) PublicFunction.CompareTimeWithSecond(
            DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"),
            OutputStartTime);
        // Under a minute nothing changes and the start time is kept, so partial progress carries
        // into OutputCountdown.
        if (time >= 60)
        {
            OutputStartTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            // Example: 150 seconds elapsed gives 2 whole cycles, and the countdown becomes 60 -
            // 150 % 60 = 30. The cast applies before %, and the leftover 30 seconds then count
            // from the new start time.
            int num = Mathf.FloorToInt(time / 60);
            notReceiveScienceTechnologyPoint += ScienceTechnologyOutput * num;
            // When the pool hits the cap, the leftover seconds are dropped and a full 60-second
            // cycle begins.
            if (notReceiveScienceTechnologyPoint >= (int) NotReceiveScienceTechnologyPointMax)
            {
                this.notReceiveScienceTechnologyPoint = this.NotReceiveScienceTechnologyPointMax;
                scienceTechPointOutputCountdown = 60;
            }
            else
            {
                scienceTechPointOutputCountdown = 60 - (int) time % 60;
            }
            FullNotices();
            SetDateJson();
        }
    }

    /// <summary>
    /// Returns the seconds left as text; Update calls it every frame once science is unlocked.
    /// </summary>
    public string OutputCountdown()
    {
        int canUpdateTime = 0;
        float timer;
        timer = (float) PublicFunction.CompareTimeWithSecond(
            DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"),
            OutputStartTime);
        // Example: countdown 30 with 12 seconds elapsed returns 18.
        canUpdateTime = (int) (scienceTechPointOutputCountdown - timer);
        if (notReceiveScienceTechnologyPoint == NotReceiveScienceTechnologyPointMax)
        {
            // A full pool shows 60 and produces nothing; the start time is not reset here, so
            // ReceiveScienceTechnologyPoint resets it when claiming a full pool.
            canUpdateTime = 60;
        }
        else if (notReceiveScienceTechnologyPoint < NotReceiveScienceTechnologyPointMax && canUpdateTime <= 0)
        {
            // Produces one cycle, which sets the countdown back to 60 and restarts the clock; this
            // call still returns the expired value.
            ScienceTechnologyPointOutput();
        }

        return canUpdateTime.ToString();
    }

    public void ScienceLvUp(ScienceHallEffectEnum _enum)
    {
        // Reads the level before upgrading, so the price matches ScienceUpgradeCost at the current
        // level.
        var atrLevel = GetScienceAttributeLv(_enum);
        if (IsScienceMax(_enum))
            return;
        // If the player cannot pay, nothing is spent, but the task counters below still advance; a
        // technology already at max returns before them.
        if (ScienceLvUpExpend(_enum))
        {
            var config = ScienceHallReader.Lookup((int) _enum);
            if (config != null)
            {
                // Example: Cost 100, PriceAdd 50, level 2 gives a price of 200. Types other than 1
                // and 2 deduct nothing.
                var price = config.Cost + atrLevel * config.PriceAdd;
                switch (config.TypeID)
                {
                    case 1:
                        scienceTechnologyPoint -= (int) price;
                        break;

                    case 2:
                        geneDebris -= (int) price;
                        break;
                }

                scienceDic[_enum].level = atrLevel + 1;
                // Recomputes the attribute for the new level, which also saves.
                UpdateScienceTechnologyAttribute(_enum);
                GlobalNotifier.Notify(EventProp.UIScienceUpEvent.Name,
                    new EventProp.UIScienceUpEvent((int) _enum, config.TypeID));
            }
        }

        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type4, 1, 0);
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type4, 1, 1);
        DebugGame.Log("科技馆：升级" + _enum + "  " + scienceDic[_enum].level);
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type10, 1);
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type11, 1);
    }

    /// <summary>
    /// Completes timed type 3 upgrades: a slot finishes once the seconds elapsed since its start
    /// time reach ScienceUpgradeCost for its technology.
    /// </summary>
    public void ScienceLvUp()
    {
        for (int i = 0; i < 2; i++)
        {
            if (UnlockSTId(i) > 0)
            {
                // Returning here ends the whole call, so slot 1 is not checked in the same pass.
                if (IsScienceMax(UnlockSTId(i)))
                {
                    ScienceHallReader.Lookup((int) UnlockSTId(i));
                    return;
                }

                var timer = (float) PublicFunction.CompareTimeWithSecond(
                    DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"), unlockSTIdTime[i]);
                if (timer >= ScienceUpgradeCost(UnlockSTId(i)))
                {
                    var atrLevel = GetScienceAttributeLv(UnlockSTId(i));
                    scienceDic[UnlockSTId(i)].level = atrLevel + 1;
                    UpdateScienceTechnologyAttribute(UnlockSTId(i));
                    // Keeps the id for the notification before the slot is cleared.
                    var type = (int) UnlockSTId(i);
                    unlockSTIdTime[i] = "";
                    // Clearing the slot lets ISUnlockST report it free again.
                    unlockSTId[i] = 0;
                    SetDateJson();
                    FullNotices();
                    GlobalNotifier.Notify(EventProp.UIScienceUpEvent.Name, new EventProp.UIScienceUpEvent(type, 3));
                }
            }
        }
    }

    public void OpenScienceLvUpRequest(ScienceHallEffectEnum _enum, int _index)
    {
        // Both daily task counters advance before the upgrade starts.
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type4, 1, 0);
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type4, 1, 1);
        OpenScienceLvUp(_enum, _index);
    }

    public void OpenScienceLvUp(ScienceHallEffectEnum _enum, int _index)
    {
        // Overwrites whatever the slot held; _index must be 0 or 1, or the array throws.
        unlockSTId[_index] = _enum;
        unlockSTIdTime[_index] = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        GlobalNotifier.Notify(EventProp.UIScienceUpEvent.Name, new EventProp.UIScienceUpEvent((int) _enum, 3));
        FullNotices();
        SetDateJson();
    }

    public void OpenScienceLvUpReceive(CS.STThreeUpDate date)
    {
        // Only saves and notifies with the id the server sent; slot state is left unchanged.
        SetDateJson();
        GlobalNotifier.Notify(EventProp.UIScienceUpEvent.Name, new EventProp.UIScienceUpEvent(date.id, 3));
    }

    /// <summary>
    /// 解锁3级科技空位
    /// </summary>
    public void UnlockVacancy()
    {
        // Freeing slot 1 drops any upgrade it was running.
        unlockSTId[1] = 0;
        unlockSTIdTime[1] = "";
        sTThreeUnlockState = true;
        GlobalNotifier.Notify(EventProp.UIScienceUpEvent.Name, new EventProp.UIScienceUpEvent(0, 3));
        FullNotices();
        SetDateJson();
    }

    public bool IsScienceMax(ScienceHallEffectEnum _enum)
    {
        var config = ScienceHallReader.Lookup((int) _enum);
        // An id with no config row counts as not maxed.
        return config != null && GetScienceAttributeLv(_enum) >= config.MaxLv;
    }

    public bool ScienceLvUpExpend(ScienceHallEffectEnum _id)
    {
        var config = ScienceHallReader.Lookup((int) _id);
        if (config != null)
        {
            int num = 0;
            // Type 1 compares science points and type 2 gene debris; any other type compares 0, so
            // only a price of 0 passes.
            switch (config.TypeID)
            {
                case 1:
                    num = ScienceTechnologyPoint;
                    break;

                case 2:
                    num = GeneDebris;
                    break;
            }

            float price = ScienceUpgradeCost(_id);
            DebugGame.Log("科技馆：升级价格  " + price + "  是否足够：" + (num >= price));
            return num >= price;
        }

        return false;
    }

    public bool SienceLvUpMax(ScienceHallEffectEnum _id)
    {
        var config = ScienceHallReader.Lookup((int) _id);

        // Returns true while the level is still below MaxLv, that is, while an upgrade remains
        // possible. The id must have a config row, because config is used without a null check.
        if (GetScienceAttributeLv(_id) < config.MaxLv)
        {
            return true;
        }

        return false;
    }

    public float ScienceUpgradeCost(ScienceHallEffectEnum _id)
    {
        float num = 0;
        var config = ScienceHallReader.Lookup((int) _id);
        if (config != null)
            num = config.Cost + scienceDic[_id].level * config.PriceAdd;
        return num;
    }

    public void ScienceTechnologyTypeOneUp()
    {
        // Passes an empty callback; the local level change happens in the int overload.
        DateHandle.Inst.ScienceTechnologyTypeOneUp(() => { });
    }

    public void ScienceTechnologyTypeOneUp(int _level)
    {
        // GetScienceTechnologyPoint looks up its row by this level, so output, cap and upgrade
        // cost all follow the new value.
        scienceTechnologyPointLevel = _level;
        SetDateJson();
        GlobalNotifier.Notify(EventProp.UITechnologyEvent.Name, new EventProp.UITechnologyEvent(1, 1));
    }

    public float ScienceTechnologyTypeOneUpCost()
    {
        // Returns 0 when the current level has no row.
        if (GetScienceTechnologyPoint != null)
            return GetScienceTechnologyPoint.Expend;
        return 0;
    }

    public bool ScienceTechnologyTypeOneUpExpend()
    {
        return GetScienceTechnologyPoint != null
               && MapManagerProp.Inst.IsExpendMoney(GetScienceTechnologyPoint.Expend);
    }

    public void ScienceTechnologyPointOutput()
    {
        // One production cycle: restart the clock, add one cycle of output, clamp.
        OutputStartTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        scienceTechPointOutputCountdown = 60;
        notReceiveScienceTechnologyPoint += ScienceTechnologyOutput;
        // Example: Output 10 with the month card gives (int)(10 * 1.5) = 15. If the pool holds 490
        // and the cap is 500, the result is clamped to 500.
        notReceiveScienceTechnologyPoint = Mathf.Min(notReceiveScienceTechnologyPoint, NotReceiveScienceTechnologyPointMax);
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
            new EventProp.UIScienceAndGeneDebrisEvent(1));
        FullNotices();
        SetDateJson();
    }

    public int OfflineScienceTechnologyPointOutput(int _time)
    {
        // Preview of _time cycles capped at the maximum; it ignores the points already waiting.
        // Example: output 20 over 30 cycles gives 600, shown as 500 if the cap is 500.
        return Mathf.Min(ScienceTechnologyOutput * _time, NotReceiveScienceTechnologyPointMax);
    }

    public void ScienceTechnologyPointOutput(int _number)
    {
        // Adds an amount computed elsewhere, then clamps to the cap like the other output paths.
        notReceiveScienceTechnologyPoint += _number;
        if (notReceiveScienceTechnologyPoint >= NotReceiveScienceTechnologyPointMax)
        {
            notReceiveScienceTechnologyPoint = NotReceiveScienceTechnologyPointMax;
        }

        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
            new EventProp.UIScienceAndGeneDebrisEvent(1));
        FullNotices();
        SetDateJson();
    }

    public void ReceiveScienceTechnologyPoint()
    {
        // While the pool is full, the start time is not reset, so elapsed time keeps growing.
        // Without this reset, the next OutputCountdown would see an expired cycle and produce at
        // once.
        if (notReceiveScienceTechnologyPoint >= NotReceiveScienceTechnologyPointMax)
            OutputStartTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        scienceTechnologyPoint += notReceiveScienceTechnologyPoint;
        notReceiveScienceTechnologyPoint = 0;
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
            new EventProp.UIScienceAndGeneDebrisEvent(3));
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
            new EventProp.UIScienceAndGeneDebrisEvent(1));
        FullNotices();
        SetDateJson();
    }

    // 增加科技点
    public void AddScienceTechnologyPoint(int _number)
    {
        // Does not save or notify; the next SetDateJson call persists it.
        scienceTechnologyPoint += _number;
    }

    public void ReceiveScienceTechnologyPointRequest()
    {
        // Skips the notifications and save when nothing is waiting.
        if (notReceiveScienceTechnologyPoint > 0)
            ReceiveScienceTechnologyPoint();
    }

    #endregion

    #region 基因碎片

    /// <summary>
    /// 僵尸死亡掉落碎片初始化
    /// </summary>
    public void InitializeZWGeneDebris()
    {
        // Range with int arguments excludes the upper bound, so the budget is 200 to 279.
        ZWGeneDebris = UnityEngine.Random.Range(200, 280);
        ZWGeneDebrisAssignment();
    }

    private void ZWGeneDebrisAssignment()
    {
        // Requires a non-empty list, since list[idx] is read before any count check.
        var list = AIManager.Inst.zombiesGeneratedList;
        var number = 0;
        var idx = 0;
        
        while (ZWGeneDebris > 0)
        {
            // Range(0, 1000) <= 300 passes for 301 of 1000 values. A failed draw retries the same
            // zombie on the next loop pass.
            if (UnityEngine.Random.Range(0, 1000) <= 300)
            {
                // Rarity 0 gives 10 to 30, rarity 1 gives 40 to 80, and rarity 2 gives 100. Any
                // other rarity reuses the previous number, which starts at 0.
                switch (AIManager.Inst.JudgeZombiesRareDegree(list[idx].ID))
                {
                    case 0:
                        number = UnityEngine.Random.Range(10, 31);
                        break;
                    case 1:
                        number = UnityEngine.Random.Range(40, 81);
                        break;
                    case 2:
                        number = 100;
                        break;
                }

                // Example: budget 120, the first zombie has rarity 2 and takes 100; the second
                // draws 50 but gets only the remaining 20, ending the loop.
                if (number <= ZWGeneDebris)
                {
                    ZWGeneDebris -= number; 
                    list[idx].GeneDebris = number;
                }
                else
                {
                    list[idx].GeneDebris = ZWGeneDebris;
                    ZWGeneDebris = 0; 
                }
                idx++;
                // After the last zombie, any leftover budget is discarded rather than given out on
                // a second pass.
                if (idx == list.Count)
                {
                    idx = 0;
                    ZWGeneDebris = 0; 
                }
            }
        }
    }
    
    public void AddNotReceiveGeneDebris(int _number)
    {
        if (_number > 0)
        {
            // The month card adds 50%, truncated: 15 becomes 22. The total is then clamped to
            // NotReceiveGeneDebrisMax, and non-positive amounts are ignored.
            notReceiveGeneDebris += (int) (_number * (1 + (MonthCardManager.Inst.MonthCardOne ? 0.5f : 0)));
            notReceiveGeneDebris = Math.Min(notReceiveGeneDebris, NotReceiveGeneDebrisMax);
            MapManagerProp.Inst.GetGuardRoom().UpdateReceiveButton();
            FullNotices();
            SetDateJson();
        }
    }

    public void GetReceiveNotReceiveGeneDebris()
    {
        SoundManager.Inst.PlayButton(SoundEffect.GetReward);
        ReceiveNotReceiveGeneDebris();
    }

    public void ReceiveNotReceiveGeneDebris()
    {
        geneDebris += notReceiveGeneDebris;
        // The floating text reads the pool before it is zeroed, so these lines must stay in this
        // order.
        UIEffectManager.Inst.CreatGetJump(3,
            MapManagerProp.Inst.GetGuardRoom().GetArmorVector() + Vector3.up * 3, notReceiveGeneDebris.ToString());
        notReceiveGeneDebris = 0;
        MapManagerProp.Inst.GetGuardRoom().UpdateReceiveButton();
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
            new EventProp.UIScienceAndGeneDebrisEvent(2));
        FullNotices();
        SetDateJson();
    }
    //增加基因碎片
    public void AddGeneDebris(int _number)
    {
        geneDebris += _number;
    }

    public void ReceiveNotReceiveGeneDebris_Guide()
    {
        // Tutorial variant: adds a fixed 50 directly and leaves the unclaimed pool untouched.
        geneDebris += 50;
        MapManagerProp.Inst.GetGuardRoom().UpdateReceiveButton_Guide();
        GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
            new EventProp.UIScienceAndGeneDebrisEvent(2));
        UIEffectManager.Inst.CreatGetJump(3,
            MapManagerProp.Inst.GetGuardRoom().GetArmorVector() + Vector3.up * 3 + Vector3.up * 3, 50.ToString());
        FullNotices();
        SetDateJson();
    }

    public void ShowSTTwoUnlock()
    {
        var num = GameProp.Inst.MyGameConfig.scienceTechnologyTwoUnlockPrice;
        UITIPSMessage temp;
        // Shows a confirm dialog when the player can afford it, and an info dialog otherwise.
        if (GeneDebris >= num)
        {
            string title = UIMainProp.Inst.GetLanguage(5101);
            string content = string.Format(UIMainProp.Inst.GetLanguage(707),
                GameProp.Inst.MyGameConfig.scienceTechnologyTwoUnlockPrice);
            // STTwoUnlock checks the price again, because the balance can change before the player
            // confirms.
            temp = new UITIPSMessage(title, content, () => { Inst.STTwoUnlock(); });
        }
        else
        {
            string title = UIMainProp.Inst.GetLanguage(404);
            string content =  UIMainProp.Inst.GetLanguage(753) + "\n" + UIMainProp.Inst.GetLanguage(754);
            temp = new UITIPSMessage(title, content, null, null, true);
        }
        UIManager.Show<UITIPS>(temp);
    }

    public void STTwoUnlock()
    {
        var num = GameProp.Inst.MyGameConfig.scienceTechnologyTwoUnlockPrice;

        // Charges nothing if already unlocked or unaffordable, so repeated calls are harmless.
        if (!STTwoUnlockState && geneDebris >= num)
        {
            geneDebris -= num;
            sTTwoUnlockState = true;
            GlobalNotifier.Notify(EventProp.UIScienceAndGeneDebrisEvent.Name,
                new EventProp.UIScienceAndGeneDebrisEvent(4));
            SetDateJson();
        }
    }

    #endregion

    /// <summary>
    /// 获得某个科技属性
    /// </summary>
    private float ScienceTechnologyAttribute(ScienceHallEffectEnum _enum)
    {
        var config = ScienceHallReader.Lookup((int) _enum);

        // The value at level 1 is Attribute, and each extra level adds Ascension. Example:
        // Attribute 0.1, Ascension 0.05 and level 3 give 0.2. A missing entry or config row gives
        // 0.
        return scienceDic.ContainsKey(_enum) && config != null
            ? config.Attribute + (GetScienceAttributeLv(_enum) - 1) * config.Ascension
            : 0;
    }

    public string NextLevelScienceTechnologyAttribute(ScienceHallEffectEnum _enum)
    {
        var config = ScienceHallReader.Lookup((int) _enum);
        // The increment shows only for levels 1 to MaxLv - 1. An Ascension of 1 or more is shown
        // as a flat number, and anything below 1 as a percentage: 0.05 shows as +5%.
        if (scienceDic[_enum].level < config.MaxLv && scienceDic[_enum].level != 0)
        {
            if (config.Ascension >= 1)
                return "<color=#32ff75>+" + config.Ascension + "</color>";
            return "<color=#32ff75>+" + config.Ascension * 100 + "</color>%";
        }

        return "";
    }

    // 更新科技属性
    private void UpdateScienceTechnologyAttribute(ScienceHallEffectEnum _enum)
    {
        // Stores the recomputed value and saves before refreshing the affected systems.
        scienceDic[_enum].attributeNumber = this.ScienceTechnologyAttribute(_enum);
        DebugGame.Log("科技馆：当前属性" + scienceDic[_enum].attributeNumber);
        SetDateJson();
        switch (_enum)
        {
            case ScienceHallEffectEnum.weaponRange: // 炮塔攻击范围
                DebugGame.Log("科技馆：刷新炮塔攻击范围");
                // Existing towers recompute their range from the new value.
                foreach (var room in MapManagerProp.Inst.GetRooms(MapFacilityEnum.tower))
                {
                    (room as TowerRoom).TowerAtkRange();
                }
                break;
            
            case ScienceHallEffectEnum.exploreResources: // 探索资源
            case ScienceHallEffectEnum.exploreResourcesCeiling: // 探索资源
            case ScienceHallEffectEnum.sorterEfficiency:
                DebugGame.Log("科技馆：提升分拣机分拣效率");
                // The resource and sorter technologies all refresh resource displays with argument
                // 3.
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
                break;
            
            case ScienceHallEffectEnum.warehouseCeiling: // 玩家持有量上限
                MapManagerProp.Inst.GetWarehouseRoom().WarehouseUpper.ToString();
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
                break;
            
            case ScienceHallEffectEnum.molotovCocktailsDamage: // 燃烧瓶伤害
            case ScienceHallEffectEnum.snowballDeceleration: // 雪球炮减速百分比
            case ScienceHallEffectEnum.automaticTurretDamage: // 自动炮塔伤害
                break; 
            
            case ScienceHallEffectEnum.electricity:
            case ScienceHallEffectEnum.amountWater:
                // Electricity and water refresh with argument 0 instead.
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(0));
                break;
        }
    }

    public int GetScienceTypeLevel(int _type)
    {
        // Sums levels across one type; techs at levels 2, 0 and 5 give 7. GetScienceType throws
        // for an unknown type before the null check is reached.
        List<ScienceHall> list = GetScienceType(_type);
        int level = 0;
        if (list != null)
            foreach (var var in list)
            {
                if (this.scienceDic.ContainsKey((ScienceHallEffectEnum) var.ID))
                    level += scienceDic[(ScienceHallEffectEnum) var.ID].level;
            }

        return level;
    }

    public void Update()
    {
        // Production runs only after the science hall is unlocked.
        if (UIProp.Inst.IsUnlockScience)
        {
            Inst.OutputCountdown();
        }
    }

    public bool ISFullNotice()
    {
        // True when any of the listed conditions holds: a full pool, a free type 3 slot, or the
        // type 2 unlock becoming affordable.
        return UIProp.Inst.IsUnlockScience && (ISScienceTechnologyPointMax || ISGeneDebrisMax || ISUnlockST || ISUnlockCondition);
    }
    
    private void FullNotices()
    {
        // The single hook through which state changes ask the main UI to refresh.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(10));
    }

    public void Exit()
    {
    }
}
