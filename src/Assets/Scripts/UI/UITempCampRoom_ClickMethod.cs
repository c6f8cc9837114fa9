/*
 * Holds the selection state shared across the partial class, plus the facility panel logic.
 * ClickRefresh selects a facility and fills in its name, description, attributes, cost and buy
 * button. Click_Upgrade unlocks or upgrades the facility and selects it again, and
 * RoomContentBtnRefresh with Check_CouldBuy redraws the left-side buttons. Positions are
 * zero-based in curSelectedPos and in the button lists, while facility data is fetched by the
 * one-based position id, CurSelectedPosId. Click_Iconshow and GetRegularAttr turn tip codes into
 * attribute or facility descriptions for UIIconShow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UITempCampRoom
{
    /// <summary>
    /// Zero-based index of the selected facility button. It is 0 until ClickRefresh sets it.
    /// </summary>
    private int curSelectedPos;
    /// <summary> 设施格子 </summary>
    List<RoomContentBtn> contentBtnList = new List<RoomContentBtn>();
    /// <summary> 设施选中的按钮物体 </summary>
    Transform curSelectedBtn;
    /// <summary> 当前选中属性 </summary>
    AIInstrument_Tempcamp_Attr curselectattr;

    /// <summary>
    /// The "selected" highlight of the card slot tapped last. The slot handler turns it off when a
    /// different slot is chosen.
    /// </summary>
    GameObject CurselectedCard;
    /// <summary> 卡片头像 </summary>
    private List<Image> cardImages = new List<Image>();
    /// <summary>
    /// Card slot being edited. The card part reads it when loading, unloading and drawing the main
    /// card.
    /// </summary>
    private int cardIndex;

    /// <summary> 卡片物体 </summary>
    List<Transform> cardItems = new List<Transform>();


    /*芯片*/
    List<int> chipRefreshList = new List<int>();//芯片改变监听
    private Button curChipBtn;
    GameObject chipTab;
    private Transform chipObjsBag;
    private MultiText contengName;
    private MultiText mainChipName;
    private MultiText mainChipLv;// icon/lvBg/lv
    private MultiText mainChipAttr1;
    private MultiText mainChipAttr2;
    private MultiText mainChipAttr3;
    private bool isChipRefreshed = false;

    /// <summary> 当前选中框 </summary>
    private int CurSelectedPosId { get { return curSelectedPos + 1; } }

    /// <summary>
    /// 刷新room界面方法
    /// </summary>
    /// <param name="_clickID">大门位置（0开始递增）</param>
    /// <param name="_isBuy">是否购买（买和升级）</param>
    void ClickRefresh(int _clickID, bool _isBuy = false)
    {
        // The selection is stored first so later readers, such as the chip methods, the tips and
        // Click_Upgrade, see this facility.
        curSelectedPos = _clickID;
        int posID = _clickID + 1;
        DebugGame.Log("刷新点击" + _clickID.ToString() + "    " + posID.ToString());
        // After an upgrade, _isBuy is true, which passes false as the second argument of
        // CameraMoveFac.
        TempCampManage.Inst.CameraMoveFac(posID, !_isBuy);//点击

        // curselectattr is the facility that Click_Upgrade later acts on.
        AIInstrument_Tempcamp_Attr curDatad = curselectattr = TempCampAIManager.Inst.GetInstrumentAttr(posID);
        AITower_TempCamp instrument_data = TempCampAIManager.Inst.GetInstrumentTower(posID);
        // A locked facility counts as level 0 in the max-level test.
        int number_Level = curDatad.IsUnlock ? curDatad.MenuLevel : 0;
        TempcampFacility curFacTab = TempcampFacilityReader.Lookup(curDatad.ID);
        bool isMaxLv = number_Level >= curDatad.MaxLv;

        #region 指定
        Transform checkedworkBag = this.roomBag.Find("Main/FacTab");
        string posName = UIMainProp.Inst.GetLanguageStr(curFacTab.UnitnameId, "", "", false, false);
        checkedworkBag.Find("nameBag/name").GetComponent<MultiText>().text = posName;//name
        checkedworkBag.Find("descrip/Viewport/Content/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(curFacTab.Text);//brief
        // Frame "01" marks an unlocked facility and "06" a locked one. The icon image switches to
        // gray sprites the same way.
        checkedworkBag.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (curDatad.IsUnlock ? "1" : "6"), true);//icon
        checkedworkBag.Find("icon/iconImg").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(curDatad.IsUnlock ? SpritesType.UI : SpritesType.UIGray, int.Parse(curFacTab.Resources2));//icon中物体

        //属性面板
        checkedworkBag.Find("under/buyBtn/buyBtn/buyBtnName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(curDatad.IsUnlock ? 250 : 210);//替换了文本！！！！
        // Collects the facility's buffer entries into one string for the error log.
        string ggg = curDatad.PosID.ToString() + " 属性加成   ";
        foreach (System.Collections.Generic.KeyValuePair<int, string> item in curDatad.MyBufferDic)
        {
            ggg += item.Key.ToString() + ":" + item.Value + "   ";
        }
        UnityEngine.Debug.LogError(ggg);
        // Position id 1 shows a single value from buffer 15 with its pending increase. Other
        // positions show attack, attack interval and range, each with its next-level increase, and
        // an increase of 0 leaves the "add" text empty.
        if (CurSelectedPosId == 1)
        {
            checkedworkBag.Find("attrBags/attrBag (2)/effectBag/attributeItem0/value").GetComponent<MultiText>().text = PublicFunction.GetBigDateBrief(curDatad.GetMyBufferValue(15), ",",false,6);//value
            checkedworkBag.Find("attrBags/attrBag (2)/effectBag/attributeItem0/add").GetComponent<MultiText>().text = curDatad.GetMyBuffer_AddValue(15) == "0" ? "" : "+" + PublicFunction.GetBigDateBrief(curDatad.GetMyBuffer_AddValue(15), ",",false,6);//add加成，只有大于0才会是+当前要升级的数值，不是下一等级的数值
        }
        else
        {
            checkedworkBag.Find("attrBags/attrBag/effectBag/attributeItem0/value").GetComponent<MultiText>().text = PublicFunction.GetBigDateBrief_Float(instrument_data.Atk, ",", false, 6);
            checkedworkBag.Find("attrBags/attrBag/effectBag/attributeItem0/add").GetComponent<MultiText>().text = instrument_data.NextAtk == 0 ? "" : "+" + PublicFunction.GetBigDateBrief_Float(instrument_data.NextAtk, ",", false, 6);

            checkedworkBag.Find("attrBags/attrBag/effectBag/attributeItem1/value").GetComponent<MultiText>().text = PublicFunction.GetBigDateBrief(instrument_data.FinalAtkInterval.ToString(),",",false, 6);
            checkedworkBag.Find("attrBags/attrBag/effectBag/attributeItem1/add").GetComponent<MultiText>().text = instrument_data.NextAtkInterval == 0 ? "" : "+" + PublicFunction.GetBigDateBrief(instrument_data.NextAtkInterval.ToString(), ",", false, 6);

            checkedworkBag.Find("attrBags/attrBag (1)/effectBag/attributeItem0/value").GetComponent<MultiText>().text = PublicFunction.GetBigDateBrief(instrument_data.AtkRange.ToString(), ",", false, 6);
            checkedworkBag.Find("attrBags/attrBag (1)/effectBag/attributeItem0/add").GetComponent<MultiText>().text = instrument_data.NextAtkRange == 0 ? "" : "+" + PublicFunction.GetBigDateBrief(instrument_data.NextAtkRange.ToString(), ",", false, 6);
        }
        // Group visibility follows the same position-1 split as the values above.
        checkedworkBag.Find("attrBags/attrBag").gameObject.SetActive(CurSelectedPosId != 1);//atkbg
        checkedworkBag.Find("attrBags/attrBag (1)").gameObject.SetActive(CurSelectedPosId != 1);//cdbg
        checkedworkBag.Find("attrBags/attrBag (2)").gameObject.SetActive(CurSelectedPosId == 1);//cash


        /*只刷新下部，不刷新整体*/
        if (curSelectedBtn != null)
        {
            curSelectedBtn.Find("selectedImg").gameObject.SetActive(false);
        }
        // The button is found by child index, so the order of bag's children has to match
        // contentBtnList and facLevel.
        curSelectedBtn = roomBag.Find("RoomContent/Viewport/bag/").GetChild(_clickID);
        curSelectedBtn.Find("selectedImg").gameObject.SetActive(true);
        #endregion

        bool iscanbuy = true;//按钮刷新
        string cost = "max";

        // Affordability is decided three ways. A locked facility needs unlockCore[_clickID] cores:
        // with 5 needed and 3 held, the button is disabled and shows "5". At max level the button
        // is disabled and lvmax replaces the bottom area. Otherwise the price is checked with
        // IsExpendMoney.
        if (!curDatad.IsUnlock)//未解锁
        {
            int value = TempCampProp.Inst.config.unlockCore[_clickID];//设施解锁，为总芯片数解锁。表单加载的时候排序的
            iscanbuy = TempCampSlotMachine.Inst.Core >= value;
            cost = value.ToString();
        }
        else if (isMaxLv)//已解锁，满级
        {
            iscanbuy = false;
        }
        else
        {
            iscanbuy = TempCampProp.Inst.IsExpendMoney(curDatad.Price);//已解锁，未满级
            cost = PublicFunction.GetBigDateBrief(curDatad.Price, ",", false, 6);
        }
        roomBag.Find("Main/FacTab/lvmax").gameObject.SetActive(isMaxLv);//满级状态
        roomBag.Find("Main/FacTab/under").gameObject.SetActive(!isMaxLv);//未满级状态
        
        checkedworkBag.Find("under/buyBtn/buyBtn").GetComponent<Button_Press>().interactable = iscanbuy;

        // Only the selected left-side button is redrawn here. Refresh_Content redraws all of them.
        RoomContentBtnRefresh(contentBtnList[_clickID], _clickID, iscanbuy);
        checkedworkBag.Find("under/buyBtn/buyBtn/Image/Image (1)").gameObject.SetActive(iscanbuy);
        checkedworkBag.Find("under/buyBtn/buyBtn/Image/Image (2)").gameObject.SetActive(!iscanbuy);
        // icon is shown for a money price on an unlocked facility, and icon2 for a core unlock
        // cost.
        checkedworkBag.Find("under/buyBtn/buyBtn/costBag/buy/money/icon").gameObject.SetActive(curDatad.IsUnlock);
        checkedworkBag.Find("under/buyBtn/buyBtn/costBag/buy/money/icon2").gameObject.SetActive(!curDatad.IsUnlock);
        checkedworkBag.Find("under/buyBtn/buyBtn/costBag/buy/money/value").GetComponent<MultiText>().text = cost;

        // 刷新芯片
        RefreshFacChip(curSelectedPos, !curDatad.IsUnlock);
    }

    /// <summary>
    /// Acts on curselectattr, so ClickRefresh must have run at least once, which OnShow ensures.
    /// </summary>
    private void Click_Upgrade()
    {
        SoundManager.Inst.PlayButton(SoundEffect.FacilityStrengthening);
        if (curselectattr.IsUnlock)
        {
            DebugGame.Log("设施升级");
            TempCampAIManager.Inst.UpAIInstrument(curselectattr);

            // Position 1 animates its single value. Other positions animate the attack and
            // interval rows.
            if (curselectattr.PosID == 1)
            {//播放什么动效
                DoTweenManager.Inst.UITween_ValueChange(roomBag.Find("Main/FacTab/attrBags/attrBag (2)/effectBag/attributeItem0").GetComponent<RectTransform>());
            }
            else
            {
                DoTweenManager.Inst.UITween_ValueChange(roomBag.Find("Main/FacTab/attrBags/attrBag/effectBag/attributeItem0").GetComponent<RectTransform>());//atk
                DoTweenManager.Inst.UITween_ValueChange(roomBag.Find("Main/FacTab/attrBags/attrBag/effectBag/attributeItem1").GetComponent<RectTransform>());//cd
            }
        }
        else
        {
            DebugGame.Log("设施解锁");
            TempCampAIManager.Inst.UnlockAIInstrument(curselectattr);
            this.Hinttext.gameObject.SetActive(true);
        }
        // Selecting the facility again with _isBuy true refreshes the panel with the new level,
        // cost and chip button.
        ClickRefresh(curSelectedPos, true);
    }

    /// <summary>
    /// 刷新左侧房间按键方法
    /// </summary>
    /// <param name="_item"></param>
    /// <param name="_clickID"></param> 大门位置
    public void RoomContentBtnRefresh(RoomContentBtn _item, int _clickID, bool _iscouldbuy = false)
    {
        // The level comes from facLevel by zero-based index. Level 0 means the facility is still
        // locked.
        int lv_now = TempCampProp.Inst.MapData.facLevel[_clickID];
        _item.lvText.text = lv_now.ToString();
        // The badge widens with the digit count: levels below 100 get 48, below 1000 get 63, and
        // larger ones get 78. For example, level 250 gets 63.
        _item.lvBg.GetComponent<RectTransform>().sizeDelta = new Vector2(lv_now < 100 ? 48 : (lv_now < 1000 ? 63 : 78), 43.7f);

        bool isLock = lv_now == 0;

        _item.tran.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (isLock ? "6" : "1"), true);                //按钮底色
        int posId = _clickID + 1;
        // Math.Max(1, lv) makes a locked facility use its level-1 table row for the icon.
        TempcampFacility curfac = TempCampProp.Inst.GetFacTable(posId, Mathf.Max(1, lv_now));
        _item.clickImg.sprite = UIProp.Inst.GetSprites(isLock ? SpritesType.UIGray : SpritesType.UI, int.Parse(curfac.Resources2));//大门图标
        _item.tran.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (isLock ? "6" : "1"), true);
        
        // The build mark needs a buyable locked facility, and the upgrade mark a buyable unlocked
        // one.
        _item.buildImg.gameObject.SetActive(_iscouldbuy && lv_now == 0); //可建造 图标
        _item.isup.gameObject.SetActive(_iscouldbuy && lv_now != 0); //可升级 图标
    }

    /// <summary>
    /// Makes the same affordability decision as ClickRefresh, but takes the one-based position id
    /// and returns only the result. For example, posId 1 reads unlockCore[0].
    /// </summary>
    public bool Check_CouldBuy(int _posId)
    {
        AIInstrument_Tempcamp_Attr curDatad = TempCampAIManager.Inst.GetInstrumentAttr(_posId);
        int number_Level = curDatad.IsUnlock ? curDatad.MenuLevel : 0;
        bool isMaxLv = number_Level >= curDatad.MaxLv;
        bool iscanbuy = true;
        string cost = "max";
        if (!curDatad.IsUnlock)//未解锁
        {
            int value = TempCampProp.Inst.config.unlockCore[_posId - 1];//设施解锁，为总芯片数解锁。表单加载的时候排序的
            iscanbuy = TempCampSlotMachine.Inst.Core >= value;
            cost = value.ToString();
        }
        else if (isMaxLv)//已解锁，满级
        {
            iscanbuy = false;
        }
        else
        {
            iscanbuy = TempCampProp.Inst.IsExpendMoney(curDatad.Price);//已解锁，未满级
            cost = PublicFunction.GetBigDateBrief(curDatad.Price, ",", false, 6);
        }

        return iscanbuy;
    }

    /// <summary>
    /// Evaluates and redraws every left-side button. It is called from OnShow, from the buy
    /// button's pointer-up callback, and for room event state 7.
    /// </summary>
    public void Refresh_Content()
    {
        DebugGame.Log("check click Refresh_Content!!!");
        int[] number_levelT = TempCampProp.Inst.MapData.facLevel;
        for (int i = 0; i < contentBtnList.Count; i++)
        {
            RoomContentBtn item = contentBtnList[i];
            var index = i;
            int local_posId = index + 1;
            bool local_couldbuy = Check_CouldBuy(local_posId);
            RoomContentBtnRefresh(item, index, local_couldbuy);
        }
    }


    /// <summary>
    /// Opens UIIconShow next to _rectT with either an attribute's name and description or a
    /// facility's description.
    /// </summary>
    private void Click_Iconshow(RectTransform _rectT, int _index)
    {
        int curAttr = 1;//attr从1开始
        curAttr = GetRegularAttr(_index);
        int curdescId = 0;
        int curnameId = 0;

        // Codes 100 to 103 resolve to an attribute id, and that attribute's row supplies both the
        // name and description text ids.
        if(curAttr != 1)
        {
            Attributes attrTab = AttributesReader.Lookup(curAttr);
            curnameId = attrTab.attrTextId;
            curdescId = attrTab.descId;
        }
        else
        {
            // Any other _index is treated as a one-based position id. Only the facility
            // description is shown, and the name id stays 0.
            int trueID = TempCampAIManager.Inst.GetInstrumentAttr(_index).ID;
            DebugGame.Log("check iconshow " + trueID.ToString());
            curdescId = TempcampFacilityReader.Lookup(trueID).Text;
        }
        DebugGame.Log("check iconshow " + curnameId.ToString() + " : " + curdescId.ToString());
        UIManager.Show<UIIconShow>(_rectT, curnameId, curdescId);
    }
    
    /// <summary>
    /// 固定序列属性
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    int GetRegularAttr(int _index)
    {
        // The offset from 100 picks the attribute. For example, 102 gives 2 and so attribute 12,
        // 103 gives attribute 15, and anything outside 100 to 103 gives 1.
        int curIndex = _index - 100;
        switch (curIndex)
        {
            case 0:
                return 10;
            case 1:
                return 11;
            case 2:
                return 12;
            case 3:
                return 15;//数据资料库 设施产额值加成
            default:
                return 1;
        }
    }
}
