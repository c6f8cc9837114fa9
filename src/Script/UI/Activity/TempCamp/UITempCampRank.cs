/*
 * A Unity UI panel for the temporary camp activity that switches between two tabs: a ranking list
 * and an achievement reward track. OnLoad looks up the transforms, wires every button and builds
 * the reward track once through Load_Achievement. OnShow reads the number of parameters to choose
 * settlement mode and the starting tab, then hands off to ShowFeature and ChangeFeature. On the
 * rank tab, ChangeFeature either requests fresh ranking data or reuses the cached data, and
 * RefreshRank fills the list. The fields isEnd, isRestRank, IsLoad and curAchievementTab are
 * shared across these calls. They decide what is fetched, what is rebuilt and which level value
 * drives the reward states.
 */
using System.Collections.Generic;
using DG.Tweening;
using InfiniteList.InfiniteList;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 临时营地排行榜
/// </summary>
public class UITempCampRank : UIBase
{
    /// <summary>
    /// Holds the last stage drawn by Refresh_AchievementProgress. It starts at -1 so the first call
    /// always redraws.
    /// </summary>
    private int curAchievementTab = -1; //当前成就选项卡
    /// <summary>
    /// True when the panel is opened with exactly two parameters (settlement). In that mode the
    /// player's level comes from myRankMessage instead of LevelPass, renaming is blocked and the
    /// countdown is not updated.
    /// </summary>
    private bool isEnd;

    private Transform FeatureTab;
    private Transform RankTab;
    public MultiText rankTxt;
    private Transform changNameTran;
    private InfiniteListScrollRect InfiniteList;

    private Transform AchievementTab;
    MultiText timeTitle;
    MultiText achievementTab_progress;  //成就进度
    Slider achievementTab_progress_slider;  //成就进度条
    Transform achievementTab_content;    //成就核心容器
    Transform achievementTab_backlinebag, achievementTab_backlinebag2;    //成就核心容器箭头容器

    /// <summary>
    /// Set at the end of Load_Achievement and cleared the first time the achievement tab is shown.
    /// The forced layout rebuild in ChangeFeature therefore runs once.
    /// </summary>
    bool IsLoad;
    GameObject PropDetails;
    /// <summary>
    /// Blocks repeated ranking loads while the rank tab is showing. Only ResetRankShow clears it.
    /// </summary>
    bool isRestRank; //是否刷新排行榜

    public override UILayer Layer { get { return UILayer.Message; } }

