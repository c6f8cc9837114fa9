/*
 * Runs the hiring panel. It shows one refugee at a time with stat bars, occupation icons and a
 * price, and lets the player page through the refugees, respawn a batch of them, or hire the one
 * on show. OnLoad wires every button once. OnShow picks the main or promotion tab from its string
 * parameter, and Refresh_TimeNotify then sets tab and button state by game hour. Hiring goes from
 * Click_HireBtn to Refresh_Opptions to Click_ChooseBtn, which either hires at once or opens a
 * tower, exploration or shift sub-tab; that sub-tab's handler does the hire and then calls
 * Callback_AfterHire. curGuyName, curGuyResource and curRefugees_point describe the refugee on
 * show and are shared by all of these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEmploy : UIBase
{
    /// <summary>
    /// Name key of the refugee on show. Refresh_SingleGuy sets it, and every HireHuman call and
    /// Get_AIRefugeesNext use it to identify that refugee.
    /// </summary>
    string curGuyName;
    AIRefugees curRefugees;
    /// <summary>
    /// Price of the refugee on show. It is passed to HireHuman and checked with IsExpendResources
    /// to enable or disable the hire button.
    /// </summary>
    float curGuyResource;
    /// <summary>
    /// Head marker taken from UIProp's CommonHeadPoint pool and placed on the refugee on show. It
    /// must be handed back through RecycleVertex and then nulled, which OnHide, Refresh_TimeNotify
    /// and Click_SwitchBtn do.
    /// </summary>
    Transform curRefugees_point;

    #region main
    GameObject mainTab;
    Image main_guy_avatar;
    MultiText main_guy_name;
    Slider main_guy_happiness;
    Slider main_guy_healthness;
    Slider main_guy_foodness;
    Transform main_guy_occupations;
    Button main_guy_hireBtn;
    MultiText main_guy_cost;
    GameObject main_guy_hiredImg;
    /// <summary>
    /// Employee ids in the child order of the occupation icon row. The tooltip for child i looks up
    /// EmployeeReader entry occupation_icons[i], so child 0 shows employee 6; reordering either the
    /// array or the children mismatches the tooltips.
    /// </summary>
    int[] occupation_icons = new int[] { 6, 7, 4, 8, 1, 2, 3, 5 };

    public GameObject rBtnObj;
    public GameObject lBtnObj;
    #endregion
    #region promotion
    GameObject promotionTab;
    Button promotion_boardBtn;
    MultiText promotion_tips;
    #endregion
    #region opptions
    GameObject opptionsTab;
    MultiText opption_cost;
    Transform opption_opptions;
    #endregion
    #region appoint
    GameObject appointTab;
    MultiText appoint_title1, appoint_title2;
    Transform appoint_content1, appoint_content2;
    #endregion
    #region shift
    Transform appointTab_Shift;
    #endregion

    Button title_refreshrefugees;
    Button title_DRefreshrefugees;
    GameObject helpRed;
    /// <summary>
    /// When false, OnHide skips its Refresh_UIMain2Event(3, true) notice. OnShow sets it back to
    /// true.
    /// </summary>
    bool isShowMain = true;

    Transform IconShowTab;

    public override UILayer Layer => UILayer.Back;
    
    private AITower choosenTower;
    private Transform choosenTowerObj;

    private AIExplorationEquipment choosenExploration;
    private Transform choosenExplorationObj;

    /// <summary>
    /// Work id held between Click_ChooseBtn opening the shift tab and Click_DistributeShift doing
    /// the hire; only 6 or 5 is stored here.
    /// </summary>
    private int curchooseId = 0;
    /// <summary>
    /// Runs once to look up child objects and wire listeners. Every path below must exist in the
    /// prefab, or Find returns null and the chained GetComponent call throws.
    /// </summary>
    protected override void OnLoad()
    {
        //Common
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Sends Refresh_UIMain2Event(3, true) before hiding; OnHide sends the same notice
            // again because isShowMain stays true on this path.
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
            UIManager.Hide<UIEmploy>();
        });
        transform.Find("Title/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
        transform.Find("Title/tipBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_TipBtn();
        });

        title_refreshrefugees = transform.Find("Title/titlebag/refreshBtn").GetComponent<Button>();
        title_refreshrefugees.onClick.AddListener(() =>
        {
            Click_RefreshRefugees();
        });
        transform.Find("Title/titlebag/refreshBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10020);
        
        title_DRefreshrefugees  = transform.Find("Title/titlebag/dRefreshBtn").GetComponent<Button>();
        transform.Find("Title/titlebag/dRefreshBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10020);
        title_DRefreshrefugees.onClick.AddListener(() =>
        {
            // Gated on IsExpendCoin(20); the sound and GetEmployAI run only when that call returns
            // true.
            if (PlayerProp.Inst.IsExpendCoin(20)){
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                DateHandle.Inst.GetEmployAI(null);
            }
        });
        

        transform.Find("Title/VipBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Cleared before Hide so that OnHide does not send its main-UI notice while
            // UIMonthCard takes over.
            isShowMain = false;
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Hide<UIEmploy>();
            UIManager.Show<UIMonthCard>();
        });
        helpRed = transform.Find("Title/tipBtn/red").gameObject;
        // Starts hidden; Refresh_HelpRed sets the real state on each show.
        helpRed.SetActive(false);

        //Main
        mainTab = transform.Find("MainTab").gameObject;
        main_guy_avatar = transform.Find("MainTab/main/icon/img").GetComponent<Image>();
        main_guy_name = transform.Find("MainTab/main/icon/name/text").GetComponent<MultiText>();
        main_guy_happiness = transform.Find("MainTab/main/panel/happliness/Slider").GetComponent<Slider>();
        main_guy_healthness = transform.Find("MainTab/main/panel/healthness/Slider").GetComponent<Slider>();
        main_guy_foodness = transform.Find("MainTab/main/panel/foodness/Slider").GetComponent<Slider>();
        
        // Holding a stat icon shows its tooltip using AttributesReader id 1 for happiness, 3 for
        // health and 2 for food; releasing it hides IconShowTab.
        transform.Find("MainTab/main/panel/happliness/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
                Hold_IconShow(transform.Find("MainTab/main/panel/happliness/icon").GetComponent<RectTransform>(),1);

            
        }, () =>
        {
            IconShowTab.gameObject.SetActive(false);
        });
        transform.Find("MainTab/main/panel/healthness/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
                Hold_IconShow(transform.Find("MainTab/main/panel/healthness/icon").GetComponent<RectTransform>(),3);

            
        }, () =>
        {
            IconShowTab.gameObject.SetActive(false);
        });
        transform.Find("MainTab/main/panel/foodness/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            Hold_IconShow(transform.Find("MainTab/main/panel/foodness/icon").GetComponent<RectTransform>(),2);

            
        }, () =>
        {
            IconShowTab.gameObject.SetActive(false);
        });
        main_guy_occupations = transform.Find("MainTab/main/panel/occupation/icons");
        transform.Find("MainTab/main/panel/occupation/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2501);

        for (int i = 0; i < main_guy_occupations.childCount; i++)
        {
            // Copy of the loop index so each closure keeps its own child index; capturing i
            // directly would make every handler see the final loop value.
            int _employId = i;
            main_guy_occupations.GetChild(i).gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                // With isattr false, Hold_IconShow treats _employId as an index into
                // occupation_icons, not as an employee id.
                Hold_IconShow(main_guy_occupations.GetChild(_employId).GetComponent<RectTransform>(), _employId,false);
            }, () =>
            {
                IconShowTab.gameObject.SetActive(false);
            });
        }

        main_guy_hireBtn = transform.Find("MainTab/main/panel/hireBtn").GetComponent<Button>();
        main_guy_hireBtn.onClick.AddListener(() =>
        {
            Click_HireBtn();
        });
        transform.Find("MainTab/main/panel/hireBtn/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
        main_guy_cost = transform.Find("MainTab/main/panel/hireBtn/cost/value").GetComponent<MultiText>();
        main_guy_hiredImg = transform.Find("MainTab/main/panel/hiredBtn").gameObject;
        main_guy_hiredImg.gameObject.SetActive(false);
        // rBtn pages forward with _isRight true; lBtn pages backward.
        transform.Find("rBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_SwitchBtn(true);
        });
        transform.Find("lBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_SwitchBtn();
        });
        rBtnObj = transform.Find("rBtn").gameObject;
        lBtnObj = transform.Find("lBtn").gameObject;
        
        //Promotion
        promotionTab = transform.Find("PromotionTab").gameObject;
        promotion_tips = promotionTab.transform.Find("null/text").GetComponent<MultiText>();
        promotion_tips.text = UIMainProp.Inst.GetLanguage(5121);

        promotion_boardBtn = promotionTab.transform.Find("null/promotionBtn").GetComponent<Button>();
        // Runs the same ad-gated respawn as the title refresh button.
        promotion_boardBtn.onClick.AddListener(() =>
        {
            Click_RefreshRefugees();
        });
        promotion_boardBtn.transform.Find("cost/value").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10020);

        //Opptions
        opptionsTab = transform.Find("OpptionsTab").gameObject;
        transform.Find("OpptionsTab/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            opptionsTab.gameObject.SetActive(false);
        });
        transform.Find("OpptionsTab/hireBtn/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
        transform.Find("OpptionsTab/hireBtn/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
        opption_cost = transform.Find("OpptionsTab/hireBtn/cost/value").GetComponent<MultiText>();
        opption_opptions = transform.Find("OpptionsTab/opptions/bag");
        // The options, appoint, shift and tooltip panels all start hidden. Click_HireBtn, the
        // Click_ChooseBtn branches and Hold_IconShow open them.
        opptionsTab.gameObject.SetActive(false);

        //Appoint
        appointTab = transform.Find("AppointTab").gameObject;
        appointTab.transform.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            appointTab.gameObject.SetActive(false);
        });
        appoint_title1 = appointTab.transform.Find("opptions/title1").GetComponent<MultiText>();
        appoint_title2 = appointTab.transform.Find("opptions/title2").GetComponent<MultiText>();
        appoint_content1 = appointTab.transform.Find("opptions/bag1/Scroll View/Viewport/Content");
        appoint_content2 = appointTab.transform.Find("opptions/bag2/Scroll View/Viewport/Content");
        appointTab.SetActive(false);

        //Appoint Shift
        appointTab_Shift = transform.Find("AppointTab_Shift");
        appointTab_Shift.Find("opptions/title1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
        // "shift" hires into the day slot and "shift2" into the night slot, both through
        // Click_DistributeShift.
        appointTab_Shift.Find("opptions/bag1/Scroll View/Viewport/Content/shift").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                Click_DistributeShift(true);
            });
        appointTab_Shift.Find("opptions/bag1/Scroll View/Viewport/Content/shift2").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                Click_DistributeShift(false);
            });

        appointTab_Shift.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            appointTab_Shift.gameObject.SetActive(false);
        });
        appointTab_Shift.gameObject.SetActive(false);
        
        //TIPSTAB
        IconShowTab = transform.Find("IconShowTab");
        IconShowTab.gameObject.SetActive(false);
    }

    private void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // These subscriptions pair with the Detach calls in OnHide.
        GlobalNotifier.Attach(EventProp.UIEmployEvent.Name, Refresh_Notifyevent);
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, Notify_RefreshResEvent);
    }

    protected override void OnFixedUpdate()
    {
    }

    protected override void OnShow(object[] paramObjects)
    {
        isShowMain = true;

        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

        // OnHide and the back button send the same event with true.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, false));

        CameraManager.Inst.Switch_CameraView(CameraView.EmployCamera);
        UIMainProp.Inst.OnClickButton(true);

        // A first parameter that is not a string becomes null from the as-cast. Null fails the ==
        // "" test, so it takes the main-tab branch.
        DebugGame.Log("check " + (paramObjects.Length > 0 ? paramObjects[0] as string : ""));
        if (paramObjects.Length > 0)
        {
            // An empty name opens the promotion tab with no refugee on show; any other name loads
            // that refugee into the main tab.
            if (((paramObjects[0]) as string) == "")
            {
                mainTab.SetActive(false);
                promotionTab.SetActive(true);
            }
            else
            {
                mainTab.SetActive(true);
                promotionTab.SetActive(false);
                Refresh_SingleGuy((paramObjects[0] ?? "") as string);
            }
        }
        // Runs after the tab choice above, so the hour rules can override it. Outside hours 8 to
        // 17, for example, the promotion tab shows even when a name was passed.
        Refresh_TimeNotify();

        UIProp.Inst.TempHideBloodTran(true);
        
        Refresh_HelpRed();

        // Matches the 16 and 20 events that OnHide sends.
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(17));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(21));
        
        Refresh_RLButtonObj();

    }

    protected override void OnHidePre()
    {
        UIMainProp.Inst.OnClickButton(false);
    }

    /// <summary>
    /// Undoes OnShow. It restores the game camera and the blood display, returns the head marker to
    /// the pool so a later show takes a fresh one, and unsubscribes both handlers.
    /// </summary>
    protected override void OnHide()
    {
        CameraManager.Inst.Switch_CameraView(CameraView.GameCamera);
        CameraManager.Inst.Reverse_Employ();
        UIProp.Inst.TempHideBloodTran(false);

        if (curRefugees_point != null)
        {
            UIProp.Inst.RecycleVertex((int)VertexPointType.CommonHeadPoint, curRefugees_point.gameObject);
            curRefugees_point = null;
        }
        
        GlobalNotifier.Detach(EventProp.UIEmployEvent.Name, Refresh_Notifyevent);
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, Notify_RefreshResEvent);
        
        if (isShowMain)
        {
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
        }
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(16));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(20));
    }

    #region Refresh data
    void Refresh_SingleGuy(string _name)
    {
        curGuyName = _name;
        AIRefugees _refugees = AIManager.Inst.Get_AIRefugeesWithName(_name);
        main_guy_name.text = _refugees.Name;
        // Each stat is scaled by 0.001 and then clamped to 0.4..1. Mood 250 gives 0.25 and
        // displays as 0.4, 700 displays as 0.7, and 1500 displays as full, so a bar never looks
        // empty.
        main_guy_happiness.value = Mathf.Clamp(_refugees.Mood * 0.001f, 0.4f, 1f);
        main_guy_healthness.value = Mathf.Clamp(_refugees.Fitness * 0.001f, 0.4f, 1f);
        main_guy_foodness.value = Mathf.Clamp(_refugees.FeedDegree * 0.001f, 0.4f, 1f);

        // Hides every icon first so icons from the previous refugee do not linger. It then enables
        // only this refugee's occupations by child name, and that name must equal the
        // EmployeeReader Icon string.
        for (int i = 0; i < main_guy_occupations.childCount; i++)
        {
            main_guy_occupations.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < _refugees.moccupations.Count; i++)
        {
            string _iconName = EmployeeReader.Lookup(_refugees.moccupations[i]).Icon;
            main_guy_occupations.Find(_iconName).gameObject.SetActive(true);
        }

        main_guy_hiredImg.gameObject.SetActive(false);

        curGuyResource = _refugees.Price;
        main_guy_hireBtn.interactable = MapManagerProp.Inst.IsExpendResources(curGuyResource);
        // The same price text goes to the main tab and to the options tab, so the options tab
        // needs no cost refresh of its own.
        main_guy_cost.text = opption_cost.text = PublicFunction.GetBigDateBrief(curGuyResource.ToString(), ",", false, 6);

        // Reuses the existing marker and moves it onto the new refugee instead of taking another
        // one from the pool.
        if (curRefugees_point == null)
        {
            curRefugees_point = UIProp.Inst.GetVertex((int)VertexPointType.CommonHeadPoint, _refugees.Tran);
        }
        else
        {
            UIProp.Inst.Get_NewVertexPos(this.curRefugees_point.gameObject, _refugees.Tran);
        }
    }

    /// <summary>
    /// Called by Notify_RefreshResEvent when resources change, so the button tracks the player's
    /// funds against the stored price.
    /// </summary>
    void Refresh_CouldHire()
    {
        DebugGame.Log("check uiemploy Refresh_CouldHire " + (MapManagerProp.Inst.IsExpendResources(curGuyResource)).ToString());
        main_guy_hireBtn.interactable = MapManagerProp.Inst.IsExpendResources(curGuyResource);
    }

    void Refresh_RLButtonObj()
    {
        // The arrows show whenever at least one refugee exists, including exactly one;
        // Click_SwitchBtn then leaves a lone refugee in place.
        var _emp = AIManager.Inst.RefugeesCount > 0;
        rBtnObj.SetActive(_emp);
        lBtnObj.SetActive(_emp);
    }

    void Refresh_Opptions()
    {
        AIRefugees _refugees = AIManager.Inst.Get_AIRefugeesWithName(curGuyName);
        // One row per occupation of the current refugee, and rows past moccupations.Count are
        // hidden. GetChild(i) below needs at least as many rows as occupations.
        for (int i = 0; i < opption_opptions.childCount; i++)
        {
            opption_opptions.GetChild(i).gameObject.SetActive(i < _refugees.moccupations.Count);
        }
        for (int i = 0; i < _refugees.moccupations.Count; i++)
        {
            int _workId = _refugees.moccupations[i];
            opption_opptions.GetChild(i).Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_occupationicon, EmployeeReader.Lookup(_workId).Icon ?? "", true);
            opption_opptions.GetChild(i).Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(_workId).Name);
            // Rows are reused each time the options tab opens. Without clearing, one click would
            // fire Click_ChooseBtn once for every past opening.
            opption_opptions.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();

            if (AIManager.Inst.GetWorkHumanNumber(_workId) < AIManager.Inst.GetHumanMax(_workId) && _workId == 6)
            {
                var hospitalRoom = MapManagerProp.Inst.GetHospitalRoom();
                if (hospitalRoom != null)
                {
                     var built = hospitalRoom.isBuildAchieve;
                }
            }
            DebugGame.Log($"拥有人数：{AIManager.Inst.GetWorkHumanNumber(_workId)}，最大人数：{AIManager.Inst.GetHumanMax(_workId)}；");
            // _workId is declared inside the loop, so each row's closure keeps its own id.
            opption_opptions.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_ChooseBtn(_workId);
            });
        }
    }

    /// <summary>
    /// State 0 refreshes by hour and, at hour 8, moves to the next refugee. State 1 refreshes by
    /// hour only. State 2 recycles and respawns the batch without an ad. The arrow buttons update
    /// for every event, including events of other types.
    /// </summary>
    void Refresh_Notifyevent(NotifyEvent _notifyEvent)
    {
        switch (_notifyEvent)
        {
            case EventProp.UIEmployEvent e:
                switch (e.state)
                {
                    case 0:
                        Refresh_TimeNotify();
                        if (TimeManager.Inst.H == 8)
                        {
                            Click_SwitchBtn(true);
                        }
                        break;
                    case 1:
                        Refresh_TimeNotify();
                        break;
                    case 2:
                        RefreshRefugees();
                        break;
                }
                break;
        }
        
        Refresh_RLButtonObj();
    }

    void Notify_RefreshResEvent(NotifyEvent _notifyEvent)
    {
        EventProp.Refresh_UIMain2Event _e = _notifyEvent as EventProp.Refresh_UIMain2Event;
        // Only state 0 re-checks whether the shown refugee is affordable; other states are
        // ignored.
        if (_e != null && _e.state == 0)
        {
            Refresh_CouldHire();//更新是否有足够的钱支付是否可以继续雇佣
        }
    }

    /// <summary>
    /// Fires once. It restores this panel after UIHelp reports it closed, then detaches so later
    /// help closes do not reactivate it.
    /// </summary>
    void Notify_UIHelpHideEvent(NotifyEvent _notifyEvent)
    {
        EventProp.UIHelpHideEvent _e = _notifyEvent as EventProp.UIHelpHideEvent;
        if (_e != null)
        {
            gameObject.SetActive(true);
            GlobalNotifier.Detach(EventProp.UIHelpHideEvent.Name, Notify_UIHelpHideEvent);
        }
    }

    /// <summary>
    /// Hours 8 to 17 with refugees: main tab plus both refresh buttons. Same hours without
    /// refugees: promotion tab, with only the double-refresh button visible. Any other hour:
    /// promotion tab without its button, both refresh buttons hidden, appoint tabs closed and the
    /// head marker returned.
    /// </summary>
    void Refresh_TimeNotify()
    {
        DebugGame.Log("check Refresh_TimeNotify " + (TimeManager.Inst.H).ToString());
        int _h = TimeManager.Inst.H;
        if (_h >= 8 && _h < 18)
        {
            promotion_boardBtn.gameObject.SetActive(true);
            if (AIManager.Inst.RefugeesCount > 0)
            {
                mainTab.SetActive(true);
                promotionTab.gameObject.SetActive(false);
                title_refreshrefugees.gameObject.SetActive(true);
                title_refreshrefugees.interactable = true;
                title_DRefreshrefugees.gameObject.SetActive(true);
                title_DRefreshrefugees.interactable = true;
            }
            else
            {
                DebugGame.Log("check uiemploy Refresh_TimeNotify " + ((_h < 17 || (_h == 17 && TimeManager.Inst.M < 30))).ToString() + " : " + ReadWrite.Inst.DayNum.Read().ToString() + " : ");

                // Refresh is allowed before 17:30, but on day 0 only before 16:00. Day 0 at 15:40:
                // 15 < 17 and 15 < 16, so enabled. Day 0 at 16:20: the first part holds, but
                // DayNum is 0 and 16 is not below 16, so disabled. Any day at 17:45: disabled.
                if ((_h < 17 || (_h == 17 && TimeManager.Inst.M < 30)) && (ReadWrite.Inst.DayNum.Read() != 0 || _h < 16))
                {
                    mainTab.SetActive(false);
                    promotionTab.gameObject.SetActive(true);
                    
                    title_refreshrefugees.interactable = true;
                    title_DRefreshrefugees.interactable = true;
                }
                else
                {
                    mainTab.SetActive(false);
                    promotionTab.gameObject.SetActive(true);

                    title_refreshrefugees.interactable = false;
                    title_DRefreshrefugees.interactable = false;
                }
                // Without refugees the single refresh button is hidden and only the double one
                // stays visible, enabled or not as set above.
                title_refreshrefugees.gameObject.SetActive(false);
                title_DRefreshrefugees.gameObject.SetActive(true);
            }
        }
        else
        {
            mainTab.SetActive(false);
            promotionTab.gameObject.SetActive(true);
            promotion_boardBtn.gameObject.SetActive(false);
            
            title_refreshrefugees.interactable = false;
            title_refreshrefugees.gameObject.SetActive(false);
            title_DRefreshrefugees.interactable = false;
            title_DRefreshrefugees.gameObject.SetActive(false);

            appointTab.gameObject.SetActive(false);
            appointTab_Shift.gameObject.SetActive(false);
            
            if (curRefugees_point != null)
            {
                UIProp.Inst.RecycleVertex((int)VertexPointType.CommonHeadPoint, curRefugees_point.gameObject);
                curRefugees_point = null;
            }
        }
    }

    /// <summary>
    /// Fills the two appoint lists with tower rows from GetAllAITower(false, false): list 0 goes
    /// into content1 and list 1 into content2. Each list is walked from last to first, so the last
    /// tower is listed on top. Clicking a row hires at once through Click_ChooseTower.
    /// </summary>
    void Refresh_TowerAppointTab()
    {
        appoint_title1.text = UIMainProp.Inst.GetLanguage(26);
        appoint_title2.text = UIMainProp.Inst.GetLanguage(27);

        // Destroy is deferred to the end of the frame, so children keep their indices during this
        // loop. The new rows are added after the old ones, which disappear at frame end.
        for (int i = 0; i < appoint_content1.childCount; i++)
        {
            Destroy(appoint_content1.GetChild(i).gameObject);
        }
        List<AITower>[] _allAITower = MapManagerProp.Inst.GetAllAITower(false, false);//0-观景塔，1-哨塔
        for (int i = _allAITower[0].Count - 1; i >= 0; i--)
        {
            Transform _towerObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;
            _towerObj.SetParent(appoint_content1, false);
            _towerObj.Find("on").gameObject.SetActive(false);

            AITower _tower = _allAITower[0][i];
            int _id = _tower.ID;
            _towerObj.name = _id.ToString();

            TRoomcontent _roomContent = TRoomcontentReader.Lookup(_id);
            // Resources2 must parse as an integer, or int.Parse throws and the tab build stops
            // here.
            _towerObj.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(_roomContent.Resources2));
            _towerObj.Find("index").GetComponent<MultiText>().text = MapManagerProp.Inst.GetTowerIndex(_roomContent.Facid).ToString();
            
            _towerObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_ChooseTower(_towerObj, _tower);
            });
        }
        for (int i = 0; i < appoint_content2.childCount; i++)
        {
            Destroy(appoint_content2.GetChild(i).gameObject);
        }
        for (int i = _allAITower[1].Count - 1; i >= 0; i--)
        {
            Transform _towerObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;
            _towerObj.SetParent(appoint_content2, false);
            _towerObj.Find("on").gameObject.SetActive(false);
            AITower _tower = _allAITower[1][i];
            int _id = _tower.ID;
            _towerObj.name = _id.ToString();

            TRoomcontent _roomContent = TRoomcontentReader.Lookup(_id);
            _towerObj.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(_roomContent.Resources2));
            _towerObj.Find("index").GetComponent<MultiText>().text = (MapManagerProp.Inst.GetTowerIndex(_roomContent.Facid)).ToString();
            
            _towerObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_ChooseTower(_towerObj, _tower);
            });
        }

        appointTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the same way as the tower tab but for exploration equipment, in forward order. The
    /// index label subtracts a fixed offset from Facid for each list, so a Facid of 45 in list 1
    /// shows 2.
    /// </summary>
    void Refresh_AIEmployAppointTab()
    {
        appoint_title1.text = UIMainProp.Inst.GetLanguage(12);
        appoint_title2.text = UIMainProp.Inst.GetLanguage(12);

        for (int i = 0; i < appoint_content1.childCount; i++)
        {
            Destroy(appoint_content1.GetChild(i).gameObject);
        }
        List<AIExplorationEquipment>[] _allAIExplorationEquipment = MapManagerProp.Inst.GetAllAIExplorationEquipment();//0-滑坡，1-横跨
        for (int i = 0; i < _allAIExplorationEquipment[0].Count; i++)
        {
            Transform _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;
            _obj.SetParent(appoint_content1, false);
            _obj.Find("on").gameObject.SetActive(false);

            AIExplorationEquipment _exploration = _allAIExplorationEquipment[0][i];
            int _id = _exploration.ID;
            _obj.name = _id.ToString();
            TRoomcontent _roomContent = TRoomcontentReader.Lookup(_id);
            _obj.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(_roomContent.Resources2));
            _obj.Find("index").GetComponent<MultiText>().text = (_roomContent.Facid - 32).ToString();
            
            _obj.GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_ChooseExplore(_obj, _exploration);
            });
        }
        for (int i = 0; i < appoint_content2.childCount; i++)
        {
            Destroy(appoint_content2.GetChild(i).gameObject);
        }

        // List 1 may be null and is then treated as empty below; list 0 is used without a null
        // check.
        if (_allAIExplorationEquipment[1] != null)
        {
            for (int i = 0; i < _allAIExplorationEquipment[1].Count; i++)
            {
                Transform _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_employ, "tower").transform;
                _obj.SetParent(appoint_content2, false);
                _obj.Find("on").gameObject.SetActive(false);

                AIExplorationEquipment _exploration = _allAIExplorationEquipment[1][i];
                int _id = _exploration.ID;
                _obj.name = _id.ToString();
                TRoomcontent _roomContent = TRoomcontentReader.Lookup(_id);
                _obj.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(_roomContent.Resources2));
                _obj.Find("index").GetComponent<MultiText>().text = (_roomContent.Facid - 43).ToString();
                
                _obj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Click_ChooseExplore(_obj, _exploration);
                });
            }
        }

        bool _v = false;
        if (_allAIExplorationEquipment[1] != null)
        {
            _v = _allAIExplorationEquipment[1].Count == 0;
        }
        else
        {
            _v = true;
        }

        // When both lists are empty, hint 10038 shows and the tab stays closed; Click_ChooseBtn
        // still closes the options tab afterwards.
        if (_allAIExplorationEquipment[0].Count == 0 && _v)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent((int)NotificationType.Fail, UIMainProp.Inst.GetLanguage(10038)));
        }
        else
        {
            appointTab.gameObject.SetActive(true);
        }
    }

    void Refresh_HelpRed()
    {
        // The dot shows until the help data for uiemploy slot 0 reads true.
        helpRed.SetActive(!GameProp.Inst.Get_HelpData(HelpTypeEnum.uiemploy, 0));
    }
      #endregion

    #region Click event
    /// <summary>
    /// Hides the panel by deactivating its GameObject directly rather than through UIManager.Hide,
    /// and subscribes Notify_UIHelpHideEvent to bring it back. UIHelp receives "UIEmploy" as its
    /// parameter.
    /// </summary>
    void Click_TipBtn()
    {
        UIManager.Show<UIHelp>("UIEmploy");
        GlobalNotifier.Attach(EventProp.UIHelpHideEvent.Name, Notify_UIHelpHideEvent);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// With zero refugees it runs the hour-based refresh and returns the marker. With one, it
    /// reloads only if that refugee differs from the current one. With more, Get_AIRefugeesNext
    /// picks the neighbour of curGuyName in the direction _isRight gives.
    /// </summary>
    void Click_SwitchBtn(bool _isRight = false)
    {
        if (AIManager.Inst.RefugeesCount == 0)
        {
            Refresh_TimeNotify();
            if (curRefugees_point != null)
            {
                UIProp.Inst.RecycleVertex((int)VertexPointType.CommonHeadPoint, curRefugees_point.gameObject);
                curRefugees_point = null;
            }
        }
        else if (AIManager.Inst.RefugeesCount == 1)
        {
            string _name = AIManager.Inst.Get_OneAIRefugees();
            if (curGuyName != _name)
            {
                Refresh_SingleGuy(_name);
            }
        }
        else
        {
            AIRefugees _refugees = AIManager.Inst.Get_AIRefugeesNext(curGuyName, _isRight);
            Refresh_SingleGuy(_refugees.NameIDStr);
        }

    }

    void Click_BroadcastBtn(bool _isRefresh = false)
    {
        CallBack_BroadcastBtn(_isRefresh);
    }

    void CallBack_BroadcastBtn(bool _isRefresh = false)
    {
        // GetRandomRefugessPos(5) must return at least five positions, since the loop indexes 0 to
        // 4 without a count check.
        List<Vector3> _posList = AIManager.Inst.GetRandomRefugessPos(5);
        for (int i = 0; i < 5; i++)
        {
            AIManager.Inst.CreatAIRefugees(_posList[i], _isRefresh);
        }
        AIManager.Inst.SetAIRefugessJson(true);

        // RefreshResEvent(12) is sent only if refugees exist and HumanNum is below
        // Get_AllDormitory.
        if (AIManager.Inst.RefugeesCount > 0 && AIManager.Inst.HumanNum < AIManager.Inst.Get_AllDormitory())
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(12));
        }//住房上限
        // Re-shows this panel with one refugee's name, so OnShow loads the main tab for it.
        UIManager.Show<UIEmploy>(new object[] { AIManager.Inst.Get_OneAIRefugees() });
    }

    void Click_HireBtn()
    {
        opptionsTab.gameObject.SetActive(true);
        Refresh_Opptions();

    }

    /// <summary>
    /// Two gates come first: GetWorkHumanNumber must be below GetHumanMax (else hint 10038), then
    /// IsMaxNumberProfessional must be false (else hint 10039). Either failure returns before
    /// anything else runs. Ids a7 and a1 open the tower or exploration list, 6 and 5 open the shift
    /// picker, and any other id hires at once.
    /// </summary>
    void Click_ChooseBtn(int _workId)
    {
        bool _isEmptyRoom = AIManager.Inst.GetWorkHumanNumber(_workId) < AIManager.Inst.GetHumanMax(_workId);
        DebugGame.LogError($"拥有人数：{AIManager.Inst.GetWorkHumanNumber(_workId)}，最大人数：{AIManager.Inst.GetHumanMax(_workId)}；");
        if (!_isEmptyRoom)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent((int)NotificationType.Fail, UIMainProp.Inst.GetLanguage(10038)));
            return;
        }
        bool _isFull = AIManager.Inst.IsMaxNumberProfessional((EmployeeType)_workId);//是否满员
        if (_isFull)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent((int)NotificationType.Fail, UIMainProp.Inst.GetLanguage(10039)));
            return;
        }
        else
        {
            if (_workId == (int)EmployeeType.a7)//哨兵
            {
                Refresh_TowerAppointTab();
            }
            else if (_workId == (int)EmployeeType.a1)//侦察兵
            {
                Refresh_AIEmployAppointTab();
            }
            else if (_workId == 6 || _workId == 5)//医生 食堂
            {
                curchooseId = _workId;
                appointTab_Shift.gameObject.SetActive(true);
            }
            else
            {
                AIManager.Inst.HireHuman(curGuyResource, curGuyName, _workId);
            }
        }
        DebugGame.Log("check employ RefugeesCount " + AIManager.Inst.RefugeesCount.ToString());
        // Only direct hires advance here. Ids 7, 1, 6 and 5 wait for the sub-tab handlers, which
        // call Callback_AfterHire after their own HireHuman. RefugeesCount is read after the hire,
        // so when none are left the panel falls back to the hour-based layout.
        if (AIManager.Inst.RefugeesCount >= 1)
        {
            if (_workId != 7 && _workId != 1 && _workId != 6 && _workId != 5)
            {
                Callback_AfterHire();
            }
        }
        else
        {
            Refresh_TimeNotify();
        }

        opptionsTab.gameObject.SetActive(false);

        // Records that hiring happened, both in map data (which is then saved) and in
        // ReadWrite.HasHired. This also runs when a branch only opened a sub-tab.
        MapManagerProp.Inst.GetAttribute().hashired = 1;
        MapManagerProp.Inst.WriteMapDateJson();
        ReadWrite.Inst.HasHired.Write(1);
        
        // Completes guide timeline 19 once; later hires find it already checked and skip it.
        if (!GuideProp.Inst.Check_Timeline(19))
        {
            GuideProp.Inst.Add_Timeline_OnOver(19);
        }
    }

    void Click_RefreshRefugees()
    {
        // Point 119 is logged when the respawn is requested, and 758 only inside the ad callback.
        SDKManager.inst.BuryThePoint(119);
        SDKManager.inst.ShowVideoAD(() =>
        {
            // All refugees are recycled before broadcasting, so the new batch of five replaces the
            // old one rather than adding to it.
            AIManager.Inst.RecycleAllRefugess(true);
            Click_BroadcastBtn(true);
            SDKManager.inst.BuryThePoint(758);
        });
    }
    /// <summary>
    /// The same respawn without the ad or analytics points; UIEmployEvent state 2 uses it.
    /// </summary>
    void RefreshRefugees()
    {
        AIManager.Inst.RecycleAllRefugess(true);
        Click_BroadcastBtn(true);
    }
    void Click_ChooseTower(Transform _choosenTowerObj, AITower _choosenTower)
    {
        choosenTowerObj = _choosenTowerObj;
        choosenTower = _choosenTower;
        Click_AppointBtn();
    }

    void Click_AppointBtn()
    {
        // The chosen tower is stored before the HireHuman call, so it is in place when the hire
        // runs; Click_AppointExploreBtn follows the same order with ExplorationEquipment.
        MapManagerProp.Inst.PrePartrolTower = choosenTower;
        AIManager.Inst.HireHuman(curGuyResource, curGuyName, (int)EmployeeType.a7);

        appointTab.gameObject.SetActive(false);
        Callback_AfterHire();
    }

    void Click_ChooseExplore(Transform _choosenExploreObj, AIExplorationEquipment _choosenExplore)
    {
        choosenExplorationObj = _choosenExploreObj;
        choosenExploration = _choosenExplore;
        Click_AppointExploreBtn();
    }

    void Click_AppointExploreBtn()
    {
        MapManagerProp.Inst.ExplorationEquipment = choosenExploration;
        AIManager.Inst.HireHuman(curGuyResource, curGuyName, (int)EmployeeType.a1);

        appointTab.gameObject.SetActive(false);
        Callback_AfterHire();
    }

    void Click_DistributeShift(bool _isDay)
    {
        // GetHumanMaximumPos's result is indexed 0 for the day button and 1 for the night button.
        // A false slot shows hint 5118 and nothing is hired.
        if (AIManager.Inst.GetHumanMaximumPos((EmployeeType)curchooseId)[_isDay ? 0 : 1])
        {
            // isPreNight is true for the night button and is set before the HireHuman call.
            AIManager.Inst.isPreNight = _isDay ? false : true;
            AIManager.Inst.HireHuman(curGuyResource, curGuyName, curchooseId);

            appointTab.gameObject.SetActive(false);
            appointTab_Shift.gameObject.SetActive(false);
            Callback_AfterHire();
        }
        else
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent((int)NotificationType.Fail, UIMainProp.Inst.GetLanguage(5118)));
        }
    }

    /// <summary>
    /// Moves to the next refugee, or to the hour-based layout when none remain, and then updates
    /// the arrows.
    /// </summary>
    void Callback_AfterHire()
    {
        Click_SwitchBtn(true);
        Refresh_RLButtonObj();
    }

    /// <summary>
    /// Fills and places the tooltip. With isattr true, _id is an AttributesReader id; with false,
    /// it is an index into occupation_icons.
    /// </summary>
    void Hold_IconShow(RectTransform _iconRect,int _id,bool isattr = true)
    {
        int _language = 1;
        int _attrlanguage = 1;
        if (isattr)
        {
            _language = AttributesReader.Lookup(_id).descId;
            _attrlanguage = AttributesReader.Lookup(_id).attrTextId;
        }
        else
        {
            
                DebugGame.Log("check uiemploy Hold_IconShow " + _id.ToString());
                _language = EmployeeReader.Lookup(occupation_icons[_id]).Description;
                _attrlanguage = EmployeeReader.Lookup(occupation_icons[_id]).Name;
                
        }

        MultiText _Text = IconShowTab.Find("bag/back/desc")
            .GetComponent<MultiText>();
        string _str = UIMainProp.Inst.GetLanguage(_language);
        
        _Text.text = _str;
        // Horizontal position of the icon on screen: -1 at the left edge, 0 at the centre and 1 at
        // the right edge.
        float _pre = (UIManager.UICamera.WorldToScreenPoint(_iconRect.position).x - (Screen.width / 2f))/(Screen.width/2f);
     
        _Text.text = PublicFunction.SmartWrap(_str, 2);
        IconShowTab.Find("bag/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_attrlanguage);
        
        // Shifts the tooltip toward the centre by 2 times _pre squared, in world units. An icon a
        // quarter of the way across gives _pre -0.5 and an offset of +0.5; at three quarters, _pre
        // is 0.5 and the offset is -0.5; at the centre there is no shift. The 0.6 lifts the
        // tooltip above the icon.
        float _dot = _pre<0 ? 2f: -2f;
        float _widthValue = _dot * Mathf.Pow(_pre, 2);
        
        IconShowTab.Find("bag").GetComponent<RectTransform>().position = _iconRect.position + new Vector3(_widthValue,0.6f,0);;
        IconShowTab.gameObject.SetActive(true);
    }
    #endregion
}
