/*
 * Gives a guard room four patrol-guard bonuses, hands patrol routes out to guards, shows a pickup
 * booth over the armor instrument and shows or hides gun models on the gun rack. Efficacy entries
 * add to the bonuses, and then every guard is told to refresh its attributes. Routes come from the
 * current camp's semicolon-separated patrol string, which OnUnlock loads; GetPathStr and
 * EndPathStr need that load to have run. The gun rack is set by either creation hook, and
 * UpdateGunRestDisplay needs it set before UseFirearms or GiveBackFirearms is called.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 警卫室
/// </summary>
public class GuardRoom : BaseRoom
{
    /// <summary>
    /// 巡逻警卫速度增加
    /// </summary>
    private float patorlSpdAdd;
    /// <summary>
    /// 巡逻警卫攻击力增加
    /// </summary>
    private float patrolAtkAdd;
    /// <summary>
    /// 巡逻警卫HP增加
    /// </summary>
    private float patrolHPAdd;      
    /// <summary>
    /// 巡逻停留时间      +值 
    /// </summary>
    private float patrolResTime;

    private GameObject ReceiveButtonObj;

    /// <summary>
    /// Kept index-aligned with routeSwitch: true means the route at that index is free to be
    /// claimed.
    /// </summary>
    private List<string> pathAll = new List<string>();//所有巡逻路线路
    private List<bool> routeSwitch = new List<bool>();//路线开关


    private int useFirearmsNumber;//正在使用的武器
    /// <summary>
    /// Gun models found under the rack's first child; the first useFirearmsNumber of them are
    /// hidden.
    /// </summary>
    private List<Transform> guns = new List<Transform>();
    private AIInstrument gunRest;//枪支室对象

    public float PatorlSpdAdd 
    { 
        get { return patorlSpdAdd;} 
    }
    public float PatrolAtkAdd 
    { 
        get { return patrolAtkAdd;} 
    }
    public float PatrolHPAdd 
    { 
        get { return patrolHPAdd;} 
    }
    public float PatrolResTime 
    { 
        get { return patrolResTime; } 
    }
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        // Values are added rather than assigned, so repeated effects with the same key stack; keys
        // outside the four cases are ignored here.
        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                case 31:
                    patorlSpdAdd += item.Value;
                    break;
                case 32:
                    patrolAtkAdd += item.Value;
                    break;
                case 33:
                    patrolHPAdd += item.Value;
                    break;
                case 34:
                    patrolResTime += item.Value;
                    break;
            }
        }
        // Guards read the bonuses through the public getters, so each existing guard must re-read
        // them after any change.
        RefreshAIAttrbute();
    }
    private void RefreshAIAttrbute()
    {
        List<AIHuman> _ais = AIManager.Inst.GetAIHumans(EmployeeType.Guard);
        if (_ais == null)
            return;
        for (int i = 0; i < _ais.Count; i++)
        {
            AIGuards aIGuards = _ais[i] as AIGuards;
            if (aIGuards != null)
            {
                aIGuards.RefreshAttribute();
            }
        }
    }
    //巡逻路线展示
    public List<string> PathAll
    { get { return pathAll; } }
    protected override void OnUnlock()
    {
        DebugGame.LogError("解锁警卫室");
        string _pathStr = MapManagerProp.Inst.GetCurrentCampDate().Patrol;
        // Every route starts open, one flag per split entry.
        pathAll = PublicFunction.SplitStringToString(_pathStr, ';');
        foreach (string _path in pathAll)
        {
            routeSwitch.Add(true);
        }
    }
    protected override void OnLateStart()
    {
        base.OnLateStart();
        UpdateReceiveButton();
    }
    public string GetPathStr(ref int guardsPathIndex)
    {
        for (int i = 0; i < routeSwitch.Count; i++)
        {
            // Scans the routes cyclically, starting after the caller's current index; with 3
            // routes and index 1 it checks 2, 0, then 1.
            int j = guardsPathIndex + i + 1;
            j %= routeSwitch.Count;
            if (routeSwitch[j])
            {
                // Claims the route so other guards skip it until EndPathStr reopens it; the ref
                // index is updated so the caller knows which one to release.
                routeSwitch[j] = false;
                guardsPathIndex = j;
                return pathAll[j];
            }
        }
        // When every route is claimed, the caller's current route is returned without being
        // claimed.
        return pathAll[guardsPathIndex];
    }
    //更新储存室通知UI
    public void UpdateReceiveButton()
    {
        // The booth shows only while unreceived items exist and either timeline step 21 passes or
        // the level is above 10.
        if (ScienceManage.Inst.NotReceiveGeneDebris > 0 && (GuideProp.Inst.Check_Timeline(21) || CheckpointProp.Inst.Level > 10))
        {
            if (ReceiveButtonObj == null)
            {
                // The booth is created once, 3 units above the first ARMOR instrument; with no
                // armor nothing is shown.
                List<AIInstrument> _arm = GetContentTypeAIInstrument(ContentType.ARMOR);
                if (_arm.Count > 0)
                {
                    Vector3 pos = _arm[0].Tran.transform.position + new Vector3(0, 3, 0);
                    ReceiveButtonObj = UIEffectManager.Inst.CreateBooth(pos).gameObject;
                }

            }
            if (ReceiveButtonObj == null)
                return;
            ReceiveButtonObj.transform.Find("booth/text (1)").GetComponent<Text>().text = ScienceManage.Inst.NotReceiveGeneDebris.ToString();
            ReceiveButtonObj.SetActive(true);
        }
        else
        {
            if (ReceiveButtonObj != null)
            {
                // The booth is recycled rather than destroyed, and the reference is cleared so the
                // next show creates a new one.
                UIEffectManager.Inst.RecycleBooth(ReceiveButtonObj);
            }
            ReceiveButtonObj = null;
        }
    }
    public Vector3 GetArmorVector()
    {
        List<AIInstrument> _arm = GetContentTypeAIInstrument(ContentType.ARMOR);
        if (_arm.Count > 0)
        {
            return _arm[0].Tran.transform.position;
        }
        else
            return Vector3.zero;
    }
    public void UpdateReceiveButton_Guide()
    {
        if (ReceiveButtonObj == null)
        {
            List<AIInstrument> _arm = GetContentTypeAIInstrument(ContentType.ARMOR);
            if (_arm.Count > 0)
            {
                Vector3 pos = _arm[0].Tran.transform.position + new Vector3(0, 3, 0);
                ReceiveButtonObj = UIEffectManager.Inst.CreateBooth(pos).gameObject;
            }

        }
        if (ReceiveButtonObj == null)
            return;
        // A second call while the text already reads "50" falls back to the normal update, which
        // may recycle the booth.
        if (ReceiveButtonObj.transform.Find("booth/text (1)").GetComponent<Text>().text =="50")
        {
            UpdateReceiveButton();
            return;
        }

        ReceiveButtonObj.transform.Find("booth/text (1)").GetComponent<Text>().text = "50";
        ReceiveButtonObj.SetActive(true);
    }
    public void EndPathStr(int _id)
    {
        routeSwitch[_id] = true;
    }




    protected override void CreatAIInstrumentUpgrade(int _contentID)
    {
        base.CreatAIInstrumentUpgrade(_contentID);
        TRoomcontent t_RoomContent = TRoomcontentReader.Lookup(_contentID);
        AIInstrument _ai = FindAIInstrumentWithRoomId(TRoomcontentReader.Lookup(_contentID).Facid);
        // Only the content marked as a gun rack becomes gunRest, and its gun list is rebuilt.
        if (t_RoomContent.Unitdescript == 1004)//枪支架
        {
            gunRest = _ai;
            UpdateGunRestDisplay(true);
        }
    }
    protected override void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos, AIInstrument _ai)
    {
        base.OnCreateAIInstrument(_currentId, _isStart, _pos, _ai);
        if (TRoomcontentReader.Lookup(_currentId).Unitdescript == 1004)//枪支架
        {
            gunRest = _ai;
            UpdateGunRestDisplay(true);
        }
    }

    public void UseFirearms()
    {
        useFirearmsNumber++;
        UpdateGunRestDisplay();
    }
    public void GiveBackFirearms()
    {
        useFirearmsNumber--;
        UpdateGunRestDisplay();
    }

    public void UpdateGunRestDisplay(bool _update = false)
    {
        Transform gunParent = gunRest.Tran.GetChild(0);
        if (_update)
        {
            // Only children whose names split on '_' into exactly two parts starting with "arms"
            // count as guns.
            guns.Clear();
            foreach (Transform child in gunParent)
            {
                string[] strs = child.name.Split('_');
                if (strs.Length == 2 && strs[0] == "arms")
                {
                    guns.Add(child);
                }
            }
        }
        // The hidden count is capped at the number of models; with 4 guns and 6 in use, all 4 are
        // hidden.
        int giveUseFirearmsNumber = Mathf.Min(useFirearmsNumber, guns.Count);
        for (int i = 0; i < guns.Count; i++)
        {
            // Everything is reactivated first so returned guns reappear before the in-use ones are
            // hidden again.
            guns[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < giveUseFirearmsNumber; i++)
        {
            guns[i].gameObject.SetActive(false);
        }
    }
}
