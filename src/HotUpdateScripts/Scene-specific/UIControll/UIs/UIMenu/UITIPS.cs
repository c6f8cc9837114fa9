/*
 * A message-layer popup that shows a title, a message and cancel/confirm buttons, all taken from a
 * UITIPSMessage passed as the first show parameter. When that message has isABUpdate set, the
 * message text is replaced with a progress string that is refreshed every half second until
 * SubcontractDownProp reports "end", which closes the popup. Showing the popup schedules a delayed
 * UIMainProp.Inst.OnClickButton(true) call. Hiding it calls OnClickButton(false), but only if that
 * delayed call has already run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITIPS : UIBase
{
    public override UILayer Layer => UILayer.Message;
    private UITIPSMessage message;
    private MultiText TitleText;
    private MultiText MessageText;
    Button bgCancelButton;
    private Button CancelButton;
    private Button ConFirmButton;
    private Button ConFirmButtonTwo;

    /// <summary>
    /// Set only when the delayed OnClickButton(true) call actually ran, so OnHide undoes it only in
    /// that case.
    /// </summary>
    private bool hasControlclick;
    /// <summary>
    /// Incremented on every show and every hide, so a delayed callback can tell whether it still
    /// belongs to the current show.
    /// </summary>
    private int showToken;
    public override bool IsDestroyWhenHide => base.IsDestroyWhenHide;

    protected override void OnLoad()
    {
        base.OnLoad();
        TitleText = transform.Find("BG/Title").GetComponent<MultiText>();
        MessageText = transform.Find("BG/main/nornal/MessageText").GetComponent<MultiText>();
        bgCancelButton = transform.Find("back").GetComponent<Button>();
        CancelButton = transform.Find("BG/CancelButton").GetComponent<Button>();
        transform.Find("BG/CancelButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);
        ConFirmButton = transform.Find("BG/ConFirmButton").GetComponent<Button>();
        transform.Find("BG/ConFirmButton/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(406);
        ConFirmButtonTwo = transform.Find("BG/ConFirmButtonTwo").GetComponent<Button>();
        transform.Find("BG/ConFirmButtonTwo/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(406);
    }

    protected override void OnHide()
    {
        base.OnHide();
        DebugGame.Log("提示被关闭");
        gameObject.SetActive(false);
        showToken++;

        if (hasControlclick)
        {
            UIMainProp.Inst.OnClickButton(false);
            hasControlclick = false;
        }
    }

    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);

        int token = ++showToken;
        DoTweenManager.Inst.DelayFunction(0.1f, () =>
        {
            // Example: a show makes the token 1, a hide within 0.1s raises it to 2, and the
            // callback's captured 1 no longer matches, so it does nothing.
            if (token == showToken && GameProp.Inst.isUpdate)
            {
                UIMainProp.Inst.OnClickButton(true);
                hasControlclick = true;
            }
        });

        if (paramObjects != null)
        {
            // Only the first parameter is read, and the 'as' cast yields null if it is not a
            // UITIPSMessage.
            message = paramObjects[0] as UITIPSMessage;
            InitInterfaceInfo();
        }
        // Called right away so the progress text appears before the first throttled fixed-update
        // tick.
        UpdateABShow();
    }
    float updateTime;
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        // updateTime starts at 0, so the first tick refreshes; after that it refreshes at most
        // once every 0.5 seconds.
        if (Time.time > updateTime)
        {
            updateTime = Time.time + 0.5f;
            UpdateABShow();
        }
    }
    private void UpdateABShow()
    {
        if (!message.isABUpdate)
            return;
        if (SubcontractDownProp.Inst.GrtShowStr() == "end")
        {
            SubcontractDownProp.Inst.CloseTips(true);
            UIManager.Hide<UITIPS>();
        }
        else
        {
            MessageText.text = UIMainProp.Inst.GetLanguage(3213) + "\n" + SubcontractDownProp.Inst.GrtShowStr();
        }
    }

    /// <summary>
    /// 根据自己手动输入的参数显示提示界面
    /// </summary>
    private void InitInterfaceInfo()
    {
        TitleText.text = message.titleStr;
        MessageText.text = message.messageStr;
        // The same button instances are reused on every show, so listeners from the previous
        // message must be cleared or they would stack up.
        CancelButton.onClick.RemoveAllListeners();
        ConFirmButton.onClick.RemoveAllListeners();
        ConFirmButtonTwo.onClick.RemoveAllListeners();
        bgCancelButton.onClick.RemoveAllListeners();
        // The caller's action is added before the hiding listener, so it runs first when the
        // button is clicked.
        if (message.cancelAction != null)
        {
            CancelButton.onClick.AddListener(message.cancelAction);
            bgCancelButton.onClick.AddListener(message.cancelAction);
        }
        CancelButton.onClick.AddListener(() =>
        {
            UIManager.Hide<UITIPS>();
   
            SoundManager.Inst.PlayButton(message.cancelSe);
        });

        // For istempcampexitmsg messages, a background click still runs cancelAction if one is
        // set, but does not hide the popup.
        if (!message.istempcampexitmsg)
            bgCancelButton.onClick.AddListener(() =>
            {
                UIManager.Hide<UITIPS>();
          
                SoundManager.Inst.PlayButton(message.cancelSe);
            });
        if (message.conFirmAction != null)
        {
            ConFirmButton.onClick.AddListener(message.conFirmAction);
            ConFirmButtonTwo.onClick.AddListener(message.conFirmAction);
        }
        // The confirm buttons call OnHide directly rather than UIManager.Hide. This deactivates
        // the object and releases the click control.
        ConFirmButton.onClick.AddListener(() =>
        {
            OnHide();
            SoundManager.Inst.PlayButton(message.conFirmSe);
        });
        ConFirmButtonTwo.onClick.AddListener(() =>
        {
            OnHide();
            SoundManager.Inst.PlayButton(message.conFirmSe);
        });
        // When isTwo is set, only the second confirm button is shown, and the cancel and normal
        // confirm buttons are hidden.
        CancelButton.gameObject.SetActive(!message.isTwo);
        ConFirmButton.gameObject.SetActive(!message.isTwo);
        ConFirmButtonTwo.gameObject.SetActive(message.isTwo);
    }
}

/// <summary>
/// Configuration for one UITIPS display, read by InitInterfaceInfo and UpdateABShow.
/// </summary>
public class UITIPSMessage
{
    public string titleStr;
    public string messageStr;
    public UnityAction cancelAction;
    public UnityAction conFirmAction;
    public bool isTwo;
    public SoundEffect cancelSe;
    public SoundEffect conFirmSe;
    public bool istempcampexitmsg = false;
    public bool isABUpdate = false;

    public UITIPSMessage(string titleStr, string messageStr, UnityAction conFirmAction, UnityAction cancelAction = null, bool isTwo = false, SoundEffect cancelSe = SoundEffect.ButtonClick, SoundEffect conFirmSe = SoundEffect.ButtonClick)
    {
        this.titleStr = titleStr;
        this.messageStr = messageStr;
        this.cancelAction = cancelAction;
        this.conFirmAction = conFirmAction;
        this.isTwo = isTwo;
        this.cancelSe = cancelSe;
        this.conFirmSe = conFirmSe;
    }
    /// <summary>
    /// Progress-mode message: empty texts, a single confirm button, and no actions, so confirming
    /// only hides the popup.
    /// </summary>
    public UITIPSMessage(SoundEffect cancelSe = SoundEffect.ButtonClick, SoundEffect conFirmSe = SoundEffect.ButtonClick)
    {
        this.titleStr = "";
        this.messageStr = "";
        this.isTwo = true;
        this.isABUpdate = true;
    }

}
