/*
 * Shows a chain of gift rewards in a scrolling list, where only the next unclaimed step can be
 * bought or taken for free. OnLoad binds each child row's buy button and fills every row from
 * ShopSnake data, offsetting the row's numeric name by the player's Snakehead. A click either
 * posts a free receive, or requests an order number and then posts a purchase; both routes end in
 * PostSnake_receive_callback, which marks the remembered row as claimed. A UISnakeGiftEvent with
 * state 1 then calls PlayTween, which unlocks the next row or, for the row named "3", starts a
 * slide animation that blocks further clicks.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISnakeGift : UIBase
{
    private MultiText timerText;

    /// <summary>
    /// Parent of the row objects; each child's name is a number used to derive its step id.
    /// </summary>
    Transform snake_content;
    MultiText snake_timer;
    public override UILayer Layer
    {
        get
        {
            return UILayer.Message;
        }
    }

    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);

        // The matching Detach happens in OnHide.
        GlobalNotifier.Attach(EventProp.UISnakeGiftEvent.Name, Refresh_Notify);

    }

    protected override void OnLoad()
    {
        base.OnLoad();
        transform.Find("main/text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13850);

        snake_content = transform.Find("main/bag/Viewport/Content");
        // Each lambda captures its own per-iteration _snakeobj, so every button reports its own
        // row.
        for (int i = 0; i < snake_content.childCount; i++)
        {
            Transform _snakeobj = snake_content.GetChild(i);
            _snakeobj.Find("buybtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                Click_Buybtn(_snakeobj);
            });
        }

        transform.Find("main/exitbtnback/exitbtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UISnakeGift>();
        });

        transform.GetComponent<Button>().onClick.AddListener(() => { UIManager.Hide<UISnakeGift>(); });

        snake_timer = transform.Find("main/timer/timerbag/timetext").GetComponent<MultiText>();

        // Rows are filled once here; later changes come from the receive callback and PlayTween
        // toggling single objects.
        Refresh_GiftBag();
    }
    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        UIMainProp.Inst.OnClickButton(true);
        SDKManager.inst.BuryThePoint(1251);
    }


    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        if (!ShopProp.Inst.IsSnakeClosed)
        {
            // Only the magnitude of the remaining time is shown, so a negative value displays as
            // positive; once the shop reports the gift closed, the panel hides itself on the next
            // fixed update.
            snake_timer.text = PublicFunction.GetTimeStr_NoSecond(Math.Abs(ShopProp.Inst.GetSnakeRemainTime()));
        }
        else
        {
            UIManager.Hide<UISnakeGift>();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIMainProp.Inst.OnClickButton(false);
        GlobalNotifier.Detach(EventProp.UISnakeGiftEvent.Name, Refresh_Notify);
        // Closing raises the resource refresh only when SnakeProgress is exactly 24.
        if (ShopProp.Inst.SnakeProgress == 24)
        {
            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(40));
        }
    }

    private void Refresh_GiftBag()
    {
        for (int i = 0; i < snake_content.childCount; i++)
        {
            Transform _snakeobj = snake_content.GetChild(i);
            // The step id is the row name plus Snakehead, with the offset capped at 19: row "3"
            // with Snakehead 5 gives id 8, and with Snakehead 25 gives 3 + 19 = 22. Click_Buybtn
            // repeats this formula, so the two must change together.
            int _nextid = int.Parse(_snakeobj.name) + (ShopProp.Inst.Snakehead >= 20 ? 19 : ShopProp.Inst.Snakehead);
            Refresh_SingleSnake(_nextid, _snakeobj);
        }
    }

    private void Refresh_SingleSnake(int _id, Transform _snakeobj)
    {
        ShopSnake _shopsnake = ShopSnakeReader.Lookup(_id);
        // A step counts as claimed when its id is at or below SnakeProgress.
        bool _hadget = _id <= ShopProp.Inst.SnakeProgress;

        // Both the normal and gray icons get the same sprite; the gray one is shown only once the
        // step is claimed.
        _snakeobj.Find("icon").GetComponent<Image>().sprite = _snakeobj.Find("icon_gray").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, Switch_IconId(_shopsnake.AwardType));
        // Award type 2 gets a "min" suffix after its amount.
        _snakeobj.Find("num").GetComponent<MultiText>().text = _shopsnake.AwardNum.ToString() + (_shopsnake.AwardType == 2 ? "min" : "");

        // A price of "0" shows localized text 6203 instead of a dollar price.
        _snakeobj.Find("buybtn/buybtnbag/text").GetComponent<MultiText>().text = _shopsnake.Price == "0" ? UIMainProp.Inst.GetLanguage(6203) : _shopsnake.Price + "$";
        _snakeobj.Find("icon_gray").gameObject.SetActive(_hadget);
        _snakeobj.Find("back2").gameObject.SetActive(_hadget);
        _snakeobj.Find("ylq").gameObject.SetActive(_hadget);
        _snakeobj.Find("buybtn").GetComponent<Button>().interactable = !_hadget;
        // Only the step right after the progress is open: with SnakeProgress 7, ids up to 7 are
        // claimed, id 8 is unlocked, and id 9 onward show the lock.
        bool isshowlock = !_hadget && _id != ShopProp.Inst.SnakeProgress + 1;
        _snakeobj.Find("buybtn/buybtnbag/lock").gameObject.SetActive(isshowlock);
    }

    /// <summary>
    /// Row of the last accepted click; the receive callback and PlayTween both act on it.
    /// </summary>
    Transform curClickT;
    private void Click_Buybtn(Transform _t)
    {
        // Clicks are ignored while the slide animation flagged in PlayTween is running.
        if (ShopProp.Inst.IsSnakeTweenStart) return;
        int _id = int.Parse(_t.name) + (ShopProp.Inst.Snakehead >= 20 ? 19 : ShopProp.Inst.Snakehead);
        DebugGame.Log("check snake Click_Buybtn " + _id + " : " + _t.name + " : " + ShopProp.Inst.Snakehead + " : " + ShopProp.Inst.SnakeProgress);
        // Any step other than SnakeProgress + 1 only shows hint 13851.
        if (_id != ShopProp.Inst.SnakeProgress + 1)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(13851)));
            return;
        }
        curClickT = _t;
        // The free path is chosen by comparing the button label to "FREE"; it posts the receive
        // and returns, so the telemetry switch below runs only for the paid path.
        if (curClickT.Find("buybtn/buybtnbag/text").GetComponent<MultiText>().text == "FREE")
        {
            DateHandle.Inst.PostSnake_receive(_id, PostSnake_receive_callback);
            return;
        }
        else
        {
            // The paid path first requests an order number for the shop id from Get_SankeShopId;
            // PostSnake_receive_ordercallback then posts the purchase.
            ShopProp.Inst.GetOrderNum(Get_SankeShopId(_id), PostSnake_receive_ordercallback);
        }
        // Steps 4, 8, 12, 16 and 20 each record their own telemetry point on click.
        switch (_id)
        {
            case 4:
                SDKManager.inst.BuryThePoint(1252);
                break;
            case 8:
                SDKManager.inst.BuryThePoint(1253);
                break;
            case 12:
                SDKManager.inst.BuryThePoint(1254);
                break;
            case 16:
                SDKManager.inst.BuryThePoint(1255);
                break;
            case 20:
                SDKManager.inst.BuryThePoint(1256);
                break;
        }
    }

    private void PostSnake_receive_ordercallback(string _ordernum, string _paydata)
    {
        DateHandle.Inst.PostSnake_buy(_ordernum, _paydata, PostSnake_receive_callback);
    }

    private void PostSnake_receive_callback(CS.LevelGiftCard[] levelGiftCards, CS.TChipData[] chipdata)
    {
        // With no remembered row nothing happens, including the reward handoff to ShopProp.
        if (curClickT != null)
        {
            ShopProp.Inst.Set_PresentationRewardsTwo_Snake(levelGiftCards, chipdata);

            curClickT.Find("back2").gameObject.SetActive(true);
            curClickT.Find("ylq").gameObject.SetActive(true);
            curClickT.Find("buybtn/buybtnbag/lock").gameObject.SetActive(false);

            curClickT.Find("icon_gray").gameObject.SetActive(true);
            curClickT.Find("buybtn").GetComponent<Button>().interactable = false;

            // Telemetry is skipped when SnakeProgress is -1 or 0; otherwise the point is 1262 +
            // progress - 1, so progress 5 records 1266, and the list-based call covers the steps 4
            // through 20.
            if (ShopProp.Inst.SnakeProgress != -1 && ShopProp.Inst.SnakeProgress != 0)
            {
                SDKManager.inst.BuryThePoint(1262 + (ShopProp.Inst.SnakeProgress - 1));

                List<int> _limitPro = new List<int> { 4, 8, 12, 16, 20 };
                List<int> _otherBury = new List<int> { 1257, 1258, 1259, 1260, 1261 };
                SDKManager.inst.BuryThePoint(ShopProp.Inst.SnakeProgress, _limitPro, _otherBury);
            }

        }
    }

    public void PlayTween()
    {
        // Unless the clicked row is named "3" and progress is not 22, this only clears the lock on
        // the row named one higher, so row "2" unlocks row "3"; when no such row exists, nothing
        // is changed.
        if (curClickT.transform.name != "3" || ShopProp.Inst.SnakeProgress == 22)
        {
            Transform _nextSnake = snake_content.Find((int.Parse(curClickT.name) + 1).ToString());
            if (_nextSnake != null)
            {
                _nextSnake.Find("buybtn/buybtnbag/lock").gameObject.SetActive(false);
            }
            return;
        }
        ShopProp.Inst.SnakeReplayTime = 0;

        DebugGame.Log("check snake " + ShopProp.Inst.SnakeProgress + " : " + ShopProp.Inst.Snakehead);
        // Set before the tween starts so that Click_Buybtn ignores input while it runs.
        ShopProp.Inst.IsSnakeTweenStart = true;

        // Rows named "0" through "5" must all exist under snake_content, or Find returns null and
        // the GetComponent call throws.
        DoTweenManager.Inst.UITween_SnakeGiftMove(snake_content.Find("0").GetComponent<RectTransform>(),
                                                  snake_content.Find("1").GetComponent<RectTransform>(), snake_content.Find("2").GetComponent<RectTransform>(),
                                                  snake_content.Find("3").GetComponent<RectTransform>(), snake_content.Find("4").GetComponent<RectTransform>(),
                                                  snake_content.Find("5").GetComponent<RectTransform>());

    }

    private void Refresh_Notify(NotifyEvent notifyEvent)
    {
        var myEvent = notifyEvent as EventProp.UISnakeGiftEvent;
        // Only state 1 triggers the animation; other states and other event types are ignored.
        if (myEvent != null && myEvent.state == 1)
        {
            PlayTween();
        }
    }

    /// <summary>
    /// Maps the step ids 4 through 20 to shop ids; any other id logs an error and returns 0.
    /// </summary>
    private int Get_SankeShopId(int _id)
    {
        switch (_id)
        {
            case 4:
                return 64;
            case 8:
                return 65;
            case 12:
                return 66;
            case 16:
                return 67;
            case 20:
                return 68;
        }
        DebugGame.LogError("Error:Snake:There is no shopid with this id" + _id);
        return 0;
    }

    /// <summary>
    /// Translates an award type to a TempPropObjIcon sprite index; unlisted types pass through
    /// unchanged, so 7 stays 7 while 1 becomes 2.
    /// </summary>
    private int Switch_IconId(int _id)
    {
        switch (_id)
        {
            case 1: return 2;
            case 2: return 1;
            case 3: return 14;
            case 4: return 13;
            case 5: return 9;
            case 12: return 4;
            case 13: return 5;
            case 16: return 12;
        }
        return _id;
    }
}
