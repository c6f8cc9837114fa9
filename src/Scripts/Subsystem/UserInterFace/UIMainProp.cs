using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMainProp {
    /*
     * 进入的时间， 作为一个标志位，而且是要加上服务器时间的
     * updateTime[0为1s
     * updateTime[1]为5s
     * updateTime[2]...供HUD中其他计时用
     * updateTime[3]为障碍加载计时用
    */
    public float[] updateTime = new float[4];
    public List<MultiText> multiTexts = new List<MultiText>();

    public readonly string Green = "#0dc04c";
    public readonly string red = "#ff0000";

    public static readonly UIMainProp Inst = Singleton<UIMainProp>.Inst;
    public static readonly string Orange = "#ff9541";

    /// <summary>
    /// 界面打开/关闭时通知主界面(Refresh_UIMain2Event 的状态)：3 底栏开关(boolValue)
    /// </summary>
    public static class ClickBtnType
    {
        public const int Chip = 3;
    }
    /// <summary>
    /// 月卡界面通知主界面(Refresh_UIMain2Event 的状态)：3 底栏开关、9 显示钱与钻石、13 隐藏钱与钻石
    /// </summary>
    public static class UIMainRefreshType
    {
        public const int WITHDRAW_COIN = 3;
        public const int EXIT_UIMONTHCARD = 9;
        public const int REFRESH_MONTHCARD = 13;
    }
    /// <summary>
    /// 打开关卡界面(UILevel)的参数：0 关卡页、1 关卡页并打开关卡详情
    /// </summary>
    public enum ButtonStateType
    {
        Click_OpenUILevel = 0,
        Click_OpenLevelInfo = 1,
    }

    public SystemLanguage myLanguage;

    //进入矿洞的运行标志
    public bool isDrop = false;
    //是否是资源更新（IOS），当UI/资源节点在太空堡垒里面
    public Transform mg;
    public bool isResUpdate = false;
    private Image loginAmount;
    private Text loginAccount;
    public bool isUserID = false;

    private Action netAction;

    /// <summary>
    /// 首字母大写，其余小写
    /// </summary>
    /// <returns></returns>
    public string ToFirstUpper(string s)
    {
        return s.Substring(0, 1).ToUpper() + s.Substring(1).ToLower();
    }

    /// <summary>
    /// 替换UI空格距离
    /// </summary>
    /// <returns></returns>
    public string ReplaceSpacing(string s)
    {
        return s.Replace(" ", "\u00A0");  //替换空格
    }

    #region 合成字段



    public string GetLanguage(int _id)
    {
        return GetLanguageStr(_id);
    }

    public string GetLanguage(QuickLanguage _language)
    {
        switch (_language)
        {
            case QuickLanguage.day:
                return GetLanguage(2005);
            case QuickLanguage.hour:
                return GetLanguage(557);
            case QuickLanguage.min:
                return GetLanguage(558);
            case QuickLanguage.second:
                return GetLanguage(559);
            case QuickLanguage.bigHour:
                return GetLanguage(2010);
            case QuickLanguage.bigMin:
                return GetLanguage(2011);
            case QuickLanguage.bigSecond:
                return GetLanguage(2012);
            case QuickLanguage.temp:
                return "*****";
            case QuickLanguage.lv:
                return GetLanguage(252);
            case QuickLanguage.Lv:
                return "Lv";
            default:
                return GetLanguage(0);
        }
    }

    #endregion

    /// <summary>
    /// 查看某条语句（ID查找）
    /// </summary>
    /// <param name="ID">查找ID（>0）</param>
    /// <param name="_Value">链接值</param>
    /// <param name="_foreignLanguageInsert">插入（外国语时插入到语句与链接值的中间）</param>
    /// <param name="_IsChineseValuePro">链接值是否在前面（只有在语句是链接语句时，并且是中国话时）</param>
    /// <param name="_fontsize">是否转变字符的大小</param>
    /// <returns></returns>
    public string GetLanguageStr(int ID, string _Value = "", string _foreignLanguageInsert = "", bool _IsChineseValuePro = false, bool _fontsize = true)
    {
        LangueTxt temp = LangueTxtReader.Lookup(ID);    //读取文本信息(不一定差在精密，但是一定要加快)

        if (temp == null) {
            DebugGame.LogError("Language Error:" + ID); return "Error!!!";
        }

        string mainStr = "";
        float mainSize = 0;

        bool isForeign = GetSystemLanguage(temp, out mainStr, out mainSize);
        if (myLanguage == SystemLanguage.Afrikaans)
        {
            myLanguage = Application.systemLanguage;
        }
        if (mainStr.Contains(" "))
        {
            mainStr = mainStr.Replace(" ", " ");
        }

        if (isForeign)  //国外
        {
            if (_Value != "")       //链接值不为空时（连接2ID）
            {
                if (_IsChineseValuePro)
                {
                    mainStr = mainStr + _foreignLanguageInsert + _Value;
                }
                else
                {
                    mainStr = _Value + _foreignLanguageInsert + mainStr;
                }
            }
        }
        else      //中国
        {
            if (_Value != "")       //链接值不为空时（连接2ID）
            {
                if (_IsChineseValuePro)
                {
                    mainStr = _Value + mainStr;
                }
                else
                {
                    mainStr += _Value;
                }
            }
        }

        if (mainSize != 0 && _fontsize)
            mainStr = "<size=" + (mainSize == -1 ? mainSize : mainSize) + ">" + mainStr + "</size>";//判断是否改变大小
        return mainStr;
    }

    /// <summary>
    /// 查看某条语句（ID查找）
    /// </summary>
    /// <param name="ID">查找ID（>0）</param>
    /// <param name="fontSize">字符大小（-1时使用表中的大小）</param>
    /// <returns></returns>
    public string GetLanguageStr(int ID, bool isAdjustSize, int fontSize = -1)
    {
        LangueTxt temp = LangueTxtReader.Lookup(ID);    //读取文本信息

        if (temp == null)
        {
            DebugGame.LogError("Language Error:" + ID); return "Error!!!";
        }

        string mainStr = "";
        float size = 0;
        GetSystemLanguage(temp, out mainStr, out size);
        if (mainStr.Contains(" "))
        {
            mainStr = mainStr.Replace(" ", " ");
        }

        DebugGame.Log("*** :"+ size);

        if (size != 0)
            mainStr = "<size=" + (fontSize == -1 ? size:fontSize) + "> "+ mainStr + "</size>";//判断是否改变大小
        return mainStr;
    }

    /// <summary>
    /// 查看某条语句，并按字符大小缩放物体
    /// </summary>
    public string GetLanguageStrToy(int _1stId, float _2rdSize, Transform _t)
    {
        LangueTxt temp = LangueTxtReader.Lookup(_1stId);

        if (temp == null)
        {
            DebugGame.LogError("Language Error:" + _1stId); return "Error!!!";
        }

        string mainStr = "";
        float size = 0;
        GetSystemLanguage(temp, out mainStr, out size);
        if (mainStr.Contains(" "))
        {
            mainStr = mainStr.Replace(" ", " ");
        }

        if (size != 0)
        {
            DebugGame.Log(size + "::" + _2rdSize);
            _t.transform.localScale = Vector3.one * (size / _2rdSize);
        }
        return mainStr;
    }

    public void GetmoneyGrowth(Transform moneyGrowth)
    {
        mg = moneyGrowth;
    }

    public void HideMoneyGrowth(bool IsActive)
    {
        mg.gameObject.SetActive(IsActive);
    }

    private bool GetSystemLanguage(LangueTxt _language, out string _mainStr, out float _mainSize)
    {
        bool flag = true;
        switch (myLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                _mainStr = _language.CN;
                _mainSize = _language.CNsize;
                flag = false;
                break;
            case SystemLanguage.Portuguese:
                _mainStr = _language.PT;
                _mainSize = _language.PTsize;
                break;
            case SystemLanguage.Spanish:
                _mainStr = _language.ES;
                _mainSize = _language.ESsize;
                break;
            case SystemLanguage.German:
                _mainStr = _language.DE;
                _mainSize = _language.Desize;
                break;
            case SystemLanguage.French:
                _mainStr = _language.FR;
                _mainSize = _language.Frsize;
                break;
            case SystemLanguage.Japanese:
                _mainStr = _language.JP;
                _mainSize = _language.Jpsize;
                break;
            case SystemLanguage.Korean:
                _mainStr = _language.KR;
                _mainSize = _language.Krsize;
                break;
            default:
                _mainStr = _language.EN;
                _mainSize = _language.ENsize;
                break;
        }
        return flag;
    }

    public void ExpandDescripRect(Transform _module)
    {
        switch (myLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                break;
            case SystemLanguage.Chinese:
                break;
            default: break;
        }
    }

    public void SetBestFit(Transform _text)
    {
        switch (Inst.myLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                break;
            case SystemLanguage.Chinese:
                break;
            default: break;
        }
    }

    /// <summary>
    /// 点击事件开锁/封锁
    /// </summary>
    /// <param name="_isClick"></param>
    public void OnClickButton(bool _isClick)
    {
        DebugGame.Log("点击：" + GameProp.Inst.isUpdate + ":" + _isClick);
        GameProp.Inst.isUpdate = !_isClick;
    }

    /// <summary>
    /// 切换语言
    /// </summary>
    public void Click_SwitchLanguage()
    {
        for (int i = multiTexts.Count - 1; i >= 0; i--)
        {
            MultiText mutiText = multiTexts[i];
            if (mutiText == null)
            {
                multiTexts.Remove(mutiText);
                continue;
            }

            mutiText.text = mutiText.text;
        }
    }

    #region  登录界面

    /// <summary>
    /// sprite
    /// </summary>

    public Image LoginAmount { set { loginAmount = value; } }

    public void LoginAmountProgress(float _progress)
    {
        loginAmount.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1080 + 1080 * _progress, -810);
    }

    /// <summary>
    /// Text
    /// </summary>
    public Text LoginAccount { set { loginAccount = value; } }

    public void LoginAccountText(string _str)
    {

        loginAccount.text = _str;
    }

    #endregion

    /// <summary>
    /// 显示要求语句(内部封装，外部直接调用即可)
    /// </summary>
    /// <param name="_str"></param>
    public void ShowHintText(string _str)
    {
        GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, _str));
    }

    /// <summary>
    /// 注册返回
    /// </summary>
    /// <param name="_ac"></param>
    public void SetNetAction(System.Action _ac)
    {
        netAction = null;
        netAction = _ac;
    }
    /// <summary>
    /// 调用返回
    /// </summary>
    public void GetNetAction()
    {
        netAction?.Invoke();
    }


}
