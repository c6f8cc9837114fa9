/*
 * Drives the card collection screen. It lists every enabled card in an owned or unowned container,
 * opens a detail tab for the tapped card, opens a breakthrough preview with its effect sequence,
 * and opens a fragment exchange tab. OnLoad caches widgets and wires buttons once; OnShow and the
 * event handlers rebuild rows through Refresh_SingelCard and then reorder them with
 * Refresh_CardSequence. cardCurrentId is set by Click_OpenCardShow and read by the upgrade,
 * breakthrough, obtain and effect code, so those act on the last card opened. The exchange tab
 * keeps a per-card selection in exchangeDatas, recomputes exchangeProgress from it, and lets the
 * confirm button post only once the shared threshold is reached.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICard : UIBase
{
    public override UILayer Layer { get { return UILayer.Back; } }

    /// <summary>
    /// Card id to the widgets of its list row. Refresh_SingelCard creates each row once and reuses
    /// it afterwards, only moving it between the owned and unowned containers.
    /// </summary>
    private Dictionary<int, UICardItem> cardItemDic = new Dictionary<int, UICardItem>();
    /// <summary>
    /// Card id to its fragment tile in the exchange bag. Click_ExchangeBtn creates a tile only for
    /// a card with remainder above zero, and hides tiles whose remainder has dropped to zero
    /// instead of destroying them.
    /// </summary>
    private Dictionary<int, UISkillpieceItem> exchangeCardDic = new Dictionary<int, UISkillpieceItem>();
    /// <summary>
    /// Card id to the number of that card's fragments currently selected for exchange.
    /// RemoveCardDebris and Remove_RedundantCardDebris drop an entry when it reaches zero, and
    /// Refresh_ExchangeInter clears the whole selection.
    /// </summary>
    private Dictionary<int, int> exchangeDatas = new Dictionary<int, int>();
    #region 卡片总页面
    Transform contentO_card;//拥有卡片父物体
    Transform contentNO_card;//未拥有卡片父物体
    /// <summary>
    /// Runs once before the screen is first shown. OnShow and Refresh_HelpRed rely on fields such
    /// as helpRed and the containers being cached here. Each sub-tab is deactivated at the end of
    /// its setup, so the screen opens on the plain card list.
    /// </summary>
    protected override void OnLoad()
    {
        // Copies the exchange threshold and rarity weights into int fields, so every later
        // exchange calculation uses the values read at load.
        CardExchangeDataInit();

        transform.Find("MainTab/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4000);
        transform.Find("MainTab/Scroll View/Viewport/Content/OImage/OText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4801);
        transform.Find("MainTab/Scroll View/Viewport/Content/NoImage/NOText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4802);

        contentO_card = transform.Find("MainTab/Scroll View/Viewport/Content/CardContentO");
        contentNO_card = transform.Find("MainTab/Scroll View/Viewport/Content/CardContentNO");
        // Goes through Refresh_ExchangeInter rather than Click_ExchangeBtn, so any earlier
        // selection is discarded each time the exchange tab opens.
        transform.Find("MainTab/exchangeBtn").GetComponent<Button>().onClick.AddListener(Refresh_ExchangeInter);
        transform.Find("MainTab/exchangeBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4001);

        transform.Find("MainTab/obtainBtn").GetComponent<Button>().onClick.AddListener(Click_ObtainBtn);
        transform.Find("MainTab/obtainBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4002);

        // Only cards whose table Enable is non-zero get a row; disabled ids are skipped here, in
        // OnShow and in Refresh_ExchangeInter.
        List<int> newCardList = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < newCardList.Count; i++)
        {
            if (TCardReader.Lookup(newCardList[i]).Enable != 0)
                Refresh_SingelCard(newCardList[i]);
        }

        //open card show
        cardShowTab = transform.Find("CardShowTab");
        // The tab is deactivated only in the fade-out completion callback, so it stays visible
        // while the tween plays.
        cardShowTab.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            DoTweenManager.Inst.UITween_flashout(cardShowTab.GetComponent<RectTransform>(), () =>
            {
                cardShowTab.gameObject.SetActive(false);
            });
        });

        cardshow_vit= transform.Find("CardShowTab/main/attr/vit/value").GetComponent<MultiText>();
        cardshow_atk= transform.Find("CardShowTab/main/attr/atk/value").GetComponent<MultiText>();
        cardshow_mode= transform.Find("CardShowTab/main/attr/mode/value").GetComponent<MultiText>();
        cardshow_stars = transform.Find("CardShowTab/main/attr/stars");
        cardshow_num = transform.Find("CardShowTab/main/attr/num/value").GetComponent<MultiText>();
        cardshow_breachBtn = transform.Find("CardShowTab/main/attr/breachBtn").GetComponent<Button>();
        // Opens the breakthrough preview with its flash tween, reading the values the detail tab
        // currently shows.
        cardshow_breachBtn.onClick.AddListener(()=> {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_OpenCardOrderTab(true);
        });
        cardshow_breachBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);

        cardshow_icon = transform.Find("CardShowTab/main/icon").GetComponent<Image>();
        cardshow_funIcon = transform.Find("CardShowTab/main/icon/funIcon").GetComponent<Image>();
        cardshow_iconlv = transform.Find("CardShowTab/main/icon/lv").GetComponent<MultiText>();
        cardshow_iconname = transform.Find("CardShowTab/main/icon/name").GetComponent<MultiText>();

        transform.Find("CardShowTab/main/helpBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // Shows the introduction panel, whose name and description texts Click_OpenCardShow
            // fills for the current card.
            Introduction.gameObject.SetActive(true);
        });
        cardshow_skilltitle = transform.Find("CardShowTab/main/skill/title").GetComponent<MultiText>();
        cardshow_skilltitle.text = UIMainProp.Inst.GetLanguage(4809);
        cardshow_skill1 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard1");
        cardshow_skill2 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard2");
        cardshow_skill3 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard3");

        cardshow_UpGrade = transform.Find("CardShowTab/UpGrade").GetComponent<Button>();
        // Level-up works only below the maximum level; at or above it a hint message is sent and
        // nothing changes. After UpLevelEffect, the detail tab is redrawn without the flash tween,
        // the row is refreshed, the list is re-sorted, and then the level, attack and vitality
        // texts are pulsed.
        cardshow_UpGrade.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
            var attr = CardManage.Inst.GetHeroAttribute(cardCurrentId);
            if (attr.level < attr.GetMaxLeve)
            {
                CardManage.Inst.UpLevelEffect(cardCurrentId);
                // The redraw comes before the value-change tweens, so the pulsed texts already
                // hold the new level's numbers.
                Click_OpenCardShow(cardCurrentId, false);
                Refresh_SingelCard(cardCurrentId);
                Refresh_CardSequence();
                //UITween
                DoTweenManager.Inst.UITween_ValueChange(cardshow_iconlv.GetComponent<RectTransform>());
                DoTweenManager.Inst.UITween_ValueChange(cardshow_atk.GetComponent<RectTransform>());
                DoTweenManager.Inst.UITween_ValueChange(cardshow_vit.GetComponent<RectTransform>());
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10004)));
            }
        });
        // The first pointer action tints the button to 200/255 grey and the second restores full
        // white; the third argument is passed through unchanged.
        cardshow_UpGrade.gameObject.AddComponent<ButtonClick>().SetPointerAction(() => { cardshow_UpGrade.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f); },
                   () => { cardshow_UpGrade.GetComponent<Image>().color = Vector4.one; },
                   0.15f);
        cardshow_UpGradeText = transform.Find("CardShowTab/UpGrade/Text").GetComponent<MultiText>();
        cardshow_UpGradeText.text = UIMainProp.Inst.GetLanguage(250);
        cardshow_MoneyNuberText = transform.Find("CardShowTab/UpGrade/GameObject/MoneyNuberText").GetComponent<MultiText>();

        cardshow_GetBtn = transform.Find("CardShowTab/Get").GetComponent<Button>();
        // Shares the handler with the main tab's obtain button; both route by cardCurrentId.
        cardshow_GetBtn.onClick.AddListener(Click_ObtainBtn);
        transform.Find("CardShowTab/Get/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3928);


        // Hidden until Click_OpenCardShow fills it and activates it.
        cardShowTab.gameObject.SetActive(false);

        //Introduction介绍页面
        Introduction = transform.Find("CardShowTab/Introduction").gameObject;
        Introduction_main = Introduction.transform.Find("main");
        Introduction_name = Introduction_main.Find("name").GetComponent<MultiText>();
        Introduction_describeText = Introduction_main.Find("describeText").GetComponent<MultiText>();
        Introduction_closeButton = Introduction_main.Find("closeButton").GetComponent<Button>();
        Introduction_closeButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Introduction.SetActive(false);
        });

        Introduction_main.Find("closeButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3917);

        CombatPowerText = cardShowTab.Find("CombatPowerText").GetComponent<MultiText>();
        // The combat power label is kept only when GameProp.Inst.IsTest is set; Click_OpenCardShow
        // still writes its text every time.
        CombatPowerText.gameObject.SetActive(GameProp.Inst.IsTest);

        //open exchange tab
        cardExchangeTab = transform.Find("ExchangeTab");
        cardExchangeTab.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Same fade-then-deactivate pattern as the detail tab's back button.
            DoTweenManager.Inst.UITween_flashout(cardExchangeTab.GetComponent<RectTransform>(), () =>
            {
                cardExchangeTab.gameObject.SetActive(false);
            });
        });
        cardExchangeTab.gameObject.SetActive(false);
        transform.Find("ExchangeTab/Title/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4800);
        // Opens the help screen and recomputes the red dot straight away, so the dot reflects the
        // help state after opening.
        transform.Find("ExchangeTab/Title/tipBtn").GetComponent<Button>().onClick.AddListener(()=> {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_ExTipBtn();
        });
        transform.Find("ExchangeTab/main/rewardTab/icon/lv").GetComponent<MultiText>().text = "";
        transform.Find("ExchangeTab/main/rewardTab/des").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4810);
        helpRed = transform.Find("ExchangeTab/Title/tipBtn/red").gameObject;
        helpRed.SetActive(false);
        cardex_rewardNumSlider = transform.Find("ExchangeTab/main/rewardTab/nums/progressBar").GetComponent<Image>();
        cardex_rewardNum = transform.Find("ExchangeTab/main/rewardTab/nums/value").GetComponent<MultiText>();
        // Replaced by Refresh_ExchangeInfo with the real progress text whenever the exchange tab
        // is opened.
        cardex_rewardNum.text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);

        cardex_piecescontent = transform.Find("ExchangeTab/main/bagTab/cardPieces/Viewport/Content");
        // Select fills the selection automatically up to the threshold; confirm posts the
        // selection once the threshold is reached.
        transform.Find("ExchangeTab/main/selectBtn").GetComponent<Button>().onClick.AddListener(Click_SelectBtn);
        transform.Find("ExchangeTab/main/selectBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4806);
        transform.Find("ExchangeTab/main/confirmBtn").GetComponent<Button>().onClick.AddListener(Click_ConfirmBtn);
        transform.Find("ExchangeTab/main/confirmBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4807);

        cardExchangeTab.gameObject.SetActive(false);

        cardOrderTab = transform.Find("CardOrderTab");
        cardOrderTab.Find("BG/Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);

        cardOr_Attribute= cardOrderTab.Find("BG/Main/Attribute");
        cardOr_starsNow = cardOr_Attribute.Find("Bg/StarsUp/now/starsNow");
        cardOr_starsUpgrade = cardOr_Attribute.Find("Bg/StarsUp/upgrade/starsUpgrade");
        cardOr_vitNow = cardOr_Attribute.Find("Bg/VitUp/now").GetComponent<MultiText>();
        cardOr_vitUpgrade = cardOr_Attribute.Find("Bg/VitUp/upgrade").GetComponent<MultiText>();
        cardOr_atkNow = cardOr_Attribute.Find("Bg/ATKUp/now").GetComponent<MultiText>();
        cardOr_atkUpgrade = cardOr_Attribute.Find("Bg/ATKUp/upgrade").GetComponent<MultiText>();
        cardOr_skillContent = cardOrderTab.Find("Scroll View/Viewport/Content");
        // Cancel hides the breakthrough tab at once, with no fade tween.
        cardOrderTab.Find("BG/CancelButton").GetComponent<Button>().onClick.AddListener(()=> {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            cardOrderTab.gameObject.SetActive(false);
        });
        cardOrderTab.Find("BG/CancelButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);
        cardOr_num = cardOrderTab.Find("BG/num/value").GetComponent<MultiText>();
        cardOr_ConFirmButton = cardOrderTab.Find("BG/ConFirmButton").GetComponent<Button>();
        cardOr_ConFirmButton.gameObject.AddComponent<ButtonClick>().SetPointerAction(() => { cardOr_ConFirmButton.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f); },
                   () => { cardOr_ConFirmButton.GetComponent<Image>().color = Vector4.one; },
                   0.15f);
        cardOr_ConFirmButton.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);
        // The effect container stays hidden until Take_CardOrderUpEffect turns it on.
        cardOrderTab.Find("orederUpEffect").gameObject.SetActive(false);
        cardOrderTab.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnFixedUpdate()
    {

    }

    /// <summary>
    /// Each time the screen opens, this rebuilds every enabled row so changes made while the screen
    /// was hidden show up. Refresh_SingelCard only reparents rows, so the sibling order is set
    /// afterwards by Refresh_CardSequence. IsNewCardState on CardManage is called last, after all
    /// rows are drawn.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(4, 1));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(9));
        Refresh_HelpRed();
        List<int> newCardList1 = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < newCardList1.Count; i++)
            if (TCardReader.Lookup(newCardList1[i]).Enable != 0)
                Refresh_SingelCard(newCardList1[i]);
        Refresh_CardSequence();

        CardManage.Inst.IsNewCardState();
    }

    /// <summary>
    /// These two Attach calls are paired with the Detach calls in OnHide; keep them in step, so
    /// handlers run only while the screen is up and are not attached twice.
    /// </summary>
    protected override void OnAttach(params object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UICardEvent.Name, MessageProcessing);
        GlobalNotifier.Attach(EventProp.CardChangeEvent.Name, Refresh_NewCard);
    }

    /// <summary>
    /// Closes every sub-tab so the next open starts on the list, detaches both event handlers, and
    /// calls IsNewCardStateTwo on CardManage.
    /// </summary>
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        cardShowTab.gameObject.SetActive(false);
        Introduction.gameObject.SetActive(false);
        cardExchangeTab.gameObject.SetActive(false);
        cardOrderTab.gameObject.SetActive(false);

        GlobalNotifier.Detach(EventProp.UICardEvent.Name, MessageProcessing);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(13));
        GlobalNotifier.Detach(EventProp.CardChangeEvent.Name, Refresh_NewCard);

        CardManage.Inst.IsNewCardStateTwo();
        // The flag is cleared before Trigger_NewPlayer is called, so each time it is set the
        // new-player shop flow starts only once.
        if (ShopProp.Inst.IsGuideOver)
        {
            ShopProp.Inst.IsGuideOver = false;
            ShopManager.Inst.Trigger_NewPlayer(ShopProp.Inst.newplayer_id);
        }
    }

    /// <summary>
    /// UICardEvent type 1 plays the breakthrough effect sequence and type 2 rebuilds the exchange
    /// tab with an empty selection; any other type is ignored.
    /// </summary>
    private void MessageProcessing(NotifyEvent obj)
    {
        if (obj is EventProp.UICardEvent)
        {
            var _event = obj as EventProp.UICardEvent;
            switch (_event.type)
            {
                case 1:
                    Take_CardOrderUpEffect();
                    break;
                case 2:
                    Refresh_ExchangeInter();
                    break;
            }
        }
    }

    /// <summary>
    /// Redraws only the changed card's row, then re-sorts the whole list, because a change of
    /// ownership or order can move the card's position.
    /// </summary>
    private void Refresh_NewCard(NotifyEvent _event)
    {
        var even_ = _event as EventProp.CardChangeEvent;
        Refresh_SingelCard(even_.cardId);
        Refresh_CardSequence();
    }

    /// <summary>
    /// 刷新单个卡片id并置顶
    /// </summary>
    private Transform Refresh_SingelCard(int _cardId)
    {
        // Looks for the card's row by name in both containers. When no UICardItem is cached for
        // the id, it instantiates the cardObj2 prefab, caches its child widgets and hooks up a tap
        // handler that opens the detail tab. It then sets the room-skill icon, moves the row to
        // the owned or unowned container, draws stars, the up marker, the level, the new marker
        // and the name, and returns the row transform.
        Transform item = contentO_card.Find(_cardId.ToString());
        if (item == null)
            item = contentNO_card.Find(_cardId.ToString());
        TCard tcard = TCardReader.Lookup(_cardId);
        UICardItem _item;
        // Naming the new row with the id string below is what lets the two Find calls above locate
        // it on later refreshes.
        if (!cardItemDic.ContainsKey(_cardId))
        {
            // New rows start under the owned container and are reparented further down according
            // to ownership.
            item = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj2").transform;
            item.transform.SetParent(contentO_card, false);
            _item = new UICardItem();
            _item.item = item;
            _item.heroCard = item.Find("heroCard").GetComponent<Image>();
            _item.heroCard.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_small, _cardId.ToString());
            _item.lv = item.Find("heroCard/lv").GetComponent<MultiText>();
            _item.stars = item.Find("heroCard/stars");
            _item.name = item.Find("heroCard/name").GetComponent<MultiText>();
            _item.skills = item.Find("heroCard/skills").GetComponent<Image>();
            _item.up = item.Find("heroCard/up").gameObject;
            _item.newObj = item.Find("heroCard/new").gameObject;
            item.name = _cardId.ToString();
            // The lambda captures _cardId, so each row opens the detail tab for its own card.
            item.GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_OpenCardShow(_cardId);
            });
            cardItemDic.Add(_cardId, _item);
        }
        DebugGame.LogError("_cardId__:" + _cardId.ToString());
        HeroAttribute _heroAttr = CardManage.Inst.GetHeroAttribute(_cardId);

        _item = cardItemDic[_cardId];
        // The room-skill icon name is the first comma-separated field of TakeEffect; for example,
        // a TakeEffect of "x,y" loads the sprite "x". A Skill3 of 0 hides the icon.
        TCardSkill Skill2 = TCardSkillReader.Lookup(tcard.Skill3);
        if (tcard.Skill3 != 0)
        {
            _item.skills.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill,
            Skill2.TakeEffect.Split(',')[0]);
            _item.skills.gameObject.SetActive(true);
        }
        else
        {
            _item.skills.gameObject.SetActive(false);
        }
        // Ownership rule used across this class: a card is owned when its order is 0 or more and
        // not owned when its order is negative.
        bool isHas = _heroAttr.order >= 0;//是否拥有
        Transform FafterRent = isHas ? contentO_card : contentNO_card;
        item.transform.SetParent(FafterRent, false);
        //刷新星级
        CardManage.Inst.RefreshStar(_item.stars, _heroAttr);

        // The breakthrough-ready marker appears only for owned cards that IsCardUpOrder accepts.
        _item.up.SetActive(isHas && CardManage.Inst.IsCardUpOrder(_cardId));
        // For example, level 3 with a maximum of 20 reads "LV 3/20". The label is hidden for
        // unowned cards.
        _item.lv.text = "LV " + _heroAttr.level.ToString()+ "/"+ _heroAttr.GetMaxLeve;
        _item.lv.gameObject.SetActive(isHas);
        _item.newObj.SetActive(_heroAttr.isNew);
        _item.name.text = UIMainProp.Inst.GetLanguageStr(tcard.Name);

        return item;
    }
    /// <summary>
    /// Moving each row to the last sibling, in the order UICardReorderTwo returns, leaves each
    /// container's children in that order. Ids without a row are skipped.
    /// </summary>
    private void Refresh_CardSequence()
    {
        List<int> newCardList = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < newCardList.Count; i++)
            if (cardItemDic.ContainsKey(newCardList[i]))
                cardItemDic[newCardList[i]].item.SetAsLastSibling();
    }

    private void Refresh_skillPiece(Transform _slillPieceT, int _skillId)
    {

    }
    /// <summary>
    /// The dot shows while Get_HelpData returns false for the uicard help entry.
    /// </summary>
    private void Refresh_HelpRed()
    {
        helpRed.SetActive(!GameProp.Inst.Get_HelpData(HelpTypeEnum.uicard));
    }
    #endregion

    #region showcard
    /// <summary>
    /// Id of the card last opened in the detail tab; it stays 0 until one is opened. OrderRefresh
    /// and Take_CardOrderUpEffect check it before redrawing.
    /// </summary>
    int cardCurrentId;
    Transform cardShowTab;//点击显示卡片精灵图
    MultiText cardshow_vit;//卡片显示属性：体力
    MultiText cardshow_atk;//卡片显示属性：攻击力
    MultiText cardshow_mode;//卡片显示属性：魔攻
    Transform cardshow_stars;//卡片showCard星级
    MultiText cardshow_num;//卡片showCard碎片数
    Button cardshow_breachBtn;//卡片showCard突破按钮

    Image cardshow_icon;//卡片showCard图标
    Image cardshow_funIcon;//卡片showCard类型图标
    MultiText cardshow_iconlv;//卡片showCard图标等级
    MultiText cardshow_iconname;//卡片showCard图标名字

    MultiText cardshow_skilltitle;//卡片showCard技能标题
    Transform cardshow_skill1;//卡片showCard第一个技能
    Transform cardshow_skill2;//卡片showCard第二个技能
    Transform cardshow_skill3;//卡片showCard第三个技能

    Button cardshow_UpGrade;//卡片showCard升级按钮
    MultiText cardshow_UpGradeText;//卡片showCard升级按钮文本
    MultiText cardshow_MoneyNuberText;//卡片showCard升级消耗金钱数
    Button cardshow_GetBtn;

    GameObject Introduction;//卡片介绍说明页面
    Transform Introduction_main;//卡片介绍说明页面main
    MultiText Introduction_name;//卡片介绍说明页面卡片名字
    MultiText Introduction_describeText;//卡片介绍说明页面卡片文本
    Button Introduction_closeButton;//卡片介绍说明页面关闭按钮

    MultiText CombatPowerText;

    //exchange
    Transform cardExchangeTab;
    MultiText cardex_rewardNum;//卡片兑换返还奖励数量
    Image cardex_rewardNumSlider;//卡片兑换返还奖励进度条
    Transform cardex_piecescontent;//碎片父容器

    /// <summary>
    /// Weighted sum of the selected fragments alone, rebuilt from exchangeDatas by
    /// Refresh_ExchangeInfo.
    /// </summary>
    int exchangeProgress;
    /// <summary>
    /// Every threshold check uses this total, which adds CardManage's CardExchangeNum to the local
    /// selection. For example, a stored 3 plus a selection worth 5 gives 8.
    /// </summary>
    int ExchangeProgress
    {
        get
        {
            return exchangeProgress + CardManage.Inst.CardExchangeNum;
        }
    }

    //cardOrder
    Transform cardOrderTab;//突破界面
    Transform cardOr_Attribute;//卡片突破界面属性部分
    Transform cardOr_starsNow;//卡片突破界面属性星星
    Transform cardOr_starsUpgrade;//卡片突破界面属性星星
    MultiText cardOr_vitNow;//卡片突破页面现在生命值
    MultiText cardOr_vitUpgrade;//卡片突破页面现在生命值
    MultiText cardOr_atkNow;//卡片突破页面现在魔攻
    MultiText cardOr_atkUpgrade;//卡片突破页面现在魔攻

    Transform cardOr_skillContent;//卡片突破页面技能内容父集
    MultiText cardOr_num;//卡片突破页面碎片数量
    Button cardOr_ConFirmButton;//卡片突破页面确认按钮

    /// <summary>
    /// Time of the last accepted breakthrough confirm; any click within one second of it is
    /// ignored.
    /// </summary>
    float clickTime;

    GameObject helpRed;

    //卡片详情信息
    private void Click_OpenCardShow(int _cardId,bool _iseffect=true)
    {
        // Fills the detail tab for one card. Opening a new card clears its isNew flag and
        // refreshes its row, so the new marker goes away. Stats are base × level factor × order
        // factor, where the level factor comes from the TCardUP row for level-1 (1 at level 1 or
        // below) and the order factor is 1 + order × 0.1 for owned cards. For example, HPBasic
        // 100, a factor of 1.5 and order 2 give 100 × 1.5 × 1.2 = 180. _iseffect false skips the
        // flash tween when the tab is already open.
        cardCurrentId = _cardId;
        HeroAttribute _heroAttr = CardManage.Inst.GetHeroAttribute(_cardId);
        bool isHas = _heroAttr.order >= 0;//是否拥有
        // The flag is cleared before Refresh_SingelCard so the row redraw hides its new marker.
        if (_heroAttr.isNew) {
            _heroAttr.isNew = false;
            Refresh_SingelCard(_cardId);
        }
        TCard card = TCardReader.Lookup(_cardId);
        //卡牌实际生命值 =基础生命*升级系数*(1+突破次数*0.1);
        float _vit = card.HPBasic* (_heroAttr.level <=1?1f:TCardUPReader.Lookup(_heroAttr.level-1).HP)*(isHas?(1f+_heroAttr.order*0.1f):1f);
                //卡牌实际攻击值 =基础攻击*升级系数*(1+突破次数*0.1);
        float _atk = card.AtkBasic* (_heroAttr.level <= 1 ? 1f : TCardUPReader.Lookup(_heroAttr.level-1).Atk)*(isHas ? (1f + _heroAttr.order * 0.1f) : 1f); ;
        cardshow_vit.text = _heroAttr != null ? ((int)_vit).ToString() : ((int)card.HPBasic).ToString();
        cardshow_atk.text = _heroAttr == null ? ((int)card.AtkBasic).ToString() : ((int)_atk).ToString();
        // A Fun value of 1 reads NEARLY; any other value reads FAR.
        cardshow_mode.text = card.Fun == 1 ? "NEARLY" : "FAR";

        CardManage.Inst.RefreshStar(cardshow_stars, _heroAttr);
        // Below the maximum order, an owned card shows remainder over the fragments needed for its
        // next order, GetCardUps(id)[order]. For example, remainder 7 with ups [10,20,40] at order
        // 1 reads 7/20. At the maximum order it reads 7/MAX and the breach button is disabled.
        if (CardManage.Inst.IsNotMaxOrder(cardCurrentId))
        {
            if (isHas)
            {
                cardshow_num.text = "<color=#6fff3d>" + _heroAttr.remainder.ToString() + "</color>/" + CardManage.Inst.GetCardUps(_heroAttr.ID)[_heroAttr.order].ToString();
                cardshow_breachBtn.interactable = true;
            }
        }
        else
        {
            cardshow_num.text = "<color=#6fff3d>" + _heroAttr.remainder.ToString() + "</color>/MAX";
            cardshow_breachBtn.interactable = false;
        }
        // An owned card shows the fragment count, breach, level and upgrade widgets; an unowned
        // card shows only the Get button.
        cardshow_num.transform.parent.gameObject.SetActive(isHas);
        cardshow_breachBtn.gameObject.SetActive(isHas);
        cardshow_iconlv.gameObject.SetActive(isHas);
        cardshow_UpGrade.gameObject.SetActive(isHas);
        cardshow_GetBtn.gameObject.SetActive(!isHas);
        cardshow_breachBtn.transform.Find("red").gameObject.SetActive(CardManage.Inst.IsCardUpOrder(cardCurrentId));

        cardshow_icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_big, _cardId.ToString());
        // The sprite name ends in Fun, so Fun 2 loads "icon_common_range_02".
        cardshow_funIcon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, "icon_common_range_0" + card.Fun);
        cardshow_iconlv.text = "Lv " + _heroAttr.level.ToString()+ "/"+ _heroAttr.GetMaxLeve;
        cardshow_iconname.text = UIMainProp.Inst.GetLanguage(card.Name);

        Introduction_name.text = UIMainProp.Inst.GetLanguage(card.Name);
        Introduction_describeText.text = UIMainProp.Inst.GetLanguage(card.Introduce);

        // Shows the cost for the current level. The button's interactable state comes from
        // IsCardUpLevel, while the click handler separately checks the maximum level.
        cardshow_MoneyNuberText.text = CardManage.Inst.UpLevelCost(_heroAttr.level).ToString();
        cardshow_UpGrade.interactable = CardManage.Inst.IsCardUpLevel(cardCurrentId);

        // Resets the skill scroll to the top for each card opened.
        transform.Find("CardShowTab/main/skill/skill/Viewport/Content").localPosition = Vector3.zero;
        // The three slots take Skill1, Skill2 and Skill3 in that order, and a skill id of 0 hides
        // its slot. The skill level shown is order+1. The value is SkillNum + SkillAdd × order;
        // for example, 10 + 2 × 3 = 16, which CardSkillNumericalProcessing formats before it is
        // inserted in green into the description.
        for (int i = 0; i < 3; i++)
        {
            Transform cardshow = null;
            int skillId = 0;
            switch (i)
            {
                case 0:
                    cardshow = cardshow_skill1;
                    skillId = card.Skill1;
                    break;
                case 1:
                    cardshow = cardshow_skill2;
                    skillId = card.Skill2;
                    break;
                case 2:
                    cardshow = cardshow_skill3;
                    skillId = card.Skill3;
                    break;
            }
            if (skillId != 0)
            {
                //icon
                var finTemplate = TCardSkillReader.Lookup(skillId);
                var image_ = cardshow.Find("icon").GetComponent<Image>();
                image_.sprite = CardManage.Inst.GetSkillIconSprite(skillId);
                //name
                var text1 = cardshow.Find("name").GetComponent<MultiText>();
                text1.text = UIMainProp.Inst.GetLanguage(finTemplate.Name);
                //lv
                var text2 = cardshow.Find("lv").GetComponent<MultiText>();
                text2.text = "Lv " + (_heroAttr.order + 1);

                float _value = finTemplate.SkillNum + finTemplate.SkillAdd * (_heroAttr.order);

                var _diss = CardManage.Inst.CardSkillNumericalProcessing(skillId, _value, finTemplate.SkillAdd);
                //des
                var text3 = cardshow.Find("des").GetComponent<MultiText>();
                text3.text = string.Format(UIMainProp.Inst.GetLanguage(finTemplate.Introduce), ("<color=#6fff3d>" + _diss + "</color>"));

                cardshow.gameObject.SetActive(true);
            }
            else
            {
                cardshow.gameObject.SetActive(false);
            }
        }
        if (_iseffect)
            DoTweenManager.Inst.UITween_flash(cardShowTab.GetComponent<RectTransform>());

        CombatPowerText.text= "战斗力:" + CardManage.Inst.GetCardCombatPower(_cardId);
        cardShowTab.gameObject.SetActive(true);
    }
    /// <summary>
    /// The post callback is empty, so nothing is redrawn here; the breakthrough visuals and refresh
    /// run in Take_CardOrderUpEffect when a type 1 UICardEvent arrives.
    /// </summary>
    private void Click_BreachBtn()
    {
        DateHandle.Inst.PostTCardUpOrder(cardCurrentId, () =>
         {
         });
    }
    /// <summary>
    /// Redraws the detail tab and row only when the exchange tab is closed and a card has been
    /// opened, so the exchange view is not covered. The list is re-sorted in every case.
    /// </summary>
    private void OrderRefresh()
    {
        if (!cardExchangeTab.gameObject.activeSelf && cardCurrentId!=0 )
        {
            Click_OpenCardShow(cardCurrentId, false);
            Refresh_SingelCard(cardCurrentId);
        }
        Refresh_CardSequence();
    }

    /// <summary>
    /// Exchange threshold and the fragment weights for rarities 1, 2 and 3, filled by
    /// CardExchangeDataInit.
    /// </summary>
    private int cardExchangeUp;
    private int cardExchangeNormal;
    private int cardExchangeRare;
    private int cardExchangeLegend;
    private void CardExchangeDataInit()
    {
        cardExchangeUp = GameProp.Inst.MyGameConfig.CardExchangeUp;
        cardExchangeNormal = GameProp.Inst.MyGameConfig.CardExchangeNormal;
        cardExchangeRare= GameProp.Inst.MyGameConfig.CardExchangeRare;
        cardExchangeLegend= GameProp.Inst.MyGameConfig.CardExchangeLegend;
    }

    /// <summary>
    /// For each hero with fragments left, this creates its tile once, moves it to the end of the
    /// bag and redraws it. A second pass hides previously created tiles whose remainder is now
    /// zero. Then it recomputes the totals and shows the tab with a flash tween.
    /// </summary>
    private void Click_ExchangeBtn()
    {

        foreach (var _heroAttr in CardManage.Inst.HeroDic)
        {
            if (_heroAttr.Value.remainder > 0)
            {
                if (!exchangeCardDic.ContainsKey(_heroAttr.Value.ID))
                {
                    var itemObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardPiece");
                    UISkillpieceItem _item = new UISkillpieceItem();

                    itemObj.name = _heroAttr.Key.ToString();
                    itemObj.transform.SetParent(cardex_piecescontent, false);
                    _item.item = itemObj.transform;
                    var card = TCardReader.Lookup(_heroAttr.Value.ID);
                    // The frame index is 2 + Rarity, so rarity 1 loads "bg_common_frame_03".
                    _item.item.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (2 + card.Rarity));
                    // Tapping a tile selects as many of that card's fragments as possible, up to
                    // its remainder and ignoring the threshold; the small button removes one
                    // fragment.
                    _item.item.GetComponent<Button>().onClick.AddListener(delegate () { CycleAddCardDebris(_heroAttr.Value.ID); });
                    _item.icon = _item.item.Find("icon").GetComponent<Image>();
                    _item.num = _item.item.Find("back/num").GetComponent<MultiText>();
                    _item.removebutton = _item.item.Find("Button").GetComponent<Button>();
                    _item.removebutton.onClick.AddListener(delegate () { RemoveCardDebris(_heroAttr.Value.ID); });

                    exchangeCardDic.Add(_heroAttr.Value.ID, _item);
                    Refresh_skillPiece(itemObj.transform, _heroAttr.Key);
                }
                exchangeCardDic[_heroAttr.Value.ID].item.SetAsLastSibling();
                Refresh_UISkillpieceItem(_heroAttr.Value.ID);
            }
        }
        foreach (KeyValuePair<int, UISkillpieceItem> kv in exchangeCardDic)
        {
            if (CardManage.Inst.HeroDic[kv.Key].remainder <= 0)
            {
                kv.Value.item.gameObject.SetActive(false);
            }
        }
        Refresh_ExchangeInfo();
        cardExchangeTab.gameObject.SetActive(true);
        DoTweenManager.Inst.UITween_flash(cardExchangeTab.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Reactivates the tile and shows selected over remainder; for example, 3 of 10 reads "3/10".
    /// The remove button appears only when at least one fragment is selected.
    /// </summary>
    private void Refresh_UISkillpieceItem(int _id)
    {
        var _heroAttr = CardManage.Inst.HeroDic[_id];
        int _value = 0;
        if (exchangeDatas.ContainsKey(_id))
        {
            _value = exchangeDatas[_id];
        }
        exchangeCardDic[_id].item.gameObject.SetActive(true);
        exchangeCardDic[_id].icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, _id.ToString());
        exchangeCardDic[_id].num.text = _value.ToString() + "/" + _heroAttr.remainder.ToString();
        exchangeCardDic[_id].removebutton.gameObject.SetActive(_value > 0);
    }

    /// <summary>
    /// Calls AddCardDebris once per fragment still unselected and stops at the first refusal. For
    /// example, remainder 5 with 2 selected allows up to 3 calls. In automatic mode the threshold
    /// checks in AddCardDebris end the loop early.
    /// </summary>
    private void CycleAddCardDebris(int _id, bool _automatic = false)
    {
        int _maxNum = 0;
        if (exchangeDatas.ContainsKey(_id))
        {
            _maxNum = exchangeDatas[_id];
        }
        _maxNum = CardManage.Inst.HeroDic[_id].remainder - _maxNum;
        if (_maxNum > 0)
        {
            for (int i = 0; i < _maxNum; i++)
            {
                if (!AddCardDebris(_id, _automatic))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds one fragment of the card to the selection, weighted by rarity; rarities other than 1 to
    /// 3 weigh 0. It refuses when the count would pass the card's remainder, and in automatic mode
    /// also when adding would pass the threshold or the threshold is already met. On success it
    /// redraws the tile and totals and returns true.
    /// </summary>
    private bool AddCardDebris(int _id, bool _automatic = false)
    {
        var card = TCardReader.Lookup(_id);

        int _addValue = 0;
        switch (card.Rarity)
        {
            case 1:
                _addValue = cardExchangeNormal;
                break;
            case 2:
                _addValue = cardExchangeRare;
                break;
            case 3:
                _addValue = cardExchangeLegend;
                break;
        }

        // Only automatic selection respects the threshold; manual taps can push the progress above
        // it. For example, threshold 100, progress 95 and weight 10 is refused here.
        if (_automatic && ExchangeProgress + _addValue > cardExchangeUp)
            return false;
        if (_automatic && ExchangeProgress >= cardExchangeUp)
            return false;

        int _value = 0;
        if (exchangeDatas.ContainsKey(_id))
        {
            _value = exchangeDatas[_id] + 1;
        }
        else
        {
            _value = 1;
        }
        var hero = CardManage.Inst.HeroDic[_id];
        // The selected count can never pass the fragments the hero actually holds.
        if (_value > hero.remainder)
        {
            return false;
        }

        if (exchangeDatas.ContainsKey(_id))
        {
            exchangeDatas[_id] = _value;
        }
        else
        {
            exchangeDatas.Add(_id, _value);
        }
        Refresh_UISkillpieceItem(_id);
        Refresh_ExchangeInfo();
        return true;
    }
    /// <summary>
    /// Removes one fragment and deletes the entry at zero. With no entry, it only redraws.
    /// </summary>
    private void RemoveCardDebris(int _id)
    {
        if (exchangeDatas.ContainsKey(_id))
        {
            exchangeDatas[_id]--;
            if (exchangeDatas[_id] <= 0)
            {
                exchangeDatas.Remove(_id);
            }
        }
        Refresh_UISkillpieceItem(_id);
        Refresh_ExchangeInfo();
    }

    /// <summary>
    /// Rebuilds the progress from scratch as the sum of weight × count. For example, 3 normal at
    /// weight 2 plus 1 rare at weight 5 gives 11. The bar fill is clamped at 1, while the text
    /// shows the raw total, such as 120/100.
    /// </summary>
    private void Refresh_ExchangeInfo()
    {
        exchangeProgress = 0;
        foreach(var item in exchangeDatas)
        {
            var card = TCardReader.Lookup(item.Key);
            int _addValue = 0;
            switch (card.Rarity)
            {
                case 1:
                    _addValue = cardExchangeNormal;
                    break;
                case 2:
                    _addValue = cardExchangeRare;
                    break;
                case 3:
                    _addValue = cardExchangeLegend;
                    break;
            }
            exchangeProgress += _addValue*item.Value;
        }
        if (ExchangeProgress >= cardExchangeUp)
        {
            cardex_rewardNumSlider.fillAmount = 1;
        }
        else
        {
            cardex_rewardNumSlider.fillAmount = (float)ExchangeProgress / (float)(cardExchangeUp);
        }
        cardex_rewardNum.text = (ExchangeProgress).ToString()+"/"+cardExchangeUp;
    }

    //获得按钮
    private void Click_ObtainBtn()
    {
        // Tries the WayObtaining codes in listed order. "1" goes straight to the shop; "2" goes to
        // the first reward only while its state is not 1; "3" goes to the new-player gift only
        // while IsCouldBuy is set. Codes that do not apply fall through, and if none leads
        // anywhere a hint message is shown.
        List<string> obtainList = new List<string>(TCardReader.Lookup(cardCurrentId).WayObtaining.Split(","));
        for (int i = 0; i < obtainList.Count; i++)
        {
            switch (obtainList[i])
            {
                case "1":
                    UIManager.Hide<UICard>();
                    UIManager.Show<UIShop>();
                    return;
                case "2":
                    if (FirstRewardProp.Inst.state != 1)
                    {
                        UIManager.Hide<UICard>();
                        UIManager.Show<UIMain>();
                        UIManager.Show<UIFirstReward>();
                        SDKManager.inst.BuryThePoint(1231);
                        return;
                    }
                    break;
                case "3":
                    if (ShopProp.Inst.IsCouldBuy)
                    {
                        UIManager.Hide<UICard>();
                        UIManager.Show<UIMain>();
                        UIManager.Show<UINewPlayerGift>();
                        return;
                    }
                    break;
            }
        }
        GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(4803), 8))));

    }
    //问号按钮
    private void Click_ExTipBtn()
    {
        // The red dot is recomputed right after the help screen opens.
        UIManager.Show<UIHelp>("UICard");
        Refresh_HelpRed();
    }

    //卡片选择按钮
    private void Click_SelectBtn()
    {
        // Automatic selection does nothing when the threshold is already met. Pass one adds rarity
        // 1 fragments while each still fits. Pass two adds rarity 2 fragments while they fit; when
        // one more would overshoot, it swaps out enough selected normal fragments to cover the
        // excess and adds the rare, then returns. Rarity 3 is not auto-selected. For example,
        // threshold 100, normal 10, rare 30, progress 80: overshoot 10, one normal removed (70),
        // one rare added (100).
        if (ExchangeProgress >= cardExchangeUp)
            return;

        foreach (var item in exchangeCardDic.Keys)
        {
            if (TCardReader.Lookup(item).Rarity == 1)
                CycleAddCardDebris(item, true);
        }
        if (ExchangeProgress < cardExchangeUp)
        {
            foreach (var item in exchangeCardDic.Keys)
            {
                if (TCardReader.Lookup(item).Rarity == 2)
                {
                    if (ExchangeProgress + cardExchangeRare <= cardExchangeUp)
                    {
                        CycleAddCardDebris(item, true);
                    }
                    if (ExchangeProgress + cardExchangeRare > cardExchangeUp)
                    {
                        if (ISTypeCardDebrisenough(1, ExchangeProgress + cardExchangeRare - cardExchangeUp))
                        {
                            Remove_RedundantCardDebris(ExchangeProgress + cardExchangeRare - cardExchangeUp);
                            CycleAddCardDebris(item, true);
                        }
                        // Returns after the first rare card that cannot fit, whether or not the
                        // swap happened, so later rare cards are not tried.
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the overshoot into a count of normal fragments by integer division by the normal
    /// weight, then removes that many from the selected normal entries in dictionary order. For
    /// example, 20 / 10 = 2 with entries A:1 and B:3 takes A to 0 (removed) and B to 2.
    /// </summary>
    private void Remove_RedundantCardDebris(int _targetNumber)
    {
        _targetNumber /= cardExchangeNormal;
        int _numSum = 0;
        // Enumerating a copy of the keys lets the loop change and remove dictionary entries
        // without affecting the enumeration.
        foreach (var key in new List<int>(exchangeDatas.Keys))
        {
            int value = exchangeDatas[key];
            if (TCardReader.Lookup(key).Rarity == 1)
            {
                // When the remaining need fits in this entry, only that much is taken; otherwise
                // the whole entry is used up.
                if (_targetNumber - _numSum <= value)
                {
                    exchangeDatas[key] -= (_targetNumber - _numSum);
                    _numSum += (_targetNumber - _numSum);
                }
                else
                {
                    _numSum += value;
                    exchangeDatas[key] = 0;
                }
                if (exchangeDatas[key] <= 0)
                    exchangeDatas.Remove(key);
                Refresh_UISkillpieceItem(key);
                Refresh_ExchangeInfo();
            }
            if (_numSum == _targetNumber)
                break;
        }
    }

    //判断某一卡碎片是否有足够数量
    private bool ISTypeCardDebrisenough(int _type, int _number)
    {
        // Reports whether the selected fragments of one rarity cover _number in weight. _number
        // must be an exact multiple of that rarity's weight, so 15 with a weight of 10 returns
        // false at once, and Click_SelectBtn then skips the swap. Unknown types use the normal
        // weight.
        int _typeNumber;
        switch (_type)
        {
            case 1:
                _typeNumber = cardExchangeNormal;
                break;
            case 2:
                _typeNumber = cardExchangeRare;
                break;
            case 3:
                _typeNumber = cardExchangeLegend;
                break;
            default:
                _typeNumber = cardExchangeNormal;
                break;
        }

        if (_number % _typeNumber == 0)
        {
            int _srcNumber = 0;
            foreach (var item in exchangeDatas)
            {
                if (TCardReader.Lookup(item.Key).Rarity == _type)
                {
                    _srcNumber += item.Value * _typeNumber;
                    if (_srcNumber >= _number)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Below the threshold this does nothing and shows no message. Otherwise it sends one
    /// CardConversion per selected card with its count; the callback is empty, and a type 2
    /// UICardEvent rebuilds the tab through Refresh_ExchangeInter.
    /// </summary>
    private void Click_ConfirmBtn()
    {
        if (ExchangeProgress >= cardExchangeUp)
        {
            List<CS.CardConversion> _list = new List<CS.CardConversion>();
            foreach (var item in exchangeDatas)
            {
                CS.CardConversion _cc = new CS.CardConversion();
                _cc.tcardId = item.Key;
                _cc.consumeNum = item.Value;
                _list.Add(_cc);
            }
            DateHandle.Inst.PostTCardExchange(_list,()=> {
            });
        }
    }

    /// <summary>
    /// Clears the selection and its progress before reopening the tab, so the tiles and totals
    /// match the new fragment counts, then redraws every enabled row.
    /// </summary>
    private void Refresh_ExchangeInter()
    {

        exchangeProgress = 0;
        exchangeDatas.Clear();
        Click_ExchangeBtn();
        /*Refresh data after exchange*/
        List<int> newCardList1 = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < newCardList1.Count; i++)
            if (TCardReader.Lookup(newCardList1[i]).Enable != 0)
                Refresh_SingelCard(newCardList1[i]);

    }
    //点击突破按钮打开界面
    private void Click_OpenCardOrderTab(bool _iseffect = false)
    {
        // Builds the breakthrough preview for cardCurrentId. The "now" values are copied from the
        // detail tab's texts, so that tab must already show this card. Upgrade values use order+1;
        // for example, 100 × 1.5 × 1.3 = 195. Skill slots here show Skill3, Skill1, Skill2 in that
        // order, with levels order+1 going to order+2.
        var _heroAttr = CardManage.Inst.GetHeroAttribute(cardCurrentId);
        var card = TCardReader.Lookup(cardCurrentId);
        //卡牌实际生命值 =基础生命*升级系数*(1+突破次数*0.1);
        var _vit = (int)(card.HPBasic *(_heroAttr.level<=1?1: TCardUPReader.Lookup(_heroAttr.level -1).HP)* (1f + (_heroAttr.order + 1) * 0.1f));
        //卡牌实际攻击值 =基础攻击*升级系数*(1+突破次数*0.1);
        var _atk = (int)(card.AtkBasic * (_heroAttr.level <= 1 ? 1 : TCardUPReader.Lookup(_heroAttr.level -1).Atk)* (1f + (_heroAttr.order + 1) * 0.1f));
        //stars
        CardManage.Inst.RefreshStar(cardOr_starsNow, _heroAttr);
        CardManage.Inst.RefreshStar(cardOr_starsUpgrade, _heroAttr,1);
        cardOr_vitNow.text = cardshow_vit.text;
        cardOr_vitUpgrade.text = _vit.ToString();
        cardOr_atkNow.text = cardshow_atk.text;
        cardOr_atkUpgrade.text = _atk.ToString();
        //skill
        for (int i = 0; i < 3; i++)
        {
            Transform cardshow = null;
            int skillId = 0;
            cardshow = cardOr_skillContent.Find("skill" + i);
            switch (i)
            {
                case 0:
                    skillId = card.Skill3;
                    break;
                case 1:
                    skillId = card.Skill1;
                    break;
                case 2:
                    skillId = card.Skill2;
                    break;
            }

            if (skillId == 0)
            {
                cardshow.gameObject.SetActive(false);
            }
            else
            {
                var finTemplate = TCardSkillReader.Lookup(skillId);
                //icon
                var image_ = cardshow.Find("Icon").GetComponent<Image>();
                image_.sprite = CardManage.Inst.GetSkillIconSprite(skillId);
                //name
                var text1 = cardshow.Find("name").GetComponent<MultiText>();
                text1.text = UIMainProp.Inst.GetLanguage(finTemplate.Name);
                //lv
                var text_lvNow = cardshow.Find("lvNow").GetComponent<MultiText>();
                text_lvNow.text = "Lv " + (_heroAttr.order + 1);
                var text_lvUpgrade = cardshow.Find("lvUpgrade").GetComponent<MultiText>();
                text_lvUpgrade.text = "Lv " + (_heroAttr.order + 2); ;
                cardshow.gameObject.SetActive(true);
            }
        }
        cardOr_skillContent.localPosition = Vector3.zero;
        cardOr_num.text = cardshow_num.text;
        // Clearing the listeners first keeps reopening from stacking one more breakthrough handler
        // per open.
        cardOr_ConFirmButton.onClick.RemoveAllListeners();

        cardOr_ConFirmButton.onClick.AddListener(() => {
            if (TimeManager.TimeTime-clickTime>1f)
            {
                clickTime = TimeManager.TimeTime; SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
                Click_BreachBtn();
            }
        });
        //间接性按钮
        cardOr_ConFirmButton.interactable= CardManage.Inst.IsCardUpOrder(cardCurrentId);

        cardOrderTab.gameObject.SetActive(true);
        if (_iseffect)
            DoTweenManager.Inst.UITween_flash(cardOrderTab.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Slot 0 holds the active breakthrough effect placed on a star; slots 1 and 2 hold "Uecardnum"
    /// effects created once at the vitality and attack texts.
    /// </summary>
    private Dictionary<int, Transform> cardEffect = new Dictionary<int, Transform>();
    /// <summary>
    /// The effect tier is picked by (order + 1 + rarity) / 5: 0 gives jin, 1 ju, 2 zi, 3 hong, and
    /// higher keeps jin. The remainder mod 5 picks the star to sit on. For example, rarity 2 at
    /// order 3 gives 6, which selects ju on star child 1. It refreshes the list, detail and
    /// preview, then plays the tween sequence.
    /// </summary>
    private void Take_CardOrderUpEffect()
    {
        if (cardCurrentId <= 0)
            return;
        
        var _heroAttr = CardManage.Inst.GetHeroAttribute(cardCurrentId);
        var card = TCardReader.Lookup(cardCurrentId);

        var order = _heroAttr.order + (1 + card.Rarity);
        DebugGame.Log("check uicard effect " + _heroAttr.order);
        // The first call stores a null placeholder; later calls hide the previous tier's effect
        // before a new one is placed.
        if (!cardEffect.ContainsKey(0))
        {
            cardEffect.Add(0, null);
        }
        else {
            cardEffect[0].gameObject.SetActive(false);
        }


        var effName = "Uecardup_jin";
        switch (order / 5)
        {
            case 0:
                effName = "Uecardup_jin";
                break;
            case 1:
                effName = "Uecardup_ju";
                break;
            case 2:
                effName = "Uecardup_zi";
                break;
            case 3:
                effName = "Uecardup_hong";
                break;
        }
        if (cardOrderTab.Find("orederUpEffect/" + effName) == null)
        {
            var go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, effName);
            go.transform.SetParent(cardOrderTab.Find("orederUpEffect"));
        }
        cardEffect[0] = cardOrderTab.Find("orederUpEffect/" + effName);
        cardEffect[0].gameObject.SetActive(true);

        var effName2 = "Uecardnum";
        if (!cardEffect.ContainsKey(1))
        {
            cardEffect.Add(1,GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, effName2).transform);
            cardEffect[1].SetParent(cardOrderTab.Find("orederUpEffect"));
            cardEffect[1].position = cardOr_vitNow.transform.GetComponent<RectTransform>().position;
        }
        if (!cardEffect.ContainsKey(2))
        {
            cardEffect.Add(2, GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, effName2).transform);
            cardEffect[2].SetParent(cardOrderTab.Find("orederUpEffect"));
            cardEffect[2].position = cardOr_atkNow.transform.GetComponent<RectTransform>().position;
        }

        cardEffect[0].position = cardOr_starsNow.GetChild(order % 5).position;
        cardEffect[1].gameObject.SetActive(false);
        cardEffect[2].gameObject.SetActive(false);

        cardOrderTab.Find("orederUpEffect").gameObject.SetActive(true);

        // The preview is rebuilt with the new order before the tween starts, so the sequence
        // animates over updated values.
        Refresh_CardSequence();
        OrderRefresh();
        Click_OpenCardOrderTab();

        // When each callback runs is decided by DoTweenManager. They, in turn, show the number
        // effects; redraw the detail tab and row under the same condition as OrderRefresh; hide
        // the effect container; and finally show the container again with the number effects
        // hidden.
        DoTweenManager.Inst.UICard_CardOrderUp_Tween(() => {
            cardEffect[1].gameObject.SetActive(true);
            cardEffect[2].gameObject.SetActive(true);
        }, () => {
            if (!cardExchangeTab.gameObject.activeSelf && cardCurrentId != 0)
            {
                Click_OpenCardShow(cardCurrentId, false);
                Refresh_SingelCard(cardCurrentId);
            }
        }, () => {
            cardOrderTab.Find("orederUpEffect").gameObject.SetActive(false);
        },() => {
             cardOrderTab.Find("orederUpEffect").gameObject.SetActive(true);
            cardEffect[1].gameObject.SetActive(false);
            cardEffect[2].gameObject.SetActive(false);
        }
        );
    }
    #endregion
}
/// <summary>
/// Widget references for one card row, filled once in Refresh_SingelCard and reused on later
/// refreshes.
/// </summary>
public class UICardItem
{
    public Transform item;
    public Image heroCard;
    public MultiText lv;
    public Transform stars;
    public MultiText name;
    public Image skills;
    public GameObject up;
    public GameObject newObj;
}
/// <summary>
/// Widget references for one fragment tile in the exchange bag; num shows selected over remainder.
/// </summary>
public class UISkillpieceItem
{
    public Transform item;
    public Image icon;
    public MultiText num;
    public Button removebutton;
}
