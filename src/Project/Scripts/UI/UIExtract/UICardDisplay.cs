using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


#if SECOND_COPY // UICardItem stands twice: the copy in UICard.cs is built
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
#endif

#if SECOND_COPY // UISkillpieceItem stands twice: the copy in UICard.cs is built
public class UISkillpieceItem
{
    public Transform item;
    public Image icon;
    public MultiText num;
    public Button removebutton;
}
#endif

public class UICardDisplay : UIBase
{
    List<ObtainCardData> cardIds = new List<ObtainCardData>();
    Transform ExtractMainTran;             //开包页面
    Spine.Unity.SkeletonGraphic skeletonGraphic;                    //spine动画
    GameObject Pullcard_kaimen;            //开门
    List<Transform> Items = new List<Transform>();

    Transform CardDisplayTran;

    Animator CardDisplayAnimator;          //效果粒子动画

    Transform skipButton;                  //跳过按钮
    Transform CardDisplayMian;
    GameObject GradationAnimObj;           //渐变动画

    GameObject cardImageObj;               //信息框
    Image cardImageRight;                  //卡牌立绘       
    MultiText cardName;                           //名字
    GameObject cardImage_effect;           //框效果
    GameObject cardImageReverse;           //信息框翻转效果
    GameObject newIgObj;                    //new标记

    GameObject cardImageThreeObj;               //信息框
    Image three_cardImageRight;                  //卡牌立绘       
    MultiText three_cardName;                           //名字
    GameObject three_cardImage_effect;           //框效果
    GameObject three_cardImageReverse;           //信息框翻转效果
    GameObject three_newIgObj;                    //new标记

    GameObject cardImageObjTwo;               //信息框
    Image cardImageRightTwo;                  //卡牌立绘       
    MultiText cardNameTwo;                           //名字
    GameObject newIgObjTwo;                    //new标记

    List<ObtainCardData> newCards = new List<ObtainCardData>();

    GameObject pullcard_senior;
    GameObject pullcard_simple_Purple;
    GameObject pullcard_simple_Purple_link;
    GameObject pullcard_simple_blue;
    GameObject pullcard_simple_blue_link;

    Transform obtainTran;
    MultiText obtainText;
    Transform obtainContent;
    Transform levelGiftContent;

    Transform conttinueButton;
    MultiText conttinueText;

    List<Transform> rewardsItems = new List<Transform>();
    private Material rongjieM;
    SeqCallback _seq = new SeqCallback();
    SeqCallback _seqTwo = new SeqCallback();
    SeqCallback _seq3 = new SeqCallback();
    SeqCallback _seq4 = new SeqCallback();
    SeqCallback _seq5 = new SeqCallback();

