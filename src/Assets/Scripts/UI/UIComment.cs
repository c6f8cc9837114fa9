/*
 * Shows a star-rating popup on the Message layer. Each star calls Click_Evaluate with its index.
 * That method lights the stars up to the chosen one, calls the SDK's Evaluate or EvaluateJump, and
 * sends a bury point picked by the star count and by ischeck5. It then saves hascomment = 1.
 * OnShow appends the _buryPoint tag to hascommentui and saves. OnHide sends a bury event for some
 * tags, clears the guide flag and opens the shop pop-up. After a rating, OnFixedUpdate hides the
 * popup one second after the app has focus again.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIComment : UIBase
{
    /*Title*/
    private UnityEngine.UI.Text timeT;
    /// <summary>
    /// Star count chosen, from 1 to 5; OnShow resets it to 0.
    /// </summary>
    private int clickID;
    /// <summary>
    /// True when OnShow got any parameter. It chooses between the two bury id sets in
    /// Click_Evaluate.
    /// </summary>
    private bool ischeck5;
    private string _buryPoint;
    private bool isEvaluate;

    public override UILayer Layer
    {
        get
        {
            return UILayer.Message;
        }
    }

    protected override void OnLoad()
    {
        //stars
        Transform _starT = transform.Find("MainTab/Main/stars");
        for (int i = 0; i < _starT.childCount; i++)
        {
            // A per-iteration copy, so each lambda keeps its own star index instead of the final
            // value of i.
            int _index = i;
            _starT.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_Evaluate(_index);
            });
        }

        transform.Find("MainTab/Main/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10036) + "\n" + UIMainProp.Inst.GetLanguage(10037);

        //Close
        transform.Find("MainTab/Main/closeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIComment>();
        });


    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // Paired with the Detach in OnHide.
        GlobalNotifier.Attach(EventProp.UICommentEvent.Name, UIComment_EventProp);
    }

    private void Click_Evaluate(int _index)
    {
        DebugGame.Log("check guide Click_Evaluate " + _index.ToString());
        // Lights stars 0 to _index inclusive, e.g. index 2 lights three stars. Stars are never
        // turned back off here.
        for (int i = 0; i <= _index; i++)
        {
            transform.Find("MainTab/Main/stars").GetChild(i).GetChild(0).gameObject.SetActive(true);
        }


        // Any exception from the SDK is rethrown. The flag, the bury point and the save below are
        // then skipped.
        try
        {
            // One to three stars (index 0 to 2) call Evaluate, and four or five call EvaluateJump.
            if (_index < 3)
            {
                SDKManager.Inst.Evaluate();
            }
            else
                SDKManager.Inst.EvaluateJump();
        }
        catch (Exception) { throw;}

        // Arms OnFixedUpdate to close the popup once the app has focus again.
        isEvaluate = true;

        clickID = _index + 1;
        // Example: the third star with ischeck5 true sends 839, and without it 848.
        switch (clickID)
        {
            case 1:
                SDKManager.inst.BuryThePoint(ischeck5 ? 837 : 846);
                break;
            case 2:
                SDKManager.inst.BuryThePoint(ischeck5 ? 838 : 847);
                break;
            case 3:
                SDKManager.inst.BuryThePoint(ischeck5 ? 839 : 848);
                break;
            case 4:
                SDKManager.inst.BuryThePoint(ischeck5 ? 840 : 849);
                break;
            case 5:
                SDKManager.inst.BuryThePoint(ischeck5 ? 841 : 850);
                break;
        }

        MapManagerProp.Inst.GetAttribute().hascomment = 1;
        // Writes the map data so hascomment = 1 is saved.
        MapManagerProp.Inst.WriteMapDateJson();

        DebugGame.Log("check uicomment !!! " + MapManagerProp.Inst.GetAttribute().hascomment.ToString());
    }

    protected override void OnFixedUpdate()
    {
        //防止安卓上因为双应用打开界面导致不消失Bug
        if (isEvaluate)
        {
            if (Application.isFocused)
            {
                DoTweenManager.Inst.DelayFunction(1, () =>
                {
                    UIManager.Hide<UIComment>();
                });

                // Cleared at once, so only one delayed hide is scheduled per rating.
                isEvaluate = false;
            }
        }
    }

    protected override void OnShow(object[] paramObjects)
    {
        if (paramObjects.Length > 0)
        {
            // The first parameter must be a string, or the cast throws. With no parameters,
            // _buryPoint keeps its value from the last show.
            _buryPoint = (string)paramObjects[0];
        }
        // The "uicard" tag skips the OnClickButton toggle here and in OnHide, so the two stay
        // matched.
        if (_buryPoint != "uicard")
        {
            UIMainProp.Inst.OnClickButton(true);
        }
        clickID = 0;
        ischeck5 = paramObjects.Length > 0 ? true : false;
        Debug.Log("Comment " + ischeck5.ToString());

        MapAttribute _mapAttributeData = MapManagerProp.Inst.GetAttribute();
        //如果该章节没有显示过评价界面则会显示 如果起过则表示该章节第二次完成时不会显示评价界面
        _mapAttributeData.hascommentui += _buryPoint + ",";
        MapManagerProp.Inst.WriteMapDateJson();
        
    }

    protected override void OnHide()
    {
        if (_buryPoint != "uicard")
        {
            UIMainProp.Inst.OnClickButton(false);
        }

        GlobalNotifier.Detach(EventProp.UICommentEvent.Name, UIComment_EventProp);

        // Only "checkpoint" and "nextday" send a bury event on hide; other tags send none.
        switch (_buryPoint)
        {
            case "checkpoint":
                SDKManager.inst.BuryThePoint((int)BuryEventID.BurySystemResult.评价未通过弹窗);
                break;
            case "nextday":
                SDKManager.inst.BuryThePoint((int)BuryEventID.BurySystemResult.评价未通过后离开商店);
                break;
        }
        GuideManager.Inst.isEnterGuide= false;
        ShopManager.Inst.OpenPopUpUI();
    }

    private void UIComment_EventProp(NotifyEvent _event)
    {
        var _e = _event as EventProp.UICommentEvent;
        // Plays the tween only on a succeeded UICommentEvent; other events and states are ignored.
        if (_e != null && _e.state == (int)EventProp.Event_Result.Succeed)
        {
            DoTweenManager.Inst.UITween_Ueattifly(1, 200f, 0, 0);
        }
    }
}
