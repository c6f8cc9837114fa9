/*
 * A panel where the player picks an instance difficulty level, sees that level's rewards and
 * remaining attempts out of 3, and starts a run. OnLoad caches child components and wires every
 * button. OnShow resets the selected level and subscribes to UIInstancePortEvent, and OnHide
 * removes that subscription. Selection and attempt state live in the InstancePortProp singleton.
 * SetLevel validates and stores a choice, then refreshes the reward display. A run starts at once
 * when InstancePortProp reports it unlocked, or after a video ad otherwise. OnFixedUpdate keeps
 * the confirm buttons and the countdown label in step with that state on every fixed tick.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInstancePort : UIBase
{
    public Text Placeholder;
    public Text levelText;
    public MultiText adTimeText;
    public MultiText numberText;
    public MultiText numberADText;
    public GameObject ConFirmButton;
    public GameObject ConFirmButtonAD;
    public GameObject ConFirmButtonTwo;
    /// <summary>
    /// This marker is active while the selected level is at or below UnlockLevel, the levels
    /// already cleared.
    /// </summary>
    Transform ReceiveSuccessfully;
    MultiText victoryFirstRewardText;
    MultiText victoryDiamondRewardText;
    MultiText victoryMoneyRewardText;
    public override UILayer Layer
    {
        get { return UILayer.High; }
    }

    protected override void OnLoad()
    {
        base.OnLoad();
        transform.Find("TitleTxt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13000);
        transform.Find("DescribeText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13002);

        GetComponent<Button>("background").onClick.AddListener(() =>
        {
            UIManager.Hide<UIInstancePort>();
        });

        ///关卡难度
        transform.Find("Level/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13001);
        levelText = transform.Find("Level/LevelText").GetComponent<Text>();
        // Typed levels go through SetLevel with _isTest true, which skips the unlock clamp.
        // int.Parse throws on empty or non-numeric text.
        transform.Find("testInputField").GetComponent<InputField>().onEndEdit.AddListener((a) =>
        {
            SetLevel(int.Parse(transform.Find("testInputField").GetComponent<InputField>().text), false, true);
        });
        GetComponent<Button>("testInputField/Button").onClick.AddListener(() =>
        {
            StartGame();
        });

        // The manual level field and its start button are visible only when GameProp.Inst.IsTest
        // is set.
        transform.Find("testInputField").gameObject.SetActive(GameProp.Inst.IsTest);
        //下一局倒计时
        transform.Find("CountDown/CountDownText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13004);
        adTimeText = transform.Find("CountDown/CountDownTimeText").GetComponent<MultiText>();

        //确认挑战
        GetComponent<Button>("ConFirmButton").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            if (InstancePortProp.Inst.remainingDrawdownNum <= 0) return;
            if (!InstancePortProp.Inst.isUnlock)
            {
                SDKManager.inst.ShowVideoAD(() =>
                {
                    StartGame();
                    InstancePortProp.Inst.ADJumpTime();

                    if (MonthCardManager.Inst.MonthCardTwo)
                    {
                        SDKManager.inst.BuryThePoint(1073);
                    }
                    else
                    {
                        SDKManager.inst.BuryThePoint(1072);
                    }
                });
            }
            else
            {
                StartGame();
                if (!GuideProp.Inst.Check_Timeline(38))
                {
                    InstancePortProp.Inst.SetIsFirstEnter(true);
                    GuideProp.Inst.Add_Timeline_OnOver(38);
                }
                SDKManager.inst.BuryThePoint(1071);
            }
        });
        // This handler is the same as ConFirmButton's. RefreshNumberText shows at most one of the
        // two buttons, so only the state check decides which path runs.
        GetComponent<Button>("ConFirmButtonAD").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            if (InstancePortProp.Inst.remainingDrawdownNum <= 0) return;
            if (!InstancePortProp.Inst.isUnlock)
            {
                SDKManager.inst.ShowVideoAD(() =>
                {
                    StartGame();
                    InstancePortProp.Inst.ADJumpTime();
                    if (MonthCardManager.Inst.MonthCardTwo)
                    {
                        SDKManager.inst.BuryThePoint(1073);
                    }
                    else
                    {
                        SDKManager.inst.BuryThePoint(1072);
                    }

                });
            }
            else
            {
                StartGame();
                if (!GuideProp.Inst.Check_Timeline(38))
                {
                    InstancePortProp.Inst.SetIsFirstEnter(true);
                    GuideProp.Inst.Add_Timeline_OnOver(38);
                }
                SDKManager.inst.BuryThePoint(1071);
            }


        });




        //调整难度
        transform.Find("AddButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            SetLevel(InstancePortProp.Inst.SelectLevel + 1, true);
        });
        transform.Find("RedButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);


            SetLevel(InstancePortProp.Inst.SelectLevel - 1, true);
        });

        //剩余次数
        transform.Find("Interval/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3701);
        numberText = transform.Find("ConFirmButton/Number").GetComponent<MultiText>();
        numberADText = transform.Find("ConFirmButtonAD/Number").GetComponent<MultiText>();
        transform.Find("ConFirmButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13004);
        ConFirmButton = transform.Find("ConFirmButton").gameObject;
        transform.Find("ConFirmButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3900);
        ConFirmButtonAD = transform.Find("ConFirmButtonAD").gameObject;
        transform.Find("ConFirmButtonAD/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3900);
        ConFirmButtonTwo = transform.Find("ConFirmButtonTwo").gameObject;
        transform.Find("ConFirmButtonTwo/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3900);
        ReceiveSuccessfully = transform.Find("Content/Diamond1/ReceiveSuccessfully");

        //奖励
        transform.Find("Content/Diamond1/Image/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13003);
        victoryFirstRewardText = transform.Find("Content/Diamond1/number").GetComponent<MultiText>();
        victoryDiamondRewardText = transform.Find("Content/Diamond2/number").GetComponent<MultiText>();
        victoryMoneyRewardText = transform.Find("Content/Money/number").GetComponent<MultiText>();
    }

    /// <summary>
    /// ResetSelectLevel must run before SelectLevel is read for the label, the rewards and the step
    /// buttons. The step buttons are shown only while another step stays within the range 1 to 30.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        GlobalNotifier.Attach(EventProp.UIInstancePortEvent.Name, MessageProcessing);
        InstancePortProp.Inst.ResetSelectLevel();
        levelText.text = InstancePortProp.Inst.SelectLevel.ToString();
        numberText.text = "(" + InstancePortProp.Inst.remainingDrawdownNum.ToString() + "/3" + ")";
        numberADText.text = "(" + InstancePortProp.Inst.remainingDrawdownNum.ToString() + "/3" + ")";
        RefreshRewardsReveal();
        RefreshNumberText();





        transform.Find("AddButton").gameObject.SetActive(InstancePortProp.Inst.SelectLevel < 30);
        transform.Find("RedButton").gameObject.SetActive(InstancePortProp.Inst.SelectLevel > 1);
    }
    /// <summary>
    /// Only UIInstancePortEvent notifications with state 0 refresh the attempt display. Other event
    /// types and states are ignored.
    /// </summary>
    private void MessageProcessing(NotifyEvent obj)
    {
        EventProp.UIInstancePortEvent getNewRankingList = obj as EventProp.UIInstancePortEvent;

        if (getNewRankingList != null)
        {
            if (getNewRankingList.state == 0)
            {
                RefreshNumberText();
            }
        }
    }
    /// <summary>
    /// Outside test mode, a request above UnlockLevel + 1 shows a hint and is clamped to
    /// UnlockLevel + 1, and a request of 0 or less becomes 1. Either clamp forces the input field
    /// to update. Analytics are sent only when a clamp happened. For example, with UnlockLevel 5
    /// and SelectLevel 5, a request of 8 becomes 6, and because 6 &gt; 5, point 1069 is sent. The
    /// 30 limit only hides the Add button; it does not cap the stored value.
    /// </summary>
    void SetLevel(int _level, bool _isRectify = false, bool _isTest = false)
    {
        if (!_isTest)
        {
            bool isSend = false;
            if (_level > InstancePortProp.Inst.UnlockLevel + 1)
            {
                // The hint text is language entry 13014 formatted with the fixed argument 8.
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(13014), 8))));
                _level = InstancePortProp.Inst.UnlockLevel + 1;
                isSend = _isRectify = true;
            }
            else if (_level <= 0)
            {
                _level = 1;
                isSend = _isRectify = true;
            }


            if (_level > InstancePortProp.Inst.SelectLevel && isSend)
            {
                SDKManager.inst.BuryThePoint(1069);
            }
            if (_level < InstancePortProp.Inst.SelectLevel && isSend)
            {
                SDKManager.inst.BuryThePoint(1070);
            }
            if (_isRectify)
            {
                transform.Find("testInputField").GetComponent<InputField>().text = _level.ToString();
            }
        }
        transform.Find("AddButton").gameObject.SetActive(_level < 30);
        transform.Find("RedButton").gameObject.SetActive(_level > 1);
        levelText.text = _level.ToString();
        // The level is stored before RefreshRewardsReveal, because that method reads SelectLevel
        // and not the argument.
        InstancePortProp.Inst.SetSelectLevel(_level);
        RefreshRewardsReveal();
    }

    /// <summary>
    /// When no difficulty row exists for the level, the three reward labels keep their previous
    /// values. The received marker is still updated.
    /// </summary>
    void RefreshRewardsReveal()
    {
        InstancePortDifficulty instancePortDifficulty = InstancePortDifficultyReader.Lookup(InstancePortProp.Inst.SelectLevel);

        if (instancePortDifficulty != null)
        {
            victoryFirstRewardText.text = instancePortDifficulty.FirstPassReward.ToString();
            victoryDiamondRewardText.text = instancePortDifficulty.PassReward1.ToString();
            victoryMoneyRewardText.text = instancePortDifficulty.PassReward2.ToString();
        }
        ReceiveSuccessfully.gameObject.SetActive(InstancePortProp.Inst.SelectLevel <= InstancePortProp.Inst.UnlockLevel);
    }

    /// <summary>
    /// Exactly one confirm button is active. ConFirmButton shows when attempts remain and the run
    /// is unlocked, ConFirmButtonAD when attempts remain and it is locked, and ConFirmButtonTwo
    /// when none remain.
    /// </summary>
    void RefreshNumberText()
    {
        numberText.text = InstancePortProp.Inst.remainingDrawdownNum.ToString() + "/3";
        numberADText.text = InstancePortProp.Inst.remainingDrawdownNum.ToString() + "/3";
        ConFirmButton.SetActive(InstancePortProp.Inst.remainingDrawdownNum > 0 && InstancePortProp.Inst.isUnlock);
        ConFirmButtonAD.SetActive(InstancePortProp.Inst.remainingDrawdownNum > 0 && !InstancePortProp.Inst.isUnlock);
        ConFirmButtonTwo.SetActive(InstancePortProp.Inst.remainingDrawdownNum <= 0);
    }
    /// <summary>
    /// The level comes from the displayed label, not from SelectLevel, and an empty label falls
    /// back to 1. The analytics id is 1092 + 2 * (level - 1), so level 1 sends 1092 and level 4
    /// sends 1098.
    /// </summary>
    void StartGame()
    {
        int _level = 1;
        if (!string.IsNullOrEmpty(levelText.text))
        {
            _level = int.Parse(levelText.text);
        }
        InstancePortManager.Inst.Start(_level);
        SDKManager.inst.BuryThePoint(1092 + _level * 2 - 2);
        InstancePortProp.Inst.UpdateSelectLevel();
    }
    /// <summary>
    /// This detach pairs with the attach in OnShow, so the handler never stays registered while the
    /// panel is hidden.
    /// </summary>
    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.UIInstancePortEvent.Name, MessageProcessing);
        base.OnHide();
    }

    /// <summary>
    /// On each tick the two attempt-dependent confirm buttons are re-evaluated, but
    /// ConFirmButtonTwo is not.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        ConFirmButton.SetActive(InstancePortProp.Inst.remainingDrawdownNum > 0 && InstancePortProp.Inst.isUnlock);
        ConFirmButtonAD.SetActive(InstancePortProp.Inst.remainingDrawdownNum > 0 && !InstancePortProp.Inst.isUnlock);
        // With attempts left and the run locked, the countdown shows the smaller of 900 minus
        // GetUnlockTime and the time left today. If GetUnlockTime returns 300, jump is 600, and
        // that is shown while the day has more than 600 left in the same units. When the run is
        // unlocked, the countdown is hidden.
        if (InstancePortProp.Inst.remainingDrawdownNum > 0)
        {
            if (!InstancePortProp.Inst.isUnlock)
            {
                adTimeText.transform.parent.gameObject.SetActive(true);
                if (InstancePortProp.Inst.remainingDrawdownNum > 0)
                {
                    float jump = 900 - InstancePortProp.Inst.GetUnlockTime();
                    if (jump < TimeManager.Inst.GetTodayRemainTime())
                    {
                        adTimeText.text = PublicFunction.GetTimeTwo(jump);
                    }
                    else
                    {
                        adTimeText.text = TimeManager.Inst.GetTodayRemainTimeString();
                    }
                }
                else
                {
                    adTimeText.text = TimeManager.Inst.GetTodayRemainTimeString();
                }


            }
            else
            {
                adTimeText.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no attempts left, the countdown always shows the time remaining until the day
            // ends.
            adTimeText.transform.parent.gameObject.SetActive(true);
            adTimeText.text = TimeManager.Inst.GetTodayRemainTimeString();
        }
    }
}