    protected override void OnLoad()
    {
        ExtractMainTran = transform.Find("ExtractMain");
        skeletonGraphic = ExtractMainTran.Find("ExtractSkeletonGraphic").GetComponent<Spine.Unity.SkeletonGraphic>();

        Pullcard_kaimen = ExtractMainTran.Find("Pullcard_kaimen").gameObject;
        CardDisplayTran = transform.Find("CardDisplay");
        CardDisplayAnimator = CardDisplayTran.GetComponent<Animator>();

        skipButton = CardDisplayTran.Find("skipButton");
        skipButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            GetSkipNewCard();
            if (newCards.Count == 0)
            {
                OpenObtainTran();
            }
            else
            {
                isNext = true;
                NextCardClick();
                skipButton.gameObject.SetActive(false);
            }
        });
        skipButton.Find("skipText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6309);
        CardDisplayMian = CardDisplayTran.Find("mian");

        cardImageObj = CardDisplayMian.Find("cardImage").gameObject;
        cardImageRight = CardDisplayMian.Find("cardImage/cardImageRight").GetComponent<Image>();
        rongjieM = cardImageRight.material;
        cardName = cardImageRight.transform.Find("cardName").GetComponent<MultiText>();
        cardImage_effect = cardImageRight.transform.Find("cardImage_effect").gameObject;
        cardImageReverse = CardDisplayMian.Find("cardImage/cardImageReverse").gameObject;
        newIgObj = CardDisplayMian.Find("cardImage/new").gameObject;

        GradationAnimObj = transform.Find("gradation").gameObject;

        cardImageThreeObj = CardDisplayMian.Find("cardImageThree").gameObject;
        three_cardImageRight = CardDisplayMian.Find("cardImageThree/cardImageRight").GetComponent<Image>();
        three_cardName = three_cardImageRight.transform.Find("cardName").GetComponent<MultiText>();
        three_cardImage_effect = three_cardImageRight.transform.Find("cardImage_effect").gameObject;
        three_cardImageReverse = CardDisplayMian.Find("cardImageThree/cardImageReverse").gameObject;
        three_newIgObj = CardDisplayMian.Find("cardImageThree/new").gameObject;

        cardImageObjTwo = CardDisplayMian.Find("cardImageTwo").gameObject;
        cardImageRightTwo = CardDisplayMian.Find("cardImageTwo/cardImageRight").GetComponent<Image>();
        cardNameTwo = cardImageRightTwo.transform.Find("cardName").GetComponent<MultiText>();
        newIgObjTwo = CardDisplayMian.Find("cardImageTwo/new").gameObject;

        pullcard_senior = CardDisplayMian.Find("pullcard_senior").gameObject;
        pullcard_simple_Purple = CardDisplayMian.Find("pullcard_simple_Purple").gameObject;
        pullcard_simple_blue = CardDisplayMian.Find("pullcard_simple_blue").gameObject;
        pullcard_simple_Purple_link = UIProp.Inst.linkEffect.Find("effectBag_other/pullcard_simple_Purple").gameObject;
        pullcard_simple_blue_link = UIProp.Inst.linkEffect.Find("effectBag_other/pullcard_simple_blue").gameObject;

        obtainTran = CardDisplayMian.Find("obtain");
        obtainText = obtainTran.Find("obtainText").GetComponent<MultiText>();
        obtainText.text = UIMainProp.Inst.GetLanguage(6311);
        obtainContent = obtainTran.Find("obtainContent");
        levelGiftContent = obtainTran.Find("levelGiftContent");


        conttinueButton = CardDisplayTran.Find("conttinueButton");
        conttinueButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            NextCardClick();
        });
        conttinueText = conttinueButton.Find("conttinueText").GetComponent<MultiText>();
        conttinueText.text = UIMainProp.Inst.GetLanguage(6310);

    }
    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        newCards.Clear();
        if (paramObjects != null)
        {
            cardIds = paramObjects[0] as List<ObtainCardData>;
        }

        index = 0;
        newIndex = 0;
        isNext = false;
        skipButton.gameObject.SetActive(true);
        conttinueButton.GetComponent<Button>().interactable = true;
        skipButton.GetComponent<Button>().interactable = true;

        StartPalySpine();

        if (paramObjects.Length >= 2)
        {
            islevel = true;
            presentationRewards = paramObjects[1] as List<PresentationRewards>;
        }
        else
        {
            islevel = false;
        }
        LoadCardsInfo();
        UIProp.Inst.linkEffect.gameObject.SetActive(true);
    }
    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
    }
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
    }

    #region 开包相关
    void StartPalySpine()
    {
        skeletonGraphic.Initialize(true);
        ExtractMainTran.gameObject.SetActive(true);
        ExtractMainTran.GetComponent<Image>().enabled = true;
        CardDisplayTran.gameObject.SetActive(false);
        obtainTran.gameObject.SetActive(false);
        Pullcard_kaimen.SetActive(true);
        skeletonGraphic.gameObject.SetActive(true);
        GradationAnimObj.SetActive(false);
        skeletonGraphic.timeScale = 0;

        SoundManager.Inst.PlayButton(SoundEffect.CardDisplayODoor);

        _seq.GetSeq(1.5f, () =>
        {
            skeletonGraphic.timeScale = 1;
            skeletonGraphic.AnimationState.SetAnimation(1, "cardjump_Atlas", false);
        });

        _seqTwo.GetSeq(3, () =>
        {
            skeletonGraphic.gameObject.SetActive(false);
            ExtractMainTran.GetComponent<Image>().enabled = false;
            CardDisplayTran.gameObject.SetActive(true);
            NextCardClick();
        });

        _seq3.GetSeq(3.53f, () =>
        {
            ExtractMainTran.gameObject.SetActive(false);
            Pullcard_kaimen.SetActive(false);
        });
    }

    void NextCardClick()
    {
        CardDisplayAnimator.enabled = false;
        pullcard_senior.SetActive(false);
        pullcard_simple_Purple.SetActive(false);
        pullcard_simple_blue.SetActive(false);
        pullcard_simple_Purple_link.gameObject.SetActive(false);
        pullcard_simple_blue_link.gameObject.SetActive(false);

        var CardsInfo = isNext ? newCards : cardIds;
        var Idex = isNext ? newIndex : index;
        if (Idex < CardsInfo.Count)
        {
            if (index >= 1)
            {
                GradationAnimObj.SetActive(true);
                GradationAnimObj.GetComponent<Animator>().Play("gradation", 0, 0f);
                conttinueButton.GetComponent<Button>().interactable = false;
                _seq5.GetSeq(0.5f, DisplayEffect);

            }
            else
            {
                DisplayEffect();
            }
        }
        else
        {
            if (obtainTran.gameObject.activeSelf)
            {
                UIManager.Hide<UICardDisplay>();
            }
            else
            {
                OpenObtainTran();
            }
        }
    }

    void DisplayEffect()
    {
        conttinueButton.GetComponent<Button>().interactable = true;

        GradationAnimObj.SetActive(false);
        var CardsInfo = isNext ? newCards : cardIds;
        var Idex = isNext ? newIndex : index;
        int cardId = CardsInfo[Idex].id;
        TCard selectCard = TCardReader.Lookup(cardId);
        if (selectCard != null)
        {
            bool IsPlayerCard = selectCard.Rarity == 3;
            var clipType = SoundEffect.CardDisplayEpic;
            if (IsPlayerCard) SoundManager.Inst.PlayButton(clipType);
            cardImageRightTwo.sprite = cardImageRight.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_big, cardId.ToString());
            cardNameTwo.text = cardName.text = UIMainProp.Inst.GetLanguage(selectCard.Name);

            pullcard_senior.SetActive(IsPlayerCard);

            cardImage_effect.SetActive(IsPlayerCard);
            cardImageReverse.SetActive(IsPlayerCard);
            CardDisplayAnimator.enabled = IsPlayerCard;
            if (IsPlayerCard) CardDisplayAnimator.Play("pullcard_senior", 0, 0);

            cardImageObj.gameObject.SetActive(IsPlayerCard);
            cardImageObjTwo.gameObject.SetActive(!IsPlayerCard);

            if (IsPlayerCard)
            {
                newIgObj.SetActive(false);
                cardImageRight.material = rongjieM;
                if (CardsInfo[Idex].ftftAcquire)
                {
                    conttinueButton.GetComponent<Button>().interactable = false;
                    skipButton.GetComponent<Button>().interactable = false;
                    _seq4.GetSeq(2.1f, () =>
                    {
                        conttinueButton.GetComponent<Button>().interactable = true;
                        skipButton.GetComponent<Button>().interactable = true;
                        newIgObj.SetActive(true);
                    });
                }
            }
            else
            {
                cardImageRight.material = null;
                newIgObj.SetActive(CardsInfo[Idex].ftftAcquire);
                newIgObjTwo.SetActive(CardsInfo[Idex].ftftAcquire);
            }

            if (selectCard.Rarity == 2)
            {
                pullcard_simple_Purple.SetActive(true);
                pullcard_simple_Purple_link.SetActive(true);

                GameProp.Inst.Replay(pullcard_simple_Purple.transform);
                GameProp.Inst.Replay(pullcard_simple_Purple_link.transform);
            }
            if (selectCard.Rarity == 1)
            {
                pullcard_simple_blue.SetActive(true);
                pullcard_simple_blue_link.SetActive(true);

                GameProp.Inst.Replay(pullcard_simple_blue.transform);
                GameProp.Inst.Replay(pullcard_simple_blue_link.transform);
            }
        }

        if (isNext)
        {
            newIndex++;
        }
        else
        {
            index++;
        }
    }

    void LoadCardsInfo()
    {
        foreach (var item in Items)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in rewardsItems)
        {
            item.gameObject.SetActive(false);
        }

        if (islevel == false)
        {
            for (int i = 0; i < cardIds.Count; i++)
            {
                Transform card;
                TCard temp_card = TCardReader.Lookup(cardIds[i].id);

                if (temp_card != null)
                {
                    if (Items.Count > i && Items[i] != null)
                    {
                        card = Items[i];
                    }
                    else
                    {
                        card = GetNewItem();

                        Items.Add(card);
                    }
                    if (card != null)
                    {
                        SetCardInfo(card, temp_card, i);
                    }
                    if (_ischeng == false && temp_card.Rarity == 3)
                    {
                        _ischeng = true;
                    }
                    card.gameObject.SetActive(true);
                }

            }
        }
        else
        {
            for (int i = 0; i < presentationRewards.Count; i++)
            {
                Transform card;
                var reward = presentationRewards[i];
                if (rewardsItems.Count > i && rewardsItems[i] != null)
                {
                    card = rewardsItems[i];
                }
                else
                {
                    card = GetNewItem();
                    rewardsItems.Add(card);
                }
                switch (reward.type)
                {
                    case 3:
                        card.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,"bg_common_frame_03");
                        var sprite = reward.type == 3 ? "10" : "24";
                        card.Find("cardIcon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon,sprite);
                        card.Find("cardIcon").GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
                        card.Find("cardNameText").GetComponent<MultiText>().text = reward.numebr.ToString();
                        card.Find("newImage").gameObject.SetActive(false);
                        break;
                    case 4:
                        card.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,"bg_common_frame_04");
                        var sprite1 = reward.type == 3 ? "10" : "24";
                        card.Find("cardIcon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon,sprite1);
                        card.Find("cardIcon").GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
                        card.Find("cardNameText").GetComponent<MultiText>().text = reward.numebr.ToString();
                        card.Find("newImage").gameObject.SetActive(false);
                        break;
                    case 5:
                        TCard temp_card = TCardReader.Lookup(reward.id);
                        int number = 0;
                        for (int j = 0; j < cardIds.Count; j++)
                        {
                            if (cardIds[j].id == temp_card.ID)
                            {
                                number = j;
                                break;
                            }
                        }
                        SetCardInfo(card, temp_card, number, reward.numebr);
                        break;

                }

                card.gameObject.SetActive(true);
            }
        }
    }

    Transform GetNewItem()
    {
        Transform card = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "CardDisplayItem", true).transform;
        card.SetParent(islevel ? levelGiftContent : obtainContent);
        card.rotation = Quaternion.LookRotation(Vector3.zero);
        card.localScale = Vector3.one;

        return card;
    }
    void SetCardInfo(Transform _tran, TCard card, int _index, int _number = 0)
    {
        _tran.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg,"bg_common_frame_0" + (card.Rarity + 2 ));
        _tran.Find("cardIcon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head,card.ID.ToString());
        _tran.Find("cardIcon").GetComponent<RectTransform>().sizeDelta = new Vector2(180, 180);
        if (islevel == false)
        {
            _tran.Find("cardNameText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(card.Name);
        }
        else
        {
            _tran.Find("cardNameText").GetComponent<MultiText>().text = _number.ToString();
        }

        _tran.Find("newImage").gameObject.SetActive(cardIds[_index].ftftAcquire);

    }

    void GetSkipNewCard()
    {
        if (index < cardIds.Count)
        {
            for (int i = index; i < cardIds.Count; i++)
            {
                if (TCardReader.Lookup(cardIds[i].id).Rarity == 3 && cardIds[i].ftftAcquire)
                {
                    newCards.Add(cardIds[i]);
                }
            }
        }
    }

    void OpenObtainTran()
    {
        index = cardIds.Count;

        obtainTran.gameObject.SetActive(true);
        skipButton.gameObject.SetActive(false);

        pullcard_senior.SetActive(false);
        CardDisplayAnimator.enabled = false;
        pullcard_simple_Purple.SetActive(false);
        pullcard_simple_blue.SetActive(false);
        pullcard_simple_Purple_link.gameObject.SetActive(false);
        pullcard_simple_blue_link.gameObject.SetActive(false);

        cardImageObj.SetActive(false);
        cardImageObjTwo.SetActive(false);

    }

    #endregion

    private int index;//播放下标
    private int newIndex;
    private bool isNext;//是否点击了跳过
    public override UILayer Layer { get { return UILayer.Message; } }

    private bool islevel = false;
    private List<PresentationRewards> presentationRewards;

    protected override void OnHide()
    {
        base.OnHide();

        UIProp.Inst.linkEffect.gameObject.SetActive(false);
        pullcard_simple_Purple_link.gameObject.SetActive(false);
        pullcard_simple_blue_link.gameObject.SetActive(false);

        if (islevel)
        {
            foreach (var gift in presentationRewards)
            {
                if (gift.type == 3)
                {
                    DoTweenManager.Inst.UITween_Ueattifly(0, gift.numebr);
                }
                else if (gift.type == 4)
                {
                    DoTweenManager.Inst.UITween_Ueattifly(1, gift.numebr);
                }
            }
        }

        if (UIManager.GetTranOpen<UIShop>() && _ischeng)
        {
            if (MapManagerProp.Inst.GetAttribute().hascomment != 1)
            {
                if (string.IsNullOrEmpty(MapManagerProp.Inst.GetAttribute().hascommentui) || !MapManagerProp.Inst.GetAttribute().hascommentui.Contains("uicard"))
                {
                    UIManager.Show<UIComment>("uicard");
                }
            }
        }

        DebugGame.Log("check gift newplayer_id " + ShopProp.Inst.newplayer_id.ToString());
        if (ShopProp.Inst.newplayer_id != 0 && ShopProp.Inst.newplayer_id != 1)
        {
            ShopManager.Inst.Trigger_NewPlayer(ShopProp.Inst.newplayer_id);
            DoTweenManager.Inst.DelayFunction(0.5f, () =>
            {
                ShopManager.Inst.OpenPopUpUI();
            });
        }

        GlobalNotifier.Notify(EventProp.UISnakeGiftEvent.Name,new EventProp.UISnakeGiftEvent(1));
    }

    private bool isAnimator;
    private bool _ischeng;
}
