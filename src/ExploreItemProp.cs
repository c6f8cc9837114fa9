/*
 * Tracks explore items spawned in a round and the functional props collected from them.
 * CreateExploreProp instantiates a prefab and records its ID as pending. Add_FunctionalProp adds
 * the collected amount to the inventory and removes the ID from pending. When no IDs remain, it
 * ends the exploration through ExploreManager. Start must run before Add_FunctionalProp because it
 * creates functionalProps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ExploreItemProp
{
    public static readonly ExploreItemProp Inst = Singleton<ExploreItemProp>.Inst;

    /// <summary>
    /// 所有探险物品id
    /// </summary>
    private List<int> exploreObjIDList = new List<int>();
    public int ExploreGetNum
    {
        get
        {
            if (exploreObjIDList != null)
            {
                // Counts against a fixed total of 9; for example 3 still pending gives 6.
                return 9 - exploreObjIDList.Count;
            }
            return 0;
        }
    }

    /// <summary>
    /// 库存所有功能性道具（探险物品一种）
    /// </summary>
    public List<CS.Props_Prop> functionalProps;

    public void Start()
    {
        exploreObjIDList.Clear();
        functionalProps = new List<CS.Props_Prop>();
    }

    public void Update()
    {

    }

    /// <summary>
    /// 创建探险物品
    /// </summary>
    /// <param name="_id"></param>
    public GameObject CreateExploreProp(int _id)
    {
        GameObject _go = GameProp.Inst.ABCreatObj(_id.ToString(), ABProjectEnum.resource_prefab_explore_prop);

        exploreObjIDList.Add(_id);

        return _go;
    }

    public void Add_FunctionalProp(int _id)
    {
        bool _isadd = false;
        // Amount comes from ExploreProp.Get_SameIdNum and is added to an existing entry with the
        // same ID, so this method never adds a second entry for one ID.
        int num = ExploreProp.Inst.Get_SameIdNum(_id);
        foreach (CS.Props_Prop _item in functionalProps)
        {
            if (_item.id == _id)
            {
                _item.num = _item.num + num;
                _isadd = true;
                break;
            }
        }

        if (!_isadd)
        {
            CS.Props_Prop _prop = new CS.Props_Prop(_id, num);
            functionalProps.Add(_prop);
        }

        // Remove drops a single occurrence, so an ID spawned twice needs two pickups.
        if (exploreObjIDList.Contains(_id))
        {
            exploreObjIDList.Remove(_id);
        }

        // Fires on every pickup that leaves the pending list empty.
        if (exploreObjIDList.Count == 0)
        {
            DebugGame.LogError("探险完毕");
            ExploreManager.Inst.IsTouchMove(false);
            ExploreManager.Inst.ExploreComplete(true);
        }

        GlobalNotifier.Notify(EventProp.UIExploreEvent.Name, new EventProp.UIExploreEvent(6, ""));
        DebugGame.Log("check explore 添加道具 " + _id + "  剩余个数：" + exploreObjIDList.Count);
        
    }
    /// <summary>
    /// Clears collected props only; pending IDs are cleared by Start.
    /// </summary>
    public void Exit()
    {
        functionalProps.Clear();
    }
}
