/*
 * Drives the temporary-camp room panel. OnLoad builds one left-side button per facility level
 * entry, wires the attribute tip popups, the long-press upgrade button, the card slot panel and
 * the chip tab, and OnShow then selects a facility through ClickRefresh. The partial class spreads
 * this work over card, chip and click-method parts that share selection state such as
 * curSelectedPos, cardIndex, roomBag and contentBtnList. roomBag, CardTran and chipTab are
 * alternative views, each shown in place of the others. While the panel is shown it listens for
 * UITempcampRoomEvent to redraw chips or the level buttons; OnHide removes that listener and
 * restores the camera and main UI.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UITempCampRoom : UIBase {
    public Transform roomBag;
    GameObject Hinttext;

    public override UILayer Layer => UILayer.Back;

    protected override void OnLoad() {
        // Back only works while the camp camera is not moving, so a tap during a move is ignored.
        // Otherwise it posts a TempcampEvent with state 10 and "true", then hides this panel and
        // any open tip popup.
        base.GetComponent<Button>("Back").onClick.AddListener(delegate
        {
            bool isCameraMove = TempCampManage.Inst.touchDay.isCameraMove;
            if (!isCameraMove)
            {
                GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(10, new string[] { "true" }));
                UIManager.Hide<UITempCampRoom>();
                UIManager.Hide<UIIconShow>();
            }
        });
        transform.Find("Card").gameObject.SetActive(true);
        
        // ==== 游戏内容
        roomBag = transform.Find("RoomBag");
        Transform RoomContentBag = roomBag.Find("RoomContent/Viewport/bag");
        // Button i stands for the facility at position id i+1. contentBtnList, the children of bag
        // and facLevel all share this zero-based index, and ClickRefresh depends on that through
        // GetChild(_clickID) and contentBtnList[_clickID].
        int[] number_levelT = TempCampProp.Inst.MapData.facLevel;
        for (int index = 0; index < number_levelT.Length; index++)
        {
            GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "roomContentBtn", true);
            go.transform.SetParent(RoomContentBag, false);
            RoomContentBtn item = new RoomContentBtn();
            item.tran = go.transform;
            
            item.clickImg = item.tran.Find("clickImg").GetComponent<Image>();
            item.lvBg = item.tran.Find("upImg/lvBg").gameObject;
            item.lvText = go.transform.Find("upImg/lvBg/lvText").GetComponent<MultiText>();
            item.isup = item.tran.Find("upImg/isup").gameObject;
            item.peopleImg = item.tran.Find("peopleImg").gameObject;
            item.buildImg = item.tran.Find("buildImg").gameObject;
            item.selectedImg = item.tran.Find("selectedImg").gameObject;
            item.noPeopleImg = item.tran.Find("noPeopleImg").gameObject;
            item.newImg = item.tran.Find("newImg").gameObject;

            item.peopleImg.gameObject.SetActive(false);
            item.noPeopleImg.gameObject.SetActive(false);
            item.newImg.gameObject.SetActive(false);


            // This per-iteration copy is needed because a C# for-loop variable is shared by every
            // closure created in the loop. Without it, every button would report facLevel.Length.
            int _pos = index;
            go.GetComponent<Button>().onClick.AddListener(delegate
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                ClickRefresh(_pos, false);
            });
            go.name = "roomContentBtn" + (_pos + 1).ToString();
            
            contentBtnList.Add(item);

            // Check_CouldBuy takes the one-based position id, while RoomContentBtnRefresh takes
            // the zero-based index.
            bool couldbuy = Check_CouldBuy(_pos + 1);// 返回是否可建造
            RoomContentBtnRefresh(item, _pos, couldbuy);
        }
        // 房间内容的详细弹窗
        roomBag.Find("Main/FacTab/nameBag/tip").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // curSelectedPos + 1 is read at tap time, so the tip follows the current selection.
            // Because the value is below 100, GetRegularAttr turns it into 1, and Click_Iconshow
            // then shows the facility description rather than an attribute.
            Click_Iconshow(roomBag.Find("Main/FacTab/nameBag/tip").gameObject.GetComponent<RectTransform>(), this.curSelectedPos + 1);
        }, delegate
        {
            UIManager.Hide<UIIconShow>();
        }, true);
        // All three attribute groups use the same header text, language entry 8024.
        roomBag.Find("Main/FacTab/attrBags/attrBag/back (1)/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8024);
        roomBag.Find("Main/FacTab/attrBags/attrBag (1)/back (2)/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8024);
        roomBag.Find("Main/FacTab/attrBags/attrBag (2)/back (3)/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8024);
        
        roomBag.Find("Main/FacTab/attrBags/attrBag/effectBag/attributeItem0/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // The codes 100 to 103 passed by these four icons are mapped by GetRegularAttr to
            // attribute ids 10, 11, 12 and 15. The second delegate hides the popup again.
            Click_Iconshow(roomBag.Find("Main/FacTab/attrBags/attrBag/effectBag/attributeItem0/icon").gameObject.GetComponent<RectTransform>(), 100);//获取属性描述
        }, delegate
        {
            UIManager.Hide<UIIconShow>();
        }, true);
        roomBag.Find("Main/FacTab/attrBags/attrBag/effectBag/attributeItem1/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_Iconshow(roomBag.Find("Main/FacTab/attrBags/attrBag/effectBag/attributeItem1/icon").gameObject.GetComponent<RectTransform>(), 101);
        }, delegate
        {
            UIManager.Hide<UIIconShow>();
        }, true);

        roomBag.Find("Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem0/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_Iconshow(roomBag.Find("Main/FacTab/attrBags/attrBag (1)/effectBag/attributeItem0/icon").gameObject.GetComponent<RectTransform>(), 102);
        }, delegate
        {
            UIManager.Hide<UIIconShow>();
        }, true);
        
        roomBag.Find("Main/FacTab/attrBags/attrBag (2)/effectBag/attributeItem0/icon").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_Iconshow(roomBag.Find("Main/FacTab/attrBags/attrBag (2)/effectBag/attributeItem0/icon").gameObject.GetComponent<RectTransform>(), 103);
        }, delegate
        {
            UIManager.Hide<UIIconShow>();
        }, true);


        Button_Press b = roomBag.Find("Main/FacTab/under/buyBtn/buyBtn").GetComponent<Button_Press>();
        // Clearing first keeps the long-press event bound to this one handler. Click_Upgrade
        // unlocks or upgrades the selected facility and redraws only that facility's own left-side
        // button.
        b.OnLongPress.RemoveAllListeners();
        b.OnLongPress.AddListener(delegate ()
        {
            Click_Upgrade();
            // 长按继续升级
        });
        // Refresh_Content is the pointer-up callback, so when the press ends, every left-side
        // button's buildable and upgradable marks are evaluated again, not just the selected one.
        b.GetComponent<Button_Press>().Set_onPointUpCallback(this.Refresh_Content);

        // ==== 卡片设置
        CardTran = transform.Find("CardTab");
        // Tapping the card panel returns to the room view and moves the camera back from the card
        // spot.
        CardTran.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            TempCampManage.Inst.CameraMoveFacExit_Card();
            CardTran.gameObject.SetActive(false);
            roomBag.gameObject.SetActive(true);
        });
        Transform cardBag = transform.Find("Card/Image");
        // Slot children are named "0", "1" and so on. Slot i, cardImages[i], GetActiveCardId(i)
        // and the cardPlaceP child named i all refer to the same card slot.
        for (int i = 0; i < cardBag.childCount; i++)
        {
            int index = i;
            Transform card = cardBag.Find(index.ToString());
            cardImages.Add(card.Find("heroIcon").GetComponent<Image>());
            card.GetComponent<Button>().onClick.AddListener(delegate
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                // 卡片逻辑
                cardIndex = index;
                // cardIndex has to be set before OpenCard, RefreshPlayCardsInfo and LoadCardItems
                // run, because each of them reads it to know which slot is being edited.
                if (!CardTran.gameObject.activeSelf)
                {
                    OpenCard();
                }
                Transform 容纳Pos = TempCampManage.Inst.cardPlaceP.Find(cardIndex.ToString());
                TempCampManage.Inst.CameraMove(容纳Pos.position);
                RefreshPlayCardsInfo();
                
                // 预设自身状态
                card.Find("selected").gameObject.SetActive(true);
                // Only a different previous highlight is turned off, so tapping the same slot
                // twice keeps its highlight on.
                if (CurselectedCard != null && card.Find("selected").gameObject != CurselectedCard)
                {
                    CurselectedCard.SetActive(false);
                }
                CurselectedCard = card.Find("selected").gameObject;
                LoadCardItems();
            });
        }

        maincardBag = CardTran.Find("maincardBag");
        heroCard_board = maincardBag.Find("heroCard_board").GetComponent<Image>();
        heroCard_Icon = maincardBag.Find("heroCard").GetComponent<Image>();
        heroCard_name = maincardBag.Find("heroCard/name").GetComponent<MultiText>();
        heroCard_atkType = maincardBag.Find("heroCard/atkType").GetComponent<Image>();
        heroCard_attrBag = maincardBag.Find("attrBag");
        heroCard_unloadBtn = maincardBag.Find("unloadBtn");
        heroCard_unloadBtn.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // Removes the card from slot cardIndex, then redraws the main card view, the slot
            // heads and the card list so the freed card appears in the list again.
            TempCampAIManager.Inst.CardDownarray(this.cardIndex);
            RefreshPlayCardInfo();
            RefreshPlayCardsInfo();
            LoadCardItems();
        });
        heroCard_null = maincardBag.Find("null");

        CardTran.Find("subtitle/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(467, "", "", false, true);
        CardContent = CardTran.Find("Scroll View/Viewport/Content");
        
        // ==== 芯片配置
        OnLoad_ChipTab();
        // The chip button on the facility panel opens the chip tab in place of the room view.
        curChipBtn = transform.Find("RoomBag/Main/FacTab/chipBtn").GetComponent<Button>();
        curChipBtn.onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            OpenChipTab();
        });

        // The hint text stays hidden until Click_Upgrade unlocks a facility, and OnHide hides it
        // again.
        Hinttext = transform.Find("hintText").gameObject;
        Hinttext.transform.Find("hintText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6479);//6479
        Hinttext.gameObject.SetActive(false);
    }

    protected override void OnShow(params object[] paramObjects)
    {
        // state is the zero-based facility index handed to ClickRefresh. It stays 0 when no
        // parameters are given.
        int state = 0;
        if(paramObjects.Length != 0)
        {
            if (paramObjects.Length > 1)
            {
                // With two parameters only the second is read. For example, "task_4" gives state
                // 4, used as is with no subtraction. A second parameter without "task" leaves
                // state at 0.
                if (paramObjects[1].ToString().Contains("task"))//有二个参数，说明参数二还带任务字符串，带任务字符串说明需要任务定位
                {
                    state = int.Parse(paramObjects[1].ToString().Replace("task_", ""));
                }
            }
            else
            {
                // A single parameter is a one-based position id, so "3" selects index 2. Any state
                // other than 0 also sends event point 922.
                state = int.Parse(paramObjects[0].ToString()) - 1;
                Debug.LogError("打开大门"+ state);
                if (state != 0)
                {
                    SDKManager.inst.BuryThePoint(922);
                }
            }
        }
        // ClickRefresh runs first because it sets curSelectedPos and curselectattr, which the chip
        // tab, the tips and Click_Upgrade read later.
        ClickRefresh(state);
        RefreshPlayCardInfo();
        UIMainProp.Inst.OnClickButton(true);
        roomBag.gameObject.SetActive(true);
        SoundManager.Inst.PlayButton(SoundEffect.RoomOpen);
        Refresh_Content();
    }

    protected override void OnAttach(params object[] paramObjects)
    {
        // Paired with the Detach in OnHide, so the handler is registered only while the panel is
        // shown.
        GlobalNotifier.Attach(EventProp.UITempcampRoomEvent.Name, MessageProcessing);
    }

    protected override void OnFixedUpdate()
    {
    }

    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.UITempcampRoomEvent.Name, MessageProcessing);
        TempCampManage.Inst.CameraMoveFacExit();
        UIMainProp.Inst.OnClickButton(false);
        CardTran.gameObject.SetActive(false);
        Hinttext.gameObject.SetActive(false);
        SoundManager.Inst.PlayButton(SoundEffect.RoomExit);
    }

    void MessageProcessing(NotifyEvent obj)
    {
        // Events of any other type are ignored.
        EventProp.UITempcampRoomEvent g = obj as EventProp.UITempcampRoomEvent;
        if (g == null) { return; }

        switch (g.state)
        {
            case 2:
                // State 2 carries one or two chip ids as strings, and each id's list item is
                // redrawn. A null second entry is skipped, and the mounted-chip view is redrawn
                // afterwards.
                if (g.para.Length >= 2)
                {
                    RefreshSingleChip(int.Parse(g.para[0]));
                    if (g.para[1] != null) { RefreshSingleChip(int.Parse(g.para[1])); }
                    RefreshMainChip();
                }
                break;
            case 1:
            case 3:
            case 4:
            case 5:
            case 6:
                break;
            case 7:
                // State 7 evaluates every facility button's buy marks again. States 1 and 3 to 6,
                // and any unknown state, do nothing here.
                Refresh_Content();
                break;
            default:
                break;
        }
    }
}
