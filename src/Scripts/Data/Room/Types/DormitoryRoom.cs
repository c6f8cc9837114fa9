/*
 * Tracks how many occupants a dormitory room holds and whether its bed is taken, and totals the
 * mood bonus its furniture gives. OnGetEfficacy rebuilds the mood totals from instrumentList.
 * Callers register an occupant and later call RegisteredRemove to release them. For leisure,
 * GetPlay picks and starts a free permitted furniture item, and EndPlay ends the AI's target item
 * and either applies the mood bonus or returns that item's Continue1 value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 宿舍类型房间，主要处理严格的循序操作
/// </summary>
public class DormitoryRoom : BaseRoom
{
    float addMood = 0;
    float addMoodBed = 0;

    /// <summary>
    /// 心情值
    /// </summary>
    public float AddMood
    {
        get
        {
            return addMood;
        }
    }
    /// <summary>
    /// 睡眠包含心情值
    /// </summary>
    public float AddMoodBed
    {
        get
        {
            // Sleeping gets both totals: for example, a bed bonus of 5 and other furniture
            // totalling 3 give 8.
            return addMoodBed + addMood;
        }
    }
    /// <summary>
    /// 获取策划填表数据
    /// </summary>
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        // Both totals are reset before summing, so repeated calls rebuild them instead of piling
        // up.
        addMoodBed = 0;
        addMood = 0;
        foreach (var item in instrumentList)
        {
            switch (item.Unitdescript)
            {
                case (int)ContentType.BED:
                    addMoodBed += item.GetMyBufferValue((int)EffectEnum.person_Mood);
                    break;
                case (int)ContentType.TOILET:
                case (int)ContentType.WASHBASIN:
                case (int)ContentType.WARDROBE:
                case (int)ContentType.SOFA:
                    addMood += item.GetMyBufferValue((int)EffectEnum.person_Mood);
                    break;
            }
        }
    }

    protected byte maxMan = 2;
    /// <summary>
    /// 最大容量
    /// </summary>
    public byte MaxMan
    {
        get
        {
            return maxMan;
        }
    }
    /// <summary>
    /// 当前数量
    /// </summary>
    protected byte currentMan = 0;
    /// <summary>
    /// 当前数量
    /// </summary>
    public byte CurrentMan
    {
        get
        {
            return currentMan;
        }
    }
    /// <summary>
    /// 睡眠状态
    /// </summary>
    protected bool isBedDown = false;
    /// <summary>
    /// 是否注册休息
    /// </summary>
    /// <returns></returns>
    public bool Registered()
    {
        // The count goes up whether or not the bed is claimed. Only a caller arriving while the
        // bed is free gets true and takes the bed; later callers get false.
        currentMan++;

        if (!isBedDown)
        {
            // The assignment sets the flag and yields true in one step.
            return isBedDown = true;
        }

        return false;
    }

    public void Registered(bool _isBedDown)
    {
        currentMan++;

        if (_isBedDown)
        {
            isBedDown = true;
        }
    }

    /// <summary>
    /// 如果人的状态为休息或者娱乐，要进行减少数量
    /// </summary>
    /// <param name="_isUp">true为娱乐，false为休息</param>
    public void RegisteredRemove(bool _isUp)
    {
        currentMan--;
        // Only a resting occupant (false) frees the bed; leaving leisure keeps the bed flag as it
        // is.
        if (!_isUp)
        {
            isBedDown = false;
        }
    }

    /// <summary>
    /// 是否满员
    /// </summary>
    public bool IsMaxNumber
    {
        get
        {
            // With the default maxMan of 2, the room is full once two occupants are registered.
            return currentMan >= maxMan;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 根据条件，随机获得一个娱乐类型
    /// </summary>
    /// <param name="_canUseList"></param>
    /// <returns></returns>
    public ContentType GetPlay(AIHuman _ai, List<int> _canUseList, out float _useTime, out int _useID)
    {
        ContentType _ct = ContentType.NULL;


        //获取可以使用的家具
        List<AIInstrument> _ais = new List<AIInstrument>();
        foreach (var item in instrumentList)
        {
            // Only furniture whose Roomenuid is in the caller's list is considered. Floor beds and
            // any other unlisted kind fall through the switch.
            if (_canUseList.Contains(item.Roomenuid))
            {
                switch ((ContentType)item.Unitdescript)
                {
                    case ContentType.TOILET:
                    case ContentType.WASHBASIN:
                    case ContentType.WARDROBE:
                    case ContentType.SOFA:
                    case ContentType.SANDBAG:
                        // Items already switched on are skipped, so busy furniture is not offered.
                        if (!item.IsOn)
                        {
                            _ais.Add(item);
                        }
                        break;
                    default:
                        //地铺不算在内
                        break;
                }
            }
        }

        if (_ais.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so three candidates give an index
            // of 0, 1 or 2.
            AIInstrument _ai1 = _ais[UnityEngine.Random.Range(0, _ais.Count)];

            _ct = (ContentType)_ai1.Unitdescript;
            _ai1.WorkStart();
            _useID = _ai1.Roomenuid;
            _useTime = _ai1.RunTime;
            return _ct;
        }
        else
        {
            // When nothing is free, the method returns NULL with a zero ID and zero time.
            _useID = 0;
            _useTime = 0;
            return _ct;
        }

    }

    /// <summary>
    /// 娱乐时间结束，是否加成
    /// </summary>
    /// <param name="_isAdd">是否结算增益</param>
    /// <returns>睡眠结束返回的数据对文明值产生的影响</returns>
    public float EndPlay(AIHuman _ai, bool _isAdd)
    {
        float _flo = 0;

        //目标有可能被销毁
        _ai.TimerOver();
        // A target ID of zero or less means there is no furniture to end or settle.
        if (_ai.TargetFacID > 0)
        {
            AIInstrument _instrument = FindAIInstrumentWithRoomId(_ai.TargetFacID);
            _instrument.WorkEnd();
            if (_isAdd)
            {
                // Only the non-bed mood total is applied here, not the bed bonus.
                _instrument.AddHumanAttribute(_ai, addMood);
            }
            else
            {
                _flo = _instrument.GetMyBufferValue((int)EffectEnum.Continue1);
            }
        }

        return _flo;
    }
}
