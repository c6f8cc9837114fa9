/*
 * Plays the prosperity level-up popup on the net layer. OnShow reads the new level and uses the
 * level's awardType to decide whether it unlocks a system, then prepares either the unlock icon or
 * the award icon. OnFixedUpdate runs a small timed state machine through boolean flags. Half a
 * second in, it reveals the unlock or award effect. After the player's first click (IsHideUI), it
 * either posts the prosperity award and hides the popup about a second later, or clears the
 * effects and broadcasts a RefreshResEvent. OnHide restores what OnShow hid and can schedule the
 * comment prompt.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIProsperityUp : UIBase
{
    Image LevelUpIcon;
    public override UILayer Layer => UILayer.Net;

    /// <summary>
    /// These values match ProsperityProp.Inst.iconIndex, which OnShow casts to this enum, and the
    /// effect/4, effect/5 and effect/6 child names labelled in OnLoad.
    /// </summary>
    public enum UIUnlockType
    {
        LevelSys = 4,
        ChipSys = 5,
        DailySys = 6,
    }
    UIUnlockType uIUnlockType;
    SpriteRenderer lockIcon;
    /// <summary>
    /// True when the current level's awardType is above 3. It picks the unlock path over the award
    /// path in every later step.
    /// </summary>
    bool IsUnlock;
    /// <summary>
    /// These drive the award path: IsShowIcon starts it, IsShowIcontemp makes the award post happen
    /// once, and IshideUI allows the timed hide.
    /// </summary>
    bool IsShowIcon;
    bool IsShowIcontemp;
    bool IshideUI;
    /// <summary>
    /// Shared by the award and unlock branches of OnFixedUpdate. Each branch resets it when its
    /// timed step finishes.
    /// </summary>
    float timer;

    protected override void OnLoad()
    {
        base.OnLoad();
        transform.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            IsHideUI();

        });


        this.GetComponent<Text>("Title").text = UIMainProp.Inst.GetLanguage(10026);
        // The chained assignment gives both txt1 labels the same text.
        this.GetComponent<Text>("lvUp/lvNow/txt1").text = this.GetComponent<Text>("lvUp/lvUpgrade/txt1").text = UIMainProp.Inst.GetLanguage(10025);

        this.GetComponent<Text>("effect/4/txt").text = this.GetComponent<Text>("effect/5/txt").text = this.GetComponent<Text>("effect/6/txt").text = UIMainProp.Inst.GetLanguage(3112);
        this.GetComponent<Text>("clickTxt").text = UIMainProp.Inst.GetLanguage(10003);


        // Cached here because OnShow, OnHide and OnFixedUpdate all toggle these nodes.
        lockIcon = this.GetComponent<SpriteRenderer>("Ueunlock/GameObject/icon");
        lockEffect = this.GetComponent<Transform>("Ueunlock");
        effect = this.GetComponent<Transform>("effect");
        Ueproup = this.GetComponent<Transform>("Ueproup");
        arrow = this.GetComponent<Transform>("arrow");
    }

    Transform lockEffect;
    Transform Ueproup;
    /// <summary>
    /// Records whether OnShow hid the money-growth display, so OnHide restores it only in that
    /// case.
    /// </summary>
    bool IsShowMg;
    /// <summary>
    /// Set when the click comes while GameProp.Inst.isUpdate is false. OnHide then skips
    /// OnClickButton(false), because that click made no OnClickButton(true) call.
    /// </summary>
    bool IsUpdate;
    Transform effect;
    Transform arrow;
    /// <summary>
    /// Makes only the first click after each OnShow count.
    /// </summary>
    bool IsOnceClick;
    bool IsTemp;
    protected override void OnFixedUpdate()
    {
        // timer1 grows on every tick and is reset only when the delayed reveal fires.
        timer1 += Time.deltaTime;
        if (timer1 >= 0.5f && IsUnlockUI1)
        {
            IsUnlockUI1 = false;
            timer1 = 0;
            if (IsUnlock)
            {
                ShowOrHideObj(true);
            }
            else
            {
                Ueproup.gameObject.SetActive(true);
            }
        }
        if (IsShowIcon)
        {
            timer += Time.deltaTime;
            if (!IsShowIcontemp)
            {
                IsShowIcontemp = true;
                IshideUI = true;
                // The table row is read here and captured by the callback, which passes
                // _table.awardNum to UITween_Ueattifly once PostTaskProsperity runs it.
                Prosperity _table = ProsperityReader.Lookup(ProsperityProp.Inst.Level);
                DateHandle.Inst.PostTaskProsperity(ProsperityProp.Inst.Level, () =>
                {
                    DoTweenManager.Inst.UITween_Ueattifly(1, _table.awardNum, 0, 0);
                });
            }
            else if (IshideUI && timer >= 1)
            {
                // Reached on a later tick once timer reaches 1 second. Clearing all three flags
                // leaves the award path idle for the next show.
                UIManager.Hide<UIProsperityUp>();
                timer = 0;
                IshideUI = false;
                IsShowIcontemp = false;
                IsShowIcon = false;
            }
        }
        if (IsUnlockUI)
        {
            timer += Time.deltaTime;

            // IsTemp makes this block run once per show, and OnShow clears it again.
            if (timer > 0.5f && !IsTemp)
            {

                DebugGame.Log("一直走");
                IsTemp = true;
                timer = 0;
                ShowOrHideObj(false);
                arrow.gameObject.SetActive(false);
                effect.gameObject.SetActive(false);
                lockEffect.gameObject.SetActive(false);
                Ueproup.gameObject.SetActive(false);
                // An iconIndex of 7 overrides the unlock type and always sends 36. Otherwise the
                // value depends on the type, and a type outside the enum sends nothing.
                if (ProsperityProp.Inst.iconIndex != 7)
                {
                    DebugGame.Log("uIUnlockType" + uIUnlockType);

                    switch (uIUnlockType)
                    {
                        case UIUnlockType.LevelSys:
                            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(38));//自定义方法传值

                            break;
                        case UIUnlockType.ChipSys:
                            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(39));//自定义方法传值

                            break;
                        case UIUnlockType.DailySys:
                            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(37));//自定义方法传值

                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(36));//自定义方法传值

                }
                IsUnlockUI = false;

            }

        }
    }
    private void IsHideUI()
    {
        if (IsOnceClick)
        {
            IsOnceClick = false;
            IsUpdate = false;
            if (!GameProp.Inst.isUpdate)
            {
                IsUpdate = true;
            }
            else
            {
                UIMainProp.Inst.OnClickButton(true);
            }

            // Picks which branch OnFixedUpdate runs: the award branch for ordinary levels, the
            // unlock branch otherwise.
            if (!IsUnlock)
            {
                IsShowIcon = true;

            }
            else
            {
                IsShowIcon = false;
                IsUnlockUI = true;

            }
        }
    }

    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        // Turns off the hint popup's effect while this popup is open; OnHide turns it back on.
        UIManager.GetTran<UIHintMessage>().Find("effect").gameObject.SetActive(false);

        if (ProsperityProp.Inst.Ueprogress != null)
        {
            ProsperityProp.Inst.Ueprogress.SetActive(false);

        }
        IsOnceClick = true;
        IsShowIcon = false;
        // Shows the level before and after, so Level 5 displays 4 and then 5.
        this.GetComponent<Text>("lvUp/lvNow/txt2").text = (ProsperityProp.Inst.Level - 1).ToString();
        this.GetComponent<Text>("lvUp/lvUpgrade/txt2").text = ProsperityProp.Inst.Level.ToString();

        int _level = ProsperityProp.Inst.Level;
        if (ProsperityReader.Lookup(_level).awardType == 7)
        {
            DebugGame.Log("_level" + _level);
            DebugGame.Log("加载成功是7");
        }

        // An awardType of 7 only adds logging above; any awardType above 3 counts as an unlock.
        IsUnlock = ProsperityReader.Lookup(_level).awardType > 3;
        transform.Find("unlockImg").gameObject.SetActive(false);

        IsTemp = false;

        IsUnlockUI1 = true;

        arrow.gameObject.SetActive(true);
        effect.gameObject.SetActive(true);
        ProsperityProp.Inst.ShowEffect(transform.Find("effect"), _level);

        UIManager.Hide<UIRoom>();
        if (IsUnlock)
        {
            // iconIndex is cast without a range check, so a value outside 4–6 falls through to the
            // default scale of 150.
            uIUnlockType = (UIUnlockType)ProsperityProp.Inst.iconIndex;
            switch (uIUnlockType)
            {
                case UIUnlockType.LevelSys:
                    lockIcon.transform.localScale = new Vector3(200, 200, 200);

                    break;
                case UIUnlockType.ChipSys:
                    lockIcon.transform.localScale = new Vector3(130, 130, 130);

                    break;
                case UIUnlockType.DailySys:
                    lockIcon.transform.localScale = new Vector3(350, 350, 350);

                    break;
                default:
                    lockIcon.transform.localScale = new Vector3(150, 150, 150);
                    break;
            }

            // The unlock icon takes the sprite of the matching effect child, which is then hidden
            // so the icon does not appear twice.
            lockIcon.sprite = transform.Find("effect/" + ProsperityProp.Inst.iconIndex + "/Icon").GetComponent<Image>().sprite;
            transform.Find("effect/" + ProsperityProp.Inst.iconIndex + "/Icon").gameObject.SetActive(false);


        }
        else
        {
            IsShowMg = false;
            if (UIMainProp.Inst.mg.gameObject.activeInHierarchy)
            {
                IsShowMg = true;
                UIMainProp.Inst.HideMoneyGrowth(false);
            }

            transform.Find("effect/" + ProsperityProp.Inst.iconIndex + "/Icon").gameObject.SetActive(true);
        }

    }
    protected override void OnHide()
    {
        if (!IsUpdate)
        {
            UIMainProp.Inst.OnClickButton(false);
        }

        UIManager.GetTran<UIHintMessage>().Find("effect").gameObject.SetActive(true);
        Ueproup.gameObject.SetActive(false);
        lockEffect.gameObject.SetActive(false);
        if (ProsperityProp.Inst.lightVfx != null)
        {
            ProsperityProp.Inst.lightVfx.transform.parent.gameObject.SetActive(false);
        }
        base.OnHide();

        if (IsShowMg)
        {
            UIMainProp.Inst.HideMoneyGrowth(true);
        }
        // The comment prompt comes only after an ordinary level-up to level 6, when hascomment is
        // not 1 and Check_Comment passes. isEnterGuide is set at once, while UIComment opens one
        // second later.
        if (!IsUnlock && ProsperityProp.Inst.Level == 6
            && MapManagerProp.Inst.GetAttribute().hascomment != 1
            && MapManagerProp.Inst.Check_Comment())
        {
            GuideManager.Inst.isEnterGuide = true;
            DoTweenManager.Inst.DelayFunction(1, () =>
            {
                UIManager.Show<UIComment>("prosperity");
            });
        }
        // Runs after every hide, unlock or not, and passes the current level to the shop's unlock
        // check.
        ProsperityProp.Inst.ChangeShow(false);
        ShopManager.Inst.UnlockTrigger(1, ProsperityProp.Inst.Level);
    }
    private void ShowOrHideObj(bool IsShow)
    {
        lockEffect.gameObject.SetActive(IsShow);

    }

    bool IsUnlockUI;
    bool IsUnlockUI1;
    float timer1;

}
