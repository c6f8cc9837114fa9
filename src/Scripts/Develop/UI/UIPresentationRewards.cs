/*
 * Shows a reward popup that builds one item per reward in the passed message and closes when its
 * root button is clicked. OnShow takes the message at index 0 and, at index 1, either an Action to
 * run on close or an airdrop marker that delays building by one second behind the Pullchip
 * overlay. OnHide runs the callback, destroys the built items and sends two main UI refresh
 * events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPresentationRewards : UIBase
{
    public override UILayer Layer => UILayer.Message;
    public override bool IsDestroyWhenHide => base.IsDestroyWhenHide;
    List<PresentationRewardsItem> presentationRewardsItems = new List<PresentationRewardsItem>(); // 内容物列表

    UIPresentationRewardsMessage message; // 奖励显示

    Transform content; // 内容
    /// <summary>
    /// Set from the second show parameter and run by OnHide on close.
    /// </summary>
    Action acCallback;

    /// <summary>
    /// 加载
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();

        // A click on the root button calls OnHide directly, which deactivates the panel and tears
        // down its items.
        transform.GetComponent<Button>().onClick.AddListener(OnHide);

        content = transform.Find("Main/Viewport/Content");
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);

        if (paramObjects != null)
        {
            // Any second parameter that is not an Action leaves acCallback null, so OnHide then
            // invokes nothing.
            if (paramObjects.Length >= 2)
            {
                acCallback = paramObjects[1] as Action;
            }
            // During the airdrop delay the root button is disabled and Pullchip shown, so the
            // popup cannot be closed; after one second the overlay hides, clicking returns and the
            // items are built from the same parameters.
            if (paramObjects.Length >= 2 && paramObjects[1]?.ToString() == "airdrop")
            {
                transform.GetComponent<Button>().interactable = false;
                transform.Find("Pullchip").gameObject.SetActive(true);
                transform.Find("BG").gameObject.SetActive(false);
                DoTweenManager.Inst.DelayFunction(1f, () =>
                {
                    transform.Find("Pullchip").gameObject.SetActive(false);
                    transform.GetComponent<Button>().interactable = true;
                    transform.Find("BG").gameObject.SetActive(true);
                    message = paramObjects[0] as UIPresentationRewardsMessage;
                    InitInterfaceInfo();
                });
                
                return;
            }
            message = paramObjects[0] as UIPresentationRewardsMessage;
            InitInterfaceInfo();
        }
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void InitInterfaceInfo()
    {
        // Same per-type mapping as UIPresentationRewardsThree, except type 3 uses frame 03, no
        // amounts are recorded, type 5 also hides its number strip and type 8 has no case.
        for(int i = 0; i < message.presentationRewards.Count; i++)
        {
            PresentationRewards presentationReward = message.presentationRewards[i];
            GameObject gameObject = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "PresentationRewardsItem", true);
            PresentationRewardsItem presentationRewardsItem = new PresentationRewardsItem();
            presentationRewardsItem.itemObj = gameObject;
            presentationRewardsItem.bg = gameObject.GetComponent<Image>();
            presentationRewardsItem.icon = gameObject.transform.Find("icon").GetComponent<Image>();
            presentationRewardsItem.lvBg = gameObject.transform.Find("lvBg").GetComponent<Image>();
            presentationRewardsItem.lvText = gameObject.transform.Find("lvBg/lvText").GetComponent<MultiText>();
            presentationRewardsItem.NumberText = gameObject.transform.Find("Image/NumberText").GetComponent<MultiText>();

            string str = "";

            ABProjectEnum proj = ABProjectEnum.resource_ui;

            string path = "";

            Sprite iconSprite = null;

            presentationRewardsItem.NumberText.transform.parent.gameObject.SetActive(true);
            switch (presentationReward.type)
            {
                case 1:
                    // Frame index is rarity+2, so rarity 2 gives "bg_common_frame_04"; ChipIcon is
                    // indexed from 0, hence id-1.
                    str = "bg_common_frame_0" + (presentationReward.rarity + 2).ToString();

                    iconSprite = UIProp.Inst.GetSprites(SpritesType.ChipIcon, presentationReward.id-1);
                    break;
                case 2:
                    str = "bg_common_frame_0" + (presentationReward.rarity + 2).ToString();

                    if (presentationReward.type == 2)
                    {
                        proj = ABProjectEnum.resource_ui_functionalprop;

                        path = presentationReward.id + "";
                    }

                    break;
                case 3:
                    path = "10";

                    str = "bg_common_frame_03";

                    proj = ABProjectEnum.resource_ui_attributeicon;

                    break;
                case 4:
                    path = "24";

                    str = "bg_common_frame_04";

                    proj = ABProjectEnum.resource_ui_attributeicon;

                    break;
                case 5:
                    path = presentationReward.id.ToString();

                    str = "bg_common_frame_0" + (presentationReward.rarity + 2).ToString();

                    proj = ABProjectEnum.resource_ui_card_head;
                    // Card heads show neither a level badge nor a count.
                    presentationRewardsItem.lvBg.gameObject.SetActive(false);
                    presentationRewardsItem.NumberText.transform.parent.gameObject.SetActive(false);

                    break;
                case 6:
                    path = "23";

                    str = "bg_common_frame_03";

                    proj = ABProjectEnum.resource_ui_attributeicon;

                    break;
                case 7:

                    path = "31";

                    str = "bg_common_frame_03";

                    proj = ABProjectEnum.resource_ui_attributeicon;

                    break;
                default:
                    break;
            }

            // A bundle path wins over the chip sprite; with neither, the prefab icon stays.
            if (path != "")
            {
                presentationRewardsItem.icon.sprite = GameProp.Inst.ABGetSprite(proj, path);
            }
            else if (iconSprite!=null)
            {
                presentationRewardsItem.icon.sprite = iconSprite;
            }

            presentationRewardsItem.NumberText.text = presentationReward.numebr.ToString();
            // SetParent keeps the world transform, so the scale is reset to one.
            presentationRewardsItem.itemObj.transform.SetParent(content);
            presentationRewardsItem.itemObj.transform.localScale= Vector3.one;
            
            DebugGame.Log("check uipre " + presentationReward.type.ToString() + " : " + presentationReward.numebr.ToString());

            presentationRewardsItem.bg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, str);
            presentationRewardsItem.lvBg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, str);
            // The level badge reuses the rarity frame and shows the reward level.
            presentationRewardsItem.lvText.text = presentationReward.lv.ToString();

            presentationRewardsItems.Add(presentationRewardsItem);
        }
    }

    /// <summary>
    /// 结束显示
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();

        gameObject.SetActive(false);

        // The callback runs before the items are destroyed.
        acCallback?.Invoke();

        // Destroys in reverse and clears the list so the next show starts empty.
        for(int i= presentationRewardsItems.Count-1; i >=0; i--)
        {
            Destroy(presentationRewardsItems[i].itemObj);
        }
        presentationRewardsItems.Clear();

        // Sends Refresh_UIMain2Event twice, first with 0 and then with 1.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(0));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(1));
    }

}
