/*
 * Runs the exploration team office. It sorts exploration equipment (Unitdescript 1029) into
 * occupied and free lists and adds up the contact bonus, which GetResTeam and GetAIExplores then
 * read. ResourcesOnce works out one trip's haul from that base, the team's multiplier and dog
 * bonus, card, science and month-card bonuses, and caps it at ResourcesMax. A garage (1033)
 * content creates or reskins the shared car, and dog-seat contents (1034) add seats to that car.
 * The room also keeps a simple queue of humans.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// 探险队办公室
/// </summary>
public class QuestTeamRoom : BaseRoom
{
    /// <summary>
    /// Recomputed from scratch on every GetResTeam call.
    /// </summary>
    protected float resTeam;
    /// <summary>
    /// Sum of all efficacy values with key 21, the base of ResourcesMax.
    /// </summary>
    protected float resTeamMax;
    /// <summary>
    /// Sum of all efficacy values with key 22, added to 1 in the haul multiplier.
    /// </summary>
    protected float resMultiplier;
    private int exploreSuitNumber;
    /// <summary>
    /// Created by the first garage content; later garage models only replace its model.
    /// </summary>
    public AICar m_car ;
    /// <summary>
    /// 探险队狗个数
    /// </summary>
    public int dogNum;
    private List<AIExplorationEquipment> useDiscoveryset=new List<AIExplorationEquipment>();
    private List<AIExplorationEquipment> donuseDiscoveryset=new List<AIExplorationEquipment>();
    /// <summary>
    /// 科技馆狗加成探险资源量
    /// </summary>
    private float dogfx = 0.1f;
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                case 21:
                    resTeamMax += item.Value;
                    break;
                case 22:
                    resMultiplier += item.Value;
                    break;
            }
        }
        // Tells listeners that resources 3 and 25 changed, since the cap and multiplier may have
        // moved.
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(25));
    }
    public int ExploreSuitNumber { get { return exploreSuitNumber; } }
    public List<AIExplorationEquipment> UseDiscoveryset { get { return useDiscoveryset; } }
    public List<AIExplorationEquipment> DonuseDiscoveryset { get { return donuseDiscoveryset; } }

    public override void Start(bool _start = true)
    {
        base.Start(_start);
    }
    /// <summary>
    /// Applies noise (key 5) and water storage (key 45) here, then the team keys through
    /// OnGetEfficacy, then rebuilds the equipment lists. The map attribute update is left out
    /// during start loading.
    /// </summary>
    protected override void GetEfficacy(Dictionary<int, float> _dic,bool _isStart=false)
    {
        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                case 5:
                    noise += item.Value;
                    break;
                case 45:
                    waterStorage += item.Value;
                    break;
            }
        }
        OnGetEfficacy(_dic);
        RefreshExploreSuitNumber();
        if (!_isStart)
        {
            MapManagerProp.Inst.UpdateAttribute();
        }
    }
    public void RefreshExploreSuitNumber()
    {
        // Everything is rebuilt from scratch, so calling this again gives the same result for the
        // same instruments.
        contact = 0;
        exploreSuitNumber = 0;
        useDiscoveryset.Clear();
        donuseDiscoveryset.Clear();

        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (instrumentList[i].Unitdescript == 1029)//探险装置
            {
                // Counted even if the cast below fails, in which case the item is in neither list.
                exploreSuitNumber++;
                AIExplorationEquipment aIExplorationEquipment = instrumentList[i] as AIExplorationEquipment;
                if (aIExplorationEquipment != null)
                {
                    if (aIExplorationEquipment.IsHavePeople)
                    {
                        useDiscoveryset.Add(aIExplorationEquipment);//加入探索工装中
                        // Occupied equipment adds its buffer-6 contact value; free equipment adds
                        // none.
                        if (instrumentList[i].MyBufferDic.ContainsKey(6))
                        {
                            contact += instrumentList[i].MyBufferDic[6];
                        }
                    }
                    else
                    {
                        donuseDiscoveryset.Add(aIExplorationEquipment);//加入未使用探索工装中
                    }
                }
            }
            else if (instrumentList[i].MyBufferDic.ContainsKey(6))
            {
                contact += instrumentList[i].MyBufferDic[6];
            }
        }
        MapManagerProp.Inst.UpdateAttribute();
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(25));
    }
    /// <summary>
    /// Reads useDiscoveryset as of the last RefreshExploreSuitNumber call.
    /// </summary>
    public float GetResTeam()
    {
        resTeam = 0;
        for (int i = 0; i < useDiscoveryset.Count; i++)
        {
            resTeam += useDiscoveryset[i].GetMyBufferValue(20);
        }
        // Weapon boxes (1030) count only while someone is exploring. Two occupied suits with 50
        // and a box with 20 give 120; with no occupied suits the result is 0.
        if (useDiscoveryset.Count>0)
        {
            foreach (var _ai in instrumentList)
            {
                if (_ai.Unitdescript == 1030)//简陋探索武器箱
                {
                    resTeam += _ai.GetMyBufferValue(20);
                }
            }
        }

        return resTeam;
    }
    protected override void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos, AIInstrument _ai)
    {
        base.OnCreateAIInstrument(_currentId, _isStart, _pos, _ai);
        var t_roomContent = TRoomcontentReader.Lookup(_currentId);
        if (t_roomContent.Unitdescript == 1033)//车库
        {
            if (m_car == null)
            {
                // The garage instrument's own GameObject becomes the car's model.
                m_car = AIManager.Inst.CreatAICar(this, Vector3.zero, Vector3.zero, _ai.Tran.gameObject);
            }
            else
            {
                m_car.SetModelReplacement(_ai.Tran.gameObject);
            }
        }
        if (_isStart)
        {
            //加狗座
            if (t_roomContent.Unitdescript == 1034 && roomInfo.AllContent_Level(_pos)>=1)
            {
                m_car.AddDogSeat();
            }
        }

        RefreshExploreSuitNumber();
    }

    /// <summary>
    /// Built live from instrumentList, not from the cached lists, so it is correct even before a
    /// refresh.
    /// </summary>
    public List<AIExplorationEquipment> GetAllRestExplorationEquipment()
    {
        List<AIExplorationEquipment> result = new List<AIExplorationEquipment>();
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (instrumentList[i].Unitdescript == 1029)//探险装置
            {
                var temp = instrumentList[i] as AIExplorationEquipment;
                if (temp != null && (!temp.IsHavePeople))
                {
                    result.Add(temp);
                }
            }
        }
        return result;
    }
    public List<AIExplorationEquipment> GetAllExplorationEquipment_Used()
    {
        List<AIExplorationEquipment> result = new List<AIExplorationEquipment>();
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (instrumentList[i].Unitdescript == 1029)//探险装置
            {
                var temp = instrumentList[i] as AIExplorationEquipment;
                if (temp != null && temp.IsHavePeople)
                {
                    result.Add(temp);
                }
            }
        }
        return result;
    }
    protected override void CreatAIInstrumentUpgrade(int _contentID)
    {
        // Spawns the new model first; TRoomcontentReader's Facid is then used to find the existing
        // instrument to upgrade.
        GameObject model = AIManager.Inst.CreatObjInstrument(roomInfo.id, _contentID);
        AIInstrument _ai = FindAIInstrumentWithRoomId(TRoomcontentReader.Lookup(_contentID).Facid);
        DebugGame.Log("升级" + model + ":::" + _ai);
        var t_roomContent = TRoomcontentReader.Lookup(_contentID);
        //某个设施是否为车库
        if (t_roomContent.Unitdescript == 1033)//车库
        {
            // The garage instrument keeps its current transform through UpgradeTwo, and the new
            // model goes to the car instead.
            _ai.UpgradeTwo(_ai.Tran, _contentID);
            if (m_car == null)
            {
                m_car = AIManager.Inst.CreatAICar(this, Vector3.zero, Vector3.zero, model);
            }
            else
            {
                m_car.SetModelReplacement(model);
            }
        }
        else
        {
            _ai.Upgrade(model.transform, _contentID);
        }
        // Applies the upgraded instrument's buffers through GetEfficacy, which also rebuilds the
        // equipment lists.
        GetEfficacy(_ai.bufferDic);
    }

    /// <summary>
    /// Multiplies the base haul by (1 + resMultiplier + 0.1 per dog), the card and science bonuses,
    /// and 1 plus 0.1 or 0.2 for each month card. For example, a base of 100, a multiplier of 0.5,
    /// 2 dogs and only month card one give 100 × 1.7 × 1.1 = 187 with the other bonuses at 0,
    /// capped at ResourcesMax.
    /// </summary>
    public float ResourcesOnce
    {
        get
        {
            DebugGame.Log("收益  带回资源基础值" + GetResTeam() * (1 + resMultiplier + dogfx * dogNum) + "  科技馆影响" + (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeam)) + "  科技馆影响" + (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResources)) + "月卡" + (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0)));
            return Mathf.Min(GetResTeam() * (1 + resMultiplier + dogfx * dogNum) * (1+ CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeam)) * (1+ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResources))*(1+(MonthCardManager.Inst.MonthCardOne?0.1f:0)+(MonthCardManager.Inst.MonthCardTwo?0.2f:0)), ResourcesMax);
        }
    }
    /// <summary>
    /// Same haul formula as ResourcesOnce but without the ResourcesMax cap.
    /// </summary>
    public float ResourcesOnce1
    {
        get
        {
            DebugGame.Log("1收益  带回资源基础值" + GetResTeam() + "  材料量倍率" + (1 + resMultiplier) + "  狗" + (dogfx * dogNum) + "  科技馆影响" + (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeam)) + "  科技馆影响" + (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResources)) + "月卡" + (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0)));
            return GetResTeam() * (1 + resMultiplier + dogfx * dogNum) * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeam)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResources)) * (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0));
        }
    }
    /// <summary>
    /// Cap on one trip's haul: resTeamMax times its own card and science bonuses and the same
    /// month-card factor (1.3 with both cards).
    /// </summary>
    public float ResourcesMax => resTeamMax * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeamAdd)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResourcesCeiling)) * (1 + (MonthCardManager.Inst.MonthCardOne ? 0.1f : 0) + (MonthCardManager.Inst.MonthCardTwo ? 0.2f : 0));
    protected override void OnUnlock()
    {

    }

    protected override void OnContentUpgrade(int _pos)
    {
        base.OnContentUpgrade(_pos);
        var currentId = GetCurrentContentID(_pos);
        var t_roomContent = TRoomcontentReader.Lookup(currentId);
        DebugGame.Log(( t_roomContent.Unitdescript == 1034)+"新添加狗座"+ (roomInfo.AllContent_Level(_pos)==1));
        //新添加
        if (t_roomContent.Unitdescript == 1034 && roomInfo.AllContent_Level(_pos) == 1)
        {
            m_car.AddDogSeat();
        }
    }


    protected override void OnUpdate()
    {
        base.OnUpdate();
        UpdateAIHuman();
        Update_CheckGuide();
    }
    private List<AIHuman> aiQueueList = new List<AIHuman>();
    public override byte EnterQueue(AIHuman _ai)
    {
        aiQueueList.Add(_ai);
        // The human is given its zero-based place in the queue, and the one-based length is
        // returned, so the third human gets place 2 and the return value 3.
        _ai.CallTargetChange(CallState.queue, aiQueueList.Count - 1);
        return (byte)aiQueueList.Count;
    }
    public override void ExitQueue(AIHuman _ai)
    {
        // Removal does not renumber the humans still queued; HumanQueue sends each human its
        // current index.
        if (aiQueueList.Contains(_ai))
        {
            aiQueueList.Remove(_ai);
        }
    }
    private void UpdateAIHuman()
    {
    }
    private void Update_CheckGuide()
    {
        isCheckOn = true;
    }
    private void HumanQueue()
    {
        if (aiQueueList.Count <= 0)
            return;
        for (int i = 0; i < aiQueueList.Count; i++)
        {
            aiQueueList[i].CallTargetChange(CallState.queue, i);
        }
    }

    private bool isCheckOn;

    /// <summary>
    /// Gives the M_meister of each occupied suit, in useDiscoveryset order.
    /// </summary>
    public List<AIExplore> GetAIExplores()
    {
        List<AIExplore> explores = new List<AIExplore>();
        for (int i = 0; i < useDiscoveryset.Count; i++)
        {
            explores.Add(useDiscoveryset[i].M_meister);
        }
        return explores;
    }
}
