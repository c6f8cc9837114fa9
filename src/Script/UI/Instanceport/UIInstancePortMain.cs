/*
 * Runs the instance-port screen in three states. In Prepare the player picks heroes into slots, in
 * Game a wave timer, currency, pause menu and ad-revive panel are active, and End shows a victory
 * or fail panel. OnLoad caches transforms and adds the button listeners once, and OnShow resets to
 * slot 0 and Prepare each time the screen opens. Game events arrive through GlobalNotifier in
 * Refresh_Notify, which refreshes currency, schedules the end panels or opens the revive panel
 * after a one-second delay. The selected slot lives in cardIndex and is mirrored into
 * InstancePortAIManager through ChangeLookAI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using static EventProp;

public class UIInstancePortMain : UIBase {
    public override UILayer Layer { get { return UILayer.Back; } }

    Transform PrepareTran;//开始界面
    Transform GameTran;
    Transform PauseTab;
    Transform EndTran;//结束界面

    MultiText game_currency_text;

    /// <summary>
    /// Index of the selected hero slot. It indexes cardImages and matches the child name ("0", "1",
    /// ...) under Card/Image.
    /// </summary>
    int cardIndex;
    Transform CardTran;
    /// <summary>
    /// One hero icon per slot under Card/Image, kept in child order so list index equals slot
    /// index.
    /// </summary>
    List<Image> cardImages = new List<Image>();
    /// <summary>
    /// Highlight object currently shown on the selected slot; ChangeCardIndexItem turns it off when
    /// another slot is chosen.
    /// </summary>
    GameObject CurselectedCard;

    Transform maincardBag;
    Image heroCard_board;
    Image heroCard_Icon;
    Text heroCard_name;
    Image heroCard_atkType;
    Transform heroCard_attrBag;
    Transform heroCard_unloadBtn;
    Transform heroCard_null;

    Transform CardContent;

    /// <summary>
    /// Four entries each, filled from children named 1 to 4, so list index i serves waves whose
    /// WavePicking is i + 1.
    /// </summary>
    List<Transform> waveProgreScrollbars = new List<Transform>();
    List<Transform> closeOrOpens = new List<Transform>();

    Text end_progress;

    Transform AdbackTran;
    Text AdbackTran_count;
    Transform AdbackTran_tip;
    Transform AdbackTran_backr;

    MultiText timeText;

    Transform victoryTran;
    Transform victoryFirstRewardTran;
    MultiText victoryFirstRewardText;
    MultiText victoryDiamondRewardText;
    MultiText victoryMoneyRewardText;
    //———————————————————————————————————————————————————————————————————————————————————————————————————
    protected override void OnLoad() {
        base.OnLoad();
        //--------------------------------------------------------------------------------------
        UIProp.Inst.SetBloodTranInstancePort(transform.Find("Game/bloodTran"));
        //--------------------------------------------------------------------------------------开始界面
        PrepareTran = transform.Find("Prepare");
        // Exit records a tracking point each time. The once-only point and the IsFirstEnter flag
        // are cleared on the first exit only, so later exits record just the first point.
        PrepareTran.Find("exitBtn").GetComponent<Button>().onClick.AddListener(() => {
            InstancePortManager.Inst.Exit();

            SDKManager.inst.BuryThePoint(1076);
            if (InstancePortProp.Inst.IsFirstEnter) {
                SDKManager.inst.BuryThePointOnce(1077);
                InstancePortProp.Inst.SetIsFirstEnter(false);
            }
        });
        PrepareTran.Find("bottom/startBtn").GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.RoomOpen);
            // Starting is refused with a hint while the AI manager reports it cannot start, and
            // the screen stays in Prepare.
            if (!InstancePortAIManager.Inst.IsCanGame) { UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(10043)); return; }

            ChangeState(State.Game);
            SDKManager.inst.BuryThePoint(1074);
        });
        PrepareTran.Find("bottom/autoBtn").GetComponent<Button>().onClick.AddListener(() => {
            // The lineup is rebuilt only when PrepareAuto returns true; the sound and tracking
            // point play either way.
            if (InstancePortAIManager.Inst.PrepareAuto()) {
                ChangeCardIndexItem(cardIndex);
                OpenCard();
                InstancePortAIManager.Inst.ChangeLookAI(cardIndex);
            }

            SoundManager.Inst.PlayButton(SoundEffect.LevelSuccessfulPlacement);
            SDKManager.inst.BuryThePoint(1075);
        });
        CardTran = PrepareTran.Find("CardTab");
        Transform imagesT = PrepareTran.Find("Card/Image");
        // Slot children are named by index. The loop variable is copied into _index so each click
        // lambda keeps its own slot number instead of sharing the final value of i.
        for (int i = 0; i < imagesT.childCount; i++) {
            int _index = i;
            Transform cardImageT = imagesT.Find(_index.ToString());
            cardImages.Add(cardImageT.Find("heroIcon").GetComponent<Image>());
            cardImageT.GetComponent<Button>().onClick.AddListener(() => {
                // Clicking the slot that is already selected does nothing, not even the click
                // sound.
                if (cardIndex == _index) { return; }
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                ChangeCardIndexItem(_index);

                OpenCard();
                // maincardBag is assigned below this loop, but the lambda reads it only when
                // clicked, after OnLoad has finished. The "sign" marker shows only while slot 0 is
                // selected.
                maincardBag.Find("sign").gameObject.SetActive(cardIndex == 0);
            });
            // Slot 0 starts highlighted, which matches the ChangeCardIndexItem(0) call in OnShow.
            if (i == 0) {
                CurselectedCard = cardImageT.Find("selected").gameObject;
                CurselectedCard.gameObject.SetActive(true);
            }
        }
        maincardBag = CardTran.Find("maincardBag");
        heroCard_board = maincardBag.Find("heroCard_board").GetComponent<Image>();
        heroCard_Icon = maincardBag.Find("heroCard").GetComponent<Image>();
        heroCard_name = maincardBag.Find("heroCard/name").GetComponent<MultiText>();
        heroCard_atkType = maincardBag.Find("heroCard/atkType").GetComponent<Image>();
        heroCard_attrBag = maincardBag.Find("attrBag");
        heroCard_unloadBtn = maincardBag.Find("unloadBtn");
        // Unloading empties the current slot, then refreshes the slot icons, the detail panel and
        // the list, so the removed hero reappears as a choice.
        heroCard_unloadBtn.GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            InstancePortAIManager.Inst.CardDownarray(cardIndex);
            RefreshPlayCardInfo();

            RefreshPlayCardShowInfo();
            LoadCardItems();
        });
        heroCard_null = maincardBag.Find("null");
        CardTran.Find("subtitle/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(467, "", "", false, true);

        CardContent = CardTran.Find("Scroll View/Viewport/Content");
        //--------------------------------------------------------------------------------------游戏界面

        GameTran = transform.Find("Game");
        PauseTab = GameTran.Find("PauseTab");
        // Pausing blocks main-UI clicks, shows PauseTab and suspends the game, which stops
        // OnFixedUpdate from advancing the timer; the continue button below reverses each of these
        // steps.
        GameTran.Find("title/pauseButton").GetComponent<Button>().onClick.AddListener(() => {
            UIMainProp.Inst.OnClickButton(true);
            PauseTab.gameObject.SetActive(true);

            InstancePortProp.Inst.SuspendedStart();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });

        PauseTab = GameTran.Find("PauseTab");
        PauseTab.Find("abandonBtn/btn").GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            InstancePortManager.Inst.Exit();
            if (InstancePortProp.Inst.IsFirstEnter) SDKManager.inst.BuryThePointOnce(1083);
        });
        PauseTab.Find("retryBtn/btn").GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            InstancePortManager.Inst.Retry();
            PauseTab.gameObject.SetActive(false);
        });
        PauseTab.Find("continueBtn/btn").GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIMainProp.Inst.OnClickButton(false);
            PauseTab.gameObject.SetActive(false);
            InstancePortProp.Inst.SuspendedEnd();
        });

        //--------------------------------------------------------------------------------------查找摇杆
        Transform Joy = GameTran.Find("touchPanel/joystick");
        // The joystick's center and base images are handed to the manager, which drives them.
        InstancePortManager.Inst.SetJoyStick(Joy.Find("center").GetComponent<Image>(), Joy.Find("land").GetComponent<Image>());
        game_currency_text = GameTran.Find("title/reward/currency/value").GetComponent<MultiText>();

        timeText = GameTran.Find("title/Time").GetComponent<MultiText>();
        // Bars and open markers are looked up by the names 1 to 4; RefreshWavePickInfo later hides
        // the ones past the wave count.
        for (int i = 1; i <= 4; i++) {
            waveProgreScrollbars.Add(GameTran.Find("title/WaveProgress/Scrollbars/" + i));
            closeOrOpens.Add(GameTran.Find("title/WaveProgress/CloseOrOpens/" + i));
        }
        //--------------------------------------------------------------------------------------结束界面
        EndTran = transform.Find("End");
        // The fail panel stays hidden until Refresh_OnFail shows it.
        EndTran.Find("Fail").gameObject.SetActive(false);
        EndTran.Find("Fail/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13008);
        EndTran.Find("Fail/describe").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13007);
        // Tapping the fail background resumes the suspended game state before exiting, because
        // Refresh_OnFail suspended it.
        EndTran.Find("Fail/bg").GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            InstancePortProp.Inst.SuspendedEnd();
            InstancePortManager.Inst.Exit();
        });
        end_progress = EndTran.Find("Fail/progressbag/progress").GetComponent<Text>();

        victoryTran = EndTran.Find("Victory");
        victoryTran.gameObject.SetActive(false);
        victoryTran.GetComponent<Button>().onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            InstancePortManager.Inst.Exit();
        });
        victoryFirstRewardTran = victoryTran.Find("Main/Viewport/Content/Diamond1");
        victoryFirstRewardText = victoryFirstRewardTran.Find("number").GetComponent<MultiText>();
        victoryDiamondRewardText = victoryTran.Find("Main/Viewport/Content/Diamond2/number").GetComponent<MultiText>();
        victoryMoneyRewardText = victoryTran.Find("Main/Viewport/Content/Money/number").GetComponent<MultiText>();
        UIInstancePortProp.Inst.Awake(
            GameTran.Find("bloodTran/hint/iconZ"),
            GameTran.Find("bloodTran/hint/iconGoldBox")
        );
        //--------------------------------------------------------------------------------------广告界面
        AdbackTran = transform.Find("AdBack");
        AdbackTran_count = AdbackTran.Find("back/count").GetComponent<Text>();
        AdbackTran.Find("back/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13009);
        AdbackTran.Find("back/title2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13010);
        AdbackTran.Find("back/adbtn/bag/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(12052);
        // isading is set so Update_Adback's countdown cannot auto-close the panel while the video
        // plays. Revival happens only in the ad callback through Click_CardAdBack, which clears
        // the flag.
        AdbackTran.Find("back/adbtn").GetComponent<Button>().onClick.AddListener(() => {
            isading = true;

            AdbackTran_tip.GetComponent<CanvasGroup>().alpha = 1;
            // The tracking point depends on MonthCardTwo, the same flag Refresh_AdbackTranIcon
            // uses to hide the ad icon.
            SDKManager.inst.ShowVideoAD(() => {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                Click_CardAdBack();

                if (MonthCardManager.Inst.MonthCardTwo)
                    SDKManager.inst.BuryThePoint(1089);
                else
                    SDKManager.inst.BuryThePoint(1088);
            });
        });
        // This second revive path posts a request and revives only in its callback, holding
        // isading until then.
        AdbackTran.Find("back/dbtn").GetComponent<Button>().onClick.AddListener(() => {
            isading = true;
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            DateHandle.Inst.PostInstancePort_AdBack("", () => {
                Click_CardAdBack();
                isading = false;
            });
        });
        AdbackTran_tip = AdbackTran.Find("tip");
        AdbackTran_tip.GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13011);
        // Closing gives up the revive; Click_Close settles the run with false.
        AdbackTran.Find("btn").GetComponent<Button>().onClick.AddListener(() => {
            Click_Close();
            SDKManager.inst.BuryThePoint(1090);
        });
        AdbackTran_backr = AdbackTran.Find("back/backr");

        AdbackTran.gameObject.SetActive(false);

        // Test-only button that adds 999999 currency; it is visible only when GameProp reports a
        // test build.
        GetComponent<Button>("Game/Button_currency").onClick.AddListener(() => {
            InstancePortProp.Inst.ControlCurrency(999999, true);
        });
        GetComponent<Button>("Game/Button_currency").gameObject.SetActive(GameProp.Inst.IsTest);
        //--------------------------------------------------------------------------------------
        LoadText();
    }
    /// <summary>
    /// Sets the localized static labels of the prepare and game panels; it runs at the end of
    /// OnLoad, after all transforms are found.
    /// </summary>
    void LoadText() {
        PrepareTran.Find("title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13012);
        PrepareTran.Find("CardTab/bag1/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13013);
        PrepareTran.Find("CardTab/subtitle/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(467);
        PrepareTran.Find("bottom/startBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6406);
        PrepareTran.Find("bottom/autoBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3901);

        GameTran.Find("title/WaveProgressText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13005);
    }
    //———————————————————————————————————————————————————————————————————————————————————————————————————切换状态
    enum State { Prepare, Game, End }
    State state;
    /// <summary>
    /// Sets the prepare and end panels' visibility directly from the state. The game panel is
    /// handled per case because in Game it appears only after a delay.
    /// </summary>
    void ChangeState(State _state) {
        state = _state;

        PrepareTran.gameObject.SetActive(_state == State.Prepare);
        EndTran.gameObject.SetActive(_state == State.End);
        switch (state) {
            case State.Prepare:
                GameTran.gameObject.SetActive(false);
                UIInstancePortProp.Inst.Exit();
                // The order here is to clear the in-game UI helper, start the instance-port data,
                // then move the manager to Prepare.
                InstancePortProp.Inst.Start();
                InstancePortManager.Inst.ChangeState(ProcessStateAug.Prepare);
                break;
            case State.Game:
                UIManager.Show<UIMask>();
                // The mask covers the 0.3-second gap. state is already Game, so OnFixedUpdate
                // starts updating before the manager switches to Run and the panel appears.
                DoTweenManager.Inst.DelayCallback(0.3f, () => {
                    InstancePortManager.Inst.ChangeState(ProcessStateAug.Run);
                    Refresh_Resource();
                    PauseTab.gameObject.SetActive(false);
                    RefreshWavePickInfo();
                    UIManager.Hide<UIMask>();
                    GameTran.gameObject.SetActive(true);
                });
                UIMainProp.Inst.OnClickButton(false);

                // On a first entry, one once-only tracking point is chosen by how many cards
                // entered (1 to 5); any other count records nothing.
                if (InstancePortProp.Inst.IsFirstEnter) {//战斗中的
                    switch (InstancePortAIManager.Inst.CardEnterNum) {
                        case 1:
                            SDKManager.inst.BuryThePointOnce(1078);
                            break;
                        case 2:
                            SDKManager.inst.BuryThePointOnce(1079);
                            break;
                        case 3:
                            SDKManager.inst.BuryThePointOnce(1080);
                            break;
                        case 4:
                            SDKManager.inst.BuryThePointOnce(1081);
                            break;
                        case 5:
                            SDKManager.inst.BuryThePointOnce(1082);
                            break;
                        default:
                            break;
                    }
                }
                break;
            case State.End:
                GameTran.gameObject.SetActive(false);
                UIInstancePortProp.Inst.Exit();
                InstancePortManager.Inst.ChangeState(ProcessStateAug.End);
                break;
            default:
                break;
        }
    }
    //———————————————————————————————————————————————————————————————————————————————————————————————————
    protected override void OnShow(object[] paramObjects) {
        base.OnShow(paramObjects);
        // Each show resets to slot 0, scrolls the card list back to the top and enters Prepare.
        ChangeCardIndexItem(0);
        CardContent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        ChangeState(State.Prepare);
    }
    /// <summary>
    /// Also points the AI manager at the chosen slot. The new highlight is turned on first, and the
    /// old one is turned off only when it is a different object, so reselecting the same slot keeps
    /// it visible.
    /// </summary>
    void ChangeCardIndexItem(int _index) {
        cardIndex = _index;
        InstancePortAIManager.Inst.ChangeLookAI(cardIndex);
        Transform cardImageT = PrepareTran.Find("Card/Image").Find(_index.ToString());
        cardImageT.Find("selected").gameObject.SetActive(true);
        if (CurselectedCard != null && cardImageT.Find("selected").gameObject != CurselectedCard) {
            CurselectedCard.SetActive(false);
        }
        CurselectedCard = cardImageT.Find("selected").gameObject;
    }
    protected override void OnAttach(object[] paramObjects) {
        // Subscribes to the screen's event so Refresh_Notify receives the game's state changes.
        GlobalNotifier.Attach(EventProp.UIInstancePortMainEvent.Name, Refresh_Notify);
    }
    //----------------
    public float StateTime { get { return InstancePortManager.Inst.StateTime; } }
    public float TimeTime { get { return TimeManager.TimeTime; } }
    /// <summary>
    /// Update_Adback runs before the suspended check, so the revive countdown keeps going while the
    /// panel has the game suspended; the timer and UI helper update only when not suspended.
    /// </summary>
    protected override void OnFixedUpdate() {
        switch (state) {
            case State.Prepare: break;
            case State.Game:
                Update_Adback();
                if (InstancePortProp.Inst.suspended) { return; }
                UIInstancePortProp.Inst.Update();
                UpdateTimeInfo();
                break;
            case State.End: break;
            default:
                break;
        }
    }
    /// <summary>
    /// Both end panels are hidden so the next show does not start with a stale result.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        EndTran.Find("Fail").gameObject.SetActive(false);
        EndTran.Find("Victory").gameObject.SetActive(false);
    }
    //———————————————————————————————————————————————————————————————————————————————————————————————————刷新资源
    bool IsNotify = false;
    void Refresh_Notify(NotifyEvent _event) {
        UIInstancePortMainEvent _mevent = _event as UIInstancePortMainEvent;
        if (_mevent != null) {
            // 1 refreshes currency, 2 shows victory, 3 shows fail and suspends, 4 opens the revive
            // panel, and 10 rebuilds the card panels. Only 3 and 4 are guarded by IsNotify.
            switch (_mevent.state) {
                case 1: Refresh_Resource(); break;
                case 2:
                    DoTweenManager.Inst.DelayCallback(1, () => {
                        ChangeState(State.End);
                        Refresh_Onsuccess(_mevent.isFirst);
                    });
                    break;
                case 3:
                    if (!IsNotify) {
                        IsNotify = true;
                        DoTweenManager.Inst.DelayCallback(1, () => {
                            ChangeState(State.End);
                            Refresh_OnFail();
                            InstancePortProp.Inst.SuspendedStart();
                            IsNotify = false;
                        });
                    }
                    break;
                case 4:
                    if (!IsNotify) {
                        IsNotify = true;
                        DoTweenManager.Inst.DelayCallback(1, () => {
                            Refresh_AdbackTranIcon();
                            AdbackTran.gameObject.SetActive(true);
                            InstancePortProp.Inst.SuspendedStart();
                            // Marks the countdown start that Update_Adback measures from.
                            adback_timer = Time.time;
                            IsNotify = false;
                        });
                    }
                    break;
                case 10: OpenCard(); break;
                default: break;
            }
        }
    }
    void Refresh_Resource() {
        game_currency_text.text = InstancePortProp.Inst.InstanceportCurrency + "";
    }

    /// <summary>
    /// Shows as many bars as there are waves, capped at four. For example, 3 waves show bars 1 to 3
    /// and hide bar 4.
    /// </summary>
    void RefreshWavePickInfo() {
        int num = InstancePortProp.Inst.InstancePortZombies.Count;
        for (int i = 0; i < waveProgreScrollbars.Count; i++) {
            waveProgreScrollbars[i].gameObject.SetActive(i < num);
            closeOrOpens[i].gameObject.SetActive(i < num);
        }
    }
    /// <summary>
    /// Reward texts come from the difficulty row for the current Level; if the lookup returns null,
    /// the texts keep their previous values. The first-pass reward row shows only when _isFirst is
    /// true.
    /// </summary>
    void Refresh_Onsuccess(bool _isFirst) {
        ChangeState(State.End);
        InstancePortDifficulty _refdt = InstancePortDifficultyReader.Lookup(InstancePortProp.Inst.Level);
        if (_refdt != null) {
            victoryFirstRewardText.text = _refdt.FirstPassReward.ToString();
            victoryDiamondRewardText.text = _refdt.PassReward1.ToString();
            victoryMoneyRewardText.text = _refdt.PassReward2.ToString();
        }

        victoryFirstRewardTran.gameObject.SetActive(_isFirst);
        EndTran.Find("Victory").gameObject.SetActive(true);
        if (InstancePortProp.Inst.IsFirstEnter) SDKManager.inst.BuryThePointOnce(1085);
        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.LevelChallengeSuccess);
    }
    void Refresh_OnFail() {
        ChangeState(State.End);
        DebugGame.Log("check ip Refresh_OnFail ");
        // The kill ratio is clamped to 0..99 and formatted with 100. For example, 30 of 40 zombies
        // dead gives 0.75.
        end_progress.text = PublicFunction.Float2Percentfour(Math.Clamp((float)InstancePortAIManager.Inst.CurZombiesDiedNum / (float)InstancePortAIManager.Inst.CurZombiesCount, 0f, 99f), 100f);
        EndTran.Find("Fail").gameObject.SetActive(true);
        if (InstancePortProp.Inst.IsFirstEnter) SDKManager.inst.BuryThePointOnce(1084);
        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.ILose);
    }
    //———————————————————————————————————————————————————————————————————————————————————————————————————刷新信息
    void UpdateTimeInfo() {
        // Elapsed time since the manager entered its current state, shown unrounded with float
        // ToString.
        float time = TimeTime - StateTime;
        timeText.text = time.ToString();
        UpdateWavePickInfo(time);
    }
    /// <summary>
    /// Each wave's bar fills over the gap between the end of the previous wave (StartTime +
    /// ContinueTime) and this wave's StartTime, and its open marker lights once the wave starts.
    /// Bars are chosen by WavePicking - 1, so WavePicking must be 1 to 4. Example: wave 1 starts at
    /// 10 and lasts 20, wave 2 starts at 40. At time 5, bar 1 is 5/10 = 0.5. At time 35, bar 1 is
    /// full and open, and bar 2 is (35-30)/(40-30) = 0.5. At time 25, bar 2 is 0.
    /// </summary>
    void UpdateWavePickInfo(float _time) {
        float starttime = 0f;
        for (int i = 0; i < InstancePortProp.Inst.InstancePortZombies.Count; i++) {
            InstancePortZombie _zombie = InstancePortProp.Inst.InstancePortZombies[i];

            Transform WaveProgreScrollbar = waveProgreScrollbars[_zombie.WavePicking - 1];
            Transform CloseOrOpen = closeOrOpens[_zombie.WavePicking - 1];
            if (_time < starttime) {
                WaveProgreScrollbar.Find("Scrollbar").GetComponent<Scrollbar>().size = 0f;
                CloseOrOpen.Find("Open").gameObject.SetActive(false);
            } else if (_time < _zombie.StartTime) {
                WaveProgreScrollbar.Find("Scrollbar").GetComponent<Scrollbar>().size = (_time - starttime) / (_zombie.StartTime - starttime);
                CloseOrOpen.Find("Open").gameObject.SetActive(false);
            } else {
                WaveProgreScrollbar.Find("Scrollbar").GetComponent<Scrollbar>().size = 1f;
                CloseOrOpen.Find("Open").gameObject.SetActive(true);
            }
            // The next wave's fill starts where this wave ends, which assumes the list is ordered
            // by time.
            starttime = _zombie.StartTime + _zombie.ContinueTime;
        }
    }
    //———————————————————————————————————————————————————————————————————————————————————————————————————刷新信息 界面
    void OpenCard() {
        LoadCardItems();
        RefreshPlayCardInfo();
        RefreshPlayCardShowInfo();
    }
    /// <summary>
    /// A card id of -1 marks an empty slot and hides its icon; otherwise the head sprite is loaded
    /// by card id.
    /// </summary>
    void RefreshPlayCardInfo() {
        for (int i = 0; i < cardImages.Count; i++) {
            int cardid = InstancePortAIManager.Inst.GetActiveCardId(i);
            if (cardid == -1) {
                cardImages[i].gameObject.SetActive(false);
            } else {
                cardImages[i].sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, cardid + "");
                cardImages[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides every list child, then shows the owned heroes in the order AttributeHeroBubbleSortTC
    /// gives. Each hero reuses the child named by its id or creates one from the prefab.
    /// SetAsLastSibling in loop order makes the sibling order follow the sort. The list is copied
    /// first so sorting leaves the manager's list as it was.
    /// </summary>
    void LoadCardItems() {
        foreach (Transform CardT in CardContent) { CardT.gameObject.SetActive(false); }
        List<HeroAttribute> cardlist = new List<HeroAttribute>(CardManage.Inst.GetAttributeHeroPossessList());
        CardManage.Inst.AttributeHeroBubbleSortTC(cardlist);
        foreach (HeroAttribute _ha in cardlist) {
            int _cardId = _ha.ID;

            Transform cardT = CardContent.Find(_cardId + "");
            if (cardT == null) {
                cardT = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj 3").transform;
                cardT.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(459);
                cardT.SetParent(CardContent, false);
                cardT.name = _cardId + "";
                // The listener is added only when the object is created, so rebuilding the list
                // never stacks listeners on the same button.
                cardT.Find("loadBtn").GetComponent<Button>().onClick.AddListener(() => {
                    SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                    DeployCardClick(_cardId);
                    RefreshPlayCardShowInfo();
                    LoadCardItems();
                });
            }
            cardT.gameObject.SetActive(true);
            // RefreshCardUI may hide this card again if it is the one in the selected slot.
            RefreshCardUI(cardT, _cardId);

            cardT.transform.SetAsLastSibling();
        }

        //检查卡牌中间态
        for (int i = 0; i < cardImages.Count; i++) {
            int cardid = InstancePortAIManager.Inst.GetActiveCardId(i);

            // Cards in slots holding an id above zero move after the other owned cards.
            if (cardid > 0) {
                Transform cardT = CardContent.Find(cardid + "");
                if (cardT != null) {
                    cardT.transform.SetAsLastSibling();
                }
            }
        }

        // Unowned cards are appended last as separate objects whose names end in ",gray", so they
        // never clash with owned cards named by their bare id.
        List<int> _NotOwnedIds = CardManage.Inst.GetNotOwnedCardIds();

        for (int i = 0; i < _NotOwnedIds.Count; i++) {
            RefreshSingleCardObj_Gray(_NotOwnedIds[i]);
        }
    }

    void RefreshSingleCardObj_Gray(int _cardId) {
        Transform cardT = CardContent.Find(_cardId + "" + ",gray");
        if (cardT == null) {
            // The label on the gray card is set only when it is created, since reused objects
            // already carry it.
            cardT = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj 4").transform;
            cardT.SetParent(CardContent, false);
            cardT.name = _cardId + "" + ",gray";
            cardT.Find("null/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(468);
        }
        cardT.transform.SetAsLastSibling();
        cardT.gameObject.SetActive(true);
        RefreshCardUI(cardT, _cardId);
        cardT.transform.SetAsLastSibling();
    }
    /// <summary>
    /// For a filled slot, the frame sprite name comes from rarity: rarity 1 gives
    /// "bg_common_frame_03". An empty slot uses the "_07" frame and hides the icon, type, stats and
    /// unload button.
    /// </summary>
    public void RefreshPlayCardShowInfo() {//显示主界面的英雄卡牌信息
        if (InstancePortAIManager.Inst.ISPositionCard(cardIndex)) {
            int cardid = InstancePortAIManager.Inst.GetActiveCardId(cardIndex);
            TCard _dt = TCardReader.Lookup(cardid);

            HeroAttribute _attri = CardManage.Inst.HeroDic[cardid];
            heroCard_board.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (2 + _dt.Rarity));
            heroCard_Icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, cardid + "");
            heroCard_Icon.gameObject.SetActive(true);
            heroCard_name.text = UIMainProp.Inst.GetLanguageStr(_dt.Name, "", "", false, true);
            // Fun == 1 picks one attack-type icon; every other value picks the other.
            string atkTypename = _dt.Fun == 1 ? "icon_barracks_jz" : "icon_barracks_yc";
            heroCard_atkType.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, atkTypename);
            heroCard_atkType.gameObject.SetActive(true);
            heroCard_attrBag.Find("effectBag/hp").gameObject.SetActive(true);
            heroCard_attrBag.Find("effectBag/atk").gameObject.SetActive(true);

            float a;
            float b;
            // a fills the hp text and b the atk text; both are cut to int by the cast, so 12.9
            // shows as 12.
            CardManage.Inst.GetAICardHeroAttrValue(_attri, _dt, out a, out b);

            maincardBag.Find("heroCard/lv").GetComponent<MultiText>().text = "Lv" + _attri.level;
            heroCard_attrBag.Find("effectBag/hp/Text").GetComponent<MultiText>().text = ((int)a).ToString();
            heroCard_attrBag.Find("effectBag/atk/Text").GetComponent<MultiText>().text = ((int)b).ToString();
            heroCard_unloadBtn.gameObject.SetActive(true);
            heroCard_null.gameObject.SetActive(false);
        } else {
            heroCard_board.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_07");
            heroCard_Icon.gameObject.SetActive(false);
            heroCard_name.text = "";
            heroCard_atkType.gameObject.SetActive(false);
            heroCard_attrBag.Find("effectBag/hp").gameObject.SetActive(false);
            heroCard_attrBag.Find("effectBag/atk").gameObject.SetActive(false);
            maincardBag.Find("heroCard/lv").GetComponent<MultiText>().text = "";
            heroCard_unloadBtn.gameObject.SetActive(false);
            heroCard_null.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// For id -1 only the stat rows (and, on "main"-named objects, the buttons) are hidden.
    /// Otherwise sprites, name, level and stats come from the hero and card tables.
    /// </summary>
    void RefreshCardUI(Transform _cardT, int _cardId) {
        if (_cardId != -1) {
            HeroAttribute _attri = CardManage.Inst.GetHeroAttribute(_cardId);
            TCard _dt = TCardReader.Lookup(_attri.ID);

            _cardT.Find("heroCard").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, _cardId + "");
            _cardT.Find("heroCard_board").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (_dt.Rarity + 2));
            _cardT.Find("heroCard/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(_dt.Name, "", "", false, true);
            _cardT.Find("heroCard/lv").GetComponent<MultiText>().text = "Lv" + _attri.level;
            string atkTypename = _dt.Fun == 1 ? "icon_barracks_jz" : "icon_barracks_yc";
            _cardT.Find("heroCard/atkType").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, atkTypename);
            _cardT.Find("heroCard/atkType").gameObject.SetActive(true);

            // The working marker shows when the AI manager holds this card.
            _cardT.Find("heroCard/working").gameObject.SetActive(InstancePortAIManager.Inst.GetCard(_cardId) != null);
            // When the selected slot is filled, the card in it is hidden from the list so it is
            // not offered again.
            if (InstancePortAIManager.Inst.ISPositionCard(cardIndex)) {
                _cardT.gameObject.SetActive(InstancePortAIManager.Inst.GetActiveCardId(cardIndex) != _cardId);
            }
            _cardT.Find("attrBag/effectBag/hp").gameObject.SetActive(true);
            _cardT.Find("attrBag/effectBag/atk").gameObject.SetActive(true);

            float a;
            float b;
            CardManage.Inst.GetAICardHeroAttrValue(_attri, _dt, out a, out b);
            _cardT.Find("attrBag/effectBag/hp/Text").GetComponent<MultiText>().text = ((int)a).ToString();
            _cardT.Find("attrBag/effectBag/atk/Text").GetComponent<MultiText>().text = ((int)b).ToString();

            // Only objects whose name contains "main" have the null, get and unload children
            // toggled here.
            if (_cardT.name.Contains("main")) {
                _cardT.Find("null").gameObject.SetActive(false);
                _cardT.Find("getBtn").gameObject.SetActive(true);
                _cardT.Find("unloadBtn").gameObject.SetActive(true);
            }
        } else {
            _cardT.Find("attrBag/effectBag/hp").gameObject.SetActive(false);
            _cardT.Find("attrBag/effectBag/atk").gameObject.SetActive(false);
            if (_cardT.name.Contains("main")) {
                _cardT.Find("null").gameObject.SetActive(true);
                _cardT.Find("getBtn").gameObject.SetActive(false);
                _cardT.Find("unloadBtn").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Places the card in the selected slot and re-points the AI view; the click handler refreshes
    /// the detail panel and list afterwards.
    /// </summary>
    void DeployCardClick(int cardid) {
        InstancePortAIManager.Inst.CardActive(cardid, cardIndex);

        RefreshPlayCardInfo();
        InstancePortAIManager.Inst.ChangeLookAI(cardIndex);
    }
    //———————————————————————————————————————————————————————————————————————————————————————————————————广告信息
    void Refresh_AdbackTranIcon() {
        // The ad icon on the revive button is hidden when MonthCardTwo is true.
        AdbackTran.Find("back/adbtn/bag/Image").gameObject.SetActive(!MonthCardManager.Inst.MonthCardTwo);
    }
    float adback_timer;
    /// <summary>
    /// Counts down from 9 seconds after adback_timer. i is the whole seconds left: with 3.7 seconds
    /// elapsed, 9 - 3 = 6. The tip fades in as alpha = clamp(7 - (9 - elapsed), 0, 7) / 7, which is
    /// 0 at 2 seconds and 1 at 9. The ring spins 45 degrees per second. Updates stop once the text
    /// reads "0".
    /// </summary>
    void Update_Adback() {
        if (AdbackTran.gameObject.activeSelf && AdbackTran_count.text != "0") {
            float dif = Time.time - adback_timer;
            float f = Math.Clamp(9 - dif, 0f, 10f);
            int i = Math.Clamp((int)9 - (int)dif, 0, 10);

            AdbackTran_count.text = i + "";
            AdbackTran_tip.GetComponent<CanvasGroup>().alpha = Math.Clamp(7 - f, 0, 7) / 7;
            RectTransform _rt = AdbackTran_backr.GetComponent<RectTransform>();
            _rt.eulerAngles += new Vector3(0, 0, 45 * Time.deltaTime);
            // At zero, with no ad or request in progress, the panel closes as a failed run.
            if (i <= 0 && !isading) {
                SDKManager.inst.BuryThePoint(1091);
                Click_Close();
            }
        }
    }
    /// <summary>
    /// Hides the revive panel, settles the run with false and clears the in-progress flag.
    /// </summary>
    void Click_Close() {
        AdbackTran.gameObject.SetActive(false);
        InstancePortManager.Inst.SettleAccount(false);
        isading = false;
    }
    /// <summary>
    /// Hides the revive panel, ends the suspension and revives through the AI manager, then clears
    /// the in-progress flag.
    /// </summary>
    void Click_CardAdBack() {
        AdbackTran.gameObject.SetActive(false);
        InstancePortProp.Inst.SuspendedEnd();
        InstancePortAIManager.Inst.Revive();
        isading = false;
    }
    /// <summary>
    /// True from a revive-button click until its callback or Click_Close runs; it keeps the
    /// countdown from closing the panel meanwhile.
    /// </summary>
    bool isading = false;
}
