/*
 * Holds one instance-port instrument slot's level, upgrade prices and effect values, all read from
 * tower table rows looked up by id. Born sets the slot's position, row id, level and unlock state,
 * reads the max level, then calls ResetDic. Unlock and Upgrade change the id and level and call
 * ResetDic again. ResetDic fills myBufferDic from row id and nextBufferDic from row id+1, and
 * GetMyBuffer_AddValue reports the gap between them. Callers must pass the matching row id, since
 * the id is never derived from the level.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 仪器生物塔 属性类
/// </summary>
public class AIInstrument_InstancePort_Attr
{
    /// <summary>
    /// Table row id of the current level; the code treats row id+1 as the next level of the same
    /// tower.
    /// </summary>
    int id;
    int posid;
    string type;
    int menuLevel;
    /// <summary>
    /// Upgrade cost, refreshed only while menuLevel is below maxLv; at max level it keeps its
    /// previous value.
    /// </summary>
    float price;
    /// <summary>
    /// Set only when a next row with the same Unitdescript exists; otherwise it keeps its earlier
    /// value.
    /// </summary>
    float nextprice;
    int maxLv;
    bool isUnlock;
    ContentType contentType;
    public int ID
    {
        get
        {
            return id;
        }
    }
    public int PosID
    {
        get
        {
            return posid;
        }
    }
    public string Type
    {
        get
        {
            return type;
        }
    }
    public int MenuLevel
    {
        get
        {
            return menuLevel;
        }
    }
    public float Price
    {
        get
        {
            return price;
        }
    }
    public float NextPrice
    {
        get
        {
            return nextprice;
        }
    }
    public int MaxLv
    {
        get
        {
            return maxLv;
        }
    }
    public bool IsUnlock { get { return isUnlock; } }
    public ContentType ContentType { get { return contentType; } }
    /// <summary>
    /// Keyed by the int value of ContentEffectEnum; entries whose value is zero are left out, so
    /// lookups fall back to 0.
    /// </summary>
    private Dictionary<int, float> myBufferDic = new Dictionary<int, float>();
    private Dictionary<int, float> nextBufferDic = new Dictionary<int, float>();
    public Dictionary<int, float> MyBufferDic
    {
        get
        {
            return myBufferDic;
        }
    }

    public void Born(int _posID, int _id, int _lv, ContentType _type, bool _isUnlock)
    {
        posid = _posID;
        id = _id;
        menuLevel = _lv;
        isUnlock = _isUnlock;
        //最大等级
        maxLv = InstancePortProp.Inst.GetInstrumentMax(posid);
        contentType = _type;
        ResetDic();
    }
    /// <summary>
    /// 解锁
    /// </summary>
    /// <param name="_id"></param>
    public void Unlock(int _id)
    {
        id = _id;
        menuLevel = 1;
        isUnlock = true;
        ResetDic();
    }

    /// <summary>
    /// 重新设置Buffer数据
    /// </summary>
    private void ResetDic()
    {
        // A missing row returns early and leaves the prices and both dictionaries as they were.
        InstancePortTower roleTower = InstancePortTowerReader.Lookup(id);
        if (null == roleTower)
        {
            return;
        }
        InstancePortTower towerNext;
        if (menuLevel < maxLv)
        {
            DebugGame.Log("check ai ResetDic " + menuLevel + ":" + id);
            // At level 0 the price comes from the current row, and from level 1 up it comes from
            // the following row; for example, level 2 with id 105 reads Upprice from row 106.
            InstancePortTower roleTowerMuxLV = InstancePortTowerReader.Lookup(id + (menuLevel == 0 ? 0 : 1));
            price = roleTowerMuxLV.Upprice;
        }
        myBufferDic.Clear();
        AddDic((int)ContentEffectEnum.AttackSpeed, roleTower.AtkFx);
        AddDic((int)ContentEffectEnum.AddZombieCancelRange, roleTower.AtkRange);
            
        nextBufferDic.Clear();
        towerNext = InstancePortTowerReader.Lookup(id + 1);
        // The Unitdescript match keeps the preview from crossing into a different tower's rows, so
        // past the last level of a line nextBufferDic stays empty.
        if (towerNext != null && roleTower.Unitdescript == towerNext.Unitdescript)
        {
            AddDicNext((int)ContentEffectEnum.AttackSpeed, towerNext.AtkFx);
            AddDicNext((int)ContentEffectEnum.AddZombieCancelRange, towerNext.AtkRange);
                
            nextprice = towerNext.Upprice;

        }

    }
    void AddDic(int _key, float _value)
    {
        // A zero key or value is skipped; Clear runs first in ResetDic, so the two distinct keys
        // never collide in Add.
        if (_key == 0 || _value == 0) return;
        myBufferDic.Add(_key, _value);
    }
    void AddDicNext(int _key, float _value)
    {
        if (_key == 0 || _value == 0) return;
        nextBufferDic.Add(_key, _value);
    }

    /// <summary>
    /// 获取自身buffer属性
    /// </summary>
    /// <param name="_enum">词条id</param>
    /// <returns></returns>
    public float GetMyBufferValue(ContentEffectEnum _enum)
    {
        return GetMyBufferValue((int)_enum);
    }
    public float GetMyBufferValue(int _key)
    {
        // TryGetValue leaves 0 on a miss, so absent effects read as 0.
        float bufferValue = 0;
        myBufferDic.TryGetValue(_key, out bufferValue);
        return bufferValue;
    }

    /// <summary>
    /// 获取自身buffer 提升量属性 
    /// </summary>
    /// <returns></returns>
    public float GetMyBuffer_AddValue(int _key)
    {
        // Returns 0 when the next level has no such effect. Otherwise it returns next minus
        // current; for example, AtkFx 1.2 now and 1.5 next gives 0.3, and a missing current entry
        // gives the full next value.
        if (nextBufferDic.ContainsKey(_key) == false)
        {
            return 0;
        }
        float bufferValue = 0;
        myBufferDic.TryGetValue(_key, out bufferValue);
        float bufferNext = 0;
        nextBufferDic.TryGetValue(_key, out bufferNext);
        return bufferNext - bufferValue;
    }


    /// <summary>
    /// 升级 
    /// </summary>
    /// <param name="_id"></param>
    public void Upgrade(int _id)
    {
        id = _id;
        // The level rises by one without checking maxLv; _id must be the next row.
        menuLevel++;
        ResetDic();
    }
}
