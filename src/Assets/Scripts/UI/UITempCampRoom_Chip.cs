/*
 * Runs the chip tab of the camp room UI: it shows which chip is installed on the selected facility
 * and lists every owned chip as one item under chipObjsBag, named by its chip id. OnLoad_ChipTab
 * runs once to wire buttons and localized labels, create the items and hide the tab. OpenChipTab
 * then refreshes the main panel and items and reorders them, and CloseChipTab hands control back
 * to the room view. Loading or unloading a chip goes through ChipProp.Inst.SwitchChip_TempCamp,
 * and ChipChangeRefresh redraws one item plus the main panel when a chip-change event arrives.
 * CurSelectedPosId picks the facility everywhere, and RefreshChipUI also reads curSelectedPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UITempCampRoom
{
    /// <summary> 加载chip界面 </summary>
    void OnLoad_ChipTab()
    {
        // chipObjsBag must be assigned before the creation loop below, since RefreshSingleChip
        // both searches it by child name and parents new items to it.
        chipTab = transform.Find("ChipObjTab").gameObject;
        chipObjsBag = transform.Find("ChipObjTab/RoomContent/bag/Scroll View/Viewport/Content");

        contengName = transform.Find("ChipObjTab/Title/contentName").GetComponent<MultiText>();
        contengName.text = UIMainProp.Inst.GetLanguageStr(300, "", "", false, true);
        // The back button and the title's return button share the same close path, so both also
        // redraw the room view through CloseChipTab.
        transform.Find("ChipObjTab/back").GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            CloseChipTab();        });
        transform.Find("ChipObjTab/Title/returnBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            CloseChipTab();        });
        transform.Find("ChipObjTab/Main/contentTitle/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(408);

        transform.Find("ChipObjTab/Main/null/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(466);
        mainChipLv = transform.Find("ChipObjTab/Main/icon/lvBg/lv").GetComponent<MultiText>();

        transform.Find("ChipObjTab/Main/unloadBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ClickUnload();        });
        transform.Find("ChipObjTab/Main/unloadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(401, "", "", false, true);

        mainChipName = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrName").GetComponent<MultiText>();
        mainChipAttr1 = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrText1").GetComponent<MultiText>();
        mainChipAttr2 = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrText2").GetComponent<MultiText>();
        mainChipAttr3 = transform.Find("ChipObjTab/Main/attrBag/effectBag/Content/attrText3").GetComponent<MultiText>();

        transform.Find("ChipObjTab/Main/getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(402, "", "", false, true);
        transform.Find("ChipObjTab/RoomContent/Null/getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(402, "", "", false, true);

        transform.Find("ChipObjTab/Main/contentTitle/jump2chipory/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3702);
        transform.Find("ChipObjTab/Main/contentTitle/jump2chipory").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UIManager.Jump<UIChipory, UIRoom>(false);
        });

        DebugGame.Log("check ChipObjCount" + ChipProp.Inst.ChipObjCount);
        // Items are created here in ChipProp order with the default index -1, which leaves their
        // position alone; CheckIndexLast then sets the real display order.
        for (int i = 0; i < ChipProp.Inst.ChipObjCount; i++)
        {
            RefreshSingleChip(ChipProp.Inst.GetChipObjwithIndex(i).mChipdata.Id);
        }
        CheckIndexLast();

        // The tab stays hidden until OpenChipTab shows it.
        chipTab.SetActive(false);
    }

    /// <summary>
    /// Sets curChipBtn to one of three states: hidden with an optional lock overlay, an empty slot,
    /// or an installed chip with icon, level and rarity frames. The facility data comes from
    /// CurSelectedPosId, while _pos only takes part in the lock checks.
    /// </summary>
    private void RefreshFacChip(int _pos,bool _islock)
    {
        AITower_TempCamp instrument_data= TempCampAIManager.Inst.GetInstrumentTower(CurSelectedPosId);

        //0是调度室，不可以放任何芯片
        //未解锁还不能放置
        //没有解锁芯片机制
        if (_pos == 0 |_islock || !UIProp.Inst.IsUnlockChip)
        {
            curChipBtn.gameObject.SetActive(false);
            curChipBtn.transform.Find("nullBag").gameObject.SetActive(false);
            curChipBtn.transform.Find("chipBag").gameObject.SetActive(false);
            // Position 0 shows neither the button nor the lock overlay, while a locked slot, or a
            // disabled chip feature at a position other than 0, shows the overlay.
            curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(_pos != 0);
            return;
        }
       
        curChipBtn.gameObject.SetActive(true);
        curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(false);
        ChipProp.ChipObject curChip = instrument_data == null ? null : instrument_data.MChip;
        //有机子可以安放芯片
        if (curChip == null)
        {
            curChipBtn.transform.Find("nullBag").gameObject.SetActive(true);
            // The red tip on an empty slot follows Check_isThereIdle_Tempcamp, so it marks that a
            // chip could be placed here.
            curChipBtn.transform.Find("nullBag/redtip").gameObject.SetActive(ChipProp.Inst.Check_isThereIdle_Tempcamp());
            curChipBtn.transform.Find("chipBag").gameObject.SetActive(false);
            curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(false);
            return;
        }
        // curChip is non-null at this point, so chipID is always the chip's own id.
        int chipID = curChip == null ? 0 : curChip.mChipdata.Id;
        curChipBtn.transform.Find("nullBag").gameObject.SetActive(false);
        curChipBtn.transform.Find("chipBag").gameObject.SetActive(true);
        curChipBtn.transform.parent.Find("unlockBag").gameObject.SetActive(false);
        curChipBtn.transform.Find("chipBag/icon").GetComponent<Image>().sprite = ChipProp.Inst.GetChipIconSprite(chipID);
        curChipBtn.transform.Find("chipBag/lvBg/lv").GetComponent<MultiText>().text = curChip.lv.ToString();

        // The frame and level-badge sprite names come from Rarity + 2, so rarity 1 loads
        // "bg_common_frame_03" and "bg_common_lvsubscript_03", and rarity 3 loads the "_05" pair.
        curChipBtn.transform.Find("chipBag/board").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (curChip.mChipdata.Rarity + 2).ToString(), true);
        curChipBtn.transform.Find("chipBag/lvBg").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_lvsubscript_0" + (curChip.mChipdata.Rarity + 2).ToString(), true);
    }

    /// <param name="_index"> 插入新芯片到第几个coutent </param>
    private void RefreshSingleChip(int _chipId, int _index = -1)
    {
        if (_chipId > 0)
        {
            Transform chipItem = chipObjsBag.Find(_chipId.ToString());
            if (chipItem == null)
            {
                chipItem = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "chipObj", true).transform;
                chipItem.SetParent(chipObjsBag, false);
                chipItem.name = _chipId.ToString();
                // The load listener is added only when the item is created, so later refreshes of
                // the same item do not stack handlers. It captures this chip id.
                chipItem.Find("loadBtn").GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                    ChipItemLoadClick(_chipId);
                    SDKManager.inst.BuryThePoint(931);
                });
            }
            // With the default -1 the item keeps its current sibling position. Otherwise it moves
            // to _index within chipObjsBag.
            if (_index != -1)
            {
                chipItem.SetSiblingIndex(_index);
            }
            RefreshChipUI(chipItem, _chipId);
        }
    }

    private void RefreshChipUI(Transform _chipUI, int _chipId)
    {
        ChipProp.ChipObject curChip = ChipProp.Inst.GetChipObject(_chipId);
        // While a facility is selected, an item is hidden if its chip is already on that facility,
        // since there is nothing to switch. Uninstalled chips and chips on other facilities stay
        // visible.
        if (curSelectedPos >= 0)
        {
            AITower_TempCamp instrument_data= TempCampAIManager.Inst.GetInstrumentTower(CurSelectedPosId);
            bool isCouldSwitchBag = curChip.mTempcampTower == null || instrument_data != curChip.mTempcampTower;
            
            _chipUI.gameObject.SetActive(isCouldSwitchBag);
        }
        _chipUI.Find("icon/img").GetComponent<Image>().sprite = ChipProp.Inst.GetChipIconSprite(curChip.mChipdata.Id);
        _chipUI.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (curChip.mChipdata.Rarity + 2).ToString(), true);
        _chipUI.Find("icon/lvBg").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_lvsubscript_0" + (curChip.mChipdata.Rarity + 2).ToString(), true);
        _chipUI.Find("icon/lvBg/lv").GetComponent<MultiText>().text = curChip.lv.ToString();
        // The installed marker follows mTempcampTower. Its label text 403 is set only when mTower
        // is non-null, which is a separate field.
        _chipUI.Find("icon/Installed").gameObject.SetActive(curChip.mTempcampTower != null);//icon中的被安装芯片标识

        if (curChip.mTower != null)
        {
            TRoomcontentReader.Lookup(curChip.mTower.ID);
            _chipUI.Find("icon/Installed/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(403, "", "", false, true);
        }
        _chipUI.Find("attrBag/effectBag/Content/chipName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(curChip.mChipdata.NameId, "", "", false, true);
        // All three skill descriptions go into one text joined by newlines. The whole block is
        // hidden when the first description is an empty string.
        _chipUI.Find("attrBag/effectBag/Content/attrText1").GetComponent<MultiText>().text = curChip.GetSkillIntroduce(0, true) + "\n" + curChip.GetSkillIntroduce(1, true) + "\n" + curChip.GetSkillIntroduce(2, true);
        _chipUI.Find("attrBag/effectBag/Content/attrText1").gameObject.SetActive(curChip.GetSkillIntroduce(0, true) != "");
        _chipUI.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(400, "", "", false, true);
    }


    /// <summary>
    /// Sets the display order of the items. Chips of rarity 1, 2 and 3 are grouped and each group
    /// is sorted by ascending level; other rarities are skipped and their items are not moved. The
    /// groups are joined in rarity order 1, 2, 3. List.Sort is not stable, so chips of equal rarity
    /// and level have no fixed order.
    /// </summary>
    private void CheckIndexLast()
    {
        List<ChipProp.ChipObject> chipObjList = ChipProp.Inst.ChipObjList;
        List<ChipProp.ChipObject> chipLi = new List<ChipProp.ChipObject>(); 
        List<ChipProp.ChipObject> chipCh = new List<ChipProp.ChipObject>(); 
        List<ChipProp.ChipObject> chipShan = new List<ChipProp.ChipObject>(); 
        
        foreach (ChipProp.ChipObject item in chipObjList)
        {
            switch (item.mChipdata.Rarity)
            {
                case 3:// 传
                    chipShan.Add(item);
                    break;
                case 2: // 神
                    chipCh.Add(item);
                    break;
                case 1: // 良
                    chipLi.Add(item);
                    break;
                default:
                    break;
            }
        }

        chipLi.Sort(new System.Comparison<ChipProp.ChipObject>((a, b) =>
        {
            return a.lv.CompareTo(b.lv);
        }));
        chipCh.Sort(new System.Comparison<ChipProp.ChipObject>((a, b) =>
        {
            return a.lv.CompareTo(b.lv);
        }));
        chipShan.Sort(new System.Comparison<ChipProp.ChipObject>((a, b) =>
        {
            return a.lv.CompareTo(b.lv);
        }));
        var chipListT = new List<ChipProp.ChipObject>();
        foreach (var item in chipLi)
        {
            chipListT.Add(item);
        }
        foreach (var item in chipCh)
        {
            chipListT.Add(item);
        }
        foreach (var item in chipShan)
        {
            chipListT.Add(item);
        }

        List<Transform> temp装配芯片list = new List<Transform>();
        // Each uninstalled chip is moved to the top in turn, so the last one processed ends up
        // first. For example, rarity 1 level 2 (X) and then rarity 3 level 1 (Y) give the order Y,
        // X. Uninstalled chips therefore read highest rarity and highest level first.
        foreach (ChipProp.ChipObject item in chipListT)
        {
            var chipUI = chipObjsBag.Find(item.mChipdata.Id.ToString());
            if (item.mTempcampTower != null)
            {
                temp装配芯片list.Add(chipUI);
            }
            else
            {
                chipUI.SetAsFirstSibling();
            }
        }
        // Walking the installed list backwards and sending each to the end gives [A, B, C] the
        // order C, B, A at the bottom. Installed chips end up after all uninstalled ones, in the
        // same descending order.
        for (int i = temp装配芯片list.Count - 1; i >= 0; i--)
        {
            temp装配芯片list[i].SetAsLastSibling();
        }
    }

    /// <summary>
    /// Redraws the main panel and every item in GetChipIndexList order, then reorders them with
    /// CheckIndexLast. It resets the scroll content to the top and swaps the room view for the chip
    /// tab.
    /// </summary>
    void OpenChipTab()
    {
        //刷新主界面
        RefreshMainChip();
        //刷新芯片列表
        bool hasChip = ChipProp.Inst.ChipObjCount > 0;

        // With no chips the get button cannot be pressed and the "Null" placeholder appears in the
        // list area. RefreshMainChip above has already set whether the get button is shown.
        transform.Find("ChipObjTab/Main/getBtn").GetComponent<Button>().interactable = hasChip;
        transform.Find("ChipObjTab/RoomContent/Null").gameObject.SetActive(!hasChip);

        List<int> chipIndexLis = ChipProp.Inst.GetChipIndexList();
        for (int i = 0; i < chipIndexLis.Count; i++)
        {
            RefreshSingleChip(chipIndexLis[i], i);
        }
        CheckIndexLast();


        chipTab.transform.Find("RoomContent/bag/Scroll View/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        roomBag.gameObject.SetActive(false);
        chipTab.SetActive(true);
    }

    /// <summary>
    /// Reverses OpenChipTab and calls ClickRefresh with curSelectedPos, so the room view reflects
    /// any chip changed while the tab was open.
    /// </summary>
    void CloseChipTab()
    {
        chipTab.SetActive(false);
        roomBag.gameObject.SetActive(true);
        ClickRefresh(curSelectedPos);
    }

    private void RefreshMainChip()
    {
        ChipProp.ChipObject curChip = null;
        AITower_TempCamp instrument_data = TempCampAIManager.Inst.GetInstrumentTower(CurSelectedPosId);
        if (instrument_data != null)
        {
            curChip = instrument_data.MChip;
        }

        DebugGame.Log("check uiroom RefreshMainChip " + (instrument_data == null ? "" : instrument_data.Tran.name) + " : " + curChip);


        // The panel counts as empty when the selected position has no facility data or the
        // facility has no chip.
        bool isempty = instrument_data == null || curChip == null;

        transform.Find("ChipObjTab/Main/icon/img").gameObject.SetActive(!isempty);
        transform.Find("ChipObjTab/Main/icon/lvBg").gameObject.SetActive(!isempty);
        transform.Find("ChipObjTab/Main/icon/lvBg").gameObject.SetActive(!isempty);
        transform.Find("ChipObjTab/Main/getBtn").gameObject.SetActive(!isempty);
        transform.Find("ChipObjTab/Main/unloadBtn").gameObject.SetActive(!isempty);
        transform.Find("ChipObjTab/Main/null").gameObject.SetActive(isempty);
        transform.Find("ChipObjTab/Main/unloadBtn").GetComponent<Button>().interactable = !isempty;

        if (isempty)
        {
            mainChipName.text = "";
            mainChipLv.text = "";
            // In the empty state the icon uses the fixed frame "bg_common_frame_07" rather than a
            // rarity-based one.
            transform.Find("ChipObjTab/Main/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_07", true);

            mainChipAttr1.gameObject.SetActive(false);
            mainChipAttr2.gameObject.SetActive(false);
            mainChipAttr3.gameObject.SetActive(false);

            return;
        }
        mainChipName.text= UIMainProp.Inst.GetLanguageStr(curChip.mChipdata.NameId, "", "", false, true);
        transform.Find("ChipObjTab/Main/icon/img").GetComponent<Image>().sprite = ChipProp.Inst.GetChipIconSprite(curChip.mChipdata.Id);
        transform.Find("ChipObjTab/Main/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (curChip.mChipdata.Rarity + 2).ToString(), true);
        transform.Find("ChipObjTab/Main/icon/lvBg").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_lvsubscript_0" + (curChip.mChipdata.Rarity + 2).ToString(), true);
        mainChipLv.text = curChip.lv.ToString();

        // As in the list items, all three skill descriptions share mainChipAttr1. This method
        // leaves mainChipAttr2 and mainChipAttr3 unchanged when a chip is present.
        mainChipAttr1.text = curChip.GetSkillIntroduce(0, true) + "\n" + curChip.GetSkillIntroduce(1, true) + "\n" + curChip.GetSkillIntroduce(2, true);
        mainChipAttr1.gameObject.SetActive(true);
    }
    private void ClickGetChip()
    {

        // Opens the airdrop screen, passing UIRoom as the second type argument of Jump.
        UIManager.Jump<UIAirdrop, UIRoom>(true);
    }
    void ClickUnload()
    {
        // Chip id -1 tells SwitchChip_TempCamp to clear the chip from the selected facility.
        ChipProp.Inst.SwitchChip_TempCamp(CurSelectedPosId, -1);
    }

    /// <summary>
    /// A chip already installed on some facility needs a confirmation before moving. An uninstalled
    /// chip is switched at once.
    /// </summary>
    void ChipItemLoadClick(int _chipId)
    {
        if (ChipProp.Inst.GetChipObject(_chipId).mTempcampTower != null)
        {
            ClickSwitchUp(_chipId);
        }
        else
        {
            ClickSwitch(_chipId);
        }
    }

    /// <summary>
    /// Builds a confirmation whose message fills text 405 with {0} as the chip's current facility
    /// name and {1} as the selected facility's name. Either name stays "" when its data is missing.
    /// </summary>
    void ClickSwitchUp(int _chipId)
    {
        string title = UIMainProp.Inst.GetLanguageStr(404, "", "", false, true);
        string currentName = "";
        string changeName = "";

        ChipProp.ChipObject chipObj = ChipProp.Inst.GetChipObject(_chipId);
        if (chipObj.mTempcampTower != null)
        {
            TempcampFacility currentTab = TempcampFacilityReader.Lookup(chipObj.mTempcampTower.ID);
            currentName = UIMainProp.Inst.GetLanguage(currentTab.UnitnameId);
        }

        AIInstrument_Tempcamp_Attr selectedInstrumentData = TempCampAIManager.Inst.GetInstrumentAttr(CurSelectedPosId);
        if (selectedInstrumentData != null)
        {
            TempcampFacility selectedTab = TempcampFacilityReader.Lookup(selectedInstrumentData.ID);
            changeName = UIMainProp.Inst.GetLanguage(selectedTab.UnitnameId);
        }

        string tipsMsg = string.Format(UIMainProp.Inst.GetLanguageStr(405, "", "", false, true), currentName, changeName);
        // Confirming runs ClickSwitch with the same chip id. The cancel callback is null.
        UITIPSMessage t = new UITIPSMessage(title, tipsMsg, delegate { ClickSwitch(_chipId); }, null, false, SoundEffect.ButtonClick, SoundEffect.ButtonClick);
        UIManager.Show<UITIPS>(t);
    }

    void ClickSwitch(int _chipId)
    {
        DebugGame.LogError("切换成功");
        // SwitchChip_TempCamp performs the move. The "切换成功" line above is logged through LogError
        // before the switch is called.
        ChipProp.Inst.SwitchChip_TempCamp(CurSelectedPosId, _chipId);
    }
    private void RefreshOnSwitch(int _contentIndex)
    {
    }

    /// <summary>
    /// Handles a chip-change event. When the event is a ChipChangeEvent with a chipId other than
    /// -1, only that item is redrawn, without reordering. The main panel is redrawn in every case,
    /// including other event types and a -1 id.
    /// </summary>
    void ChipChangeRefresh(NotifyEvent _event)
    {
        EventProp.ChipChangeEvent e = _event as EventProp.ChipChangeEvent;
        if (e != null &&  e.chipId != -1)
        {
            RefreshSingleChip(e.chipId);
        }
        RefreshMainChip();
    }
}
