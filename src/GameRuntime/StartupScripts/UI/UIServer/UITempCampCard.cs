/*
 * Shows the temporary-camp card collection as a grid of tiles, a detail panel for one card and a
 * breakthrough panel that previews the next order. OnLoad caches every UI reference and builds a
 * tile for each enabled card; OnShow rebuilds tile state and reorders them, while OnAttach and
 * OnHide subscribe and unsubscribe the card events as a pair. Clicking an owned tile stores its id
 * in cardCurrentId, which the upgrade button, the breakthrough panel and the breakthrough effect
 * all read afterwards. The breakthrough confirm button only posts a request, and the visible
 * refresh after a breakthrough is driven by a UICardEvent of type 1 reaching MessageProcessing.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 临时营地卡牌
/// </summary>
public class UITempCampCard : UIBase
{
    Transform content_card;    // 卡牌列表
    int cardCurrentId;  // 当前选中的卡牌id
    /// <summary>
    /// Maps a card id to its tile; a tile is created only the first time Refresh_SingelCard sees
    /// that id, so the dictionary also decides create-versus-update.
    /// </summary>
    Dictionary<int, UICardItem> cardItemDic = new Dictionary<int, UICardItem>();    // 卡牌字典
    /// <summary>
    /// Effect slots keyed 0 (star burst), 1 (life number) and 2 (attack number), filled lazily by
    /// Take_CardOrderUpEffect and reused on later breakthroughs.
    /// </summary>
    Dictionary<int, Transform> cardEffect = new Dictionary<int, Transform>();   //  特效

    #region 卡牌展示详情
    Transform cardShowTab;  // 卡牌详情
    MultiText cardshow_vit;                      // 生命
    MultiText cardshow_atk;                      // 攻击力
    MultiText cardshow_mode;                       // 范围
    Transform cardshow_stars;                   // 星级
    MultiText cardshow_num;                       // 突破
    Button cardshow_breachBtn;                  // 突破按钮
    Image cardshow_icon;                        // 图标
    Image cardshow_funIcon;                     // 范围图标
    MultiText cardshow_iconlv;                    // icon的等级
    MultiText cardshow_iconname;                  // icon的名字
    MultiText cardshow_skilltitle;                // 技能标题
    Transform cardshow_skill1;                  // 技能1
    Transform cardshow_skill2;                  // 技能2
    Transform cardshow_skill3;                  // 技能3
    Button cardshow_UpGrade;                    // 升级按钮
    MultiText cardshow_UpGradeText;               // 升级文本

    MultiText cardshow_MoneyNuberText;            //升级金额
    GameObject Introduction;                    //介绍
    Transform Introduction_main;                //主
    MultiText Introduction_name;                  //介绍的名字
    MultiText Introduction_describeText;          //介绍的描述
    Button Introduction_closeButton;            //关闭按钮
    MultiText CombatPowerText;                    //战力
    MultiText tipsText;                           //tips提示
    #endregion

    #region 卡牌突破界面
    Transform cardOrderTab; // 卡牌突破界面
    Transform cardOr_Attribute; // 卡牌属性
    Transform cardOr_starsNow;    // 星级
    Transform cardOr_starsUpgrade;
    MultiText cardOr_vitNow;        // 生命力
    MultiText cardOr_vitUpgrade;
    MultiText cardOr_atkNow;        // 攻击力
    MultiText cardOr_atkUpgrade;
    Transform cardOr_skillContent;// 技能列表
    MultiText cardOr_num;             // 持有量
    Button cardOr_ConFirmButton;    // 确认按钮
    /// <summary>
    /// Time of the last accepted breakthrough confirm click; starting at 0 lets the first click
    /// through.
    /// </summary>
    float clickTime = 0f;
    #endregion 

    #region 帮助
    // 帮助
    GameObject helpRed; // 红点   第一次显示
    #endregion
    /// <summary>
    /// Places this window on the Back layer of the UI manager.
    /// </summary>
    public override UILayer Layer => UILayer.Back;

    protected override void OnLoad()
    {
        // All fixed labels are filled from the language table by numeric key when the window
        // loads, so they do not change until it is loaded again.
        transform.Find("MainTab/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4000);
        this.content_card = transform.Find("MainTab/Scroll View/Viewport/Content");
        transform.Find("MainTab/exchangeBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4001);
        // 获取卡牌
        transform.Find("MainTab/obtainBtn").GetComponent<Button>().onClick.AddListener(Click_ObtainBtn);
        transform.Find("MainTab/obtainBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4002);
        // Close button hides this window, which runs OnHide and its cleanup.
        transform.Find("MainTab/Button").GetComponent<Button>().onClick.AddListener(() => { SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); UIManager.Hide<UITempCampCard>(); });

        // 循环创建卡牌
        List<int> cardIdList = CardManage.Inst.UICardReorderTC();
        // Cards whose Enable is 0 get no tile and no dictionary entry, so Refresh_CardSequence
        // later skips them.
        for (int i = 0; i < cardIdList.Count; i++)
        {
            if (TCardReader.Lookup(cardIdList[i]).Enable != 0) //判断卡牌是不是开启
            {
                Refresh_SingelCard(cardIdList[i]);
            }
        }

        #region 卡牌展示界面
        cardShowTab = transform.Find("CardShowTab");  
        // The back button fades the detail panel out and only deactivates it in the tween's
        // completion callback, so it stays visible while the animation runs.
        cardShowTab.Find("back").GetComponent<Button>().onClick.AddListener(() => { DoTweenManager.Inst.UITween_flashout(cardShowTab.GetComponent<RectTransform>(), () => { cardShowTab.gameObject.SetActive(false); }); });  // 关闭界面
        cardshow_vit = transform.Find("CardShowTab/main/attr/vit/value").GetComponent<MultiText>();
        cardshow_atk = transform.Find("CardShowTab/main/attr/atk/value").GetComponent<MultiText>();
        cardshow_mode = transform.Find("CardShowTab/main/attr/mode/value").GetComponent<MultiText>();
        cardshow_stars = transform.Find("CardShowTab/main/attr/stars");
        cardshow_num = transform.Find("CardShowTab/main/attr/num/value").GetComponent<MultiText>();
        cardshow_breachBtn = transform.Find("CardShowTab/main/attr/breachBtn").GetComponent<Button>();  // 突破按钮
        // The breach button opens the breakthrough panel with its pop-in animation.
        this.cardshow_breachBtn.onClick.AddListener(() => { SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Click_OpenCardOrderTab(true); });
        cardshow_breachBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);
        cardshow_icon = transform.Find("CardShowTab/main/icon").GetComponent<Image>();
        cardshow_funIcon = transform.Find("CardShowTab/main/icon/funIcon").GetComponent<Image>();
        cardshow_iconlv = transform.Find("CardShowTab/main/icon/lv").GetComponent<MultiText>();
        // The level label on the big icon is hidden here and never shown again in this file,
        // though its text is still kept current.
        cardshow_iconlv.gameObject.SetActive(false);
        cardshow_iconname = transform.Find("CardShowTab/main/icon/name").GetComponent<MultiText>();
        // The help button shows the Introduction overlay, whose name and description are filled by
        // Click_OpenCardShow.
        transform.Find("CardShowTab/main/helpBtn").GetComponent<Button>().onClick.AddListener(() => { SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Introduction.gameObject.SetActive(true); });
        cardshow_skilltitle = transform.Find("CardShowTab/main/skill/title").GetComponent<MultiText>();
        cardshow_skilltitle.text = UIMainProp.Inst.GetLanguage(4809);
        cardshow_skill1 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard1");
        cardshow_skill2 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard2");
        cardshow_skill3 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard3");
        cardshow_UpGrade = transform.Find("CardShowTab/UpGrade").GetComponent<Button>();
        // Upgrade handler: reads the selected card's attribute fresh on each click so the level
        // check uses current data.
        cardshow_UpGrade.onClick.AddListener(() => {
            SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
            HeroAttribute heroAttr = CardManage.Inst.GetHeroAttribute(cardCurrentId);
            // Only below the level cap does the upgrade run; at the cap a hint message (language
            // key 10004) is broadcast instead.
            if (heroAttr.level < heroAttr.GetMaxLeve)
            {
                // The level change must happen before the refreshes that follow, because each of
                // them reads the card's attribute again to redraw.
                CardManage.Inst.UpLevelEffect(this.cardCurrentId);    // 升级
                // Reopening the detail panel with _iseffect false rewrites all its texts for the
                // new level without replaying the pop-in animation.
                Click_OpenCardShow(cardCurrentId, false);
                Refresh_SingelCard(this.cardCurrentId);
                Refresh_CardSequence();
                // 添加升级特效动画
                DoTweenManager.Inst.UITween_ValueChange(this.cardshow_iconlv.GetComponent<RectTransform>());
                DoTweenManager.Inst.UITween_ValueChange(this.cardshow_atk.GetComponent<RectTransform>());
                DoTweenManager.Inst.UITween_ValueChange(this.cardshow_vit.GetComponent<RectTransform>());
            }
            else { GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10004))); }    // 没升级
        });    // 升级
        // Press feedback: pointer down tints the button image grey (200/255 on each channel),
        // pointer up sets it back to white via Vector4.one.
        cardshow_UpGrade.gameObject.AddComponent<ButtonClick>().SetPointerAction(() => { cardshow_UpGrade.GetComponent<Image>().color = new Color(200 / 255.0f, 200 / 255.0f, 200 / 255.0f, 1f); }, () => { cardshow_UpGrade.GetComponent<Image>().color = Vector4.one; });
        cardshow_UpGradeText = transform.Find("CardShowTab/UpGrade/Text").GetComponent<MultiText>();
        cardshow_UpGradeText.text = UIMainProp.Inst.GetLanguage(250);
        cardshow_MoneyNuberText = transform.Find("CardShowTab/UpGrade/GameObject/MoneyNuberText").GetComponent<MultiText>();
        // The detail panel starts hidden and is only shown by Click_OpenCardShow.
        cardShowTab.gameObject.SetActive(false);

        Introduction = transform.Find("CardShowTab/Introduction").gameObject;//介绍
        this.Introduction_main = this.Introduction.transform.Find("main");//主内容
        this.Introduction_name = Introduction_main.Find("name").GetComponent<MultiText>();//主内容的名字
        this.Introduction_describeText = Introduction_main.Find("describeText").GetComponent<MultiText>();
        Introduction_closeButton = Introduction_main.Find("closeButton").GetComponent<Button>();
        this.Introduction_closeButton.onClick.AddListener(() => { SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); Introduction.SetActive(false); });
        Introduction_main.Find("closeButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3917);

        CombatPowerText = cardShowTab.Find("CombatPowerText").GetComponent<MultiText>();
        // The combat power line is visible only when GameProp reports test mode.
        this.CombatPowerText.gameObject.SetActive(GameProp.Inst.IsTest);
        tipsText = cardShowTab.Find("main/tipsText").GetComponent<MultiText>();
        tipsText.text = UIMainProp.Inst.GetLanguageStr(6482, "", "", false, true);
        #endregion

        #region 卡牌突破界面
        cardOrderTab = transform.Find("CardOrderTab");    // 突破
        cardOrderTab.Find("BG/Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);
        cardOr_Attribute = cardOrderTab.Find("BG/Main/Attribute");   // 属性
        cardOr_starsNow = cardOr_Attribute.Find("Bg/StarsUp/now/starsNow");   // 星级
        cardOr_starsUpgrade = cardOr_Attribute.Find("Bg/StarsUp/upgrade/starsUpgrade");
        cardOr_vitNow = cardOr_Attribute.Find("Bg/VitUp/now").GetComponent<MultiText>();
        cardOr_vitUpgrade = cardOr_Attribute.Find("Bg/VitUp/upgrade").GetComponent<MultiText>();
        cardOr_atkNow = cardOr_Attribute.Find("Bg/ATKUp/now").GetComponent<MultiText>();
        cardOr_atkUpgrade = cardOr_Attribute.Find("Bg/ATKUp/upgrade").GetComponent<MultiText>();
        // Skill rows in this list are found by child name "skill0" to "skill2" in
        // Click_OpenCardOrderTab.
        cardOr_skillContent = cardOrderTab.Find("Scroll View/Viewport/Content");
        cardOrderTab.Find("BG/CancelButton").GetComponent<Button>().onClick.AddListener(() => { SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); cardOrderTab.gameObject.SetActive(false); });
        cardOrderTab.Find("BG/CancelButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);
        cardOr_num = cardOrderTab.Find("BG/num/value").GetComponent<MultiText>();
        cardOr_ConFirmButton = cardOrderTab.Find("BG/ConFirmButton").GetComponent<Button>();
        // Same press tint as the upgrade button: grey on pointer down, white on release.
        cardOr_ConFirmButton.gameObject.AddComponent<ButtonClick>().SetPointerAction(() => { cardOr_ConFirmButton.GetComponent<Image>().color = new Color(200 / 255.0f, 200 / 255.0f, 200 / 255.0f, 1f); }, () => { cardOr_ConFirmButton.GetComponent<Image>().color = Vector4.one; });
        cardOr_ConFirmButton.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);
        // The effect container starts inactive; Take_CardOrderUpEffect turns it on and its tween
        // callbacks toggle it afterwards.
        cardOrderTab.Find("orederUpEffect").gameObject.SetActive(false);
        cardOrderTab.gameObject.SetActive(false);
        #endregion
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    protected override void OnFixedUpdate()
    {
    }
    protected override void OnShow(object[] paramObjects)
    {
        // Calls UIMainProp.OnClickButton with true while shown; OnHide calls it with false.
        UIMainProp.Inst.OnClickButton(true);
        // Refreshes every enabled tile on each show, since levels, stars and ownership can change
        // while the window is hidden.
        List<int> cardIdList = CardManage.Inst.UICardReorderTC();   // 刚上来就更新一次等级
        for (int i = 0; i < cardIdList.Count; i++)
        {
            if (TCardReader.Lookup(cardIdList[i]).Enable != 0) //判断卡牌是不是开启
            {
                Refresh_SingelCard(cardIdList[i]);
            }
        }

        // Reorders the tiles after the refresh so their sibling order follows the current list
        // from UICardReorderTC.
        Refresh_CardSequence();
        CardManage.Inst.IsNewCardState();
    }
    protected override void OnAttach(object[] paramObjects)
    {
        // These subscriptions are removed in OnHide; both must stay paired, or a hidden window
        // would keep handling card events.
        GlobalNotifier.Attach(EventProp.UICardEvent.Name, MessageProcessing);
        GlobalNotifier.Attach(EventProp.CardChangeEvent.Name, Refresh_NewCard);
    }
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        // Closing all sub-panels on hide means the next show starts at the plain card grid.
        this.cardShowTab.gameObject.SetActive(false);
        this.Introduction.gameObject.SetActive(false);
        this.cardOrderTab.gameObject.SetActive(false);
        GlobalNotifier.Detach(EventProp.UICardEvent.Name, MessageProcessing);
        // Tells the main UI to refresh only its card part after this window closes.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)Refresh_UIMain2Type.OnlyCard));
        GlobalNotifier.Detach(EventProp.CardChangeEvent.Name, Refresh_NewCard);
        CardManage.Inst.IsNewCardStateTwo();    // 新卡牌状态下的关闭界面
    }

    #region 消息处理
    void MessageProcessing(NotifyEvent obj)
    {
        if (obj is EventProp.UICardEvent uiCardEvent)
        {
            switch (uiCardEvent.type)
            {
                // Only event type 1 is handled; any other type is ignored.
                case 1: Take_CardOrderUpEffect(); break;    // 卡牌突破成功，进行特效处理
            }
        }
    }

    // 刷新新卡牌
    void Refresh_NewCard(NotifyEvent _event)
    {
        // The cast assumes every CardChangeEvent notification carries this type; the card named by
        // cardId is refreshed or created, then tiles are reordered.
        EventProp.CardChangeEvent cardEvent = _event as EventProp.CardChangeEvent;
        this.Refresh_SingelCard(cardEvent.cardId);
        this.Refresh_CardSequence();
    }

    #endregion

    #region 刷新
    /// <summary>
    /// Creates the tile for a card on first call and updates it on every call, returning its
    /// Transform; when the tile already exists the returned Transform is the child of content_card
    /// named after the card id.
    /// </summary>
    Transform Refresh_SingelCard(int _cardId)
    {
        Transform target = content_card.Find(_cardId.ToString());
        TCard eachCard = TCardReader.Lookup(_cardId);
        UICardItem ui_item;
        if (!cardItemDic.ContainsKey(_cardId))
        {
            // New tiles are instantiated from the "cardObj2" prefab and named after the card id
            // below, so later Find calls by id locate them.
            target = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj2").transform;
            target.transform.SetParent(content_card, false);
            ui_item = new UICardItem();
            ui_item.item = target;
            ui_item.heroCard = target.Find("heroCard").GetComponent<Image>();
            ui_item.heroCard.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_small, _cardId.ToString());
            ui_item.lv = target.Find("heroCard/lv").GetComponent<MultiText>();
            ui_item.lv.gameObject.SetActive(false);
            ui_item.stars = target.Find("heroCard/stars");
            ui_item.name = target.Find("heroCard/name").GetComponent<MultiText>();
            ui_item.skills = target.Find("heroCard/skills").GetComponent<Image>();
            ui_item.up = target.Find("heroCard/up").gameObject;
            ui_item.newObj = target.Find("heroCard/new").gameObject;
            target.name = _cardId.ToString();
            // The lambda captures _cardId, so each tile opens its own card; tiles are never
            // destroyed here, so the listener is added only once.
            target.GetComponent<Button>().onClick.AddListener(() => { Click_OpenCardShow(_cardId); });    // 此界面弹出图鉴界面
            cardItemDic.Add(_cardId, ui_item);
        }
        DebugGame.LogError("_cardId__:" + _cardId);
        HeroAttribute heroAttr = CardManage.Inst.GetHeroAttribute(_cardId);
        ui_item = cardItemDic[_cardId];
        // 技能
        TCardSkill tcardSkill = TCardSkillReader.Lookup(eachCard.Skill3);
        // Skill3 of 0 means no room skill, and the skill badge is hidden; otherwise the badge
        // sprite is named by the first comma-separated entry of the skill's TakeEffect.
        if (eachCard.Skill3 != 0)
        {
            ui_item.skills.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, tcardSkill.TakeEffect.Split(',')[0]);
            ui_item.skills.gameObject.SetActive(true);
        }
        else { ui_item.skills.gameObject.SetActive(false); }
        // 查看是否拥有
        bool isHas = heroAttr.order >= 0;
        // Unowned cards pass null so the star row is drawn without an attribute.
        CardManage.Inst.RefreshStar(ui_item.stars, isHas ? heroAttr : null);
        // 查看卡牌是否需要突破
        ui_item.up.SetActive(isHas && CardManage.Inst.IsCardUpOrder(_cardId));
        // 灰色处理
        Image[] images = ui_item.item.GetComponentsInChildren<Image>();
        ui_item.lv.text = "LV " + heroAttr.level + "/" + heroAttr.GetMaxLeve;
        for (int i = 0; i < images.Length; i++)
        {
            // Unowned tiles get the "putNormal" material on every child image for the grey look;
            // owned tiles reset to null, the default material, so a card that becomes owned loses
            // the grey.
            images[i].material = isHas ? null : GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal");
        }
        ui_item.lv.gameObject.SetActive(false);
        // Only owned tiles can be clicked, so Click_OpenCardShow is never reached for an unowned
        // card from the grid.
        ui_item.item.GetComponent<Button>().interactable = isHas;
        ui_item.newObj.SetActive(heroAttr.isNew);
        ui_item.name.text = UIMainProp.Inst.GetLanguageStr(eachCard.Name, "", "", false, true);
        return target;
    }

    /// <summary>
    /// Moves each tile to the end of content_card in list order, which leaves the siblings in list
    /// order: for a list 5, 2, 9 the tiles end as 5, 2, 9 after any tiles not in the list.
    /// </summary>
    void Refresh_CardSequence()
    {
        List<int> orderLs = CardManage.Inst.UICardReorderTC();
        // Ids without a tile, such as disabled cards, are skipped.
        for (int i = 0; i < orderLs.Count; i++) { if (cardItemDic.ContainsKey(orderLs[i])) { cardItemDic[orderLs[i]].item.SetAsLastSibling(); } }
    }
    void Refresh_skillPiece(Transform _slillPieceT, int _skillId)
    {
    }
    // 刷新帮助
    void Refresh_HelpRed() { helpRed.SetActive(!GameProp.Inst.Get_HelpData(HelpTypeEnum.uicard, 0)); }
    #endregion

    #region 按钮操作
    // 点击卡牌打开卡牌详情
    void Click_OpenCardShow(int _cardId, bool _iseffect = true)
    {
        // Stores the selection that the upgrade button, breakthrough panel and effect code read
        // later.
        this.cardCurrentId = _cardId;
        HeroAttribute heroAttr = CardManage.Inst.GetHeroAttribute(_cardId);
        // Opening a new card clears its new flag and redraws its tile so the new marker
        // disappears.
        if (heroAttr.isNew) { heroAttr.isNew = false; this.Refresh_SingelCard(_cardId); }
        TCard tc = TCardReader.Lookup(_cardId);
        // Attack grows 10% per order, then is scaled by the camp's tower strength and divided by
        // the config factor: AtkBasic 100, order 2, strength 3, factor 6 gives 100 × 1.2 × 3 / 6 =
        // 60.
        float Atk = tc.AtkBasic * (1 + heroAttr.order * 0.1f) * TempCampAIManager.Inst.TotalTowerStrengthSpecial / TempCampProp.Inst.config.TCCardEiboldAtk;
        // Life keeps the card's base life-to-attack ratio and applies the config multiplier: with
        // HPBasic 500, AtkBasic 100 and multiplier 2, the attack 60 above gives 60 × 5 × 2 = 600.
        float Hp = Atk * (tc.HPBasic / tc.AtkBasic) * TempCampProp.Inst.config.TCCardHPMagnification;
        // Values are cast to long and shortened by PublicFunction.GetBigDateBrief with "," and 6
        // as arguments.
        cardshow_vit.text = heroAttr != null ? PublicFunction.GetBigDateBrief(((long)Hp).ToString(), ",", false, 6) : ((long)tc.HPBasic).ToString();
        cardshow_atk.text = heroAttr != null ? PublicFunction.GetBigDateBrief(((long)Atk).ToString(), ",", false, 6) : ((long)tc.AtkBasic).ToString();
        // Fun 1 shows "NEARLY"; any other value shows "FAR".
        cardshow_mode.text = tc.Fun == 1 ? "NEARLY" : "FAR";
        CardManage.Inst.RefreshStar(this.cardshow_stars, heroAttr, 0);

        // Below the top order the count shows owned copies against the copies needed for the next
        // order, taken from GetCardUps indexed by the current order; at the top order it shows
        // "MAX" and the breach button is disabled.
        if (CardManage.Inst.IsNotMaxOrder(this.cardCurrentId) == true)
        {
            cardshow_num.text = "<color=#6fff3d>" + heroAttr.remainder.ToString() + "</color>/" + CardManage.Inst.GetCardUps(heroAttr.ID)[heroAttr.order];
            cardshow_breachBtn.interactable = true;
        }
        else
        {
            cardshow_num.text = "<color=#6fff3d>" + heroAttr.remainder.ToString() + "</color>/" + "MAX";
            cardshow_breachBtn.interactable = false;
        }
        // The breach button's red dot shows when IsCardUpOrder allows a breakthrough now.
        cardshow_breachBtn.transform.Find("red").gameObject.SetActive(CardManage.Inst.IsCardUpOrder(cardCurrentId));
        cardshow_icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_big, _cardId.ToString());
        // The range icon sprite name is built from tc.Fun, so Fun 1 loads "icon_common_range_01".
        cardshow_funIcon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, ("icon_common_range_0" + tc.Fun));
        cardshow_iconlv.text = "Lv " + heroAttr.level + "/" + heroAttr.GetMaxLeve;
        cardshow_iconname.text = UIMainProp.Inst.GetLanguage(tc.Name);
        Introduction_name.text = UIMainProp.Inst.GetLanguage(tc.Name);
        Introduction_describeText.text = UIMainProp.Inst.GetLanguage(tc.Introduce);
        // The cost shown is UpLevelCost for the current level.
        cardshow_MoneyNuberText.text = CardManage.Inst.UpLevelCost(heroAttr.level).ToString();   // 更新升级金额
        cardshow_UpGrade.interactable = CardManage.Inst.IsCardUpLevel(this.cardCurrentId);

        // 技能加载
        transform.Find("CardShowTab/main/skill/skill/Viewport/Content").localPosition = Vector3.zero;
        // Fixed three slots mapped in order to Skill1, Skill2 and Skill3; a slot whose skill id is
        // 0 is hidden.
        for (int i = 0; i < 3; i++)
        {
            Transform target = null;
            int skillId = 0;
            switch (i)
            {
                case 0: target = cardshow_skill1; skillId = tc.Skill1; break;
                case 1: target = cardshow_skill2; skillId = tc.Skill2; break;
                case 2: target = cardshow_skill3; skillId = tc.Skill3; break;
            }
            if (skillId == 0) { target.gameObject.SetActive(false); }   // 技能为零不显示
            else
            {
                TCardSkill tSkill = TCardSkillReader.Lookup(skillId);
                target.Find("icon").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(skillId);
                target.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(tSkill.Name);
                // Skill level shown is order + 1, so a card at order 0 shows Lv 1.
                target.Find("lv").GetComponent<MultiText>().text = "Lv " + (heroAttr.order + 1);
                // Skill value grows linearly with order: SkillNum 10, SkillAdd 2, order 3 gives 10
                // + 2 × 3 = 16, which CardSkillNumericalProcessing formats.
                float num = tSkill.SkillNum + tSkill.SkillAdd * heroAttr.order;
                string str = CardManage.Inst.CardSkillNumericalProcessing(skillId, num, tSkill.SkillAdd);
                // The skill description from the language table is used as a format string, with
                // the formatted value coloured green in its {0} slot.
                target.Find("des").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguage(tSkill.Introduce), "<color=#6fff3d>" + str + "</color>");
                target.gameObject.SetActive(true);
            }
        }
        // Callers that only refresh texts pass false to skip the pop-in animation.
        if (_iseffect) { DoTweenManager.Inst.UITween_flash(cardShowTab.GetComponent<RectTransform>()); }    // 弹出特效动画
        // Combat power label; it is only visible in test mode, set in OnLoad.
        CombatPowerText.text = "战斗力:" + CardManage.Inst.GetCardCombatPowerTC(_cardId);
        cardShowTab.gameObject.SetActive(true);
    }

    // 确认突破
    void Click_BreachBtn() { DateHandle.Inst.PostTCardUpOrder(cardCurrentId, () => { }); }

    // 刷新
    void OrderRefresh()
    {
        // cardCurrentId stays 0 until a card is opened, and then only the reorder and stat refresh
        // run.
        if (cardCurrentId != 0) { this.Click_OpenCardShow(cardCurrentId, false); this.Refresh_SingelCard(cardCurrentId); }
        this.Refresh_CardSequence();
        TempCampAIManager.Inst.RefreshCardStats();
    }

    // 点击获取新卡牌
    void Click_ObtainBtn() { UIManager.Hide<UICard>(); UIManager.Show<UIShop>(); }

    // 点击卡牌突破按钮，打开突破界面
    void Click_OpenCardOrderTab(bool _iseffect = false)
    {
        HeroAttribute heroAttr = CardManage.Inst.GetHeroAttribute(cardCurrentId);
        TCard tc = TCardReader.Lookup(cardCurrentId);
        // Despite the names, atkNow and vitNow hold values at order + 1, the preview for the
        // upgraded column; the current column copies the detail panel's texts.
        float atkNow = tc.AtkBasic * (1 + (heroAttr.order + 1) * 0.1f) * TempCampAIManager.Inst.TotalTowerStrengthSpecial / TempCampProp.Inst.config.TCCardEiboldAtk;
        float vitNow = atkNow * (tc.HPBasic / tc.AtkBasic) * TempCampProp.Inst.config.TCCardHPMagnification;
        CardManage.Inst.RefreshStar(cardOr_starsNow, heroAttr, 0);
        // Star rows are drawn for offset 0 (current) and 1 (next order).
        CardManage.Inst.RefreshStar(cardOr_starsUpgrade, heroAttr, 1);
        // Copies text from the detail panel, so that panel must already have been filled for the
        // same card.
        cardOr_vitNow.text = cardshow_vit.text;
        cardOr_vitUpgrade.text = PublicFunction.GetBigDateBrief(((long)vitNow).ToString(), ",", false, 6);
        cardOr_atkNow.text = cardshow_atk.text;
        cardOr_atkUpgrade.text = PublicFunction.GetBigDateBrief(((long)atkNow).ToString(), ",", false, 6);

        // Row "skill0" shows Skill3, then Skill1 and Skill2, unlike the detail panel's order; rows
        // with skill id 0 are hidden.
        for (int i = 0; i < 3; i++)
        {
            Transform targetTF = null;
            int skillId = 0;
            targetTF = cardOr_skillContent.Find("skill" + i);
            switch (i)
            {
                case 0: skillId = tc.Skill3; break;
                case 1: skillId = tc.Skill1; break;
                case 2: skillId = tc.Skill2; break;
            }
            if (skillId == 0) { targetTF.gameObject.SetActive(false); }   // 技能为零不显示
            else
            {
                TCardSkill tSkill = TCardSkillReader.Lookup(skillId);
                targetTF.Find("Icon").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(skillId);
                targetTF.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(tSkill.Name);
                targetTF.Find("lvNow").GetComponent<MultiText>().text = "Lv " + (heroAttr.order + 1);
                // Skill levels preview one step: current order + 1 against order + 2.
                targetTF.Find("lvUpgrade").GetComponent<MultiText>().text = "Lv " + (heroAttr.order + 2);
                targetTF.gameObject.SetActive(true);
            }
        }
        cardOr_skillContent.localPosition = Vector3.zero;
        this.cardOr_num.text = cardshow_num.text;
        // Listeners are cleared before adding, since this method runs on every open and after each
        // breakthrough and would otherwise stack handlers.
        this.cardOr_ConFirmButton.onClick.RemoveAllListeners();
        this.cardOr_ConFirmButton.onClick.AddListener(() =>
        {
            // Throttles the confirm: a click counts only if more than 1 unit of
            // TimeManager.TimeTime has passed since the last accepted click.
            if (TimeManager.TimeTime - clickTime > 1)
            {
                clickTime = TimeManager.TimeTime;
                SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
                Click_BreachBtn();
            }
        });
        // Confirm is only clickable when IsCardUpOrder allows a breakthrough.
        this.cardOr_ConFirmButton.interactable = CardManage.Inst.IsCardUpOrder(cardCurrentId);
        cardOrderTab.gameObject.SetActive(true);
        if (_iseffect) { DoTweenManager.Inst.UITween_flash(cardOrderTab.GetComponent<RectTransform>()); }    // 弹出特效动画
    }
    #endregion

    #region 特效
    // 进入卡牌突破界面特效
    void Take_CardOrderUpEffect()
    {
        // No card selected yet (id 0), so there is nothing to animate.
        if (cardCurrentId <= 0) { return; }

        HeroAttribute heroAttribute = CardManage.Inst.GetHeroAttribute(cardCurrentId);
        TCard tCard_ = TCardReader.Lookup(cardCurrentId);
        // Star index combines current order with rarity: order 3 and Rarity 2 give 3 + 3 = 6.
        int qualityOrder = heroAttribute.order + (1 + tCard_.Rarity); // 星级
        DebugGame.Log("check uicard effect " + heroAttribute.order);

        // 星星特效
        if (!cardEffect.ContainsKey(0)) { cardEffect.Add(0, null); }
        else { cardEffect[0].gameObject.SetActive(false); }
        string tmpEff = "Uecardup_jin";
        // Every 5 stars picks the next effect colour: 6 / 5 = 1 gives "Uecardup_ju"; a quotient of
        // 4 or more matches no case and keeps the default "Uecardup_jin".
        switch ((int)(qualityOrder / 5))
        {
            case 0: tmpEff = "Uecardup_jin"; break;
            case 1: tmpEff = "Uecardup_ju"; break;
            case 2: tmpEff = "Uecardup_zi"; break;
            case 3: tmpEff = "Uecardup_hong"; break;
        }
        // Each colour's effect object is created under orederUpEffect only when no child of that
        // name is found there, and slot 0 then points at it.
        if (this.cardOrderTab.Find("orederUpEffect/" + tmpEff) == null)
        {
            GameObject effObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, tmpEff);
            effObj.transform.SetParent(this.cardOrderTab.Find("orederUpEffect"));
        }
        cardEffect[0] = this.cardOrderTab.Find("orederUpEffect/" + tmpEff);
        cardEffect[0].gameObject.SetActive(true);
        // 数值变化特效
        if (!cardEffect.ContainsKey(1))
        {
            // The two number effects are created once and positioned over the life and attack
            // values of the breakthrough panel.
            cardEffect.Add(1, GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum").transform);
            cardEffect[1].SetParent(this.cardOrderTab.Find("orederUpEffect"));
            cardEffect[1].position = cardOr_vitNow.transform.GetComponent<RectTransform>().position;
        }
        if (!cardEffect.ContainsKey(2))
        {
            cardEffect.Add(2, GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum").transform);
            cardEffect[2].SetParent(this.cardOrderTab.Find("orederUpEffect"));
            cardEffect[2].position = cardOr_atkNow.transform.GetComponent<RectTransform>().position;
        }
        // Places the star effect on the star child at qualityOrder % 5, so 6 selects child 1.
        cardEffect[0].position = cardOr_starsNow.GetChild(qualityOrder % 5).position;   // 星级
        // Number effects start hidden; the tween's first callback shows them.
        cardEffect[1].gameObject.SetActive(false); //  血量
        cardEffect[2].gameObject.SetActive(false); //  攻击
        this.cardOrderTab.Find("orederUpEffect").gameObject.SetActive(true);

        Refresh_CardSequence(); // 卡牌顺序刷新，按等级与星级
        // Refreshes the detail panel, tile and stats before the panel is redrawn, since
        // Click_OpenCardOrderTab copies the detail panel's texts.
        OrderRefresh();     // 刷新界面
        // Called without the pop-in animation because the panel is already open.
        Click_OpenCardOrderTab();   // 刷新卡牌突破界面
        // The four callbacks, in order, show the number effects, do nothing, hide the effect
        // container, and finally re-enable the container while hiding the number effects again.
        DoTweenManager.Inst.UICard_CardOrderUp_Tween(() =>
        {
            this.cardEffect[1].gameObject.SetActive(true);
            this.cardEffect[2].gameObject.SetActive(true);
        }
        ,
        () => { },
        () => { this.cardOrderTab.Find("orederUpEffect").gameObject.SetActive(false); },
        () =>
        {
            this.cardOrderTab.Find("orederUpEffect").gameObject.SetActive(true);
            this.cardEffect[1].gameObject.SetActive(false);
            this.cardEffect[2].gameObject.SetActive(false);
        });
    }
    #endregion
}
