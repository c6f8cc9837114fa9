/*
 * Lets the player choose between two sets of game data for one account, the data on this device
 * and the data returned by the server. OnShow needs a JSON string as its first parameter. It
 * parses that string, fills one row with local values and one with remote values, and keeps the
 * remote facility ID. ClickGetBtn passes a facility ID to PostUserLogin. When the local data is
 * kept, the panel just hides. When the cloud data is chosen, all stored data is cleared except the
 * login credentials, and the game quits.
 */
using UnityEngine;
using UnityEngine.UI;
using static EventProp;
using CS;
public class UISelectAccount : UIBase
{
    /// <summary>
    /// Set from the remote data in OnShow; ClickGetBtn overwrites it with the local device ID when
    /// the cloud data is chosen.
    /// </summary>
    private string facilityId;
    public override UILayer Layer => UILayer.Message;

    protected override void OnLoad()
    {
        GetComponent<MultiText>("Title").text = UIMainProp.Inst.GetLanguage(3214);
        GetComponent<MultiText>("getBtn1/Text").text = UIMainProp.Inst.GetLanguage(3215);
        GetComponent<MultiText>("getBtn2/Text").text = UIMainProp.Inst.GetLanguage(3216);

        GetComponent<Button>("getBtn1").onClick.AddListener(() => { ClickGetBtn(true); });
        GetComponent<Button>("getBtn2").onClick.AddListener(() => { ClickGetBtn(false); });
    }
    protected override void OnShow(object[] paramObjects)
    {
        // With no parameters there is nothing to compare, so the panel hides itself at once.
        if (paramObjects.Length == 0)
        {
            UIManager.Hide<UISelectAccount>();
            return;
        }
        //转成对象数据
        var loginData = JsonUtility.FromJson<UserAccountBandingCallbackData>(paramObjects[0] as string);
        //展示行与行列的属性
        Transform listContent = transform.Find("message");
        // Row 0 shows local state. Map resources and hourly profit are cast to int, so fractions
        // are dropped: a profit of 12.9 shows as "12".
        ChangeNum(listContent.GetChild(0), AIManager.Inst.HumanNum.ToString(), ReadWrite.Inst.CheckpointID.Read(false).ToString(), PlayerProp.Inst.Coin.ToString(), ((int)MapManagerProp.Inst.GetMapResources()).ToString(), ((int)MapManagerProp.Inst.GetProfitPerHour()).ToString());
        // Row 1 shows the server's values; any missing field is shown as "0" through GetStr.
        ChangeNum(listContent.GetChild(1), loginData.campPeoNum, loginData.checkpoint, loginData.diamond, loginData.money, loginData.increase);
        facilityId = loginData.facilityId;
    }
    /// <summary>
    /// The five values go, in order, to the children people, checkpoint, diamond, money and
    /// increase under the given row; each must have a numTxt child.
    /// </summary>
    private void ChangeNum(Transform _tran, string _people, string _checkpoin, string _diamond, string _money, string _increase)
    {
        _tran.Find("people/numTxt").GetComponent<MultiText>().text = GetStr(_people);
        _tran.Find("checkpoint/numTxt").GetComponent<MultiText>().text = GetStr(_checkpoin);
        _tran.Find("diamond/numTxt").GetComponent<MultiText>().text = GetStr(_diamond);
        _tran.Find("money/numTxt").GetComponent<MultiText>().text = GetStr(_money);
        _tran.Find("increase/numTxt").GetComponent<MultiText>().text = GetStr(_increase);
    }
    private string GetStr(string _str)
    {
        // Null or empty values become "0", so a blank field never leaves an empty label.
        if (string.IsNullOrEmpty(_str))
        {
            return "0";
        }
        return _str;
    }

    protected override void OnFixedUpdate() { }
    public void ClickGetBtn(bool _isGet1)
    {
        DebugGame.Log("本地设备ID：" + DateHandle.Inst.GetFacID + "\n远程设备ID：" + facilityId + "\n" + _isGet1.ToString());
        // Keeping local data sends the remote facility ID; choosing cloud data sends the local
        // one. The log below labels this ID as the device ID to delete.
        if (_isGet1 == false)
        {
            facilityId = DateHandle.Inst.GetFacID;
        }
        DebugGame.Log("删除设备ID：" + facilityId);

        DateHandle.Inst.PostUserLogin(() =>
        {
            if (_isGet1)
            {
                Debug.LogError("选择本地数据，继续游戏");
                UIManager.Hide<UISelectAccount>();
            }
            else
            {
                // The four credentials are read before ClearAll, which would otherwise erase them
                // along with the rest of the stored data.
                string _userid = ReadWrite.Inst.UserID.Read(false);
                string _auto = ReadWrite.Inst.Authorization.Read(false);
                string _expira = ReadWrite.Inst.ExpirationTime.Read(false);
                string _sign = ReadWrite.Inst.Sign.Read(false);
                Debug.LogError("选择云端数据，退出游戏" + _userid);
                ReadWrite.Inst.ClearAll();
                // After a 0.3 second delay the saved credentials are written back and the game
                // quits. The next launch therefore keeps the same login but none of the other
                // stored data.
                DoTweenManager.Inst.DelayCallback(0.3f, () =>
                {
                    ReadWrite.Inst.UserID.Write(_userid);
                    ReadWrite.Inst.Authorization.Write(_auto);
                    ReadWrite.Inst.ExpirationTime.Write(_expira);
                    ReadWrite.Inst.Sign.Write(_sign);
                    Application.Quit();
                });
            }
        }, facilityId);
    }
    protected override void OnHide()
    {
        base.OnHide();
    }
}
