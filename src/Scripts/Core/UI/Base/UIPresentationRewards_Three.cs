/*
 * Shows an end-of-event reward panel in two stages: a Main page with the achievement reward row,
 * per-day completion marks and the rank reward, and a Sub page whose items are built from the
 * passed message and revealed after the claim button. OnLoad wires the buttons and fills the
 * achievement row once. OnShow sets the per-show state and locks clicks through UIMainProp. OnHide
 * destroys the built items, sends refresh events, flies the recorded amounts and releases the
 * lock. Click_Rank hides the panel by its CanvasGroup only, and Refresh_Notify restores it when a
 * state-1 event arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPresentationRewardsThree : UIBase
{
    public override UILayer Layer => UILayer.Message;
    public override bool IsDestroyWhenHide => base.IsDestroyWhenHide;

    /// <summary>
    /// Items built by InitInterfaceInfo under content; OnHide destroys their objects and empties
    /// the list.
    /// </summary>
    List<PresentationRewardsItem> presentationRewardsItems = new List<PresentationRewardsItem>(); // 内容物列表

    UIPresentationRewardsMessage message; // 奖励显示
    UIPresentationRewardsMessage message_rank; // 奖励显示

    Transform content; // 内容
    Transform content2; // 内容
    Transform content3; // 内容

    /// <summary>
    /// Set only in the delayed callback in OnShow, when GameProp.Inst.isUpdate is true.
    /// </summary>
    bool hasControlclick;
    /// <summary>
    /// Amounts of reward types 3, 4 and 8, recorded by InitInterfaceInfo; OnHide flies each with
    /// tween index 0, 1 or 2 when it is nonzero.
    /// </summary>
    float _money;
    float _d;
    float _c;
    /// <summary>
    /// 加载
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();

        transform.Find("Main/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6496);
        transform.Find("Main/tip2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6402);
        transform.Find("Main/subtitle1/title (1)").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6401);
        transform.Find("Main/subtitle2/title (1)").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6497);
       
        transform.Find("Main/claimbtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(560);

        // Switches to the Sub page; each child of content is hidden and then handed, with its
        // index, to RewardShowOnIndex. content is read at click time, so its assignment further
        // down OnLoad is already done.
        transform.Find("Main/claimbtn").GetComponent<Button>().onClick.AddListener(()=> {
            transform.Find("Main").gameObject.SetActive(false);
            transform.Find("Sub").gameObject.SetActive(true);
            DoTweenManager.Inst.RewardShowOnIndex_Title(transform.Find("Sub/title").gameObject);

            for (int i=0; i<content.childCount; i++)
            {
                int a = i;
                content.GetChild(i).gameObject.SetActive(false);
                DoTweenManager.Inst.RewardShowOnIndex(content.GetChild(i).gameObject,a);
            }

        });

        transform.Find("Sub/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIPresentationRewardsThree>();
        });

        // content holds the Sub page items, content2 the achievement row, content3 the rank slots
        // named 1, 2 and 3 that OnShow reaches by path.
        content = transform.Find("Sub/Scroll View/Viewport/Content");
        content2 = transform.Find("Main/Scroll View/Viewport/Content");
        content3 = transform.Find("Main/Scroll View (1)/Viewport/Content");

        // Achievement ids start at 1, so record i+1 becomes child i of content2, which OnShow
        // marks finished by day count.
        for (int i=0; i<TempCampAchievementReader.dataCount; i++)
        {
            var temp = TempCampAchievementReader.Lookup(i+1);

            var go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "PresentationRewardsItem_Three", true);
            // Reward type 2 gets a "min" suffix, so a value of 30 shows as "30min".
            string str = temp.rewardType == 2 ? "min" : "";
            go.transform.Find("Image/NumberText").GetComponent<MultiText>().text = temp.rewardValue.ToString()+str;
            go.transform.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, temp.icon);
            // Rarity 4 maps to frame 04 and any other rarity to rarity+2, so rarity 1 gives
            // "bg_common_frame_03" and rarity 2 also gives "bg_common_frame_04".
            go.transform.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (temp.rarity ==4? 4 : temp.rarity + 2));
            go.transform.SetParent(content2,false);
        }

        transform.Find("Main/rank").GetComponent<Button>().onClick.AddListener(() => {
            Click_Rank();
        });
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UIPresentationRewardsThreeEvent.Name, Refresh_Notify);
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);

        // paramObjects carries the reward message at 0, a second message at 1, the day count at 2
        // and the rank at 3.
        int dayNumber = (int)paramObjects[2];
        int rankNumber = (int)paramObjects[3];

        // Marks the first dayNumber achievements finished: with dayNumber 3, children 0, 1 and 2
        // show the mark and the rest hide it.
        for(int i=0; i< content2.childCount; i++)
        {
            content2.GetChild(i).Find("finished").gameObject.SetActive(i < dayNumber);
        }

        if (paramObjects != null)
        {
            // The airdrop case disables the root button, hides BG and returns, so no Sub items are
            // built and the page reset, rank display and click lock below are skipped.
            if (paramObjects.Length >= 2 && paramObjects[1]?.ToString() == "airdrop")
            {
                transform.GetComponent<Button>().interactable = false;
                transform.Find("BG").gameObject.SetActive(false);
                return;
            }

            message = paramObjects[0] as UIPresentationRewardsMessage;
            message_rank = paramObjects[1] as UIPresentationRewardsMessage;

            // Sub items are built here while Sub is hidden; they appear only after claim.
            InitInterfaceInfo();
        }

        
        // Every normal show restarts on the Main page scrolled to its left end.
        transform.Find("Main/Scroll View").GetComponent<ScrollRect>().horizontalNormalizedPosition =0;
        transform.Find("Main").gameObject.SetActive(true);
        transform.Find("Sub").gameObject.SetActive(false);
        transform.Find("Sub/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10040);
        transform.Find("Sub/tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10003);

        var rankItem = TempCampRankReader.Lookup(rankNumber);
        if (rankItem != null)
        {
            // AwardList and IdList are parallel comma lists: with IdList "1,3" and AwardList
            // "50,20", slot 1 shows 50 and slot 3 shows 20; only the first two entries are
            // written.
            string[] _strings = rankItem.AwardList.Split(',');

            string[] _gearStrings = rankItem.IdList.Split(',');
            // Each slot is shown when its digit appears anywhere in the IdList string, not by
            // comparing the split entries.
            transform.Find("Main/Scroll View (1)/Viewport/Content/1").gameObject.SetActive(rankItem.IdList.Contains("1"));
            transform.Find("Main/Scroll View (1)/Viewport/Content/2").gameObject.SetActive(rankItem.IdList.Contains("2"));
            transform.Find("Main/Scroll View (1)/Viewport/Content/3").gameObject.SetActive(rankItem.IdList.Contains("3"));
            transform.Find("Main/Scroll View (1)/Viewport/Content/" + _gearStrings[0] + "/Image/NumberText").GetComponent<MultiText>().text = _strings[0];
            if (_gearStrings.Length > 1)
            {
                transform.Find("Main/Scroll View (1)/Viewport/Content/" + _gearStrings[1] + "/Image/NumberText").GetComponent<MultiText>().text = _strings[1];
            }
            transform.Find("Main/rank/num").GetComponent<MultiText>().text = rankNumber+"";
            transform.Find("Main/rank").gameObject.SetActive(true);
            transform.Find("Main/tip").gameObject.SetActive(false);
        }
        else
        {
            // With no rank record, all three slots and the rank button are hidden and the tip text
            // is shown instead.
            transform.Find("Main/Scroll View (1)/Viewport/Content/1").gameObject.SetActive(false);
            transform.Find("Main/Scroll View (1)/Viewport/Content/2").gameObject.SetActive(false);
            transform.Find("Main/Scroll View (1)/Viewport/Content/3").gameObject.SetActive(false);
            transform.Find("Main/tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6509);
            transform.Find("Main/tip").gameObject.SetActive(true);
            transform.Find("Main/rank").gameObject.SetActive(false);
        }


        // One second later, and only if GameProp.Inst.isUpdate is set, the click lock is applied
        // again and hasControlclick is set.
        DoTweenManager.Inst.DelayFunction(1, () =>
         {
             if (GameProp.Inst.isUpdate)
             {
                 UIMainProp.Inst.OnClickButton(true);
                 hasControlclick = true;
             }
         });


        // Locks clicks at once; OnHide releases the lock with false and Refresh_Notify applies it
        // again.
        UIMainProp.Inst.OnClickButton(true);

        TempCampProp.Inst.isRefreshRank = true;
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void InitInterfaceInfo()
    {
        // One Sub item per reward, in message order, which is also the child order the claim tween
        // walks.
        for (int i = 0; i < message.presentationRewards.Count; i++)
        {
            PresentationRewards presentationReward = message.presentationRewards[i];
            GameObject gameObject = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "PresentationRewardsItem_Three", true);
            PresentationRewardsItem presentationRewardsItem = new PresentationRewardsItem();
            presentationRewardsItem.itemObj = gameObject;
            presentationRewardsItem.bg = gameObject.GetComponent<Image>();
            presentationRewardsItem.icon = gameObject.transform.Find("icon").GetComponent<Image>();
            presentationRewardsItem.lvBg = gameObject.transform.Find("lvBg").GetComponent<Image>();
            presentationRewardsItem.lvText = gameObject.transform.Find("lvBg/lvText").GetComponent<MultiText>();
            presentationRewardsItem.NumberText = gameObject.transform.Find("Image/NumberText").GetComponent<MultiText>();

            // str names the rarity frame, proj and path name a bundle sprite for the icon, and
            // iconSprite holds a directly picked sprite; each type sets some of these.
            string str = "";

            ABProjectEnum proj = ABProjectEnum.resource_ui;

            string path = "";

            Sprite iconSprite = null;

            presentationRewardsItem.NumberText.transform.parent.gameObject.SetActive(true);
            switch (presentationReward.type)
            {
                case 1:
                    // Frame index is rarity+2, so rarity 1 uses "bg_common_frame_03"; ChipIcon is
                    // indexed from 0, hence id-1.
                    str = "bg_common_frame_0" + (presentationReward.rarity + 2).ToString();

                    iconSprite = UIProp.Inst.GetSprites(SpritesType.ChipIcon, presentationReward.id - 1);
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

                    str = "bg_common_frame_04";

                    proj = ABProjectEnum.resource_ui_attributeicon;

                    // A later reward of the same type replaces the amount recorded here.
                    _money = presentationReward.numebr;
                    break;
                case 4:
                    path = "24";

                    str = "bg_common_frame_04";

                    proj = ABProjectEnum.resource_ui_attributeicon;
                    _d= presentationReward.numebr;
                    break;
                case 5:
                    path = presentationReward.id.ToString();

                    str = "bg_common_frame_0" + (presentationReward.rarity + 2).ToString();

                    proj = ABProjectEnum.resource_ui_card_head;
                    presentationRewardsItem.lvBg.gameObject.SetActive(false);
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
                case 8:

                    // Type 8 has no bundle path; its icon comes from TempPropObjIcon index 9
                    // below.
                    path = "";

                    str = "bg_common_frame_04";

                    proj = ABProjectEnum.resource_ui_attributeicon;
                    _c = presentationReward.numebr;

                    break;
                default:
                    break;
            }

            // Icon priority: bundle path, then the type 8 sprite, then iconSprite; with none, the
            // prefab icon is kept.
            if (path != "")
            {
                presentationRewardsItem.icon.sprite = GameProp.Inst.ABGetSprite(proj, path);
            }
            else if (presentationReward.type==8)
            {
                presentationRewardsItem.icon.sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon,9);
            }
            else if (iconSprite != null)
            {
                presentationRewardsItem.icon.sprite = iconSprite;
            }

            presentationRewardsItem.NumberText.text = presentationReward.numebr.ToString();
            // SetParent keeps the world transform, so the scale is reset to one right after.
            presentationRewardsItem.itemObj.transform.SetParent(content);
            presentationRewardsItem.itemObj.transform.localScale = Vector3.one;

            DebugGame.Log("check uipre " + presentationReward.type.ToString() + " : " + presentationReward.numebr.ToString());

            presentationRewardsItem.bg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, str);
            presentationRewardsItem.lvBg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, str);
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
       
        // Only the objects built by InitInterfaceInfo are destroyed; the achievement row from
        // OnLoad stays.
        for (int i = presentationRewardsItems.Count - 1; i >= 0; i--)
        {
            Destroy(presentationRewardsItems[i].itemObj);
        }
        presentationRewardsItems.Clear();

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(0));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event( 1));

        // Each recorded amount flies with its own index, money 0, _d 1, _c 2; a zero amount plays
        // nothing.
        if(_money!=0)
        DoTweenManager.Inst.UITween_Ueattifly(0, _money);
        if(_d != 0)
        DoTweenManager.Inst.UITween_Ueattifly(1,_d);
        if(_c != 0)
        DoTweenManager.Inst.UITween_Ueattifly(2,_c);
        
        GlobalNotifier.Attach(EventProp.UIPresentationRewardsThreeEvent.Name, Refresh_Notify);
        // Releases the click lock from OnShow before starting ShopManager.
        UIMainProp.Inst.OnClickButton(false);

        ShopManager.Inst.Start();

    }

    /// <summary>
    /// Undoes Click_Rank when a UIPresentationRewardsThreeEvent with state 1 arrives: visible and
    /// clickable again, click lock reapplied; other states and event types are ignored.
    /// </summary>
    private void Refresh_Notify(NotifyEvent _event)
    {
        DebugGame.Log("check ui uipre ");
        EventProp.UIPresentationRewardsThreeEvent e = _event as EventProp.UIPresentationRewardsThreeEvent;
        if (e != null && e.state == 1)
        {
            transform.GetComponent<CanvasGroup>().alpha = 1;
            transform.GetComponent<CanvasGroup >().blocksRaycasts = true;
            
            UIMainProp.Inst.OnClickButton(true);
        }
    }

    private void Click_Rank()
    {
        // Opens the rank panel with "rank" and "end" and hides this one only by its CanvasGroup,
        // so the built items and page state remain until Refresh_Notify restores it.
        UIManager.Show <UITempCampRank>("rank","end");
        transform.GetComponent<CanvasGroup>().alpha = 0;
        transform.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
}