    protected override void OnLoad()
    {
        base.OnLoad();

        FeatureTab = transform.Find("FeatureTab");
        RankTab = FeatureTab.Find("RankTab");
        InfiniteList = RankTab.Find("RankShow").GetComponent<InfiniteListScrollRect>();

        FeatureTab.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // Clears the ranking list and its guard before hiding, so the next opening loads the
            // list again.
            ResetRankShow();
            UIManager.Hide<UITempCampRank>();
        });

        //修改昵称
        changNameTran = RankTab.Find("ChangName");
        RankTab.Find("myItem/changNameBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // A rename is refused in settlement mode, and the rename dialog is never opened.
            if (isEnd)
            {
                string content = UIMainProp.Inst.GetLanguage(6514);
                UIMainProp.Inst.ShowHintText(content);
                return;
            }
            changNameTran.gameObject.SetActive(true);
        });
        changNameTran.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            changNameTran.gameObject.SetActive(false);
        });
        Transform _changeNameBtn = changNameTran.Find("Button");
        // The cost label shows a language string while upNickNameCount is 0, and "20" otherwise.
        _changeNameBtn.Find("Txt2").GetComponent<MultiText>().text = TempCampProp.Inst.upNickNameCount == 0 ? UIMainProp.Inst.GetLanguage(6203) : "20";
        _changeNameBtn.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            string _text = changNameTran.Find("InputField/Text").GetComponent<MultiText>().text;
            // Empty input is ignored, and no request is sent.
            if (_text == "") return;
            DateHandle.Inst.PostActivityUpdateNickname(_text, () =>
            {
                // After a successful rename, the cost label switches to "20", and the player row
                // takes the name now stored in myRankMessage.
                _changeNameBtn.Find("Txt2").GetComponent<MultiText>().text = "20";
                var _rankMessage = TempCampProp.Inst.myRankMessage;
                RankTab.Find("myItem/player/nameTxt").GetComponent<MultiText>().text = _rankMessage.name;
                changNameTran.gameObject.SetActive(false);
            });
        });


        //简介
        Transform _introTran = RankTab.Find("Intro");
        RankTab.Find("myItem/introBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            _introTran.gameObject.SetActive(true);
        });
        _introTran.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            _introTran.gameObject.SetActive(false);
        });

        // Builds the reward track before the tab buttons are wired, so AchievementTab and
        // timeTitle are assigned before any ChangeFeature call uses them.
        Load_Achievement();

        FeatureTab.Find("Button/btnRank").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ChangeFeature(true);
        });
        FeatureTab.Find("Button/btnAchieve").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ChangeFeature(false);
        });

        FeatureTab.Find("RankTab/ChangName/back1/showT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6504);
        FeatureTab.Find("RankTab/ChangName/back1/Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6503);
        FeatureTab.Find("RankTab/ChangName/InputField/Placeholder").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6508);
        FeatureTab.Find("RankTab/ChangName/Button/Txt1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(406);
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);

        // With two parameters the panel is in settlement mode. With any other non-zero count it
        // opens on the rank tab, and with none it opens on the achievement tab.
        int paramCount = paramObjects.Length;
        isEnd = paramCount == 2; //是否为结算

        ShowFeature(paramCount > 0);

        if (!isEnd) //不是结算界面走的逻辑
        {
            // In settlement mode the progress bar is refreshed later, in the callback of the
            // ranking request, after myRankMessage has been filled.
            RefreshAchieventValue();
            UIMainProp.Inst.OnClickButton(true);
        }
        else
        {
            // A fixed label replaces the countdown, because Update_Achievement skips settlement
            // mode.
            timeTitle.text = UIMainProp.Inst.GetLanguage(6513);
        }
    }

    protected override void OnHide()
    {
        // Mirrors OnShow: OnClickButton(false) runs only in the mode that called
        // OnClickButton(true).
        if (!isEnd)
        {
            UIMainProp.Inst.OnClickButton(false);
        }
        // Sent on every hide, in both modes.
        GlobalNotifier.Notify(EventProp.UIPresentationRewardsThreeEvent.Name, new EventProp.UIPresentationRewardsThreeEvent(1));
        base.OnHide();
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        // Rewrites the countdown text on each fixed step.
        Update_Achievement();
    }

    /// <summary>
    /// 加载成就所有界面
    /// </summary>
    private void Load_Achievement()
    {
        AchievementTab = FeatureTab.Find("AchievementTab");
        AchievementTab.gameObject.SetActive(false);
        //tab time
        timeTitle = FeatureTab.Find("back/bag/timetitle/text").GetComponent<MultiText>();
        FeatureTab.Find("back/bag/timetitle/tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6402);
        AchievementTab.Find("bag/progress/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6502);
        achievementTab_progress = AchievementTab.Find("bag/progress/value").GetComponent<MultiText>(); //成就进度
        achievementTab_progress_slider = AchievementTab.Find("bag/progress/Slider").GetComponent<Slider>(); //成就进度
        achievementTab_content = AchievementTab.Find("bag/rewards/Scroll View/Viewport/Content/rewardbag");

        achievementTab_backlinebag = AchievementTab.Find("bag/rewards/Scroll View/Viewport/Content/backlinebag");
        achievementTab_backlinebag2 = AchievementTab.Find("bag/rewards/Scroll View/Viewport/Content/backlinebag2");


        //填充成就奖励
        for (int loopI = 0; loopI < TempCampAchievementReader.dataCount; loopI++)
        {
            // Maps the creation slot to an achievement index so that rows of four run in
            // alternating directions. Rows 0, 2 and so on stay in order, and odd rows are
            // reversed. Example: loopI 4 gives (1+1)*4-0-1 = 7, and loopI 7 gives 4, so slots 4 to
            // 7 show indexes 7, 6, 5, 4.
            int _index = (loopI / 4) % 2 == 0 ? loopI : (loopI / 4 + 1) * 4 - loopI % 4 - 1;//防止乱序后得到正确排序
            // Achievement ids are 1-based, hence _index + 1.
            TempCampAchievement _curachi = TempCampAchievementReader.Lookup(_index + 1);
            GameObject _bag = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "tempcamp_rewardObj");
            _bag.transform.SetParent(achievementTab_content, false);

            MultiText _num1 = _bag.transform.Find("over/num").GetComponent<MultiText>();
            MultiText _num2 = _bag.transform.Find("next/num").GetComponent<MultiText>();
            MultiText _num3 = _bag.transform.Find("nnext/num").GetComponent<MultiText>();
            // The chained assignment writes the same reward text to the over, next and nnext
            // variants. A rewardType of 2 gets a "min" suffix.
            string _str = _num3.text = _num2.text = _num1.text = _curachi.rewardValue.ToString() + (_curachi.rewardType == 2 ? "min" : "");
            MultiText _num4 = _bag.transform.Find("over/back2/text").GetComponent<MultiText>();
            MultiText _num5 = _bag.transform.Find("nnext/back2/text").GetComponent<MultiText>();
            // The badge number is the 1-based achievement id, not the slot position.
            _str = _num5.text = _num4.text = _index + 1 + "";
            _bag.transform.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, _curachi.icon);
            TempCampProp.Inst.SetIconDescribe(_bag.transform, _curachi.rewardType);
            _bag.transform.localScale = Vector3.one;
        }
        // Arrow count: one arrow per leftover item plus three per full row of four. Example: 10
        // achievements give 10%4 + 10/4*3 = 2 + 6 = 8.
        int _backlinebagCount = TempCampAchievementReader.dataCount % 4 + TempCampAchievementReader.dataCount / 4 * 3; //是否完成分割线数量
        for (int loopI = 0; loopI < _backlinebagCount; loopI++)
        {
            GameObject _bag = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "tempcamp_processarrow");
            // Arrows alternate direction in groups of three: loopI 0 to 2 turn 180 degrees, 3 to 5
            // stay at 0, and so on, following the snake order.
            _bag.transform.localEulerAngles = new Vector3(0, 0, loopI / 3 % 2 == 0 ? 180 : 0);
            _bag.transform.SetParent(achievementTab_backlinebag, false);
        }
        // Vertical connector count is (rows of four - 1) * 2. Example: 12 achievements give
        // (3-1)*2 = 4. With fewer than eight achievements the count is 0 or negative, and the loop
        // adds nothing.
        int _backlinebagCount2 = ((TempCampAchievementReader.dataCount / 4) - 1) * 2; //是否完成分割线数量
        for (int loopI = 0; loopI < _backlinebagCount2; loopI++)
        {
            GameObject _bag = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "tempcamp_processarrow");
            _bag.transform.localEulerAngles = new Vector3(0, 0, 90);
            _bag.transform.SetParent(achievementTab_backlinebag2, false);
        }
        // The true argument also hides the connector images that are not used (see the middle loop
        // of Refresh_AchievementProgress).
        Refresh_AchievementProgress(true);

        PropDetails = AchievementTab.Find("PropDetails").gameObject;
        PropDetails.transform.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8048, "", "", false, true);
        PropDetails.transform.Find("DetailsText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8295, "", "", false, true);
        // The two callbacks show the detail popup and then hide it again, on the two actions
        // registered through ButtonDUCheck.
        AchievementTab.Find("bag/progress/progress/Image").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            PropDetails.SetActive(true);
        }, () =>
        {
            PropDetails.SetActive(false);
        }, true);

        IsLoad = true;
    }

    /// <summary>
    /// 刷新成就奖励界面
    /// </summary>
    private void Refresh_AchievementProgress(bool _isinit = false)
    {
        // Settlement mode takes the level from the fetched rank message, and normal mode takes
        // LevelPass. The stage derived from it is compared with 0-based achievement indexes, so
        // stage 3 marks indexes 0 to 2 as passed and index 3 as current.
        int _val = isEnd ? TempCampProp.Inst.myRankMessage.level : TempCampProp.Inst.LevelPass;
        int _curstage_ = isEnd ? TempCampProp.Inst.GetStageWithLevel(_val) : TempCampProp.Inst.GetStageWithLevel();
        // Redraws only when the stage has changed since the last call.
        if (curAchievementTab != _curstage_)
        {
            //处理奖励格状态
            for (int loopI = 0; loopI < achievementTab_content.childCount; loopI++)
            {
                // The same snake mapping as in Load_Achievement, so each slot is compared with the
                // index it actually displays.
                int _index2 = (loopI / 4) % 2 == 0 ? loopI : (loopI / 4 + 1) * 4 - loopI % 4 - 1;//防止乱序后得到正确排序
                achievementTab_content.GetChild(loopI).Find("over").gameObject.SetActive(_index2 < _curstage_);//已过层
                achievementTab_content.GetChild(loopI).Find("next").gameObject.SetActive(_index2 == _curstage_);//目前层
                achievementTab_content.GetChild(loopI).Find("nnext").gameObject.SetActive(_index2 > _curstage_);//未过层
            }
            //处理首末分割线
            for (int loopI = 0; loopI < achievementTab_backlinebag.childCount; loopI++)
            {
                // Snake mapping for the arrows in groups of three, then shifted to a 1-based
                // position. Example: loopI 3 maps to 5, then 6, while loopI 5 maps to 3, then 4.
                int _index2 = (loopI / 3) % 2 == 0 ? loopI : (loopI / 3 + 1) * 3 - loopI % 3 - 1;//防止乱序后得到正确排序
                ++_index2;
                // An arrow counts as passed when its position is at most stage/4*3 + stage%4.
                // Example: stage 6 gives 3 + 2 = 5, so positions 1 to 5 show "over".
                bool _isReady = _index2 <= _curstage_ / 4 * 3 + _curstage_ % 4;
                achievementTab_backlinebag.GetChild(loopI).Find("ready").gameObject.SetActive(!_isReady);
                achievementTab_backlinebag.GetChild(loopI).Find("over").gameObject.SetActive(_isReady);
            }
            //处理中部分割线
            for (int loopI = 0; loopI < achievementTab_backlinebag2.childCount; loopI++)
            {
                // Only positions 1 and 2 of every group of four connectors take part. The others
                // keep both images disabled from the initial call.
                bool _isInit = loopI % 4 == 1 || loopI % 4 == 2;// 1 or 2
                if (_isinit)
                {
                    achievementTab_backlinebag2.GetChild(loopI).Find("ready").GetComponent<Image>().enabled = _isInit;
                    achievementTab_backlinebag2.GetChild(loopI).Find("over").GetComponent<Image>().enabled = _isInit;
                }
                if (_isInit)
                {
                    int _max1 = _curstage_ / 4;
                    // Example: stage 9 gives _max1 = 2, even, so the limit is 1*2+2 = 4 and
                    // connectors 1 and 2 show "over". Stage 4 gives _max1 = 1, so the limit is 1
                    // and only connector 1 does. Stage 0 gives 0, so none do.
                    bool _isReady2 = loopI <= (_max1 - 1) * 2 + (_max1 % 2 == 1 ? 1 : 2);
                    achievementTab_backlinebag2.GetChild(loopI).Find("ready").gameObject.SetActive(!(_isReady2 && _isReady2));
                    achievementTab_backlinebag2.GetChild(loopI).Find("over").gameObject.SetActive(_isReady2 && _isReady2);
                }
            }
            curAchievementTab = _curstage_;
        }
    }

    /// <summary>
    /// 当请求排行榜并且当前等级<=2则不允许进入排行榜界面
    /// </summary>
    private bool IsCantShowRank(bool _isRank)
    {
        if (_isRank)
        {
            // Outside settlement mode the rank tab needs a stage above 2. Otherwise a hint is
            // shown, and the caller stops.
            if (TempCampProp.Inst.GetStageWithLevel() <= 2 && !isEnd)
            {
                string _content = UIMainProp.Inst.GetLanguage(6498);
                UIMainProp.Inst.ShowHintText(_content);
                return true;
            }
        }
        return false;
    }

    private void ShowFeature(bool _isRank)
    {
        // When blocked, FeatureTab is neither activated nor switched.
        if (IsCantShowRank(_isRank)) return;
        FeatureTab.gameObject.SetActive(true);
        ChangeFeature(_isRank);

    }

    /// <summary>
    /// 刷新显示时间
    /// </summary>
    private void Update_Achievement()
    {
        if (!isEnd) //非结算界面走的逻辑
        {
            // Mathf.Abs keeps the display positive even if the remaining time has gone negative.
            timeTitle.text = PublicFunction.GetTimeStr(Mathf.Abs((float)TempCampProp.Inst.GetRemainTime()), " ");
        }
    }

    /// <summary>
    /// 切换排行和成就界面
    /// </summary>
    /// <param name="_isRank"></param>
    public void ChangeFeature(bool _isRank)
    {
        // Checked again here because the tab buttons call this method directly.
        if (IsCantShowRank(_isRank)) return;
        Debug.Log("点击生效" + _isRank + "   isend?:" + isEnd);
        if (_isRank)
        {
            // A second click on the rank tab while it is already loaded does nothing.
            if (isRestRank) return;
            isRestRank = true;
            // The server is queried only while TempCampProp flags the ranking as stale. Settlement
            // mode uses ActivityId2, normal mode uses ActivityId, and the flag is cleared in the
            // callback.
            if (TempCampProp.Inst.isRefreshRank)
            {
                UIManager.Show<UINet>();
                DateHandle.Inst.PostActivityRankingList(isEnd ? TempCampProp.Inst.ActivityId2 : TempCampProp.Inst.ActivityId, () =>
                {
                    RefreshRank();
                    TempCampProp.Inst.isRefreshRank = false;
                    UIManager.Hide<UINet>();
                    if(isEnd) RefreshAchieventValue();
                }, true, isEnd);
            }
            else
            {
                // Cached data is shown after a 0.05 second DoTweenManager delay instead of in the
                // same call.
                DoTweenManager.Inst.DelayCallback(0.05f, () => RefreshRank());
            }

        }
        else
        {
            // Leaving the rank tab clears the list and the guard, so the next switch back reloads
            // it.
            ResetRankShow();
        }
        if (!_isRank) { Refresh_AchievementProgress(); }

        FeatureTab.Find("back/bag/roomName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_isRank ? 6499 : 6500);
        // The active tab button is fully opaque (255/255), and the other drops to 1/255.
        FeatureTab.Find("Button/btnRank").GetComponent<Image>().color = new Color(1f, 1f, 1f, (_isRank ? 255 : 1) / 255.0f);
        FeatureTab.Find("Button/btnAchieve").GetComponent<Image>().color = new Color(1f, 1f, 1f, (_isRank ? 1 : 255) / 255.0f);
        Color btnRankTextColor = FeatureTab.Find("Button/btnRank/Text").GetComponent<MultiText>().color;
        Color btnAchieveTextColor = FeatureTab.Find("Button/btnAchieve/Text").GetComponent<MultiText>().color;
        btnRankTextColor.a = _isRank ? 1f : 0.5f;
        btnAchieveTextColor.a = _isRank ? 0.5f : 1f;
        FeatureTab.Find("Button/btnRank/Text").GetComponent<MultiText>().color = btnRankTextColor;
        FeatureTab.Find("Button/btnAchieve/Text").GetComponent<MultiText>().color = btnAchieveTextColor;
        FeatureTab.Find("Button/btnRank/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6499);
        FeatureTab.Find("Button/btnAchieve/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6500);
        // The active tab's label is raised by 9 units, and its text alpha is 1 against 0.5.
        FeatureTab.Find("Button/btnRank/Text").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _isRank ? 9 : 0);
        FeatureTab.Find("Button/btnAchieve/Text").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _isRank ? 0 : 9);

        RankTab.gameObject.SetActive(_isRank);
        AchievementTab.gameObject.SetActive(!_isRank);

        // Scrolls the reward track back to the top on every switch.
        AchievementTab.Find("bag/rewards/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        if (IsLoad)
        {
            if (AchievementTab.gameObject.activeSelf == true)
            {
                ContentSizeFitter[] _allfitter = AchievementTab.Find("bag/rewards/Scroll View/Viewport/Content").GetComponentsInChildren<ContentSizeFitter>(true);
                // Rebuilds every ContentSizeFitter in reverse order of GetComponentsInChildren, so
                // nested entries come before the ones that contain them. The content root is
                // rebuilt last.
                for (int i = _allfitter.Length - 1; i >= 0; i--)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(_allfitter[i].transform.GetComponent<RectTransform>());
                }
                LayoutRebuilder.ForceRebuildLayoutImmediate(AchievementTab.Find("bag/rewards/Scroll View/Viewport/Content").GetComponent<RectTransform>());
                IsLoad = false;
            }
        }
    }

    private void RefreshRank()
    {
        List<TempCampProp.RankMessage> _rank = TempCampProp.Inst.GetRankMessages();
        List<InfiniteListDataRank> _list = new List<InfiniteListDataRank>();
        for (int loopI = 0; loopI < _rank.Count; loopI++)
        {
            var _itemData = _rank[loopI];
            InfiniteListDataRank _newData = new InfiniteListDataRank();
            _newData.rank = _itemData.rank;
            _newData.level = _itemData.level;
            _newData.name = _itemData.name;
            // A head value of 0 is replaced with 3.
            _newData.head = _itemData.head == 0 ? 3 : _itemData.head;
            _list.Add(_newData);
        }
        InfiniteList.AddDatas(_list);
        //my
        var myMessage = TempCampProp.Inst.myRankMessage;
        RankTab.Find("myItem/player/nameTxt").GetComponent<MultiText>().text = myMessage.name;
        RankTab.Find("myItem/player/rankTxt").GetComponent<MultiText>().text = myMessage.rank + "";
        RankTab.Find("myItem/getBtn/Text").GetComponent<MultiText>().text = myMessage.level + "";
        // The player's own row uses the local head selection from HeadProp, not the head from the
        // rank message.
        RankTab.Find("myItem/HeadFrame/Head").GetComponent<Image>().sprite = HeadProp.Inst.headSpriteDic[HeadProp.Inst.headImageIndex];
        // Reward display for the player's own rank is delegated to TempCampProp.ChangeRankItem.
        TempCampProp.Inst.ChangeRankItem(RankTab.Find("myItem/award"), myMessage.rank);
    }

    private void ResetRankShow()
    {
        isRestRank = false;
        // Empties the list, so the next RefreshRank starts from no entries.
        InfiniteList.ClearData();
    }

    /// <summary>
    /// 刷新成就奖励界面
    /// </summary>
    private void RefreshAchieventValue()
    {
        // Uses the same level and stage source as Refresh_AchievementProgress, so both views
        // agree.
        int _val = isEnd ? TempCampProp.Inst.myRankMessage.level : TempCampProp.Inst.LevelPass;
        int _curstage_ = isEnd ? TempCampProp.Inst.GetStageWithLevel(_val) : TempCampProp.Inst.GetStageWithLevel();


        // Looks up the achievement just reached (id equals stage). The next one is null once the
        // stage reaches dataCount, and that case shows "max".
        TempCampAchievement _curAchi = TempCampAchievementReader.Lookup(_curstage_);
        TempCampAchievement _nextAchi = _curstage_ + 1 > TempCampAchievementReader.dataCount ? null : TempCampAchievementReader.Lookup(_curstage_ + 1);

        string _str = _curstage_ + "/" + TempCampAchievementReader.dataCount;

        achievementTab_progress.text = _str;
        AchievementTab.Find("bag/progress/value").GetComponent<MultiText>().text = _str;

        if (_nextAchi != null)
        {
            // With no current achievement, progress is measured from zero. Example: level 5 and
            // next limit 20 show "5/20" and a value of 0.25.
            if (_curAchi == null)
            {
                float _value;
                AchievementTab.Find("bag/progress/progress").GetComponent<MultiText>().text = $"{_val}/{_nextAchi.rewardLimit}";
                _value = (_val - 0) / (_nextAchi.rewardLimit - 0f);
                // Zero progress becomes -1, which the Slider clamps to its minimum. Together with
                // the hidden fill image, this leaves an empty bar.
                if (_value == 0) _value = -1f;
                AchievementTab.Find("bag/progress/Slider").GetComponent<Slider>().value = _value;
                AchievementTab.Find("bag/progress/Slider/Fill Area/Fill").GetComponent<Image>().enabled = _value > 0;
            }
            else
            {
                // Progress is measured between the two limits. Example: limits 10 and 30 and level
                // 16 show "6/20" and a value of 0.3.
                AchievementTab.Find("bag/progress/progress").GetComponent<MultiText>().text = (_val - _curAchi.rewardLimit) + "/" + (_nextAchi.rewardLimit - _curAchi.rewardLimit);
                float _value = (_val - _curAchi.rewardLimit) / (float)(_nextAchi.rewardLimit - _curAchi.rewardLimit);
                if (_value == 0) _value = -1f;
                AchievementTab.Find("bag/progress/Slider").GetComponent<Slider>().value = _value;
                AchievementTab.Find("bag/progress/Slider/Fill Area/Fill").GetComponent<Image>().enabled = _value > 0;
            }
            transform.Find("FeatureTab/AchievementTab/bag/progress/nextreward/icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, _nextAchi.icon);
            TempCampProp.Inst.SetIconDescribe(transform.Find("FeatureTab/AchievementTab/bag/progress/nextreward"), _nextAchi.rewardType);
            DebugGame.Log("check tc _nextachi " + _nextAchi.icon);
            // The next-reward label uses the same "min" suffix rule as the track slots.
            transform.Find("FeatureTab/AchievementTab/bag/progress/nextreward/MultiText").GetComponent<MultiText>().text = _nextAchi.rewardValue + (_nextAchi.rewardType == 2 ? "min" : "");
            transform.Find("FeatureTab/AchievementTab/bag/progress/nextreward").gameObject.SetActive(true);
        }
        else
        {
            AchievementTab.Find("bag/progress/progress").GetComponent<MultiText>().text = "max"; ;
            transform.Find("FeatureTab/AchievementTab/bag/progress/nextreward").gameObject.SetActive(false);
        }




    }

}
