/*
 * Runs a timed random event cycle: a weighted roll picks an event id from RandomEventReader and a
 * delay of 60 to 119 seconds. Update then counts down that delay, announces the event button, and
 * leaves it up for another 60 seconds before rolling again. rTimer, curEventTime and mCountState
 * are shared by the Update steps, the remaining-time property, and the click and reward callbacks.
 * Start must run before any roll so that the cumulative weight table exists. Set_ReceiveReward
 * stores reward data, and Callback_ReceiveReward applies it and then starts the next cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class RandomEventManager 
{
    public static readonly RandomEventManager Inst = Singleton<RandomEventManager>.Inst;

    /// <summary>
    /// none stops the timer, show waits for the event to appear, and disappear waits while its
    /// button is visible.
    /// </summary>
    private enum CountState
    {
        none,
        show,
        disappear
    }

    /// <summary>
    /// Seconds since the last roll. It is not reset when the button appears, so both deadlines are
    /// measured from the roll.
    /// </summary>
    private float rTimer = 0;
    private int curRandomEventId;
    private float curEventTime = 0;
    private CountState mCountState = CountState.none;

    /// <summary>
    /// Maps each event id to the running sum of weights up to and including it.
    /// </summary>
    private Dictionary<int, float> allReWeights;
    private float maxWeight = 0;
    private bool IsNextId;

    public int CurRandomEventId
    {
        get { return curRandomEventId; }
    }

    public string RestTimerStr //剩余时间
    {
        get
        {
            // With curEventTime 90 and rTimer 100, this gives 50 seconds left. At or below zero,
            // reading the property also halts the state machine.
            float tmpTime = curEventTime + 60 - rTimer;
            if (tmpTime <= 0)
            {
                mCountState = CountState.none;
            }

            return PublicFunction.GetTime(Mathf.Clamp(tmpTime, 0, 240));
        }
    }

    public void Start()
    {
        Calculate_ReWeight();
        Callback_GetCurRandomEvent();
    }

    public void Update()
    {
        switch (mCountState)
        {
            case CountState.none:
                break;

            case CountState.show:
                RandomEventShowWaitting();
                break;

            case CountState.disappear:
                RandomEventDisappearWaitting();
                break;
        }
        
    }

    private void RandomEventShowWaitting()
    {
        rTimer += Time.deltaTime;
        if (rTimer >= curEventTime)
        {
            int curDayNum = ReadWrite.Inst.DayNum.Read();
            // Re-rolls instead of showing while the guide flag is set, before day 1, or on day 1
            // from hour 16 onward; the new roll restarts the delay.
            if (GameProp.Inst.IsGuideTemp || curDayNum < 1 || (curDayNum == 1 && TimeManager.Inst.H >= 16)) //新手引导 前16分钟 跳过
            {
                Callback_GetCurRandomEvent();
                return;
            }
            else
            {
                mCountState = CountState.disappear;
                SoundManager.Inst.playNGClip(SoundEffect.RandomEvent, false);
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(EventProp.RefreshResEvent.ParamsType.RandomEventBtnShow));
            }
            
        }
    }

    private void RandomEventDisappearWaitting()
    {
        rTimer += Time.deltaTime;
        // The visible window ends 60 seconds after the show point, because rTimer keeps counting
        // from the roll.
        if (rTimer >= curEventTime + 60)
        {
            Callback_GetCurRandomEvent();
            rTimer = 0;
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(EventProp.RefreshResEvent.ParamsType.RandomEventBtnRefresh));
        }
    }

    /// <summary>
    /// Stops the timer without rolling. The cycle resumes only when Callback_GetCurRandomEvent
    /// runs, for example via Callback_ReceiveReward.
    /// </summary>
    public void Notify_Click()
    {
        mCountState = CountState.none;
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(EventProp.RefreshResEvent.ParamsType.RandomEventBtnRefresh));
    }

    /// <summary>
    /// With weights 10, 30 and 60 for three ids, the stored sums are 10, 40 and 100, and maxWeight
    /// becomes 100. Dictionary.Add throws if GetAllKey returns a key twice.
    /// </summary>
    private void Calculate_ReWeight() //计算各独立权重的区间和最大权重
    {
        allReWeights = new Dictionary<int, float>();
        
        List<int> allCurKeys = RandomEventReader.GetAllKey();
        float curMaxWeight = 0;
        for (int i = 0; i < allCurKeys.Count; i++)
        {
            var keyWeigth = RandomEventReader.Lookup(allCurKeys[i]).weight;
            curMaxWeight += keyWeigth;
            allReWeights.Add(allCurKeys[i], curMaxWeight);
        }

        maxWeight = curMaxWeight;
    }
    
    public void Callback_GetCurRandomEvent() //随机到一个事件 并随机显示时间
    {
        // The first id whose running sum exceeds the roll wins: a roll of 25 against sums 10, 40
        // and 100 picks the second id. If nothing exceeds it, as when the table is empty or the
        // roll equals maxWeight, id 1 is used.
        float randomNum = Random.Range(0, maxWeight); //权重随机 
        var randomFunc = 1;
        foreach (var pair in allReWeights)
        {
            if(randomNum < pair.Value)
            {
                // 获得的随机数小于某一范围的值 筛选的随机区间值
                randomFunc = pair.Key;
                break;
            }
        }

        curRandomEventId = randomFunc;
        // Both arguments are ints, so the integer overload gives a whole-number delay from 60 to
        // 119 seconds.
        curEventTime = Random.Range(60, 120);
        mCountState = CountState.show;
        rTimer = 0;
        DebugGame.Log("check re get " + curRandomEventId + " : " + curEventTime + " : " + RandomEventReader.dataCount);
    }

    private int rewardType;
    private float rewardValue;
    private RectTransform rewardClickRt;
    /// <summary>
    /// Must be called before Callback_ReceiveReward, which reads these fields.
    /// </summary>
    public void Set_ReceiveReward(int _rewardType, float _value, RectTransform _rc)
    {
        rewardValue = _value;
        rewardType = _rewardType;
        rewardClickRt = _rc;
    }

    /// <summary>
    /// Triples the stored value in place, so 5 becomes 15; calling it twice gives 45.
    /// </summary>
    public void Set_ReceiveReward()
    {
        rewardValue *= 3;
    }
    
    public void Callback_ReceiveReward() //接受奖励后 刷新
    {
        DebugGame.Log("check re Callback_ReceiveReward " + (RewardType_RandomEvent)rewardType + " : " + rewardValue);
        switch ((RewardType_RandomEvent)rewardType)
        {
            case RewardType_RandomEvent.resource:
                DoTweenManager.Inst.UITween_Ueattifly(0, rewardValue);
                // Task progress gets the value truncated toward zero, so 2.7 counts as 2.
                TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type8, (int)rewardValue);
                break;
            
            case RewardType_RandomEvent.mood:
            case RewardType_RandomEvent.health:
            case RewardType_RandomEvent.cleaningness:
            case RewardType_RandomEvent.foodness:
            case RewardType_RandomEvent.zombiesprop:
                
                // The value is applied to the camp attributes even when negative, but the icon
                // flies from the clicked rect to the camp button only when the value is positive.
                AIManager.Inst.CampAttr_RandomEvent((RewardType_RandomEvent)rewardType, rewardValue);
                if(rewardValue > 0)
                    DoTweenManager.Inst.UITween_ExGet(GetSprite_AttrIconWithType(rewardType), rewardClickRt,UIManager.GetTran<UIMain2>("Main/Bottom/selectButton/CampBtn").GetComponent<RectTransform>(), null);
                break;
            
            // Types with no case here, such as diamond, grant nothing but still roll the next
            // event below.
            case RewardType_RandomEvent.none:
            
                break;
        }
        
        
        Callback_GetCurRandomEvent(); // 领取后 再随机显示事件
        
        DebugGame.Log("获得奖励音效");
        SoundManager.Inst.playNGClip(SoundEffect.GetReward);
    }

    /// <summary>
    /// Asset indices do not follow enum order: health uses attr3 and cleaningness uses attr2. none
    /// and resource fall through to the same fallback sprite as unknown values.
    /// </summary>
    public Sprite GetSprite_AttrIconWithType(int _index)
    {
        switch ((RewardType_RandomEvent)_index) 
        {
            case RewardType_RandomEvent.none:
            
                break;
            
            case RewardType_RandomEvent.resource:
                break;
            
            case RewardType_RandomEvent.mood:

                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr1).ToString());
                
            case RewardType_RandomEvent.health:
            
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr3).ToString());
                
            case RewardType_RandomEvent.cleaningness:
            
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr2).ToString());
                
            case RewardType_RandomEvent.foodness:

                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr4).ToString());
                
            case RewardType_RandomEvent.zombiesprop:
                
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui, "icon_camp_corpsetide");
                
            case RewardType_RandomEvent.diamond:
                
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "24");

            default:
                
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "10");
                
        }

        return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "10");
    }

    public enum RewardType_RandomEvent
    {
        none,
        resource,
        mood,
        health,
        cleaningness,
        foodness,
        zombiesprop,
        diamond
    }
}
