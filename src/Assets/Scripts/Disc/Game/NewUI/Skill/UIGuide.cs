/*
 * Runs an on-screen tutorial overlay that is driven by Guide records. OnShow reads the record's
 * Type and opens the matching tab: a dialog, a masked click on a button in another panel, a list
 * of choices, or a free-standing button placed over the 3D scene. It then applies extra steps
 * keyed to the record's ID. When a dialog ends or a target is clicked, the callbacks hide the
 * overlay pieces through TempHide and either resume the timeline director or exit the guide.
 * Between OnAttach and OnHide, UIGuideEvent notifications reach Notify_Refresh, whose numbered
 * states refresh dialog text, toggle masks and move the guide hand. click_TargetBtn, curGuideMask
 * and click_GuideId carry state from one guide step to its callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CYVEREX.DiteScrpts.Dev;

/// <summary>
/// Overrides the UIBase hooks OnLoad, OnShow, OnHide and OnAttach. All child references are
/// resolved once in OnLoad, and the show and callback paths rely on them being set.
/// </summary>
public class UIGuide : UIBase
{
    /// <summary>
    /// Dialog tab pieces. The two name labels sit under texttab/1 and texttab/2, and
    /// Refresh_DialogIconPos shows only one of them depending on which side the speaker icon is on.
    /// </summary>
    private GameObject dialogTab;
    private MultiText dialogTab_name;
    private MultiText dialogTab_name2;
    private MultiText dialogTab_text;
    private Image dialogTab_icon;
    /// <summary>
    /// Dark mask behind the dialog. It is turned on only for Click_Choose guides and is switched
    /// off again by TempHide.
    /// </summary>
    private GameObject dialogTab_mask;
    private GameObject dialog_overTag;

    /// <summary>
    /// Click tab pieces. clickTab_hand is the hand that the DoTweenManager tweens move around.
    /// clickTab_clcikhand is placed directly on the target. clickTab_click is a movable button that
    /// only Click_3d guides use.
    /// </summary>
    private GameObject clickTab;
    private GameObject clickTab_hand;
    private GameObject clickTab_clcikhand;
    /// <summary>
    /// GuideMask found at the root child "back", not inside ClickTab. SetRect cuts the mask around
    /// a target, and OriginRect restores it.
    /// </summary>
    private GuideMask clickTab_guidemask;
    public Button clickTab_click;

    private GameObject chooseTab;
    /// <summary>
    /// Content transform whose existing children are reused as choice buttons. Their count caps how
    /// many choices a Click_Choose guide can show.
    /// </summary>
    private Transform chooseTab_bag;

    /// <summary>
    /// Tip panels. tipTab shows a shared prompt for the close-button steps, and the numbered tabs
    /// are used by specific guide ID groups: tiptab2 by 1306, tiptab3 by the 28xx dialogs,
    /// tiptab_35 by the 35xx steps and tiptab_39 by 3901.
    /// </summary>
    private GameObject tipTab;
    private MultiText tipTab_tiptext;
    private GameObject tiptab2;
    private GameObject tiptab3;
    private GameObject tiptab_35;
    private GameObject tiptab_39;

    private GameObject guide_movetrack;
    private Transform maskback;
    private bool isHideUIMain2;
    /// <summary>
    /// Overlay that is shown while the 1313 and 3124 hand tweens run. The tween callback, dialog
    /// 1303 and TempHide hide it.
    /// </summary>
    private GameObject guide1313;
    /// <summary>
    /// Vertex obtained for guide 3901 on the first hero card. CallBack_Click_3901 recycles it, so
    /// it must be set before that callback runs.
    /// </summary>
    private Transform guide39_point;
    /// <summary>
    /// For guide 504 the real car object is hidden and a shader-swapped clone is shown in its
    /// place. On click the clone is destroyed and the real car is shown again.
    /// </summary>
    private GameObject showCar;
    private GameObject showCarBack;
    /// <summary>
    /// The single mask under GuideMaskTab that is currently visible. Every path that shows a new
    /// mask first hides the one stored here.
    /// </summary>
    private Transform curGuideMask;

    /// <summary>
    /// The button that received CallBack_Click for the current Click guide. Click callbacks use it
    /// to remove their own listener, and most of them set it back to null. Notify state 13 expects
    /// it to still be set.
    /// </summary>
    private Button click_TargetBtn;
    /// <summary>
    /// ID of the active Click_3d guide, read by CallBack_Click3D and reset to 0 by it.
    /// </summary>
    private int click_GuideId;
    /// <summary>
    /// Places the guide panel on the Loading layer.
    /// </summary>
    public override UILayer Layer
    {
        get
        {
            return UILayer.Loading;
        }
    }

    /// <summary>
    /// Resolves every child by a fixed hierarchy path and starts each tab inactive. A missing path
    /// makes Transform.Find return null, and the following .gameObject or GetComponent call then
    /// throws, so these paths must match the prefab.
    /// </summary>
    protected override void OnLoad()
    {
        this.dialogTab = base.transform.Find("DialogTab").gameObject;
        this.dialogTab_name = this.dialogTab.transform.Find("dialog/texttab/1/name").GetComponent<MultiText>();
        this.dialogTab_name2 = this.dialogTab.transform.Find("dialog/texttab/2/name").GetComponent<MultiText>();
        this.dialogTab_text = this.dialogTab.transform.Find("dialog/texttab/text").GetComponent<MultiText>();
        this.dialogTab_icon = this.dialogTab.transform.Find("dialog/icon").GetComponent<Image>();
        this.dialogTab_mask = this.dialogTab.transform.Find("mask").gameObject;
        // The "over" child of the dialog tab is handed to GuideManager instead of being kept in a
        // field here.
        GuideManager.Inst.Set_UIOvertag(this.dialogTab.transform.Find("over").gameObject);
        this.dialogTab_mask.SetActive(false);
        this.dialogTab.SetActive(false);

        this.clickTab = base.transform.Find("ClickTab").gameObject;
        this.clickTab_hand = this.clickTab.transform.Find("guidehand").gameObject;
        this.clickTab_clcikhand = this.clickTab.transform.Find("Uefinger").gameObject;
        this.clickTab_guidemask = base.transform.Find("back").GetComponent<GuideMask>();
        this.clickTab_click = this.clickTab.transform.Find("click").GetComponent<Button>();
        this.clickTab.SetActive(false);
        this.clickTab_hand.SetActive(false);
        this.clickTab_clcikhand.SetActive(false);
        this.clickTab_click.gameObject.SetActive(false);

        this.chooseTab = base.transform.Find("ChooseTab").gameObject;
        // The bag is looked up from the panel root, not from chooseTab, so the full path has to
        // include ChooseTab.
        this.chooseTab_bag = base.transform.Find("ChooseTab/choosemain/bag/Viewport/Content");
        this.chooseTab.SetActive(false);

        this.tipTab = base.transform.Find("TipTab").gameObject;
        this.tipTab_tiptext = this.tipTab.transform.Find("tipText").GetComponent<MultiText>();
        this.tiptab2 = base.transform.Find("TipTab2").gameObject;
        this.tiptab2.gameObject.SetActive(false);
        this.tiptab3 = base.transform.Find("TipTab3").gameObject;
        this.tiptab3.gameObject.SetActive(false);
        this.tiptab_35 = base.transform.Find("TipTab_35").gameObject;
        this.tiptab_35.gameObject.SetActive(false);
        this.tiptab_39 = base.transform.Find("TipTab_39").gameObject;
        this.tiptab_39.gameObject.SetActive(false);
        this.tipTab.SetActive(false);

        // Skip button. While timeline 7 is current it runs the 702 camera tween instead of exiting
        // the guide. OnShow decides whether the button is visible at all.
        base.transform.Find("skipBtn").GetComponent<Button>().onClick.AddListener(delegate () 
        {
            if (GuideProp.Inst.CurTimeLineId == 7)
            {
                DoTweenManager.Inst.CameraMoveTween_Guide_702();
            }
            else
            {
                GuideManager.Inst.ExitGuide();
            }
        });

        guide_movetrack = transform.Find("ClickTab/guide_moveTrack").gameObject;
        guide_movetrack.SetActive(false);
        maskback = transform.Find("back2");
        // All seven mask buttons under GuideMaskTab route to Guide_ClickTips_35, which only posts
        // a hint message. Taps on the masked area therefore show a hint rather than passing
        // through.
        transform.Find("GuideMaskTab/3503").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));
        transform.Find("GuideMaskTab/3503/1306_2 (1)").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));
        transform.Find("GuideMaskTab/3505").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));
        transform.Find("GuideMaskTab/3505/1306_2 (1)").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));
        transform.Find("GuideMaskTab/3506").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));
        transform.Find("GuideMaskTab/3507").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));
        transform.Find("GuideMaskTab/3501").GetComponent<Button>().onClick.AddListener(new UnityAction(this.Guide_ClickTips_35));

        guide1313 = transform.Find("OtherTab/Guide1313").gameObject;
        // The welcome panel is hidden when the guide panel first loads.
        UIManager.Hide<UIWelcome>();
    }

    private void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnFixedUpdate()
    {
       
    }

    /// <summary>
    /// Entry point for every guide step. paramObjects must not be null, because .Length is read
    /// before any check. If the first entry is not a Guide, only the OnClickButton(true) call runs.
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        // Paired with OnHide, which calls OnClickButton(false) unless UITechnology is open.
        UIMainProp.Inst.OnClickButton(true);
        if(paramObjects.Length > 0)
        {
            Guide _guide = paramObjects[0] as Guide;
            if (_guide != null)
            {
                DebugGame.Log("check guide OnShow" + _guide?.ToString() + ":" + _guide.ID + ":" + (GuideType)_guide.Type);
                // The skip button is shown only for Type 2 guides on timelines 4, 5 or 6. For
                // example, a Type 2 step on timeline 5 shows it, while one on timeline 7 hides it.
                base.transform.Find("skipBtn").gameObject.SetActive(_guide.Type == 2 && (_guide.Timeline == 4 || _guide.Timeline == 5 || _guide.Timeline == 6));

                switch ((GuideType)_guide.Type)
                {
                    // Animated-people guides return at once and leave every tab as it was.
                    case GuideType.Ani_People:
                        return;
                    case GuideType.Dialog:
                        this.dialogTab.gameObject.SetActive(true);
                        // TextShow is added the first time a dialog runs and reused afterwards.
                        // OnBorn plays the language lines from Dialog_StartId to Dialog_EndId and
                        // then calls Callback_DialogOver with this guide's ID.
                        TextShow _textShow = this.dialogTab_text.GetComponent<TextShow>();
                        if (_textShow == null)
                        {
                            _textShow = this.dialogTab_text.gameObject.AddComponent<TextShow>();
                        }
                        _textShow.OnBorn(_guide.Dialog_StartId, _guide.Dialog_EndId, delegate ()
                        {
                            Callback_DialogOver(_guide.ID);
                        });
                        // Extra per-ID steps that run after the dialog has started. Each case only
                        // adjusts other panels or guide flags.
                        switch (_guide.ID)
                        {
                            case 505:
                            case 1806:
                            case 2817:
                                if (UIManager.GetTranOpen<UIRoom>())
                                {
                                    UIManager.Hide<UIRoom>();
                                }
                                tiptab3.gameObject.SetActive(false);
                                break;
                            // For these IDs the dialog tab is hidden again and the start line
                            // appears in TipTab3 instead. The dialog-over callback is scheduled
                            // 0.1 seconds later rather than waiting on the text.
                            case 2801 or 2804 or 2811 or 2814:
                                dialogTab.gameObject.SetActive(false);
                                tiptab3.gameObject.SetActive(true);
                                tiptab3.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_guide.Dialog_StartId);
                                DoTweenManager.Inst.DelayFunction(0.1f, delegate ()
                                {
                                    Callback_DialogOver(_guide.ID);
                                });
                                break;
                            case 2806:
                                tiptab3.gameObject.SetActive(false);
                                break;
                            case 1721:
                                // Marks timeline 17 as finished, posts the new-player gift request
                                // with "60", and flags the shop guide as over.
                                GuideProp.Inst.Add_Timeline_OnOver(17);
                                DateHandle.Inst.PostStartNewPlayerGift("60", null);
                                ShopProp.Inst.IsGuideOver = true;
                                break;
                            // 2108, 2115 and 2117 clear IsGuide2107, which notify states 10 and
                            // the 2115 dialog-over path set. Each of them also hides the overlay
                            // that Guide_2107, Guide_2114 or Guide_2116 opened.
                            case 2108:
                                GuideManager.Inst.IsGuide2107 = false;
                                Guide_2107(false);
                                break;
                            case 2115:
                                GuideManager.Inst.IsGuide2107 = false;
                                transform.Find("OtherTab/Guide2114").gameObject.SetActive(false);
                                break;
                            case 2117:
                                GuideManager.Inst.IsGuide2107 = false;
                                Guide_2116(false);
                                break;
                            case 2611:
                                if (UIManager.GetTranOpen<UIRoom>())
                                {
                                    UIManager.Hide<UIRoom>();
                                }
                                if (UIManager.GetTranOpen<UIProsperityUp>())
                                {
                                    UIManager.Hide<UIProsperityUp>();
                                }
                                break;
                            case 1303:
                                guide1313.SetActive(false);
                                break;
                            case 3108:
                            case 3113:
                            case 3117:
                                // Makes sure the temp camp room is open so the lines that follow
                                // can refer to it.
                                if (!UIManager.GetTranOpen<UITempCampRoom>())
                                {
                                    UIManager.Show<UITempCampRoom>();
                                }
                                break;
                            case 3121:
                                if (!UIManager.GetTranOpen<UITempCampMain>())
                                {
                                    UIManager.Show<UITempCampMain>();
                                }
                                if (UIManager.GetTranOpen<UITempCampRoom>())
                                {
                                    UIManager.Hide<UITempCampRoom>();
                                }
                                break;
                            case 3504:
                                // Suspends the temp camp. Callback_DialogOver for 3504 calls
                                // SuspendedEnd, so the pause lasts exactly as long as this dialog.
                                TempCampManage.Inst.SuspendedStart();
                                break;
                        }
                        break;
                    // Click guides highlight a button in another panel. The steps are: build the
                    // button path, look it up in the named panel, hook a click callback, cut the
                    // mask, and place the hand.
                    case GuideType.Click:
                        this.clickTab.SetActive(true);
                        string _uiName = _guide.Click_UIName;
                        string _btnPath = _guide.Click_BtnPath;
                        // A Click_HandPos of 0 means no pointing finger is shown on the target.
                        bool _isHandLook = _guide.Click_HandPos != 0;
                        Translate_Dir(_guide.Click_HandPos);
                        // Some button paths depend on runtime list contents. The name of the first
                        // child of a scroll content is put into the path, through string.Format's
                        // {0} or by replacing "8".
                        switch (_guide.ID)
                        {
                            case 1414:
                                string _textstr = "1";
                                if (UIManager.GetTranOpen<UIRoom>())
                                {
                                    _textstr = UIManager.GetTran<UIRoom>("ChipObjTab/RoomContent/bag/Scroll View/Viewport/Content").GetChild(0).name;
                                }
                                // Example: with a path ".../Content/{0}/Btn" and a first chip
                                // named "12", the result is ".../Content/12/Btn". If UIRoom is
                                // closed, the default "1" is used.
                                _btnPath = string.Format(_btnPath, _textstr);
                                DebugGame.Log("check guide 部分按钮无法直接确定路径 " + _btnPath + " : " + _textstr);
                                break;
                            case 1715:
                                string _textstr_1715 = "8";
                                if (UIManager.GetTranOpen<UIRoom>())
                                {
                                    _textstr_1715 = UIManager.GetTran<UIRoom>("CardObjTab/Main/CardContent/bag/Scroll View/Viewport/Content").GetChild(0).name;
                                }
                                // Replace changes every "8" in the path, not only the placeholder
                                // segment, so the configured path must contain no other 8.
                                _btnPath = _btnPath.Replace("8", _textstr_1715);
                                break;
                            case 1718:
                                string _textstr_1718 = "8";
                                if(UIManager.GetTranOpen<UICard>())
                                {
                                    _textstr_1718 = UIManager.GetTran<UICard>("MainTab/Scroll View/Viewport/Content/CardContentO").GetChild(0).name;
                                }
                                _btnPath = string.Format(_btnPath, _textstr_1718);
                                break;
                            case 3119:
                                Transform _tsb = UIManager.GetTran<UITempCampRoom>("CardTab/Scroll View/Viewport/Content");
                                if (_tsb != null)
                                {
                                    _btnPath = _btnPath.Replace("8", _tsb.GetChild(0).gameObject.name);
                                }
                                break;
                            case 3901:
                                Transform _cardTsl = UIManager.GetTran<UICheckpoint>("MainTab/Game/HeroBag/Scroll View/Viewport/Content");
                                if(_cardTsl != null)
                                {
                                    _btnPath = string.Format(_btnPath, _cardTsl.GetChild(0).gameObject.name);
                                }
                                break;

                        }

                        // Maps the configured UI name to its panel type. The match is exact and
                        // case-sensitive. An unknown name leaves _targetRt null, which skips the
                        // listener, mask and hand setup below.
                        RectTransform _targetRt = null;
                        switch (_uiName)
                        {
                            case "UIMain2":
                                _targetRt = UIManager.GetTran<UIMain2>(_btnPath).GetComponent<RectTransform>();
                                // When the lookup for the home button path gives back the UIMain2
                                // root itself, the path under selectedGrids is used instead. This
                                // also rewrites _btnPath for the log line that follows.
                                if(_targetRt == UIManager.GetTran<UIMain2>() && _btnPath == "Main/Bottom/bg/grids/grid2/HomeBtn")
                                {
                                    _btnPath = "Main/Bottom/bg/selectedGrids/grid2/selected/HomeBtn";
                                    _targetRt = UIManager.GetTran<UIMain2>(_btnPath).GetComponent<RectTransform>();
                                }
                                // UIMain2 is opened after the lookup if it was not already open.
                                if (!UIManager.GetTranOpen<UIMain2>())
                                {
                                    UIManager.Show<UIMain2>();
                                }
                                break;
                            case "UILevel":
                                _targetRt = UIManager.GetTran<UILevel>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIRoom":
                                _targetRt = UIManager.GetTran<UIRoom>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIAirdrop":
                                _targetRt = UIManager.GetTran<UIAirdrop>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UICheckpoint":
                                _targetRt = UIManager.GetTran<UICheckpoint>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIMain":
                                _targetRt = UIManager.GetTran<UIMain>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIEmploy":
                                _targetRt = UIManager.GetTran<UIEmploy>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIPresentationRewards":
                                _targetRt = UIManager.GetTran<UIPresentationRewards>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIShop":
                                _targetRt = UIManager.GetTran<UIShop>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UITIPS":
                                _targetRt = UIManager.GetTran<UITIPS>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UICard":
                                _targetRt = UIManager.GetTran<UICard>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UIBuild":
                                _targetRt = UIManager.GetTran<UIBuild>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UITechnology":
                                _targetRt = UIManager.GetTran<UITechnology>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UITempCampMain":
                                _targetRt = UIManager.GetTran<UITempCampMain>(_btnPath).GetComponent<RectTransform>();
                                DebugGame.Log("check guide UITempCampMain ??? " + _targetRt?.ToString());
                                break;
                            case "UITempcampRoom":
                                _targetRt = UIManager.GetTran<UITempCampRoom>(_btnPath).GetComponent<RectTransform>();
                                break;
                            case "UITempCamp":
                                _targetRt = UIManager.GetTran<UITempCamp>(_btnPath).GetComponent<RectTransform>();
                                break;

                        }
                        DebugGame.Log("check guide click " + _targetRt?.ToString() + " : " + _btnPath + " : " + _uiName);
                        if (_targetRt != null)
                        {
                            // Only targets that carry a Button are stored and given
                            // CallBack_Click. Targets without one get only the mask and must be
                            // ended some other way, for example through notify state 8.
                            if(_targetRt.GetComponent<Button>() != null)
                            {
                                click_TargetBtn = _targetRt.GetComponent<Button>();
                                DebugGame.Log("check uiguide click " + _targetRt?.ToString() + " : " + _targetRt.name);
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_Click);
                            }
                            clickTab_guidemask.SetRect(_targetRt);
                            clickTab_clcikhand.SetActive(_isHandLook);
                            // A HandPos of 9 or more shows a static hand at the origin, rotated 45
                            // degrees with its Animator off. Any other non-zero value places the
                            // click finger on the target after 0.35 seconds instead.
                            if(_guide.Click_HandPos >= 9)
                            {
                                clickTab_hand.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                                clickTab_hand.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 45);
                                clickTab_hand.GetComponent<Animator>().enabled = false;
                                clickTab_clcikhand.SetActive(false);
                            }
                            else if(_isHandLook)
                            {
                                clickTab_clcikhand.SetActive(false);
                                DoTweenManager.Inst.DelayFunction(0.35f, delegate () {
                                    // The position is read inside the delay, so the finger follows
                                    // the target even if it moved during the 0.35 seconds. Guide
                                    // 4001 points at the victory auto button instead.
                                    clickTab_clcikhand.GetComponent<RectTransform>().position = _targetRt.position;
                                    if (_guide.ID == 4001)
                                    {
                                        clickTab_clcikhand.GetComponent<RectTransform>().position = UIManager.GetTran<UITempCampMain>("End/Victory/VictoryMain/auto/Button").GetComponent<RectTransform>().position;
                                    }
                                    clickTab_clcikhand.SetActive(true);
                                });
                                DoTweenManager.Inst.Guide_Kill_se_guidehand();
                            }
                        }
                        // Per-ID extras for Click guides. Most cases read _targetRt's Button
                        // directly, so they assume the target was found and carries a Button.
                        switch (_guide.ID)
                        {
                            case 1306:
                                tiptab2.SetActive(true);
                                tiptab2.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10011);
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/endBtn").GetComponent<Button>().interactable = false;
                                // Raises state 7 with "0", which Notify_Refresh handles. For 1306
                                // it picks the turret list, shows mask GuideMaskTab/1306_0, tweens
                                // the hand to .../content/turret/Viewport/Content/0 and locks
                                // horizontal scrolling.
                                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(7, _guide.ID, "0"));
                                break;
                            // 1308 disables the turret and count buttons. 1312 turns those and the
                            // end button back on and makes the target exit the guide.
                            case 1308:
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/turretBtn").GetComponent<Button>().interactable = false;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/showNum").GetComponent<Button>().interactable = false;
                                break;
                            case 1311:
                                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(7, _guide.ID, "0"));
                                break;
                            case 1312:
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/endBtn").GetComponent<Button>().interactable = true;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/turretBtn").GetComponent<Button>().interactable = true;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/showNum").GetComponent<Button>().interactable = true;
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                            case 1313:
                                guide1313.SetActive(true);
                                // Subtracting (-0.3, 0, 0) moves the end point 0.3 to the right of
                                // the LevelBtn world position. The overlay is hidden when the
                                // tween finishes.
                                DoTweenManager.Inst.Guide_HandMove_1313(clickTab_hand.GetComponent<RectTransform>(), Vector2.zero, UIManager.GetTran<UIMain2>("Main/Bottom/selectButton/LevelBtn").position - new Vector3(-0.3f, 0, 0), delegate ()
                                {
                                    guide1313.SetActive(false);
                                });
                                break;
                            case 1408:
                                DebugGame.LogBlue("check ccccc   ");
                                // Swaps CallBack_Click for CallBack_Click_1408, which unlocks the
                                // guide box before doing the usual click handling.
                                _targetRt.GetComponent<Button>().onClick.RemoveListener(this.CallBack_Click);
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_Click_1408);
                                break;
                            case 1502:
                                // Opens the checkpoint panel and disables five prepare buttons.
                                // 1508 re-enables auto, and 1509 re-enables the other four and
                                // makes the target exit the guide.
                                UIManager.Show<UICheckpoint>();
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/autoBtn").GetComponent<Button>().interactable = false;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/turretBtn").GetComponent<Button>().interactable = false;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/roadblockBtn").GetComponent<Button>().interactable = false;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/endBtn").GetComponent<Button>().interactable = false;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/showNum").GetComponent<Button>().interactable = false;
                                break;
                            case 1504:
                                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(7, _guide.ID, "0"));
                                break;
                            case 1506:
                                // Same hand flow as 1306, but on the hero list. Para "2" targets
                                // hero item 2 under mask 1306_2 and leaves scrolling enabled.
                                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(7, _guide.ID, "2"));
                                break;
                            case 1508:
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/autoBtn").GetComponent<Button>().interactable = true;
                                break;
                            case 1509:
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/endBtn").GetComponent<Button>().interactable = true;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/turretBtn").GetComponent<Button>().interactable = true;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/roadblockBtn").GetComponent<Button>().interactable = true;
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/showNum").GetComponent<Button>().interactable = true;
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                            case 1717:
                                if (UIManager.GetTranOpen<UIRoom>())
                                {
                                    UIManager.Hide<UIRoom>();
                                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
                                }
                                break;
                            case 511:
                                // Removing every listener also drops CallBack_Click and the
                                // target's own handler, so only the special close callback runs.
                                // The target is forced active and the shared tip text is shown.
                                _targetRt.GetComponent<Button>().onClick.RemoveAllListeners();
                                _targetRt.GetComponent<Button>().onClick.AddListener(delegate () {
                                    this.CallBack_SpClick_CloseUIRoom();
                                });
                                _targetRt.gameObject.SetActive(true);
                                tipTab.SetActive(true);
                                tipTab_tiptext.text = UIMainProp.Inst.GetLanguage(10003);
                                break;
                            case 1906:
                                _targetRt.GetComponent<Button>().onClick.RemoveAllListeners();
                                _targetRt.GetComponent<Button>().onClick.AddListener(delegate () {
                                    this.CallBack_SpClick_CloseUIEmploy();
                                });
                                _targetRt.gameObject.SetActive(true);
                                tipTab.SetActive(true);
                                tipTab_tiptext.text = UIMainProp.Inst.GetLanguage(10003);
                                break;
                            case 1809:
                            case 2207:
                            case 2213:
                                _targetRt.GetComponent<Button>().onClick.RemoveAllListeners();
                                _targetRt.GetComponent<Button>().onClick.AddListener(delegate () {
                                    this.CallBack_SpClick_CloseUIRoom();
                                });
                                _targetRt.gameObject.SetActive(true);
                                tipTab.SetActive(true);
                                tipTab_tiptext.text = UIMainProp.Inst.GetLanguage(10003);
                                break;
                            case 2109:
                                _targetRt.GetComponent<Button>().onClick.RemoveAllListeners();
                                _targetRt.GetComponent<Button>().onClick.AddListener(delegate () {
                                    // On click, a hint built from language 707 formatted with
                                    // "500" is posted and the hint panel is shown before the step
                                    // closes.
                                    GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, string.Format(UIMainProp.Inst.GetLanguage(707), "500")));
                                    UIManager.GetTran<UIHintMessage>().gameObject.SetActive(true);
                                    this.CallBack_Guide2109();
                                });
                                break;
                            case 3003:
                                // Reuses the 1311 branch of state 7, so the roadblock list and its
                                // item 0 are highlighted.
                                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(7, 1311, "0"));
                                break;
                            case 3004:
                                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/endBtn").GetComponent<Button>().interactable = true;
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                            case 3102:
                                UIManager.GetTran<UIMain>("Main/Top/TimeCamp").GetComponent<Button>().interactable = true;
                                break;
                            case 3122:
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                            case 3124:
                                guide1313.SetActive(true);
                                DoTweenManager.Inst.Guide_HandMove_1313(clickTab_hand.GetComponent<RectTransform>(), Vector2.zero, UIManager.GetTran<UIMain2>("Main/Bottom/selectButton/LevelBtn").position - new Vector3(-0.3f, 0, 0), delegate ()
                                {
                                    guide1313.SetActive(false);
                                });
                                break;
                            case 3205:
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                            case 3302:
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                            // Pauses the temp camp, opens its main and hint panels, and shows the
                            // 3501 overlay and mask. CallBack_Click is registered on the target
                            // once more here.
                            case 3501:
                                TempCampManage.Inst.SuspendedStart();
                                UIManager.Show<UITempCampMain>();
                                UIManager.Show<UIHintMessage>();
                                tiptab_35.gameObject.SetActive(true);
                                tiptab_35.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_guide.Dialog_StartId);
                                _targetRt.GetComponent<Button>().onClick.AddListener(new UnityAction(CallBack_Click));
                                transform.Find("OtherTab/Guide3501").gameObject.SetActive(true);
                                transform.Find("GuideMaskTab/3501").gameObject.SetActive(true);
                                break;
                            case 3502:
                                transform.Find("OtherTab/Guide3501").gameObject.SetActive(false);
                                tiptab_35.SetActive(true);
                                tiptab_35.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_guide.Dialog_StartId);
                                _targetRt.GetComponent<Button>().onClick.AddListener(new UnityAction(CallBack_Click));
                                // The target both ends the step and runs CallBack_Click_3502,
                                // which restores the radar color and resumes the temp camp.
                                _targetRt.GetComponent<Button>().onClick.AddListener(CallBack_Click_3502);
                                GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.setRadarBgColor, "3502"));
                                break;
                            case 3503 or 3505 or 3506:
                                // Only 3503 hides the 3501 mask left from the first step.
                                if(_guide.ID == 3503)
                                {
                                    transform.Find("GuideMaskTab/3501").gameObject.SetActive(false);
                                }
                                TempCampManage.Inst.SuspendedStart();
                                // The target Image stops taking raycasts, so it no longer catches
                                // taps. SetSlipHandTween shows this ID's mask and the sliding hand
                                // instead.
                                _targetRt.GetComponent<Image>().raycastTarget = false;
                                tiptab_35.SetActive(true);
                                tiptab_35.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_guide.Dialog_StartId);
                                SetSlipHandTween(_guide.ID);
                                GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.GuideImageBtn, _guide.ID.ToString(), "true"));
                                break;
                            case 3507:
                                // Hides the mask left by the 3503 to 3506 steps before the final
                                // 3507 step wires exit and resume onto the target.
                                if(curGuideMask != null)
                                {
                                    curGuideMask.gameObject.SetActive(false);
                                }
                                TempCampManage.Inst.SuspendedStart();
                                tiptab_35.SetActive(true);
                                tiptab_35.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_guide.Dialog_StartId);
                                _targetRt.GetComponent<Button>().onClick.AddListener(new UnityAction(CallBack_Click_3502));
                                _targetRt.GetComponent<Button>().onClick.AddListener(new UnityAction(CallBack_ExitGuide));
                                GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.GuideImageBtn, _guide.ID.ToString(), "true"));
                                break;
                            case 3901:
                                tiptab_39.SetActive(true);
                                tiptab_39.transform.Find("tipback/tipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(7228);
                                CheckpointProp.Inst.SuspendedStart();
                                _targetRt.GetComponent<Button>().onClick.AddListener(new UnityAction(CallBack_Click_3901));
                                UIProp.Inst.linkEffect.Find("effectBag_checkPoint/Uecardjump_loop/Uefinger").gameObject.SetActive(true);
                                // Moves the checkpoint camera to a fixed point and applies it.
                                // Then a vertex is put on the first hero card for
                                // CallBack_Click_3901 to recycle.
                                CheckpointManager.Inst.touch.MyCamera.transform.GetComponent<TelveTixCameraBaseMate>().position = new Vector3(14.6f, -500f, 48f);
                                CheckpointManager.Inst.touch.MyCamera.transform.GetComponent<TelveTixCameraBaseMate>().SetCameraTransform();
                                guide39_point = UIProp.Inst.GetVertex(27, CheckpointAIManager.Inst.CardHeroList[0].Tran, 4f);
                                break;
                            case 4001:
                                _targetRt.GetComponent<Button>().onClick.AddListener(this.CallBack_ExitGuide);
                                break;
                        }
                        // For these IDs, a click on the target also marks the guide's timeline as
                        // finished through CallBack_RecordPoint.
                        switch (_guide.ID)
                        {
                            case 510:
                            case 1414:
                            case 1903:
                            case 2006:
                                _targetRt.GetComponent<Button>().onClick.AddListener(delegate () {
                                    this.CallBack_RecordPoint(_guide.Timeline);
                                });
                                break;
                            default:
                                break;
                        }
                        break;
                    case GuideType.Ani:
                        if (_guide.ID == 1513)
                        {
                            // 1513 sets up a card and resumes the director after a 1-second delay.
                            CheckpointProp.Inst.SetCard(19, 0, 5);
                            DoTweenManager.Inst.DelayFunction(1f, delegate ()
                            {
                                TimelineManager.Inst.Play_mDirector();
                            });
                        }
                        break;
                    case GuideType.Switch:
                        break;
                    case GuideType.Click_Choose:
                        // Both lists are comma-separated numbers. Each entry must parse with
                        // int.Parse, and TimelineIds needs at least as many entries as Ids, or
                        // indexing it throws.
                        string[] _choose_TextIds = _guide.Click_Choose_Ids.Split(',');
                        string[] _choose_TimelineIds = _guide.Click_Choose_TimelineIds.Split(',');
                        DebugGame.Log("check guide _choose_TextIds " + _guide.Click_Choose_Ids + " : " + _guide.Click_Choose_TimelineIds); 
                        for (int i = 0; i < chooseTab_bag.childCount; i++)
                        {
                            DebugGame.Log("check uiguide index " + i + " : " + _choose_TextIds.Length + " : " + _choose_TimelineIds.Length);
                            // Example: with Ids "5,6", TimelineIds "12,13" and three bag children,
                            // child 2 is hidden because 2 is not below 2. Child 0 shows only while
                            // timeline 12 is unfinished, and clicking it switches to timeline 12.
                            bool _isOpen = i < _choose_TextIds.Length && !GuideProp.Inst.Check_Timeline(int.Parse(_choose_TimelineIds[i]));
                            Transform _tran = chooseTab_bag.GetChild(i);
                            _tran.gameObject.SetActive(_isOpen);
                            if (_isOpen)
                            {
                                int _guideId = int.Parse(_choose_TextIds[i]);
                                int _timelineId = int.Parse(_choose_TimelineIds[i]);
                                _tran.GetComponent<Button>().onClick.RemoveAllListeners();
                                _tran.GetComponent<Button>().onClick.AddListener(delegate () {
                                    this.Click_Choose(_timelineId);
                                });
                                _tran.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_guideId);
                            }
                        }
                        // The dialog tab and its mask are shown behind the choices, so the last
                        // dialog line stays visible.
                        dialogTab_mask.SetActive(true);
                        dialogTab.SetActive(true);
                        chooseTab.SetActive(true);
                        break;
                    // 3D click guides use the overlay's own button instead of a panel button.
                    // Click_BtnPath holds "x,y" anchored coordinates, or "0" for an invisible
                    // button centred on the screen.
                    case GuideType.Click_3d:
                        this.clickTab.SetActive(true);
                        this.clickTab_click.gameObject.SetActive(true);
                        bool _isHandLook_3d = _guide.Click_HandPos != 0;
                        Translate_Dir(_guide.Click_HandPos);
                        if (_guide.Click_BtnPath != "0")
                        {
                            if(_guide.ID == 504)
                            {
                                // Example: "120,-80" places the button at anchored (120, -80). 504
                                // makes it invisible at 300x300, and every other ID makes it
                                // visible at 240x172.
                                string[] _vec2 = _guide.Click_BtnPath.Split(',');
                                clickTab_click.GetComponent<CanvasGroup>().alpha = 0;
                                clickTab_click.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                                clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(int.Parse(_vec2[0]), int.Parse(_vec2[1]));
                            }
                            else
                            {
                                string[] _vec2 = _guide.Click_BtnPath.Split(',');
                                clickTab_click.GetComponent<CanvasGroup>().alpha = 1;
                                clickTab_click.GetComponent<RectTransform>().sizeDelta = new Vector2(240, 172);
                                clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(int.Parse(_vec2[0]), int.Parse(_vec2[1]));
                            }
                        }
                        else
                        {
                            clickTab_click.GetComponent<CanvasGroup>().alpha = 0;
                            clickTab_click.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                            clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                            // Fixed offsets for the invisible button used by 3125 and 3204.
                            switch (_guide.ID)
                            {
                                case 3125:
                                    clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -360);
                                    break;
                                case 3204:
                                    clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -400);
                                    break;
                            }
                        }
                        RectTransform _targetRt_3d = clickTab_click.GetComponent<RectTransform>();
                        Action _ac = null;
                        // Picks the click action by ID. Most actions open a panel and then call
                        // CallBack_Click3D, which hides the overlay and resumes the director.
                        switch (_guide.ID)
                        {
                            case 410 or 413 or 416 or 417:
                                // Tower repair steps. After the click the button turns invisible,
                                // and a vertex on the tower returned by Translate_TowerT is
                                // registered with GuideManager.
                                _ac = delegate () {
                                    this.CallBack_Click3D();
                                    this.clickTab_click.GetComponent<CanvasGroup>().alpha = 0;
                                    GuideManager.Inst.Add_guide_constructicon(UIProp.Inst.GetVertex(25, Translate_TowerT(_guide.ID), 1).gameObject);
                                };
                                clickTab_click.transform.Find("text").GetComponent<MultiText>().text = "Fix";
                                break;
                            case 504:
                                _ac = delegate () 
                                {
                                    UIManager.Show<UIRoom>(new object[] { 4, 4 });
                                    this.CallBack_Click3D();
                                    Destroy(showCarBack);
                                    showCar.gameObject.SetActive(true);
                                };
                                DebugGame.LogError("亮起装甲车");
                                // Hides the real car behind a clone that uses the swapped shader.
                                // The click action destroys the clone and shows the car again.
                                showCar = MapManager.Inst.GetCarTran(4).gameObject;
                                showCarBack = GameObject.Instantiate(showCar);
                                GameProp.Inst.ChangeShader(showCarBack.transform, GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydShanShader", true));
                                showCar.SetActive(false);
                                break;
                            case 610:
                                _ac = delegate ()
                                {
                                    this.CallBack_Click3D();
                                    this.clickTab_click.GetComponent<CanvasGroup>().alpha = 0;
                                    clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                                };
                                clickTab_click.transform.Find("text").GetComponent<MultiText>().text = "Clean";
                                // Placed at (82, -41) for this step, and reset to the origin once
                                // clicked.
                                clickTab_click.GetComponent<RectTransform>().anchoredPosition = new Vector2(82, -41);
                                break;
                            case 1403:
                                _ac = delegate () 
                                {
                                    UIManager.Show<UIAirdrop>();
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 1412:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 3 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 1713 or 2603:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 1 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 1803:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 37 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2005:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIBuild>(new object[] { 12 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2105:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UITechnology>();
                                    GlobalNotifier.Notify(EventProp.UITechnologyEvent.Name, new EventProp.UITechnologyEvent(0, 3));
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2112:
                                _ac = delegate ()
                                {
                                    ScienceManage.Inst.ReceiveNotReceiveGeneDebris_Guide();
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2203:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 3 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2209:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 2 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 1901:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIEmploy>(new object[] { AIManager.Inst.Get_GuideAIRefugees()});
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2803:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 4 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 2810:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UIRoom>(new object[] { 6 });
                                    this.CallBack_Click3D();
                                };
                                break;
                            case 3125:
                                _ac = delegate ()
                                {
                                    // Jumps the timeline directly and skips CallBack_Click3D.
                                    // CallBack_3107_TimelineJump hides the overlay itself on one
                                    // of its paths.
                                    CallBack_3107_TimelineJump();
                                };
                                break;
                            case 3204:
                                _ac = delegate ()
                                {
                                    UIManager.Show<UITempCampMain>();
                                    GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.GetTimelineCtl, true));
                                    this.CallBack_Click3D();
                                };
                                break;
                            default:
                                _ac = delegate ()
                                {
                                    this.CallBack_Click3D();
                                };
                                break;
                        }
                        this.click_GuideId = _guide.ID;
                        // _targetRt_3d is the overlay button's own RectTransform. Its listeners
                        // are replaced on every show, so only the latest guide's action runs.
                        if (_targetRt_3d != null)
                        {
                            if (_targetRt_3d.GetComponent<Button>() != null)
                            {
                                this.clickTab_click.onClick.RemoveAllListeners();
                                this.clickTab_click.onClick.AddListener(delegate () {
                                    _ac();
                                });
                            }
                            if (_isHandLook_3d)
                            {
                                // Unlike Click guides, the finger is placed right away with no
                                // delay.
                                this.clickTab_clcikhand.GetComponent<RectTransform>().position = _targetRt_3d.position;
                                this.clickTab_clcikhand.SetActive(true);
                            }
                        }
                        break;
                    case GuideType.Move_Camera:
                        switch (_guide.ID)
                        {
                            case 304:
                                // The guide back image is hidden again by notify state 5 or by
                                // OnHide.
                                transform.Find("guideBack").GetComponent<Image>().gameObject.SetActive(true);
                                break;
                            case 2809:
                                if (UIManager.GetTranOpen<UIRoom>())
                                {
                                    UIManager.Hide<UIRoom>();
                                }
                                break;
                        }
                        break;
                    case GuideType.Move_Car:
                        if(_guide.ID == 2702)
                        {
                            (MapManagerProp.Inst.GetRoom(4) as QuestTeamRoom).m_car.CarBackAni_Guide2();
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Hides the main tabs and guideBack, restores main button clicks unless UITechnology is open,
    /// and detaches the notification handler that OnAttach attached.
    /// </summary>
    protected override void OnHide()
    {
        DebugGame.Log("check guide hide");
        this.dialogTab.gameObject.SetActive(false);
        this.clickTab.gameObject.SetActive(false);
        this.chooseTab.gameObject.SetActive(false);
        this.clickTab_click.gameObject.SetActive(false);
        this.clickTab_hand.gameObject.SetActive(false);
        this.clickTab_clcikhand.gameObject.SetActive(false);
        transform.Find("guideBack").gameObject.SetActive(false);
        if (!UIManager.GetTranOpen<UITechnology>())
        {
            UIMainProp.Inst.OnClickButton(false);
        }
        GlobalNotifier.Detach(EventProp.UIGuideEvent.Name, Notify_Refresh);
    }
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // Subscribes Notify_Refresh. OnHide detaches it again, so every attach is matched by a
        // hide.
        GlobalNotifier.Attach(EventProp.UIGuideEvent.Name, Notify_Refresh);
    }

    /// <summary>
    /// Hides every overlay piece between guide steps while the panel itself stays shown. It resets
    /// the mask cut, and clearing the last icon makes the next dialog line run the icon tween
    /// again. tiptab3, guideBack and curGuideMask are left as they are.
    /// </summary>
    private void TempHide()
    {
        clickTab_guidemask.OriginRect();
        clickTab_click.gameObject.SetActive(false);
        clickTab_hand.gameObject.SetActive(false);
        clickTab_clcikhand.gameObject.SetActive(false);
        clickTab.SetActive(false);
        chooseTab.SetActive(false);
        dialogTab.SetActive(false);
        tipTab.SetActive(false);
        tiptab2.SetActive(false);
        tiptab_35.SetActive(false);
        tiptab_39.SetActive(false);
        guide_movetrack.SetActive(false);
        maskback.gameObject.SetActive(false);
        dialogTab_mask.SetActive(false);
        dialogTab_lastIcon = "";
        if (guide1313.activeSelf)
        {
            guide1313.SetActive(false);
        }
        DebugGame.Log("check guide temphide !!!");
    }


    /// <summary>
    /// ShowImg of the previous dialog line. The icon slide tween runs only when the image changes.
    /// </summary>
    private string dialogTab_lastIcon = "";
    /// <summary>
    /// True when the line's ImgPos is 0, which selects name label 1.
    /// </summary>
    private bool dialogTab_icon_pos = true;
    /// <summary>
    /// Applies one GuideLangue line. Both name labels get the same text, or empty when Name is 0.
    /// The icon is hidden if no sprite loads. The text is hidden, then revealed after the icon
    /// tween or at once when the image is unchanged.
    /// </summary>
    private void Refresh_Language(int _id)
    {
        GuideLangue _cfg = GuideLangueReader.Lookup(_id);
        dialogTab_icon_pos = _cfg.ImgPos == 0;
        dialogTab_name.text = dialogTab_name2.text = _cfg.Name == 0 ? "" : UIMainProp.Inst.GetLanguage(_cfg.Name);
        Sprite _sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_guide, (_cfg.ShowImg ?? ""), true);
        dialogTab_icon.sprite = _sp;
        dialogTab_icon.gameObject.SetActive(_sp != null);
        Refresh_DialogTab(false);
        if (dialogTab_lastIcon != _cfg.ShowImg)
        {
            DoTweenManager.Inst.UITween_guide_dialogmove(dialogTab_icon.GetComponent<RectTransform>(), delegate () {
                this.Refresh_DialogTab(true);
            }, dialogTab_icon_pos);
        }
        else
        {
            Refresh_DialogTab(true);
        }
        dialogTab_lastIcon = _cfg.ShowImg;
        DebugGame.Log("check uiguide dialogTab_icon_pos " + dialogTab_icon_pos + " : " + _cfg.ImgPos);
        Refresh_DialogIconPos(dialogTab_icon_pos);
    }

    /// <summary>
    /// true shows texttab/1 and hides texttab/2, and false does the opposite, so exactly one name
    /// label is visible.
    /// </summary>
    private void Refresh_DialogIconPos(bool _isright)
    {
        this.dialogTab.transform.Find("dialog/texttab/2").gameObject.SetActive(!_isright);
        this.dialogTab.transform.Find("dialog/texttab/1").gameObject.SetActive(_isright);
    }

    /// <summary>
    /// Shows or hides the dialog text through its CanvasGroup alpha without deactivating it.
    /// </summary>
    private void Refresh_DialogTab(bool _open)
    {
        this.dialogTab.transform.Find("dialog/texttab/text").GetComponent<CanvasGroup>().alpha = _open ? 1 : 0;
    }

    /// <summary>
    /// Handles UIGuideEvent by state number. langugeId carries either a language ID or a guide ID
    /// depending on the state, para carries a name or index string, and ison carries a visibility
    /// flag.
    /// </summary>
    private void Notify_Refresh(NotifyEvent notifyEvent)
    {
        EventProp.UIGuideEvent _notifyEvent = notifyEvent as EventProp.UIGuideEvent;
        if (_notifyEvent != null)
        {
            switch (_notifyEvent.state)
            {
                case 0:
                    if (curGuideMask != null)
                    {
                        curGuideMask.gameObject.SetActive(false);
                    }
                    TempHide();
                    break;
                case 1:
                    Refresh_Language(_notifyEvent.langugeId);
                    break;
                case 2:
                    guide_movetrack.SetActive(false);
                    clickTab_hand.SetActive(false);
                    clickTab_clcikhand.SetActive(false);
                    break;
                case 3:
                    // State 3 toggles the GuideMaskTab child named by langugeId. State 6 sets the
                    // child named by para to ison.
                    GameObject _notifyObj = transform.Find("GuideMaskTab/" + _notifyEvent.langugeId).gameObject;
                    _notifyObj.SetActive(!_notifyObj.activeSelf);
                    break;
                case 4:
                    if(_notifyEvent.langugeId == 1306)
                    {
                        UIManager.GetTran<UICheckpoint>("MainTab/Prepare/content/turret").GetComponent<ScrollRect>().horizontal = false;
                    }
                    break;
                case 5:
                    transform.Find("guideBack").GetComponent<Image>().gameObject.SetActive(false);
                    break;
                case 6:
                    GameObject _notifyObj_1 = transform.Find("GuideMaskTab/" + _notifyEvent.para).gameObject;
                    DebugGame.Log("check uiguide ttt " + _notifyEvent.para + " : " + _notifyObj_1);
                    _notifyObj_1.SetActive(_notifyEvent.ison);
                    break;
                case 7:
                    DebugGame.Log("chech uiguide 777 " + _notifyEvent.langugeId + " : " + _notifyEvent.para);
                    // para must parse as an integer. IDs not listed below keep the turret default.
                    int _item = int.Parse(_notifyEvent.para);
                    CheckpointManager.CreatType _type = CheckpointManager.CreatType.turret;
                    switch (_notifyEvent.langugeId)
                    {
                        case 1306:
                            _type = CheckpointManager.CreatType.turret;
                            break;
                        case 1311:
                            _type = CheckpointManager.CreatType.roadblock;
                            break;
                        case 1504:
                        case 1506:
                            _type = CheckpointManager.CreatType.hero;
                            break;
                    }
                    if (curGuideMask != null)
                    {
                        curGuideMask.gameObject.SetActive(false);
                    }
                    // The mask name always starts with 1306_ whatever the guide ID is. The list
                    // path uses the CreatType name, for example content/hero/Viewport/Content/2.
                    // If the mask is missing, the hand tween is skipped.
                    curGuideMask = transform.Find("GuideMaskTab/1306_" + _notifyEvent.para);
                    if (curGuideMask != null)
                    {
                        curGuideMask.gameObject.SetActive(true);
                        RectTransform _targetRt = UIManager.GetTran<UICheckpoint>("MainTab/Prepare/content/" + _type + "/Viewport/Content/" + _item).GetComponent<RectTransform>();
                        DoTweenManager.Inst.Guide_HandMove(clickTab_hand.GetComponent<RectTransform>(), _targetRt.position, CheckpointManager.Inst.GetGuide(_type, _item));
                    }
                    if(_notifyEvent.para == "0")
                    {
                        // Horizontal scrolling is locked only for the first item, para "0".
                        UIManager.GetTran<UICheckpoint>("MainTab/Prepare/content/" + _type).GetComponent<ScrollRect>().horizontal = false;
                    }
                    break;
                case 8:
                    this.CallBack_Click();
                    break;
                case 9:
                    Guide_2107(_notifyEvent.ison);
                    break;
                case 10:
                    // State 10 sets GuideManager's initial time to 5.2 and the 2107 flag, then
                    // opens the technology overlay at tech2.
                    GuideManager.Inst.Guide_initialTime = 5.2f;
                    GuideManager.Inst.IsGuide2107 = true;
                    Guide_2114(true);
                    break;
                case 11:
                    CallBack_3107_TimelineJump();
                    break;
                case 12:
                    // Resumes the temp camp, hides the overlay, plays the director and turns off
                    // every guide image button.
                    TempCampManage.Inst.SuspendedEnd();
                    TempHide();
                    TimelineManager.Inst.Play_mDirector();
                    GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.GuideImageBtn, "", "false"));
                    break;
                case 13:
                    // Relies on click_TargetBtn still being set from the last Click guide.
                    click_TargetBtn.gameObject.SetActive(true);
                    tiptab_35.SetActive(true);
                    break;
                case 14:
                    GuideManager.Inst.ExitGuide();
                    break;
            }
        }
    }
    /// <summary>
    /// Runs when a dialog finishes. It marks the dialog over and hides the overlay unless the
    /// guide's IsHide is non-zero. It plays the director, then applies per-ID follow-ups, some of
    /// which pause the director again or exit the guide.
    /// </summary>
    private void Callback_DialogOver(int _guideId)
    {
        TimelineManager.Inst.SetDialog_Over(true);
        DebugGame.Log("check uiguide guideid " + _guideId + " : " + UIManager.GetTranOpen<UICheckpoint>());
        if(GuideReader.Lookup(_guideId).IsHide == 0)
        {
            TempHide();
        }
        TimelineManager.Inst.Play_mDirector();
        switch (_guideId)
        {
            case 101:
                // Guides 101 and 102 set their flag and pause right after the play above. 103 sets
                // its flag and exits.
                TimelineManager.Inst.isGuide101_Over = true;
                TimelineManager.Inst.Pause_mDirector();
                break;
            case 102:
                TimelineManager.Inst.isGuide102_Over = true;
                TimelineManager.Inst.Pause_mDirector();
                break;
            case 103:
                TimelineManager.Inst.isGuide103_Over = true;
                GuideManager.Inst.ExitGuide();
                break;
            case 201:
                // 201, 202 and 203 pass indexes 0, 1 and 2. Only the last one exits the guide.
                TimelineManager.Inst.Change_Guide2_Over(0);
                TimelineManager.Inst.Pause_mDirector();
                break;
            case 202:
                TimelineManager.Inst.Change_Guide2_Over(1);
                TimelineManager.Inst.Pause_mDirector();
                break;
            case 203:
                TimelineManager.Inst.Change_Guide2_Over(2);
                GuideManager.Inst.ExitGuide();
                break;
            case 1104:
            case 1201:
            case 1406:
            case 1721:
            case 1904:
            case 2007:
            case 2214:
            case 2901:
                GuideManager.Inst.ExitGuide();
                break;
            case 1701:
            case 2001:
            case 2101:
                DebugGame.Log("check uiguide " + GameProp.Inst.FunModule);
                // Leaves the checkpoint when its module is active or its panel is open.
                if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint || UIManager.GetTranOpen<UICheckpoint>())
                {
                    CheckpointAIManager.Inst.Exit();
                    CheckpointManager.Inst.UIJump(0, 0, 0);
                }
                break;
            case 1404:
                if (UIManager.GetTranOpen<UIAirdrop>())
                {
                    UIManager.Hide<UIAirdrop>();
                }
                if (UIManager.GetTranOpen<UIPresentationRewards>())
                {
                    UIManager.Hide<UIPresentationRewards>();
                }
                break;
            case 2701:
                if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint)
                {
                    CheckpointAIManager.Inst.Exit();
                    CheckpointManager.Inst.UIJump(0, 0, 0);
                }
                // 2701 leaves the checkpoint only when that module is active, then moves the
                // camera to a fixed point.
                CameraManager.Inst.touch.ChangeMovePosition(new Vector3(52.4f, 0, 114));
                break;
            case 1709:
                if (UIManager.GetTranOpen<UIShop>())
                {
                    UIManager.Home();
                }
                CameraManager.Inst.touch.ChangeMovePosition(new Vector3(0.5f, 0, 102));
                break;
            case 2110:
                if (UIManager.GetTranOpen<UITechnology>())
                {
                    UIManager.GetTran<UIHintMessage>().gameObject.SetActive(false);
                    UIManager.Home();
                    MapManagerProp.Inst.GetGuardRoom().UpdateReceiveButton_Guide();
                }
                break;
            case 2115:
                // 2115 shows the tech3 overlay at once. The 8.6 initial time and the 2107 flag are
                // set 0.2 seconds later, and dialog 2117 clears them.
                DoTweenManager.Inst.DelayFunction(0.2f, delegate () {
                    GuideManager.Inst.Guide_initialTime = 8.6f;
                    GuideManager.Inst.IsGuide2107 = true;
                });
                Guide_2116(true);
                break;
            case 2117:
                GuideManager.Inst.ExitGuide();
                break;
            case 2501:
                GuideManager.Inst.ExitGuide();
                break;
            case 2611:
                if (UIManager.GetTranOpen<UIRoom>())
                {
                    UIManager.Home();
                }
                if (!UIManager.GetTranOpen<UIMain2>())
                {
                    UIManager.Show<UIMain2>();
                }
                GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
                GuideManager.Inst.ExitGuide();
                break;
            case 2703:
                // Marks timeline 27 finished and starts guide 28 once.
                GuideProp.Inst.Add_Timeline_OnOver(27);
                GuideManager.Inst.EnterGuideOnce(28);
                break;
            case 2817:
                GuideManager.Inst.ExitGuide();
                break;
            case 3001:
                // 3001 opens the checkpoint with only the roadblock button enabled among the six
                // prepare buttons.
                UIManager.Show<UICheckpoint>();
                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/autoBtn").GetComponent<Button>().interactable = false;
                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/turretBtn").GetComponent<Button>().interactable = false;
                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/roadblockBtn").GetComponent<Button>().interactable = true;
                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/btns/heroBtn").GetComponent<Button>().interactable = false;
                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/endBtn").GetComponent<Button>().interactable = false;
                UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/showNum").GetComponent<Button>().interactable = false;
                break;
            case 3113:
                DebugGame.Log("check guide 3113 " + TempCampAIManager.Inst.GetInstrumentAttr(3).MenuLevel + ":" + TempCampSlotMachine.Inst.Core);
                // Example: with instrument 3 at menu level 0 and Core 7, the tween flies 10 - 7 =
                // 3 cores and then plays the director. With Core at 10 or more it plays at once.
                if (TempCampAIManager.Inst.GetInstrumentAttr(3).MenuLevel == 0 && TempCampSlotMachine.Inst.Core < 10)
                {
                    UIManager.Show<UIHintMessage>();
                    DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.core, 10 - TempCampSlotMachine.Inst.Core, delegate ()
                    {
                        TimelineManager.Inst.Play_mDirector();
                        UIManager.Hide<UIHintMessage>();
                    });
                }
                else
                {
                    if (TempCampSlotMachine.Inst.Core >= 10)
                    {
                        TimelineManager.Inst.Play_mDirector();
                    }
                }
                break;
            case 3201:
                // 3201 raises the temp camp timeline event with no arguments beyond its type.
                GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.GuideTimeline34200));
                break;
            case 3301:
                UIManager.Show<UITempCampMain>();
                break;
            case 3504:
                // Ends the pause that the 3504 dialog started in OnShow.
                TempCampManage.Inst.SuspendedEnd();
                break;
            case 3601:
            case 3701:
                UIManager.GetTran<UICheckpoint>().gameObject.SetActive(true);
                GuideManager.Inst.ExitGuide();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ends a Click step. It unhooks itself from the target, resets the mask, hides the overlay and
    /// resumes the director.
    /// </summary>
    private void CallBack_Click()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(this.CallBack_Click);
            DebugGame.Log("check uiguide CallBack_Click remove!!!");
        }
        click_TargetBtn = null;
        clickTab_guidemask.OriginRect();
        TempHide();
        TimelineManager.Inst.Play_mDirector();
    }

    private void CallBack_Click_1313()
    {
        if (click_TargetBtn != null)
        {
            DebugGame.Log("check ttt");
            click_TargetBtn.onClick.RemoveListener(this.CallBack_Click_1313);
        }
    }

    /// <summary>
    /// Runs only while a target is stored. It unlocks the guide box and then does the usual click
    /// handling.
    /// </summary>
    private void CallBack_Click_1408()
    {
        DebugGame.LogBlue("check check !!!" + click_TargetBtn);
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(this.CallBack_Click_1408);
            AirDropProp.Inst.UnlockGuideBox();
            CallBack_Click();
        }
    }

    /// <summary>
    /// Removes only its own listener and leaves click_TargetBtn set before exiting the guide.
    /// </summary>
    private void CallBack_ExitGuide()
    {
        if(click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(this.CallBack_ExitGuide);
        }
        GuideManager.Inst.ExitGuide();
    }

    /// <summary>
    /// Marks the given timeline as finished when the target is clicked.
    /// </summary>
    private void CallBack_RecordPoint(int _tlineIndex)
    {
        DebugGame.Log("check uiguide CallBack_RecordPoint !!!" + _tlineIndex);
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(delegate () {
                this.CallBack_RecordPoint(_tlineIndex);
            });
        }
        GuideProp.Inst.Add_Timeline_OnOver(_tlineIndex);
    }

    /// <summary>
    /// Clears every listener, hides the close target itself and closes UIRoom before resuming the
    /// director.
    /// </summary>
    private void CallBack_SpClick_CloseUIRoom()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveAllListeners();
            click_TargetBtn.gameObject.SetActive(false);
        }
        click_TargetBtn = null;
        clickTab_guidemask.OriginRect();
        UIManager.Hide<UIRoom>();
        TempHide();
        TimelineManager.Inst.Play_mDirector();
    }

    /// <summary>
    /// The technology event (0, 2) is sent only while a target is stored. The rest always runs.
    /// </summary>
    private void CallBack_Guide2109()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveAllListeners();
            GlobalNotifier.Notify(EventProp.UITechnologyEvent.Name, new EventProp.UITechnologyEvent(0, 2));
        }
        click_TargetBtn = null;
        clickTab_guidemask.OriginRect();
        UIManager.Hide<UIRoom>();
        TempHide();
        TimelineManager.Inst.Play_mDirector();
    }
    /// <summary>
    /// Same as the UIRoom close, but closes UIEmploy.
    /// </summary>
    private void CallBack_SpClick_CloseUIEmploy()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveAllListeners();
            click_TargetBtn.gameObject.SetActive(false);
        }
        click_TargetBtn = null;
        clickTab_guidemask.OriginRect();
        UIManager.Hide<UIEmploy>();
        TempHide();
        TimelineManager.Inst.Play_mDirector();
    }

    /// <summary>
    /// Picks where timeline 34 resumes from the temp camp progress, checking conditions in order.
    /// For example, instrument 1 at level 1 with instrument 3 at level 0 gives 0. If Core is below
    /// 10 and instrument 3 is at level 0, the time is 1.2. If every check passes, the time is 2.4.
    /// </summary>
    private void CallBack_3107_TimelineJump()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(CallBack_3107_TimelineJump);
        }
        float _tlineTime = 2.4f;
        if((TempCampAIManager.Inst.GetInstrumentAttr(1).MenuLevel == 1 && TempCampAIManager.Inst.GetInstrumentAttr(3).MenuLevel == 0)) //假如乐器1开启 1-2
        {
            _tlineTime = 0;
        }
        else if (TempCampAIManager.Inst.GetInstrumentAttr(2).MenuLevel == 1 && TempCampAIManager.Inst.GetInstrumentAttr(3).MenuLevel == 0)
        {
            _tlineTime = 0.8f;
        }
        else if(TempCampSlotMachine.Inst.Core < 10 && TempCampAIManager.Inst.GetInstrumentAttr(3).MenuLevel == 0)
        {
            _tlineTime = 1.2f;
        }
        else if(TempCampAIManager.Inst.ISPositionCard(0) == false)
        {
            _tlineTime = 1.8f;
        }
        else
        {
            _tlineTime = 2.4f;
        }
        DebugGame.Log("check guide CallBack_3107_TimelineJump _initialTime " + _tlineTime + " : " + (GuideProp.Inst.Check_Timeline(31) == false));
        // The time is always one of the literals above, so the exact float compare holds. Any time
        // other than 2.4 while timeline 31 is unfinished switches to timeline 38 at 0, without
        // hiding the overlay.
        if (_tlineTime != 2.4f && GuideProp.Inst.Check_Timeline(31) == false)
        {
            TimelineManager.Inst.Switch_Timeline(38, 0);
        }
        else
        {
            TempHide();
            TimelineManager.Inst.Switch_Timeline(34, _tlineTime);
        }
    }

    /// <summary>
    /// Restores the radar color, turns off the 3507 image button and resumes the temp camp.
    /// </summary>
    private void CallBack_Click_3502()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(CallBack_Click_3502);
        }
        click_TargetBtn = null;
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.setRadarBgColor, "3503"));
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent((int)Tempcamp_FunctionType.GuideImageBtn, "3507", "false"));
        TempCampManage.Inst.SuspendedEnd();
    }

    /// <summary>
    /// Turns off the card finger effect, recycles the 3901 vertex, exits the guide and resumes the
    /// checkpoint.
    /// </summary>
    private void CallBack_Click_3901()
    {
        if (click_TargetBtn != null)
        {
            click_TargetBtn.onClick.RemoveListener(CallBack_Click_3901);
        }
        click_TargetBtn = null;
        UIProp.Inst.linkEffect.Find("effectBag_checkPoint/Uecardjump_loop/Uefinger").gameObject.SetActive(false);
        UIProp.Inst.RecycleVertex(27, guide39_point.gameObject);
        GuideManager.Inst.ExitGuide();
        CheckpointProp.Inst.SuspendedEnd();
    }
    /// <summary>
    /// Finishes a 3D click. It clears click_GuideId, hides the overlay and resumes the director.
    /// </summary>
    private void CallBack_Click3D()
    {
        switch (click_GuideId)
        {
            case 24:
            case 27:
                DebugGame.Log("check guide 修理!!!");
                break;
            case 33:
                break;
            case 47:
                break;
        }
        click_GuideId = 0;
        TempHide();
        TimelineManager.Inst.Play_mDirector();
    }

    /// <summary>
    /// Maps the eight unit directions to 0 to 7, starting at down and going through down-right,
    /// right, up-right, up, up-left, left and down-left. Any other vector, including zero, also
    /// returns 0.
    /// </summary>
    private int Translate_Dir(Vector2 _dir)
    {
        if (_dir == Vector2.down)
        {
            return 0;
        }
        else if (_dir == new Vector2(1, -1))
        {
            return 1;
        }
        else if (_dir == Vector2.right)
        {
            return 2;
        }
        else if (_dir == new Vector2(1, 1))
        {
            return 3;
        }
        else if (_dir == Vector2.up)
        {
            return 4;
        }
        else if (_dir == new Vector2(-1, 1))
        {
            return 5;
        }
        else if (_dir == Vector2.left)
        {
            return 6;
        }
        else if (_dir == new Vector2(-1, -1))
        {
            return 7;
        }
        return 0;
    }

    /// <summary>
    /// Takes the opposite direction from the Vector2 overload, with codes shifted by one. For
    /// example, 3 gives right, which the other overload maps to 2. Code 0 and values above 8 give
    /// the zero vector.
    /// </summary>
    private Vector2 Translate_Dir(int _dir)
    {
        if (_dir == 1)
        {
            return Vector2.down;
        }
        else if (_dir == 2)
        {
            return new Vector2(1, -1);
        }
        else if (_dir == 3)
        {
            return Vector2.right;
        }
        else if (_dir == 4)
        {
            return new Vector2(1, 1);
        }
        else if (_dir == 5)
        {
            return Vector2.up;
        }
        else if (_dir == 6)
        {
            return new Vector2(-1, 1);
        }
        else if (_dir == 7)
        {
            return Vector2.left;
        }
        else if (_dir == 8)
        {
            return new Vector2(-1, -1);
        }
        return new Vector2(0, 0);
    }


    /// <summary>
    /// Finds the tower a repair guide points at, using room 3 or 2 and a facility ID. Other IDs
    /// return null.
    /// </summary>
    private Transform Translate_TowerT(int _guideId)
    {
        switch (_guideId)
        {
            case 410:
                return (MapManagerProp.Inst.GetRoom(3) as TowerRoom).GetAITower_WithFacId(22).Tran;
            case 413:
                return (MapManagerProp.Inst.GetRoom(2) as TowerRoom).GetAITower_WithFacId(11).Tran;
            case 416:
                return (MapManagerProp.Inst.GetRoom(3) as TowerRoom).GetAITower_WithFacId(23).Tran;
            case 417:
                return (MapManagerProp.Inst.GetRoom(2) as TowerRoom).GetAITower_WithFacId(12).Tran;
        }
        return null;
    }

    /// <summary>
    /// Switches to the chosen timeline at time 0 and hides the choice overlay.
    /// </summary>
    private void Click_Choose(int _i)
    {
        DebugGame.Log("check guide Click_Choose " + _i);
        TimelineManager.Inst.Switch_Timeline(_i, 0);
        TempHide();
    }

    private void Guide_2107(bool _isopen)
    {
        this.transform.Find("OtherTab/Guide2107").gameObject.SetActive(_isopen);
    }

    /// <summary>
    /// Opens UITechnology, sends event (1, 3), and moves the Guide2114 overlay onto the tech2
    /// button before setting its visibility.
    /// </summary>
    private void Guide_2114(bool _isopen)
    {
        UIManager.Show<UITechnology>();
        GlobalNotifier.Notify(EventProp.UITechnologyEvent.Name, new EventProp.UITechnologyEvent(1, 3));
        this.transform.Find("OtherTab/Guide2114").position = UIManager.GetTran<UITechnology>("MainTab/Btns/tech2").GetComponent<RectTransform>().position;
        this.transform.Find("OtherTab/Guide2114").gameObject.SetActive(_isopen);
    }

    /// <summary>
    /// Reuses the Guide2114 overlay at the tech3 button. UITechnology must still be loaded for the
    /// lookup.
    /// </summary>
    private void Guide_2116(bool _isopen)
    {
        this.transform.Find("OtherTab/Guide2114").position = UIManager.GetTran<UITechnology>("MainTab/Btns/tech3").GetComponent<RectTransform>().position;
        this.transform.Find("OtherTab/Guide2114").gameObject.SetActive(_isopen);
    }

    /// <summary>
    /// Shows the hint for language 6476 when a 35xx mask area is tapped.
    /// </summary>
    private void Guide_ClickTips_35()
    {
        GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(6476)));
    }

    /// <summary>
    /// Maps a 35xx guide to a skill button: 3503 to 3, 3505 to 2, 3506 to 1 and 3507 to 4, with
    /// anything else using 1. It swaps in this ID's mask and tweens the hand with that skill button
    /// and GuidePoint1. If the mask is missing, nothing is tweened.
    /// </summary>
    private void SetSlipHandTween(int _guideid)
    {
        int _handDir = 1;
        switch (_guideid)
        {
            case 3503:
                _handDir = 3;
                break;
            case 3505:
                _handDir = 2;
                break;
            case 3506:
                _handDir = 1;
                break;
            case 3507:
                _handDir = 4;
                break;
        }
        if (curGuideMask != null)
        {
            curGuideMask.gameObject.SetActive(false);
        }
        curGuideMask = transform.Find("GuideMaskTab/" + _guideid.ToString());
        if(curGuideMask != null)
        {
            curGuideMask.gameObject.SetActive(true);
            RectTransform _targetRt = UIManager.GetTran<UITempCampMain>("Game/Botton/Skills/skillBtn" + _handDir).GetComponent<RectTransform>();
            DoTweenManager.Inst.Guide_HandMove_TempCamp(clickTab_hand.GetComponent<RectTransform>(), _targetRt.position, TempCampManage.Inst.GuidePoint1.position);
        }
    }
}
