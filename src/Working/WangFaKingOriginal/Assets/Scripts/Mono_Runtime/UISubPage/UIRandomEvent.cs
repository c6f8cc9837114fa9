/*
 * Drives a random-event popup with two phases: first it shows an event's description and up to
 * three choices, then, after one choice is clicked, it shows the outcome and a collect button,
 * plus an optional ad button. OnShow reads the current game module and loads the event from either
 * the main-map or the camp event table. Each module keeps its own event id and chosen flag. Every
 * click goes through Click_Choose, which sends camp clicks to the camp handler. The first click of
 * an event computes and registers the reward with the matching manager. The second click collects
 * it, either directly or after a video ad, and hides the panel.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System;

public class UIRandomEvent : UIBase
{
    UnityEngine.UI.Text timeT;

    MultiText main_desc;
    Transform main_choice1;
    Transform main_choice2;
    Transform main_choice3;
    Transform main_adchoice;
    Transform maintab;
    /// <summary>
    /// Main-map event id saved by Refresh_OnShow; Click_Choose looks the event up again by this id.
    /// </summary>
    int CurRandomEvent;
    /// <summary>
    /// False while the player is still picking a choice; true once the outcome is shown, so the
    /// next click collects the reward.
    /// </summary>
    bool isChoosen = false;


    /// <summary>
    /// Camp equivalents of the two fields above, used only by the camp handlers below.
    /// </summary>
    int CurRandomEvent_TempCamp;
    bool isChoosen_TempCamp = false;
    public override UILayer Layer => UILayer.Message;

    /// <summary>
    /// Caches the text and choice nodes by their hierarchy path. Buttons 1 to 3 pass their own
    /// index to Click_Choose, and the fourth (ad) button passes 4.
    /// </summary>
    protected override void OnLoad()
    {
        transform.Find("MainTab/Main/top/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(7506);
        main_desc = transform.Find("MainTab/Main/top/mainText").GetComponent<MultiText>();

        main_choice1 = transform.Find("MainTab/Main/back/choice");
        main_choice1.GetComponent<Button>().onClick.AddListener(delegate (){ SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Click_Choose(1); });
        main_choice2 = transform.Find("MainTab/Main/back/choice (1)");
        main_choice2.GetComponent<Button>().onClick.AddListener(delegate (){ SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Click_Choose(2); });
        main_choice3 = transform.Find("MainTab/Main/back/choice (2)");
        main_choice3.GetComponent<Button>().onClick.AddListener(delegate () { SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Click_Choose(3); });
        main_adchoice = transform.Find("MainTab/Main/back/choice (3)");
        main_adchoice.GetComponent<Button>().onClick.AddListener(delegate (){ SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Click_Choose(4); });

        maintab = transform.Find("MainTab");
    }
    
    protected override void OnFixedUpdate()
    {
    }
    
    /// <summary>
    /// Every show re-subscribes ActivateInfo. OnHide detaches it again, so the show and hide calls
    /// must stay paired to avoid double listeners.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.ExitUIMonthCardEvent.Name, ActivateInfo);
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        UIMainProp.Inst.OnClickButton(true);

        // Only the Main and TempCamp modules fill the panel. The other modules leave whatever
        // content it last held.
        switch (GameProp.Inst.FunModule)
        {
            case FunModuleEnum.Main:
                {
                    Refresh_OnShow(RandomEventManager.Inst.CurRandomEventId);
                }
                break;
            case FunModuleEnum.TempCamp:
                {
                    Refresh_OnShow_TempCamp(TempCampRandomEventManager.Inst.CurRandomEventId);
                }
                break;
            case FunModuleEnum.Checkpoint:
                break;
            case FunModuleEnum.Explore:
                break;
            case FunModuleEnum.InstancePort:
                break;
            case FunModuleEnum.CG:
                break;
        }
    }

    /// <summary>
    /// Reverses OnShow: drops the listener and calls OnClickButton with false to balance the true
    /// passed on show.
    /// </summary>
    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.ExitUIMonthCardEvent.Name, ActivateInfo);
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        UIMainProp.Inst.OnClickButton(false);
    }

    /// <summary>
    /// Runs when the event named by ExitUIMonthCardEvent fires while the panel is shown, and
    /// re-activates this panel's game object.
    /// </summary>
    private void ActivateInfo(NotifyEvent obj)
    {
        UIMainProp.Inst.OnClickButton(true);
        transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets the panel to its first phase for a main-map event: the description, and one button
    /// per non-zero choice description id.
    /// </summary>
    void Refresh_OnShow(int _index)
    {
        CurRandomEvent = _index;
        RandomEvent _re = RandomEventReader.Lookup(_index);

        DebugGame.Log("check re Refresh_OnShow " + main_desc);
        DebugGame.Log("check re Refresh_OnShow " + _re);
        DebugGame.Log("check re Refresh_OnShow " + _re.mainDescId);
        DebugGame.Log("check re Refresh_OnShow " + _index);

        main_desc.text = UIMainProp.Inst.GetLanguage(_re.mainDescId);

        int _count = 0;

        main_choice1.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_re.choice1_DescId);
        main_choice1.Find("reward").gameObject.SetActive(false);
        // A choice id of 0 hides that button, so an event with only choice1_DescId set shows a
        // single button. _count is tallied but not read afterwards.
        main_choice1.gameObject.SetActive(_re.choice1_DescId != 0);
        if (main_choice1.gameObject.activeSelf)
            _count++;
        main_choice2.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_re.choice2_DescId);
        main_choice2.Find("reward").gameObject.SetActive(false);
        main_choice2.gameObject.SetActive(_re.choice2_DescId != 0);
        if (main_choice2.gameObject.activeSelf)
            _count++;
        main_choice3.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_re.choice3_DescId);
        main_choice3.Find("reward").gameObject.SetActive(false);
        main_choice3.gameObject.SetActive(_re.choice3_DescId != 0);
        if (main_choice3.gameObject.activeSelf)
            _count++;

        // The ad button stays hidden during the picking phase, so index 4 can only arrive after a
        // choice has been made.
        main_adchoice.gameObject.SetActive(false);
        isChoosen = false;
    }

    /// <summary>
    /// One entry point for all four buttons; the chosen flag decides whether a click picks an
    /// outcome or collects the reward.
    /// </summary>
    void Click_Choose(int _chooseindex)
    {
        if (GameProp.Inst.FunModule == FunModuleEnum.TempCamp)
        {
            Click_Choose_Tempcamp(_chooseindex);
            return;
        }

        // Re-reads the event by the stored id rather than keeping the record from Refresh_OnShow.
        RandomEvent _re = RandomEventReader.Lookup(CurRandomEvent);

        if (!isChoosen)
        {
            isChoosen = true;
            
            // Only main_choice1 stays visible, because it is reused below as the collect button.
            main_choice2.gameObject.SetActive(false);
            main_choice3.gameObject.SetActive(false);
            
            // Index 4 never reaches this switch because the ad button is hidden in this phase, so
            // _endDesc stays empty only for unexpected indexes.
            string _endDesc = "";
            switch (_chooseindex)
            {
                case 1:
                    _endDesc = UIMainProp.Inst.GetLanguage(_re.choice1_EndDescId);
                    break;
                case 2:
                    _endDesc = UIMainProp.Inst.GetLanguage(_re.choice2_EndDescId);
                    break;
                case 3:
                    _endDesc = UIMainProp.Inst.GetLanguage(_re.choice3_EndDescId);
                    break;
            }
            main_desc.text = _endDesc;

            float _value = 0f;
            bool _isPercent = false;
            // rewardLevel is a comma list with one level per choice. For example, "1,3,2" with
            // choice 2 gives Split index 1, which is 3. A shorter list or a non-numeric entry
            // throws here.
            int _sendReward_level = int.Parse(_re.rewardLevel.Split(',')[_chooseindex - 1]);
            // Type 1 is a cash reward scaled by profit. Types 2 to 5 are flat percentages, and any
            // other type leaves the value at 0.
            switch (_re.rewardType)
            {
                case 1:
                    float _cash_persent = 0;
                    // Level 0 gives a loss of 2 to 4, level 2 gives 2 to 4, and level 3 gives 4 to
                    // 6. Any other level, including 1, gives 0.
                    switch(_sendReward_level)
                    {
                        case 0:
                            _cash_persent = UnityEngine.Random.Range(-4f, -2f);
                            break;

                        case 2:
                            _cash_persent = UnityEngine.Random.Range(2f, 4f);
                            break;

                        case 3:
                            _cash_persent = UnityEngine.Random.Range(4f, 6f);
                            break;

                        default:
                            _cash_persent = 0;
                            break;
                    }
                    // The factor is multiplied by 60 and by the per-minute profit, then truncated
                    // to an int. For example, a factor of 3 with a profit of 100 per minute gives
                    // 3 × 60 × 100 = 18000.
                    _value = (int)(_cash_persent * 60 * MapManagerProp.Inst.GetProfitPerMinutes());
                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                    // Level 1 gives 0%, level 2 gives 3% and level 3 gives 5%. Other levels keep
                    // the initial 0.
                    switch (_sendReward_level)
                    {
                        case 1:
                            _value = 0;
                            break;
                        case 2:
                            _value = 3;
                            break;
                        case 3:
                            _value = 5;
                            break;
                    }
                    _isPercent = true;
                    break;
            }
            // Both buttons show the same icon, which is picked by reward type.
            Sprite _sprite = RandomEventManager.Inst.GetSprite_AttrIconWithType(_re.rewardType);     
            main_choice1.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(7507);
            main_choice1.Find("reward/icon").GetComponent<Image>().sprite = _sprite;
            main_choice1.Find("reward/value").GetComponent<MultiText>().text = _value.ToString() + (_isPercent?"%":"");
            // With a zero value the reward row is hidden, and the button shows only the collect
            // text.
            main_choice1.Find("reward").gameObject.SetActive(_value == 0 ? false:true);
            main_adchoice.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(7508);
            main_adchoice.Find("reward/icon").GetComponent<Image>().sprite = _sprite;
            // The ad button advertises three times the base value; for example, 5% becomes 15%.
            main_adchoice.Find("reward/value").GetComponent<MultiText>().text = (_value * 3).ToString() + (_isPercent ? "%" : "");
            // The ad option is offered only when the chosen level is 3.
            main_adchoice.gameObject.SetActive(_sendReward_level == 3);

            // Registers the computed reward with the manager now, so the second click can collect
            // it without any parameters.
            RandomEventManager.Inst.Set_ReceiveReward(_re.rewardType, _value, Switch_ChooseRt(_chooseindex));
        }
        else
        {
            // Second phase: index 4 collects through a video ad, and any other index collects
            // directly.
            if(_chooseindex == 4)
            {
                if (MonthCardManager.Inst.MonthCardTwo)
                    SDKManager.inst.BuryThePoint((int)BuryingPointType.MonthCardTwoVideoBail);

                // Collection and hiding happen only inside the ad callback. If the callback is
                // never run, the panel stays open in its second phase.
                SDKManager.inst.ShowVideoAD( () => {
                    RandomEventManager.Inst.Set_ReceiveReward();
                    RandomEventManager.Inst.Callback_ReceiveReward();
                    UIManager.Hide<UIRandomEvent>();

                    SDKManager.inst.BuryThePoint((int)BuryingPointType.ClickMonthCardThreeAd);
                });
            }
            else
            {
                // Direct collection: the manager pays out what Set_ReceiveReward stored, and the
                // panel closes.
                RandomEventManager.Inst.Callback_ReceiveReward();
                UIManager.Hide<UIRandomEvent>();
            }

            // Sends a tracking point either for ad collection or for plain collection. For ads it
            // is sent right after the ad is requested, not when it finishes.
            SDKManager.inst.BuryThePoint(_chooseindex == 4 ? (int)BuryingPointType.RandomEventADbail : (int)BuryingPointType.RandomEventbail);
        }
    }

    /// <summary>
    /// Gives Set_ReceiveReward a RectTransform for the chosen index. Ids outside 1 to 4 fall to the
    /// default case.
    /// </summary>
    RectTransform Switch_ChooseRt(int _chosedId)
    {
        switch(_chosedId)
        {
            case 1:
            default:
                return main_choice1.GetComponent<RectTransform>();

            case 2:
                return main_choice1.GetComponent<RectTransform>();

            case 3:
                return main_choice1.GetComponent<RectTransform>();

            case 4:
                return main_choice1.GetComponent<RectTransform>();
        }
    }

    #region 营地随机事件界面
    // 营地随机事件界面
    void Refresh_OnShow_TempCamp(int _index)
    {
        // Camp version of Refresh_OnShow. It uses the camp table and flag but the same buttons and
        // the same rules for zero ids.
        CurRandomEvent_TempCamp = _index;
        TempcampRandomEvent _re = TempcampRandomEventReader.Lookup(_index);

        DebugGame.Log("check re Refresh_OnShow " + main_desc);
        DebugGame.Log("check re Refresh_OnShow " + _re);
        DebugGame.Log("check re Refresh_OnShow " + _re.mainDescId);
        DebugGame.Log("check re Refresh_OnShow " + _index);

        main_desc.text = UIMainProp.Inst.GetLanguage(_re.mainDescId);

        int _count = 0;

        main_choice1.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_re.choice1_DescId);
        main_choice1.Find("reward").gameObject.SetActive(false);
        main_choice1.gameObject.SetActive(_re.choice1_DescId != 0);
        if (main_choice1.gameObject.activeSelf)
            _count++;
        main_choice2.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_re.choice2_DescId);
        main_choice2.Find("reward").gameObject.SetActive(false);
        main_choice2.gameObject.SetActive(_re.choice2_DescId != 0);
        if (main_choice2.gameObject.activeSelf)
            _count++;
        main_choice3.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_re.choice3_DescId);
        main_choice3.Find("reward").gameObject.SetActive(false);
        main_choice3.gameObject.SetActive(_re.choice3_DescId != 0);
        if (main_choice3.gameObject.activeSelf)
            _count++;

        main_adchoice.gameObject.SetActive(false);
        isChoosen_TempCamp = false;
    }

    /// <summary>
    /// Camp version of Click_Choose. Rewards are big-number strings, and the tracking points depend
    /// on the reward type.
    /// </summary>
    void Click_Choose_Tempcamp(int _chooseindex)
    {
        TempcampRandomEvent _re = TempcampRandomEventReader.Lookup(CurRandomEvent_TempCamp);

        if (!isChoosen_TempCamp)
        {
            isChoosen_TempCamp = true;

            main_choice2.gameObject.SetActive(false);
            main_choice3.gameObject.SetActive(false);

            string _endDesc = "";
            switch (_chooseindex)
            {
                case 1:
                    _endDesc = UIMainProp.Inst.GetLanguage(_re.choice1_EndDescId);
                    break;
                case 2:
                    _endDesc = UIMainProp.Inst.GetLanguage(_re.choice2_EndDescId);
                    break;
                case 3:
                    _endDesc = UIMainProp.Inst.GetLanguage(_re.choice3_EndDescId);
                    break;
            }
            main_desc.text = _endDesc;

            // _value stays a string so it can carry the large camp outputs. percent is the
            // multiplier used for the ad button's type-1 value.
            string _value = "0";
            int percent = 3;

            // Same per-choice lookup in the comma list as in the main-map handler, for example
            // "2,0,3" with choice 3 giving 3.
            int _sendReward_level = int.Parse(_re.rewardLevel.Split(',')[_chooseindex - 1]);
            switch (_re.rewardType)
            {
                case 1:
                    float _cash_persent = 0;
                    // The camp ranges match the main map except at level 3, which here gives 1 to
                    // 2.
                    switch (_sendReward_level)
                    {
                        case 0:
                            _cash_persent = UnityEngine.Random.Range(-4f, -2f);
                            break;

                        case 2:
                            _cash_persent = UnityEngine.Random.Range(2f, 4f);
                            break;

                        case 3:
                            _cash_persent = UnityEngine.Random.Range(1f, 2f);
                            break;

                        default:
                            _cash_persent = 0;
                            break;
                    }


                    // Multiplies the camp output string by the random factor through
                    // LargeNumberCalculator, so values beyond the range of int or float can be
                    // kept.
                    _value = LargeNumberCalculator.BigDatenumMulitfy(TempCampProp.Inst.tempOut.Output, _cash_persent);//营地輸出
                    DebugGame.Log("check re " + "GetResourcesWithLevel " + _cash_persent + " : " + TempCampProp.Inst.tempOut.Output);
                    break;

                case 2:
                    switch (_sendReward_level)
                    {
                        case 1:
                            _value = "0";
                            break;
                        case 2:
                            _value = "0";
                            break;
                        case 3:
                            _value = "0";
                            break;
                    }
                    percent = 5;
                    break;
            }

            DebugGame.Log("check re " + "main_choice1  : " + PublicFunction.GetBigDateBrief(LargeNumberCalculator.BigDatenumMulitfy(_value.ToString(), percent), ","));
            DebugGame.Log("check re " + "main_choice2  _value " + _value.ToString());

            // Type 1 uses one camp icon, and every other type uses the second.
            string _abName = _re.rewardType == 1 ? "icon_barracks_qhb" : "icon_barracks_jsjb";
            Sprite _sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, _abName);
            main_choice1.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(7507);
            main_choice1.Find("reward/icon").GetComponent<Image>().sprite = _sprite;
            // Type-1 values go through GetBigDateBrief with a comma separator for display; other
            // types show the raw string.
            main_choice1.Find("reward/value").GetComponent<MultiText>().text = (_re.rewardType == 1 ? PublicFunction.GetBigDateBrief(_value.ToString(), ",") : _value);
            // Compared as a string, so only the exact text "0" hides the reward row.
            main_choice1.Find("reward").gameObject.SetActive(_value == "0" ? false : true);
            main_adchoice.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(7508);
            main_adchoice.Find("reward/icon").GetComponent<Image>().sprite = _sprite;
            // For type 1 the ad value is the base value times percent (3 by default). Other types
            // always show "5".
            main_adchoice.Find("reward/value").GetComponent<MultiText>().text =  PublicFunction.GetBigDateBrief((_re.rewardType == 1 ? LargeNumberCalculator.BigDatenumMulitfy(_value.ToString(), percent) : "5"), ","); 
            // As on the main map, the ad button appears only at level 3.
            main_adchoice.gameObject.SetActive(_sendReward_level == 3);

            // Stores the string reward with the camp manager for the collection click.
            TempCampRandomEventManager.Inst.Set_ReceiveReward(_re.rewardType, _value, Switch_ChooseRt_TempCamp(_chooseindex));
        }
        else
        {
            // Camp collection; the ad path defers payout and hiding to the ad callback, as on the
            // main map.
            if (_chooseindex == 4)
            {
                SDKManager.inst.ShowVideoAD(() => {
                    TempCampRandomEventManager.Inst.Set_ReceiveReward();
                    TempCampRandomEventManager.Inst.Callback_ReceiveReward();
                    UIManager.Hide<UIRandomEvent>();
                });

                // Sends an extra tracking point chosen by reward type. Types other than 1 and 2
                // send none.
                switch(_re.rewardType)
                {
                    case 1:
                        SDKManager.inst.BuryThePoint((int)BuryingPointType.介绍页_首次点击视频);
                        break;
                    case 2:
                        SDKManager.inst.BuryThePoint((int)BuryingPointType.首充后营地事件弹窗弃);
                        break;
                }
            }
            else
            {
                TempCampRandomEventManager.Inst.Callback_ReceiveReward();
                UIManager.Hide<UIRandomEvent>();

                switch (_re.rewardType)
                {
                    case 1:
                        SDKManager.inst.BuryThePoint((int)BuryingPointType.介绍页_再次点击弃);
                        break;
                    case 2:
                        SDKManager.inst.BuryThePoint((int)BuryingPointType.首充后营地事件弹窗视频);
                        break;
                }
            }

            // The shared collection tracking point, also sent for every camp event.
            SDKManager.inst.BuryThePoint(_chooseindex == 4 ? (int)BuryingPointType.RandomEventADbail : (int)BuryingPointType.RandomEventbail);
        }
    }

    /// <summary>
    /// Camp counterpart of Switch_ChooseRt, passed to the camp manager's Set_ReceiveReward.
    /// </summary>
    RectTransform Switch_ChooseRt_TempCamp(int _chosedId)
    {
        switch (_chosedId)
        {
            case 1:
            default:
                return main_choice1.GetComponent<RectTransform>();

            case 2:
                return main_choice1.GetComponent<RectTransform>();

            case 3:
                return main_choice1.GetComponent<RectTransform>();

            case 4:
                return main_choice1.GetComponent<RectTransform>();
        }
    }

    #endregion
}
