/*
 * Runs the camp's science tree on the scienceLv and sciencePoint arrays held in TempCampProp's map
 * data, so every change edits that save record directly. Points arrive through ControlSciencePoint
 * or GetRanSciencePoint, UpTempcampFx spends them to raise a level, and GetTempcampScienceFx turns
 * the level into a multiplier. Each path that writes saves through TempCampProp.WriteMapDataJson,
 * recomputes isRed via RefreshRed and raises a refresh event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 临时营地科技树
/// 六项科技(TempcampScienceEnum), 每项有科技点(TempcampMap.sciencePoint)与等级(TempcampMap.scienceLv, 0 为未解锁).
/// 从 lv 升到 lv+1 消耗 config.scienceUp[lv] 点, 最高 config.scienceUp.Length 级.
/// 效果(百分比) = UpBasic + UpNum * (lv - 1) (TempcampScience 表, ID = 科技序号 + 1); 提升类乘 (1 + 效果%), 降低类乘 (1 - 效果%).
/// </summary>
public class TempCampScienceProp
{
    public static readonly TempCampScienceProp Inst = Singleton<TempCampScienceProp>.Inst;

    /// <summary>
    /// The arrays are returned by reference, so in-place edits here change MapData and are kept on
    /// the next save.
    /// </summary>
    TempcampMap MapData { get { return TempCampProp.Inst.MapData; } }
    TempcampConfig config { get { return TempCampProp.Inst.config; } }

    /// <summary>
    /// Only tempFxShow uses this count; GetFxPercent returns 0 for any index beyond the stored
    /// arrays.
    /// </summary>
    const int ScienceCount = 6;

    /// <summary>
    /// 有可升级的科技
    /// </summary>
    public bool isRed;

    /// <summary>
    /// 科技等级
    /// </summary>
    public int[] ScienceLv { get { return MapData.scienceLv; } }

    /// <summary>
    /// 科技点
    /// </summary>
    public int[] SciencePoint { get { return MapData.sciencePoint; } }

    /// <summary>
    /// 最高等级
    /// </summary>
    public int MaxLv { get { return config.scienceUp != null ? config.scienceUp.Length : 0; } }

    /// <summary>
    /// 各科技当前效果(百分比)
    /// </summary>
    public float[] tempFxShow
    {
        get
        {
            float[] fx = new float[ScienceCount];
            for (int i = 0; i < ScienceCount; i++)
                fx[i] = GetFxPercent(i);
            return fx;
        }
    }

    float GetFxPercent(int _index)
    {
        if (_index < 0 || _index >= ScienceLv.Length)
            return 0;
        int lv = ScienceLv[_index];
        if (lv <= 0)
            return 0;
        TempcampScience table = TempcampScienceReader.Lookup(_index + 1);
        if (table == null)
            return 0;
        // For example, UpBasic 5, UpNum 2 and level 3 give 5 + 2*2 = 9 percent; level 0 gives 0.
        return table.UpBasic + table.UpNum * (lv - 1);
    }

    static bool IsDown(TempcampScienceEnum _type)
    {
        return _type == TempcampScienceEnum.MoneyDown || _type == TempcampScienceEnum.ZombieHpDown || _type == TempcampScienceEnum.ZombieSpeedDown;
    }

    /// <summary>
    /// 科技效果倍率
    /// </summary>
    public float GetTempcampScienceFx(TempcampScienceEnum _type)
    {
        if (_type == TempcampScienceEnum.Null)
            return 1;
        float percent = GetFxPercent((int)_type) * 0.01f;
        // Reducing types are clamped at 0, so 120 percent gives 0, not a negative factor. A
        // raising 9 percent gives 1.09.
        return IsDown(_type) ? Mathf.Max(0, 1 - percent) : 1 + percent;
    }

    /// <summary>
    /// 升到下一级需要的科技点, 满级 -1
    /// </summary>
    public int NextLvExpend(int _lv)
    {
        // The cost from level lv to lv+1 is scienceUp[lv]. For example, with scienceUp [10,20,40],
        // level 0 costs 10 and level 3 returns -1.
        if (config.scienceUp == null || _lv < 0 || _lv >= config.scienceUp.Length)
            return -1;
        return config.scienceUp[_lv];
    }

    bool CouldUp(int _index)
    {
        int need = NextLvExpend(ScienceLv[_index]);
        return need >= 0 && SciencePoint[_index] >= need;
    }

    /// <summary>
    /// 升级科技; 科技点不足或满级时拒绝
    /// </summary>
    public bool UpTempcampFx(TempcampScienceEnum _type)
    {
        int index = (int)_type;
        // All checks run before any points are deducted, so a refusal leaves the save untouched.
        if (index < 0 || index >= ScienceLv.Length || !CouldUp(index))
            return false;
        SciencePoint[index] -= NextLvExpend(ScienceLv[index]);
        ScienceLv[index]++;
        TempCampProp.Inst.WriteMapDataJson();
        RefreshRed();
        GlobalNotifier.Notify(EventProp.RefreshTempcampScienceEvent.Name, new EventProp.RefreshTempcampScienceEvent(1, index));
        return true;
    }

    /// <summary>
    /// 科技点增减
    /// </summary>
    /// <param name="_type">科技</param>
    /// <param name="_num">数量</param>
    /// <param name="_isAdd">增加</param>
    /// <param name="_isWrite">保存并刷新</param>
    public void ControlSciencePoint(TempcampScienceEnum _type, int _num, bool _isAdd, bool _isWrite)
    {
        int index = (int)_type;
        if (index < 0 || index >= SciencePoint.Length)
            return;
        // Removing more than is held leaves 0. Without _isWrite there is no save, red-dot refresh
        // or event.
        SciencePoint[index] = Mathf.Max(0, SciencePoint[index] + (_isAdd ? _num : -_num));
        if (_isWrite)
        {
            TempCampProp.Inst.WriteMapDataJson();
            RefreshRed();
            GlobalNotifier.Notify(EventProp.RefreshTempcampScienceEvent.Name, new EventProp.RefreshTempcampScienceEvent(0));
        }
    }

    /// <summary>
    /// 随机分配科技点到未满级的科技
    /// </summary>
    /// <param name="_num">点数</param>
    /// <param name="_isWrite">保存并刷新</param>
    /// <param name="_isGuide">引导中: 全部给第一项</param>
    /// <returns>每个点分配到的科技序号</returns>
    public List<int> GetRanSciencePoint(int _num, bool _isWrite = true, bool _isGuide = false)
    {
        List<int> result = new List<int>();
        List<int> candidates = new List<int>();
        for (int i = 0; i < ScienceLv.Length; i++)
        {
            // A slot is a candidate when it is below the maximum level, or every slot is when no
            // scienceUp is configured.
            if (ScienceLv[i] < MaxLv || MaxLv == 0)
                candidates.Add(i);
        }
        if (candidates.Count == 0)
            return result;
        for (int n = 0; n < _num; n++)
        {
            // In guide mode every point goes to the first candidate; otherwise each point is drawn
            // separately, so indexes can repeat. For example, _num 3 may return [2,2,5].
            int index = _isGuide ? candidates[0] : candidates[Random.Range(0, candidates.Count)];
            SciencePoint[index]++;
            result.Add(index);
        }
        if (_isWrite)
        {
            TempCampProp.Inst.WriteMapDataJson();
            RefreshRed();
            GlobalNotifier.Notify(EventProp.RefreshTempcampScienceEvent.Name, new EventProp.RefreshTempcampScienceEvent(0));
        }
        return result;
    }

    /// <summary>
    /// 刷新红点
    /// </summary>
    public void RefreshRed()
    {
        isRed = false;
        for (int i = 0; i < ScienceLv.Length && i < SciencePoint.Length; i++)
        {
            if (CouldUp(i))
            {
                isRed = true;
                break;
            }
        }
        // The resource refresh event fires even when the flag did not change.
        GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(1));
    }

    /// <summary>
    /// 是否有可以用来升级的科技点
    /// </summary>
    public bool IsThereSciencePoint()
    {
        // Because this recomputes first, it also raises RefreshRed's event.
        RefreshRed();
        return isRed;
    }

    /// <summary>
    /// 科技点图标名
    /// </summary>
    public string GetIconName(int _id)
    {
        return "sciencePoint" + _id;
    }
}
