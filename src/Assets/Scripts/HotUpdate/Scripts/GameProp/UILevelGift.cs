/*
 * Shows a level gift pack popup built from shop table data and handles its purchase and closing.
 * On show, RefreshDisplayGiftBag takes the last id from ShopProp's display list, looks up the
 * matching shop row, and fills up to three reward slots, the name, the prompt and the price.
 * Clicking the pack requests an order through ShopProp with PlayLevelGitbag as the callback, and
 * also reports a tracking event. Clicking the backdrop runs Exit, which tweens the panel toward
 * the shop button before hiding. OnHide then asks ShopManager to open the next level gift popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UILevelGift : UIBase
{
    public override UILayer Layer
    {
        get
        {
            return UILayer.Message;
        }
    }
    /// <summary>
    /// Captured once in OnLoad, so Exit flies the panel to where the shop button was at load time.
    /// </summary>
    Vector3 shopPosition;

    Transform levelGiftBag;
    Transform levelGiftBag_giftObj;
    Button levelGiftBag_back;
    MultiText levelGiftBag_name;
    List<Transform> levelGiftBag_props;
    MultiText levelGiftBag_prompt;
    MultiText levelGiftBag_price;                        

    /// <summary>
    /// Gift id shown in the panel; the click handler reads it when reporting the tracking event.
    /// </summary>
    int AtPresentID;

        
    protected override void OnLoad()
    {
        // The root object's Button acts as the backdrop, so a click outside the pack closes the
        // panel.
        transform.GetComponent<Button>().onClick.AddListener(Exit);
        shopPosition = ShopProp.Inst.UIMain2ShopTran.position;

        levelGiftBag = transform.Find("levelGiftBag");
        levelGiftBag_giftObj = levelGiftBag.Find("bag/giftObj");
        levelGiftBag_back = levelGiftBag_giftObj.Find("back").GetComponent<Button>();
        levelGiftBag_name = levelGiftBag_giftObj.Find("back/name").GetComponent<MultiText>();
        levelGiftBag_props = new List<Transform>();
        // Looks up icon0 to icon2 and skips any that are missing, so the list can hold fewer than
        // three slots.
        for (int i = 0; i < 3; i++)
        {
            var prop = levelGiftBag_giftObj.Find("back/prop/icon" + i);
            if (prop != null)
            {
                levelGiftBag_props.Add(prop);
            }
        }
        levelGiftBag_prompt = levelGiftBag_giftObj.Find("back/prompt").GetComponent<MultiText>();
        levelGiftBag_price = levelGiftBag_giftObj.Find("back/price").GetComponent<MultiText>();
    }


    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        ShopProp.Inst.IsLevelGiftTipe = true;
        UIMainProp.Inst.OnClickButton(true);

        RefreshDisplayGiftBag();
    }



    protected override void OnHide()
    {
        base.OnHide();
        UIMainProp.Inst.OnClickButton(false);
        ShopManager.Inst.OpenPopUpUI(ShopManager.PackEnum.levelGift);
    }

    void RefreshDisplayGiftBag()
    {
        ShopProp.Inst.RefreshDisplayGbIDs();
        // Index of the last id after the refresh; an empty list gives -1 and the next line throws.
        int _num = ShopProp.Inst.displayGbIDs.Count - 1;
        AtPresentID = ShopProp.Inst.displayGbIDs[_num];
        // Shop row id is the gift id plus 12; for example, gift 3 reads shop row 15.
        int _shopid = 12 + AtPresentID;
        ShopCoordination _shop = ShopManager.Inst.GetShopTabele(_shopid);

        string bgTmp = "btn_shop_lb_0";
        // The background cycles through three sprites; for example, gift 4 gives "btn_shop_lb_01".
        string _path = bgTmp + (AtPresentID % 3);
        levelGiftBag_back.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, _path);

        if (_shop != null)
        {
            levelGiftBag_name.text = string.Format(UIMainProp.Inst.GetLanguage(6317), AtPresentID);
            Sprite sprite_t19 = null;

            //礼包道具
            foreach (var v in levelGiftBag_props)
            {
                v.gameObject.SetActive(false);
            }

            // AwardType and AwardNum are parallel ';' lists, so AwardNum needs at least as many
            // entries as AwardType.
            string[] AwardType = _shop.AwardType.Split(';');
            string[] AwardNum = _shop.AwardNum.Split(';');

            // Declared outside the loop, so the 135 size set for a type 31 entry carries over to
            // the entries after it.
            Vector2 icon_size = new Vector2(92, 92);

            for (int i = 0; i < AwardType.Length; i++)
            {
                int _num1 = 0;
                // Entries holding a comma are left at zero here; only type 31 splits them into a
                // sprite name and a count.
                if (!AwardNum[i].Contains(","))
                {
                    _num1 = int.Parse(AwardNum[i]);
                }
                Sprite sprite_t = null;
                Sprite sprite_4 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_07");
                string quantityUIStr = "";

                // int.Parse throws on a non-numeric type.
                switch (int.Parse(AwardType[i]))
                {
                    case 1:
                        sprite_t = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "24");
                        quantityUIStr = _num1.ToString();
                        break;
                    case 9:
                        sprite_t = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "10");
                        // Integer division shortens large amounts; for example, 2500 shows "2K".
                        // Below 1000 the label stays empty.
                        if (_num1 >= 1000)
                        {
                            quantityUIStr = (_num1 / 1000) + "K";
                        }
                        break;
                    case 2:
                        sprite_t = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "32");
                        quantityUIStr = _num1.ToString();
                        break;
                    case 3:
                        sprite_t = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "23");
                        quantityUIStr = _num1.ToString();
                        break;
                    case 4:
                        sprite_t = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "31");
                        quantityUIStr = _num1.ToString();
                        break;
                    case 31:
                        icon_size = new Vector2(135, 135);
                        if (!string.IsNullOrEmpty(AwardNum[i]))
                        {
                            // Format is "sprite,count": the first field picks the card head sprite
                            // and the second is the amount.
                            string[] _str = AwardNum[i].Split(",");
                            if (_str.Length >= 2)
                            {
                                _num1 = int.Parse(_str[1]);
                                sprite_t = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, _str[0]);
                                if(_str[0] == "19")
                                {
                                    sprite_4 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_05");
                                    sprite_t19 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, "bg_shop_bannerjs_02");
                                }
                                else
                                {
                                    sprite_4 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_04");
                                    sprite_t19 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, "bg_shop_bannerjs_01");
                                }
                            }
                        }
                        quantityUIStr = _num1.ToString();

                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        break;
                    case 8:
                        break;
                }

                // Entries with a zero amount get no slot, including types 5 to 8, whose amount
                // comes only from the plain number.
                if(_num1 > 0)
                {
                    // Slots fill in reverse; with three awards, award 0 goes to slot 2 and award 2
                    // to slot 0.
                    int j = AwardType.Length - i - 1;
                    levelGiftBag_props[j].Find("number").GetComponent<MultiText>().text = quantityUIStr;
                    levelGiftBag_props[j].Find("Image").GetComponent<Image>().sprite = sprite_t;
                    levelGiftBag_props[j].Find("Image").GetComponent<RectTransform>().sizeDelta = icon_size;
                    levelGiftBag_props[j].GetComponent<Image>().sprite = sprite_4;
                    levelGiftBag_props[j].gameObject.SetActive(true);
                }
            }

            // Stays null unless a type 31 entry supplied two fields.
            levelGiftBag_back.transform.Find("Portrait").GetComponent<Image>().sprite = sprite_t19;
            levelGiftBag_prompt.text = UIMainProp.Inst.GetLanguage(6316);
            levelGiftBag_price.text = ShopManager.Inst.GetShopPrice(_shopid, 0);
            // Cleared first so repeated refreshes don't stack click handlers.
            levelGiftBag_back.onClick.RemoveAllListeners();
            levelGiftBag_back.onClick.AddListener(() =>
            {
                //播放按钮音效
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                ShopProp.Inst.GetOrderNum(_shopid, PlayLevelGitbag);

                // Both lists are rebuilt on each click: twenty ids, 1 to 20 and 855 to 874, passed
                // with the gift id.
                List<int> ssaTaskID = new List<int>
                {
                    1,
                    2,
                    3,
                    4,
                    5,
                    6,
                    7,
                    8,
                    9,
                    10,
                    11,
                    12,
                    13,
                    14,
                    15,
                    16,
                    17,
                    18,
                    19,
                    20,
                };

                List<int> systemId = new List<int>
                {
                    855,
                    856,
                    857,
                    858,
                    859,
                    860,
                    861,
                    862,
                    863,
                    864,
                    865,
                    866,
                    867,
                    868,
                    869,
                    870,
                    871,
                    872,
                    873,
                    874,
                };

                SDKManager.inst.BuryThePoint(AtPresentID, ssaTaskID, systemId);
            });
        }
    }


    /// <summary>
    /// Forwards the name and payload from the order request to DateHandle.
    /// </summary>
    void PlayLevelGitbag(string _name, string _payLoad = null)
    {
        DateHandle.Inst.PayLevelGift(_name, _payLoad);
    }


    void Exit()
    {
        // Hides the backdrop image at once while the pack animates away.
        transform.GetComponent<Image>().enabled = false;
        Transform _tran = transform.Find("levelGiftBag");
        if (_tran != null)
        {
            _tran.DOMove(shopPosition, 0.5f);
            _tran.DOScale(Vector3.zero, 0.5f);
        }
        SeqCallback _seq = new SeqCallback();
        // The delay matches the 0.5 second tweens, so hiding waits until the pack has shrunk to
        // zero.
        _seq.GetSeq(0.5f, () =>
        {
            UIManager.Hide<UILevelGift>();
        });

        return;

    }
}
