/*
 * Runs the card collection screen: a scrolling list of card items, a detail panel for one card
 * with a level-up button, an introduction popup, and an order-up panel that shows current and
 * next-order values. OnLoad finds every node and wires the buttons. OnShow rebuilds and re-sorts
 * the list. OnAttach subscribes to card events and OnHide unsubscribes from them. cardItemDic
 * caches one UICardItem per card id, and cardCurrentId links the detail panel, the order-up panel
 * and the effect code. A confirmed order-up only posts a request; the effect and the refresh run
 * later, when a UICardEvent of type 1 reaches MessageProcessing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI卡牌
/// </summary>
public class UITempCompCard : UIBase
{
    // 卡牌列表子集内容
    Transform content_card;
    // 主要界面卡牌
    Dictionary<int, UICardItem> cardItemDic = new Dictionary<int, UICardItem>();

    // 卡牌详细信息界面
    Transform cardShowTab;//卡牌详情面板 换卡方式
    /// <summary>
    /// Id of the card whose detail panel was opened last. Click_OpenCardShow sets it. The level-up
    /// button, the order-up confirm, OrderRefresh and Take_CardOrderUpEffect read it. It stays 0
    /// until a card is opened, and OrderRefresh and the effect skip their card-specific work while
    /// it is 0.
    /// </summary>
    int cardCurrentId;

    MultiText cardshow_vit;//生命
    MultiText cardshow_atk;//攻击
    MultiText cardshow_mode;//模式

    Transform cardshow_stars;//星级
    MultiText cardshow_num;//突破数量
    Button cardshow_breachBtn;//突破按钮

    Image cardshow_icon;//骑士图片
    Image cardshow_funIcon;//功能图片
    MultiText cardshow_iconlv;//头像等级
    MultiText cardshow_iconname;//头像名字

    MultiText cardshow_skilltitle;//技能标题
    Transform cardshow_skill1;//碎片1
    Transform cardshow_skill2;//碎片2
    Transform cardshow_skill3;//碎片3
    Button cardshow_UpGrade;//升级按钮
    MultiText cardshow_UpGradeText;//升级按钮文字
    MultiText cardshow_MoneyNuberText;//升级按钮花费的金币
    GameObject Introduction;//卡牌说明框
    Transform Introduction_main;//卡牌完整信息
    MultiText Introduction_name;//卡牌名字
    MultiText Introduction_describeText;//卡牌介绍
    Button Introduction_closeButton;//卡牌介绍关闭按钮

    MultiText CombatPowerText;

    //新版排序卡
    Transform cardOrderTab;
    Transform cardOr_Attribute;//属性
    Transform cardOr_starsNow;//星级
    Transform cardOr_starsUpgrade;//星级
    MultiText cardOr_vitNow;//生命
    MultiText cardOr_vitUpgrade;//生命
    MultiText cardOr_atkNow;//攻击
    MultiText cardOr_atkUpgrade;//攻击

    Transform cardOr_skillContent;//技能内容
    MultiText cardOr_num;

    Button cardOr_ConFirmButton;

    /// <summary>
    /// Time the order-up confirm click was last accepted. A click is ignored unless
    /// TimeManager.TimeTime is more than 1 greater than this value. Because it starts at 0, the
    /// first click only passes once TimeTime exceeds 1.
    /// </summary>
    float clickTime = 0f;
    GameObject helpRed;

    public UITempCompCard():base()
    {
        
    }

    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }

    /// <summary>
    /// All node paths below are fixed prefab paths. Transform.Find returns null for a missing path,
    /// so the GetComponent calls after it would throw.
    /// </summary>
    protected override void OnLoad()
    {

        transform.Find("MainTab/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4000);

        // Parent of every list item. Items are named by card id so that Refresh_SingelCard can
        // find them again by name.
        content_card = transform.Find("MainTab/Scroll View/Viewport/Content");

        transform.Find("MainTab/exchangeBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4001);
        // The obtain button hides the UICard screen and shows the shop.
        transform.Find("MainTab/obtainBtn").GetComponent<Button>().onClick.AddListener(Click_ObtainBtn);
        transform.Find("MainTab/obtainBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4002);


        // Creates items only for cards whose table Enable is not 0, in the order UICardReorderTwo
        // returns. Disabled cards never get a dictionary entry, so Refresh_CardSequence passes
        // over them.
        var cardlist = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < cardlist.Count; i++)
        {
            if(TCardReader.Lookup(cardlist[i]).Enable != 0)
                Refresh_SingelCard(cardlist[i]);
        }

        cardShowTab = transform.Find("CardShowTab");
        // Closing plays a flash-out tween and deactivates the panel only in its completion
        // callback, so the panel stays visible while the tween runs.
        cardShowTab.Find("back").GetComponent<Button>().onClick.AddListener
        (() => {
            DoTweenManager.Inst.UITween_flashout(cardShowTab.GetComponent<RectTransform>(), () =>
            {
                cardShowTab.gameObject.SetActive(false);
            });
        });//界面关闭按钮
        cardshow_vit = transform.Find("CardShowTab/main/attr/vit/value").GetComponent<MultiText>();
        cardshow_atk = transform.Find("CardShowTab/main/attr/atk/value").GetComponent<MultiText>();
        cardshow_mode = transform.Find("CardShowTab/main/attr/mode/value").GetComponent<MultiText>();
        cardshow_stars = transform.Find("CardShowTab/main/attr/stars");
        cardshow_num = transform.Find("CardShowTab/main/attr/num/value").GetComponent<MultiText>();
        cardshow_breachBtn = transform.Find("CardShowTab/main/attr/breachBtn").GetComponent<Button>();
        // Opens the order-up panel with its flash tween. Click_OpenCardOrderTab copies its current
        // values from the detail texts, so this path relies on the detail panel having been filled
        // first.
        cardshow_breachBtn.onClick.AddListener
        (() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Click_OpenCardOrderTab(true);
        });
        cardshow_breachBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);

        cardshow_icon = transform.Find("CardShowTab/main/icon").GetComponent<Image>();
        cardshow_funIcon = transform.Find("CardShowTab/main/icon/funIcon").GetComponent<Image>();
        cardshow_iconlv = transform.Find("CardShowTab/main/icon/lv").GetComponent<MultiText>();
        cardshow_iconname = transform.Find("CardShowTab/main/icon/name").GetComponent<MultiText>();
        transform.Find("CardShowTab/main/helpBtn").GetComponent<Button>().onClick.AddListener
        (() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Introduction.gameObject.SetActive(true);
        });
        //技能
        cardshow_skilltitle = transform.Find("CardShowTab/main/skill/title").GetComponent<MultiText>();
        cardshow_skilltitle.text = UIMainProp.Inst.GetLanguage(4809);
        cardshow_skill1 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard1");
        cardshow_skill2 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard2");
        cardshow_skill3 = transform.Find("CardShowTab/main/skill/skill/Viewport/Content/cardSkillInUICard3");

        cardshow_UpGrade = transform.Find("CardShowTab/UpGrade").GetComponent<Button>();
        // Level-up is allowed only while level is below GetMaxLeve; at the cap a hint message is
        // sent instead. On success the detail panel is redrawn in place without a flash, then the
        // list item and the list order, because the level feeds both. After that the changed texts
        // pulse.
        cardshow_UpGrade.onClick.AddListener
        (() => {
            SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
            var _attribute = CardManage.Inst.GetHeroAttribute(cardCurrentId);
            if (_attribute.level < _attribute.GetMaxLeve)
            {
                CardManage.Inst.UpLevelEffect(cardCurrentId);
                Click_OpenCardShow(cardCurrentId, false);
                Refresh_SingelCard(cardCurrentId);
                Refresh_CardSequence();
                DoTweenManager.Inst.UITween_ValueChange(cardshow_iconlv.GetComponent<RectTransform>());
                DoTweenManager.Inst.UITween_ValueChange(cardshow_atk.GetComponent<RectTransform>());
                DoTweenManager.Inst.UITween_ValueChange(cardshow_vit.GetComponent<RectTransform>());
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10004)));
            }
            
        });
        // While pressed the button image is tinted grey (200/255 per channel), and releasing
        // restores white. 0.15f is passed through to ButtonClick as its third argument.
        cardshow_UpGrade.gameObject.AddComponent<ButtonClick>().SetPointerAction(() =>
        {
            cardshow_UpGrade.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1);
        }, () =>
        {
            cardshow_UpGrade.GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
        }, 0.15f);
        cardshow_UpGradeText = transform.Find("CardShowTab/UpGrade/Text").GetComponent<MultiText>();
        cardshow_UpGradeText.text = UIMainProp.Inst.GetLanguage(250);
        cardshow_MoneyNuberText = transform.Find("CardShowTab/UpGrade/GameObject/MoneyNuberText").GetComponent<MultiText>();

        // The detail panel starts hidden. Its children can still be located afterwards, because
        // Transform.Find also finds inactive children.
        cardShowTab.gameObject.SetActive(false);//隐藏界面


        Introduction = transform.Find("CardShowTab/Introduction").gameObject;
        Introduction_main = Introduction.transform.Find("main");
        Introduction_name = Introduction_main.Find("name").GetComponent<MultiText>();
        Introduction_describeText = Introduction_main.Find("describeText").GetComponent<MultiText>();
        Introduction_closeButton = Introduction_main.Find("closeButton").GetComponent<Button>();
        Introduction_closeButton.onClick.AddListener
        (() => {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            Introduction.SetActive(false);
        });
        Introduction_main.Find("closeButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3917);


        CombatPowerText = cardShowTab.Find("CombatPowerText").GetComponent<MultiText>();
        // Combat power is shown only when GameProp.Inst.IsTest is true. The text is still written
        // on every open.
        CombatPowerText.gameObject.SetActive(GameProp.Inst.IsTest);

        //新版排序卡
        cardOrderTab = transform.Find("CardOrderTab");
        cardOrderTab.Find("BG/Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);
        cardOr_Attribute = cardOrderTab.Find("BG/Main/Attribute");
        cardOr_starsNow = cardOr_Attribute.Find("Bg/StarsUp/now/starsNow");
        cardOr_starsUpgrade = cardOr_Attribute.Find("Bg/StarsUp/upgrade/starsUpgrade");
        cardOr_vitNow = cardOr_Attribute.Find("Bg/VitUp/now").GetComponent<MultiText>();
        cardOr_vitUpgrade = cardOr_Attribute.Find("Bg/VitUp/upgrade").GetComponent<MultiText>();
        cardOr_atkNow = cardOr_Attribute.Find("Bg/ATKUp/now").GetComponent<MultiText>();
        cardOr_atkUpgrade = cardOr_Attribute.Find("Bg/ATKUp/upgrade").GetComponent<MultiText>();

        cardOr_skillContent = cardOrderTab.Find("Scroll View/Viewport/Content");

        cardOrderTab.Find("BG/CancelButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            cardOrderTab.gameObject.SetActive(false);
        });
        cardOrderTab.Find("BG/CancelButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);

        cardOr_num = cardOrderTab.Find("BG/num/value").GetComponent<MultiText>();

        cardOr_ConFirmButton = cardOrderTab.Find("BG/ConFirmButton").GetComponent<Button>();
        cardOr_ConFirmButton.gameObject.AddComponent<ButtonClick>().SetPointerAction(() =>
        {
            cardOr_ConFirmButton.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1);
        }, () =>
        {
            cardOr_ConFirmButton.GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
        }, 0.15f);
        cardOr_ConFirmButton.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4700);

        // The effect container stays hidden until Take_CardOrderUpEffect runs.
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
    /// On every show, each enabled card's item is refreshed (missing ones are created) and the list
    /// is re-sorted. IsNewCardState then runs after the items have read their isNew flags.
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);//开始 通用按钮
        var cardlist = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < cardlist.Count; i++)
        {
            if (TCardReader.Lookup(cardlist[i]).Enable != 0)
                Refresh_SingelCard(cardlist[i]);
        }
        Refresh_CardSequence();
        CardManage.Inst.IsNewCardState();//获取是否新解锁的卡牌 并且缓存标记  false
    }

    protected override void OnAttach(object[] paramObjects)
    {
        // OnHide detaches with freshly created delegates. In C#, delegates for the same method on
        // the same instance compare equal, so a Detach that matches by equality finds these
        // handlers.
        GlobalNotifier.Attach(EventProp.UICardEvent.Name, new System.Action<NotifyEvent>(MessageProcessing));
        GlobalNotifier.Attach(EventProp.CardChangeEvent.Name, new System.Action<NotifyEvent>(Refresh_NewCard));
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);//开始 通用按钮
        // Sub-panels are hidden on hide, so the next show opens on the plain list.
        cardShowTab.gameObject.SetActive(false);//隐藏界面
        Introduction.gameObject.SetActive(false);
        cardOrderTab.gameObject.SetActive(false);

        
        GlobalNotifier.Detach(EventProp.UICardEvent.Name, new System.Action<NotifyEvent>(MessageProcessing));
        // Tells the main screen to refresh its UICard part once this screen closes.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)Refresh_UIType.UICard));
        GlobalNotifier.Detach(EventProp.CardChangeEvent.Name, new System.Action<NotifyEvent>(Refresh_NewCard));
        CardManage.Inst.IsNewCardStateTwo();//释放内存
    }

    //消息处理中心
    void MessageProcessing(NotifyEvent _event)
    {
        EventProp.UICardEvent _uiCardEvent = _event as EventProp.UICardEvent;
        // Events that are not UICardEvent are ignored. Type values other than 1 also fall through
        // and do nothing.
        if (_uiCardEvent == null) return;
        //传递类型标识各种操作
        switch (_uiCardEvent.type)
        {
            case 1: Take_CardOrderUpEffect(); break;//上阶
        }
    }

    //刷新新卡牌 没有做协同
    void Refresh_NewCard(NotifyEvent _event)
    {
        EventProp.CardChangeEvent _event2 = _event as EventProp.CardChangeEvent;
        // Refreshes or creates the changed card's item, then re-sorts, because the change can move
        // the card in the list.
        Refresh_SingelCard(_event2.cardId);
        Refresh_CardSequence();
    }


    //刷新主界面单个卡牌信息
    Transform Refresh_SingelCard(int _cardId)
    {
        //进行NULL判定 没有的重新刷新一个，保存
        //挂组件 渲染顺序
        Transform cardTs = content_card.Find(_cardId.ToString());
        // Returns the item transform. For an existing card this is the child found by name; for a
        // new card it is the freshly created object.
        TCard _tCard = TCardReader.Lookup(_cardId);
        if (!cardItemDic.ContainsKey(_cardId))//如果不存在这张卡
        {
            // A new item comes from the "cardObj2" prefab and is parented without keeping world
            // position. The small card sprite is loaded by the card id as a string, and clicking
            // the item opens the detail panel for that id.
            cardTs = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "cardObj2").transform;
            cardTs.transform.SetParent(content_card, false);
            UICardItem item = new UICardItem();
            item.item = cardTs;
            item.heroCard = cardTs.Find("heroCard").GetComponent<Image>();
            item.heroCard.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_small, _cardId.ToString());
            item.lv = cardTs.Find("heroCard/lv").GetComponent<MultiText>();
            item.stars = cardTs.Find("heroCard/stars");
            item.name = cardTs.Find("heroCard/name").GetComponent<MultiText>();
            item.skills = cardTs.Find("heroCard/skills").GetComponent<Image>();
            item.up = cardTs.Find("heroCard/up").gameObject;
            item.newObj = cardTs.Find("heroCard/new").gameObject;
            // The id name is what lets content_card.Find(_cardId.ToString()) locate this item on
            // later calls.
            cardTs.name = _cardId.ToString();
            cardTs.GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_OpenCardShow(_cardId);
            });
            cardItemDic.Add(_cardId, item);
        }

        DebugGame.LogError("_cardId__:" + _cardId.ToString());

        var _attribute = CardManage.Inst.GetHeroAttribute(_cardId);//通过id获取卡牌属性

        UICardItem _item = cardItemDic[_cardId];
        var _cardSkill = TCardSkillReader.Lookup(_tCard.Skill3);
        // The skill badge appears only when Skill3 is non-zero. Its sprite name is the first
        // comma-separated part of TakeEffect, so "a,b" loads "a".
        if (_tCard.Skill3 != 0)
        {
            _item.skills.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, _cardSkill.TakeEffect.Split(',')[0]);
            _item.skills.gameObject.SetActive(true);
        }
        else
            _item.skills.gameObject.SetActive(false);

        // A negative order means the card is locked. A locked card gets null stars, no up marker,
        // the "putNormal" material on every image under it, a hidden level text and a button that
        // cannot be clicked. An unlocked card gets material null back, which restores the default
        // UI material.
        bool isUnlock = _attribute.order >= 0;//判定是否解锁
        CardManage.Inst.RefreshStar(_item.stars, (isUnlock ? _attribute : null));//星级更新
        _item.up.SetActive(isUnlock ? CardManage.Inst.IsCardUpOrder(_cardId) : false);
        //是否可以突破更新


        Image[] imgs = _item.item.GetComponentsInChildren<Image>();
        // The level text shows current over maximum, for example "LV 3/10".
        _item.lv.text = "LV " + _attribute.level + "/" + _attribute.GetMaxLeve;
        for (int i = 0; i < imgs.Length; i++)
        {
            imgs[i].material = isUnlock ? null : GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal");
        }
        _item.lv.gameObject.SetActive(isUnlock);
        _item.item.GetComponent<Button>().interactable = isUnlock;
        // The new marker follows isNew, which Click_OpenCardShow clears.
        _item.newObj.SetActive(_attribute.isNew);
        _item.name.text = UIMainProp.Inst.GetLanguageStr(_tCard.Name);
        return cardTs;
    }

    //排序卡牌刷新顺序
    void Refresh_CardSequence()
    {
        // Moving each listed item to last sibling in list order leaves the children in that order.
        // For a list [7,3,5] the end of the content reads 7,3,5. Children without a dictionary
        // entry end up before the sorted ones.
        var cardlist = CardManage.Inst.UICardReorderTwo();
        for (int i = 0; i < cardlist.Count; i++)
        {
            if (cardItemDic.ContainsKey(cardlist[i]))
                cardItemDic[cardlist[i]].item.SetAsLastSibling();
        }
    }
    //刷新碎片
    void Refresh_skillPiece(Transform _slillPieceT, int _skillId)
    {
    }

    //刷新帮助红点
    void Refresh_HelpRed()
    {
        helpRed.SetActive(!GameProp.Inst.Get_HelpData(HelpTypeEnum.uicard));
    }

    //打开卡牌 详情界面
    void Click_OpenCardShow(int _cardId, bool _iseffect = true)
    {
        // Records the card for later actions. If the card is flagged new, the flag is cleared and
        // its list item is redrawn so the new marker disappears.
        cardCurrentId = _cardId;
        var _attribute = CardManage.Inst.GetHeroAttribute(_cardId);
        if (_attribute.isNew)
        {
            _attribute.isNew = false;
            Refresh_SingelCard(_cardId);
        }
        TCard _tCard = TCardReader.Lookup(_cardId);
        // Displayed HP is HPBasic times the growth factor of row level-1 (1 at level 1 or below),
        // times 1 + order*0.1. For HPBasic 100, level 3, row 2 HP 1.5 and order 2 this gives
        // 100*1.5*1.2 = 180. The value is truncated to an int when written out. Attack is computed
        // the same way.
        float _tempHp = _tCard.HPBasic * (_attribute.level <= 1 ? 1 : TCardUPReader.Lookup(_attribute.level - 1).HP) * (1 + _attribute.order * 0.1f);//等级成长* 卡牌成长
        float _tempAtk = _tCard.AtkBasic * (_attribute.level <= 1 ? 1 : TCardUPReader.Lookup(_attribute.level - 1).Atk) * (1 + _attribute.order * 0.1f);

        cardshow_vit.text = _attribute!=null? ((int)_tempHp).ToString(): ((int)_tCard.HPBasic).ToString();
        if(_attribute == null) 
            cardshow_atk.text = ((int)_tCard.AtkBasic).ToString();
        else
            cardshow_atk.text = ((int)_tempAtk).ToString();
        // Fun 1 shows "NEARLY"; any other value shows "FAR".
        cardshow_mode.text = _tCard.Fun == 1 ? "NEARLY" : "FAR";
        CardManage.Inst.RefreshStar(cardshow_stars, _attribute);
        // Below the top order, the count shows remainder over the requirement GetCardUps gives for
        // the current order, and the order-up button is enabled. At the top order it shows "/MAX"
        // and the button is disabled.
        if (CardManage.Inst.IsNotMaxOrder(cardCurrentId))//是否最高阶
        {
            cardshow_num.text = "<color=#6fff3d>" + _attribute.remainder + "</color>/" + CardManage.Inst.GetCardUps(_attribute.ID)[_attribute.order];
            cardshow_breachBtn.interactable = true;
        }
        else
        {
            cardshow_num.text = "<color=#6fff3d>" + _attribute.remainder + "</color>/MAX";
            cardshow_breachBtn.interactable = false;
        }
        cardshow_breachBtn.transform.Find("red").gameObject.SetActive(CardManage.Inst.IsCardUpOrder(cardCurrentId));

        cardshow_icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_big, _cardId.ToString());
        // The range icon name is built from Fun, so Fun 2 loads "icon_common_range_02".
        cardshow_funIcon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_roomskill, "icon_common_range_0" + _tCard.Fun);
        cardshow_iconlv.text = "Lv " + _attribute.level + "/" + _attribute.GetMaxLeve;
        cardshow_iconname.text = UIMainProp.Inst.GetLanguage(_tCard.Name);

        Introduction_name.text = UIMainProp.Inst.GetLanguage(_tCard.Name);
        Introduction_describeText.text = UIMainProp.Inst.GetLanguage(_tCard.Introduce);

        // The cost shown is the price for the current level. Whether the button is enabled comes
        // from IsCardUpLevel, separately from the click-time level check.
        cardshow_MoneyNuberText.text = CardManage.Inst.UpLevelCost(_attribute.level).ToString();//升级按钮花费
        cardshow_UpGrade.interactable = CardManage.Inst.IsCardUpLevel(cardCurrentId);

        // Resets the skill scroll to its start on every open.
        transform.Find("CardShowTab/main/skill/skill/Viewport/Content").localPosition = Vector3.zero;
        // Slots 1 to 3 show Skill1 to Skill3 in that order, and an id of 0 hides the slot. A
        // skill's level is order+1, so order 0 shows "Lv 1".
        for (int i = 0; i < 3; i++)
        {
            Transform t = null;
            int skillID = 0;
            switch (i)
            {
                case 0: t = cardshow_skill1; skillID = _tCard.Skill1; break;
                case 1: t = cardshow_skill2; skillID = _tCard.Skill2; break;
                case 2: t = cardshow_skill3; skillID = _tCard.Skill3; break;
            }
            if (skillID == 0)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                var _skilltcard = TCardSkillReader.Lookup(skillID);
                t.Find("icon").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(skillID);
                t.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_skilltcard.Name);
                t.Find("lv").GetComponent<MultiText>().text = "Lv " + (_attribute.order + 1);
                //算出技能数值
                float skillNum = _skilltcard.SkillNum + _skilltcard.SkillAdd * _attribute.order;
                string skillNumStr = CardManage.Inst.CardSkillNumericalProcessing(skillID,skillNum,_skilltcard.SkillAdd);
                t.Find("des").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguage(_skilltcard.Introduce), "<color=#6fff3d>" + skillNumStr + "</color>");
                t.gameObject.SetActive(true);
            }
        }
        // The flash tween plays only when _iseffect is true. The level-up and order-up refreshes
        // pass false, so the panel updates in place.
        if (_iseffect) DoTweenManager.Inst.UITween_flash(cardShowTab.GetComponent<RectTransform>());
        CombatPowerText.text = "战斗力:"+ CardManage.Inst.GetCardCombatPower(_cardId);
        cardShowTab.gameObject.SetActive(true);
    }

    void Click_BreachBtn()
    {
        // The callback is empty. The visible result comes from MessageProcessing when a
        // UICardEvent of type 1 arrives.
        DateHandle.Inst.PostTCardUpOrder(cardCurrentId,()=> { });
    }

    void OrderRefresh()
    {
        // Redraws the detail panel and list item only once a card has been selected. The list
        // order is always refreshed.
        if (cardCurrentId != 0) {
            Click_OpenCardShow(cardCurrentId,false);
            Refresh_SingelCard(cardCurrentId);
        }
        Refresh_CardSequence();
    }


    void Click_ObtainBtn()
    {
        UIManager.Hide<UICard>();
        UIManager.Show<UIShop>();
    }


    //打开突破界面
    void Click_OpenCardOrderTab(bool _iseffect = false)
    {
        var _attribute = CardManage.Inst.GetHeroAttribute(cardCurrentId);
        var _tCard = TCardReader.Lookup(cardCurrentId);

        // Shows the values at the next order by using order+1 in the same formula as the detail
        // panel. With the numbers from the detail example, 100*1.5*(1+3*0.1) gives 195 against the
        // current 180. Level is unchanged, because an order-up does not alter it.
        var _tempHp = _tCard.HPBasic * (_attribute.level <= 1 ? 1 : TCardUPReader.Lookup(_attribute.level - 1).HP) * (1 + (_attribute.order+1) * 0.1f);
        var _tempAtk = _tCard.AtkBasic * (_attribute.level <= 1 ? 1 : TCardUPReader.Lookup(_attribute.level - 1).Atk)* (1 + (_attribute.order + 1) * 0.1f);

        CardManage.Inst.RefreshStar(cardOr_starsNow, _attribute, 0);
        CardManage.Inst.RefreshStar(cardOr_starsUpgrade, _attribute, 1);
        // The current values are copied from the detail panel's texts, so Click_OpenCardShow must
        // have run for the same card first.
        cardOr_vitNow.text = cardshow_vit.text;
        cardOr_vitUpgrade.text =((int)_tempHp).ToString();
        cardOr_atkNow.text = cardshow_atk.text;
        cardOr_atkUpgrade.text = ((int)_tempAtk).ToString();
        
        // Rows are matched by name, from "skill0" to "skill2". Row 0 shows Skill3 and rows 1 and 2
        // show Skill1 and Skill2, which is a different order from the detail panel. Each row shows
        // the level rising from order+1 to order+2.
        for (int i = 0; i < 3; i++)
        {
            Transform t = null;
            int skillID = 0;
            t = cardOr_skillContent.Find("skill" + i);
            switch (i)
            {
                case 0: skillID = _tCard.Skill3; break;
                case 1: skillID = _tCard.Skill1; break;
                case 2: skillID = _tCard.Skill2; break;
            }
            if (skillID == 0)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                var _skilltcard = TCardSkillReader.Lookup(skillID);
                t.Find("Icon").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(skillID);
                t.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_skilltcard.Name);
                t.Find("lvNow").GetComponent<MultiText>().text = "Lv " + (_attribute.order+1);
                t.Find("lvUpgrade").GetComponent<MultiText>().text = "Lv " + (_attribute.order+2);

                t.gameObject.SetActive(true);
            }
        }
        cardOr_skillContent.localPosition = Vector3.zero;
        cardOr_num.text = cardshow_num.text;
        // Listeners are cleared before one is added, because this method runs on every open and
        // after every order-up. Without clearing, one click would fire the request several times.
        cardOr_ConFirmButton.onClick.RemoveAllListeners();
        cardOr_ConFirmButton.onClick.AddListener(()=> {
            if (TimeManager.TimeTime - clickTime > 1)
            {
                clickTime = TimeManager.TimeTime;
                SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
                Click_BreachBtn();
            }


        });
        // The confirm button is enabled only when IsCardUpOrder allows an order-up. The 1-second
        // throttle above blocks repeat clicks that arrive while a request is pending.
        cardOr_ConFirmButton.interactable = CardManage.Inst.IsCardUpOrder(cardCurrentId);
        
        cardOrderTab.gameObject.SetActive(true);
        if (_iseffect) DoTweenManager.Inst.UITween_flash(cardOrderTab.GetComponent<RectTransform>());
    }



    /// <summary>
    /// Effect instances for the order-up panel. Slot 0 holds the order effect now shown, and slots
    /// 1 and 2 hold the number effects placed over HP and attack.
    /// </summary>
    Dictionary<int, Transform> cardEffect = new Dictionary<int, Transform>();
    void Take_CardOrderUpEffect()
    {
        // Nothing is played until a card has been opened.
        if (cardCurrentId <= 0) return;


        var _attribute = CardManage.Inst.GetHeroAttribute(cardCurrentId);
        var _tCard = TCardReader.Lookup(cardCurrentId);
        // The order after the upgrade is taken as order + 1 + Rarity. For order 6 and Rarity 1
        // this gives 8.
        var newOrder = _attribute.order + (1+ _tCard.Rarity);
        DebugGame.Log("check uicard effect " + _attribute.order.ToString());
        // The first call creates slot 0. Later calls hide the previous order effect before a
        // different one may be chosen.
        if (!cardEffect.ContainsKey(0)) cardEffect.Add(0, null);
        else cardEffect[0].gameObject.SetActive(false);
        string effectName = "Uecardup_jin";
        // The effect is chosen in bands of five orders: 0–4, 5–9, 10–14 and 15–19 map to the four
        // named effects, and anything higher falls back to the first. newOrder 8 gives 8/5 = 1,
        // the second effect.
        switch (newOrder / 5)
        {
            case 0: effectName = "Uecardup_jin";break;
            case 1: effectName = "Uecardup_ju"; break;
            case 2: effectName = "Uecardup_zi"; break;
            case 3: effectName = "Uecardup_hong"; break;
            default: effectName = "Uecardup_jin"; break;
        }
        
        // Each named effect is created once under orederUpEffect and reused afterwards.
        if (cardOrderTab.Find("orederUpEffect/" + effectName) == null)
        {
            var _ts = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, effectName).transform;
            _ts.SetParent(cardOrderTab.Find("orederUpEffect"));
        }
        
        cardEffect[0] = cardOrderTab.Find("orederUpEffect/" + effectName);
        cardEffect[0].gameObject.SetActive(true);
        // The number effects are created once. They are placed over the current HP and attack
        // texts only at creation and are not moved on later calls.
        if (!cardEffect.ContainsKey(1))
        {
            cardEffect.Add(1, GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum").transform);
            cardEffect[1].SetParent(cardOrderTab.Find("orederUpEffect"));
            cardEffect[1].position = cardOr_vitNow.transform.GetComponent<RectTransform>().position;
        }
        if (!cardEffect.ContainsKey(2))
        {
            cardEffect.Add(2, GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum").transform);
            cardEffect[2].SetParent(cardOrderTab.Find("orederUpEffect"));
            cardEffect[2].position = cardOr_atkNow.transform.GetComponent<RectTransform>().position;
        }
        // Puts the order effect on the star child at newOrder % 5, so newOrder 8 uses child 3. The
        // number effects stay hidden until the tween's first callback.
        cardEffect[0].position = cardOr_starsNow.GetChild(newOrder % 5).position;
        cardEffect[1].gameObject.SetActive(false);
        cardEffect[2].gameObject.SetActive(false);
        cardOrderTab.Find("orederUpEffect").gameObject.SetActive(true);


        // Refreshes the list, the detail panel and the order-up panel without a tween, so they
        // show the values that follow the upgrade while the effect plays.
        Refresh_CardSequence();
        OrderRefresh();
        Click_OpenCardOrderTab();

        // The first tween callback shows the two number effects. The third hides the whole effect
        // container, and the fourth shows the container again with the number effects hidden,
        // ready for the next call.
        DoTweenManager.Inst.UICard_CardOrderUp_Tween(()=> {
            cardEffect[1].gameObject.SetActive(true);
            cardEffect[2].gameObject.SetActive(true);
        }, ()=> {
            
        },()=> {
            cardOrderTab.Find("orederUpEffect").gameObject.SetActive(false);           
        }, ()=> {
            cardOrderTab.Find("orederUpEffect").gameObject.SetActive(true);
            cardEffect[1].gameObject.SetActive(false);
            cardEffect[2].gameObject.SetActive(false);
        });
    }
}
