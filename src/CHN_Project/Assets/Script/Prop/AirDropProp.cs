/*
 * Keeps three airdrop box slots, keyed 0 to 2, in step with the server and with the map's airdrop
 * badge. Start asks the server for the box list, and GetDateJson rebuilds the slots from the
 * reply. The server callbacks then move each box from None to Lock, Count and Obatain, and back to
 * None, and write all slots to local storage through SetDateJson. Each Box.ChangeState calls
 * Refresh_UIBox, which picks one box to show on the badge, and Update drives that box's countdown
 * every frame.
 */
using System;
using System.Collections.Generic;
using CS;
using UnityEngine;
using UnityEngine.UI;

public class AirDropProp
{
    private GameObject airDropPoint;
    /// <summary>
    /// Resolved lazily, only once the map's click root has an "airdrop" child, then cached. Both
    /// icon buttons have their listeners cleared before one is added, so they open UIAirdrop once
    /// per click.
    /// </summary>
    private GameObject AirDropPoint
    {
        get
        {
            if (airDropPoint == null && MapManager.Inst.click != null && MapManager.Inst.click.Find("airdrop") != null)
            {
                airDropPoint = UIEffectManager.Inst.transform.Find("other2/airdrop").gameObject;
                airDropPoint.transform.Find("0").GetComponent<Button>().onClick.RemoveAllListeners();
                airDropPoint.transform.Find("0").GetComponent<Button>().onClick.AddListener(() => { UIManager.Show<UIAirdrop>(); });
                airDropPoint.transform.Find("2").GetComponent<Button>().onClick.RemoveAllListeners();
                airDropPoint.transform.Find("2").GetComponent<Button>().onClick.AddListener(() => { UIManager.Show<UIAirdrop>(); });
            }
            return airDropPoint;
        }
    }


    /// <summary>
    /// Slot index to box. GetDateJson replaces this dictionary and makes sure keys 0, 1 and 2
    /// exist.
    /// </summary>
    private Dictionary<int, Box> mBoxes = new Dictionary<int, Box>();
    /// <summary>
    /// Box configs keyed 1 to BoxDataReader.dataCount. Box.boxdata looks these up by box type, so
    /// type 0 means no box.
    /// </summary>
    public Dictionary<int, BoxData> mBoxDatas = new Dictionary<int, BoxData>();

    /// <summary>
    /// Slot chosen by Click_SetBox; Callback_Obtain empties this slot, so Click_SetBox must run
    /// first.
    /// </summary>
    private int curClickBoxPos = 0;

    /// <summary>
    /// Badge mode shown last: 0 empty slot, 1 unlocking, 2 ready to claim, 3 hidden.
    /// </summary>
    private int uiboxstate = 0;

    public static readonly AirDropProp Inst = Singleton<AirDropProp>.Inst;
    /// <summary>
    /// Box whose countdown drives the badge timer; set by Get_UIBoxState.
    /// </summary>
    private Box mainBox;

    /// <summary>
    /// The box list arrives later through the GetDateJson callback, while the config table is
    /// filled at once.
    /// </summary>
    public void Start()
    {
        DateHandle.Inst.GetAirDropList(GetDateJson);
        for (int i = 1; i <= BoxDataReader.dataCount; i++)
        {
            mBoxDatas.Add(i, BoxDataReader.Lookup(i));
        }
    }
    public void LateStart()
    {
        Refresh_UIBox();
    }
    public void Update()
    {
        Update_UIBoxTimer();
    }
    public void Exit()
    {

    }
    public Box Get_BoxWithPos(int _pos)
    {
        if (!mBoxes.ContainsKey(_pos))
        {
            DebugGame.LogError("字典不存在Key：" + _pos);
            return null;
        }
        return mBoxes[_pos];
    }

