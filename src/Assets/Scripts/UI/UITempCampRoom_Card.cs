/*
 * Manages the card slot panel. It has a row of slot heads (cardImages), each showing the card
 * placed in that slot; a main card view for the slot in cardIndex; and a scrolling list of owned
 * cards with load buttons, followed by grayed entries for cards not owned. Placement state lives
 * in TempCampAIManager and TempCampCardProp, so each load or unload first changes that state and
 * then redraws the slot heads, the main view and the list. List entries are created once, named by
 * card id, and reused by hiding and showing them again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UITempCampRoom
{
    Transform CardTran;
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
    /// Puts the list content back at local position zero and fills the list, then shows the card
    /// panel in place of the room view.
    /// </summary>
    private void OpenCard()
    {
        CardContent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        LoadCardItems();

        CardTran.gameObject.SetActive(true);
        roomBag.gameObject.SetActive(false);

        RefreshPlayCardInfo();
    }

    /// <summary>
    /// Slot heads are filled from GetActiveCardId. A card id of 0 means an empty slot, and that
    /// slot's head is hidden.
    /// </summary>
    void RefreshPlayCardInfo()
    {
        for (int i = 0; i < cardImages.Count; i++)
        {
            int num = TempCampCardProp.Inst.GetActiveCardId(i);
            if (num == 0)
            {
                cardImages[i].gameObject.SetActive(false);
                continue;
            }
                
            cardImages[i].sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, num.ToString(), true);
            cardImages[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Fills the card list so owned cards come in sorted order, cards placed in slots come after
    /// them, and cards not owned come last.
    /// </summary>
    void LoadCardItems()
    {
        // Every entry, gray ones included, is hidden first. Only entries handled below become
        // visible again, so cards no longer owned drop out of the list.
        foreach (Transform item in CardContent)
        {
            item.gameObject.SetActive(false);
        }
        // Sorting works on a copy, which leaves the list returned by CardManage in its own order.
        List<HeroAttribute> hList = new List<HeroAttribute>(CardManage.Inst.GetAttributeHeroPossessList());

        CardManage.Inst.AttributeHeroBubbleSortTC(hList);
        foreach (var item in hList)
        {
            // The card ID doubles as the entry's name, so Find picks up an entry made by an
            // earlier call, and each load button is wired only once.
            var index = item.ID;
            Transform card = CardContent.Find(index.ToString());

            if (card == null)
            {
                card = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj 1", true).transform;
                card.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(459);
                card.SetParent(CardContent, false);
                card.name = index.ToString();

                card.Find("loadBtn").GetComponent<Button>().onClick.AddListener(delegate
                {
                    SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                    // index is declared inside the foreach body, so each button deploys its own
                    // card into whichever slot cardIndex holds at tap time.
                    DeployCardClick(index);
                    RefreshPlayCardsInfo();
                    LoadCardItems();
                });
            }

            card.gameObject.SetActive(true);
            // RefreshCardUI runs after the entry is shown because it may hide it again when the
            // card is the one already placed in the current slot.
            RefreshCardUI(card, index);
            // Moving each entry to the end in turn leaves the owned entries in sorted order.
            card.SetAsLastSibling();

        }
        // Entries for cards placed in any slot are then moved after the others. For example, slot
        // 0 holding card 12 and slot 1 holding card 7 puts entry 12 second to last and entry 7
        // last.
        for (int i = 0; i < cardImages.Count; i++)
        {
            int num = TempCampCardProp.Inst.GetActiveCardId(i);
            if (num > 0)
            {
                Transform card = CardContent.Find(num.ToString());
                if (card != null)
                {
                    card.SetAsLastSibling();
                }
            }
        }
        //是有卡片都没激活
        List<int> noGetCard = CardManage.Inst.GetNotOwnedCardIds();
        // Cards not owned are appended after all owned entries as gray entries.
        for (int i = 0; i < noGetCard.Count; i++)
        {
            RefreshSingleCardObj_Gray(noGetCard[i]);
        }
    }

    /// <summary>
    /// Gray entries use another prefab and a ",gray" suffix, such as "12,gray", so they never clash
    /// with an owned entry named "12". Their labels are set only when the entry is created.
    /// </summary>
    void RefreshSingleCardObj_Gray(int _cardId)
    {
        Transform card = CardContent.Find(_cardId.ToString() + ",gray");

        if (card == null)
        {
            card = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj 2", true).transform;
            card.Find("loadBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(459);
            card.SetParent(CardContent, false);
            card.name = _cardId.ToString() + ",gray";
            card.Find("null/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(468);
        }
        card.SetAsLastSibling();
        card.gameObject.SetActive(true);
        RefreshCardUI(card, _cardId);
        card.SetAsLastSibling();
    }

    /// <summary>
    /// 设置PlayCard格子显示刷新方法（已放置的卡片）
    /// </summary>
    public void RefreshPlayCardsInfo()
    {
        //从字典拿取
        if (TempCampAIManager.Inst.ISPositionCard(this.cardIndex))
        {
            // When slot cardIndex holds a card, its id comes from CardHeroActiveinforDic, and the
            // card table and hero data for that id feed the main view.
            int number_cardId = TempCampAIManager.Inst.CardHeroActiveinforDic[this.cardIndex];
            TCard local_cardTab = TCardReader.Lookup(number_cardId);
            HeroAttribute attcardId = CardManage.Inst.HeroDic[number_cardId];
            // Rarity picks the frame by appending 2 + Rarity, so Rarity 1 gives
            // "bg_common_frame_03". The empty view below uses "bg_common_frame_07" instead.
            heroCard_board.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (2 + local_cardTab.Rarity).ToString(), true);
            heroCard_Icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, number_cardId.ToString(), true);
            heroCard_Icon.gameObject.SetActive(true);
            heroCard_name.text = UIMainProp.Inst.GetLanguageStr(local_cardTab.Name, "", "", false, true);
            // Fun 1 picks the "jz" icon, and any other value picks the "yc" icon.
            string atkTypeName = local_cardTab.Fun == 1 ? "icon_barracks_jz" : "icon_barracks_yc";
            heroCard_atkType.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, atkTypeName, true);
            heroCard_atkType.gameObject.SetActive(true);

            // 第一个技能 加载
            if (local_cardTab.Skill1 > 0)
            {
                heroCard_attrBag.Find("effectBag/SkillImage").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(local_cardTab.Skill1);
                // Skill labels show order + 1, so order 0 displays "Lv1". Both skills share this
                // number.
                heroCard_attrBag.Find("effectBag/SkillImage/LvText").GetComponent<MultiText>().text = "Lv" + (attcardId.order + 1).ToString();//有解锁等级加成，显示当前解锁等级（实际等级）
                heroCard_attrBag.Find("effectBag").gameObject.SetActive(true);
            }
            else { heroCard_attrBag.Find("effectBag").gameObject.SetActive(false); }
            // 第二个技能 加载
            if (local_cardTab.Skill2 > 0)
            {
                heroCard_attrBag.Find("effectBag (1)/SkillImage").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(local_cardTab.Skill2);
                heroCard_attrBag.Find("effectBag (1)/SkillImage/LvText").GetComponent<MultiText>().text = "Lv" + (attcardId.order + 1).ToString();//有解锁等级加成，显示当前解锁等级（实际等级）
                heroCard_attrBag.Find("effectBag (1)").gameObject.SetActive(true);
            }
            else { heroCard_attrBag.Find("effectBag (1)").gameObject.SetActive(false); }

            // The third and fourth effect groups stay visible whether or not the slot is filled.
            heroCard_attrBag.Find("effectBag (2)").gameObject.SetActive(true);
            heroCard_attrBag.Find("effectBag (3)").gameObject.SetActive(true);

            heroCard_unloadBtn.gameObject.SetActive(true);
            heroCard_null.gameObject.SetActive(false);

            return;
        }

        // Empty slot: plain frame, no icon, name or attack type, no skill groups, and the
        // placeholder shown in place of the unload button.
        heroCard_board.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_07", true);
        heroCard_Icon.gameObject.SetActive(false);
        heroCard_name.text = "";
        heroCard_atkType.gameObject.SetActive(false);

        heroCard_attrBag.Find("effectBag").gameObject.SetActive(false);
        //大副没有
        heroCard_attrBag.Find("effectBag (1)").gameObject.SetActive(false);

        heroCard_attrBag.Find("effectBag (2)").gameObject.SetActive(true);
        heroCard_attrBag.Find("effectBag (3)").gameObject.SetActive(true);

        heroCard_unloadBtn.gameObject.SetActive(false);
        heroCard_null.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills one list entry for a card id. -1 means no card, and then only the two skill groups are
    /// hidden.
    /// </summary>
    private void RefreshCardUI(Transform _cardT, int _cardId)
    {
        if (_cardId != -1)
        {
            HeroAttribute cardData = CardManage.Inst.GetHeroAttribute(_cardId);
            TCard cardTable = TCardReader.Lookup(cardData.ID);
            _cardT.Find("heroCard").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, _cardId.ToString(), true);

            _cardT.Find("heroCard_board").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (cardTable.Rarity + 2).ToString(), true);
            _cardT.Find("heroCard/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(cardTable.Name, "", "", false, true);
            // The level text is written and then hidden further down, so list entries show no
            // level.
            _cardT.Find("heroCard/lv").GetComponent<MultiText>().text = "Lv" + cardData.level.ToString();
            string atkTypeName = cardTable.Fun == 1 ? "icon_barracks_jz" : "icon_barracks_yc";
            _cardT.Find("heroCard/atkType").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, atkTypeName, true);
            _cardT.Find("heroCard/atkType").gameObject.SetActive(true);

            if (_cardT.Find("Unable") != null)
            {
                _cardT.Find("Unable").gameObject.SetActive(false);
            }
            // The working mark follows TempCampCardProp.ISCardPitch for this card.
            _cardT.Find("heroCard/working").gameObject.SetActive(TempCampCardProp.Inst.ISCardPitch(_cardId));//working   bag/weapon
            _cardT.Find("heroCard/lv").gameObject.SetActive(false);//lv


            // When the current slot holds a card, the entry for that same card is hidden, so a
            // card is never offered for the slot it already fills. Entries for other cards keep
            // the visibility they had.
            if (TempCampAIManager.Inst.ISPositionCard(this.cardIndex))
            {
                _cardT.gameObject.SetActive(TempCampAIManager.Inst.CardHeroActiveinforDic[this.cardIndex] != _cardId);//如果要选择的卡片跟已激活的卡片一样，则不显示
            }

            // Each skill group maps to its skill row, or to null when the card has no such skill.
            // The loop hides null groups, so a card with Skill2 set to 0 shows only the first
            // group.
            Dictionary<Transform, TCardSkill> skillDic = new Dictionary<Transform, TCardSkill>();

            TCardSkill skill1 = null;
            if (cardTable.Skill1 != 0)
            {
                skill1 = TCardSkillReader.Lookup(cardTable.Skill1);
            }
            skillDic.Add(_cardT.Find("attrBag/effectBag"), skill1);

            TCardSkill skill2 = null;
            if (cardTable.Skill2 != 0)
            {
                skill2 = TCardSkillReader.Lookup(cardTable.Skill2);
            }
            skillDic.Add(_cardT.Find("attrBag/effectBag (1)"), skill2);

            //技能加载逻辑，有就加载，没有就不加载
            //等级显示逻辑，单等级显示当前最大解锁等级，不用加，解锁逻辑已经在属性里面体现了
            foreach (var item in skillDic)
            {
                TCardSkill local_skillTab = item.Value;
                Transform curSkillT = item.Key;

                if (local_skillTab != null)
                {
                    curSkillT.Find("SkillImage").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(local_skillTab.ID);
                    curSkillT.Find("SkillImage/LvText").GetComponent<MultiText>().text = "Lv" + (cardData.order + 1).ToString();
                    curSkillT.gameObject.SetActive(true);
                }
                else
                {
                    curSkillT.gameObject.SetActive(false);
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
    /// Places cardid into slot cardIndex and redraws the main card view, then sends event point
    /// 930. The load button's handler redraws the slot heads and the list after this call.
    /// </summary>
    void DeployCardClick(int cardid)
    {
        TempCampAIManager.Inst.CardActive(cardid, this.cardIndex);
        RefreshPlayCardInfo();
        SDKManager.inst.BuryThePoint(930);
    }
}
