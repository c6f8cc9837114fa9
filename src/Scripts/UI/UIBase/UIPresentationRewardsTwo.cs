/*
 * Shows a reward popup that builds one item prefab per entry of a UIPresentationRewardsMessage
 * under a scroll content node and hands each item to a tween call. OnLoad sets the title and
 * prompt texts, caches the content transform and makes a click on the panel root call OnHide.
 * OnShow reads the message and an optional mode string, then InitInterfaceInfo builds the items
 * and records them in presentationRewardsItems. OnHide destroys those items, clears the list and
 * sends refresh notifications. The isNewPlayerGift flag set in OnShow is read only in OnHide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPresentationRewardsTwo : UIBase
{

    private UIPresentationRewardsMessage message;
    private Transform content;
    public override UILayer Layer => UILayer.Message;
    public override bool IsDestroyWhenHide => base.IsDestroyWhenHide;
    /// <summary>
    /// Every item built by InitInterfaceInfo is recorded here so OnHide can destroy it; clearing
    /// the list there keeps a reopened popup from holding stale entries.
    /// </summary>
    List<PresentationRewardsItem> presentationRewardsItems = new List<PresentationRewardsItem>();
    protected override void OnLoad()
    {
        base.OnLoad();
        transform.Find("BG/TitleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10040);
        transform.Find("BG/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(10003);

        // A click anywhere on the root Button closes the popup.
        transform.GetComponent<Button>().onClick.AddListener(OnHide);

        content = transform.Find("Main/Viewport/Content");

    }
    bool isNewPlayerGift;
    /// <summary>
    /// paramObjects[0] is read as the message and paramObjects[1], if present, as a mode string.
    /// With a null array nothing is built.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        if (paramObjects != null)
        {
            if (paramObjects.Length >= 2)
            {
                // The null-conditional lets a null second argument fall through to the default
                // case.
                switch (paramObjects[1]?.ToString())
                {
                    case "airdrop":
                        transform.GetComponent<Button>().interactable = false;
                        transform.Find("BG").gameObject.SetActive(false);
                        // The airdrop mode disables closing by click, hides BG and returns before
                        // the message is read, so no items are built.
                        return;
                    case "newplayergift":
                        isNewPlayerGift = true;
                        break;
                    default:
                        break;
                }
            }

            // The as cast gives null when the first argument is not a
            // UIPresentationRewardsMessage.
            message = paramObjects[0] as UIPresentationRewardsMessage;
            InitInterfaceInfo();

        }
    }
    private void InitInterfaceInfo()
    {

        DebugGame.Log("check reward InitInterfaceInfo" + message.presentationRewards.Count);
        DoTweenManager.Inst.RewardShowOnIndex_Title(transform.Find("BG/TitleText").gameObject);
        for (int i = 0; i < message.presentationRewards.Count; i++)
        {
            PresentationRewards presentationRewards = message.presentationRewards[i];

            GameObject obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "PresentationRewardsItem");
            PresentationRewardsItem pri = new PresentationRewardsItem();
            pri.itemObj = obj;
            pri.bg = obj.GetComponent<Image>();
            pri.icon = obj.transform.Find("icon").GetComponent<Image>();
            pri.lvBg = obj.transform.Find("lvBg").GetComponent<Image>();
            pri.lvText = obj.transform.Find("lvBg/lvText").GetComponent<MultiText>();
            pri.NumberText = obj.transform.Find("Image/NumberText").GetComponent<MultiText>();
            string iconname = "";

            ABProjectEnum type = ABProjectEnum.resource_ui;
            string icontype = "";
            Sprite sprite = null;

            // The number badge is switched on for each item, and only type 5 turns it off again.
            pri.NumberText.transform.parent.gameObject.SetActive(true);

            // Each type picks a rarity frame name and an icon source. Either icontype names a
            // sprite in the bundle held by type, or sprite is filled from UIProp. A type outside 1
            // to 8 leaves both empty, so the icon is not set and the frame lookup gets an empty
            // name.
            switch (presentationRewards.type)
            {
                case 1:
                    {
                        if (presentationRewards.id != 0)
                        {
                            // The frame number is rarity plus 2; for example, rarity 1 gives
                            // "bg_common_frame_03".
                            iconname = "bg_common_frame_0" + (presentationRewards.rarity + 2);
                            // Chip sprites are indexed from zero, so id 1 maps to index 0.
                            sprite = UIProp.Inst.GetSprites(SpritesType.ChipIcon, presentationRewards.id - 1);
                        }
                        else
                        {
                            sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, 12);
                            iconname = "bg_common_frame_0" + (presentationRewards.rarity + 2);
                        }

                        break;
                    }
                case 2:
                    {
                        iconname = "bg_common_frame_0" + (presentationRewards.rarity + 2);

                        if (presentationRewards.type == 2)
                        {
                            type = ABProjectEnum.resource_ui_functionalprop;
                            icontype = presentationRewards.id + "";
                        }

                        break;
                    }
                case 3:
                    {
                        icontype = "10";
                        iconname = "bg_common_frame_03";
                        type = ABProjectEnum.resource_ui_attributeicon;
                        break;

                    }
                case 4:
                    {
                        icontype = "24";
                        iconname = "bg_common_frame_04";
                        type = ABProjectEnum.resource_ui_attributeicon;
                        break;
                    }
                case 5:
                    {
                        icontype = presentationRewards.id + "";
                        iconname = "bg_common_frame_0" + (presentationRewards.rarity + 2);
                        type = ABProjectEnum.resource_ui_card_head;
                        // Type 5 shows a card head and hides both the level badge and the number
                        // badge.
                        pri.lvBg.gameObject.SetActive(false);
                        pri.NumberText.transform.parent.gameObject.SetActive(false);
                        break;
                    }
                case 6:
                    {
                        icontype = "23";
                        iconname = "bg_common_frame_03";
                        type = ABProjectEnum.resource_ui_attributeicon;
                        break;
                    }
                case 7:
                    {
                        icontype = "31";
                        iconname = "bg_common_frame_03";
                        type = ABProjectEnum.resource_ui_attributeicon;
                        break;
                    }
                case 8:
                    {
                        iconname = "bg_common_frame_03";
                        sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, 9);
                        break;
                    }
            }


            // A non-empty icontype wins over a sprite picked from UIProp.
            if (icontype != "")
            {

                pri.icon.sprite = GameProp.Inst.ABGetSprite(type, icontype);

            }
            else if (sprite != null)
            {
                pri.icon.sprite = sprite;
            }


            pri.NumberText.text = presentationRewards.numebr.ToString();
            pri.itemObj.transform.SetParent(content);
            pri.itemObj.transform.localScale = Vector3.one;
            DebugGame.Log("check uipre " + presentationRewards.type + " : " + presentationRewards.numebr);


            // The same rarity frame sprite is used for the item background and for the level
            // badge.
            pri.bg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "" + iconname);
            pri.lvBg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "" + iconname);

            pri.lvText.text = presentationRewards.lv + "";

            int _i = i;
            // The item starts inactive. Showing it is left to RewardShowOnIndex, which is given
            // the item's position in the list.
            pri.itemObj.SetActive(false);

            DoTweenManager.Inst.RewardShowOnIndex(pri.itemObj, _i);
            presentationRewardsItems.Add(pri);

        }
        


    }

    /// <summary>
    /// Items are destroyed from the last to the first before the list is cleared.
    /// Refresh_UIMain2Event is then sent with 0 and with 1, the new-player offer is triggered if
    /// needed, and UISnakeGiftEvent(1) is sent last.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        gameObject.SetActive(false);
        for (int i = presentationRewardsItems.Count-1; i >= 0 ; i--)
        {
            Destroy(presentationRewardsItems[i].itemObj);
        }
        presentationRewardsItems.Clear();
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(0));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(1));


        if (isNewPlayerGift)
        {
            // A newplayer_id of 0 or -1 counts as no offer, so Trigger_NewPlayer is called only
            // for any other value.
            if (ShopProp.Inst.newplayer_id != 0 && ShopProp.Inst.newplayer_id != -1)
            {
                ShopManager.Inst.Trigger_NewPlayer(ShopProp.Inst.newplayer_id);

            }

        }
        GlobalNotifier.Notify(EventProp.UISnakeGiftEvent.Name, new EventProp.UISnakeGiftEvent(1));
    }

}
