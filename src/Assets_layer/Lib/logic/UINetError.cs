/*
 * Defines the server error codes and an error dialog that can retry the request. OnShow takes an
 * optional message string and an optional code. Codes ErroCoin, LimitCoin and Failed show only
 * Cancel; any other code shows Confirm and retries automatically. Automatic retries stop after
 * three shows of the same message in a row. Reconnect hides the dialog, shows UINet, and through
 * SeqCallback later hides UINet and calls GetNetAction.
 */
using UnityEngine;
using UnityEngine.UI;

public enum CodeEnum
{
    ///网络错误
    NoNetwork = 400,
    ///参数错误
    ErroParam = 401,
    ///分数错误
    ErroScore = 402,
    ///金币错误
    ErroCoin = 403,
    ///金币限制
    LimitCoin = 404,
    ///错误
    Failed = 405,
}
public class UINetError : UIBase
{
    public override UILayer Layer { get { return UILayer.Net; } }
    private SeqCallback seq;
    private Text errorT;
    public CodeEnum code;
    private Button confirmBtn;
    private Button cancleBtn;
    protected override void OnLoad()
    {
        seq = new SeqCallback();
        errorT = GetComponent<Text>("control/errorT");
        confirmBtn = GetComponent<Button>("control/content/confirmBtn");
        confirmBtn.onClick.AddListener(() => { Reconnect(true); });
        cancleBtn = GetComponent<Button>("control/content/cancelBtn");
        cancleBtn.onClick.AddListener(() =>
        {
            UIManager.Hide<UINetError>();
        });

        GetComponent<MultiText>("control/Title").text = UIMainProp.Inst.GetLanguage(3207);
        GetComponent<MultiText>("control/content/cancelBtn/Text").text = UIMainProp.Inst.GetLanguage(3208);
        GetComponent<MultiText>("control/content/confirmBtn/Text").text = UIMainProp.Inst.GetLanguage(3209);
        base.OnLoad();
    }
    private string netErrorStr;
    private int netErrorNum;
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        code = CodeEnum.NoNetwork;
        if (paramObjects.Length > 0)
        {
            var netErrorStr1 = paramObjects[0] as string;
            // The retry counter resets only when the message changes, so the same message shown
            // four times in a row retries automatically on the first three shows only.
            if (netErrorStr != netErrorStr1)
            {
                netErrorStr = netErrorStr1;
                netErrorNum = 0;
            }
            // Replace removes every "E" in the message, so "E12" is displayed as "12".
            errorT.text = UIMainProp.Inst.GetLanguage((int)LanguageTypes.ReqNum) + netErrorStr.Replace("E", "") + "\n" + UIMainProp.Inst.GetLanguage((int)LanguageTypes.Reconnect);
            if (paramObjects.Length > 1)
            {
                // Convert.ToInt32 accepts an int or a numeric string. A number outside the enum
                // still casts and is treated as retryable.
                code = (CodeEnum)System.Convert.ToInt32(paramObjects[1]);
            }
        }
        // When the device is offline, this text replaces any request message.
        if (Application.internetReachability == NetworkReachability.NotReachable)/// 断网标志 显示
        {
            errorT.text = UIMainProp.Inst.GetLanguage(3207);
        }
        var isConfirmb = true;
        if (code == CodeEnum.ErroCoin || code == CodeEnum.LimitCoin || code == CodeEnum.Failed)
        {
            isConfirmb = false;
        }
        confirmBtn.gameObject.SetActive(isConfirmb);
        cancleBtn.gameObject.SetActive(!isConfirmb);
        SDKManager.inst.BuryThePoint(138);
        if (isConfirmb && netErrorNum < 3)
        {
            netErrorNum++;
            Reconnect(false);// 自动重连
        }
    }
    protected override void OnHide()
    {
        base.OnHide();
        DebugGame.LogError("关闭网络重连界面");
    }
    private void Reconnect(bool _isShow)
    {
        UIManager.Hide<UINetError>();
        if (_isShow)
            UIManager.Show<UINet>("show");
        else
            UIManager.Show<UINet>();
        // SkillSeq runs on the same SeqCallback before GetSeq schedules the callback that hides
        // UINet and retries through GetNetAction.
        seq.SkillSeq();
        seq.GetSeq(2, () =>
        {
            UIManager.Hide<UINet>();
            UIMainProp.Inst.GetNetAction();
        });
    }
}
