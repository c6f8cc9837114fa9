/*
 * Collects per-level battle statistics. AddData routes each value into one of three stores: a
 * per-tower dictionary keyed by id, a per-card dictionary keyed by id, or levelStatistic keyed by
 * type. It also keeps running damage and defence totals and the largest single entry of each kind.
 * The GetData overloads read these stores back, and level elapsed time is computed from stored
 * timestamps. The two percent methods divide an entry by the running maximum or by the total. All
 * state sits on one shared instance and keeps accumulating until ClearData resets it, so it must
 * be cleared before a new level or earlier values carry over.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatisticManager 
{
    /// <summary>
    /// Holds stats not tracked per id, including MineDamage and RoadDefence, which reach it through
    /// the default branch of AddData.
    /// </summary>
    public Dictionary<StatisticType, long> levelStatistic=new Dictionary<StatisticType, long>();
    public Dictionary<int, float> levelTowersStatictic=new Dictionary<int, float>();
    public Dictionary<int, float> levelCardsStatictic=new Dictionary<int, float>();
    public Dictionary<int, float> levelCards_Defence_Statictic=new Dictionary<int, float>();
    public Dictionary<int, float> levelMinesStatictic=new Dictionary<int, float>();
    /// <summary>
    /// Shared instance obtained from Singleton&lt;StatisticManager&gt;; every caller reads and
    /// writes the same dictionaries and totals.
    /// </summary>
    public static readonly StatisticManager Inst = Singleton<StatisticManager>.Inst;

    //新增参数用来统计战场数据
    float TotalDamage;
    /// <summary>
    /// TotalDamage and this field sum every value of the damage types (card, tower, mine) and of
    /// the defence types (card, road) respectively, and only grow until ClearData.
    /// </summary>
    float TotalDefence;

    /// <summary>
    /// Largest accumulated single entry so far. Damage shares one maximum across towers, cards and
    /// the mine total: tower 3 at 40+30=70 and card 5 at 50 leave MaxDamage at 70.
    /// </summary>
    float MaxDamage;
    float MaxDefence;


    //设置统计数据
    public void AddData(StatisticType _type,long _value,int _cardId=0,int _towerId=0)
    {
        // Per-id types are stored only when their id is nonzero; with id 0 nothing is added to
        // their dictionary.
        switch(_type)
        {
            case StatisticType.TowerDamage:
                if (_towerId != 0)
                {
                    if (!levelTowersStatictic.ContainsKey(_towerId))
                        levelTowersStatictic.Add(_towerId, 0);
                    levelTowersStatictic[_towerId] += _value;
                }
                break;
            case StatisticType.CardDamage:
                if (_cardId != 0)
                {
                    if (!levelCardsStatictic.ContainsKey(_cardId))
                    {
                        levelCardsStatictic.Add(_cardId, 0);
                    }
                    levelCardsStatictic[_cardId] += _value;
                }
                break;
            case StatisticType.CardDefence:
                if (_cardId != 0)
                {
                    if (!levelCards_Defence_Statictic.ContainsKey(_cardId))
                    {
                        levelCards_Defence_Statictic.Add(_cardId, 0);
                    }
                    levelCards_Defence_Statictic[_cardId] += _value;
                }
                break;
            default:
                if (!levelStatistic.ContainsKey(_type))
                {
                    levelStatistic.Add(_type, 0);
                }
                // These two types are snapshots, so a later call overwrites the value; every other
                // type accumulates.
                if (_type == StatisticType.LevelStartTime||_type==StatisticType.CreateLevelCoin)
                {
                    levelStatistic[_type] = _value;
                }
                else
                {
                    levelStatistic[_type] += _value;
                }
                break;
        }

        // The totals take the value even when a zero id skipped the per-entry store above.
        if (_type==StatisticType.CardDamage || _type == StatisticType.TowerDamage || _type == StatisticType.MineDamage)
        {
            TotalDamage += _value;
        }
        else if (_type == StatisticType.CardDefence || _type == StatisticType.RoadDefence)
        {
            TotalDefence += _value;
        }

        // Runs after the store update, so the compared value already includes this call's amount,
        // which makes the maximum a running max of entry totals.
        switch (_type)
        {
            case StatisticType.TowerDamage:
                // The id guard keeps the indexer from reading a key that was never added when the
                // id was 0.
                if (_towerId != 0 && levelTowersStatictic[_towerId] >= MaxDamage)
                {
                    MaxDamage = levelTowersStatictic[_towerId];
                }
                break;
            case StatisticType.CardDamage:
                if (_cardId != 0 && levelCardsStatictic[_cardId] >= MaxDamage)
                {
                    MaxDamage = levelCardsStatictic[_cardId];
                }
                break;
            case StatisticType.CardDefence:
                if (_cardId != 0 && levelCards_Defence_Statictic[_cardId] >= MaxDefence)
                {
                    MaxDefence = levelCards_Defence_Statictic[_cardId];
                }
                break;
            case StatisticType.MineDamage:
                // The MineDamage key was just created in the default branch above, so this lookup
                // cannot miss; the same holds for RoadDefence below.
                if (levelStatistic[_type] >= MaxDamage)
                {
                    MaxDamage = levelStatistic[_type];
                }
                break;
            case StatisticType.RoadDefence:
                if (levelStatistic[_type] >= MaxDefence)
                {
                    MaxDefence = levelStatistic[_type];
                }
                break;
            default:
                break;
        }
    }
    public void AddData(StatisticType _type, long _value, AITower _towerId)
    {
        
    }
    //获取levelStatictic中的统计数据
    public float GetData(StatisticType _type)
    {
        // Elapsed seconds are computed only when a start time exists; without one, LevelPassTime
        // falls through to the plain lookup below.
        if (_type == StatisticType.LevelPassTime && levelStatistic.ContainsKey(StatisticType.LevelStartTime))
        {
            double _time=0;
            // With no recorded end stamp the level is treated as still running and is measured
            // against the current timestamp from TimeManager.
            if (!levelStatistic.ContainsKey(StatisticType.LevelPassTime))
            {
                _time = (PublicFunction.StampToDateTime(TimeManager.Inst.GetTimeStamp()) - PublicFunction.StampToDateTime(levelStatistic[StatisticType.LevelStartTime])).TotalSeconds;
            }
            else
            {
                // Both stored stamps are converted to strings before StampToDateTime, and the
                // difference is taken in seconds.
                _time = (PublicFunction.StampToDateTime(levelStatistic[StatisticType.LevelPassTime].ToString()) - PublicFunction.StampToDateTime(levelStatistic[StatisticType.LevelStartTime].ToString())).TotalSeconds;
            }
            return (float)_time;
        }
        if (levelStatistic.ContainsKey(_type))
            return levelStatistic[_type];
        else
            return 0;
    }
    /// <summary>
    /// Tower, card and card-defence types look up by id. MineDamage and all other types ignore the
    /// id and read levelStatistic by type. A missing key gives 0.
    /// </summary>
    public float GetData(StatisticType _type,int _id)
    {
        switch (_type)
        {
            case StatisticType.TowerDamage:
                if (levelTowersStatictic.ContainsKey(_id))
                    return levelTowersStatictic[_id];
                break;
            case StatisticType.CardDamage:
                if (levelCardsStatictic.ContainsKey(_id))
                    return levelCardsStatictic[_id];
                break;
            case StatisticType.MineDamage:
                if (levelStatistic.ContainsKey(_type))
                    return levelStatistic[_type];
                break;
            case StatisticType.CardDefence:
                if (levelCards_Defence_Statictic.ContainsKey(_id))
                    return levelCards_Defence_Statictic[_id];
                break;
            default:
                if (levelStatistic.ContainsKey(_type))
                    return levelStatistic[_type];
                break;
        }
        return 0;
    }

    //获取某个条目占比最大值的百分比
    public float GetData_Percent(StatisticType _type ,int _id)
    {
        // Returns the entry's ratio to the largest entry of its kind (damage or defence); for
        // example, card 5 at 50 with MaxDamage 70 gives about 0.71. The TotalDamage check gates
        // the defence cases too, so they return 0 while no damage has been recorded.
        if (TotalDamage != 0)
        {
            switch (_type)
            {
                case StatisticType.TowerDamage:
                    {
                        if (MaxDamage != 0)
                        {
                            return GetData(StatisticType.TowerDamage, _id) / MaxDamage;
                        }
                    }
                    break;
                case StatisticType.CardDamage:
                    {
                        if (MaxDamage != 0)
                        {
                            return GetData(StatisticType.CardDamage, _id) / MaxDamage;
                        }
                    }
                    break;
                case StatisticType.MineDamage:
                    {
                        if (MaxDamage != 0)
                        {
                            // The id is ignored here because mine damage is a single level-wide
                            // value.
                            return GetData(StatisticType.MineDamage, _id) / MaxDamage;
                        }
                    }
                    break;
                case StatisticType.RoadDefence:
                    {
                        if (MaxDefence != 0)
                        {
                            return GetData(StatisticType.RoadDefence, _id) / MaxDefence;
                        }
                    }
                    break;
                case StatisticType.CardDefence:
                    if (MaxDefence != 0)
                    {
                        return GetData(StatisticType.CardDefence, _id) / MaxDefence;
                    }
                    break;
                default:
                    break;
            }
        }

        return 0;
    }

    //获取某个条目占总值的百分比
    public float GetData_Percent_Max(StatisticType _type, int _id)
    {
        // Returns the entry's share of its kind's total; for example, card 5 at 50 of TotalDamage
        // 120 gives about 0.42. Each case requires a nonzero maximum of its kind, and TotalDamage
        // still gates the defence cases.
        if (TotalDamage != 0)
        {
            switch (_type)
            {
                case StatisticType.TowerDamage:
                    {
                        if (MaxDamage != 0)
                        {
                            return GetData(StatisticType.TowerDamage, _id) / TotalDamage;
                        }
                    }
                    break;
                case StatisticType.CardDamage:
                    {
                        if (MaxDamage != 0)
                        {
                            return GetData(StatisticType.CardDamage, _id) / TotalDamage;
                        }
                    }
                    break;
                case StatisticType.MineDamage:
                    {
                        if (MaxDamage != 0)
                        {
                            return GetData(StatisticType.MineDamage, _id) / TotalDamage;
                        }
                    }
                    break;
                case StatisticType.RoadDefence:
                    {
                        if (MaxDefence != 0)
                        {
                            // Defence cases divide by TotalDefence, the sum of card and road
                            // defence.
                            return GetData(StatisticType.RoadDefence, _id) / TotalDefence;
                        }
                    }
                    break;
                case StatisticType.CardDefence:
                    if (MaxDefence != 0)
                    {
                        return GetData(StatisticType.CardDefence, _id) / TotalDefence;
                    }
                    break;
                default:
                    break;
            }
        }

        return 0;
    }
    //清除局内(levelStatistic)信息
    public void ClearData()
    {
        // Resets every store and running total that AddData writes, so the next level's maxima and
        // ratios start from zero.
        levelStatistic.Clear();
        levelCardsStatictic.Clear();
        levelTowersStatictic.Clear();
        levelCards_Defence_Statictic.Clear();
        TotalDamage = 0;
        TotalDefence = 0;
        MaxDamage=0;
        MaxDefence=0;
    }
}
