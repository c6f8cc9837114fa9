/*
 * Tracks two monthly cards, shop ids 11 and 12, as a singleton. Start loads the saved opening and
 * tap records and the server's card list, and the callbacks for opening a card or claiming its
 * reward update the same fields. IsTips combines them into one hint flag, which RefreshIsTipsState
 * turns off by marking the hint as tapped. After a change, GlobalNotifier events are sent so
 * listeners can redraw.
 */
using System;
using CS;
using UnityEngine;
using Random = UnityEngine.Random;

public class MonthCardManager
{
    public static readonly MonthCardManager Inst = Singleton<MonthCardManager>.Inst;

    //状态
    private bool monthCardOne;
    private bool monthCardTwo;
    /// <summary>
    /// getState flags are true once that card's reward is claimed; they are set from rewardB in
    /// Start and by GetMonthlyCardRewardCallback.
    /// </summary>
    private bool getStateOne;
    private bool getStateTwo;
    //剩余天数
    private int remainingDaysOne;
    private int remainingDaysTwo;

    private int shopIdOne;
    private int shopIdTwo;

    private string startTime;
    private int currentTime;
    //今日剩余次数
    private int todayRemainTime;
    //月卡开启记录
    private int monthCardOpeningRecord;
    //月卡点击记录
    private int monthCardTapRecord = 0;

    //-------------====Constant=============---
    //月卡1
    public bool MonthCardOne { get { return monthCardOne; } }
    public bool MonthCardTwo { get { return monthCardTwo; } }
    //月卡1的领取状态
    public bool GetStateOne { get { return getStateOne; } }
    public bool GetStateTwo { get { return getStateTwo; } }

    //剩余天数
    public int RemainingDaysOne { get { return remainingDaysOne; } }
    public int RemainingDaysTwo { get { return remainingDaysTwo; } }
    public int ShopIdOne { get { return shopIdOne; } }
    public int ShopIdTwo { get { return shopIdTwo; } }

    //月卡开启记录
    public int MonthCardOpeningRecord { get { return monthCardOpeningRecord; } }
    //月卡点击记录
    public int MonthCardTapRecord { get { return monthCardTapRecord; } }

    //是否提示
    public bool IsTips
    {
        get
        {
            // With a card active, the hint means an active card has an unclaimed reward: card 11
            // active with getStateOne false gives true. With neither active, it shows only when a
            // card was opened before (record 1) and the hint was not tapped (tap record 0).
            if (monthCardOne || monthCardTwo)
            {
                return (monthCardOne && !getStateOne) || (monthCardTwo && !getStateTwo);
            }
            else
            {
                return !monthCardOne && !monthCardTwo && monthCardOpeningRecord == 1 && monthCardTapRecord == 0;
            }
        }
    }

