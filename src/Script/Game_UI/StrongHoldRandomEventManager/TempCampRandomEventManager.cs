/*
 * Draws a weighted random event for the temp camp and times it through show, disappear and none
 * states, notifying RefreshTempcampResEvent listeners when an event ends or a new one is
 * generated. Start must run first, since it builds the weight table every draw reads. One timer,
 * rTimer, spans both timed phases: the event shows for curEventTime seconds, then 60 more pass
 * before the next draw. The reward path stores a reward, may boost it, pays it out and draws the
 * next event at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

public class TempCampRandomEventManager
{
    public static readonly TempCampRandomEventManager Inst = Singleton<TempCampRandomEventManager>.Inst;

    /// <summary>
    /// Seconds since the current event was drawn; reset on each draw but not between the show and
    /// disappear phases.
    /// </summary>
    private float rTimer = 0f;

    private int curRandomEventId = 0;

    /// <summary>
    /// Show time of the current event, a whole number from 120 to 179, because the integer
    /// Random.Range overload excludes its upper bound.
    /// </summary>
    private float curEventTime;
    public int CurRandomEventId { get { return curRandomEventId; } }

    CountState mCountState;
    /// <summary>
    /// Maps each event id to the running total of weights up to and including it, so one random
    /// number below maxWeight picks one id.
    /// </summary>
    Dictionary<int, float> allReWeights;
    float maxWeight;
    bool IsNextId;

    public string RestTimerStr { get {

            // Time left until the next draw across both phases, e.g. curEventTime 150 and rTimer
            // 100 give 110 seconds; reading it after time runs out stops the timer, and the clamp
            // to 240 covers the longest case of 179 + 60.
            float temp = curEventTime + 60f - rTimer;
            if (temp <= 0)
            {
                mCountState = CountState.none;
            }
            
            return PublicFunction.GetTime(Mathf.Clamp(temp, 0, 240f));  } }
    public void Start()
    {
        // The weight table must exist before the first draw, or iterating it would fail on null.
        Calculate_ReWeight();
        Callback_GetCurRandomEvent();
    }

    public void Update()
    {
        switch (mCountState)
        {
            case CountState.show:
                rTimer += Time.deltaTime;
                if (rTimer >= curEventTime)
                {
                    mCountState = CountState.disappear;
                    
                    SoundManager.Inst.playNGClip(SoundEffect.RandomEvent);

                    GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent((int)ResUpdateType.RandomEventOver));

                    switch (CurRandomEventId)
                    {
                        case 1:
                            SDKManager.inst.BuryThePoint(BuryingPoint.TempCamp_Game_DialogBox_SomebodyHere_Remove);
                            break;
                        case 2:
                            SDKManager.inst.BuryThePoint(BuryingPoint.TempCamp_Game_DialogBox_FindResources_Remove);
                            break;

                    }
                    


                }
                break;
            case CountState.disappear:
                // While the camp game state is Run, rTimer is not advanced, so the gap before the
                // next draw is paused.
                if (TempCampManage.Inst.GameState==ProcessStateAug.Run)
                {
                    return;
                }
                rTimer += Time.deltaTime;
                // The gap is 60 seconds beyond the show time, e.g. the next draw comes at 210 when
                // curEventTime is 150.
                if (rTimer >= curEventTime + 60f)
                {
                    Callback_GetCurRandomEvent();
                    rTimer = 0f;
                    GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent((int)ResUpdateType.GenerateRandomEvent));
                }
                break;
            default:
                break;
        }
    }



    public void Notify_Click()
    {
        // With state none, Update neither advances the timer nor draws again until
        // Callback_GetCurRandomEvent is called.
        mCountState = CountState.none;
        GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent((int)ResUpdateType.GenerateRandomEvent));
    }

    void Calculate_ReWeight()
    {
        // Example: weights 2, 3 and 5 give totals 2, 5 and 10 and maxWeight 10; a duplicate key
        // would make Add throw.
        allReWeights = new Dictionary<int, float>();
        List<int>  allKeys = TempcampRandomEventReader.GetAllKey();
        float curWeight = 0f;
        for (int i = 0; i < allKeys.Count; i++)
        {
            curWeight = curWeight + TempcampRandomEventReader.Lookup(allKeys[i]).weight;
            allReWeights.Add(allKeys[i], curWeight);
        }
        maxWeight = curWeight;
    }

    public void Callback_GetCurRandomEvent()
    {
        // Takes the first id whose running total exceeds the draw, so with totals 2, 5 and 10 a
        // draw of 6.4 picks the third id; if none exceeds it, as with a draw equal to maxWeight,
        // id 1 is used.
        float randomWeight = Random.Range(0, maxWeight);
        int _curID = 1;
        foreach (var VARIABLE in allReWeights)
        {
            DebugGame.Log("check re get _re.Value " + VARIABLE.Value.ToString());
            if (randomWeight < VARIABLE.Value)
            {
                _curID = VARIABLE.Key;
                break;
            }
        }
        curRandomEventId = _curID;

        curEventTime = Random.Range(120, 180);
        mCountState = CountState.show;
        rTimer = 0f;
        DebugGame.Log("check re get Callback_GetCurRandomEvent " + curRandomEventId.ToString() + " : " + curEventTime.ToString() + " : " + TempcampRandomEventReader.dataCount.ToString()+" : "+ randomWeight.ToString());
    }

    int rewardType;
    string rewardValue;
    RectTransform rewardClickRt;

    /// <summary>
    /// Must be called before the parameterless overload or Callback_ReceiveReward, which read the
    /// stored type and value.
    /// </summary>
    public void Set_ReceiveReward(int _rewardType, string _value,RectTransform _rc)
    {
        rewardValue = _value;
        rewardType = _rewardType;
        rewardClickRt = _rc;
    }

    /// <summary>
    /// Boosts the stored reward in place: a resource value, held as a large-number string, is
    /// tripled and a mood reward becomes 5.
    /// </summary>
    public void Set_ReceiveReward()
    {
        switch ((RewardType_RandomEvent)rewardType)
        {
            case RewardType_RandomEvent.resource:
                rewardValue = LargeNumberCalculator.BigDatenumMulitfy(rewardValue, 3);
                break;
            case RewardType_RandomEvent.mood:
                rewardValue = "5";
                break;
        }
    }

    public void Callback_ReceiveReward()
    {
        DebugGame.Log("check re Callback_ReceiveReward " + ((RewardType_RandomEvent)rewardType).ToString() + " : " + rewardValue);
        switch ((RewardType_RandomEvent)rewardType)
        {
            case RewardType_RandomEvent.resource:
                DoTweenManager.Inst.UITween_Ueattifly_TempCamp_Money(rewardValue, () => { }, 0);
                SoundManager.Inst.PlayLevelOnceSound(SoundEffect.GetReward);
                break;
            case RewardType_RandomEvent.mood:
                // A mood value of 0 pays nothing; any other value must parse as an integer or
                // int.Parse throws.
                if (rewardValue != "0")
                {

                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, int.Parse(rewardValue), () => { },/*起始点*/ 0, 0);

                }
                break;
            case RewardType_RandomEvent.none:
                break;
            default:
                break;
        }

        Callback_GetCurRandomEvent();

        DebugGame.Log("获得奖励音效");
        SoundManager.Inst.playNGClip(SoundEffect.GetReward);

    }

    public Sprite GetSprite_AttrIconWithType(int _index)
    {
        // Casts to RandomEventManager's enum rather than the nested one; none, resource and
        // unmatched values fall through to the final icon.
        switch ((RandomEventManager.RewardType_RandomEvent)_index)
        {
            case RandomEventManager.RewardType_RandomEvent.none:
                break;
            case RandomEventManager.RewardType_RandomEvent.resource:
                break;
            case RandomEventManager.RewardType_RandomEvent.mood:
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr1).ToString());
            case RandomEventManager.RewardType_RandomEvent.health:
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr3).ToString());
            case RandomEventManager.RewardType_RandomEvent.cleaningness:
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr2).ToString());
            case RandomEventManager.RewardType_RandomEvent.foodness:
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardTypeIndexEnum.attr4).ToString());
            case RandomEventManager.RewardType_RandomEvent.zombiesprop:
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui, "icon_camp_corpsetide");
            case RandomEventManager.RewardType_RandomEvent.diamond:
                return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, ((int)RewardType.diamond).ToString());
            default:
                break;
        }
        return GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon,
                    "10");
    }

    private enum CountState
    {
        none = 0,
        show = 1,
        disappear = 2,
    }

    public enum RewardType_RandomEvent
    {
        none = 0,//无资源
        resource = 1,//点击查看钢铁
        mood = 2,//点击发射老虎机
        health = 3,
        cleaningness = 4,
        foodness = 5,
        zombiesprop = 6,
        diamond = 7, //点击查看钻石
    }



}
