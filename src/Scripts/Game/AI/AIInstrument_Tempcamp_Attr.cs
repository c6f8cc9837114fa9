/*
 * Tempcamp version of the instrument attributes, with prices and effect values kept as digit
 * strings for LargeNumberCalculator arithmetic. Born, Unlock and Upgrade set the id and level,
 * then ResetDic refreshes the price, both effect dictionaries and the shared TempCampProp map
 * data. Up to seven effect pairs are read per facility row. The Price property and
 * GetMyBuffer_AddValue apply current science factors at read time instead of storing them.
 */
using System.Collections.Generic;

/// <summary>
/// 仪器生物塔属性类
/// </summary>
public class AIInstrument_Tempcamp_Attr
{

    int id;
    int posid;
    int menuLevel;
    /// <summary>
    /// Base upgrade cost as a digit string with ';' removed; the MoneyDown factor is applied only
    /// in Price.
    /// </summary>
    string price;
    int maxLv;
    bool isUnlock;
    private Dictionary<int, string> myBufferDic = new Dictionary<int, string>();
    private Dictionary<int, string> nextBufferDic = new Dictionary<int, string>();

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

    public int MenuLevel
    {
        get
        {
            return menuLevel;
        }
    }
    public string Price
    {
        get
        {
            // Computed on every read, so a change in the MoneyDown science factor shows without
            // calling ResetDic.
            return LargeNumberCalculator.BigDatenumMulitfy( price,TempCampScienceProp.Inst.GetTempcampScienceFx(TempcampScienceEnum.MoneyDown));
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
    public Dictionary<int, string> MyBufferDic
    {
        get
        {
            return myBufferDic;
        }
    }

    public void Born(int _posID, int _id, int _lv, ContentType _type,bool _isUnlock)
    {
        posid = _posID;
        id = _id;
        menuLevel = _lv;
        isUnlock = _isUnlock;
        //最大等级
        maxLv = TempCampProp.Inst.GetInstrumentMax(posid);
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
        if (menuLevel < maxLv)
        {
            // Upprice is looked up by position and current level, and every ';' is stripped before
            // the string is stored.
            price = LargeNumberCalculator.RemoveStr(TempCampProp.Inst.GetFacTable(posid,menuLevel).Upprice,";");
        }
        else
        {
            // At or above maxLv the price becomes a fixed, very large digit string instead of a
            // table value.
            price = "100000000000000000000000000000000000000000000000000000";
        }
        // posid is 1-based here: posid 1 writes facLevel[0]. Each Born, Unlock and Upgrade writes
        // the level into this shared map data.
        TempCampProp.Inst.MapData.facLevel[posid - 1] = menuLevel;

        myBufferDic.Clear();
        TempcampFacility tac = TempcampFacilityReader.Lookup(id);
        // Each of the seven effect slots goes through AddDic, which drops the unused ones.
        AddDic((int)tac.Effect1, tac.Effectvalue1);
        AddDic((int)tac.Effect2, tac.Effectvalue2);
        AddDic((int)tac.Effect3, tac.Effectvalue3);
        AddDic((int)tac.Effect4, tac.Effectvalue4);
        AddDic((int)tac.Effect5, tac.Effectvalue5);
        AddDic((int)tac.Effect6, tac.Effectvalue6);
        AddDic((int)tac.Effect7, tac.Effectvalue7);

        nextBufferDic.Clear();
        TempcampFacility tacNext = TempcampFacilityReader.Lookup(id+1);
        // The preview is filled only while the next row belongs to the same facility line, so at
        // the end of a line no increase is reported.
        if (tacNext!=null && tac.Unitdescript== tacNext.Unitdescript)
        {
            AddDicNext((int)tacNext.Effect1, tacNext.Effectvalue1);
            AddDicNext((int)tacNext.Effect2, tacNext.Effectvalue2);
            AddDicNext((int)tacNext.Effect3, tacNext.Effectvalue3);
            AddDicNext((int)tacNext.Effect4, tacNext.Effectvalue4);
            AddDicNext((int)tacNext.Effect5, tacNext.Effectvalue5);
            AddDicNext((int)tacNext.Effect6, tacNext.Effectvalue6);
            AddDicNext((int)tacNext.Effect7, tacNext.Effectvalue7);
        }
    }
    void AddDic(int _key, string _value)
    {
        // Only the text before the first ';' is kept; for example, "25;3" is stored as "25".
        if (_key == 0 || _value == "0") return;
        myBufferDic.Add(_key, _value.Split(';')[0]);
    }

    void AddDicNext(int _key, string _value)
    {
        if (_key == 0 || _value == "0") return;
        nextBufferDic.Add(_key, _value.Split(';')[0]);

    }
    /// <summary>
    /// 获取自身buffer属性
    /// </summary>
    /// <param name="_enum">词条id</param>
    /// <returns></returns>
    public string GetMyBufferValue(ContentEffectEnum _enum)
    {
        return GetMyBufferValue((int)_enum);
    }
    public string GetMyBufferValue(int _key)
    {
        string bufferValue = "0";
        // On a miss TryGetValue writes null over the "0" default, so the check below restores it.
        myBufferDic.TryGetValue(_key, out bufferValue);

        if (bufferValue == null)
        {
            bufferValue = "0";
        }
        return bufferValue;
    }

    /// <summary>
    /// 获取自身buffer 提升量属性 
    /// </summary>
    /// <returns></returns>
    public string GetMyBuffer_AddValue(int _key)
    {
        if (nextBufferDic.ContainsKey(_key) == false)
        {
            return "0";
        }
        string bufferValue ="0";
        myBufferDic.TryGetValue(_key, out bufferValue);
        string bufferNext ="0";
        nextBufferDic.TryGetValue(_key, out bufferNext);

        AITower_TempCamp tower_TempCamp = TempCampAIManager.Inst.GetInstrumentTower(posid);
        // Only the AttackSpeed increase is scaled by the science factor for this tower's
        // contentType; other keys are multiplied by "1". This needs a tower registered at posid in
        // TempCampAIManager.
        string scienceFx = _key == (int)ContentEffectEnum.AttackSpeed ? TempCampScienceProp.Inst.GetTempcampScienceFx(tower_TempCamp.GetTempcampScienceEnum( contentType)).ToString() : "1";

        // The result is (next − current) × factor, computed as big numbers with 3 as the third
        // argument; for example, "10" now and "12" next with factor "1" gives 2.
        return LargeNumberCalculator.BigDatenumMulitfy(LargeNumberCalculator.BigDataSUB(bufferNext, bufferValue), scienceFx, 3);

        
    }


    /// <summary>
    /// 升级 
    /// </summary>
    /// <param name="_id"></param>
    public void Upgrade(int _id)
    {
        id = _id;
        menuLevel++;
        ResetDic();
    }
}