    //状态
    public void Start(PayMonthlyCard[] payMonthlyCard, SysRes sysRes)
    {
        // The persisted records are read first so IsTips is right by the time the notifications at
        // the end go out.
        monthCardOpeningRecord = ReadWrite.Inst.MonthCardOpeningRecord.Read();
        monthCardTapRecord = ReadWrite.Inst.MonthCardTapRecord.Read();

        //月卡商品id 1,2
        shopIdOne = 11;
        shopIdTwo = 12;

        // A null sysRes leaves startTime and todayRemainTime unchanged.
        if (sysRes != null)
        {
            startTime = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            todayRemainTime = sysRes.todayRemainTime;
        }
        if (payMonthlyCard != null)
        {
            for (int i = 0; i < payMonthlyCard.Length; i++)
            {
                PayMonthlyCard one = payMonthlyCard[i];

                // Entries with other shop ids are ignored, and a card missing from the array keeps
                // its current values; a card counts as active only while remainDay is above 0.
                if (shopIdOne == one.shopId)
                {
                    monthCardOne = one.remainDay > 0;
                    getStateOne = one.rewardB;
                    remainingDaysOne = one.remainDay;
                }
                else if (shopIdTwo == one.shopId)
                {
                    monthCardTwo = one.remainDay > 0;
                    getStateTwo = one.rewardB;
                    remainingDaysTwo = one.remainDay;
                }
            }
        }
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(30));
        GlobalNotifier.Notify(EventProp.MonthCardEvent.Name, new EventProp.MonthCardEvent(shopIdOne));
        GlobalNotifier.Notify(EventProp.MonthCardEvent.Name, new EventProp.MonthCardEvent(shopIdTwo));
    }
    //开通按钮
    public void OpeningMonthCard(int shopId)
    {
        // Any id other than shopIdOne takes the second callback; both forward the name and payload
        // from GetOrderNum to the same DateHandle call.
        CallBack<string, string> back = null;
        if (shopId == shopIdOne)
        {
            back = OpeningMonthCardOne;
        }
        else
        {
            back = OpeningMonthCardTwo;
        }

        ShopProp.Inst.GetOrderNum(shopId, back);
    }

    private void OpeningMonthCardOne(string _name, string _payLoad)
    {
        DateHandle.Inst.OpeningMonthlyCard(_name, _payLoad);
    }
    private void OpeningMonthCardTwo(string _name, string _payLoad)
    {
        DateHandle.Inst.OpeningMonthlyCard(_name, _payLoad);
    }

    //开通后的回调
    public void OpeningMonthCardCallback(PayMonthlyCardCallbackDate _date)
    {
        if (_date == null)
        {
            return;
        }
        // Opening any card sets the opening record to 1 and resets the tap record, persisting
        // both, so the no-card hint in IsTips can show again once the card expires.
        monthCardOpeningRecord = 1;
        monthCardTapRecord = 0;
        ReadWrite.Inst.MonthCardOpeningRecord.Write(monthCardOpeningRecord);
        ReadWrite.Inst.MonthCardTapRecord.Write(monthCardTapRecord);
        // The server's diamond total replaces the local coin value rather than being added to it,
        // and the map money display is then updated from it.
        PlayerProp.Inst.Coin = _date.diamond;
        MapManagerProp.Inst.ControlMapMoney(PlayerProp.Inst.Coin);
        // An unknown shopId still gets the record and coin updates but no card state change.
        if (_date.shopId == shopIdOne)
        {
            SuccessfulOpeningMonthCardOne(_date);
        }
        else if (_date.shopId == shopIdTwo)
        {
            SuccessfulOpeningMonthCardTwo(_date);
        }
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(30));
    }
    //月卡1具体细节
    private void SuccessfulOpeningMonthCardOne(PayMonthlyCardCallbackDate _date)
    {
        DoTweenManager.Inst.UITween_Ueattifly(1, _value: 200f);

        monthCardOne = true;
        remainingDaysOne = _date.remainDay;
        GlobalNotifier.Notify(EventProp.MonthCardEvent.Name, new EventProp.MonthCardEvent(shopIdOne));
        //钻石专属
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
    }
    //月卡2具体细节
    private void SuccessfulOpeningMonthCardTwo(PayMonthlyCardCallbackDate _date)
    {
        DoTweenManager.Inst.UITween_Ueattifly(1, _value: 400f);

        monthCardTwo = true;
        remainingDaysTwo = _date.remainDay;

        GlobalNotifier.Notify(EventProp.MonthCardEvent.Name, new EventProp.MonthCardEvent(shopIdTwo));
        //钻石专属
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
    }

    //领取奖励的回调
    public void GetMonthlyCardRewardCallback(int shopId)
    {

        // Marks the matching card's reward as claimed, which removes that card from IsTips; other
        // ids only fire the notifications.
        if (shopId == shopIdOne)
        {
            getStateOne = true;
            //调动获得动画
            DoTweenManager.Inst.UITween_Ueattifly(1, _value: 100f);
        }
        else if (shopId == ShopIdTwo)
        {
            getStateTwo = true;
            DoTweenManager.Inst.UITween_Ueattifly(1, _value: 200f);
        }
        GlobalNotifier.Notify(EventProp.MonthCardEvent.Name, new EventProp.MonthCardEvent(shopId));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(30));
    }

    public void UpdateTime()
    {
    }

    //刷新是否提示的状态
    public void RefreshIsTipsState()
    {
        // Only the no-card hint is cleared here: with both cards inactive, opening record 1 and
        // tap record 0, IsTips is true, and after this call the tap record is 1 and IsTips is
        // false.
        if (!monthCardOne && !monthCardTwo && monthCardOpeningRecord == 1 && monthCardTapRecord == 0)
        {
            monthCardTapRecord = 1;
            ReadWrite.Inst.MonthCardTapRecord.Write(monthCardTapRecord);
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(30));
        }
    }

}
