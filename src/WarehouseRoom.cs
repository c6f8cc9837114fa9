/*
 * Models the warehouse floor room. It works out the storage cap and the sorter output rate by
 * multiplying base values by card, science and month-card bonuses. It tracks day and night shift
 * headcounts, hands free sorters to workers and settles the resources produced by each sorter
 * cycle. It also mirrors the stored amount onto two rack instruments as LED text and shelf boxes.
 * Effect dictionaries arrive through GetEfficacy and then OnGetEfficacy, which add to the fields
 * used by the getters. A sorter cycle runs GetRestContent, then IsItWorking or CheckResources,
 * then WorkOut, and the rack state is rebuilt by InItStorageRack before TemporaryResourcesStorage
 * and TemporaryResourcesConsumption adjust it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 房间类-仓库层
/// </summary>

public class WarehouseRoom : BaseRoom
{
    /// <summary>
    /// 仓库上限
    /// </summary>
    protected float warehouseUpper = 0;

    /// <summary>
    /// 仓库上限
    /// </summary>
    public float WarehouseUpper
    {
        get
        {
            // The bonuses stack by multiplying, but the two month cards add to each other inside a
            // single factor: base 1000, card 0.1, science 0.2 and both month cards gives 1000 *
            // 1.1 * 1.2 * 1.3 = 1716.
            return warehouseUpper * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.warehouse)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.warehouseCeiling))
                * (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0));
        }
    }

    /// <summary>
    /// 仓库产率
    /// </summary>
    protected float resConvertedAll = 0;
    /// <summary>
    /// 仓库产率
    /// </summary>
    public float ResConvertedAll
    {
        get
        {
            // Every read of this property also recalculates noise and asks the map to update its
            // attributes, so reading it is not free of side effects.
            RefreshNoise();
            MapManagerProp.Inst.UpdateAttribute();

            // The field is cleared because the loop below adds to it.
            resConvertedAll = 0;
            //分拣机时间一样排序 id小的先工作 注意篮球机和分拣机不是成对的 找到白夜班人数最大值
            List<AIInstrument> sorterList = GetSortSorterAIIn();
            int[] shiftPerson = GetWhiteNightShift();
            // Each sorter i counts half its TeamSize once for each shift that has more than i
            // workers. With 3 day workers, 1 night worker and three sorters of TeamSize 10, sorter
            // 0 gives 5+5, sorters 1 and 2 give 5 each, for a total of 20.
            for (int i = 0; i < sorterList.Count; i++)
            {
                if (shiftPerson[0] > i)
                {
                    resConvertedAll += sorterList[i].GetMyBufferValue((int)BufferType.TeamSize) / 2f;
                }
                if (shiftPerson[1] > i)
                {
                    resConvertedAll += sorterList[i].GetMyBufferValue((int)BufferType.TeamSize) / 2f;
                }
            }
            // With reduceRun 0 the run factor is 30/6 = 5. With reduceRun 0.2 it becomes 30/4.8 =
            // 6.25, so a larger reduceRun raises the rate.
            return resConvertedAll * (1 + proportionRes) * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.warehouseAdd)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.sorterEfficiency))
                * (30 / (6 * (1 - reduceRun))) * (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0));

        }
    }

    /// <summary>
    /// 获得效果
    /// </summary>
    protected override void GetEfficacy(Dictionary<int, float> _dic, bool _isStart = false)
    {
        // Only keys 6 and 45 are handled here, adding to contact and waterStorage. OnGetEfficacy
        // handles the warehouse keys from the same dictionary.
        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                case 6:
                    contact += item.Value;
                    break;
                case 45:
                    waterStorage += item.Value;
                    break;
                default:
                    break;
            }
        }
        OnGetEfficacy(_dic);

        RefreshNoise();
        // During start-up (_isStart) the map attribute update is skipped and only the noise is
        // refreshed.
        if (!_isStart) MapManagerProp.Inst.UpdateAttribute();
    }
    /// <summary>
    /// 检测机器噪音
    /// </summary>
    public void RefreshNoise()
    {
        // Noise is rebuilt from zero each time, so calling this again does not double-count.
        noise = 0f;
        int[] shiftPerson = GetWhiteNightShift();
        // The larger shift decides how many instruments of type 1024 are counted as running.
        int allMan = Math.Max(shiftPerson[0], shiftPerson[1]);
        int num = 0;
        for (int i = 0; i < instrumentList.Count; i++)
        {
            // Every instrument of another type adds its noise. Instruments of type 1024 add noise
            // only for the first allMan of them in list order: with allMan 2 and three of them,
            // only the first two count.
            if (instrumentList[i].Unitdescript != 1024)
            {
                if (instrumentList[i].MyBufferDic.ContainsKey((int)BufferType.Noise))
                {
                    noise += instrumentList[i].MyBufferDic[(int)BufferType.Noise];
                }
            }
            else
            {
                if (num < allMan && instrumentList[i].MyBufferDic.ContainsKey((int)BufferType.Noise))
                {
                    noise += instrumentList[i].MyBufferDic[(int)BufferType.Noise];
                }
                // num counts every instrument of type 1024, including those without a noise entry.
                num++;
            }
        }
    }

    /// <summary>
    /// Index 0 is the day shift and index 1 the night shift. A null or empty employee list gives
    /// {0, 0}.
    /// </summary>
    private int[] GetWhiteNightShift()
    {
        int[] _shiftPerson = new int[2];
        List<AIHuman> _list = AIManager.Inst.GetAIHumans(EmployeeType.Warehouse);
        if (_list != null)
        {
            for (int j = 0; j < _list.Count; j++)
            {
                if (_list[j].IsNight)
                {
                    _shiftPerson[1]++;
                }
                else
                {
                    _shiftPerson[0]++;
                }
            }
        }
        return _shiftPerson;
    }

    /// <summary>
    /// Returns the head count of the larger shift, for example 3 day and 1 night gives 3.
    /// </summary>
    public int GetWhiteNightMaximumNumberPeople()
    {
        int[] _shiftPerson = GetWhiteNightShift();
        return Math.Max(_shiftPerson[0], _shiftPerson[1]);
    }

    /// <summary>
    /// 仓库技能-降低噪音(减少后的比例)
    /// </summary>
    protected float reduceRun = 0;

    /// <summary>
    /// 仓库技能-降低噪音(减少后的比例)
    /// </summary>
    public float ReduceRun
    {
        get { return reduceRun; }
    }

    /// <summary>
    /// 仓库技能-提高存货量(提升后的比例)
    /// </summary>
    protected float proportionRes = 0;

    /// <summary>
    /// 仓库技能-提高存货量(提升后的比例)
    /// </summary>
    public float ProportionRes
    {
        get { return proportionRes; }
    }

    /// <summary>
    /// 获得效果
    /// </summary>
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        // The cached rate is cleared before base.OnGetEfficacy and before the warehouse keys are
        // added.
        resConvertedAll = 0;
        base.OnGetEfficacy(_dic);
        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                // Keys 23, 25 and 26 add to the cap, the run reduction and the stock bonus.
                // Repeated effects stack by addition.
                case 23:
                    warehouseUpper += item.Value;
                    break;
                case 25:
                    reduceRun += item.Value;                    
                    break;
                case 26:
                    proportionRes += item.Value;
                    break;
                default:
                    break;
            }
        }
        // Both the cap and the efficiency listeners are notified after every effect batch, even if
        // neither value changed.
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)EventProp.RefreshRes.WarehouseUpper));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)EventProp.RefreshRes.Efficiency));
    }


    protected override void OnUnlock()
    {
        base.OnUnlock();
        // The per-shift cap is half of employee entry 5's Max, using integer division, so a Max of
        // 9 gives 4.
        maxMan = (byte)(EmployeeReader.Lookup(5).Max/2);
    }

    /// <summary>
    /// Holds 4 until OnUnlock replaces it.
    /// </summary>
    protected byte maxMan = 4;
    /// <summary>
    /// 当前白夜班人数
    /// </summary>
    public byte[] currentMan = new byte[2];

    /// <summary>
    /// 是否是满员人数
    /// </summary>
    /// <returns></returns>
    public bool IsMaxNumberPre(bool _isNight)
    {
        DebugGame.Log("check uicamp IsMaxNumberPre 白夜班人数 " + currentMan[0] + "  " + currentMan[1] + " " + maxMan);
        // Returns true while the shift count is at or below maxMan. With maxMan 4 and 4 workers on
        // the shift, this gives true.
        return currentMan[_isNight? 1 : 0] <= maxMan;
    }

    public bool IsMaxNumberPre_UIEmploy(bool _isNight)
    {
        DebugGame.Log("check uicamp IsMaxNumberPre 白夜班人数 " + currentMan[0] + "  " + currentMan[1] + " " + maxMan);
        // Uses a strict less-than, so with maxMan 4 and 4 workers on the shift this gives false
        // while IsMaxNumberPre gives true.
        return currentMan[_isNight? 1 : 0]  < maxMan;
    }

    /// <summary>
    /// 注册员工
    /// </summary>
    public bool Registered()
    {
        DebugGame.LogError("此时白夜班人数" + currentMan[0] + "  " + currentMan[1]);
        // A new employee goes to the day shift when it is not larger than the night shift: counts
        // of 2 and 2 put the employee on day and return true, while 3 and 2 put them on night and
        // return false.
        if (currentMan[0] <= currentMan[1])
        {
            currentMan[0]++;
            return true;
        }
        currentMan[1]++;
        return false;
    }

    /// <summary>
    /// 注册员工
    /// </summary>
    public void Registered(bool _isNight)
    {
        // Increments the chosen shift without checking it against maxMan.
        currentMan[_isNight ? 1 : 0]++;
        DebugGame.Log("check uicamp Registered 白夜班人数 " + currentMan[0] + "  " + currentMan[1]);

    }

    /// <summary>
    /// 注册员工 移除
    /// </summary>
    public void RegisteredRemove(bool _isNight)
    {
        // The zero check keeps the byte counter from wrapping to 255.
        if (currentMan[_isNight ? 1 : 0] == 0) return;
        currentMan[_isNight ? 1 : 0]--;
        DebugGame.Log("check uicamp RegisteredRemove 白夜班人数 " + currentMan[0] + "  " + currentMan[1]);
    }

    /// <summary>
    /// 获得没被拥有的物品世界对象 (仓库层分拣机pos小的优先级高)
    /// </summary>
    public AIInstrument GetRestContent()
    {
        // Scans the sorters in the order GetSortSorterAIIn returns and takes the first one not yet
        // on. Returns null when every sorter is taken.
        List<AIInstrument> sorterList = GetSortSorterAIIn();
        for (int i = 0; i < sorterList.Count; i++)
        {
            if (!sorterList[i].IsOn)
            {
                // Marking the sorter as on before returning makes later calls skip it.
                sorterList[i].SetIsOn(true);
                return sorterList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 获得排序后的分拣机ai
    /// </summary>
    /// <returns></returns>
    private List<AIInstrument> GetSortSorterAIIn()
    {
        //获得所有分拣机对象
        List<AIInstrument> sorterList = new List<AIInstrument>();
        // The sorter list is filled from instrumentList in its current order.
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (instrumentList[i].Unitdescript == (int)ContentType.SORTER)
            {
                sorterList.Add(instrumentList[i]);
            }
        }
        //排序    知识点：先遍历分拣机n，在遍历分拣机n+1直到n-1，再进行下一轮判断；所以刚进来/改动就完成了排序
        for (int i = 0; i < instrumentList.Count - 1; ++i)
        {
            // A selection sort reorders instrumentList itself by ascending Roomenuid. Because
            // sorterList was filled before this pass, it follows the order the list had when this
            // call began.
            int min = i;
            for (int j = i + 1; j < instrumentList.Count; ++j)
            {
                if (instrumentList[j].Roomenuid < instrumentList[min].Roomenuid)
                {
                    min = j;
                }
            }
            if (min != i)
            {
                AIInstrument temp = instrumentList[i];
                instrumentList[i] = instrumentList[min];
                instrumentList[min] = temp;
            }
        }
        // The sorter ids are only gathered into a debug log line.
        string _s = "分拣机排序后id";
        foreach (AIInstrument ins_ in sorterList)
        {
            _s += ins_.Roomenuid + "__";
        }
        DebugGame.Log(_s); 
        return sorterList;
    }

    /// <summary>
    /// Holds a pending amount for each sorter. CheckResources adds the entry and WorkOut removes
    /// it.
    /// </summary>
    private Dictionary<AIInstrument, float> resourcesCost = new Dictionary<AIInstrument, float>();
    /// <summary>
    /// 检查资源并消耗掉
    /// </summary>
    /// <returns></returns>
    public bool CheckResources(AIInstrument aIInstrument)
    {
        // The amount for one cycle is capped by the map's processed resources: with 12 needed and
        // 5 available, 5 is recorded. Zero fails at once.
        float _val = CalculateOnceResources(aIInstrument);
        _val = Mathf.Min(MapManagerProp.Inst.GetMapProcessedResources(), _val);
        if (_val == 0) return false;
        float _val2 = aIInstrument.GetMyBufferValue((int)BufferType.TeamSize);
        // A second check on the same sorter before WorkOut has run logs an error and returns
        // false.
        if (resourcesCost.ContainsKey(aIInstrument))
        {
            DebugGame.LogError(aIInstrument + "位置的资源消耗未移除");
            return false;
        }
        else
        {
            resourcesCost.Add(aIInstrument, _val);
        }
        return true;
    }

    /// <summary>
    /// 计算一次的资源
    /// </summary>
    private float CalculateOnceResources(AIInstrument _ins)
    {        
        // Takes TeamSize times the same bonus factors as ResConvertedAll, without the run factor.
        // TeamSize 10 with proportionRes 0.5 and no other bonus gives 15.
        float _val2 = _ins.GetMyBufferValue((int)BufferType.TeamSize);
        float _res = _val2 * (1 + proportionRes) * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.warehouseAdd)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.sorterEfficiency))
           * (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0));
        return _res;
    }

    /// <summary>
    /// 分拣机工作
    /// </summary>
    public void WorkOut(AIInstrument _ins)
    {
        // Clearing the pending entry lets the next CheckResources for this sorter succeed.
        resourcesCost.Remove(_ins);
        float _val = CalculateOnceResources(_ins);
        // A floating number appears 3 units above the sorter, formatted to at most one decimal
        // place.
        if (_val == 0) DebugGame.LogError("资源调取失败");
        else UIEffectManager.Inst.CreatGetJump(0, _ins.Tran.position + Vector3.up * 3, _val.ToString("0.#"));
        // The map gains the scaled amount, and task progress gets that amount cut down to an int.
        MapManagerProp.Inst.ControlMapResources(_val, true);
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type8, (int)_val);
        float _val2 = _ins.GetMyBufferValue((int)BufferType.TeamSize);
        // The processed pool is reduced by the unscaled TeamSize, not by the bonus-scaled amount
        // given above.
        MapManagerProp.Inst.ControlMapProcessedResources(_val2, false);
    }

    /// <summary>
    /// 分拣机工作
    /// </summary>
    public bool IsItWorking(AIInstrument _ins)
    {
        float _val = CalculateOnceResources(_ins);
        // Reports whether the processed pool can cover one scaled cycle.
        return MapManagerProp.Inst.IsExpendProcessedResources(_val);
    }

    protected override void OnContentUpgrade(int _pos)
    {
        base.OnContentUpgrade(_pos);

        // After an upgrade, the racks are rebuilt only when the content at that position now has
        // Facid 55 or 56. A missing config entry gives 0 and nothing is rebuilt.
        int _theid = GetCurrentContentID(_pos);
        int aiId = 0;
        if (TRoomcontentReader.Lookup(_theid) != null)
        {
            aiId = TRoomcontentReader.Lookup(_theid).Facid;
        }
        if (aiId == 55 || aiId == 56)
        {            
            InItStorageRack();
        }
    }

    #region 仓库上限存储架逻辑
    protected override void OnLateStart()
    {
        // The racks are located first so that the current processed total can be split between
        // them.
        InItStorageRack();

        TemporaryResourcesStorage(MapManagerProp.Inst.GetMapProcessedResources());
    }

    private AIInstrument storageRackOne, storageRackTwo;

    private void InItStorageRack()
    {
        // Both references are cleared so a rack that is gone ends up null. If several instruments
        // share a Facid, the last one in the list is kept.
        storageRackOne = null;
        storageRackTwo = null;
        foreach (AIInstrument ins in instrumentList)
        {
            TRoomcontent roomCon = TRoomcontentReader.Lookup(ins.ID);
            if (roomCon != null)
            {
                if (roomCon.Facid == 55)
                {
                    storageRackOne = ins;
                    // Fills each slot under the rack's "goods" child with a hidden box.
                    UpdateShelf(storageRackOne.Tran.Find("goods"), roomCon.Facid);
                }
                if (roomCon.Facid == 56)
                {
                    storageRackTwo = ins;
                    UpdateShelf(storageRackTwo.Tran.Find("goods"), roomCon.Facid);
                }
            }
        }
        if (storageRackOne != null)
        {
            // The LED text is a UI object found under UIEffectManager and placed at the rack's
            // "led" child plus _TextVector3.
            storageOneText = UIEffectManager.Inst.transform.Find("other2/led1/Text").GetComponent<Text>();
            storageOneText.transform.parent.position = storageRackOne.Tran.GetChild(0).Find("led").position + _TextVector3;
        }
        if (storageRackTwo != null)
        {
            storageTwoText = UIEffectManager.Inst.transform.Find("other2/led2/Text").GetComponent<Text>();
            storageTwoText.transform.parent.position = storageRackTwo.Tran.GetChild(0).Find("led").position + _TextVector3;
        }

        // Adding 0 still clamps both counts to the current rack caps, which can shrink after an
        // upgrade, and redraws the racks.
        TemporaryResourcesStorage(0);
        RefreshDisplay();
    }
    private Text storageOneText, storageTwoText;
    private Vector3 _TextVector3 = new Vector3(0f, 3.287882f, 0.5807999f);
    private float storageOneNumber = 0, storageTwoNumber = 0;

    /// <summary>
    /// Facid 55 picks rack one and any other value picks rack two. A missing rack gives 0. The rack
    /// must have a WarehouseUpper buffer entry, or the dictionary indexer throws. Unlike
    /// WarehouseUpper, no month-card bonus is applied here.
    /// </summary>
    private float GetStorageWarehouseUpper(int _facid = 55)
    {
        AIInstrument rackIns = _facid == 55 ? storageRackOne : storageRackTwo;
        float attribute = 0;
        if (rackIns != null)
        {
            attribute = rackIns.MyBufferDic[(int)BufferType.WarehouseUpper];
        }
        return rackIns == null ? 0 : attribute * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.warehouse)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.warehouseCeiling));
    }

    /// <summary>
    /// Fills rack one first and sends the overflow to rack two, and both are clamped. With caps of
    /// 100 and 50, rack one at 80 and 40 added, rack one becomes 100 and rack two gets 20. Anything
    /// beyond both caps is dropped, and with no rack two its cap of 0 drops all overflow.
    /// </summary>
    public void TemporaryResourcesStorage(float _number)
    {
        float StorageWarehouseUpper = GetStorageWarehouseUpper(55);
        // Once rack one is full, the whole amount goes to rack two.
        if (storageOneNumber >= StorageWarehouseUpper)
        {
            storageTwoNumber += _number;
        }
        else
        {
            storageOneNumber += _number;
            if (storageOneNumber > StorageWarehouseUpper)
            {
                storageTwoNumber += (storageOneNumber - StorageWarehouseUpper);
                storageOneNumber = StorageWarehouseUpper;
            }
        }
        storageOneNumber = Math.Min(storageOneNumber, StorageWarehouseUpper);
        storageTwoNumber = Math.Min(storageTwoNumber, GetStorageWarehouseUpper(56));
        RefreshDisplay();
    }

    public void TemporaryResourcesConsumption(float _number)
    {
        // Rack two is drained first. With rack two at 10, rack one at 50 and 25 consumed, rack two
        // goes to -15, rack one falls to 35 and rack two is clamped back to 0.
        if (storageRackTwo != null && storageTwoNumber > 0)
        {
            storageTwoNumber -= _number;
            if (storageTwoNumber < 0) storageOneNumber += storageTwoNumber;
        }
        else
        {
            // When rack two is absent or empty, only rack one is reduced.
            storageOneNumber -= _number;
        }
        storageOneNumber = Math.Max(storageOneNumber, 0);
        storageTwoNumber = Math.Max(storageTwoNumber, 0);
        RefreshDisplay();
    }

    public void RefreshDisplay()
    {
        if (storageOneText != null) storageOneText.text = ProcessingData(storageOneNumber);
        if (storageTwoText != null) storageTwoText.text = ProcessingData(storageTwoNumber);

        #region 存储物刷新
        if (storageRackOne != null) UpdateBoxDisplay(55);
        if (storageRackTwo != null) UpdateBoxDisplay(56);
        #endregion
    }

    /// <summary>
    /// From 1000 upward the value is shown in thousands with two decimals, so 1234.5 becomes
    /// "1.23K". Below that it is floored, so 999.9 becomes "999".
    /// </summary>
    private string ProcessingData(float _number)
    {
        string _str = "";
        if (_number >= 1000)
        {
            _str = (_number / 1000).ToString("F2") + "K";
        }
        else
        {
            _str = Mathf.Floor(_number).ToString();
        }
        return _str;
    }
    #endregion

    #region 狭义仓库(库存货架)
    /// <summary>
    /// boxDic maps "shelf_slotname" to that slot's box. boxIdDic maps "shelf_layer" to the layer's
    /// slot ids. boxActivateIdDic is declared but not used in this class.
    /// </summary>
    private Dictionary<string, GameObject> boxDic = new Dictionary<string, GameObject>();
    private Dictionary<string, List<int>> boxIdDic = new Dictionary<string, List<int>>();//顺序记录所有盒子
    private Dictionary<string, List<int>> boxActivateIdDic = new Dictionary<string, List<int>>();//激活的盒子Id

    /// <summary>
    /// 化装商品
    /// </summary>
    /// <param name="_tran"></param>
    /// <param name="_shelfId"></param>
    public void UpdateShelf(Transform _tran, int _shelfId)
    {
        // Each child slot gets one of box_1 to box_4, picked at random because Range(0, 4) on ints
        // returns 0 to 3. The box is parented, reset to the slot's origin and hidden.
        foreach (Transform t in _tran)
        {
            //生成一个物品
            int random = UnityEngine.Random.Range(0, 4);
            GameObject obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instrument, "box_" + (random + 1), true);
            obj.transform.SetParent(t);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(false);
            //存储物品data
            string _boxKey = _shelfId + "_" + t.name;
            // When a rack is rebuilt, the key is pointed at the new box.
            if (!boxDic.ContainsKey(_boxKey))
            {
                boxDic.Add(_boxKey, obj);
            }
            else
            {
                boxDic[_boxKey] = obj;
            }
            //无序存取id
            string[] str = t.name.Split('_');
            // Slot names must be "layer_id": "1_3" on shelf 55 goes to list "55_1" with id 3.
            // int.Parse throws if the second part is not a number.
            string _listKey = _shelfId + "_" + str[0];
            if (!boxIdDic.ContainsKey(_listKey))
            {
                boxIdDic.Add(_listKey, new List<int>());
            }
            int _id = int.Parse(str[1]);
            // Ids already in the list are not added again.
            if (!boxIdDic[_listKey].Contains(_id))
            {
                boxIdDic[_listKey].Add(_id);
            }
        }
        //因为存取的顺序都是一样的，直接用其中一个的Id就可以
        UpsetBoxIdDicSequence(_shelfId + "_1");
        // Only layers 1 and 2 are shuffled, and both keys must already exist.
        UpsetBoxIdDicSequence(_shelfId + "_2");
    }

    /// <summary>
    /// 盒子生成顺序打乱
    /// </summary>
    /// <param name="_key"></param>
    private void UpsetBoxIdDicSequence(string _key)
    {
        // Each id is inserted at a random index among the entries already placed, which gives a
        // new order. System.Random's Next(0) returns 0 for the first insert.
        List<int> _list = boxIdDic[_key];
        List<int> _newList = new List<int>();
        System.Random ran = new System.Random();
        foreach (int value in _list)
        {
            _newList.Insert(ran.Next(_newList.Count), value);
        }
        boxIdDic[_key] = _newList;
    }

    /// <summary>
    /// 货架物品生成
    /// </summary>
    private void UpdateBoxDisplay(int _shelfId)
    {
        // 55 selects rack one and anything else selects rack two, which must be set.
        bool _isOne = _shelfId == 55;

        float _warehouseUpper = GetStorageWarehouseUpper(_shelfId);
        float _storageNumber = _isOne ? storageOneNumber : storageTwoNumber;

        Transform _goods = (_isOne ? storageRackOne : storageRackTwo).Tran.Find("goods");
        int childCount = _goods.childCount;//物品柜子格子最大数

        // The fill ratio is rounded up to quarter steps: a ratio of 0.3 shows 50% of the slots,
        // and any nonzero amount shows at least 25%.
        float _proportion = _storageNumber / _warehouseUpper;
        float _numericalValue = 0;
        //根据百分比，设置存储的盒子比例
        if (_proportion == 0)
        {
            _numericalValue = 0;
        }
        else if (_proportion <= 0.25f)
        {
            _numericalValue = 0.25f;
        }
        else if (_proportion <= 0.50f)
        {
            _numericalValue = 0.50f;
        }
        else if (_proportion <= 0.75f)
        {
            _numericalValue = 0.75f;
        }
        else
        {
            _numericalValue = 1f;
        }
        //所有格子数
        int _boxAllCount = Math.Min((int)(_numericalValue * childCount), childCount);

        // The layer keys match the ones UpdateShelf built from the slot names.
        string _key_1 = _shelfId + "_1";//第一层格子对应Key
        string _key_2 = _shelfId + "_2";//第二层格子对应Key
                                        //对应Id物品数量
        int _countOne = boxIdDic[_key_1].Count;
        int _countTwo = boxIdDic[_key_2].Count;

        //每个格子的物品关闭
        foreach (Transform t in _goods)
        {
            // Every slot is hidden first, so the loops below only need to switch boxes on.
            t.GetChild(0)?.gameObject.SetActive(false);
        }

        //生成
        if (_boxAllCount > _countOne)
        {
            // Layer one is filled completely before layer two, each in its shuffled order. With 12
            // slots, 6 per layer and a ratio of 0.6, 9 boxes show: all 6 on layer one and 3 on
            // layer two.
            _boxAllCount -= _countOne;
            for (int i = 0; i < _countOne; i++)//第一层生成：经过上方循环，所有格子已经是关闭状态
            {
                string _boxKeyOne = _shelfId + "_1" + "_" + boxIdDic[_key_1][i];
                if (boxDic.ContainsKey(_boxKeyOne))
                {
                    boxDic[_boxKeyOne].SetActive(true);
                }
            }
            for (int i = 0; i < _boxAllCount; i++)//第二层生成
            {
                string _boxKeyTwo = _shelfId + "_2" + "_" + boxIdDic[_key_2][i];
                if (boxDic.ContainsKey(_boxKeyTwo))
                {
                    boxDic[_boxKeyTwo].SetActive(true);
                }
            }
        }
        else
        {
            // The first _boxAllCount shuffled ids of layer one are shown.
            for (int i = 0; i < _boxAllCount; i++)
            {
                string _boxKeyOne = _shelfId + "_1" + "_" + boxIdDic[_key_1][i];
                if (boxDic.ContainsKey(_boxKeyOne))
                {
                    boxDic[_boxKeyOne].SetActive(true);
                }
            }
        }
    }
    #endregion
}
