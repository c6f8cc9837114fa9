/*
 * Drives the settings panel: music and sound-effect switches, the head image and user name,
 * account info, the app version, and the button that binds a Google account. OnLoad wires every
 * listener once and caches the controls. OnShow refreshes the head and the switch states without
 * animation. A switch click flips its SoundManager flag first, then animates the knob from the new
 * state. While the panel is attached it listens for head updates, and OnHide removes that
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : UIBase
{
    /// <summary>
    /// Each switch transform needs "on" and "off" children, each with an "Image" child, and a
    /// Button component; OpenSwitch relies on all of these.
    /// </summary>
    private Transform sound;
    private Transform soundEffect;
    private Button bangdingBtn;
    private Image headImage;
    private MultiText username;
    public override UILayer Layer => UILayer.Message;
    protected override void OnLoad()
    {
        base.OnLoad();
        GetComponent<Button>("background").onClick.AddListener(() => { UIManager.Hide<UISetting>(); });
        //音乐监听
        sound = transform.Find("control/Music/sound/Button");
        sound.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The flag is toggled before it is read, so the animation and the analytics point use
            // the new state: 897 when music is now on, 898 when off.
            SoundManager.Inst.IsMusicClick();
            OpenSwitch(sound, SoundManager.Inst.IsMusic);
            SDKManager.inst.BuryThePoint(SoundManager.Inst.IsMusic ? 897 : 898);
        });
        //音效监听
        soundEffect = transform.Find("control/Music/effect/Button");
        soundEffect.GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.IsSoundEffectClick();
            OpenSwitch(soundEffect, SoundManager.Inst.IsSoundEffect);
            // Same pattern for effects: 895 when now on, 896 when off.
            SDKManager.inst.BuryThePoint(SoundManager.Inst.IsSoundEffect ? 895 : 896);
        });
        //头像控件
        headImage = GetComponent<Image>("control/HeadFrame/HeadImage");
        //用户昵称
        username = GetComponent<MultiText>("control/HeadFrame/UserName");
        //账户信息
        GetComponent<Text>("control/AccountInfoT").text = DateHandle.Inst.dataAccount;
        GetComponent<Text>("control/VersionNumberT").text = Application.version;
        //点击打开选择头像界面
        GetComponent<Button>("ChangeHeadButton").onClick.AddListener(() => { UIManager.Show<UIHead>(); });

        //是否显示头像
        if (!UIProp.Inst.IsCurrentVersion)
        {
            // This branch runs only when IsCurrentVersion is false, so both calls hide the
            // change-head button and the head frame, the parent of the head image.
            GetComponent<Button>("ChangeHeadButton").gameObject.SetActive(UIProp.Inst.IsCurrentVersion);
            headImage.transform.parent.gameObject.SetActive(UIProp.Inst.IsCurrentVersion);
        }

        //绑定谷歌账号按钮
        bangdingBtn = GetComponent<Button>("control/Account/Button");
        //判断绑定账号
        var isBind = string.IsNullOrEmpty(ReadWrite.Inst.UserID.Read(false)) && !UIMainProp.Inst.isUserID;
        bangdingBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(isBind ? 3211 : 3212);
        bangdingBtn.interactable = isBind;
        bangdingBtn.onClick.AddListener(() =>
        {
            // The Google Play login must succeed before the binding request is posted. The binding
            // callback then disables the button and switches its text to 3212. A login failure is
            // only logged.
            SDKManager.inst.GooglePlayLogin(() =>
              {
                  //点击绑定账号
                  DateHandle.Inst.PostUserAccountBanding(new CallBack(() =>
                  {
                      bangdingBtn.interactable = false;
                      bangdingBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3212);
                  }));
              }, () =>
              {
                  Debug.Log("google login error");
              });
            //点击账户多云绑定
            SDKManager.inst.BuryThePoint(899);
        });
        //加载国际化
        LoadText();
    }
    protected override void OnShow(object[] paramObjects)
    {
        // Paired with OnClickButton(false) in OnHide.
        UIMainProp.Inst.OnClickButton(true);
        headImage.sprite = HeadProp.Inst.headSpriteDic[HeadProp.Inst.headImageIndex];
        username.text = HeadProp.Inst.UserName;
        ShowRefresh();
    }
    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        //更新头像
        GlobalNotifier.Attach(EventProp.UIHeadUpdate.Name, RefreshHeadImage);
    }
    private void RefreshHeadImage(NotifyEvent notifyEvent)
    {
        // Only state 1 refreshes the head image and name; other states are ignored.
        if ((notifyEvent as EventProp.UIHeadUpdate).state == 1)
        {
            DebugGame.Log("HeadProp.Inst.headImageIndex" + HeadProp.Inst.headImageIndex);
            headImage.sprite = HeadProp.Inst.headSpriteDic[HeadProp.Inst.headImageIndex];
            username.text = HeadProp.Inst.UserName;
        }
    }
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        //解绑监听
        GlobalNotifier.Detach(EventProp.UIHeadUpdate.Name, RefreshHeadImage);
    }

    protected override void OnFixedUpdate() { base.OnFixedUpdate(); }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void ShowRefresh()
    {
        // Passing true sets the on/off visibility with no knob animation, so the panel opens
        // showing the current state.
        OpenSwitch(sound, SoundManager.Inst.IsMusic, true);
        OpenSwitch(soundEffect, SoundManager.Inst.IsSoundEffect, true);
    }
    /// <summary>
    /// 音乐音效的开关
    /// </summary>
    private void OpenSwitch(Transform _tran, bool _isOpen, bool _isStart = false)
    {
        _tran.Find("on").gameObject.SetActive(_isOpen);
        _tran.Find("off").gameObject.SetActive(!_isOpen);
        if (_isStart)
            return;
        Transform onPos = _tran.Find("on/Image");
        Vector3 onV = onPos.position;
        Transform offPos = _tran.Find("off/Image");
        Vector3 offV = offPos.position;
        // The button stays disabled until the tween's completion callback re-enables it, so
        // repeated clicks cannot start overlapping tweens.
        _tran.GetComponent<Button>().enabled = false;
        float tTime = 0.13f;
        if (_isOpen)
        {
            onPos.position = offV;
            DoTweenManager.Inst.UITranMove(onPos, onV, tTime, () => { _tran.GetComponent<Button>().enabled = true; });
        }
        else
        {
            offPos.position = onV;
            DoTweenManager.Inst.UITranMove(offPos, offV, tTime, () => { _tran.GetComponent<Button>().enabled = true; });
        }
    }
    /// <summary>
    /// 设置界面的加载语言
    /// </summary>
    private void LoadText()
    {
        // Language IDs 3200 to 3203 fill the title, music, effect and account labels; music and
        // effect use 3202 and 3201 respectively.
        GetComponent<MultiText>("control/Title").text = UIMainProp.Inst.GetLanguage(3200);
        GetComponent<MultiText>("control/Music/sound/Text").text = UIMainProp.Inst.GetLanguage(3202);
        GetComponent<MultiText>("control/Music/effect/Text").text = UIMainProp.Inst.GetLanguage(3201);
        GetComponent<MultiText>("control/Account/Text").text = UIMainProp.Inst.GetLanguage(3203);
    }
}