    /// <summary>
    /// Returns the position in key order, not the key; with keys 0, 1, 2 the two match.
    /// </summary>
    public int Get_RestBoxPos()
    {
        List<int> _keys = new List<int>(mBoxes.Keys);
        for (int _index = 0; _index < mBoxes.Count; _index++)
        {
            if (mBoxes[_keys[_index]].state == BoxState.None)
            {
                return _index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Without the guide flag, a roll above 0.2 returns early, so about one call in five goes on.
    /// The first None slot is sent to the server, and Callback_GetNewBox fills it.
    /// </summary>
    public void Get_NewBox(bool _isguide = false)
    {
        if (!UIProp.Inst.IsUnlockChip)
            return;
        float _ratio = UnityEngine.Random.Range(0f, 1f);
        if (_ratio > 0.2f && !_isguide)
            return;
        int _emptyPos = -1;
        List<int> _keys = new List<int>(mBoxes.Keys);
        for (int _index = 0; _index < mBoxes.Count; _index++)
        {
            DebugGame.Log("check airdrop Get_NewBox " + mBoxes[_keys[_index]].state);
            if (mBoxes[_keys[_index]].state == BoxState.None)
            {
                _emptyPos = _index;
                break;
            }
        }
        if (_emptyPos == -1)
        {
            return;
        }
        DateHandle.Inst.PostTChipGetAirdropBox(0, _emptyPos, 0, Inst.Callback_GetNewBox);
    }
    /// <summary>
    /// The server request goes for slot 1, while CreateGuideBox always fills slot 0 locally.
    /// </summary>
    public void Get_NewBox_Guide()
    {
        if (mBoxes[1].state == BoxState.None)
        {
            DateHandle.Inst.PostTChipGetAirdropBox(0, 1, 0, Inst.Callback_GetNewBox_Guide);
        }
        else
        {
            CreateGuideBox();
        }
    }
    public bool Get_IsAllBox()
    {
        foreach (KeyValuePair<int, Box> _kvp in mBoxes)
        {
            if (_kvp.Value == null)
            {
                return false;
            }
        }
        return true;
    }

    public bool Get_IsUnlocking()
    {
        foreach (KeyValuePair<int, Box> _kvp in mBoxes)
        {
            if (_kvp.Value.state == BoxState.Count)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// UI显示哪个芯片
    /// 1.有在领取的时候显示领取
    /// 2.是否有解锁中的，有解锁中的先显示解锁中的，没有就最近就能解锁的，还没有就箱子开启
    /// </summary>
    /// <returns></returns>
    public int Get_UIBoxState()
    {
        int _state = 3;
        Box _innerBox = null;
        foreach (KeyValuePair<int, Box> _kvp in mBoxes)
        {
            DebugGame.Log("check airdrop Get_UIBoxState " + _kvp.Value.state + "  :  " + _state + " : " + _kvp.Value.resttime_refreshTime );
            if (_kvp.Value.state == BoxState.Obatain)
            {
                mainBox = _kvp.Value;
                return 2;
            }
            else if (_kvp.Value.state == BoxState.Count)
            {
                _innerBox = _kvp.Value;
                _state = 1;
            }
            else if (_kvp.Value.state == BoxState.None && _state != 1)
            {
                _innerBox = _kvp.Value;
                _state = 0;
            }
        }
        mainBox = _innerBox;
        return _state;
    }
    public void Refresh_UIBox()
    {
        if (AirDropPoint == null)
            return;
        uiboxstate = Get_UIBoxState();
        // Below prosperity level 7 the badge is hidden whatever the box states are.
        if (ProsperityProp.Inst.Level < 7)
        {
            uiboxstate = 3;
        }
        DebugGame.Log("check airdrop Refresh_UIBox uiboxstate " + uiboxstate);
        switch(uiboxstate)
        {
            case 0:
            case 1:
            case 2:
                AirDropPoint.gameObject.SetActive(true);
                AirDropPoint.transform.Find("0").gameObject.SetActive(uiboxstate == 0);
                AirDropPoint.transform.Find("1").gameObject.SetActive(uiboxstate == 1);
                AirDropPoint.transform.Find("2").gameObject.SetActive(uiboxstate == 2);
                break;
            case 3:
                AirDropPoint.gameObject.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Sets the badge to the given mode without looking at box states; the timer uses it to switch
    /// to mode 2 once the countdown ends.
    /// </summary>
    private void Refresh_UIBox(int _id)
    {
        if (AirDropPoint == null)
            return;
        uiboxstate = _id;
        switch (uiboxstate)
        {
            case 0:
            case 1:
            case 2:
                AirDropPoint.gameObject.SetActive(true);
                AirDropPoint.transform.Find("0").gameObject.SetActive(uiboxstate == 0);
                AirDropPoint.transform.Find("1").gameObject.SetActive(uiboxstate == 1);
                AirDropPoint.transform.Find("2").gameObject.SetActive(uiboxstate == 2);
                break;
            case 3:
                AirDropPoint.gameObject.SetActive(false);
                break;
        }
    }
    private void Update_UIBoxTimer()
    {
        if (uiboxstate == 1 && mainBox != null)
        {
            float _remain = mainBox.GetRestTime();
            // Progress is the fraction of unlock time used. Example: unlocktime 600 and 150 s
            // remaining give 0.75.
            AirDropPoint.transform.Find("1/Slider").GetComponent<Slider>().value = 1f - _remain / mainBox.boxdata.unlocktime;
            AirDropPoint.transform.Find("1/Text").GetComponent<Text>().text = PublicFunction.GetTime(_remain);
            // Only the badge changes here; the box's state stays Count until another path moves
            // it.
            if (_remain <= 0)
            {
                Refresh_UIBox(2);
            }
        }
    }

    /// <summary>
    /// A null reply skips the slot update but still saves the slots.
    /// </summary>
    public void Callback_GetNewBox(TBoxData _boxServerData)
    {
        if (_boxServerData != null)
        {
            if (mBoxes.ContainsKey(_boxServerData.point))
            {
                mBoxes[_boxServerData.point].SetType(_boxServerData.boxType);
                mBoxes[_boxServerData.point].ChangeState(BoxState.Lock);
                GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
                new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.获得新箱子, new object[] { _boxServerData.point }));
                Refresh_UIBox();
            }
            else
            {
                DebugGame.LogError("传入了错误位置:" + _boxServerData.point + ",空投箱");
            }
        }
        SetDateJson();
    }
    public void Callback_GetNewBox_Guide(TBoxData _boxServerData)
    {
        Callback_GetNewBox(_boxServerData);
        Inst.CreateGuideBox();
    }
    public void CreateGuideBox()
    {
        // Forces slot 0 to type 1 in Lock with a 3 s timer, so the tutorial box does not wait on
        // the server.
        mBoxes[0].SetType(1);
        mBoxes[0].ChangeState(BoxState.Lock);
        mBoxes[0].SetRestTime(3);
        GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
        new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.获得新箱子, new object[] { 0 }));
    }
    public void UnlockGuideBox()
    {
        mBoxes[0].SetRestTime(3);
    }

    public void Callback_Unlock(int _pos, float _remainTime)
    {
        if (!mBoxes.ContainsKey(_pos))
        {
            DebugGame.LogError("字典不存在Key：" + _pos);
        }
        // The countdown is measured from now, using the remaining time the server sent.
        mBoxes[_pos].SetRestTime_Callback(_remainTime);
        mBoxes[_pos].ChangeState(BoxState.Count);
        GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
            new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.箱子解锁开始, new object[] { _pos }));
        SetDateJson();
    }
    public void CallBack_DiamondAccelerateBox(int _pos, float _remainTime)
    {
        // The server's remaining time is ignored; the box is set to zero and claimable at once.
        mBoxes[_pos].SetRestTime_Callback(0);
        mBoxes[_pos].ChangeState(BoxState.Obatain);
        GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
            new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.箱子解锁完成, new object[] { _pos }));
        SetDateJson();
    }
    public void CallBack_AdAccelerateBox(int _pos, float _remainTime)
    {
        // An ad only cuts time; the box becomes claimable only when the remaining time reaches
        // zero.
        mBoxes[_pos].SetRestTime_Callback(_remainTime);
        if (mBoxes[_pos].RestTime <= 0)
        {
            mBoxes[_pos].ChangeState(BoxState.Obatain);
        }
        GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
            new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.箱子解锁完成, new object[] { _pos }));
        SetDateJson();
    }

    /// <summary>
    /// Returns the remaining time text and the diamond cost for it. Cost scales with the share of
    /// time left. Example: 300 s left of 600, with money 40, gives "20"; "f0" rounds to a whole
    /// number. An expired box is moved to Obatain as a side effect.
    /// </summary>
    public string[] Calculate_RestDiamond(int _pos)
    {
        if (mBoxes == null)
        {
            DebugGame.LogError("Error:mBoxes is Null!!!");
        }
        Box _box = mBoxes[_pos];
        if (_box == null)
        {
            return new string[] { "0", "0" };
        }
        float _restTime = _box.GetRestTime();
        string _time = PublicFunction.GetTime(_restTime);
        string _cost = (_restTime / _box.boxdata.unlocktime * _box.boxdata.money).ToString("f0");
        if (_box.RestTime <= 0)
        {
            _box.ChangeState(BoxState.Obatain);
        }

        return new string[] { _time, _cost };
    }

    public void Click_SetBox(int _pos)
    {
        curClickBoxPos = _pos;
    }


    /// <summary>
    /// Counts a seven-day task step and a tracking point, then empties the clicked slot, which
    /// clears its type and time.
    /// </summary>
    public void Callback_Obtain()
    {
        //七日任务打点
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type6, 1, 0, 0);
        DebugGame.Log("七日 箱子开启" + 1);
        SDKManager.inst.BuryThePoint(764);

        mBoxes[curClickBoxPos].ChangeState(BoxState.None);
        GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
        new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.获得新箱子, new object[] { curClickBoxPos }));
        SetDateJson();
    }







    /// <summary>
    /// When the data isn't null, the slots are rebuilt as three empty boxes, then overwritten by
    /// each server entry with a valid point. Entries with other points are logged and dropped.
    /// </summary>
    public void GetDateJson(List<TBoxData> _data)
    {
        if (_data != null)
        {
            mBoxes = new Dictionary<int, Box>();
            for (int i = 0; i < 3; i++)
            {
                mBoxes.Add(i, new Box(i));
            }
            for (int i = 0; i < _data.Count; i++)
            {
                TBoxData _now = _data[i];
                if (_now != null)
                {
                    DebugGame.Log("check airdrio GetDateJson " + _now.point + " : " + _now.boxType + " : " + _now.status);
                    if (mBoxes.ContainsKey(_now.point))
                    {
                        mBoxes[_now.point] = new Box(_now.point, _now.boxType, _now.coolingTime, _now.status);
                    }
                    else
                    {

                        DebugGame.LogError("Error:服务器传来的空投箱数据有误：" + _now.point);
                    }
                }
            }
        }

        // Ensures slots 0 to 2 exist even when no data came back.
        for (int i = 0; i < 3; i++)
        {
            if (!mBoxes.ContainsKey(i))
            {
                mBoxes.Add(i, new Box(i));
            }
        }
    }
    public string SetDateJson()
    {
        // JsonUtility cannot serialize a bare list at the top level, so the boxes are wrapped in a
        // Boxes object.
        List<Box> _tempList = new List<Box>(mBoxes.Values);
        Boxes _boxes = new Boxes(_tempList);
        string _data = JsonUtility.ToJson(_boxes);
        ReadWrite.Inst.AirDropData.Write(_data);
        return _data;
    }

}
/// <summary>
/// A slot's cycle: None is empty, Lock holds a box, Count is unlocking, and Obatain can be claimed.
/// Server status values cast straight to these numbers.
/// </summary>
public enum BoxState
{
    None = 0,
    Count,
    Obatain,
    Lock,
}
/// <summary>
/// One slot's box. The remaining time is stored with the moment it was set, and it is worked out
/// from the clock when read.
/// </summary>
[System.Serializable]
public class Box
{
    public BoxState state;
    public int pos;
    public int type;
    private float restTime;//秒
    public DateTime resttime_refreshTime;
    public float RestTime { get { return GetRestTime(); } }
    private DateTime Resttime_refreshTime
    {
        get
        {
            return resttime_refreshTime;
        }
        set
        {
            DebugGame.Log("check airdrop resttime_refreshTime " + value);
            resttime_refreshTime = value;
        }
    }
    /// <summary>
    /// Returns null and logs when no type is set, so callers reading unlocktime or money need a
    /// typed box.
    /// </summary>
    public BoxData boxdata
    {
        get
        {
            if (type == 0)
            {
                DebugGame.LogError("Error:箱子种类未被设立。" + type);
                return null;
            }
            return AirDropProp.Inst.mBoxDatas[type];
        }
    }

