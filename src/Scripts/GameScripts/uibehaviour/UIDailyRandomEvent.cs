/*
 * A message-layer popup for a daily-paper random event: it shows the event text with two reply
 * buttons, then the chosen reply with a reward preview, and applies that reward when the reward
 * button is pressed. OnShow takes a LogItemData and an optional AIHuman; SetInterfaceInfo looks up
 * the event row and binds both buttons, randomly swapping which option sits on which button.
 * OptionClick stores the chosen option in replyIndex, and ReceiveRewardClick reads it together
 * with the cached event row, so a reply must be picked before the reward is claimed. Text ID
 * fields are '/'-separated lists indexed by the log item's eventType.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UIDailyRandomEvent : UIBase
{
    public override UILayer Layer => UILayer.Message;

    MultiText main_desc;

    Transform main_choice1;
    MultiText main_choice1R;

    Transform main_choice2;
    MultiText main_choice2R;

    Transform reward;
    Image reward_icon;
    MultiText reward_value;

    Transform maintab;

    LogItemData logItemData;
    AIHuman ai;

    DailyPaperRandomEvent DailyPaperRandomEvent;

    /// <summary>
    /// Holds 1 or 2 for the picked option and is reset to 0 on each show; ReceiveRewardClick treats
    /// any value other than 1 as option two.
    /// </summary>
    int replyIndex = 0;
    protected override void OnLoad()
    {
        transform.Find("MainTab/Main/top/title").GetComponent<MultiText>().text = (UIMainProp.Inst.GetLanguage(7506));
        main_desc = transform.Find("MainTab/Main/top/backbags/Scroll View/Viewport/Content/mainText").GetComponent<MultiText>();

        main_choice1 = transform.Find("MainTab/Main/back/choice");
        main_choice1R = main_choice1.Find("text").GetComponent<MultiText>();

        main_choice2 = transform.Find("MainTab/Main/back/choiceTwo");
        main_choice2R = main_choice2.Find("text").GetComponent<MultiText>();
        // SetInterfaceInfo later removes all listeners from this button and rebinds it, so this
        // listener is replaced whenever event data arrives.
        main_choice2.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            OptionClick(2);
        });

        reward = transform.Find("MainTab/Main/back/reward");
        reward.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ReceiveRewardClick();
        });
        reward.Find("text").GetComponent<MultiText>().text = (UIMainProp.Inst.GetLanguage(560));
        reward_icon = reward.Find("reward/icon").GetComponent<Image>();
        reward_value = reward.Find("reward/value").GetComponent<MultiText>();

        maintab = transform.Find("MainTab");
    }

    protected override void OnFixedUpdate()
    {
        
    }

    protected override void OnShow(object[] paramObjects)
    {
        // Paired with OnClickButton(false) in OnHide.
        UIMainProp.Inst.OnClickButton(true);
        reward.gameObject.SetActive(false);
        main_choice1.gameObject.SetActive(true);
        main_choice2.gameObject.SetActive(true);

        replyIndex = 0;
        logItemData = null;
        ai = null;
        // Index 0 is required, otherwise the popup hides itself; index 1 is optional, and without
        // it attribute rewards cannot be applied.
        if (paramObjects != null && paramObjects.Length >= 1 && paramObjects[0] != null)
        {
            logItemData = paramObjects[0] as LogItemData;
            if (paramObjects.Length >= 2 && paramObjects[1]!=null)
            {
                ai = paramObjects[1] as AIHuman;
            }

            SetInterfaceInfo();
        }
        else
        {
            UIManager.Hide<UIDailyRandomEvent>();
        }
    }

    private void SetInterfaceInfo()
    {
        DailyPaperRandomEvent = DailyPaperRandomEventReader.Lookup(logItemData.eventID);

        int eventTyep = logItemData.eventType;

        // Picks the eventType-th ID, e.g. "7601/7602/7603" with eventType 1 gives 7602, then fills
        // {0} in that language string with the log item's name.
        string desc = string.Format( UIMainProp.Inst.GetLanguage(int.Parse(DailyPaperRandomEvent.RandomEventTextIDs.Split(new char[] { '/' })[eventTyep])), logItemData.name);

        // Random.Range with ints excludes the max, so values 0..499 of 0..999 swap the options,
        // about half the time.
        bool isRandom = Random.Range(0, 1000) < 500 ? true : false;

        string textOne = isRandom == true ? DailyPaperRandomEvent.OptionTwoTextIDs : DailyPaperRandomEvent.OptionOneTextIDs;

        string textOneR = UIMainProp.Inst.GetLanguage(int.Parse(textOne.Split(new char[] { '/' })[eventTyep]));

        // oneIndex is the real option behind the first button, so the reward follows the option,
        // not the button position.
        int oneIndex = isRandom == true ? 2 : 1;

        // Clearing first keeps repeated shows from stacking listeners that would call OptionClick
        // several times.
        main_choice1.GetComponent<Button>().onClick.RemoveAllListeners();
        main_choice1.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            OptionClick(oneIndex);
        });

        string textTwo = isRandom == true ? DailyPaperRandomEvent.OptionOneTextIDs : DailyPaperRandomEvent.OptionTwoTextIDs;
        string textTwoR = UIMainProp.Inst.GetLanguage( int.Parse(textTwo.Split(new char[] { '/' })[eventTyep]));

        int twoIndex = isRandom == true ? 1 : 2;

        main_choice2.GetComponent<Button>().onClick.RemoveAllListeners();
        main_choice2.GetComponent<Button>().onClick.AddListener(delegate
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            OptionClick(twoIndex);
        });

        main_desc.text = desc;
        main_choice1R.text = textOneR;
        main_choice2R.text = textTwoR;

        
        reward.gameObject.SetActive(false);
        main_choice1.gameObject.SetActive(true);
        main_choice2.gameObject.SetActive(true);
    }

    private void OptionClick(int index)
    {
        replyIndex = index;
        bool isOne = index == 1 ? true : false;
        // Reward type and value come from the chosen option; type 5 is scaled by profit per
        // minute, types 1 to 4 adjust the AI's attributes.
        int type = index == 1 ? DailyPaperRandomEvent.RewardType1 : DailyPaperRandomEvent.RewardType2;
        float text = isOne==true ? DailyPaperRandomEvent.RewardValue1 : DailyPaperRandomEvent.RewardValue2;
        //þ»ÀÖ¶É²ðÓûÎå¹ß
        string textR = isOne == true ? DailyPaperRandomEvent.ReplyOneTextIDs : DailyPaperRandomEvent.ReplyTwoTextIDs;

        main_desc.text = UIMainProp.Inst.GetLanguage(int.Parse(textR.Split(new char[] { '/' })[logItemData.eventType]));
        reward_icon.sprite = DailyPaperManager.Inst.GetSprite_AttrIconWithType(type);
        // For type 5 the shown amount is profit per minute times the value, truncated, e.g. 120 ×
        // 2.5 gives "300"; other types show the raw value.
        reward_value.text = type == 5? ((int)(MapManagerProp.Inst.GetProfitPerMinutes() * text)).ToString() + "" : text.ToString();

        reward.gameObject.SetActive(true);
        main_choice1.gameObject.SetActive(false);
        main_choice2.gameObject.SetActive(false);
    }

    private void ReceiveRewardClick()
    {
        // The popup hides first, but the cached event row, logItemData and reward_icon are still
        // used below.
        UIManager.Hide<UIDailyRandomEvent>();

        bool isOne = replyIndex == 1 ? true : false;
        int type = isOne == true ? DailyPaperRandomEvent.RewardType1 : DailyPaperRandomEvent.RewardType2;
        float text = isOne == true ? DailyPaperRandomEvent.RewardValue1 : DailyPaperRandomEvent.RewardValue2;

        RandomEventManager.RewardType_RandomEvent rewardType = RandomEventManager.RewardType_RandomEvent.none;

        if (type == 5)
        {
            // Same formula as the preview in OptionClick, so the granted amount matches what was
            // displayed.
            int gems = (int)(MapManagerProp.Inst.GetProfitPerMinutes() * text);
            MapManagerProp.Inst.ControlMapResources(gems, true);
            DoTweenManager.Inst.UITween_Ueattifly(0, gems ,0);
        }
        else
        {
            // With no AI or one that has exited, a tip message is shown, no attribute changes and
            // rewardType stays none.
            if (ai == null|| ai.IsExit == true)
            {
                UITIPSMessage uIConfirm = new UITIPSMessage(UIMainProp.Inst.GetLanguage(404), UIMainProp.Inst.GetLanguage(10023), null, null, true, SoundEffect.ButtonClick, SoundEffect.ButtonClick);
                UIManager.Show<UITIPS>(uIConfirm);
            }
            else
            {
                // Types outside 1 to 4 change nothing and leave rewardType as none.
                switch (type)
                {
                    case 1:
                        ai.MoodControl(text, true);
                        rewardType = RandomEventManager.RewardType_RandomEvent.mood;
                        break;
                    case 2:
                        ai.FeedDegreeControl(text, true);
                        rewardType = RandomEventManager.RewardType_RandomEvent.foodness;
                        break;
                    case 3:
                        ai.HealthControl(text, true);
                        rewardType = RandomEventManager.RewardType_RandomEvent.cleaningness;
                        break;
                    case 4:
                        ai.FitnessControl(text, true);
                        rewardType = RandomEventManager.RewardType_RandomEvent.health;
                        break;
                }
            }
            // The icon fly tween runs only for positive values, from the reward icon to the camp
            // button in UIMain2.
            if (text>0)
            {
                DoTweenManager.Inst.UITween_ExGet(RandomEventManager.Inst.GetSprite_AttrIconWithType((int)rewardType), reward_icon.GetComponent<RectTransform>(), UIManager.GetTran<UIMain2>("Main/Bottom/selectButton/CampBtn").GetComponent<RectTransform>());
            }
        }
        
        // Reached on every claim path, including when no attribute could be applied.
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type5, 1, 0);
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type5, 1, 1);

        // The log item is marked complete and daily paper data saved regardless of which reward
        // branch ran.
        logItemData.isComplete = true;
        DailyPaperManager.Inst.SaveData(1);
    }


    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
    }
}
