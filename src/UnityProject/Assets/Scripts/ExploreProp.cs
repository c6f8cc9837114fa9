/*
 * Keeps the player's explore progress in one shared instance: the current layer, the remaining
 * explore attempts and the remaining ad attempts. Start loads these from the ReadWrite store and
 * looks up the config row for the layer, so it must run before the other methods. Every method
 * that changes a counter calls SetJson straight away, so the stored copy stays in step.
 * Get_CreatePropId fills curPropDatas, which Get_SameIdNum then drains. The explore card list is
 * copied from CardManage, sorted, and cleared again on Exit.
 */
using CS;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class ExploreProp
{
    public static readonly ExploreProp  Inst = Singleton<ExploreProp>.Inst;
    private int layerNumber;
    public int LayerNumber
    {
        get { return layerNumber; }
    }
    /// <summary>
    /// The config row for the current layer number, re-looked up whenever the layer changes.
    /// </summary>
    private Explore explore;
    public Explore GetExplore { get { return explore; } }
    private int exploreresttime;
    public int ExploreRestTime
    {
        get { return exploreresttime; }
    }
    /// <summary>
    /// 后续添加探险次数,广告次数
    /// </summary>
    private int explorerestadtime;
    public int ExploreRestAdTime
    {
        get { return explorerestadtime; }
    }
    /// <summary>
    /// Id and count pairs built by the last Get_CreatePropId call, removed one at a time by
    /// Get_SameIdNum; it is null until the first of those calls.
    /// </summary>
    private List<CS.Props_Prop> curPropDatas;
    /// <summary>
    /// ReadJson must come first because Lookup reads layerNumber, which ReadJson sets.
    /// </summary>
    public void Start()
    {
        ReadJson();
        explore = ExploreReader.Lookup(layerNumber);
    }

    public void Update()
    {
        ExploreManager.Inst.Update();
    }
    /// <summary>
    /// Advances one layer and spends one attempt, for example layer 1 with 1 attempt left becomes
    /// layer 2 with 0 left, then saves.
    /// </summary>
    public void ExploreComplete()
    {
        layerNumber++;
        explore = ExploreReader.Lookup(layerNumber);
        exploreresttime--;
        SetJson();
    }

    /// <summary>
    /// Spends one attempt but keeps the same layer and config row.
    /// </summary>
    public void ExploreMopingComplete()
    {
        exploreresttime--;
        SetJson();
    }
    public void Exit()
    {
        ClearExploreCard();
        UIManager.Hide<UIExplore>();
        UIManager.Show<UIMain2>();
        UIManager.Show<UIMain>();
        GameProp.Inst.FunModule = FunModuleEnum.Main;
        if(GameProp.Inst.IsTest) UIManager.Show<UITest>();
    }
    /// <summary>
    /// Splits type1 and value1 on commas as parallel lists, so value1 needs at least as many
    /// entries as type1. Each id is inserted at Next(Count), which is below Count, so it always
    /// lands before the items already in the list. For example, ids "3,5" always come back as
    /// [5,3]. The list resets on each call.
    /// </summary>
    public List<int> Get_CreatePropId()
    {
        string[] tstrPropId = explore.type1.Split(',');
        string[] tstrPropNums = explore.value1.Split(',');
        List<int> tintRandomPropIds = new List<int>();
        curPropDatas = new List<CS.Props_Prop>();
        Random tRandom;
        for(int i=0;i<tstrPropId.Length;i++)
        {
            tRandom = new Random();
            tintRandomPropIds.Insert(tRandom.Next(tintRandomPropIds.Count), int.Parse(tstrPropId[i]));
            curPropDatas.Add(new CS.Props_Prop(int.Parse(tstrPropId[i]), int.Parse(tstrPropNums[i])));
        }
       
        return tintRandomPropIds;
    }


    /// <summary>
    /// Searches from the end and removes the first match it finds. With duplicate ids, each call
    /// returns the last-listed remaining count, and it returns 0 once none are left.
    /// </summary>
    public int Get_SameIdNum(int _id)
    {
        for(int i= curPropDatas.Count -1;i>=0;i--)
        {
            if (curPropDatas[i].id == _id)
            {
                int tnum = curPropDatas[i].num;
                curPropDatas.Remove(curPropDatas[i]);
                return tnum;
            }
        }
        return 0;
    }
    /// <summary>
    /// Moves one ad attempt into a normal attempt, saves, then tells the UI to refresh through a
    /// level event.
    /// </summary>
    public void CallBack_IncreaseExploreRestTime()
    {
        exploreresttime++;
        explorerestadtime--;
        SetJson();
        GlobalNotifier.Notify(EventProp.UILevelEvent.Name, new EventProp.UILevelEvent(0, ""));
        
    }
    private List< HeroAttribute > exploreCardList = new List< HeroAttribute >();
    public List< HeroAttribute > ExploreCardList { get { return exploreCardList; } }
    /// <summary>
    /// _id is a position in the sorted list, not a card id.
    /// </summary>
    public HeroAttribute GetCardData(int _id)
    {
        return exploreCardList[_id];
    }
    public void ClearExploreCard()
    {
        exploreCardList.Clear();
    }
    public void ExploreCardListInit()
    {
        ClearExploreCard();
        // The new list is a separate copy, so the sort call that follows reorders this copy rather
        // than CardManage's own list.
        exploreCardList = new List< HeroAttribute >(CardManage.Inst.GetAttributeHeroPossessList());
        DebugGame.LogError("~~~~~~~~~~~~~~~~   " + exploreCardList.Count.ToString());
        CardManage.Inst.AttributeHeroBubbleSort(exploreCardList);
    }
    /// <summary>
    /// When the stored text gives no object (first play), it sets defaults of layer 1, 1 attempt
    /// and 3 ad attempts, then saves them at once so later reads find data.
    /// </summary>
    private void ReadJson()
    {
        string tjson = ReadWrite.Inst.ExploreData.date;
        DebugGame.Log("check explore _json " + tjson);
        ExploreData tvalue = JsonUtility.FromJson<ExploreData>(tjson);
        if (tvalue == null)
        {
            // 第一次游戏，进入初始值
            layerNumber = 1;
            exploreresttime = 1;
            explorerestadtime = 3;
            SetJson();
        }
        else
        {
            layerNumber = tvalue.LayerNumber;
            exploreresttime = tvalue.ExploreRestTime;
            explorerestadtime = tvalue.ExploreRestAdTime;
        }

    }
    /// <summary>
    /// Writes all three counters together, so every save overwrites the whole record.
    /// </summary>
    private void SetJson()
    {
        ExploreData tvalue = new ExploreData();
        tvalue.LayerNumber = layerNumber;
        tvalue.ExploreRestTime = exploreresttime;
        tvalue.ExploreRestAdTime = explorerestadtime;
        string tjson = JsonUtility.ToJson(tvalue);
        ReadWrite.Inst.ExploreData.Write(tjson);
    }
}
