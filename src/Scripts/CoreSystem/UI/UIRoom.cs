/*
 * Drives the room panel: for one room it lists the facility contents as buttons, shows the
 * selected content's attributes, price and water/electricity costs, and lets the player upgrade
 * it, assign hero cards to room slots and install chips on tower contents. OnShow parses the room
 * id; GetRoom builds or reuses the room prefab, ShowRefresh caches prices and paths, CheckContent
 * marks every button, and ClickRefresh selects one content. These share curRoom, curRoomObj,
 * curClickContentIndex, roomContentPrices and curBuyBtn, so selection and buy checks need
 * ShowRefresh first. GlobalNotifier events feed outside changes back into these refreshes; OnHide
 * restores camera and guide state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIRoom : UIBase
{
    /// <summary>
    /// Room id taken from OnShow's first parameter. Refresh_AttributeItems picks its row layout
    /// from this id, while most other code reads curRoom.ID.
    /// </summary>
    private int roomID;
    /// <summary>
    /// Cache of instantiated room prefabs keyed by room id. GetRoom returns a cached object before
    /// any setup code, so each room's content buttons, listeners and static texts are created once
    /// for the panel's lifetime.
    /// </summary>
    private Dictionary<int, GameObject> allRooms = new Dictionary<int, GameObject>();
    private Transform roomBag;
    private BaseRoom curRoom;
    private GameObject curRoomObj;
    private List<Transform> attributeItems = new List<Transform>();
    /// <summary>
    /// Index of the selected content in the current room; -1 means none. Refresh_ClickBtn skips its
    /// reset on -1, while the buy, chip, description and guide code index with it, so it must be a
    /// valid content index whenever those run.
    /// </summary>
    private int curClickContentIndex = -1;
    /// <summary>
    /// Per-room arrays of content-button parts, sized to ContentNum in GetRoom and filled by
    /// position in CreateRoomContent. CheckContent reads them by position to toggle the build,
    /// upgrade, new and worker markers.
    /// </summary>
    private Dictionary<int, RoomContentBtn[]> RoomContentBtnDic = new Dictionary<int, RoomContentBtn[]>();
    /// <summary>
    /// Guide-finished flags for rooms 1, 2 and 3, indexed by room id minus one. Once a flag is set,
    /// Guide_UpTrigger does nothing more for that room.
    /// </summary>
    private bool[] guide_needGuide = new bool[3];
    private List<int> chipRefreshList = new List<int>();
    /// <summary>
    /// Rounded upgrade cost per content index of the current room. ShowRefresh rebuilds it on every
    /// show and Click_BuyBtn replaces only the upgraded entry. ClickRefresh, CheckBuyWithIndex and
    /// Refresh_BuyBtn index into it, so its keys run from 0 to ContentNum - 1.
    /// </summary>
    private Dictionary<int, float> roomContentPrices;
    /// <summary>
    /// Price of the selected content, copied from roomContentPrices in ClickRefresh and read by the
    /// parameterless CheckBuy.
    /// </summary>
    private float curRoomContentPrice;
    /// <summary>
    /// Buy button of the current room, resolved in ShowRefresh. Each ClickRefresh replaces its
    /// listeners, so it always acts on the selected index.
    /// </summary>
    private Button curBuyBtn;
    private GameObject unlockObj;
    private GameObject unBoom;
    /// <summary>
    /// Content button container of the current room. Child i is content i because CreateRoomContent
    /// adds the buttons in index order.
    /// </summary>
    private Transform curContentBag;
    private Transform curAttrBag;
    private GameObject curHelpRed;
    private GameObject curLvmax;
    private RoomPrefabType curRoomPrefabType;
    private Transform IconShowTab;
    private Transform DesTab;
    private GameObject SwitchTab;
    private GameObject guide_hand;
    private GameObject guide_tip;
    /// <summary>
    /// Set by Click_BuyBtn and cleared when the back button closes the panel. Together with
    /// isUpComment it limits the comment prompt to shows in which an upgrade happened.
    /// </summary>
    private bool IsContentUp = false;
    /// <summary>
    /// Cleared on each show and set by each upgrade, so the comment prompt on closing needs an
    /// upgrade during the current show.
    /// </summary>
    private bool isUpComment = false;

    /// <summary>
    /// Camera height saved in OnShow (only values above 36) and handed to CameraMoveFacExit when
    /// the panel hides.
    /// </summary>
    private float h;
    /// <summary>
    /// Time.time of the last show. The back button ignores its tween-restart branch during the
    /// first 2 seconds.
    /// </summary>
    private float showTimer;
    private bool IsJump2Help = false;
    private List<int> curAttreffectIds;
    /// <summary>
    /// Last content index passed to ClickRefresh. It is stored into UIProp.roomOpenID before
    /// jumping to help or opening the card tab, so the next OnShow reselects the same content.
    /// </summary>
    private int openID;
    private int clickCheck;
    /// <summary>
    /// Guide hand state: 0 hidden, 1 pointing at the buy button, 2 pointing at a content button.
    /// Refresh_GuideHand sets 1 and 2; OnHide and a finished guide reset it to 0.
    /// </summary>
    private int guide_isup;
    private Button curChipBtn;
    private GameObject chipTab;
    private Transform chipObjsBag;
    private MultiText contengName;
    private MultiText mainChipName;
    private MultiText mainChipLv;
    private MultiText mainChipAttr1;
    private MultiText mainChipAttr2;
    private MultiText mainChipAttr3;
    private bool isChipRefreshed;
    private Transform CardObjTab;
    private Transform CardObjTab_Main;
    private Transform CardObjTab_Sub;
    private Transform CardContent;
    private Transform CardContentTab;
    /// <summary>
    /// Card slot targeted by card switching and unloading: 0 is the main slot, 1 the sub slot that
    /// the card tab shows for type-1 rooms.
    /// </summary>
    private int slotIndex;
    private bool IsThereCard;

    #region mange
    public override UILayer Layer
    {
        get { return UILayer.Back; }
    }

    /// <summary>
    /// Runs once per panel instance. It wires the buttons, builds the chip and card tabs and
    /// subscribes to card and chip change events, which stay attached until OnDestroy.
    /// </summary>
    protected override void OnLoad()
    {
        this.transform.Find("Back").GetComponent<Button>().onClick.AddListener(() =>
        {
            // While a camera focus move is active outside the guide, the back button does not
            // close the panel. If at least 2 seconds have passed since the show and the canvas is
            // not fully opaque, it ends the move and restarts all DOTween tweens; otherwise the
            // press does nothing.
            if (!GameProp.Inst.isGuide && CameraManager.Inst.touch.isCameraMove)
            {
                if (Time.time - showTimer >= 2 && GetComponent<CanvasGroup>().alpha != 1f)
                {
                    CameraManager.Inst.touch.isCameraMove = false;
                    DG.Tweening.DOTween.RestartAll();
                }
            }
            else
            {
                UIManager.Hide<UIRoom>();
                // The comment prompt needs every condition at once, including an upgrade during
                // this show (IsContentUp and isUpComment both true) and a positive Check_Comment.
                // IsContentUp is reset below either way.
                if (ActivitySevenDayProp.Inst.activateTimeedStart >= GameProp.Inst.dayS &&
                    MapManagerProp.Inst.GetAttribute().hascomment != 1 && GuideProp.Inst.Check_Timeline(19) &&
                    IsContentUp && isUpComment && MapManagerProp.Inst.Check_Comment())
                {
                    Debug.Log("isUpComment");
                    UIManager.Show<UIComment>("nextday");

                    SDKManager.inst.BuryThePoint(844);
                }

                IsContentUp = false;
            }
        });

        roomBag = transform.Find("RoomBag");
        SwitchTab = transform.Find("SwitchTab").gameObject;
        // Switch arrows cycle through rooms of the same type. The tab starts hidden,
        // Refresh_SwitchBtn shows it only for quest and build team rooms, and OnHide hides it
        // again.
        SwitchTab.transform.Find("rightBtn").GetComponent<Button>().onClick.AddListener(() => { Click_SwitchBtn(true); });
        SwitchTab.transform.Find("leftBtn").GetComponent<Button>().onClick.AddListener(() => { Click_SwitchBtn(false); });
        SwitchTab.gameObject.SetActive(false);

        IconShowTab = transform.Find("IconShowTab");
        DesTab = transform.Find("DesTab");
        DesTab.gameObject.SetActive(false);

        // Both tabs are built before any room is shown, because ShowRefresh later reads
        // CardContent and RefreshChip relies on the chip tab's fields.
        OnLoad_ChipTab();
        OnLoad_CardTab();
        CardLoadOnRoomTabLoad();
        // These two subscriptions live for the panel's lifetime and are detached in OnDestroy,
        // unlike the UIRoomEvent subscription that OnAttach adds and OnHide removes.
        GlobalNotifier.Attach(EventProp.CardChangeEvent.Name, CardChangeRefresh);
        GlobalNotifier.Attach(EventProp.ChipChangeEvent.Name, ChipChangeRefresh);

        Control_RoomBag();

        // Guide hand and tip start hidden; Refresh_GuideHand and Refresh_GuideTip turn them on.
        guide_hand = transform.Find("GuideHand/Uefinger").gameObject;
        guide_hand.SetActive(false);
        guide_tip = transform.Find("GuideTip").gameObject;
        guide_tip.transform.Find("Uefinger/MultiText").GetComponent<MultiText>().text =
            UIMainProp.Inst.GetLanguage(10003);
        guide_tip.SetActive(false);
    }

    private void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnFixedUpdate()
    {
    }

    /// <summary>
    /// Entry point for each show. The first parameter is the room id; an optional second one is a
    /// content index or a "task_N" string. Example: ("1037") becomes room 37 with content 9
    /// selected, and ("2", "task_1") selects content 1 of room 2.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, false));
        SoundManager.Inst.PlayButton(SoundEffect.RoomOpen);
        UIMainProp.Inst.OnClickButton(true);

        // When the previous exit did not skip the camera, the current height is kept for the
        // return move if it is above 36. Otherwise the flag is set back to true, so the next show
        // records the height again.
        if (UIProp.Inst.isChangeCamera)
        {
            float hr = CameraManager.Inst.GetCameraH();
            if (hr > 36)
                h = hr;
        }
        else
            UIProp.Inst.isChangeCamera = true;

        int clickID = 0;
        if (paramObjects.Length > 0)
        {
            DebugGame.Log(">>>" + int.Parse(paramObjects[0].ToString()));
            roomID = int.Parse(paramObjects[0].ToString());
            // Id 1037 is rewritten to room 37, with content 9 preselected.
            if (roomID == 1037)
            {
                clickID = 9;
                roomID = 37;
            }

            if (paramObjects.Length > 1)
            {
                if (paramObjects[1].ToString().Contains("task"))
                {
                    // Task parameters carry the content index after the "task_" prefix; "task_4"
                    // gives 4.
                    clickID = int.Parse(paramObjects[1].ToString().Replace("task_",""));
                }
                else
                    clickID = int.Parse(paramObjects[1].ToString());
            }
        }

        // The order matters. GetRoom sets curRoom and curRoomObj, ShowRefresh fills
        // roomContentPrices and curBuyBtn, and CheckContent and ClickRefresh rely on both.
        GetRoom(roomID);
        ShowRefresh();

        this.CheckContent();
        // Setting 0 before ClickRefresh makes its Refresh_ClickBtn call reset the first button,
        // whatever was selected before.
        this.curClickContentIndex = 0;

        // A plain second parameter scrolls the list so the chosen button shows: fix = clamp(140 -
        // (parentHeight - 235.5), 0, 140). A parent height of 300 gives 75.5, and a height of
        // 375.5 or more gives 0. The cast below needs that parameter to be a boxed int, not a
        // string.
        if (paramObjects.Length == 2 && !paramObjects[1].ToString().Contains("task"))
        {
            float fix = Mathf.Clamp(
                140 - (curContentBag.parent.GetComponent<RectTransform>().rect.size.y - 235.5f),
                0,
                140);
            curContentBag.GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0, fix);
            ClickRefresh((int)(paramObjects[1]));
        }
        else if (UIProp.Inst.roomOpenID >= 0)
        {
            ClickRefresh(UIProp.Inst.roomOpenID);
            UIProp.Inst.roomOpenID = -1;
        }
        else
        {
            ClickRefresh(clickID);
        }

        RoomReader.Lookup(roomID);

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(17));

        // Rooms 4 to 6 send one extra resource refresh.
        if (roomID == 4 || roomID == 5 || roomID == 6)
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(22));
        }

        // Restarts the 2-second back-button window and clears the per-show upgrade flag.
        showTimer = Time.time;
        isUpComment = false;
    }

    /// <summary>
    /// UIRoomEvent and Refresh_UIMain2Event subscriptions are added on attach; OnHide detaches only
    /// the UIRoomEvent one.
    /// </summary>
    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UIRoomEvent.Name, MessageProcessing);
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, OnPropChange);
    }

    /// <summary>
    /// Routes UIRoomEvent messages to the matching refresh. Events of any other type are ignored.
    /// </summary>
    private void MessageProcessing(NotifyEvent obj)
    {
        var e = obj as EventProp.UIRoomEvent;
        if (e == null) return;
        switch (e.type)
        {
            case EventProp._UIRoomType.RefreshCard:
                RefreshCard();
                break;
            case EventProp._UIRoomType.RefreshChip:
                // RefreshChip carries one or two chip ids as strings. Fewer than two entries ends
                // the handling. A null second entry refreshes only the first row, and the main
                // chip slot is redrawn afterwards.
                if (e.msgs.Length < 2) return;

                int i = int.Parse(e.msgs[0]);
                RefreshSingleChip(i);
                if (e.msgs[1] != null)
                {
                    int j = int.Parse(e.msgs[1]);
                    RefreshSingleChip(j);
                }

                RefreshMainChip();
                break;
            case EventProp._UIRoomType.SwitchCard:
                // SwitchCard uses the event's card id and uninstall flag with the current
                // slotIndex.
                SwitchCard(e.cardId, e.uninstall);
                break;
            case EventProp._UIRoomType.BuyRoom:
                // BuyRoom reuses cardId as a content index and upgrades only while that content is
                // below its maximum level.
                if (curRoom.GetLevelWithInstrument(e.cardId) != curRoom.GetFacMaxLeve(e.cardId))
                {
                    Click_BuyBtn(e.cardId);
                }

                break;
            case EventProp._UIRoomType.RefreshRoom:
                // RefreshRoom redraws the current selection through ClickRefresh, so a content
                // must already be selected.
                ClickRefresh(curClickContentIndex);
                break;
            case EventProp._UIRoomType.RefreshAttr:
                RefreshAttribute(true);
                break;
        }
    }

    /// <summary>
    /// State 0 of Refresh_UIMain2Event re-checks whether the selected upgrade is affordable and
    /// recolors the buy button and its price.
    /// </summary>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        var e = notifyEvent as EventProp.Refresh_UIMain2Event;
        if (e != null)
        {
            if (e.state == 0)
            {
                RefreshCurBuyBtn();
            }
        }
    }

    /// <summary>
    /// Restores the outside view. If the last exit was a jump that set isChangeCamera false, or a
    /// temporary guide is running, the camera focus object is cleared. Otherwise the camera returns
    /// to the saved height h for this room.
    /// </summary>
    protected override void OnHide()
    {
        SoundManager.Inst.PlayButton(SoundEffect.RoomExit);
        GlobalNotifier.Detach(EventProp.UIRoomEvent.Name, MessageProcessing);

        if (!UIProp.Inst.isChangeCamera || GameProp.Inst.IsGuideTemp)
        {
            CameraManager.Inst.ClearShowObj();
        }
        else
        {
            CameraManager.Inst.CameraMoveFacExit(curRoom.ID, h);
        }

        // The room prefab and both sub-tabs are hidden and the room bag is re-enabled, so the next
        // show starts on the content list.
        curRoomObj.SetActive(false);
        CardObjTab.gameObject.SetActive(false);
        chipTab.SetActive(false);
        roomBag.gameObject.SetActive(true);
        UIMainProp.Inst.OnClickButton(false);

        // The previous selection's button is reset only when its index exists in the current bag.
        if (curContentBag != null && curContentBag.childCount > curClickContentIndex)
        {
            Refresh_ClickBtn();
        }

        SwitchTab.gameObject.SetActive(false);
        IconShowTab.gameObject.SetActive(false);
        DesTab.gameObject.SetActive(false);
        AIManager.Inst.SetClickAITower(null);

        // The main bar is restored unless a temporary guide is running or the help panel is open.
        if (!GameProp.Inst.IsGuideTemp && !UIManager.GetTranOpen<UIHelp>())
        {
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
        }

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(16));
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(23));

        // Change_GuidePoint(false) is called for rooms 2 and 3 in chapter 1 and for the door room
        // in chapter 2 when leaving them.
        if (TaskProp.Inst.CurrentChapter == 1)
        {
            if (curRoom.ID == 2 && MapManagerProp.Inst.GetRoom(2) is TowerRoom tr)
            {
                tr.Change_GuidePoint(false);
            }

            if (curRoom.ID == 3 && MapManagerProp.Inst.GetRoom(3) is TowerRoom td)
            {
                td.Change_GuidePoint(false);
            }
        }
        else if (TaskProp.Inst.CurrentChapter == 2)
        {
            if (curRoom.ID == 1)
            {
                MapManagerProp.Inst.GetDoorRoom().Change_GuidePoint(false);
            }
        }

        DebugGame.LogGreen("check guide uiroom hide!!!");
        // Resetting the hand state makes the next show start the guide sequence from its first
        // step.
        guide_isup = 0;
        guide_hand.SetActive(false);
        if (guide_tip.activeSelf)
        {
            guide_tip.SetActive(false);
        }

        ShopManager.Inst.OpenPopUpUI();
    }

    /// <summary>
    /// Detaches the two listeners that OnLoad attached.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        GlobalNotifier.Detach(EventProp.CardChangeEvent.Name, CardChangeRefresh);
        GlobalNotifier.Detach(EventProp.ChipChangeEvent.Name, ChipChangeRefresh);
    }
    #endregion

    #region Room
    /// <summary>
    /// Restores the normal look of the selected content button. Contents whose instrument id lookup
    /// returns 0 get frame 06 and the no-content icon; built ones get frame 01 and the built icon.
    /// ClickRefresh calls this before changing curClickContentIndex, so the old button is reset
    /// before the new one is highlighted.
    /// </summary>
    private void Refresh_ClickBtn()
    {
        if (curClickContentIndex != -1)
        {
            TRoomcontent curRoomContent =
                TRoomcontentReader.Lookup(curRoom.GetCurrentContentID(this.curClickContentIndex));
            bool l = curRoom.FindAIInstrumentIDForBite(this.curClickContentIndex) == 0;
            curContentBag.GetChild(this.curClickContentIndex).Find("selectedImg").gameObject.SetActive(false);
            curContentBag.GetChild(this.curClickContentIndex).localScale = Vector3.one;
            curContentBag.GetChild(this.curClickContentIndex).GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(
                ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (l ? "6" : "1"));
            curContentBag.GetChild(this.curClickContentIndex).Find("clickImg").GetComponent<Image>().sprite =
                UIProp.Inst.GetSprites(l ? SpritesType.FacNoContent : SpritesType.FacNewContent,
                    int.Parse(curRoomContent.Resources2));
            curContentBag.GetChild(this.curClickContentIndex).Find("upImg/lvBg").GetComponent<Image>().sprite =
                GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_lvsubscript_01");
        }
    }

    /// <summary>
    /// Card slots per room: 2 for type 1, 1 for other rooms that show cards, and 0 for rooms that
    /// IsAccordingCard excludes.
    /// </summary>
    private int GetRoomCardNumber()
    {
        if (IsAccordingCard())
        {
            return curRoom.Type == 1 ? 2 : 1;
        }
        return 0;
    }

    private void Control_RoomBag()
    {
        // Trims the panel's top on screens taller than 2120 pixels. A 2400-pixel screen gives an
        // offset of -280; 2120 or less gives 0.
        GetComponent<RectTransform>().offsetMax = new Vector2(0, -(Screen.height - 2120 > 0 ? Screen.height - 2120 : 0));
    }
    #endregion

    /// <summary>
    /// Sets curRoom and returns the room's prefab, creating it on first use. A cached prefab
    /// returns immediately, so everything after the cache check runs once per room id.
    /// </summary>
    private GameObject GetRoom(int _roomID)
    {
        this.curRoom = MapManagerProp.Inst.GetRoom(_roomID);
        DebugGame.Log("check GetRoom" + allRooms.ContainsKey(_roomID) + _roomID);
        if (allRooms.ContainsKey(_roomID))
        {
            curRoomObj = allRooms[_roomID];
            return allRooms[_roomID];
        }


        GameObject _obj;
        switch (_roomID)
        {
            // Rooms 2 and 3, rooms 4 to 6, and all other rooms each use their own prefab. The
            // default prefab depends on IsAccordingCard.
            case 2:
            case 3:
            {
                _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_room, "RoomTab3.0");
                break;
            }
            case 4:
            case 5:
            case 6:
            {
                _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_room, "RoomTab3.02");
                Transform btnParent = _obj.transform.Find("Title/totalAttr/attrBag/effectBag");
                // Header attribute icons of rooms 4 to 6 report index i + 10, or i + 20 for room
                // 6, and Click_AttrIconShow maps that index to an effect id. Room 6, icon 2 gives
                // 22 and effect 24. Room 5, icon 1 gives 11 and effect 20. Room 6, icon 1 gives
                // 21, which has no case and falls back to effect 1. Children must be named
                // attributeItem0, attributeItem1 and so on, in order.
                for (int i = 0; i < btnParent.childCount; i++)
                {
                    RectTransform _rectT = btnParent.GetChild(i).GetComponent<RectTransform>();
                    int _index = i + 10;
                    if (_roomID == 6)
                        _index = i + 20;
                    btnParent.Find("attributeItem" + i + "/icon").gameObject.AddComponent<ButtonDUCheck>()
                        .SetDUAction(() => { Click_AttrIconShow(_rectT, _index); }, () =>
                        {
                            Click_AttrIconShow(null, 0);
                        });
                }

                break;
            }
            default:
            {
                _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_room,
                    IsAccordingCard() ? "RoomTab3.03" : "RoomTab3.01");
                break;
            }
        }

        // The object is named by room id and parented under roomBag before CreateRoomContent runs,
        // because CreateRoomContent finds its button container by that name path.
        _obj.name = _roomID.ToString();
        _obj.transform.SetParent(roomBag, false);
        // The free text line shows only for room types 3 and 4. RefreshAttribute fills it only
        // when GameProp.Inst.IsTest is set.
        _obj.transform.Find("MultiText").GetComponent<MultiText>().gameObject.SetActive(curRoom.Type == 3 || curRoom.Type == 4);
        _obj.transform.Find("Title/bag1/icon").GetComponent<Image>().sprite
            = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_roomicon, curRoom.IconIndex + "");
        _obj.transform.Find("Title/bag1/name").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguage(RoomReader.Lookup(curRoom.ID).RoomName);
        // The button array is sized to ContentNum before CreateRoomContent fills it by position.
        if (!RoomContentBtnDic.ContainsKey(_roomID))
            RoomContentBtnDic.Add(_roomID, new RoomContentBtn[curRoom.ContentNum]);
        CreateRoomContent(_roomID);

        this.allRooms.Add(_roomID, _obj);
        curRoomObj = _obj;

        _obj.transform.Find("Title/bag1/peopleNum")
            .gameObject.SetActive(this.IsAccordingHireBtn());
        _obj.transform.Find("Title/bag1/hireBtn")
            .gameObject.SetActive(this.IsAccordingHireBtn());

        // The hire button opens the employ panel only when GuideProp's timeline 13 check passes.
        _obj.transform.Find("Title/bag1/hireBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (GuideProp.Inst.Check_Timeline(13))
            {
                UIManager.Jump<UIEmploy, UIRoom>(false, AIManager.Inst.Get_OneAIRefugees());
            }
        });

        // Room types 3 and 4 get a help button. Clearing isChangeCamera makes OnHide clear the
        // camera focus instead of moving the camera back, and roomOpenID lets the next show
        // reselect the current content. The red dot shows while help data for this room is not
        // set.
        if (curRoom.Type == 4 || curRoom.Type == 3)
        {
            _obj.transform.Find("Title/Button").GetComponent<Button>().onClick.AddListener(delegate
            {
                UIProp.Inst.isChangeCamera = false;
                UIProp.Inst.roomOpenID = openID;
                UIManager.Jump<UIHelp, UIRoom>(true, _roomID);
                _obj.transform.Find("Title/Button/red").gameObject.SetActive(false);
            });
            _obj.transform.Find("Title/Button/red").gameObject.SetActive(!GameProp.Inst
                .Get_HelpData(HelpTypeEnum.openRooms, _roomID));
        }
        else
        {
            _obj.transform.Find("Title/Button").gameObject.SetActive(false);
        }

        // Both the filled and the empty hero card slot open the card tab.
        curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag").GetComponent<Button>().onClick
            .AddListener(delegate { OpenCardTab(); });
        curRoomObj.transform.Find("Main/FacTab/heroCard/noneBag").GetComponent<Button>().onClick
            .AddListener(delegate { OpenCardTab(); });
        // No content is selected until OnShow picks one.
        this.curClickContentIndex = -1;

        // Only rooms 2 and 3 show the chip button. Its unlockBag shows a hint instead of opening
        // the chip tab.
        bool couldChange = curRoom.ID == 2 || curRoom.ID == 3;

        var chipSwitchBtn = curRoomObj.transform.Find("Main/FacTab/chipBtn").GetComponent<Button>();
        chipSwitchBtn.onClick.AddListener(delegate { OpenChipTab(); });
        chipSwitchBtn.gameObject.SetActive(couldChange);
        if (couldChange)
        {
            chipSwitchBtn.transform.parent.Find("unlockBag").GetComponent<Button>().onClick.AddListener(delegate
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10017)));
            });
        }

        // Electricity and water shortcuts. Chapter 3 shows a hint and stops. Chapters above 2 (so
        // 4 and later) jump to room 44, or 45 for water, before logging. Chapters 1 and 2 only log
        // the tracking point.
        curRoomObj.transform.Find("Title/ele/btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (TaskProp.Inst.CurrentChapter == 3)
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10032)));
                return;
            }
            else if (TaskProp.Inst.CurrentChapter > 2)
            {
                UIManager.Jump<UIRoom, UIRoom>(false, 44);
            }
            
            SDKManager.inst.BuryThePoint(480);
        });
        curRoomObj.transform.Find("Title/water/btn").GetComponent<Button>().onClick.AddListener(delegate
        {
            if (TaskProp.Inst.CurrentChapter == 3)
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10032)));
                return;
            }
            else if (TaskProp.Inst.CurrentChapter > 2)
            {
                UIManager.Jump<UIRoom, UIRoom>(false, 45);
            }
            
            SDKManager.inst.BuryThePoint(481);
        });

        // Pressing the name tip shows the content description; releasing it hides the description.
        RectTransform _rect = curRoomObj.transform.Find("Main/FacTab/nameBag/mainname/tip").GetComponent<RectTransform>();
        curRoomObj.transform.Find("Main/FacTab/nameBag/mainname/tip").gameObject.AddComponent<ButtonDUCheck>()
            .SetDUAction(() => { Click_DesShow(_rect); }, () => { Click_DesShow(null); });
        
        curRoomObj.transform.Find("Main/FacTab/nameBag/tips")
            .GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10033);
            
        curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag/back (1)/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8024);
        curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag (1)/back (2)/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8024);
        curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag (2)/back (3)/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8025);

        return _obj;
    }

    /// <summary>
    /// Rooms 2 and 3 map to All; rooms 1, 4, 5, 6, 37 and 39 to 42 map to NoChip; every other id
    /// maps to NoChip_NoCard. This choice decides the attribute row layout and the row limit.
    /// </summary>
    private RoomPrefabType GetRoomPrefabType(int _roomId)
    {
        switch (_roomId)
        {
            case 1:
            case 4:
            case 5:
            case 6:
            case 37:
                return RoomPrefabType.NoChip;
            case 2:
            case 3:
                return RoomPrefabType.All;
            default:
            {
                if (_roomId >= 39 && _roomId <= 42)
                {
                    return RoomPrefabType.NoChip;
                }

                return RoomPrefabType.NoChip_NoCard;
            }
        }
    }

    /// <summary>
    /// Number of attribute rows the first bag holds before AttributeInfo reveals attrBag (1). A
    /// NoChip room with 4 filled rows exceeds its limit of 3 and shows the second bag. Unlisted
    /// types fall back to 2.
    /// </summary>
    private int Get_attrHideLimit(int _roomId)
    {
        switch (GetRoomPrefabType(_roomId))
        {
            case RoomPrefabType.All:
                return 2;
            case RoomPrefabType.NoChip:
                return 3;
            case RoomPrefabType.NoChip_NoCard:
                return 4;
        }
        return 2;
    }
    
    /// <summary>
    /// Creates one button per content under this room's bag and records its parts in
    /// RoomContentBtnDic. Contents whose instrument id lookup returns 0 get frame 06, the
    /// no-content icon and level text "0".
    /// </summary>
    private void CreateRoomContent(int _roomID)
    {
        for (int i = 0; i < curRoom.ContentNum; i++)
        {
            GameObject _obj
                = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "roomContentBtn");
            _obj.transform.SetParent(roomBag.Find(_roomID + "/RoomContent/Viewport/bag"), false);
            bool unbuy = curRoom.FindAIInstrumentIDForBite(i) == 0;
            TRoomcontent rc
                = TRoomcontentReader.Lookup(curRoom.GetCurrentContentID(i));
            RoomContentBtn rcb = new RoomContentBtn();
            rcb.tran = _obj.transform;
            rcb.clickImg = rcb.tran.Find("clickImg").GetComponent<Image>();
            rcb.lvBg = rcb.tran.Find("upImg/lvBg").gameObject;
            rcb.lvText = _obj.transform.Find("upImg/lvBg/lvText").GetComponent<MultiText>();
            rcb.isup = rcb.tran.Find("upImg/isup").gameObject;
            rcb.peopleImg = rcb.tran.Find("peopleImg").gameObject;
            rcb.buildImg = rcb.tran.Find("buildImg").gameObject;
            rcb.selectedImg = rcb.tran.Find("selectedImg").gameObject;
            rcb.noPeopleImg = rcb.tran.Find("noPeopleImg").gameObject;
            rcb.newImg = rcb.tran.Find("newImg").gameObject;
            // A per-iteration copy, so each click handler selects its own index instead of the
            // final loop value.
            int _pos = i;
            _obj.GetComponent<Button>().onClick.AddListener(delegate { ClickRefresh(_pos); });

            _obj.name = "roomContentBtn" + i;
            rcb.clickImg.sprite = UIProp.Inst.GetSprites(unbuy ? SpritesType.FacNoContent : SpritesType.FacNewContent,
                int.Parse(rc.Resources2));
            rcb.tran.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,
                "bg_common_frame_0" + (unbuy ? 6 : 1));
            rcb.lvText.text = unbuy ? "0" : rc.Menulevel.ToString();
            // The level badge widens from 48 to 63 for three-digit levels, such as Menulevel 100.
            rcb.lvBg.GetComponent<RectTransform>().sizeDelta =
                new Vector2(rc.Menulevel >= 100 ? 63 : 48, 43.7f);

            rcb.peopleImg.SetActive(false);
            rcb.noPeopleImg.SetActive(false);
            rcb.newImg.SetActive(false);
            if (this.RoomContentBtnDic.ContainsKey(_roomID))
                this.RoomContentBtnDic[_roomID][_pos] = rcb;
        }
    }

    /// <summary>
    /// Prepares the shown room. It recomputes every content's price from its next-level content id
    /// and caches the paths under RoomBag/&lt;id&gt; (buy button, lock and prosperity panels,
    /// content bag). It also resets the scrolls, builds the attribute row list, refreshes cards,
    /// and hides every other room prefab.
    /// </summary>
    private void ShowRefresh()
    {
        roomContentPrices = new Dictionary<int, float>();
        for (int i = 0; i < curRoom.ContentNum; i++)
        {
            int lvContentId = 1;
            lvContentId = curRoom.GetNextLvContentID(i);

            // Prices are rounded once here, so later affordability checks and labels use whole
            // numbers.
            roomContentPrices.Add(i, Mathf.Round(curRoom.Get_UngradeContentCost(lvContentId)));
        }

        curRoomObj = transform.Find("RoomBag/" + curRoom.ID).gameObject;
        curBuyBtn = transform.Find("RoomBag/" + curRoom.ID + "/Main/FacTab/under/buyBtn/buyBtn").GetComponent<Button>();
        // The press-tint handler is added only if it is absent, so a cached prefab keeps a single
        // one across shows.
        if (!curBuyBtn.GetComponent<ButtonClick>())
        {
            curBuyBtn.gameObject.AddComponent<ButtonClick>().SetPointerAction(() =>
            {
                curBuyBtn.transform.Find("Image/Image (1)").GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f,
                    200f / 255f, 1);
            }, () =>
            {
                curBuyBtn.transform.Find("Image/Image (1)").GetComponent<Image>().color = Color.white;
            }, 0.15f);
        }

        curLvmax = transform.Find("RoomBag/"
                                      + curRoom.ID + "/Main/FacTab/lvmax").gameObject;
        unlockObj = transform.Find("RoomBag/"
                                       + curRoom.ID + "/Main/FacTab/under/unlock").gameObject;
        unlockObj.GetComponent<Button>().onClick.AddListener(delegate
        {
            // When UIProp.Inst.IsUnlockCheckpoint is true, the lock panel hides this panel and
            // opens the level panel; otherwise it shows a hint.
            if (UIProp.Inst.IsUnlockCheckpoint)
            {
                UIManager.Hide<UIRoom>();
                UIManager.Show<UILevel>();
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1,
                        PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10008))));
            }
        });
        unBoom = transform.Find("RoomBag/" + curRoom.ID
                                           + "/Main/FacTab/under/unBoom").gameObject;
        unBoom.GetComponent<Button>().onClick.AddListener(delegate { DebugGame.Log("繁荣度不够"); });

        transform
            .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/under/buyBtn/buyBtn/buyBtnName")
            .GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(250);

        curContentBag =
            transform.Find("RoomBag/" + curRoom.ID + "/RoomContent/Viewport/bag");
        curContentBag.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        // Resets the card list scroll to the top, keeping x and z.
        Vector3 CostActErr = CardContent.localPosition;
        CardContent.transform.localPosition =
            new Vector3(CostActErr.x, 0, CostActErr.z);

        curChipBtn = curRoomObj.transform.Find("Main/FacTab/chipBtn").GetComponent<Button>();

        curRoomObj.transform.Find("Title/Button/red").gameObject.SetActive(!GameProp.Inst
            .Get_HelpData(HelpTypeEnum.openRooms, curRoom.ID));

        Refresh_AttributeItems();

        // Each attribute icon gets press and release handlers once. The press passes the row index
        // and that row's value text, which Click_AttrIconShow uses for its per-second description.
        for (int i = 0; i < attributeItems.Count; i++)
        {
            RectTransform _rt = attributeItems[i].Find("icon").GetComponent<RectTransform>();
            UnityEngine.UI.Text valuetext = attributeItems[i].Find("value").GetComponent<MultiText>();
            int _index = i;
            if (_rt.GetComponent<ButtonDUCheck>() == null)
            {
                _rt.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
                        { Click_AttrIconShow(_rt, _index, valuetext); }
                    , () => { Click_AttrIconShow(null, 0, null); });
                _rt.Find("").GetComponent<MultiText>();
            }
        }

        RefreshCard();

        Refresh_SwitchBtn();
        // Every room prefab is hidden before the current one is shown, so only one room is visible
        // at a time.
        for (int i = 0; i < transform.Find("RoomBag").childCount; i++)
        {
            transform.Find("RoomBag").GetChild(i).gameObject.SetActive(false);
        }

        curRoomObj.SetActive(true);

        CardRefreshOnRoomTabLoad();
        // true suppresses value-change tweens during the opening refresh.
        RefreshAttribute(true);
        Refresh_TotalWater_Ele();
    }

    /// <summary>
    /// Lists the attribute rows in the order AttributeInfo fills them. The last entry sits in
    /// attrBag (2) for every layout and is reserved for the time attribute. There are 5 rows for
    /// All, 7 for NoChip and 5 for NoChip_NoCard.
    /// </summary>
    private void Refresh_AttributeItems()
    {
        attributeItems.Clear();
        switch (GetRoomPrefabType(roomID))
        {
            case RoomPrefabType.All:
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem0"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem1"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem0"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem1"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (2)/effectBag/attributeItem0"));
                break;
            case RoomPrefabType.NoChip:
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem0"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem1"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem2"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem0"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem1"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem2"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (2)/effectBag/attributeItem0"));
                break;
            case RoomPrefabType.NoChip_NoCard:
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem0"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem1"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem2"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag/effectBag/attributeItem3"));
                attributeItems.Add(transform
                    .Find("RoomBag/" + curRoom.ID + "/Main/FacTab/attrBags/attrBag (2)/effectBag/attributeItem0"));
                break;
        }
    }

    /// <summary>
    /// 刷新总属性
    /// </summary>
    private void RefreshAttribute(bool _isShow = false)
    {
        // Only rooms 4, 5 and 6 have header totals; other ids only update the test text line.
        switch (curRoom.ID)
        {
            case 4:
            case 5:
                QuestTeamRoom room = MapManagerProp.Inst.GetRoom(curRoom.ID) as QuestTeamRoom;
                // The previous label text, stripped of color tags, is read before it is
                // overwritten, so a tween plays only when the number changes.
                string lastresourceMax = PublicFunction.PaintText_Clear(curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem0/value").GetComponent<MultiText>().text);
                string lastMoneyGrowth = PublicFunction.PaintText_Clear(curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem1/value").GetComponent<MultiText>().text);

                // Each total turns green when it exceeds 80% of the other. ResourcesMax 1000 with
                // ResourcesOnce1 700 makes 1000 green (above 560) and 700 red (not above 800).
                QuickColor color0 = room.ResourcesMax > (room.ResourcesOnce1 * 0.8f)
                    ? QuickColor.Green
                    : QuickColor.Red;
                string resourceMax = PublicFunction.PaintText(Mathf.FloorToInt(room.ResourcesMax).ToString(), color0);
                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem0/value").GetComponent<MultiText>().text =
                    resourceMax;

                QuickColor color1 = room.ResourcesOnce1 > (room.ResourcesMax * 0.8f)
                    ? QuickColor.Green
                    : QuickColor.Red;
                string moneyGrowth = PublicFunction.PaintText(Mathf.FloorToInt(room.ResourcesOnce1).ToString(), color1);
                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem1/value").GetComponent<MultiText>().text =
                    moneyGrowth;

                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem1").gameObject.SetActive(true);
                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem2").gameObject.SetActive(false);
                
                DebugGame.Log("check uiroom " + lastresourceMax + " : " + Mathf.FloorToInt(room.ResourcesMax).ToString());
                // There is no pulse during the opening refresh (_isShow), when the number is
                // unchanged, or when the old text equals the literal checked here.
                if (lastresourceMax != Mathf.FloorToInt(room.ResourcesMax).ToString() &&
                    lastresourceMax != "500000" && !_isShow)
                {
                    DoTweenManager.Inst.UITween_ValueChange(curRoomObj.transform
                        .Find("Title/totalAttr/attrBag/effectBag/attributeItem0/value").GetComponent<RectTransform>());
                }

                if (lastMoneyGrowth != Mathf.FloorToInt(room.ResourcesOnce1).ToString() &&
                    lastMoneyGrowth != "500000" && !_isShow)
                {
                    DoTweenManager.Inst.UITween_ValueChange(curRoomObj.transform
                        .Find("Title/totalAttr/attrBag/effectBag/attributeItem1/value").GetComponent<RectTransform>());
                }

                break;
            // Room 6 compares warehouse capacity with total converted resources under the same 80%
            // rule, using row 2 instead of row 1.
            case 6:
                string lastresourceMax2 = PublicFunction.PaintText_Clear(curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem0/value").GetComponent<MultiText>().text);
                string lastMoneyGrowth2 = PublicFunction.PaintText_Clear(curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem2/value").GetComponent<MultiText>().text);

                QuickColor color3 = MapManagerProp.Inst.WarehouseUpper >
                                    (MapManagerProp.Inst.ResConvertedAll * 0.8f)
                    ? QuickColor.Green
                    : QuickColor.Red;
                string resourceMax2 =
                    PublicFunction.PaintText(Mathf.FloorToInt(MapManagerProp.Inst.WarehouseUpper).ToString(), color3);
                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem0/value").GetComponent<MultiText>().text =
                    resourceMax2;

                QuickColor color4 = MapManagerProp.Inst.ResConvertedAll >
                                    (MapManagerProp.Inst.WarehouseUpper * 0.8f)
                    ? QuickColor.Green
                    : QuickColor.Red;
                string moneyGrowth2 =
                    PublicFunction.PaintText(Mathf.FloorToInt(MapManagerProp.Inst.ResConvertedAll).ToString(),
                        color4);
                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem2/value").GetComponent<MultiText>().text =
                    moneyGrowth2;

                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem1").gameObject.SetActive(false);
                curRoomObj.transform
                    .Find("Title/totalAttr/attrBag/effectBag/attributeItem2").gameObject.SetActive(true);

                if (lastresourceMax2 != Mathf.FloorToInt(MapManagerProp.Inst.WarehouseUpper).ToString() &&
                    lastresourceMax2 != "500000" && !_isShow)
                {
                    DoTweenManager.Inst.UITween_ValueChange(curRoomObj.transform
                        .Find("Title/totalAttr/attrBag/effectBag/attributeItem0/value").GetComponent<RectTransform>());
                }

                if (lastMoneyGrowth2 != Mathf.FloorToInt(MapManagerProp.Inst.ResConvertedAll).ToString() &&
                    lastMoneyGrowth2 != "44444" && !_isShow)
                {
                    DoTweenManager.Inst.UITween_ValueChange(curRoomObj.transform
                        .Find("Title/totalAttr/attrBag/effectBag/attributeItem2/value").GetComponent<RectTransform>());
                }

                break;
        }

        // The room's free text line gets raw totals only when GameProp.Inst.IsTest is set;
        // otherwise it is emptied.
        transform.Find("RoomBag/" + curRoom.ID + "/MultiText").GetComponent<MultiText>().text =
            GameProp.Inst.IsTest
                ? ("收益 带回来的资源:" + (MapManagerProp.Inst.ResMultiplier1 / 24).ToString() + "    探索队单次带回材料量的上限" +
                   (MapManagerProp.Inst.ResTeamMax / 24).ToString() + "    仓库的存储资源上限" +
                   (MapManagerProp.Inst.WarehouseUpper / 24).ToString() + "   24h分拣机资源转化数量" +
                   (MapManagerProp.Inst.ResConvertedAll / 24).ToString())
                : "";
    }

    /// <summary>
    /// Fills the attribute rows for one content. All rows are hidden, then rows are filled from 0
    /// in a fixed order: water, electricity, Effect1 to Effect7. Time goes into the last row and
    /// swaps attrBag (2) in for attrBag (5). curAttreffectIds records each filled row's effect id
    /// in the same order for Click_AttrIconShow.
    /// </summary>
    private void AttributeInfo(int _pos, TRoomcontent _roomcontent)
    {
        foreach (Transform tf in attributeItems)
        {
            tf.gameObject.SetActive(false);
        }

        curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag (2)").gameObject.SetActive(false);
        var _howLong = curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag (5)");
        if (_howLong != null)
            _howLong.gameObject.SetActive(true);
        int _itemIndex = 0;
        int _iconIndex = 0;
        int effectID = -1;
        float value = 0;
        float changeValue = 0;
        curAttreffectIds = new List<int>();

        if (_roomcontent.PowerWater != 0)
        {
            effectID = 102;
            _iconIndex = AttributesReader.Lookup(effectID).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, -2);
            changeValue = curRoom.CheckChangeValue(_pos, ContentAttrType.water);
            // Water and electricity rows appear only when the value is positive, or when it is
            // zero with a positive change.
            if (value > 0 || (changeValue > 0 && value == 0))
            {
                SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
                _itemIndex++;
            }
        }

        if (_roomcontent.PowerEle != 0)
        {
            effectID = 101;
            _iconIndex = AttributesReader.Lookup(effectID).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, -1);
            changeValue = curRoom.CheckChangeValue(_pos, ContentAttrType.electricity);
            if (value > 0 || (changeValue > 0 && value == 0))
            {
                SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
                _itemIndex++;
            }
        }

        // An effect needs a non-zero id, a table entry and a non-zero icon number. Unlike water
        // and electricity, it is shown whatever its value.
        if (_roomcontent.Effect1 != 0 && AttributesReader.Lookup(_roomcontent.Effect1) != null &&
            AttributesReader.Lookup(_roomcontent.Effect1).artnum != 0)
        {
            effectID = _roomcontent.Effect1;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect1).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 1);
            changeValue = curRoom.CheckChangeValue(_pos, 1);
            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }

        if (_roomcontent.Effect2 != 0 && AttributesReader.Lookup(_roomcontent.Effect2) != null &&
            AttributesReader.Lookup(_roomcontent.Effect2).artnum != 0)
        {
            effectID = _roomcontent.Effect2;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect2).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 2);
            changeValue = curRoom.CheckChangeValue(_pos, 2);

            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }

        if (_roomcontent.Effect3 != 0 && AttributesReader.Lookup(_roomcontent.Effect3) != null &&
            AttributesReader.Lookup(_roomcontent.Effect3).artnum != 0)
        {
            effectID = _roomcontent.Effect3;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect3).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 3);
            changeValue = curRoom.CheckChangeValue(_pos, 3);
            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }

        if (_roomcontent.Effect4 != 0 && AttributesReader.Lookup(_roomcontent.Effect4) != null &&
            AttributesReader.Lookup(_roomcontent.Effect4).artnum != 0)
        {
            effectID = _roomcontent.Effect4;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect4).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 4);
            changeValue = curRoom.CheckChangeValue(_pos, 4);
            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }

        if (_roomcontent.Effect5 != 0 && AttributesReader.Lookup(_roomcontent.Effect5) != null &&
            AttributesReader.Lookup(_roomcontent.Effect5).artnum != 0)
        {
            effectID = _roomcontent.Effect5;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect5).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 5);
            changeValue = curRoom.CheckChangeValue(_pos, 5);
            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }

        if (_roomcontent.Effect6 != 0 && AttributesReader.Lookup(_roomcontent.Effect6) != null &&
            AttributesReader.Lookup(_roomcontent.Effect6).artnum != 0)
        {
            effectID = _roomcontent.Effect6;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect6).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 6);
            changeValue = curRoom.CheckChangeValue(_pos, 6);
            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }

        if (_roomcontent.Effect7 != 0 && AttributesReader.Lookup(_roomcontent.Effect7) != null &&
            AttributesReader.Lookup(_roomcontent.Effect7).artnum != 0)
        {
            effectID = _roomcontent.Effect7;
            _iconIndex = AttributesReader.Lookup(_roomcontent.Effect7).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, 7);
            changeValue = curRoom.CheckChangeValue(_pos, 7);
            SetAttributeItem(_itemIndex, _iconIndex, value, effectID, changeValue);
            _itemIndex++;
        }
        
        if (_roomcontent.Time != 0)
        {
            effectID = 103;
            _iconIndex = AttributesReader.Lookup(effectID).artnum;
            value = curRoom.CheckValue(_pos, _roomcontent, -3);
            // The time change is rounded to one decimal by formatting and parsing: 1.26 becomes
            // 1.3.
            changeValue = float.Parse(curRoom.CheckChangeValue(_pos, ContentAttrType.time).ToString("f1"));
            SetAttributeItem(attributeItems.Count - 1, _iconIndex, value, effectID, changeValue);
            curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag (2)").gameObject.SetActive(true);
            if (_howLong != null)
                curRoomObj.transform.Find("Main/FacTab/attrBags/attrBag (5)").gameObject.SetActive(false);
        }
                
        // The second bag shows only when more rows were filled than the first bag holds. A NoChip
        // room (limit 3) with water and three effects fills 4 and shows it; otherwise attrBag (4)
        // takes its place.
        bool showAttrBag1 = _itemIndex > Get_attrHideLimit(curRoom.ID);
        curRoomObj.transform
            .Find("Main/FacTab/attrBags/attrBag (1)").gameObject.SetActive(showAttrBag1);
        curRoomObj.transform
            .Find("Main/FacTab/attrBags/attrBag (4)").gameObject.SetActive(!showAttrBag1);
    }

    /// <summary>
    /// Renders one row: icon, current value and colored change. For unbuilt contents the change
    /// becomes the main value and the add text is cleared.
    /// </summary>
    private void SetAttributeItem(int _itemIndex, int _imageIndex, float _value, int _effectId, float _addValue = 0)
    {
        Transform item = attributeItems[_itemIndex];
        bool unbuy = curRoom.FindAIInstrumentIDForBite(curClickContentIndex) == 0;
        item.Find("icon").GetComponent<Image>().sprite =
            GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, _imageIndex + "");
        DebugGame.Log("check iconshow add attreffectIds " + _effectId + " : " + curAttreffectIds.Count);
        // The effect id is recorded before 101 and 102 are mapped to 0. Icon taps still see the
        // real id, while formatting treats water and electricity as id 0.
        curAttreffectIds.Add(_effectId);
        if (_effectId == 101 || _effectId == 102)
        {
            _effectId = 0;
        }

        // Red when the change or the value is negative; green otherwise.
        string color = _addValue < 0 || _value < 0 ? "fe6969" : "64ff97";
        string addStr = _addValue.ToString();
        string _op = "";
        string _modiText = "";

        if (_addValue != 0)
        {
            switch (_effectId)
            {
                case 25:
                case 34:
                case 37:
                    break;
                default:
                    // Ids 25, 34 and 37 get no sign here because GetSpAttributeValue adds '-'. Id
                    // 0 always gets '+' and its value is made absolute, so a water change of -2
                    // shows as a red "+2".
                    _op = _addValue > 0 || _effectId == 0 ? "+" : "";
                    break;
            }

            addStr = GetSpAttributeValue(_effectId, _addValue);
            _modiText = "<color=#" + color + ">" + _op + addStr
                                          + "</color>";
            item.Find("add").GetComponent<MultiText>().text = _modiText;
            item.Find("add").gameObject.SetActive(true);
        }
        else
        {
            item.Find("add").gameObject.SetActive(false);
        }

        string valueStr = "";
        if (!unbuy)
        {
            valueStr = GetSpAttributeValue(_effectId, _value);
        }
        else
        {
            valueStr = "<color=#" + color + ">" + addStr
                                          + "</color>";
            item.Find("add").GetComponent<MultiText>().text = "";
        }

        item.Find("value").GetComponent<MultiText>().text = valueStr;
        item.gameObject.SetActive(true);
    }

    /// <summary>
    /// 部分属性值的展示规则，比如百分比的数据处理 根据加成属性id
    /// </summary>
    private string GetSpAttributeValue(int _effectId, float _value)
    {
        // Formats a value by effect id. Ids 18, 22, 26, 31 and 45 become percentages. Id 35 is
        // scaled by 0.01 and formatted with two decimals. Ids 25, 34 and 37 get a leading '-'
        // unless zero. For any other id, 0 becomes absolute and non-integers show one decimal
        // (except id 11): 2.5 gives "2.5", 4 gives "4".
        switch (_effectId)
        {
            case 18:
                return PublicFunction.Float2Percent(_value, 100);
            case 35:
                return PublicFunction.Float2PercentTwo(_value * 0.01f, 100);
            case 22:
            case 26:
            case 31:
            case 45:
                return PublicFunction.Float2Percent(_value, 100);
            case 25:
            case 34:
            case 37:
                return _value == 0 ? PublicFunction.Float2Percent(_value, 100) : "-"+PublicFunction.Float2Percent(_value, 100);
            default:
                if (_effectId == 0)
                {
                    _value = Mathf.Abs(_value);
                }

                if ((int) _value != _value && _effectId != 11)
                {
                    return _value.ToString("f1");
                }
                else
                {
                    return _value.ToString();
                }
        }
    }


    /// <summary>
    /// Selects content _pos and redraws everything about it: camera focus, highlight, texts, icon,
    /// lock, prosperity and max panels, price, costs, attributes and chip. _isBuy is true after an
    /// upgrade; it changes the camera call and the guide timing. ShowRefresh must have run for the
    /// current room, because this reads roomContentPrices, curBuyBtn, unlockObj and unBoom.
    /// </summary>
    private void ClickRefresh(int _pos, bool _isBuy = false)
    {
        DebugGame.Log("刷新UIRoom");
        openID = _pos;
        CameraManager.Inst.CameraMoveFac(curRoom.ID, _pos, !_isBuy);
        int facid = curRoom.GetCurrentContentID(_pos);
        TRoomcontent rc =
            TRoomcontentReader.Lookup(facid);
        // Tower-like content types also pass their instrument to AIManager as the clicked tower.
        if (rc.Unitdescript == (int)ContentType.mainFirePoint || rc.Unitdescript == (int)ContentType.rover ||
            rc.Unitdescript == (int)ContentType.basic || rc.Unitdescript == (int)ContentType.AUTOMATICTURRET)
        {
            AIManager.Inst.SetClickAITower(curRoom.GetInstrument(rc.Facid));
        }

        bool unbuy = curRoom.FindAIInstrumentIDForBite(_pos) == 0;
        int lv = curRoom.GetLevelWithInstrument(_pos);
        bool lvMax = lv == curRoom.GetFacMaxLeve(_pos);
        // The old button is reset before the index changes, then the new one is highlighted with
        // frame 08.
        Refresh_ClickBtn();
        this.curClickContentIndex = _pos;
        curContentBag.GetChild(this.curClickContentIndex).GetComponent<Image>().sprite =
            GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_08");
        curContentBag.GetChild(this.curClickContentIndex).Find("upImg/lvBg").GetComponent<Image>().sprite =
            GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_lvsubscript_06");
        curContentBag.GetChild(this.curClickContentIndex).Find("clickImg").GetComponent<Image>()
            .sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(rc.Resources2));

        curRoomObj.transform.Find("Main/FacTab/nameBag/mainname/name")
            .GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(rc.UnitnameId);
        curRoomObj.transform.Find("Main/FacTab/descrip/Viewport/Content/Text")
            .GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(rc.Text);

        curRoomObj.transform.Find("Main/FacTab/icon/iconImg").GetComponent<Image>().sprite =
            UIProp.Inst.GetSprites(unbuy ? SpritesType.FacNoContent : SpritesType.FacNewContent,
                int.Parse(rc.Resources2));
        curRoomObj.transform.Find("Main/FacTab/icon").GetComponent<Image>()
            .sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,
            "bg_common_frame_0" + (unbuy ? 6 : 1));

        if (_isBuy && lv == 1)
        {
            curContentBag.GetChild(this.curClickContentIndex).Find("clickImg").GetComponent<Image>()
                .sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(rc.Resources2));
        }

        Refresh_IsTherePeople(rc);
        Refresh_MoneyGrowth(rc);
        curRoomContentPrice = roomContentPrices[_pos];
        // The lock panel shows when the content's required checkpoint is at or above the current
        // level. Requirement 5 at level 3 or at level 5 shows it; requirement 5 at level 6 does
        // not.
        bool couldUnlock = rc.CensorshipPre >= CheckpointProp.Inst.GetLevel;
        unlockObj.SetActive(couldUnlock);
        if (couldUnlock)
        {
            unlockObj.transform.Find("unlockConditions").GetComponent<MultiText>().text =
                PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(10007),
                    " " + PublicFunction.PaintText(rc.CensorshipPre.ToString(), QuickColor.Yellow)));
        }

        //查看是否建造食物间携带了大锅
        bool openShop = true;
        // Content of unit type 1034 also needs a kenner room. Without one, the lock panel shows
        // with another text and the buy panel stays hidden.
        if (rc.Unitdescript == 1034)
        {
            openShop = (MapManagerProp.Inst.GetRoomID(MapFacilityEnum.kenner) != -1);
            if (!openShop)
            {
                unlockObj.SetActive(true);
                unlockObj.transform.Find("unlockConditions").GetComponent<MultiText>().text =
                    UIMainProp.Inst.GetLanguage(258);
            }
        }

        int prosperityLv = 0;
        // The prosperity block applies only to built contents below max level that are not locked,
        // and only when GetMaxLv returns true. Its out level fills the message.
        bool prosperilityCouldBoom = !unbuy && ProsperityProp.Inst.GetMaxLv(rc.Id, out prosperityLv) && !lvMax &&
                                     !couldUnlock;
        unBoom.gameObject.SetActive(prosperilityCouldBoom);
        if (prosperilityCouldBoom)
        {
            unBoom.transform.Find("Txt").GetComponent<MultiText>().text =
                UIMainProp.Inst.GetLanguage(10027).Replace("{0}", prosperityLv.ToString());
        }

        curBuyBtn.transform.Find("costBag/buy/money").gameObject.SetActive(true);
        curBuyBtn.transform.Find("costBag/buy/money/value").GetComponent<UnityEngine.UI.Text>().text =
            Mathf.Round(roomContentPrices[_pos]).ToString("f0");
        // Old listeners are removed so the button acts only on this index. IsPrompt decides
        // between a direct upgrade and a confirmation dialog.
        curBuyBtn.onClick.RemoveAllListeners();
        if (IsPrompt(facid))
        {
            curBuyBtn.onClick.AddListener(delegate { Click_BuyBtn(_pos); });
        }
        else
        {
            string title = UIMainProp.Inst.GetLanguageStr(404);
            string content = "";
            UITIPSMessage message = new UITIPSMessage(
                title,
                content,
                () => Click_BuyBtn(_pos),
                null, false,
                SoundEffect.ButtonClick,
                SoundEffect.ButtonClick);
            curBuyBtn.onClick.AddListener(delegate { UIManager.Show<UITIPS>(message); });
        }

        // Refugee and day-dormitory rooms never show water or electricity costs.
        bool isShowCost = curRoom.Type == (int) MapFacilityEnum.refugees ||
                          curRoom.Type == (int) MapFacilityEnum.dormitoryDay;

        #region 按钮消耗

        float eleCost = 0, waterCost = 0;
        // CheckBuy reads the curRoomContentPrice set above, so the result matches this content.
        Refresh_BuyBtn(CheckBuy(out eleCost, out waterCost));
        // Costs show as absolute values: green when the stock covers them, red otherwise. Each row
        // shows only when its cost is non-zero.
        QuickColor _waterColor = MapManagerProp.Inst.IsEnoughWater(Mathf.Abs(waterCost))
            ? QuickColor.Green
            : QuickColor.Red;
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem0/value").GetComponent<MultiText>().
            text = PublicFunction.PaintText(Mathf.Abs(waterCost).ToString(), _waterColor);
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem0").gameObject.SetActive(
            waterCost != 0 && !isShowCost);
        QuickColor _eleColor = MapManagerProp.Inst.IsEnoughEletricty(Mathf.Abs(eleCost))
            ? QuickColor.Green
            : QuickColor.Red;
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem1/value").GetComponent<MultiText>().
            text = PublicFunction.PaintText(Mathf.Abs(eleCost).ToString(), _eleColor);
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem1").gameObject.SetActive(
            eleCost != 0 && !isShowCost);
        bool showCostBag = (eleCost != 0 || waterCost != 0) && !isShowCost;
        curBuyBtn.transform.Find("back").gameObject.SetActive(showCostBag);
        curBuyBtn.transform.parent.Find("interval").gameObject.SetActive(showCostBag);

        #endregion

        curContentBag.GetChild(_pos).Find("upImg/lvBg/lvText").GetComponent<MultiText>().text =
            unbuy ? "0" : rc.Menulevel.ToString();
        curContentBag.GetChild(_pos).Find("upImg/lvBg").GetComponent<RectTransform>().sizeDelta =
            new Vector2(rc.Menulevel >= 100 ? 63 : 48, 43.7f);
        curRoomObj.transform.Find("Main/FacTab/icon/lv").gameObject.SetActive(false);
        curRoomObj.transform.Find("Main/FacTab/lv").GetComponent<MultiText>().text = "Lv" + (unbuy ? "0" : rc.Menulevel.ToString());
        AttributeInfo(_pos, rc);
        // The buy panel shows only when the content is below max level, not locked, not waiting on
        // a kenner room and not blocked by prosperity.
        curBuyBtn.transform.parent.gameObject.SetActive(!lvMax && !couldUnlock && openShop && !prosperilityCouldBoom);
        curLvmax.gameObject.SetActive(lvMax);
        RefreshChip(_pos, unbuy, couldUnlock);
        // Marks this content as viewed in the saved unlock map.
        Click_UnlockContent(rc.Facid);
        // The new marker is cleared on first selection. Contents at level 1 or below show the
        // build marker in its place.
        if (curContentBag.GetChild(this.curClickContentIndex).Find("newImg").gameObject.activeSelf)
        {
            curContentBag.GetChild(this.curClickContentIndex).Find("newImg").gameObject.SetActive(false);
            if (lv <= 1)
            {
                curContentBag.GetChild(this.curClickContentIndex).Find("buildImg").gameObject.SetActive(true);
            }
        }

        Refresh_TotalWater_Ele();
        // The guide check runs 0.3 s later, except right after an upgrade while the hand points at
        // a content button.
        if (!_isBuy || guide_isup != 2)
            DoTweenManager.Inst.DelayFunction(0.3f, () => { this.Guide_UpTrigger(); });
    }

    /// <summary>
    /// Shows the hire tip for contents that take a worker (Man 1), whose instrument exists and has
    /// no person, except camp and crow types. A missing instrument counts as staffed, which also
    /// keeps IsPeople from being read on null.
    /// </summary>
    private void Refresh_IsTherePeople(TRoomcontent _content)
    {
        bool ifNull = curRoom.GetInstrument(_content.Facid) == null;
        bool couldHire = _content.Man == 1;
        bool isPeople = ifNull || curRoom.GetInstrument(_content.Facid).IsPeople;
        bool isRefugee = _content.Unitdescript == (int)ContentType.camp || _content.Unitdescript == (int)ContentType.crow;

        curRoomObj.transform.Find("Main/FacTab/nameBag/tips").gameObject.SetActive(couldHire && !isPeople && !isRefugee);
    }

    /// <summary>
    /// Re-evaluates only affordability and price color; the cost rows keep their last values.
    /// </summary>
    private void RefreshCurBuyBtn()
    {
        float eleCost, waterCost;
        Refresh_BuyBtn(CheckBuy(out eleCost, out waterCost));
    }

    /// <summary>
    /// Enables the buy button only when the upgrade is affordable, and colors its label and price
    /// yellow or red. The label uses text 210 for an unbuilt content and 250 for an upgrade.
    /// curClickContentIndex must be a key of roomContentPrices.
    /// </summary>
    private void Refresh_BuyBtn(bool _couldBuy)
    {
        curBuyBtn.interactable = _couldBuy;
        bool unbuy = curRoom.FindAIInstrumentIDForBite(curClickContentIndex) == 0;
        curBuyBtn.transform.Find("Image/Image (2)").gameObject.SetActive(!_couldBuy);
        QuickColor _color = _couldBuy ? QuickColor.Yellow : QuickColor.Red;
        curBuyBtn.transform.Find("buyBtnName").GetComponent<MultiText>().text =
            PublicFunction.PaintText(UIMainProp.Inst.GetLanguage(unbuy ? 210 : 250), _color);
        curBuyBtn.transform.Find("costBag/buy/money/value").GetComponent<UnityEngine.UI.Text>().text
            = PublicFunction.PaintText(
                Mathf.Round(roomContentPrices[curClickContentIndex]).ToString("f0"),
                _color);
    }

    /// <summary>
    /// Maps the content type to a type code for RefreshResEvent 31. Room 4 gets a different code
    /// than other rooms for the same content types, and unlisted types send nothing.
    /// </summary>
    private void Refresh_MoneyGrowth(TRoomcontent _content)
    {
        int type = 0;
        switch (_content.Unitdescript)
        {
            case (int)ContentType.STORAGESHELF:
                type = 5;
                break;
            case (int)ContentType.SORTER:       //分拣机
            case (int)ContentType.REFININGMACHINE:
            case (int)ContentType.ACCELERATIONCOMPONENT:
            case (int)ContentType.REPAIRDEVICE:
                type = 6;
                break;
            case (int)ContentType.DISCOVERYSET:
            case (int)ContentType.VEHICLEAROMR:
            case (int)ContentType.VEHICLEFUELTANK:
            case (int)ContentType.DOG:
                type = curRoom.ID == 4 ? 1 : 3;
                break;
            case (int)ContentType.VEHICLEWEAPON:
            case (int)ContentType.VEHICLECAPACITY:
                type = curRoom.ID == 4 ? 2 : 4;
                break;
        }

        if (type != 0)
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
                new EventProp.RefreshResEvent(31, type));
        }
    }

    /// <summary>
    /// Returns true for every content, so ClickRefresh wires the buy button to upgrade directly.
    /// </summary>
    public bool IsPrompt(int _pos)
    {
        return true;
    }

    /// <summary>
    /// 属性图标的点击展示处理
    /// </summary>
    private void Click_AttrIconShow(RectTransform _iconRect, int _index, UnityEngine.UI.Text text = null)
    {
        if (_iconRect == null)
        {
            IconShowTab.gameObject.SetActive(false);
            return;
        }

        int _effectId = 1;
        switch (_index)
        {
            case 10:
                _effectId = 21;
                break;
            case 11:
                _effectId = 20;
                break;
            case 12:
                _effectId = 22;
                break;
            case 20:
                _effectId = 23;
                break;
            case 22:
                _effectId = 24;
                break;
            default:
            {
                if (_index >= 10)
                {
                    break;
                }

                // The last row is the time row, so it maps to the last recorded id. Other rows use
                // their own position and fall back to the first id. With 7 rows and ids [102, 5,
                // 103], row 6 gives 103, row 1 gives 5 and row 4 gives 102.
                if (attributeItems.Count - 1 == _index)
                {
                    _effectId = curAttreffectIds[curAttreffectIds.Count - 1];
                }
                else
                    _effectId = curAttreffectIds.Count > _index ? curAttreffectIds[_index] : curAttreffectIds[0];
                break;
            }
        }

        DebugGame.Log("check attrIcon click " + _index + " : " + _effectId);
        DebugGame.Log("check attrIcon click " + curAttreffectIds.Count + " : " + attributeItems.Count);
        Attributes attr = AttributesReader.Lookup(_effectId);
        if (attr.attrTextId == 8014 || attr.descId > 0)
        {
            var _desc = IconShowTab.Find("bag/desc").GetComponent<MultiText>();
            int descId = AttributesReader.Lookup(_effectId).descId;
            string descStr = descId == 0 ? "" : UIMainProp.Inst.GetLanguage(descId);
            // For attrTextId 8014, with the row text available and a non-empty description, the
            // description becomes the row value, then '/', then the seconds word.
            if (attr.attrTextId == 8014 && text != null && descStr != "")
            {
                descStr = text.text + "/" + UIMainProp.Inst.GetLanguage(QuickLanguage.second);
            }

            _desc.text = descStr;
            DebugGame.Log("check attrIcon sizeDelta "+_desc.GetComponent<RectTransform>().sizeDelta.x);
            // Descriptions 600 units wide or more are rewrapped by SmartWrap with argument 2.
            if (_desc.GetComponent<RectTransform>().sizeDelta.x >= 600)
            {
                _desc.text = PublicFunction.SmartWrap(descStr,2);
            }
            IconShowTab.Find("bag/back").gameObject.SetActive(true);
            IconShowTab.Find("bag/desc").gameObject.SetActive(true);
        }
        else
        {
            IconShowTab.Find("bag/desc").gameObject.SetActive(false);
            IconShowTab.Find("bag/back").gameObject.SetActive(false);
        }

        // per is the icon's horizontal offset from the screen center, from -1 to 1. offsetX shifts
        // the tooltip back toward the center by 2 × per². An icon at three quarters of the width
        // gives per 0.5 and offsetX -0.5; an icon at one quarter gives +0.5.
        float per = (UIManager.UICamera.WorldToScreenPoint(_iconRect.position).x - Screen.width / 2f) /
                    (Screen.width / 2f);
        float offsetX = (per < 0 ? 2 : -2) * Mathf.Pow(per, 2);
        IconShowTab.Find("bag/name").GetComponent<MultiText>().text =
            UIMainProp.Inst.GetLanguage(AttributesReader.Lookup(_effectId).attrTextId);
        IconShowTab.Find("bag").GetComponent<RectTransform>().position =
            _iconRect.position + new Vector3(offsetX, 0.45f, 0);
        IconShowTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the selected content's description above the tip icon, or hides it when the rect is
    /// null.
    /// </summary>
    private void Click_DesShow(RectTransform _iconRect)
    {
        if (_iconRect == null)
        {
            DesTab.gameObject.SetActive(false);
            return;
        }

        MultiText _desc = DesTab.Find("bag/back/desc").GetComponent<MultiText>();
        TRoomcontent curRoomContent =
            TRoomcontentReader.Lookup(curRoom.GetCurrentContentID(this.curClickContentIndex));
        string descStr = UIMainProp.Inst.GetLanguage(curRoomContent.Text);

        _desc.text = descStr;

        DesTab.Find("bag").GetComponent<RectTransform>().position =
            _iconRect.position + new Vector3(0, 0.55f, -0.5f);
        DesTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens help for the current room directly, without the camera and reselection handling of the
    /// header help button.
    /// </summary>
    private void ClickHelp()
    {
        UIManager.Show<UIHelp>(curRoom.ID);
    }
    
    /// <summary>
    /// Upgrades content _pos and animates what changed. Row texts are captured first, then
    /// ContentUpgrade runs, only this index's price is recomputed and ClickRefresh redraws. Rows
    /// are compared by position, and each visible row whose text changed pulses.
    /// </summary>
    private void Click_BuyBtn(int _pos)
    {
        SoundManager.Inst.PlayButton(SoundEffect.FacilityStrengthening);
        List<string> oldValues = new List<string>();
        for (int i = 0; i < attributeItems.Count; i++)
        {
            oldValues.Add(attributeItems[i].Find("value").GetComponent<UnityEngine.UI.Text>().text);
        }

        curRoom.ContentUpgrade(_pos);
        // Marks this show as containing an upgrade, for the comment prompt on close.
        isUpComment = true;
        roomContentPrices[_pos] = Mathf.Round(curRoom.Get_UngradeContentCost(curRoom.GetNextLvContentID(_pos)));
        ClickRefresh(_pos, true);
        RefreshAttribute();
        Refresh_TotalWater_Ele();
        for (int i = 0; i < attributeItems.Count; i++)
        {
            if (attributeItems[i].gameObject.activeSelf)
            {
                if (attributeItems[i].Find("value").GetComponent<UnityEngine.UI.Text>().text != oldValues[i])
                {
                    DoTweenManager.Inst.UITween_ValueChange(attributeItems[i].GetComponent<RectTransform>());
                }
            }
        }

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(0));

        //购买建筑设置耗电耗水值
        bool isShowCost = curRoom.Type == (int) MapFacilityEnum.refugees ||
                          curRoom.Type == (int) MapFacilityEnum.dormitoryDay;

        float eleCost = 0, waterCost = 0;
        Refresh_BuyBtn(CheckBuy(out eleCost, out waterCost));
        QuickColor _waterColor = MapManagerProp.Inst.IsEnoughWater(Mathf.Abs(waterCost))
            ? QuickColor.Green
            : QuickColor.Red;
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem0/value").GetComponent<MultiText>().
            text = PublicFunction.PaintText(Mathf.Abs(waterCost).ToString(), _waterColor);
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem0").gameObject.SetActive(
            waterCost != 0 && !isShowCost);
        QuickColor _eleColor = MapManagerProp.Inst.IsEnoughEletricty(Mathf.Abs(eleCost))
            ? QuickColor.Green
            : QuickColor.Red;
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem1/value").GetComponent<MultiText>().
            text = PublicFunction.PaintText(Mathf.Abs(eleCost).ToString(), _eleColor);
        curBuyBtn.transform.Find("costBag/attrBag (3)/effectBag/attributeItem1").gameObject.SetActive(
            eleCost != 0 && !isShowCost);
        bool showCostBag = (eleCost != 0 || waterCost != 0) && !isShowCost;
        curBuyBtn.transform.Find("back").gameObject.SetActive(showCostBag);
        curBuyBtn.transform.parent.Find("interval").gameObject.SetActive(showCostBag);

        // Markers, people count, totals and guide tip are refreshed because the upgrade can change
        // whether other contents are affordable.
        CheckContent();
        CardRefreshOnRoomTabLoad();
        this.Refresh_TotalWater_Ele();
        this.Refresh_GuideTip();
        this.IsContentUp = true;
    }

    /// <summary>
    /// Affordability of the selected upgrade. The resource price must be spendable; water and
    /// electricity are then checked only when their change is negative. A water change of -3 checks
    /// for 3 water, while +3 checks for 0. Both costs are returned for display.
    /// </summary>
    public bool CheckBuy(out float _eleCost, out float _waterCost)
    {
        _eleCost = curRoom.CheckChangeValue(curClickContentIndex, ContentAttrType.electricity);
        _waterCost = curRoom.CheckChangeValue(curClickContentIndex, ContentAttrType.water);
        if (MapManagerProp.Inst.IsExpendResources(curRoomContentPrice))
        {
            if (MapManagerProp.Inst.IsEnoughWater(_waterCost < 0 ? Mathf.Abs(_waterCost) : 0))
            {
                return (MapManagerProp.Inst.IsEnoughEletricty(_eleCost < 0 ? Mathf.Abs(_eleCost) : 0));
            }
        }

        return false;
    }

    /// <summary>
    /// Same check for any content, plus the checkpoint gate (a requirement above the level fails)
    /// and the kenner gate for unit type 1034.
    /// </summary>
    public bool CheckBuy(TRoomcontent _content, int _pos)
    {
        float _eleCost = curRoom.CheckChangeValue(_pos, ContentAttrType.electricity);
        float _waterCost = curRoom.CheckChangeValue(_pos, ContentAttrType.water);
        if (_content.CensorshipPre > CheckpointProp.Inst.GetLevel)
            return false;
        if (_content.Unitdescript == 1034 && MapManagerProp.Inst.GetRoomID(MapFacilityEnum.kenner) == -1)
            return false;
        if (MapManagerProp.Inst.IsExpendResources(roomContentPrices[_pos]))
        {
            if (MapManagerProp.Inst.IsEnoughWater(_waterCost < 0 ? Mathf.Abs(_waterCost) : 0))
            {
                return (MapManagerProp.Inst.IsEnoughEletricty(_eleCost < 0 ? Mathf.Abs(_eleCost) : 0));
            }
        }

        return false;
    }

    /// <summary>
    /// Price, water and electricity check for any index, without the checkpoint or kenner gates.
    /// </summary>
    public bool CheckBuyWithIndex(int _index)
    {
        float _eleCost = curRoom.CheckChangeValue(_index, ContentAttrType.electricity);
        float _waterCost = curRoom.CheckChangeValue(_index, ContentAttrType.water);
        if (MapManagerProp.Inst.IsExpendResources(roomContentPrices[_index]))
        {
            if (MapManagerProp.Inst.IsEnoughWater(_waterCost < 0 ? Mathf.Abs(_waterCost) : 0))
            {
                return (MapManagerProp.Inst.IsEnoughEletricty(_eleCost < 0 ? Mathf.Abs(_eleCost) : 0));
            }
        }

        return false;
    }

    /// <summary>
    /// Updates every content button of the current room: build and upgrade markers, level badge,
    /// staffing icons and new marker. First it counts workers for the room's job; any exception
    /// leaves the count at 0.
    /// </summary>
    public void CheckContent()
    {
        List<float> prices = new List<float>(roomContentPrices.Values);
        List<int> pricesKeys = new List<int>(roomContentPrices.Keys);
        int aINum = 0;

        try
        {
            switch ((MapFacilityEnum)curRoom.Type)
            {
                case MapFacilityEnum.tower:
                    aINum = AIManager.Inst.GetAIHumans(EmployeeType.Partrol).Count;
                    break;
                case MapFacilityEnum.questTeam:
                    aINum = AIManager.Inst.GetAIHumans(EmployeeType.Explorer).Count;
                    if (curRoom.ID == 5)
                    {
                        // Room 5 counts explorers beyond the first four: 6 explorers give 2, and 3
                        // give 0.
                        aINum = Mathf.Clamp(aINum - 4, 0, 99);
                    }

                    break;
                case MapFacilityEnum.warehouse:
                    aINum = MapManagerProp.Inst.GetWarehouseRoom().GetWhiteNightMaximumNumberPeople();
                    break;
                case MapFacilityEnum.dining:
                    aINum = AIManager.Inst.GetAIHumans(EmployeeType.Cook).Count;
                    break;
                case MapFacilityEnum.hospital:
                    aINum = AIManager.Inst.GetAIHumans(EmployeeType.Doctor).Count;
                    break;
                case MapFacilityEnum.cleaning:
                    aINum = AIManager.Inst.GetAIHumans(EmployeeType.Cleaner).Count;
                    break;
                case MapFacilityEnum.buildTeam:
                    aINum = AIManager.Inst.GetAIHumans(EmployeeType.Partrol).Count;
                    break;
            }
        }
        catch
        {
        }

        for (int i = 0; i < prices.Count; i++)
        {
            int _pos = i;
            RoomContentBtn rcb = RoomContentBtnDic[curRoom.ID][_pos];
            TRoomcontent rcontent = curRoom.GetTRoomcontent(i);
            // For affordable contents: level 0 shows the build marker when CheckBuy passes and the
            // checkpoint requirement is below the level; max level shows nothing; other levels
            // show the upgrade arrow unless GetMaxLv reports a prosperity cap. The single &
            // evaluates CheckBuy even when the checkpoint test fails.
            if (CheckBuyWithIndex(i))
            {
                if (curRoom.GetLevelWithInstrument(i) == 0)
                {
                    bool shiSuo = rcontent.CensorshipPre < CheckpointProp.Inst.GetLevel;

                    rcb.buildImg.SetActive(CheckBuy(rcontent, i) & shiSuo);
                    rcb.isup.SetActive(false);
                }
                else if (curRoom.GetLevelWithInstrument(i) == curRoom.GetFacMaxLeve(i))
                {
                    rcb.isup.SetActive(false);
                    rcb.buildImg.SetActive(false);
                }
                else
                {
                    int prosperityLv;
                    bool showIsUp = !ProsperityProp.Inst.GetMaxLv(rcontent.Id, out prosperityLv);
                    rcb.isup.SetActive(showIsUp);
                    rcb.buildImg.SetActive(false);
                }
            }
            else
            {
                rcb.isup.SetActive(false);
                rcb.buildImg.SetActive(false);
            }

            rcb.lvBg.SetActive(curRoom.GetLevelWithInstrument(i) != 0);
            AIInstrument ai = curRoom.GetInstrument(rcontent.Facid);

            bool canBind = (rcontent.Man == 1) && IsBindingDisplayRoom();
            bool bEmployee = false;
            // Towers and quest teams read staffing from the instrument. Other rooms hand out the
            // worker count in content order, so 2 cooks and 3 manned contents mark the first two
            // as staffed.
            if (rcontent.Man >= 1)
            {
                switch (curRoom.Type)
                {
                    case (int) MapFacilityEnum.tower:
                        if (ai != null)
                        {
                            bEmployee = (ai as AITower).IsHavePeople;
                        }

                        break;
                    case (int) MapFacilityEnum.questTeam:
                        if (ai != null)
                        {
                            bEmployee = (ai as AIExplorationEquipment).IsHavePeople;
                        }

                        break;
                    default:
                        if (aINum > 0)
                        {
                            bEmployee = true;
                            aINum--;
                        }

                        break;
                }
            }

            // Staffing is only ever set to true here, never cleared.
            if (ai != null && !ai.IsPeople & bEmployee)
            {
                ai.SetIsPeople(true);
                Refresh_IsTherePeople(rcontent);
            }

            // A content whose checkpoint requirement is passed gets the new marker when
            // Revise_UnlockContent returns true, which replaces the build marker.
            if (rcontent.CensorshipPre != 0)
            {
                bool couldUnlock = rcontent.CensorshipPre < CheckpointProp.Inst.GetLevel;
                if (couldUnlock && Revise_UnlockContent(rcontent.Facid, couldUnlock))
                {
                    rcb.newImg.gameObject.SetActive(true);
                    rcb.buildImg.gameObject.SetActive(false);
                }
            }

            // Staffed and unstaffed icons appear only for contents with Man 1 in rooms listed in
            // bindingDisplayRoom.
            rcb.peopleImg.SetActive(canBind && bEmployee);
            rcb.noPeopleImg.SetActive(canBind && !bEmployee);
        }
    }

    /// <summary>
    /// Saved map from facility id to state: "0" recorded while locked, "1" unlocked but not yet
    /// viewed, "2" viewed. A known id returns true only in state "1". An unknown id is added as "1"
    /// or "0", depending on _couldUnlock, and saved; existing entries are not changed here.
    /// </summary>
    private bool Revise_UnlockContent(int _facId, bool _couldUnlock)
    {
        bool showNew = false;
        Dictionary<string, string> ldic = PublicFunction.Str2Dic(ReadWrite.Inst.UnlockContent.Read());
        if (ldic.ContainsKey(_facId.ToString()))
        {
            if (ldic[_facId.ToString()] == "1")
            {
                showNew = true;
            }
        }
        else
        {
            if (_couldUnlock)
            {
                ldic.Add(_facId.ToString(), "1");
                showNew = true;
            }
            else
            {
                ldic.Add(_facId.ToString(), "0");
            }
            ReadWrite.Inst.UnlockContent.Write(PublicFunction.Dic2Str(ldic));
        }
        return showNew;
    }
    
    /// <summary>
    /// Sets an existing entry to "2" and saves. Ids not in the map stay absent, and an entry that
    /// is already "2" skips the write.
    /// </summary>
    private void Click_UnlockContent(int _facId)
    {
        Dictionary<string, string> ldic = PublicFunction.Str2Dic(ReadWrite.Inst.UnlockContent.Read());
        if (ldic.ContainsKey(_facId.ToString()))
        {
            if (ldic[_facId.ToString()] == "2")
            {
                return;
            }

            ldic[_facId.ToString()] = "2";
            ReadWrite.Inst.UnlockContent.Write(PublicFunction.Dic2Str(ldic));
        }
    }

    public void GetPeople()
    {
    }

    #region card
    /// <summary>
    /// Syncs the card list with CardManage: rows named "&lt;id&gt;" for usable cards and
    /// "&lt;id&gt;,gray" for unavailable ones. Rows not in the current lists are destroyed. Then
    /// each listed card is refreshed and moved to the end, so usable cards come first in list
    /// order, followed by gray ones.
    /// </summary>
    private void RefreshCard()
    {
        List<int> _cardIds = CardManage.Inst.GetCardIndexs(curRoom.ID);
        List<int> _cardNullIds = CardManage.Inst.GetCardIndexs_Null(curRoom.ID);

        foreach (Transform item in CardContent.transform)
        {
            // A single name part marks a usable row, and two parts mark a gray row.
            string[] str = item.name.Split(',');
            if (str.Length == 1)
            {
                if (!_cardIds.Contains(int.Parse(item.name)))
                {
                    UnityEngine.Object.Destroy(item.gameObject);
                }
            }
            else if (str.Length == 2)
            {
                if (!_cardNullIds.Contains(int.Parse(str[0])))
                {
                    UnityEngine.Object.Destroy(item.gameObject);
                }
            }
        }

        for (int i = 0; i < _cardIds.Count; i++)
        {
            RefreshSingleCardObj(_cardIds[i]);
        }

        for (int i = 0; i < _cardNullIds.Count; i++)
        {
            RefreshSingleCardObj_Gray(_cardNullIds[i]);
        }


        // The preview shows the first non-null slot hero. Rooms that IsAccordingCard excludes hide
        // the whole hero card.
        HeroAttribute[] hero = CardManage.Inst.GetRoomCard(curRoom.ID);
        if (IsAccordingCard())
        {
            HeroAttribute _wokeHero = null;
            for (int i = 0; i < hero.Length; i++)
            {
                if (hero[i] != null)
                {
                    _wokeHero = hero[i];
                    break;
                }
            }

            if (_wokeHero != null)
            {
                TCard tcard = TCardReader.Lookup(_wokeHero.ID);
                curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag").gameObject.SetActive(true);
                curRoomObj.transform.Find("Main/FacTab/heroCard/noneBag").gameObject.SetActive(false);
                curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag/lv").GetComponent<MultiText>().text =
                    UIMainProp.Inst.GetLanguage(QuickLanguage.Lv) + _wokeHero.level;
                CardManage.Inst.RefreshStar(curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag/stars"),
                    _wokeHero);
                curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag/name").GetComponent<MultiText>().text =
                    UIMainProp.Inst.GetLanguage(tcard.Name);
                curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag").GetComponent<Image>().sprite =
                    GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_small, _wokeHero.ID + "");
                curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag/up").gameObject
                    .SetActive(CardManage.Inst.IsCardUpOrder(_wokeHero.ID));
            }
            else
            {
                curRoomObj.transform.Find("Main/FacTab/heroCard/heroBag").gameObject.SetActive(false);
                curRoomObj.transform.Find("Main/FacTab/heroCard/noneBag").gameObject.SetActive(true);
            }
        }
        else
        {
            curRoomObj.transform.Find("Main/FacTab/heroCard").gameObject.SetActive(false);
        }

        // The people count shows unless the room table's NumberPeopleMax is -1.
        curRoomObj.transform.Find("Title/bag1/peopleNum").gameObject.SetActive(curRoom.tableDate.NumberPeopleMax != -1);
        curRoomObj.transform.Find("Title/bag1/peopleNum/num").GetComponent<MultiText>().text = PeopleNumberString();
    }

    ///<summary>
    ///刷新卡牌界面
    ///</summary>
    private void RefreshCardTwo()
    {
        List<int> _cardIds = CardManage.Inst.GetCardIndexs(curRoom.ID);
        for (int i = 0; i < _cardIds.Count; i++)
        {
            RefreshCardBag(_cardIds[i]);
        }
    }

    /// <summary>
    /// Fills the room's hero slot with the big card art and level, or shows the empty slot when
    /// _hero is null. Rooms without cards are left unchanged.
    /// </summary>
    private void SetRoomCardInfo(HeroAttribute _hero, int _index)
    {
        if (IsAccordingCard())
        {
            Transform _cardBtn = curRoomObj.transform.Find("Main/FacTab/heroCard");
            if (_hero != null)
            {
                TCard tcard = TCardReader.Lookup(_hero.ID);
                _cardBtn.Find("noneBag").gameObject.SetActive(false);
                _cardBtn.Find("heroBag").gameObject.SetActive(true);
                _cardBtn.Find("heroBag/lv").GetComponent<MultiText>().text =
                    _hero.level.ToString();
                _cardBtn.Find("heroBag").GetComponent<Image>().sprite =
                    GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_big, _hero.ID + "");
            }
            else
            {
                _cardBtn.Find("noneBag").gameObject.SetActive(true);
                _cardBtn.Find("heroBag").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// dormitoryDay, dormitoryDayRoom, dormitoryNight, dormitoryNightRoom, kenner, bunker,
    /// electricRoom and waterRoom show no hero card; every other type does.
    /// </summary>
    private bool IsAccordingCard()
    {
        switch ((MapFacilityEnum)curRoom.Type)
        {
            case MapFacilityEnum.dormitoryDay:
            case MapFacilityEnum.dormitoryDayRoom:
            case MapFacilityEnum.dormitoryNight:
            case MapFacilityEnum.dormitoryNightRoom:
            case MapFacilityEnum.kenner:
            case MapFacilityEnum.bunker:
            case MapFacilityEnum.electricRoom:
            case MapFacilityEnum.waterRoom:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Same exclusions as IsAccordingCard, plus door.
    /// </summary>
    private bool IsAccordingHireBtn()
    {
        switch ((MapFacilityEnum)curRoom.Type)
        {
            case MapFacilityEnum.door:
            case MapFacilityEnum.dormitoryDay:
            case MapFacilityEnum.dormitoryDayRoom:
            case MapFacilityEnum.dormitoryNight:
            case MapFacilityEnum.dormitoryNightRoom:
            case MapFacilityEnum.kenner:
            case MapFacilityEnum.bunker:
            case MapFacilityEnum.electricRoom:
            case MapFacilityEnum.waterRoom:
                return false;
            default:
                return true;
        }
    }

    private bool IsBindingDisplayRoom()
    {
        return GameProp.Inst.MyGameConfig.bindingDisplayRoom.Contains(curRoom.Type);
    }

    /// <summary>
    /// True for the four content types that ClickRefresh also hands to AIManager as clicked towers.
    /// </summary>
    private bool IsAccordingChip(ContentType _contentType)
    {
        if (_contentType == ContentType.rover || _contentType == ContentType.mainFirePoint ||
            _contentType == ContentType.basic || _contentType == ContentType.AUTOMATICTURRET)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region chip

    /// <summary>
    /// Updates the chip button for content _pos in rooms 2 and 3; other rooms return at once. Index
    /// 10 hides the chip UI entirely. Locked or unbuilt contents, or a locked chip system, show
    /// unlockBag. Otherwise the button shows an empty slot (red dot when idle chips exist) or the
    /// installed chip with rarity frames.
    /// </summary>
    private void RefreshChip(int _pos, bool _isLock, bool _couldUnlock)
    {
        if (curRoom.ID != 2 && curRoom.ID != 3) return;

        AITower aiTower = (curRoom as TowerRoom).GetAITower(_pos);
        DebugGame.Log("check uiroom RefreshChip " + _pos);
        if (_pos == 10)
        {
            curChipBtn.gameObject.SetActive(false);
            curChipBtn.transform.Find("nullBag").gameObject.SetActive(false);
            curChipBtn.transform.Find("chipBag").gameObject.SetActive(false);
            curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(false);
            return;
        }

        curChipBtn.gameObject.SetActive(true);
        DebugGame.Log("check uiroom RefreshChip 2 " + _pos);

        // aiTower is null for an index with no tower, which gives the empty slot.
        ChipProp.ChipObject chipData = aiTower == null ? null : (curRoom as TowerRoom).GetAITower(_pos).MChip;
        DebugGame.Log("check chipdata uiroom " + chipData);
        if (_couldUnlock || !UIProp.Inst.IsUnlockChip || _isLock)
        {
            curChipBtn.transform.Find("nullBag").gameObject.SetActive(false);
            curChipBtn.transform.Find("chipBag").gameObject.SetActive(false);
            curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(true);
        }
        else
        {
            if (chipData == null)
            {
                curChipBtn.transform.Find("nullBag").gameObject.SetActive(true);
                curChipBtn.transform.Find("nullBag/redtip").gameObject
                    .SetActive(ChipProp.Inst.Check_isThereIdle());
                curChipBtn.transform.Find("chipBag").gameObject.SetActive(false);
                curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(false);
                DebugGame.Log("check uiroom RefreshChip " +
                              curChipBtn.transform.Find("chipBag").gameObject.activeSelf);
            }
            else
            {
                int id = chipData == null ? 0 : chipData.mChipdata.Id;
                curChipBtn.transform.Find("nullBag").gameObject.SetActive(false);
                curChipBtn.transform.Find("chipBag").gameObject.SetActive(true);
                curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(false);
                curChipBtn.transform.Find("chipBag/icon").GetComponent<Image>().sprite =
                    ChipProp.Inst.GetChipIconSprite(id);
                curChipBtn.transform.Find("chipBag/lvBg/lv").GetComponent<MultiText>().text = chipData.lv + "";
                // The frame suffix is rarity + 2, so rarity 1 uses "bg_common_frame_03".
                curChipBtn.transform.Find("chipBag/board").GetComponent<Image>().sprite =
                    GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,
                        "bg_common_frame_0" + (chipData.mChipdata.Rarity + 2));
                curChipBtn.transform.Find("chipBag/lvBg").GetComponent<Image>().sprite =
                    GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,
                        "bg_common_lvsubscript_0" + (chipData.mChipdata.Rarity + 2));
            }
        }
    }

    /// <summary>
    /// Shows the switch arrows for quest and build team rooms; OnHide hides them.
    /// </summary>
    private void Refresh_SwitchBtn()
    {
        if (curRoom.Type == (int) MapFacilityEnum.questTeam || curRoom.Type == (int) MapFacilityEnum.buildTeam)
        {
            SwitchTab.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Cycles to the next or previous room of the same type, wrapping around. With rooms [4, 5],
    /// going right from 5 gives index 2, which wraps to 0 and room 4. It calls OnHide and OnShow
    /// directly, so the UIRoomEvent subscription that OnHide removed is added back afterwards.
    /// </summary>
    private void Click_SwitchBtn(bool _Isright)
    {
        MapFacilityEnum _mapfac = (MapFacilityEnum)curRoom.Type;       //探索or建造
        List<int> rooms = MapManagerProp.Inst.GetRoomIDs(_mapfac);
        int i = rooms.LastIndexOf(curRoom.ID);
        DebugGame.Log("check Click_SwitchBtn :" + i);
        i = _Isright ? i + 1 : i - 1;
        if (i >= rooms.Count)
        {
            i = 0;
        }
        else if (i < 0)
        {
            i = rooms.Count - 1;
        }

        DebugGame.Log("check Click_SwitchBtn " + rooms[i] + ":" + i + ":" + rooms.Count);
        OnHide();
        OnShow(rooms[i]);
        GlobalNotifier.Attach(EventProp.UIRoomEvent.Name, MessageProcessing);
    }

    private void Get_MatchIconWithEffect(int _effectId)
    {
    }

    /// <summary>
    /// Chapter-1 guide for rooms 1 to 3. It points the hand at the next content to upgrade or at
    /// the buy button, and marks the room finished once no target remains.
    /// </summary>
    private void Guide_UpTrigger()
    {
        DebugGame.Log("check guide Guide_UpTrigger " + TaskProp.Inst.CurrentChapter + " : " + curRoom.ID + " : " + (curRoom.ID >= 1 && curRoom.ID <= guide_needGuide.Length ? guide_needGuide[curRoom.ID - 1].ToString() : "-"));

        if (TaskProp.Inst.CurrentChapter != 1)
        {
            return;
        }

        if (curRoom.ID != 1 && curRoom.ID != 2 && curRoom.ID != 3)
        {
            return;
        }

        if (guide_needGuide[curRoom.ID - 1])
        {
            return;
        }

        switch (curRoom.ID)
        {
            case 1:
                // Door room: the first plank at level 1 is the target. If the hand already points
                // at a content button (state 2) and the selection is another plank, the hand stays
                // where it is.
                List<AIDoorPlank> adps = (curRoom as DoorRoom).GetDoorPlanks();
                for (int i = 0; i < adps.Count; i++)
                {
                    DebugGame.Log("check guide Refresh_GuideHand " + adps[i].Menulevel + " : " + curClickContentIndex + " : " + guide_isup + " : " + i);
                    if (adps[i].Menulevel == 1)
                    {
                        if (curClickContentIndex != i && guide_isup == 2)
                        {
                            return;
                        }

                        this.Refresh_GuideHand(i);
                        return;
                    }
                }

                guide_hand.SetActive(false);
                guide_needGuide[curRoom.ID - 1] = true;
                guide_isup = 0;
                break;
            case 2:
            case 3:
                // Towers 0 and 1 at level 2 or below are targets, the first one found first. In
                // state 1 (hand on buy) the hand re-points when the selection differs from the
                // target. In state 2 (hand on a content) it re-points only once that content is
                // selected. State 0 points fresh.
                TowerRoom room = curRoom as TowerRoom;
                for (int i = 0; i < 2; i++)
                {
                    if (room.GetAITower(i).Menulevel <= 2)
                    {
                        switch (guide_isup)
                        {
                            case 1:
                                if (room.GetAITower(i).Menulevel >= 3 || curClickContentIndex != i)
                                {
                                    goto default;
                                }

                                return;
                            case 2:
                                if (curClickContentIndex == i)
                                {
                                    goto default;
                                }

                                return;
                            case 0:
                            default:
                                this.Refresh_GuideHand(i, curClickContentIndex == i);
                                return;
                        }
                    }
                }

                guide_hand.SetActive(false);
                guide_needGuide[curRoom.ID - 1] = true;
                guide_isup = 0;
                break;
        }
    }

    /// <summary>
    /// Moves the hand. If the target is selected, or the hand already points at a content, it goes
    /// to the buy button (state 1); otherwise it goes to the target's content button (state 2).
    /// Example with tower 1 as the first target: selection 0 in state 0 gives state 2 on button 1;
    /// selecting button 1 then moves the hand to the buy button in state 1.
    /// </summary>
    private void Refresh_GuideHand(int _i, bool _isclickRight = true)
    {
        DebugGame.Log("check guide Refresh_GuideHand " + guide_isup + " : " + _i);
        if (_isclickRight || guide_isup == 2)
        {
            guide_hand.GetComponent<RectTransform>().position =
                curBuyBtn.GetComponent<RectTransform>().position;
            guide_hand.SetActive(true);
            guide_isup = 1;
        }
        else if (guide_isup != 2)
        {
            guide_hand.GetComponent<RectTransform>().position =
                curContentBag.GetChild(_i).position;
            guide_hand.SetActive(true);
            guide_isup = 2;
        }
    }

    /// <summary>
    /// Shows the guide tip in a tower room once towers 0 and 1 both reach level 3. This happens
    /// only while GuideProp's timeline 11 check is false and the room has fewer than 3 instruments.
    /// </summary>
    private void Refresh_GuideTip()
    {
        TowerRoom room = curRoom as TowerRoom;
        if (!GuideProp.Inst.Check_Timeline(11) && room != null && room.InstrumentList.Count < 3)
        {
            for (int i = 0; i < 2; i++)
            {
                if (room.GetAITower(i).Menulevel < 3)
                {
                    return;
                }
            }

            guide_tip.SetActive(true);
        }
    }

    /// <summary>
    /// 芯片入口初始化
    /// </summary>
    private void OnLoad_ChipTab()
    {
        // Binds the chip tab once: close, unload and get-chip buttons and their texts. It then
        // creates a row for every chip in ChipProp and leaves the tab hidden.
        chipTab = transform.Find("ChipObjTab").gameObject;
        chipObjsBag = transform.Find("ChipObjTab/RoomContent/bag/Scroll View/Viewport/Content");

        contengName = transform.Find("ChipObjTab/Title/contentName").GetComponent<MultiText>();
        contengName.text = UIMainProp.Inst.GetLanguageStr(300);
        transform.Find("ChipObjTab/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            CloseChipTab();
        });
        transform.Find("ChipObjTab/Title/returnBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            CloseChipTab();
        });

        transform.Find("ChipObjTab/Main/contentTitle/text").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguage(408);
        transform.Find("ChipObjTab/Main/null/Text").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguage(466);

        mainChipLv = transform.Find("ChipObjTab/Main/icon/lvBg/lv").GetComponent<MultiText>();
        transform.Find("ChipObjTab/Main/unloadBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ClickUnload();
        });
        transform.Find("ChipObjTab/Main/unloadBtn/Text").GetComponent<MultiText>()
            .text = UIMainProp.Inst.GetLanguageStr(401);
        mainChipName = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrName")
            .GetComponent<MultiText>();
        mainChipAttr1 = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrText1")
            .GetComponent<MultiText>();
        mainChipAttr2 = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrText2")
            .GetComponent<MultiText>();
        mainChipAttr3 = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrText3")
            .GetComponent<MultiText>();
        transform.Find("ChipObjTab/Main/getBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ClickGetChip();
        });
        transform.Find("ChipObjTab/Main/getBtn/Text").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguageStr(402);
        transform.Find("ChipObjTab/RoomContent/Null/getBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ClickGetChip();
        });
        transform.Find("ChipObjTab/RoomContent/Null/getBtn/Text").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguageStr(402);
        transform.Find("ChipObjTab/Main/contentTitle/jump2chipory/text").GetComponent<MultiText>()
            .text = UIMainProp.Inst.GetLanguage(3702);
        transform.Find("ChipObjTab/Main/contentTitle/jump2chipory").GetComponent<Button>()
            .onClick.AddListener(() =>
            {
                UIManager.Jump<UIChipory, UIRoom>(false);
            });

        DebugGame.Log("check ChipObjCount" + ChipProp.Inst.ChipObjCount);
        for (int i = 0; i < ChipProp.Inst.ChipObjCount; i++)
        {
            RefreshSingleChip(ChipProp.Inst.GetChipObjwithIndex(i).mChipdata.Id);
        }

        chipTab.SetActive(false);
    }

    /// <summary>
    /// Finds or creates the row named by chip id; ids of 0 or below are ignored. A new row gets its
    /// load handler once. An _index other than -1 sets the row's sibling position.
    /// </summary>
    private void RefreshSingleChip(int _chipId, int _index = -1)
    {
        if (_chipId <= 0) return;
        Transform _chipUI = chipObjsBag.Find(_chipId + "");
        if (_chipUI == null)
        {
            _chipUI = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "chipObj").transform;
            _chipUI.SetParent(chipObjsBag, false);
            _chipUI.name = _chipId + "";
            _chipUI.Find("loadBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                ChipItemLoadClick(_chipId);
            });
        }

        if (_index != -1)
        {
            _chipUI.SetSiblingIndex(_index);
        }

        RefreshChipUI(_chipUI, _chipId);
    }

    /// <summary>
    /// Hides the row of the chip installed on the selected content's instrument. Chips installed
    /// elsewhere stay visible with the Installed marker. The three skill lines share one text,
    /// which is hidden when the first line is empty.
    /// </summary>
    private void RefreshChipUI(Transform _chipUI, int _chipId)
    {
        ChipProp.ChipObject chip = ChipProp.Inst.GetChipObject(_chipId);

        if (curClickContentIndex >= 0)
        {
            TRoomcontent rcontent = curRoom.GetTRoomcontent(curClickContentIndex);
            AIInstrument aiInstrument = curRoom.GetInstrument(rcontent.Facid);
            bool couldLoad = chip.mTower == null || !(aiInstrument == chip.mTower);
            _chipUI.gameObject.SetActive(couldLoad);
        }

        _chipUI.Find("icon/img").GetComponent<Image>().sprite = ChipProp.Inst.GetChipIconSprite(chip.mChipdata.Id);
        _chipUI.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_raritybg,
            "bg_common_frame_0" + (chip.mChipdata.Rarity + 2));
        _chipUI.Find("icon/lvBg").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_raritybg,
            "bg_common_lvsubscript_0" + (chip.mChipdata.Rarity + 2));
        _chipUI.Find("icon/lvBg/lv").GetComponent<MultiText>().text = chip.lv + "";
        _chipUI.Find("icon/Installed").gameObject.SetActive(chip.mTower != null);

        if (chip.mTower != null)
        {
            TRoomcontent rtemp = TRoomcontentReader.Lookup(chip.mTower.ID);
            _chipUI.Find("icon/Installed/Text").GetComponent<MultiText>().text =
                UIMainProp.Inst.GetLanguageStr(403);
        }

        _chipUI.Find("attrBag/effectBag/Content/chipName").GetComponent<MultiText>()
            .text = UIMainProp.Inst.GetLanguageStr(chip.mChipdata.NameId);
        _chipUI.Find("attrBag/effectBag/Content/attrText1").GetComponent<MultiText>().text =
            chip.GetSkillIntroduce(0) + "\n" + chip.GetSkillIntroduce(1) + "\n" + chip.GetSkillIntroduce(2);
        _chipUI.Find("attrBag/effectBag/Content/attrText1").gameObject.SetActive(chip.GetSkillIntroduce(0)!= "");

        _chipUI.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(400);
    }

    /// <summary>
    /// 检查并把已装配的芯片设为在列表最后
    /// </summary>
    private void CheckIndexLast(int _chipId)
    {
        // Moves an installed chip's row to the end of the list.
        Transform _chipUI = chipObjsBag.Find(_chipId + "");
        if (ChipProp.Inst.GetChipObject(_chipId).mTower != null)
        {
            _chipUI.SetAsLastSibling();
        }
    }

    /// <summary>
    /// 检查装配的芯片
    /// </summary>
    private void CheckIndexLast()
    {
        // Orders the whole list: free chips at the top by rarity 3, 2, 1 with descending level,
        // installed chips at the bottom in the same order. Chips are sorted ascending by rarity,
        // then level, and each free row is moved to the front in turn, which reverses that order.
        // Free A (r1, lv1), B (r1, lv3), C (r2, lv1) end as C, B, A. Other rarities are not
        // reordered.
        List<ChipProp.ChipObject> chips = ChipProp.Inst.ChipObjList;
        List<ChipProp.ChipObject> allsRarity = new List<ChipProp.ChipObject>();
        List<ChipProp.ChipObject> advancedsRarity = new List<ChipProp.ChipObject>();
        List<ChipProp.ChipObject> normalsRarity = new List<ChipProp.ChipObject>();
        foreach (ChipProp.ChipObject item in chips)
        {
            switch (item.mChipdata.Rarity)
            {
                case 1:
                    normalsRarity.Add(item);
                    break;
                case 2:
                    advancedsRarity.Add(item);
                    break;
                case 3:
                    allsRarity.Add(item);
                    break;
            }
        }

        normalsRarity.Sort((ChipProp.ChipObject a, ChipProp.ChipObject b) => { return a.lv.CompareTo(b.lv); });
        advancedsRarity.Sort((ChipProp.ChipObject a, ChipProp.ChipObject b) => { return a.lv.CompareTo(b.lv); });
        allsRarity.Sort((ChipProp.ChipObject a, ChipProp.ChipObject b) => { return a.lv.CompareTo(b.lv); });

        List<ChipProp.ChipObject> sorteddata = new List<ChipProp.ChipObject>();
        foreach (ChipProp.ChipObject item in normalsRarity)
        {
            sorteddata.Add(item);
        }

        foreach (ChipProp.ChipObject item in advancedsRarity)
        {
            sorteddata.Add(item);
        }

        foreach (ChipProp.ChipObject item in allsRarity)
        {
            sorteddata.Add(item);
        }

        List<Transform> loaded = new List<Transform>();
        foreach (ChipProp.ChipObject item in sorteddata)
        {
            Transform child = chipObjsBag.Find(item.mChipdata.Id.ToString());
            if (item.mTower != null)
            {
                loaded.Add(child);
            }
            else
            {
                child.SetAsFirstSibling();
            }
        }

        // Walking the installed rows from the end and moving each one last gives the same
        // descending order at the bottom: [X, Y] ends as Y, X.
        for (int i = loaded.Count - 1; i >= 0; i--)
        {
            loaded[i].SetAsLastSibling();
        }
    }

    /// <summary>
    /// Opens the chip tab for the selected tower content, or shows a hint when chips are locked.
    /// The get buttons are enabled, and the empty notice hidden, only when the player owns chips.
    /// </summary>
    private void OpenChipTab()
    {
        DebugGame.Log(UIProp.Inst.IsUnlockChip + "芯片未解锁" + UIProp.Inst.IsUnlockChip2);
        if (!UIProp.Inst.IsUnlockChip)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10017)));
            return;
        }

        RefreshMainChip();
        bool coulfGetChip = ChipProp.Inst.ChipObjCount > 0;
        transform.Find("ChipObjTab/Main/getBtn").GetComponent<Button>().interactable = coulfGetChip;
        transform.Find("ChipObjTab/RoomContent/Null").gameObject.SetActive(!coulfGetChip);
        List<int> chipIndex = ChipProp.Inst.GetChipIndexList();
        for (int i = 0; i < chipIndex.Count; i++)
        {
            RefreshSingleChip(chipIndex[i], i);
        }

        CheckIndexLast();
        this.chipTab.transform.Find("RoomContent/bag/Scroll View/Viewport/Content")
            .GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        roomBag.gameObject.SetActive(false);
        chipTab.SetActive(true);
    }

    /// <summary>
    /// Closing re-runs ClickRefresh so the chip button reflects any change.
    /// </summary>
    private void CloseChipTab()
    {
        chipTab.SetActive(false);
        roomBag.gameObject.SetActive(true);
        ClickRefresh(curClickContentIndex);
    }

    /// <summary>
    /// Shows the chip installed on the selected tower in the tab's main slot; non-tower rooms
    /// return unchanged. All three skill lines go into mainChipAttr1.
    /// </summary>
    private void RefreshMainChip()
    {
        ChipProp.ChipObject chip = null;
        if (curRoom == null || !(curRoom is TowerRoom))
        {
            return;
        }

        TowerRoom tr = curRoom as TowerRoom;
        AITower aiTower = tr.GetAITower(curClickContentIndex);
        if (aiTower != null)
        {
            chip = aiTower.MChip;
        }

        bool noChip = aiTower == null || chip == null;
        transform.Find("ChipObjTab/Main/icon/img").gameObject.SetActive(!noChip);
        transform.Find("ChipObjTab/Main/icon/lvBg").gameObject.SetActive(!noChip);
        transform.Find("ChipObjTab/Main/icon/lvBg").gameObject.SetActive(!noChip);
        transform.Find("ChipObjTab/Main/getBtn").gameObject.SetActive(!noChip);
        transform.Find("ChipObjTab/Main/unloadBtn").gameObject.SetActive(!noChip);
        transform.Find("ChipObjTab/Main/null").gameObject.SetActive(noChip);
        transform.Find("ChipObjTab/Main/unloadBtn").GetComponent<Button>().interactable = !noChip;
        if (noChip)
        {
            mainChipName.text = "";
            mainChipLv.text = "";
            transform.Find("ChipObjTab/Main/icon").GetComponent<Image>().sprite =
                GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_07");
            mainChipAttr1.gameObject.SetActive(false);
            mainChipAttr2.gameObject.SetActive(false);
            mainChipAttr3.gameObject.SetActive(false);
            return;
        }

        mainChipName.text = UIMainProp.Inst.GetLanguageStr(chip.mChipdata.NameId);
        transform.Find("ChipObjTab/Main/icon/img").GetComponent<Image>().sprite =
            ChipProp.Inst.GetChipIconSprite(chip.mChipdata.Id);
        transform.Find("ChipObjTab/Main/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_raritybg,
            "bg_common_frame_0" + (chip.mChipdata.Rarity + 2));
        transform.Find("ChipObjTab/Main/icon/lvBg").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_raritybg,
            "bg_common_lvsubscript_0" + (chip.mChipdata.Rarity + 2));
        mainChipLv.text = chip.lv + "";
        mainChipAttr1.text =
            chip.GetSkillIntroduce(0) + "\n" + chip.GetSkillIntroduce(1) + "\n" + chip.GetSkillIntroduce(2);
        mainChipAttr1.gameObject.SetActive(true);
    }

    private void ClickGetChip()
    {
        UIManager.Jump<UIAirdrop, UIRoom>(true);
    }

    /// <summary>
    /// Chip id -1 removes the chip from the selected content.
    /// </summary>
    private void ClickUnload()
    {
        ChipProp.Inst.SwitchChip(curRoom.ID, curClickContentIndex, -1);
        RefreshMainChip();
    }

    /// <summary>
    /// A chip installed elsewhere goes through a confirmation first; a free chip is installed
    /// directly.
    /// </summary>
    private void ChipItemLoadClick(int _chipId)
    {
        if (ChipProp.Inst.GetChipObject(_chipId).mTower != null)
        {
            ClickSwitchUp(_chipId);
        }
        else
        {
            ClickSwitch(_chipId);
        }
    }

    /// <summary>
    /// Builds a confirmation naming the content that holds the chip and the selected content;
    /// confirming calls ClickSwitch.
    /// </summary>
    private void ClickSwitchUp(int _chipId)
    {
        string title = UIMainProp.Inst.GetLanguageStr(404);
        string content1 = "";
        string content2 = "";
        ChipProp.ChipObject chipObject = ChipProp.Inst.GetChipObject(_chipId);
        if (chipObject.mTower != null)
        {
            TRoomcontent rcontent0 = TRoomcontentReader.Lookup(chipObject.mTower.ID);
            content1 = UIMainProp.Inst.GetLanguage(rcontent0.UnitnameId);
        }

        TRoomcontent rcontent1 = TRoomcontentReader.Lookup(curRoom.GetCurrentContentID(curClickContentIndex));
        if (rcontent1 != null)
        {
            content2 = UIMainProp.Inst.GetLanguage(rcontent1.UnitnameId);
        }

        string content = string.Format(UIMainProp.Inst.GetLanguageStr(405), content1, content2);
        UITIPSMessage message = new UITIPSMessage(
            title,
            content,
            () => ClickSwitch(_chipId),
            null, false,
            SoundEffect.ButtonClick,
            SoundEffect.ButtonClick);
        UIManager.Show<UITIPS>(message);
    }

    private void ClickSwitch(int _chipId)
    {
        DebugGame.LogError("切换成功");
        // Installs the chip on the selected content of this room; no redraw happens in this
        // method.
        ChipProp.Inst.SwitchChip(curRoom.ID, curClickContentIndex, _chipId);
    }

    private void RefreshOnSwitch(int _contentIndex)
    {
    }

    /// <summary>
    /// Chip id -1 skips the row refresh, but the main slot is redrawn either way.
    /// </summary>
    private void ChipChangeRefresh(NotifyEvent _event)
    {
        var nativeEvent = _event as EventProp.ChipChangeEvent;
        if (nativeEvent != null && nativeEvent.chipId != -1)
        {
            RefreshSingleChip(nativeEvent.chipId);
        }

        RefreshMainChip();
    }

    #endregion


    private void CardLoadOnRoomTabLoad()
    {
    }

    /// <summary>
    /// Updates the header people count, which is hidden when NumberPeopleMax is -1.
    /// </summary>
    private void CardRefreshOnRoomTabLoad()
    {
        curRoomObj.transform.Find("Title/bag1/peopleNum").gameObject.SetActive(curRoom.tableDate.NumberPeopleMax != -1);
        string peopleNumber = PeopleNumberString();
        curRoomObj.transform.Find("Title/bag1/peopleNum/num").GetComponent<MultiText>().text = peopleNumber;
    }

    /// <summary>
    /// Rooms outside bindingDisplayRoom show people/max in green. Binding rooms use remaining
    /// instruments as the max, doubled for type 4, and turn red when the count is over it: type 4
    /// with 3 instruments and 7 people gives a red "7/6".
    /// </summary>
    private string PeopleNumberString()
    {
        string descStr = "";
        if (!IsBindingDisplayRoom())
        {
            descStr = "<color=#64ff97>" + curRoom.PeopleNumber + "</color>/" + curRoom.tableDate.NumberPeopleMax;
        }
        else
        {
            int maxWithDisplay = curRoom.GetRestInstrumentNumber() * (curRoom.Type == 4 ? 2 : 1);
            int emploeeNumberInRoom = curRoom.PeopleNumber;
            descStr = (emploeeNumberInRoom > maxWithDisplay ? "<color=#FE6969>" : "<color=#64ff97>") +
                      emploeeNumberInRoom + "</color>" +
                      "/" + maxWithDisplay;
        }

        return descStr;
    }


    /// <summary>
    /// Binds the card tab once: main and sub slot buttons, skill icon tooltips, empty-list panels
    /// and close buttons. The unload buttons pass slots 0 and 1, and every get button opens UIMain2
    /// with refresh code 12.
    /// </summary>
    private void OnLoad_CardTab()
    {
        CardObjTab = transform.Find("CardObjTab");
        CardObjTab.gameObject.SetActive(false);

        CardObjTab_Main = CardObjTab.Find("Main/maincardBag");
        CardObjTab.Find("Main/maincardBag/getBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Show<UIMain2>();
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(12));
        });
        CardObjTab.Find("Main/maincardBag/getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(402);
        CardObjTab.Find("Main/maincardBag/null/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(466);
        CardObjTab.Find("Main/maincardBag/unloadBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UnloadCard(0);
        });
        CardObjTab.Find("Main/maincardBag/unloadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(401);
        CardObjTab.Find("Main/maincardBag/attrBag/effectBag/SkillImage").gameObject.AddComponent<ButtonDUCheck>()
            .SetDUAction(
                () => { Click_SkillShowOn(CardObjTab.Find("Main/maincardBag/attrBag/effectBag/SkillImage").GetComponent<RectTransform>()); }, () =>
                {
                    Click_SkillShowOff();
                });
        CardObjTab.Find("Main/maincardBag/attrBag/effectBag (1)/SkillImage").gameObject.AddComponent<ButtonDUCheck>()
            .SetDUAction(
                () => { Click_SkillShowOn(CardObjTab.Find("Main/maincardBag/attrBag/effectBag (1)/SkillImage").GetComponent<RectTransform>()); }, () =>
                {
                    Click_SkillShowOff();
                });
        
        CardObjTab.Find("Main/subtitle/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(467);
        CardObjTab_Sub = CardObjTab.Find("Main/maincardBag2");
        CardObjTab.Find("Main/maincardBag2/getBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            
            UIManager.Show<UIMain2>();
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(12));
        });
        CardObjTab.Find("Main/maincardBag2/getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(402);
        CardObjTab.Find("Main/maincardBag2/null/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(466);
        CardObjTab.Find("Main/maincardBag2/unloadBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UnloadCard(1);
        });
        
        CardObjTab.Find("Main/maincardBag2/unloadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(401);
        CardObjTab.Find("Main/maincardBag2/attrBag/effectBag/SkillImage").gameObject.AddComponent<ButtonDUCheck>()
            .SetDUAction(
                () => { Click_SkillShowOn(CardObjTab.Find("Main/maincardBag2/attrBag/effectBag/SkillImage").GetComponent<RectTransform>()); }, () =>
                {
                    Click_SkillShowOff();
                });
        CardObjTab.Find("Main/maincardBag2/attrBag/effectBag (1)/SkillImage").gameObject.AddComponent<ButtonDUCheck>()
            .SetDUAction(
                () => { Click_SkillShowOn(CardObjTab.Find("Main/maincardBag2/attrBag/effectBag (1)/SkillImage").GetComponent<RectTransform>()); }, () =>
                {
                    Click_SkillShowOff();
                });

        CardContentTab = CardObjTab.Find("Main/CardContent");
        CardObjTab.Find("Main/CardContent/Null/getBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Show<UIMain2>();
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(12));
        });
        CardObjTab.Find("Main/CardContent/Null/getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(402);
        CardObjTab.Find("Main/CardContent/Null/null/nullText/Text").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguage(466);

        CardObjTab.Find("Main/CardContent/NullTwo/getBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Show<UIMain2>();
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(12));
        });
        CardObjTab.Find("Main/CardContent/NullTwo/getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(402);
        CardObjTab.Find("Main/CardContent/NullTwo/null/nullText/Text").GetComponent<MultiText>().text
            = UIMainProp.Inst.GetLanguage(466);


        CardContent = CardObjTab.Find("Main/CardContent/bag/Scroll View/Viewport/Content");

        CardObjTab.Find("Title/contentName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(450);
        CardObjTab.Find("Title/returnBtn").GetComponent<Button>().onClick.AddListener((() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            CloseCardTab();
        }));
        CardObjTab.Find("back").GetComponent<Button>().onClick.AddListener((() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            CloseCardTab();
        }));
    }

    /// <summary>
    /// Finds or creates the usable row named by card id. Cards with no attributes or with a
    /// negative order are skipped. A new row gets its load and skill tooltip handlers once. The row
    /// moves to the end so RefreshCard keeps list order.
    /// </summary>
    private void RefreshSingleCardObj(int _cardId)
    {
        HeroAttribute _attr = CardManage.Inst.GetHeroAttribute(_cardId);
        DebugGame.LogError("check " + _attr?.ID + "::" + _cardId);
        if (_attr == null || _attr.order < 0) return;

        Transform _cardUI = CardContent.Find(_cardId + "");
        if (_cardUI == null)
        {
            _cardUI = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj 1").transform;
            _cardUI.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(459);
            _cardUI.SetParent(CardContent, false);
            _cardUI.name = _cardId + "";
            _cardUI.Find("loadBtn").GetComponent<Button>().onClick.AddListener(delegate { CardItemLoadClick(_attr.ID); });
            RectTransform _skill1Rect = _cardUI.Find("attrBag/effectBag/SkillImage").GetComponent<RectTransform>();
            _skill1Rect.gameObject.AddComponent<ButtonDUCheck>()
                .SetDUAction(delegate { Click_SkillShowOn(_skill1Rect); }, () =>
                {
                    Click_SkillShowOff();
                });
            RectTransform _skill2Rect = _cardUI.Find("attrBag/effectBag (1)/SkillImage").GetComponent<RectTransform>();
            _skill2Rect.gameObject.AddComponent<ButtonDUCheck>()
                .SetDUAction(delegate { Click_SkillShowOn(_skill2Rect); }, () =>
                {
                    Click_SkillShowOff();
                });
        }

        _cardUI.transform.SetAsLastSibling();
        RefreshCardUI(_cardUI, _cardId);
    }

    /// <summary>
    /// Gray rows named "&lt;id&gt;,gray" get no load or skill handlers, only the unavailable text.
    /// </summary>
    private void RefreshSingleCardObj_Gray(int _cardId)
    {
        Transform _cardUI = CardContent.Find(_cardId + ",gray");
        if (_cardUI == null)
        {
            _cardUI = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj 2").transform;
            _cardUI.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(459);
            _cardUI.SetParent(CardContent, false);
            _cardUI.name = _cardId + ",gray";
            _cardUI.Find("null/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(468);
        }

        _cardUI.transform.SetAsLastSibling();
        RefreshCardUI(_cardUI, _cardId);
    }

    /// <summary>
    /// Draws a card into a row or slot; -1 clears the skills and, for slots, shows the empty state.
    /// List rows (names without "main") are hidden when the hero already works in this room.
    /// </summary>
    private void RefreshCardUI(Transform _cardT, int _cardId)
    {
        if (_cardId != -1)
        {
            HeroAttribute _attr = CardManage.Inst.GetHeroAttribute(_cardId);
            if (!_cardT.name.Contains("main"))
            {
                _cardT.gameObject.SetActive(_attr.workRoom != curRoom.ID);
            }

            TCard tcard = TCardReader.Lookup(_attr.ID);
            _cardT.Find("heroCard").GetComponent<Image>().sprite =
                GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, _cardId + "");
            _cardT.Find("heroCard_board").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(
                ABProjectEnum.resource_ui_raritybg,
                "bg_common_frame_0" + (tcard.Rarity + 2));
            _cardT.Find("heroCard/name").GetComponent<MultiText>()
                .text = UIMainProp.Inst.GetLanguageStr(tcard.Name);
            _cardT.Find("heroCard/lv").GetComponent<MultiText>().text = "Lv" + _attr.level;
            if (_cardT.Find("heroCard/working") != null)
            {
                _cardT.Find("heroCard/working").gameObject.SetActive(_attr.workRoom != -1);
            }

            if (_cardT.Find("Unable") != null)
            {
                _cardT.Find("Unable").gameObject.SetActive(false);
                // The unable overlay shows when the hero works in another room, switching is
                // locked and that room is not ordinary (tower, build team or unknown id). It also
                // hides the working badge.
                if (_attr.workRoom != -1 && !CardManage.Inst.IsCanSwitchCard && !IsOrdinaryRoom(_attr.workRoom))
                {
                    _cardT.Find("Unable").gameObject.SetActive(true);
                    int tipId = CardManage.Inst.GetISRoomCard(curRoom.ID, 0) ? 465 : 462;
                    _cardT.Find("Unable/MultiText").GetComponent<MultiText>().text
                        = UIMainProp.Inst.GetLanguageStr(tipId);
                    if (_cardT.Find("heroCard/working") != null)
                    {
                        _cardT.Find("heroCard/working").gameObject.SetActive(false);
                    }
                }
            }

            DebugGame.Log("check uiroom card " + _cardId + " : " + tcard.Skill1 + " : " + tcard.Skill2 + ":" + tcard.Skill3);
            Dictionary<Transform, TCardSkill> skilsDic = new Dictionary<Transform, TCardSkill>();
            // Tower and build team rooms show Skill1 and Skill2, hiding any that are 0. Other
            // rooms show only Skill3, in the first slot. The skill level text is order + 1.
            if (curRoom.Type != (int) MapFacilityEnum.tower &&
                curRoom.Type != (int) MapFacilityEnum.buildTeam)
            {
                TCardSkill skill1 = TCardSkillReader.Lookup(tcard.Skill3);
                skilsDic.Add(_cardT.Find("attrBag/effectBag"), skill1);
                _cardT.Find("attrBag/effectBag (1)").gameObject.SetActive(false);
            }
            else
            {
                TCardSkill skill1 = null;
                if (tcard.Skill1 != 0)
                {
                    skill1 = TCardSkillReader.Lookup(tcard.Skill1);
                }

                skilsDic.Add(_cardT.Find("attrBag/effectBag"), skill1);
                TCardSkill skill2 = null;
                if (tcard.Skill2 != 0)
                {
                    skill2 = TCardSkillReader.Lookup(tcard.Skill2);
                }

                skilsDic.Add(_cardT.Find("attrBag/effectBag (1)"), skill2);
            }

            foreach (var keyValue in skilsDic)
            {
                TCardSkill tTCardSkill = keyValue.Value;
                Transform tranT = keyValue.Key;
                if (tTCardSkill != null)
                {
                    DebugGame.Log("check uiroom card " + tTCardSkill.ID);
                    tranT.Find("SkillImage").GetComponent<Image>().sprite
                        = CardManage.Inst.GetSkillIconSprite(tTCardSkill.ID);
                    tranT.Find("SkillImage/LvText").GetComponent<MultiText>().text = "Lv" + (_attr.order + 1);
                    tranT.gameObject.SetActive(true);
                }
                else
                {
                    tranT.gameObject.SetActive(false);
                }
            }

            if (_cardT.name.Contains("main"))
            {
                _cardT.Find("null").gameObject.SetActive(false);
                _cardT.Find("getBtn").gameObject.SetActive(true);
                _cardT.Find("unloadBtn").gameObject.SetActive(true);
            }
        }
        else
        {
            _cardT.Find("attrBag/effectBag/").gameObject.SetActive(false);
            _cardT.Find("attrBag/effectBag (1)").gameObject.SetActive(false);
            if (_cardT.name.Contains("main"))
            {
                _cardT.Find("null").gameObject.SetActive(true);
                _cardT.Find("getBtn").gameObject.SetActive(false);
                _cardT.Find("unloadBtn").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Remaining electricity and water are truncated to whole numbers.
    /// </summary>
    private void Refresh_TotalWater_Ele()
    {
        curRoomObj.transform.Find("Title/ele/bag/value").GetComponent<MultiText>().text =
            ((int)MapManagerProp.Inst.GetRemainingElectricty()).ToString("f0");
        curRoomObj.transform.Find("Title/water/bag/value").GetComponent<MultiText>().text =
            ((int)MapManagerProp.Inst.GetRemainingWater()).ToString("f0");
    }

    /// <summary>
    /// Opens this room's card tab, or shows a hint when cards are locked. Type-1 rooms show the sub
    /// slot and shrink the list to 332 high; other rooms hide it and use 572. It saves openID for
    /// reselection and clears the camera focus.
    /// </summary>
    private void OpenCardTab(int index = 0)
    {
        if (!UIProp.Inst.IsUnlockCard)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10009)));
            return;
        }

        bool haveCard = CardManage.Inst.GetCardIndexs(curRoom.ID).Count > 0;
        int _roomId = curRoom.ID;
        if (_roomId == 37)
        {
            _roomId = _roomId + 1000;
        }

        CameraManager.Inst.ClearShowObj();
        UIProp.Inst.roomOpenID = openID;
        slotIndex = index;
        roomBag.gameObject.SetActive(false);
        bool showsubCard = curRoom.Type != 1;
        CardObjTab_Sub.gameObject.SetActive(!showsubCard);

        CardContentTab.GetComponent<RectTransform>().sizeDelta =
            new Vector2(1040, showsubCard ? 572 : 332);
        if (CardManage.Inst.GetRoomCard(curRoom.ID)[0] != null)
        {
            HeroAttribute _hero = CardManage.Inst.GetRoomCard(curRoom.ID)[0];
            SetMianHeroCard(_hero.ID);
        }
        else
        {
            SetMianHeroCard(-1);
        }

        if (CardManage.Inst.GetRoomCard(curRoom.ID)[1] != null)
        {
            HeroAttribute _hero = CardManage.Inst.GetRoomCard(curRoom.ID)[1];
            SetSubHeroCard(_hero.ID);
        }
        else
        {
            SetSubHeroCard(-1);
        }

        CardObjTab_Main.Find("getBtn").GetComponent<Button>().interactable = haveCard;
        CardObjTab_Main.Find("unloadBtn").GetComponent<Button>().interactable = CardManage.Inst.GetRoomCard(curRoom.ID)[0] != null;

        // With no cards, rooms 2 and 3 show Null and room 1 shows NullTwo; other rooms always keep
        // the list visible.
        bool nullTabInvisible = haveCard ||
                                (curRoom.ID != 1 && curRoom.ID != 2 && curRoom.ID != 3);
        CardObjTab.Find("Main/CardContent/bag").gameObject.SetActive(nullTabInvisible);
        
        CardObjTab.Find("Main/CardContent/Null")
            .gameObject.SetActive(!nullTabInvisible && (curRoom.ID == 2 || curRoom.ID == 3));
        CardObjTab.Find("Main/CardContent/NullTwo")
            .gameObject.SetActive(!nullTabInvisible && curRoom.ID == 1);
        CardObjTab.gameObject.SetActive(true);
    }

    private void OpenCardTab_Battle()
    {
        List<int> _cardIds = CardManage.Inst.GetCardIndexs(curRoom.ID);
        for (int i = 0; i < _cardIds.Count; i++)
        {
            HeroAttribute _hero = CardManage.Inst.GetHeroAttribute(_cardIds[i]);
            TCard tcard = TCardReader.Lookup(_hero.ID);
            RefreshCardBag(_hero.ID);
        }
    }

    private void RefreshCardBag(int _cardId)
    {
        CardManage.Inst.GetAICardHero(_cardId);
        CardManage.Inst.GetHeroAttribute(_cardId);
    }

    /// <summary>
    /// Redraws slot _index (0 main, otherwise sub) from the room's current cards.
    /// </summary>
    private void SwitchCardClick(int _index)
    {
        HeroAttribute _hero = CardManage.Inst.GetRoomCard(curRoom.ID)[_index];
        if (_index == 0)
        {
            if (_hero != null)
            {
                SetMianHeroCard(_hero.ID);
            }
            else
            {
                SetMianHeroCard(-1);
            }
        }
        else
        {
            if (_hero != null)
            {
                SetSubHeroCard(_hero.ID);
            }
            else
            {
                SetSubHeroCard(-1);
            }
        }
    }

    /// <summary>
    /// -1 shows the placeholder and disables unloading; any other id draws that card.
    /// </summary>
    private void SetMianHeroCard(int _cardid)
    {
        CardObjTab_Main.Find("heroCard_NotChoose").gameObject.SetActive(_cardid == -1);
        CardObjTab_Main.Find("heroCard").gameObject.SetActive(!(_cardid == -1));
        CardObjTab_Main.Find("unloadBtn").GetComponent<Button>().interactable =
            !(_cardid == -1);

        RefreshCardUI(CardObjTab_Main, _cardid);
    }

    private void SetSubHeroCard(int _cardid)
    {
        CardObjTab_Sub.Find("heroCard_NotChoose").gameObject.SetActive(_cardid == -1);
        CardObjTab_Sub.Find("heroCard").gameObject.SetActive(!(_cardid == -1));
        CardObjTab_Sub.Find("unloadBtn").GetComponent<Button>().interactable =
            !(_cardid == -1);

        RefreshCardUI(CardObjTab_Sub, _cardid);
    }

    /// <summary>
    /// Closing refreshes the card preview and re-runs ClickRefresh.
    /// </summary>
    private void CloseCardTab()
    {
        CardObjTab.gameObject.SetActive(false);
        roomBag.gameObject.SetActive(true);
        RefreshCard();
        ClickRefresh(curClickContentIndex);
    }

    /// <summary>
    /// Picks a slot and installs a card. Build teams take the first empty slot (0, then 1) and show
    /// a hint when both are full. Towers show a hint when slot 0 is taken. A hero working elsewhere
    /// goes through SwitchCardPrompt; otherwise the card is installed directly.
    /// </summary>
    private void CardItemLoadClick(int _cardId)
    {
        HeroAttribute _hero = CardManage.Inst.GetHeroAttribute(_cardId);
        if (curRoom.Type == (int) MapFacilityEnum.buildTeam)
        {
            if (!CardManage.Inst.GetISRoomCard(curRoom.ID, 0))
            {
                slotIndex = 0;
            }
            else if (!CardManage.Inst.GetISRoomCard(curRoom.ID, 1))
            {
                slotIndex = 1;
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10016)));
                return;
            }
        }
        else if (curRoom.Type == (int) MapFacilityEnum.tower)
        {
            if (CardManage.Inst.GetISRoomCard(curRoom.ID, 0))
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10016)));
                return;
            }
        }

        if (_hero != null && _hero.workRoom != -1)
        {
            SwitchCardPrompt(_hero);
        }
        else
        {
            SwitchCard(_cardId, true);
        }
    }

    //更换卡牌提示
    private void SwitchCardPrompt(HeroAttribute _hero)
    {
        // When switching is locked in a tower or build team room, the prompt returns silently if
        // the slot is taken or the hero works in a non-ordinary room. Between build teams the
        // message names slots, and slotIndex 0 gives "2" then "1"; otherwise it names the hero's
        // room and this room.
        if (_hero != null && _hero.workRoom != -1)
        {
            if (!IsOrdinaryRoom() && !CardManage.Inst.IsCanSwitchCard)
            {
                if (CardManage.Inst.GetISRoomCard(curRoom.ID, slotIndex) ||
                    !IsOrdinaryRoom(CardManage.Inst.GetHeroAttribute(_hero.ID).workRoom))
                {
                    return;
                }
            }

            Room _room = RoomReader.Lookup(_hero.workRoom);
            UITIPSMessage message;
            string title = UIMainProp.Inst.GetLanguageStr(404);
            string content;
            
            if (curRoom.tableDate.Type == (int) MapFacilityEnum.buildTeam && _room.Type == (int) MapFacilityEnum.buildTeam)
            {
                //建造部的切换提示
                string firstStr = slotIndex == 0 ? "2" : "1";
                string secondStr = slotIndex == 0 ? "1" : "2";
                
                content = string.Format(UIMainProp.Inst.GetLanguageStr(461), firstStr, secondStr);
                message = new UITIPSMessage(
                    title,
                    content,
                    () => SwitchCard(_hero.ID, true),
                    null, false,
                    SoundEffect.ButtonClick,
                    SoundEffect.ButtonClick);
            }
            else
            {
                string str1 = "";
                string str2 = "";
                if (_room != null)
                {
                    str1 = UIMainProp.Inst.GetLanguage(_room.RoomName);
                }

                if (_room != null)
                {
                    str2 = UIMainProp.Inst.GetLanguage(curRoom.tableDate.RoomName);
                }

                content = string.Format(UIMainProp.Inst.GetLanguageStr(460), str1, str2);
                message = new UITIPSMessage(
                    title,
                    content,
                    () => SwitchCard(_hero.ID, true),
                    null, false,
                    SoundEffect.ButtonClick,
                    SoundEffect.ButtonClick);
            }

            UIManager.Show<UITIPS>(message);
        }
    }

    /// <summary>
    /// Final checks before CardManage.SwitchCard. With switching locked, an occupied slot blocks in
    /// tower or build team rooms; in other rooms, the hero's work-room id cast to MapFacilityEnum
    /// blocks when it equals door or tower. Build teams also stop silently when the slot is taken
    /// or the hero works in a non-ordinary room. Afterwards the slot and list are redrawn.
    /// </summary>
    private void SwitchCard(int _cardId, bool uninstall)
    {
        if (!CardManage.Inst.IsCanSwitchCard)
        {
            bool canNotSwitch = false;
            if (!IsOrdinaryRoom())
            {
                if (CardManage.Inst.GetISRoomCard(curRoom.ID, slotIndex))
                {
                    canNotSwitch = true;
                }
            }
            else
            {
                MapFacilityEnum _targetMap = (MapFacilityEnum) CardManage.Inst.GetHeroAttribute(_cardId).workRoom;
                if (_targetMap == MapFacilityEnum.door || _targetMap == MapFacilityEnum.tower)
                    canNotSwitch = true;
            }

            if (canNotSwitch)
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(465)));
                return;
            }
        }

        if (curRoom.Type == (int) MapFacilityEnum.buildTeam)
        {
            if (CardManage.Inst.GetISRoomCard(curRoom.ID, slotIndex) || (CardManage.Inst.GetHeroAttribute(_cardId).workRoom != -1 && !IsOrdinaryRoom(CardManage.Inst.GetHeroAttribute(_cardId).workRoom)))
            {
                return;
            }
        }

        CardManage.Inst.SwitchCard(curRoom.ID, _cardId, uninstall, slotIndex);
        _cardId = uninstall == true ? _cardId : -1;
        SwitchCardClick(slotIndex);
        RefreshCard();
    }

    /// <summary>
    /// Unloads slot _slotIndex by switching its card to room -1. With switching locked, only
    /// ordinary rooms may unload. An empty slot logs an error and still calls SwitchCard with card
    /// -1.
    /// </summary>
    private void UnloadCard(int _slotIndex = 0)
    {
        if (!CardManage.Inst.IsCanSwitchCard)
        {
            if (!IsOrdinaryRoom())
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                    new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(465)));
                return;
            }
        }

        slotIndex = _slotIndex;
        int _cardid = -1;
        HeroAttribute _hero = CardManage.Inst.GetRoomCard(curRoom.ID)[slotIndex];
        if (_hero != null)
        {
            _cardid = _hero.ID;
        }

        if (_cardid == -1)
        {
            DebugGame.LogError("Error:卸载卡牌!!!");
        }

        CardManage.Inst.SwitchCard(-1, _cardid, false, slotIndex);
        SwitchCardClick(slotIndex);
        RefreshCard();
    }

    /// <summary>
    /// Shows a skill tooltip. The card root is three parents up from the icon: main and sub slots
    /// read room slots 0 and 1, and list rows parse their name as a card id. The skill id is the
    /// number in the icon sprite's name plus one. The value is SkillNum + SkillAdd × order, so 10 +
    /// 2 × 3 = 16.
    /// </summary>
    private void Click_SkillShowOn(RectTransform _iconRect)
    {
        if (_iconRect == null)
        {
            DesTab.gameObject.SetActive(false);
            return;
        }

        string str = _iconRect.parent.parent.parent.name;
        HeroAttribute _hero = null;
        if (str == "maincardBag")
        {
            _hero = CardManage.Inst.GetRoomCard(curRoom.ID)[0];
        }
        else if (str == "maincardBag2")
        {
            _hero = CardManage.Inst.GetRoomCard(curRoom.ID)[1];
        }
        else
        {
            int _key = int.Parse(_iconRect.parent.parent.parent.name);
            _hero = CardManage.Inst.GetHeroAttribute(_key);
        }

        if (_hero == null)
            DebugGame.LogError("Error:英雄获取失败： _name ");

        int _skillid = PublicFunction.GetNumInStr(_iconRect.GetComponent<Image>().sprite.name) + 1;
        TCardSkill _skill = TCardSkillReader.Lookup(_skillid);
        float _skillNum = _skill.SkillNum + _skill.SkillAdd * _hero.order;
        string _numerical = CardManage.Inst.CardSkillNumericalProcessing(_skillid, _skillNum, _skill.SkillAdd);
        MultiText _desc = DesTab.Find("bag/back/desc").GetComponent<MultiText>();
        string descStr = string.Format(UIMainProp.Inst.GetLanguage(_skill.Introduce),
            "<color=#6fff3d>" + _numerical + "</color>");
        _desc.text = descStr;

        float per = (UIManager.UICamera.WorldToScreenPoint(_iconRect.position).x - Screen.width / 2f) /
                    (Screen.width / 2f);
        float offsetX = (per < 0 ? 2 : -2) * Mathf.Pow(per, 2);
        DesTab.Find("bag").GetComponent<RectTransform>().position =
            _iconRect.position + new Vector3(0, 0.8f, 0);
        DesTab.gameObject.SetActive(true);
    }

    private void Click_SkillShowOff()
    {
        DesTab.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rooms of type buildTeam or tower are not ordinary, and unknown ids also return false. -1
    /// means the current room.
    /// </summary>
    private bool IsOrdinaryRoom(int _roomId = -1)
    {
        if (_roomId == -1)
        {
            _roomId = curRoom.ID;
        }

        Room room = RoomReader.Lookup(_roomId);
        if (room == null)
        {
            return false;
        }

        MapFacilityEnum type = (MapFacilityEnum) room.Type;
        switch (type)
        {
            case MapFacilityEnum.buildTeam:
            case MapFacilityEnum.tower:
                return false;
            default:
                return true;
        }
    }

    #region manage

    /// <summary>
    /// 卡牌改变事件
    /// </summary>
    private void CardChangeRefresh(NotifyEvent _event)
    {
        // Any CardChangeEvent rebuilds the card list and preview.
        if (_event is EventProp.CardChangeEvent)
        {
            RefreshCard();
        }
    }

    #endregion

    private void Jump2Camp()
    {
        UIManager.Jump<UIHire, UIRoom>(true);
    }
}
