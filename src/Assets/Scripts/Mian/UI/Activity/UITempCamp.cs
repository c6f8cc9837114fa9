/*
 * Drives the temporary camp activity panel. It fills the static reward labels once on load, keeps
 * the countdown and button states current while shown, and turns a reward-claim result into a
 * reward popup. OnLoad calls LoadRefresh once to cache child references, total each achievement
 * reward type and wire press-and-release item tooltips. OnShow and the refresh event call
 * ShowRefresh, which reads TempCampProp to decide which buttons stay visible. Claim results arrive
 * either through the request callback passed by Click_ReceiveBtn or through the callback branch of
 * Refresh_Notify, and both end in Callback_GetTempCampRewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CS;
using System;

public class UITempCamp : UIBase
{
    private int[] _typeRarity = new int[9] { 3, 7, 4, 3, 4, 4, 5, 4, 5 };
    /// <summary>
    /// Supplies the nine reward-type keys seeded into the running totals in LoadRefresh. Every
    /// rewardType in the achievement table must appear here, or the += on the dictionary throws
    /// KeyNotFoundException, and a repeated value would make Add throw ArgumentException.
    /// </summary>
    private int[] _typeSort = new int[9] { 9, 7, 5, 8, 6, 3, 4, 1, 2 };
    private int[] _typeIcon = new int[9] { 3, 7, 4, 3, 4, 4, 5, 4, 5 };

    /// <summary>
    /// Scroll content whose children are named by reward type number. LoadRefresh finds each slot
    /// by that name, and OnHide sets its anchored position back to zero so the list reopens at its
    /// start.
    /// </summary>
    Transform rewardContent;
    Button CampBtn;

    Button ReceiveBtn;
    /// <summary>
    /// Countdown label, rewritten on every fixed update by Update_RestClaimTime.
    /// </summary>
    MultiText timer;

    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }

    /// <summary>
    /// LoadRefresh caches the camp button, receive button, timer and reward content that
    /// ShowRefresh, OnHide and the fixed update later use.
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();

        LoadRefresh();
    }

    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // Subscribes Refresh_Notify to the temp camp event, so other code can request a
        // ShowRefresh or deliver a claim result through it.
        GlobalNotifier.Attach(EventProp.UITempcampEvent.Name, Refresh_Notify);
    }

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        base.OnShow(paramObjects);

        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, false));

        ShowRefresh();
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);

        base.OnHide();

        DebugGame.Log("check tc get !!!!!!!!");
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(1));

        rewardContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        // Runs on every fixed update, so the countdown text follows the remaining time without a
        // separate timer.
        Update_RestClaimTime();
    }

    void LoadRefresh()
    {
        CampBtn = this.GetComponent<Button>("Main/Button");
        CampBtn.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ChangeScene();
        });

        this.GetComponent<Button>("Main/exitBtn").onClick.AddListener(() =>
        {
            UIManager.Hide<UITempCamp>();
        });

        transform.Find("Title/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6496);

        transform.Find("Main/Button/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3911);

        transform.Find("Main/subtitle/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6401);

        transform.Find("Main/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6402);

        rewardContent = transform.Find("Main/bag/rewards/Viewport/Content");

        ReceiveBtn = transform.Find("Main/ReceiveBtn").GetComponent<Button>();
        ReceiveBtn.gameObject.SetActive(false);

        transform.Find("Main/ReceiveBtn/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(560);

        timer = transform.Find("Title/timer/time").GetComponent<MultiText>();

        // Seeds a zero total for every reward type, so the loop below can add to any listed type
        // without first checking for the key.
        Dictionary<int, float> itemCounts = new Dictionary<int, float>();
        for (int i = 0; i < 9; i++)
        {
            int key = _typeSort[i];
            itemCounts.Add(key, 0);
        }

        // Achievement ids run from 1 to dataCount. Each row adds its value to its type's running
        // total and rewrites that type's label, so the last row of a type leaves the full sum; for
        // example, two rows of one type worth 5 and 10 end as "15". Time rewards get a "min"
        // suffix.
        for (int i = 0; i < TempCampAchievementReader.dataCount; i++)
        {
            TempCampAchievement tchd = TempCampAchievementReader.Lookup(i + 1);
            GameObject obj = rewardContent.Find(((int)tchd.rewardType).ToString()).gameObject;
            itemCounts[(int)tchd.rewardType] += tchd.rewardValue;

            string _minStr = tchd.rewardType == (int)(TempCampRewardType.time) ? "min" : "";
            obj.transform.Find("MultiText").GetComponent<MultiText>().text = itemCounts[tchd.rewardType].ToString() + _minStr;

            SetIconDescribe(obj.transform, tchd.rewardType);
        }

        transform.Find("Main/subtitle_rank/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6497);

        // The first rank entry's AwardList is comma-separated and needs at least two items: item 1
        // fills slot 9, which gets the diamond tooltip, and item 0 fills slot 3, which gets the
        // discount tooltip. Fewer items throw IndexOutOfRangeException.
        string[] _obLimit = TempCampRankReader.Lookup(1).AwardList.Split(',');

        transform.Find("Main/bag_rank/rewards/Viewport/Content/9/MultiText").GetComponent<MultiText>().text = _obLimit[1];
        transform.Find("Main/bag_rank/rewards/Viewport/Content/3/MultiText").GetComponent<MultiText>().text = _obLimit[0];

        Transform _tranLipco = transform.Find("Main/bag_rank/rewards/Viewport/Content/9");
        SetIconDescribe(_tranLipco, (int)TempCampRewardType.diamond);
        Transform _tranCoupon = transform.Find("Main/bag_rank/rewards/Viewport/Content/3");
        SetIconDescribe(_tranCoupon, (int)TempCampRewardType.discount);
    }

    /// <summary>
    /// Reapplies state from TempCampProp. The title shows the current stage over the achievement
    /// count, and the camp button shows only while the activity has started. Once the activity has
    /// ended, the camp button is hidden. If it has also been claimed and the stage is below 1, the
    /// receive button is hidden too and the method returns early.
    /// </summary>
    void ShowRefresh()
    {
        transform.Find("Main/title/MultiText").GetComponent<MultiText>().text = TempCampProp.Inst.GetStageWithLevel() + "/" + TempCampAchievementReader.dataCount;
        CampBtn.gameObject.SetActive(TempCampProp.Inst.IsTempCampStart);

        if (TempCampProp.Inst.IsTempCampEnd)
        {
            DebugGame.Log("check tc HasClaimed " + TempCampProp.Inst.HasClaimed);
            if (TempCampProp.Inst.HasClaimed && TempCampProp.Inst.GetStageWithLevel() < 1)
            {
                CampBtn.gameObject.SetActive(false);
                ReceiveBtn.gameObject.SetActive(false);
                transform.Find("Main/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6402);
                return;
            }
            CampBtn.gameObject.SetActive(false);
            transform.Find("Main/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6402);
        }
    }

    /// <summary>
    /// Sends the claim request; the server result comes back through Callback_GetTempCampRewards.
    /// </summary>
    void Click_ReceiveBtn()
    {
        DateHandle.Inst.PostActivity_receive(Callback_GetTempCampRewards);
    }

    /// <summary>
    /// Builds the popup list in a fixed order: diamonds, coins, discount, cards, then chips. It
    /// then marks the claim done and refreshes the panel. _d and _d_rank are summed into one
    /// diamond entry, but that entry is added only when _d is nonzero. The card and chip lists
    /// passed in are changed in place by the merge and the sorts below.
    /// </summary>
    void Callback_GetTempCampRewards(int _d, int _c, List<TCardExtractCallbackDataTcardList> _tcardlist, List<TChipData> _tchiplist, int _d_rank, List<TCardExtractCallbackDataTcardList> _tcardlist_rank)
    {
        DebugGame.Log("check tc Callback_GetTempCampRewards !!!");
        List<PresentationRewards> _rewardEvents = new List<PresentationRewards>();
        List<PresentationRewards> _getNotShowWindow = new List<PresentationRewards>();

        if (_d != 0)
        {
            PresentationRewards _arg = new PresentationRewards((int)PresentationRewardsStatus.diamondStatus, 0, 0, 0, _d + _d_rank);
            _rewardEvents.Add(_arg);
        }
        if (_c != 0)
        {
            PresentationRewards _arg = new PresentationRewards((int)PresentationRewardsStatus.coinStatus, 0, 0, 0, _c);
            _rewardEvents.Add(_arg);
        }
        // The discount amount comes from TempCampProp rather than from the result, truncated to
        // int; zero adds no entry.
        int _discount = (int)TempCampProp.Inst.GetResourcesWithLevel();
        if (_discount != 0)
        {
            PresentationRewards _arg = new PresentationRewards((int)PresentationRewardsStatus.dicount, 0, 0, 0, _discount);
            _rewardEvents.Add(_arg);
        }

        List<TCardExtractCallbackDataTcardList> _newCards = new List<TCardExtractCallbackDataTcardList>();

        // Merges rank cards into the main card list. A matching id adds its currentNum to the
        // existing entry; otherwise the card is appended after the scan. For example, main {12 ×2}
        // and rank {12 ×1, 20 ×1} become {12 ×3, 20 ×1}. Because appending is deferred, two rank
        // entries sharing an id that is absent from the main list stay separate.
        for (int i = 0; i < _tcardlist_rank.Count; i++)
        {
            bool _isInBuyCards = false;
            TCardExtractCallbackDataTcardList curCard = _tcardlist_rank[i];
            for (int j = 0; j < _tcardlist.Count; j++)
            {
                if (_tcardlist[j].id == curCard.id)
                {
                    _tcardlist[j].currentNum += curCard.currentNum;
                    _isInBuyCards = true;
                    break;
                }
            }
            if (!_isInBuyCards)
            {
                _newCards.Add(curCard);
            }
        }

        for (int j = 0; j < _newCards.Count; j++)
        {
            _tcardlist.Add(_newCards[j]);
        }

        // Sorts by descending id, so higher ids come first among the card entries.
        _tcardlist.Sort((TCardExtractCallbackDataTcardList a, TCardExtractCallbackDataTcardList b) =>
        {
            return -a.id.CompareTo(b.id);
        });

        for (int i = 0; i < _tcardlist.Count; i++)
        {
            TCardExtractCallbackDataTcardList _arg = _tcardlist[i];
            // Rarity for each entry is read from the card table by id; cards use order and
            // currentNum for the last two arguments.
            TCard tcd = TCardReader.Lookup(_arg.id);
            PresentationRewards _argPR = new PresentationRewards((int)PresentationRewardsStatus.cardStatus, _arg.id, tcd.Rarity, _arg.order, _arg.currentNum);
            _rewardEvents.Add(_argPR);
        }
        // Chips are also sorted by descending id, and they pass upgrade and totalNum where cards
        // pass order and currentNum.
        _tchiplist.Sort((TChipData a, TChipData b) =>
        {
            return -a.id.CompareTo(b.id);
        });
        for (int i = 0; i < _tchiplist.Count; i++)
        {
            TChipData _arg = _tchiplist[i];
            TChip tcd = TChipReader.Lookup(_arg.id);
            PresentationRewards _argPR = new PresentationRewards((int)PresentationRewardsStatus.chipStatus, _arg.id, tcd.Rarity, _arg.upgrade, _arg.totalNum);
            _rewardEvents.Add(_argPR);
        }

        // The second message list stays empty; the popup also receives the current stage and the
        // player's rank.
        UIManager.Show<UIPresentationRewardsThree>(new UIPresentationRewardsMessage(_rewardEvents), new UIPresentationRewardsMessage(_getNotShowWindow),
            TempCampProp.Inst.GetStageWithLevel(), TempCampProp.Inst.myRankMessage.rank);

        transform.Find("Main/Button").gameObject.SetActive(false);
        transform.Find("Main/ReceiveBtn").gameObject.SetActive(false);
        // Marks the claim as done before ShowRefresh, so its ended-and-claimed check sees the new
        // state.
        TempCampProp.Inst.Chanage_hasClaimed();
        transform.Find("Main/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6402);
        ShowRefresh();
    }

    /// <summary>
    /// Handles temp camp events. Events of another type cast to null and are ignored, and states
    /// other than refresh and callback do nothing.
    /// </summary>
    void Refresh_Notify(NotifyEvent _event)
    {
        EventProp.UITempcampEvent _arg = _event as EventProp.UITempcampEvent;
        if (_arg != null)
        {
            switch (_arg.state)
            {
                case (int)EventProp.UITempcampEventState.refresh:
                    ShowRefresh();
                    break;
                case (int)EventProp.UITempcampEventState.callback:
                    {
                        // Reads the result from a JSON text asset in Resources and parses it with
                        // JsonUtility. The result is applied to player, card and chip data before
                        // the popup is built.
                        TextAsset textAsset = Resources.Load<TextAsset>("jsontest");
                        string _data = textAsset.text;
                        DebugGame.Log("check tc test Activity_receive_Callback " + _data);

                        Activity_receive_Callback jsonObject = JsonUtility.FromJson<Activity_receive_Callback>(_data);

                        PlayerProp.Inst.Coin = jsonObject.data.diamond;

                        // The value of the assignment, which is the new coupon count, is what
                        // ControlMapAwardCoupon receives.
                        MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = jsonObject.data.coupon);

                        // Copies each parsed card into the list type that the card manager and the
                        // popup use; an empty list skips the manager call.
                        List<TCardExtractCallbackDataTcardList> _mycards = new List<TCardExtractCallbackDataTcardList>();
                        for (int i = 0; i < jsonObject.data.tcardList.Length; i++)
                        {
                            TCardExtractCallbackDataTcardList _card = new TCardExtractCallbackDataTcardList();
                            _card.id = jsonObject.data.tcardList[i].id;
                            _card.totalNum = jsonObject.data.tcardList[i].totalNum;
                            _card.currentNum = jsonObject.data.tcardList[i].currentNum;
                            _card.order = jsonObject.data.tcardList[i].order;
                            _mycards.Add(_card);
                        }
                        if (_mycards.Count > 0)
                        {
                            CardManage.Inst.ObtainCardDataDealWith_NoShow(_mycards.ToArray(), true);
                        }

                        List<TChipData> _mychips = new List<TChipData>();
                        for (int i = 0; i < jsonObject.data.tchipList.Length; i++)
                        {
                            TChipData _card = new TChipData();
                            _card.id = jsonObject.data.tchipList[i].id;
                            _card.upgrade = jsonObject.data.tchipList[i].upgrade;
                            _card.currentNum = jsonObject.data.tchipList[i].currentNum;
                            _card.totalNum = jsonObject.data.tchipList[i].totalNum;
                            _mychips.Add(_card);
                        }
                        if (_mychips.Count > 0)
                        {
                            ChipProp.Inst.Callback_ObtainChip_ShopAd_NoShow(_mychips);
                        }

                        // Rank cards are copied and stored the same way but kept in their own
                        // list, so Callback_GetTempCampRewards can merge them into the main card
                        // list.
                        List<TCardExtractCallbackDataTcardList> _mycardsRanks = new List<TCardExtractCallbackDataTcardList>();
                        for (int i = 0; i < jsonObject.data.rankTCardList.Length; i++)
                        {
                            TCardExtractCallbackDataTcardList _card = new TCardExtractCallbackDataTcardList();
                            _card.id = jsonObject.data.rankTCardList[i].id;
                            _card.totalNum = jsonObject.data.rankTCardList[i].totalNum;
                            _card.currentNum = jsonObject.data.rankTCardList[i].currentNum;
                            _card.order = jsonObject.data.rankTCardList[i].order;
                            _mycardsRanks.Add(_card);
                        }
                        if (_mycardsRanks.Count > 0)
                        {
                            CardManage.Inst.ObtainCardDataDealWith_NoShow(_mycardsRanks.ToArray(), true);
                        }

                        // Passes receiveDiamond and rankDiamond separately;
                        // Callback_GetTempCampRewards sums them into one entry.
                        Callback_GetTempCampRewards(jsonObject.data.receiveDiamond, PlayerProp.Inst.Coupon, _mycards, _mychips, jsonObject.data.rankDiamond, _mycardsRanks);
                        break;
                    }
            }
        }
    }
    /// <summary>
    /// Starts the temp camp run and closes this panel before reporting the tracking point.
    /// </summary>
    void ChangeScene()
    {
        TempCampManage.Inst.Start();

        UIManager.Hide<UITempCamp>();

        //埋点
        SDKManager.inst.BuryThePoint(921);
    }

    void Update_RestClaimTime()
    {
        // Mathf.Abs makes a negative remaining time display as its positive size.
        timer.text = PublicFunction.GetTimeStr_NoSecond(Mathf.Abs(TempCampProp.Inst.GetRemainTime()),"");
    }

    /// <summary>
    /// Maps a reward type to tooltip name and description text ids, then attaches a
    /// press-and-release handler to the given slot. Types not listed leave both ids at 0. The
    /// diamond tooltip is placed with x 0.5 instead of 0. Each call adds a new ButtonDUCheck
    /// component to the slot.
    /// </summary>
    void SetIconDescribe(Transform _tran, int type)
    {
        int nameid = 0;
        int describeid = 0;
        Vector3 _vector = new Vector3(0f, 0.8f, 0f);
        switch (type)
        {
            case (int)TempCampRewardType.coin:
                nameid = 8034;
                describeid = 8282;
                break;
            case (int)TempCampRewardType.coupon:
                nameid = 8012;
                describeid = 8262;
                break;
            case (int)TempCampRewardType.discount:
                nameid = 8032;
                describeid = 8280;
                break;
            case (int)TempCampRewardType.curancy:
                nameid = 8037;
                describeid = 8285;
                break;
            case (int)TempCampRewardType.dice:
                nameid = 8038;
                describeid = 8286;
                break;
            case (int)TempCampRewardType.resource:
                nameid = 8040;
                describeid = 8288;
                break;
            case (int)TempCampRewardType.basement:
                nameid = 8036;
                describeid = 8284;
                break;
            case (int)TempCampRewardType.tech:
                nameid = 8035;
                describeid = 8284;
                break;
            case (int)TempCampRewardType.diamond:
                nameid = 8039;
                describeid = 8287;
                _vector = new Vector3(0.5f, 0.8f, 0f);
                break;
        }

        // _tran.position is read at press time, so the tooltip opens at the slot's current
        // position even after scrolling; release sends the close event.
        _tran.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(delegate
        {
            OpenIconDescribe(nameid, describeid, _tran.position + _vector);
        }, delegate
        {
            CloseIconDescribe();
        }, false);
    }

    void OpenIconDescribe(int _nameId, int _detailsId, Vector3 _vector)
    {
        // Sends the tooltip request with the name id, detail id and world position through the
        // global notifier.
        GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(_nameId, _detailsId, _vector));
    }
    void CloseIconDescribe()
    {
        // Sends the close variant of the same event.
        GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(false));
    }
}