    public Box(int _pos)
    {
        state = BoxState.None;
        pos = _pos;
    }
    /// <summary>
    /// Status 1 is Count, so an unlocking box starts its countdown from load time, using the
    /// server's cooling time.
    /// </summary>
    public Box(int _pos, int _type, float _restTime, int _state)
    {
        pos = _pos;
        type = _type;
        restTime = _restTime;
        if (_state == 1)
        {
            Resttime_refreshTime = DateTime.Now;
        }
        state = (BoxState)_state;
    }

    public void ChangeState(BoxState _state)
    {
        state = _state;
        switch (_state)
        {
            case BoxState.None:
                restTime = 0;
                type = 0;
                break;
            case BoxState.Count:
                Resttime_refreshTime = DateTime.Now;
                break;
            case BoxState.Obatain:
                GlobalNotifier.Notify(EventProp.UIAirdropEvent.Name,
                    new EventProp.UIAirdropEvent((int)EventProp.UIAirdropEnum.箱子可以领取, new object[] { pos }));
                break;
            case BoxState.Lock:
                break;
        }
        // Every state change refreshes the map badge.
        AirDropProp.Inst.Refresh_UIBox();
    }
    public void SetType(int _type)
    {
        this.type = _type;
    }
    public void SetRestTime_Callback(float _resttime)
    {
        this.Resttime_refreshTime = DateTime.Now;
        this.restTime = _resttime;
    }
    public void SetRestTime(float _resttime)
    {
        DebugGame.LogBlue("check airdrop SetRestTime  " + Resttime_refreshTime);
        this.restTime = _resttime;
        this.Resttime_refreshTime = DateTime.Now;
    }
    /// <summary>
    /// Stored seconds minus the time passed since the last set, clamped to 0 to 100000000. Example:
    /// 60 s set 45 s ago gives 15. The clock runs in every state.
    /// </summary>
    public float GetRestTime()
    {
        TimeSpan dif = DateTime.Now - Resttime_refreshTime;
        return Mathf.Clamp(this.restTime - (float)dif.TotalSeconds, 0, 100000000);
    }
}
public class Boxes
{
    public List<Box> boxes;
    public Boxes(List<Box> _boxes)
    {
        this.boxes = _boxes;
    }
}
