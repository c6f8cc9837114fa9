/*
 * Tracks the player's stock of functional props and saves it as JSON, with two timed processes on
 * top of that stock. Merging spends stock into one of two slots, and each finished merge later
 * yields the prop whose ID is one higher. Taking lets one prop at a time apply its effect on a
 * repeating interval. Start must run first: it loads or creates the saved state, rebuilds the slot
 * and active-take references from it, and groups config IDs by rarity for random reward rolls.
 * Timers are stored as local-time strings and checked against DateTime.Now whenever the UI polls
 * the rest-time methods.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CS;
public class FunctionalPropManager
{
    private static FunctionalPropManager inst;
    /// <summary>
    /// Number of merge slots; GetMergeDict creates keys 0 to mergeMax - 1.
    /// </summary>
    private int mergeMax = 2;
    private int minPropId = 999;
    /// <summary>
    /// Keyed by config ID; the same objects are shared by reference with the merge slots and the
    /// active take, so changes through either path show up in the saved data.
    /// </summary>
    public Dictionary<int, FunctionalPropObj> functionalProps;
    private FunctionalPropObj mergeFunctionalPropObj;

    private FunctionalPropObj mergeFunctionalPropObj2;
    /// <summary>
    /// Maps a slot index to the prop merging in it, or to null when the slot is free. One object
    /// can fill both slots at once, using its first timer fields for one slot and its second timer
    /// fields for the other.
    /// </summary>
    public Dictionary<int, FunctionalPropObj> mergeFunctionalPropObjs;
    /// <summary>
    /// The only prop whose effect is running; it stays null until Take is called or a saved take is
    /// restored.
    /// </summary>
    private FunctionalPropObj takeFunctionalPropObj;
    private List<FunctionalProp> costList;
    private string costStartTime;

    /// <summary>
    /// Rarity value to the config IDs with that rarity; Distribute reads it and throws if Start has
    /// not built it.
    /// </summary>
    private Dictionary<int, List<int>> PropClassIds;

    /// <summary>
    /// Created on first access, but the data stays empty until Start is called.
    /// </summary>
    public static FunctionalPropManager Inst
    {
        get
        {
            if (inst == null)
            {
                inst = new FunctionalPropManager();
            }
            return inst;
        }
    }

    /// <summary>
    /// Order matters: GetReadJson builds functionalProps and the slots, and InitPropClass must
    /// exist before any reward roll calls Distribute.
    /// </summary>
    public void Start()
    {
        GetReadJson();
        InitPropClass();
    }

    /// <summary>
    /// The dictionary indexer throws for an ID that was never loaded; a negative _num subtracts
    /// with no lower bound. Saves after every call.
    /// </summary>
    public void Add_Prop(int _id, int _num)
    {
        functionalProps[_id].num = functionalProps[_id].num + _num;
        SetReadJson();
    }

    /// <summary>
    /// Applies the whole batch before writing the save a single time.
    /// </summary>
    public void Add_Props(List<Props_Prop> _props)
    {
        foreach (Props_Prop _prop in _props)
        {
            functionalProps[_prop.id].num = functionalProps[_prop.id].num + _prop.num;
        }
        SetReadJson();
    }

    /// <summary>
    /// Rolls and grants the rewards for explore row 1. Types "1" to "3" are rarity classes whose
    /// value is split at random among that class. Type "4" is a minute count that is paid out as
    /// profit per minute times that count, and it is also returned through _moneyMin.
    /// </summary>
    public List<Props_Prop> Get_QuickExploreProps(out int _moneyMin)
    {
        _moneyMin = 0;
        Explore _explore = ExploreReader.Lookup(1);
        List<Props_Prop> _props = new List<Props_Prop>();
        // The type and value lists are paired by position, so the value list needs at least as
        // many entries as the type list.
        string[] _moppingType = _explore.MoppingType.Split(',');
        string[] _moppingValue = _explore.MoppingValue.Split(',');
        List<PresentationRewards> _rewards = new List<PresentationRewards>();
        for (int i = 0; i < _moppingType.Length; i++)
        {
            switch (_moppingType[i])
            {
                case "1":
                case "2":
                case "3":
                    List<Props_Prop> _tempList = new List<Props_Prop>();
                    _tempList = Distribute(int.Parse(_moppingType[i]), int.Parse(_moppingValue[i]));
                    for (int j = 0; j < _tempList.Count; j++)
                    {
                        _props.Add(_tempList[j]);
                        PresentationRewards _reward = new PresentationRewards(2, _tempList[j].id, int.Parse(_moppingType[i]), 0, _tempList[j].num);
                        _rewards.Add(_reward);
                    }
                    break;
                // For example, a value of 10 with a profit of 5 per minute adds 50 resources at
                // the ControlMapResources call below.
                case "4":
                    _moneyMin = int.Parse(_moppingValue[i]);
                    PresentationRewards _reward2 = new PresentationRewards(3, 0, 0, 0, _moneyMin);
                    _rewards.Add(_reward2);
                    break;
                default:

                    break;
            }
        }
        // Props are saved before explore completion is signalled and the reward window opens.
        Add_Props(_props);
        ExploreProp.Inst.ExploreMopingComplete();
        MapManagerProp.Inst.ControlMapResources(MapManagerProp.Inst.GetProfitPerMinutes() * _moneyMin);
        UIManager.Show<UIPresentationRewards>(new UIPresentationRewardsMessage(_rewards));
        return _props;
    }

    /// <summary>
    /// Builds the same reward list for the row before the current layer, but grants nothing. Its
    /// Distribute rolls are random and separate from any later grant.
    /// </summary>
    public List<PresentationRewards> GetListRewards()
    {        
        Explore _explore = ExploreReader.Lookup(ExploreProp.Inst.LayerNumber - 1);
        List<Props_Prop> _props = new List<Props_Prop>();
        string[] _moppingType = _explore.MoppingType.Split(',');
        string[] _moppingValue = _explore.MoppingValue.Split(',');
        List<PresentationRewards> _rewards = new List<PresentationRewards>();
        for (int i = 0; i < _moppingType.Length; i++)
        {
            switch (_moppingType[i])
            {
                case "1":
                case "2":
                case "3":
                    List<Props_Prop> _tempList = new List<Props_Prop>();
                    _tempList = Distribute(int.Parse(_moppingType[i]), int.Parse(_moppingValue[i]));
                    for (int j = 0; j < _tempList.Count; j++)
                    {
                        _props.Add(_tempList[j]);
                        PresentationRewards _reward = new PresentationRewards(2, _tempList[j].id, int.Parse(_moppingType[i]), 0, _tempList[j].num);
                        _rewards.Add(_reward);
                    }
                    break;
                case "4":
                    int value = int.Parse(_moppingValue[i]);
                    PresentationRewards _reward2 = new PresentationRewards(3, 0, 0, 0, value);
                    _rewards.Add(_reward2);
                    break;
                default:

                    break;
            }
        }
        return _rewards;
    }

    /// <summary>
    /// Walks config IDs 1 to dataCount, so config IDs are expected to be contiguous from 1.
    /// Example: rarities 1, 2, 1 give {1: [1, 3], 2: [2]}.
    /// </summary>
    private void InitPropClass()
    {
        if (PropClassIds == null)
        {
            PropClassIds = new Dictionary<int, List<int>>();

            for (int i = 1; i <= FunctionalPropReader.dataCount; i++)
            {
                FunctionalProp _info = FunctionalPropReader.Lookup(i);
                if (!PropClassIds.ContainsKey(_info.Rare))
                {
                    List<int> _list = new List<int>(); _list.Add(i);
                    PropClassIds.Add(_info.Rare, _list);
                }
                else
                {
                    PropClassIds[_info.Rare].Add(i);
                }
            }
        }
    }

    /// <summary>
    /// Gives each of _totalNum units to a random ID in rarity class _i. Example: a total of 5 over
    /// IDs [4, 7, 9] might end up as 2, 0, 3. IDs that got nothing are still returned, with num 0,
    /// and an unknown class returns an empty list.
    /// </summary>
    private List<Props_Prop> Distribute(int _i, int _totalNum)
    {
        List<Props_Prop> _props = new List<Props_Prop>();
        if (PropClassIds.ContainsKey(_i))
        {
            List<int> _ids = PropClassIds[_i];
            int _classNum = _totalNum / _ids.Count;
            int _lastClassNum = _totalNum % _ids.Count;

            Dictionary<int, Props_Prop> _classDic = new Dictionary<int, Props_Prop>();
            for (int i = 0; i < _ids.Count; i++)
            {
                _classDic.Add(_ids[i], new Props_Prop(_ids[i], 0));
            }

            // Random.Range with int arguments excludes the upper bound, so _index always stays
            // inside _ids.
            for (int i = 0; i < _totalNum; i++)
            {
                int _index = UnityEngine.Random.Range(0, _ids.Count);
                _classDic[_ids[_index]].num = _classDic[_ids[_index]].num + 1;
            }

            _props = new List<Props_Prop>(_classDic.Values);
        }
        return _props;
    }

    /// <summary>
    /// Call only after Could_Merge; this method deducts stock without checking that enough is left.
    /// </summary>
    public void Merge(int _id)
    {
        int _makeIndex = -1;
        // Takes the first empty slot found while enumerating; when both slots are full it logs an
        // error and returns.
        foreach (KeyValuePair<int, FunctionalPropObj> _makeObjs in mergeFunctionalPropObjs)
        {
            if (_makeObjs.Value == null)
            {
                _makeIndex = _makeObjs.Key;
                break;
            }
        }

        if (_makeIndex == -1)
        {
            DebugGame.LogError("Error:There is set to merge!!! Pls check the 'CouldMerge' Function");
            return;
        }


        FunctionalProp _merge = FunctionalPropReader.Lookup(_id);
        // An empty first start time means the prop has no merge on its first timer fields, so
        // those are used. Otherwise the second timer fields are used, and the same object now sits
        // in a second slot.
        if (string.IsNullOrEmpty(functionalProps[_id].mergeStartTime))
        {
            mergeFunctionalPropObjs[_makeIndex] = functionalProps[_id];
            mergeFunctionalPropObjs[_makeIndex].mergeStartTime = DateTime.Now.ToString();
            // MergeNum units of stock pay for one merge, and mergeNum counts how many of this
            // prop's merges are in progress.
            mergeFunctionalPropObjs[_makeIndex].num -= _merge.MergeNum;
            mergeFunctionalPropObjs[_makeIndex].mergeNum++;
            mergeFunctionalPropObjs[_makeIndex].mergeIndex = _makeIndex;
            mergeFunctionalPropObjs[_makeIndex].mergeState = 0;
        }
        else
        {
            mergeFunctionalPropObjs[_makeIndex] = functionalProps[_id];
            mergeFunctionalPropObjs[_makeIndex].mergeStartTime2 = DateTime.Now.ToString();
            mergeFunctionalPropObjs[_makeIndex].num -= _merge.MergeNum;
            mergeFunctionalPropObjs[_makeIndex].mergeNum++;
            mergeFunctionalPropObjs[_makeIndex].mergeIndex2 = _makeIndex;
            mergeFunctionalPropObjs[_makeIndex].mergeState2 = 0;
        }
        SetReadJson();
    }

    /// <summary>
    /// True only when a slot is free, the prop can be merged at all (MergeNum is not 0), and stock
    /// covers one merge. With only two slots, one prop can hold at most both of its timer sets.
    /// </summary>
    public bool Could_Merge(int _id)
    {
        bool _hasMakeIndex = false;
        foreach (KeyValuePair<int, FunctionalPropObj> _makeObjs in mergeFunctionalPropObjs)
        {
            if (_makeObjs.Value == null)
            {
                _hasMakeIndex = true;
                break;
            }
        }
        if (!_hasMakeIndex) return false;

        
        FunctionalProp _merge = FunctionalPropReader.Lookup(_id);
        DebugGame.Log("check functionalProps " + _merge + ":" + _id + ":" + _merge.MergeNum);
        if (_merge.MergeNum != 0)
        {            
            DebugGame.Log("check functionalProps " + mergeFunctionalPropObj);
            if (functionalProps[_id].num >= _merge.MergeNum)
            {
                return true;
            }
        }
        return false;
    }

    public FunctionalPropObj GetMerge()
    {
        return mergeFunctionalPropObj;
    }

    /// <summary>
    /// Works on the single merge reference restored at load, not on the slots. Each whole MergeTime
    /// minutes that has passed finishes one merge, capped at mergeNum. Example: MergeTime 2, 250 s
    /// passed, mergeNum 3 gives 2 merges done and 2 of prop ID + 1 added.
    /// </summary>
    public float Get_MergeRestTime(out int _restNum)
    {
        _restNum = 0;
        if (mergeFunctionalPropObj == null) return 0;
        FunctionalProp _merge = FunctionalPropReader.Lookup(mergeFunctionalPropObj.propdataId);
        float _pastTime = (float)(DateTime.Now - DateTime.Parse(mergeFunctionalPropObj.mergeStartTime)).TotalSeconds;
        int _completeNum = (int)(_pastTime / (_merge.MergeTime * 60));
        if (_completeNum > 0)
        {
            _completeNum = Mathf.Min(_completeNum, mergeFunctionalPropObj.mergeNum);
            List<Props_Prop> _props = new List<Props_Prop>();
            _props.Add(new Props_Prop(mergeFunctionalPropObj.propdataId + 1, _completeNum));
            Add_Props(_props);

            mergeFunctionalPropObj.mergeNum -= _completeNum;
            // Restarting the clock at now drops the partial time left over after the merges that
            // finished.
            mergeFunctionalPropObj.mergeStartTime = DateTime.Now.ToString();
            GlobalNotifier.Notify(EventProp.UIFunctionalPropRefresh.Name, new EventProp.UIFunctionalPropRefresh(0));
        }
        // When every merge is done, the first timer is cleared, the reference is released and the
        // save is written.
        if (mergeFunctionalPropObj.mergeNum <= 0)
        {
            mergeFunctionalPropObj.MergeInit();
            mergeFunctionalPropObj = null;
            SetReadJson();
            return 0;
        }
        else
        {
            _restNum = mergeFunctionalPropObj.mergeNum;
            // Uses the elapsed time measured before the restart above. Continuing the example: 120
            // × 1 - 250 gives a negative value, which callers receive unclamped.
            return (_merge.MergeTime * 60) * mergeFunctionalPropObj.mergeNum - _pastTime;
        }
    }

    /// <summary>
    /// Polls one slot. The object's first timer fields are used when its mergeIndex points at this
    /// slot, and its second timer fields otherwise.
    /// </summary>
    public float Get_MergeRestTime2(int _index)
    {
        FunctionalPropObj _makeObj = mergeFunctionalPropObjs[_index];
        if (_makeObj == null) return 0;

        FunctionalProp _merge = FunctionalPropReader.Lookup(_makeObj.propdataId);
        if (_makeObj.mergeIndex == _index)
        {
            if (_makeObj.mergeState == 1) return 0;
            float _pastTime = (float)(DateTime.Now - DateTime.Parse(_makeObj.mergeStartTime)).TotalSeconds;            
            // A finished merge flips its state to 1 and sends UIMakeEvent(0, slot) once. Later
            // calls return 0 early, so the event is not sent again. The state change is not saved
            // here.
            if (_pastTime >= (_merge.MergeTime * 60))
            {
                _makeObj.mergeState = 1;
                GlobalNotifier.Notify(EventProp.UIMakeEvent.Name, new EventProp.UIMakeEvent(0, _index));
            }
            // The remaining seconds are clamped at 0, so a finished merge reports 0 and never a
            // negative value.
            return Mathf.Clamp((_merge.MergeTime * 60) - _pastTime, 0, 99999999999999999);
        }
        else
        {
            if (_makeObj.mergeState2 == 1) return 0;
            float _pastTime = (float)(DateTime.Now - DateTime.Parse(_makeObj.mergeStartTime2)).TotalSeconds;
            if (_pastTime >= (_merge.MergeTime * 60))
            {
                _makeObj.mergeState2 = 1;
                GlobalNotifier.Notify(EventProp.UIMakeEvent.Name, new EventProp.UIMakeEvent(0, _index));
            }
            return Mathf.Clamp((_merge.MergeTime * 60) - _pastTime, 0, 99999999999999999);
        }
    }

    /// <summary>
    /// Collects one product (ID + 1) from a slot and frees the slot. It does not check that the
    /// merge has finished, so callers should wait until Get_MergeRestTime2 returns 0.
    /// </summary>
    public void GetMergeProp(int _index)
    {
        if (mergeFunctionalPropObjs[_index] != null)
        {
            List<Props_Prop> _props = new List<Props_Prop>();
            _props.Add(new Props_Prop(mergeFunctionalPropObjs[_index].propdataId + 1, 1));
            Add_Props(_props);

            FunctionalPropObj _obj = mergeFunctionalPropObjs[_index];
            // MergeInit clears only the first timer, so the second timer set is cleared by hand
            // here; both paths lower mergeNum by one.
            if (_obj.mergeIndex == _index)
            {
                _obj.MergeInit();
            }
            else
            {
                _obj.mergeNum--;
                _obj.mergeStartTime2 = "";
                _obj.mergeState2 = 0;
            }
            mergeFunctionalPropObjs[_index] = null;
            SetReadJson();
        }
        // Sent even when the slot was already empty, so the UI refreshes either way.
        GlobalNotifier.Notify(EventProp.UIMakeEvent.Name, new EventProp.UIMakeEvent(1, _index));     
    }

    /// <summary>
    /// The start time is set only when no take is running. Taking more of the same prop adds to
    /// takeNum, so the effect lasts longer without restarting the clock. Call Could_Take first,
    /// because the active take is replaced by this ID without any check.
    /// </summary>
    public void Take(int _id)
    {
        DebugGame.Log("check functional take");
        FunctionalProp _take = FunctionalPropReader.Lookup(_id);
        bool _can = takeFunctionalPropObj == null ? true : false;
        takeFunctionalPropObj = functionalProps[_id];
        if (_can)
        {
            takeFunctionalPropObj.takeStartTime = DateTime.Now.ToString();

        }

        takeFunctionalPropObj.num--;
        takeFunctionalPropObj.takeNum++;

        // Refresh event 1 is sent only when this take uses up the last unit in stock.
        if (takeFunctionalPropObj.num == 0)
        {
            GlobalNotifier.Notify(EventProp.UIFunctionalPropRefresh.Name, new EventProp.UIFunctionalPropRefresh(1));
        }
        SetReadJson();
    }

    /// <summary>
    /// Applies one effect tick of the active take and ends the take when the ticks allowed for
    /// every unit taken have run. This throws if no take is active.
    /// </summary>
    public void TakePropEffect()
    {
        int _takeNum = 1;
        FunctionalProp _take = FunctionalPropReader.Lookup(takeFunctionalPropObj.propdataId);
        switch (_take.PropType)
        {
            case (int)TakeFunctionalPropType.Foodness:
            case (int)TakeFunctionalPropType.Happiness:
            case (int)TakeFunctionalPropType.Cleaningness:
            case (int)TakeFunctionalPropType.Health:
            case (int)TakeFunctionalPropType.HpUp:
                AIManager.Inst.FunctionalPropEffect((TakeFunctionalPropType)_take.PropType, _take.EffectValue * _takeNum);
                break;
            case (int)TakeFunctionalPropType.Resource:
                // EffectValue is read as minutes of hourly profit. Example: 30 with a profit of
                // 600 per hour gives 300 resources.
                MapManagerProp.Inst.ControlMapResources(((float)_take.EffectValue / 60f) * MapManagerProp.Inst.GetProfitPerHour());
                break;
            case (int)TakeFunctionalPropType.Diamond:
                MapManagerProp.Inst.ControlMapMoney(_take.EffectValue);
                break;
            default:
                break;
        }

        takeFunctionalPropObj.takeEffecNum++;
        DebugGame.LogError("check function TakePropEffect  : " + takeFunctionalPropObj.takeEffecNum + " : " + _take.EffectInterval);
        // Ticks per unit are EffectTime divided by EffectInterval and then truncated. Example: 10
        // and 2 give 5 ticks per unit, so two units taken end after 10 ticks.
        int _maxTime = (int)(_take.EffectTime/_take.EffectInterval);
        if (takeFunctionalPropObj.takeEffecNum >= (takeFunctionalPropObj.takeNum) * _maxTime)
        {
            takeFunctionalPropObj.TakeInit();
            takeFunctionalPropObj = null;
        }
        SetReadJson();
    }

    public FunctionalPropObj GetTake()
    {
        return takeFunctionalPropObj;
    }

    /// <summary>
    /// True when no take is running, or when the same prop is running and stock remains. A
    /// different prop is blocked until the current take ends.
    /// </summary>
    public bool Could_Take(int _id)
    {
        if (takeFunctionalPropObj != null)
        {
            DebugGame.Log("check functionprop Could_Take 1 " + takeFunctionalPropObj.propdataId + " : " + _id);
            DebugGame.Log("check functionprop Could_Take 2 " + takeFunctionalPropObj.num + " : " + takeFunctionalPropObj.takeNum);
            DebugGame.Log("check functionprop Could_Take 3 " + (functionalProps[_id].num == 0));
            if (takeFunctionalPropObj.propdataId != _id || functionalProps[_id].num == 0)
            { 
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Called on each poll; returns the seconds left for all taken units, plus one, and never less
    /// than 0.
    /// </summary>
    public float Get_TakeRestTime(out int _restNum)
    {
        _restNum = 0;
        if (takeFunctionalPropObj == null) return 0;
        if (takeFunctionalPropObj.takeStartTime == "") return 0;
        FunctionalProp _take = FunctionalPropReader.Lookup(takeFunctionalPropObj.propdataId);
        float _pastTime = (float)(DateTime.Now - DateTime.Parse(takeFunctionalPropObj.takeStartTime)).TotalSeconds;
        // Rest count is the units taken minus the full effect durations that have passed. Example:
        // EffectTime 5, 2 units, 400 s passed gives 2 - 1 = 1.
        _restNum = takeFunctionalPropObj.takeNum - (int)(_pastTime / (_take.EffectTime * 60));
        float _time = (_take.EffectTime * 60) * takeFunctionalPropObj.takeNum + 1 - _pastTime;
        // At most one tick fires per call: tick n + 1 is due once n + 1 intervals have passed.
        // Ticks that were missed run one by one on later polls, even after _time reaches 0.
        if (_pastTime >= (_take.EffectInterval * 60) * (takeFunctionalPropObj.takeEffecNum + 1))
        {
            TakePropEffect();
        }
        if (_time <= 0)
        {
            _time = 0;
        }
        return _time;
    }

    /// <summary>
    /// Overwrites local stock with the server's numbers where they differ. Every ID in the list has
    /// to exist locally, or the indexer throws.
    /// </summary>
    public void ReviseJson(Props_Callback _back)
    {
        foreach (Props_Prop _prop in _back.data.propsList)
        {
            if (_prop.num != functionalProps[_prop.id].num)
            {
                DebugGame.LogError("Error：本地道具信息出现错误:id:"+ _prop.id + ",sever:" + _prop.num + ",client:" + functionalProps[_prop.id].num);
                functionalProps[_prop.id].num = _prop.num;
            }
        }
    }

    private void SetReadJson()
    {
        // The dictionary is turned into a list wrapper first, because JsonUtility cannot serialize
        // a Dictionary directly.
        string _json = JsonUtility.ToJson(new FunctionalPropObjs(functionalProps));
        DebugGame.Log("check GetReadJson2 " + _json);
        ReadWrite.Inst.FunctionalPropsData.Write(_json);
        DebugGame.Log("check GetReadJson2 " + ReadWrite.Inst.FunctionalPropsData.Read());
    }

    /// <summary>
    /// Slots are created before anything is restored so that saved merges can be put back into
    /// them. An empty save seeds one zeroed entry per config row and writes it at once.
    /// </summary>
    private void GetReadJson()
    {
        string _json = ReadWrite.Inst.FunctionalPropsData.Read();
        DebugGame.Log("check GetReadJson2 " + _json);
        functionalProps = new Dictionary<int, FunctionalPropObj>();
        GetMergeDict();
        if (_json == "")
        {
            for (int i = 0; i < FunctionalPropReader.dataCount; i++)
            {
                FunctionalProp _info = FunctionalPropReader.Lookup(i + 1);
                FunctionalPropObj _obj = new FunctionalPropObj();
                _obj.num = 0;
                _obj.propdataId = _info.ID;
                functionalProps.Add(_obj.propdataId, _obj);
            }
            DebugGame.Log("check GetReadJson2 " + functionalProps.Count);
            SetReadJson();
        }
        else
        {
            FunctionalPropObjs _functionObjs = JsonUtility.FromJson<FunctionalPropObjs>(_json);
            List<FunctionalPropObj> _list_functionalPropObjs = _functionObjs.functionalPropObjs;
            for (int i = 0; i < _list_functionalPropObjs.Count; i++)
            {
                functionalProps.Add(_list_functionalPropObjs[i].propdataId, _list_functionalPropObjs[i]);
                // If more than one prop has merges in progress, the last one read wins this single
                // reference.
                if (_list_functionalPropObjs[i].mergeNum != 0)
                {
                    mergeFunctionalPropObj = _list_functionalPropObjs[i];
                }
                if (_list_functionalPropObjs[i].mergeNum != 0)
                {
                    // An object goes back into a slot only when that timer's start time is set and
                    // its saved index is a valid slot key.
                    if (!string.IsNullOrEmpty(_list_functionalPropObjs[i].mergeStartTime) && mergeFunctionalPropObjs.ContainsKey(_list_functionalPropObjs[i].mergeIndex))
                    {
                        mergeFunctionalPropObjs[_list_functionalPropObjs[i].mergeIndex] = _list_functionalPropObjs[i];
                    }
                    if (!string.IsNullOrEmpty(_list_functionalPropObjs[i].mergeStartTime2) && mergeFunctionalPropObjs.ContainsKey(_list_functionalPropObjs[i].mergeIndex2))
                    {
                        mergeFunctionalPropObjs[_list_functionalPropObjs[i].mergeIndex2] = _list_functionalPropObjs[i];
                    }
                }
                // The last restored prop with takes in progress becomes the active take.
                if (_list_functionalPropObjs[i].takeNum != 0)
                {
                    takeFunctionalPropObj = _list_functionalPropObjs[i];
                }
            }
        }
    }

    /// <summary>
    /// Every slot starts empty (null); GetReadJson then fills some of them from the save.
    /// </summary>
    private void GetMergeDict()
    {
        mergeFunctionalPropObjs = new Dictionary<int, FunctionalPropObj>();
        for (int i = 0; i < mergeMax; i++)
        {
            int _index = i;
            mergeFunctionalPropObjs.Add(_index, null);
        }
    }
}


/// <summary>
/// Saved state for one prop. The timestamps are DateTime.Now strings that are read back with
/// DateTime.Parse, and an empty string means the timer is not running.
/// </summary>
[Serializable]
public class FunctionalPropObj
{
    public int propdataId;
    public int num;
    public string takeStartTime;
    /// <summary>
    /// Merges in progress for this prop, 0 to 2, one for each of its timer sets.
    /// </summary>
    public int mergeNum;
    public int takeNum;
    /// <summary>
    /// Effect ticks already applied; it is compared with takeNum times the ticks allowed per unit.
    /// </summary>
    public int takeEffecNum;

    public string mergeStartTime;
    public int mergeIndex;
    /// <summary>
    /// 0 while merging, 1 once Get_MergeRestTime2 finds the merge done.
    /// </summary>
    public int mergeState;

    public string mergeStartTime2;
    public int mergeState2;
    public int mergeIndex2;

    public void TakeInit()
    {
        takeEffecNum = 0;
        takeNum = 0;
        takeStartTime = "";
    }

    /// <summary>
    /// Releases the first timer set. A count of 2 drops to 1 so the second timer's merge is kept;
    /// any other count becomes 0. mergeIndex is left as it is.
    /// </summary>
    public void MergeInit()
    {
        if (mergeNum == 2)
        {
            mergeNum = 1;
        }
        else
        {
            mergeNum = 0;
        }
        mergeStartTime = "";        
        mergeState = 0;
    }
}

/// <summary>
/// List wrapper so JsonUtility can save and load the whole stock.
/// </summary>
[Serializable]
public class FunctionalPropObjs
{
    public List<FunctionalPropObj> functionalPropObjs;
    public FunctionalPropObjs(Dictionary<int, FunctionalPropObj> _functionalPropObjs)
    {
        functionalPropObjs = new List<FunctionalPropObj>(_functionalPropObjs.Values);
    }
}
