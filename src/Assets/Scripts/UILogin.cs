/*
 * Runs the loading screen: a progress bar, the version label and a tip line that changes every
 * five seconds. Showing it with any parameter marks a login timeout, where the bar fills over one
 * second and then the screen closes itself. On hide, a normal login starts the sound manager, and
 * a timeout opens UIWelcome instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILogin : UIBase
{
    private bool isLogin = true;

    public override UILayer Layer
    {
        get
        {
            return UILayer.Loading;
        }
    }

    protected override void OnLoad()
    {
        UIMainProp.Inst.LoginAmount = this.GetComponent<Image>("amount");
        UIMainProp.Inst.LoginAccount = this.GetComponent<Text>("messing/account");
        this.GetComponent<Text>("messing/VersionNumber").text = Application.version;
        this.GetComponent<Text>("showTxt").GetComponent<Text>().text = "";
        showTabTxt = this.GetComponent<Text>("showTabTxt").GetComponent<Text>();

        GameProp.Inst.isLoginShow = true;
    }

    float openTime;
    protected override void OnShow(object[] paramObjects)
    {
        openTime = Time.time;
        // Any parameter at all switches the screen to the timeout path.
        if (paramObjects.Length > 0)
        {
            //关闭方法带值表明为登陆超时
            isLogin = false;
            UIMainProp.Inst.LoginAmountProgress(0.0f);
        }
        GetShowTabTxt();
    }


    protected override void OnFixedUpdate()
    {
        if (!isLogin)
        {
            // In timeout mode the bar tracks elapsed seconds from 0 to 1, then the screen hides.
            float _time = Time.time - openTime;
            if (_time > 1.0f)
            {
                UIManager.Hide<UILogin>();
            }
            else
            {
                UIMainProp.Inst.LoginAmountProgress(_time);
            }
        }

        // tabTime is pushed five seconds ahead on each refresh, which paces the tip rotation.
        if (Time.time > tabTime)
        {
            GetShowTabTxt();
        }
    }

    private void GetShowTabTxt()
    {
        tabTime = Time.time + 5;
        // The integer Random.Range excludes its maximum, so tips 11500 to 11504 are picked.
        showTabTxt.text = ReadText(Random.Range(11500, 11505));
    }
    private Text showTabTxt;

    private string ReadText(int _id)
    {
        // Reloaded on each call. Records are split by '#' and fields by '&', with the id in field
        // 0 and the text in field 2.
        string[] _str = Resources.Load<TextAsset>("longinText").text.Split('#');
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // With no network, tip 3207 replaces the random one.
            _id = 3207;
        }
        for (int i = 0; i < _str.Length; i++)
        {
            string[] _strs = _str[i].Split('&');
            if (_strs[0] == _id.ToString())
            {
                SystemLanguage language = Application.systemLanguage;
                return _strs[2];
            }
        }
        return "";
    }

    protected override void OnHide()
    {
        if (isLogin)
        {
            SoundManager.Inst.Start();
        }
        else
        {
            UIManager.Show<UIWelcome>();
        }
        
        GameProp.Inst.isLoginShow = false;

        base.OnHide();
    }

    float tabTime;
}
