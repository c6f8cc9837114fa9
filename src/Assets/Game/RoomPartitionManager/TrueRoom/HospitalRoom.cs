/*
 * Runs a hospital room: it counts day and night patients against a bed cap, keeps track of its
 * beds and its operating table, and gives free beds to waiting humans. Humans are queued through
 * AddMakeAppointmentHumans. OnUpdate waits until at least 1 unit of TimeManager.TimeTime has
 * passed since the first human joined, then StartMakeAppointment hands the free beds out in one
 * batch. Beds are collected as instruments are created, and GetUsedHospitalBed picks an occupied
 * bed that still needs a doctor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 医院
/// </summary>
public class HospitalRoom : BaseRoom
{
    /// <summary>
    /// 床位容量       +值
    /// </summary>
    protected float addBeds;

    /// <summary>
    /// 科技馆手术台
    /// </summary>
    private AIHospitalBed operatingTable;

    /// <summary>
    /// 床位的最大入住数
    /// </summary>
    protected byte maxMan=4;
    /// <summary>
    /// 住户数量
    /// </summary>
    public byte[] currentMan =new byte[2];

    /// <summary>
    /// Read once from config when the room is constructed; a bed is only offered to a doctor if its
    /// remaining treatment time is at least this long.
    /// </summary>
    private float aIDoctorTreatmentJudgmentTime = GameProp.Inst.MyGameConfig.AIDoctorTreatmentJudgmentTime;
    private List<AIHospitalBed> hospitalBeds = new List<AIHospitalBed>();
    /// <summary>
    /// Humans waiting for a bed in the current batch; the list is cleared after each
    /// StartMakeAppointment.
    /// </summary>
    private List<AIHuman> sortHumans = new List<AIHuman>();

    public float AddBeds { get { return addBeds; } }

    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        foreach (var eff in _dic)
        {

            if (eff.Key == 43)
            {
                addBeds += eff.Value;
            }
        }
    }
    protected override void OnUnlock()
    {
        base.OnUnlock();
        // Halves the Max of employee record 5 and truncates it to a byte, so a Max of 9 gives a
        // cap of 4.
        maxMan =(Byte)( EmployeeReader.Lookup(5).Max/2);
    }
    public bool IsMaxNumberPre(bool _isNight)
    {
        // Uses <=, so this still returns true when the count equals the cap; the UI variant below
        // uses < and returns false at the cap.
        return currentMan[_isNight?1:0] <= maxMan;
    }
    public bool IsMaxNumberPre_UIEmploy(bool _isNight)
    {
        return currentMan[_isNight ? 1 : 0] < maxMan;
    }
    /// <summary>
    /// Fills the less-filled shift, with day winning ties: day 2 and night 2 makes day 3 and
    /// returns true; day 3 and night 2 makes night 3 and returns false.
    /// </summary>
    public bool Registered()
    {
        if (currentMan[0] <= currentMan[1])
        {
            currentMan[0]++;
            return true;
        }
        else
        {
            currentMan[1]++;
            return false;
        }
    }
    public void Registered(bool _isNight)
    {
        currentMan[_isNight?1:0]++;
    }
    public void RegisteredRemove(bool _isNight)
    {
        // Stops a byte at 0 from wrapping to 255.
        if (currentMan[_isNight ? 1 : 0] == 0)
            return;
        currentMan[_isNight ? 1 : 0]--;
    }
    public override void CleanHumanList()
    {
        base.CleanHumanList();
    }
    //预约治疗队列
    public void AddMakeAppointmentHumans(AIHuman aIHuman)
    {
        // The batch timer starts only when the first human joins an empty queue, so later arrivals
        // join the same batch.
        if (sortHumans.Count==0)
        {
            sortTime = TimeManager.TimeTime;
        }
        sortHumans.Add(aIHuman);
    }

    float sortTime;
    protected override void OnUpdate()
    {
        if (sortHumans.Count>0)
        {
            if (TimeManager.TimeTime - sortTime >=1)
            {
                StartMakeAppointment();
            }
        }
    }
    private void StartMakeAppointment()
    {
        // Operating table first, then the free beds in creation order.
        var _bedIsUnused = GetUnusedHospitalBed();
        int _index = 0;
        // Sorts by ascending Fitness, so the least fit humans are given beds first.
        sortHumans.Sort(SortAIHuman);
        for (int i = 0; i < sortHumans.Count; i++)
        {
            var _aIHuman = sortHumans[i];
            // Humans that are null, have no fitness, are locked, are leaving or are in Asylum get
            // nothing and are simply dropped from the queue.
            if (_aIHuman == null || _aIHuman.Fitness <= 0 || _aIHuman.IsCantChangeState || _aIHuman.IsExit || _aIHuman.State == EmployeeActivityEnum.Asylum)
            {

            }
            else if (_index >= _bedIsUnused.Count)
            {
                // No beds are left, so this human moves to its next state. With 3 valid humans and
                // 2 free beds, the two least fit are booked and the third moves on.
                _aIHuman?.PuChangeNextState();
            }
            else
            {
                // The bed and the human are linked in both directions, and _index moves on only
                // when a bed is used.
                _bedIsUnused[_index].MakeAppointment(sortHumans[i]);
                _aIHuman.SetAIHospitalBed(_bedIsUnused[_index]);
                _index++;
            }
        }
        sortHumans.Clear();
    }
    private int SortAIHuman(AIHuman _ai1,AIHuman _ai2)
    {
        if (_ai1.Fitness == _ai2.Fitness)
            return 0;
        return (_ai1.Fitness > _ai2.Fitness) ? 1 : -1;
    }
    protected override void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos, AIInstrument _ai)
    {
        base.OnCreateAIInstrument(_currentId, _isStart, _pos, _ai);
        // The content record's Unitdescript decides whether this instrument is a ward bed or the
        // operating table.
        var _ctype = (ContentType)TRoomcontentReader.Lookup(_currentId).Unitdescript;
        switch (_ctype)
        {
            case ContentType.HOSPITALBED:
                {
                    AIHospitalBed aIHospitalBed = _ai as AIHospitalBed;
                    if (!hospitalBeds.Contains(aIHospitalBed))
                    {
                        hospitalBeds.Add(aIHospitalBed);
                    }
                }
                break;
            case ContentType.OPERATINGTABLE:
                {
                    AIHospitalBed aIHospitalBed = _ai as AIHospitalBed;
                    if (operatingTable == null)
                    {
                        operatingTable = aIHospitalBed;
                    }
                }
                break;
        }
    }
    public List<AIHospitalBed> GetUnusedHospitalBed()
    {
        List<AIHospitalBed> result = new List<AIHospitalBed>();
        if (operatingTable != null && operatingTable.IsUnused)
        {
            result.Add(operatingTable);
        }
        for (int i = 0; i < hospitalBeds.Count; i++)
        {
            if (hospitalBeds[i] != null && hospitalBeds[i].IsUnused)
            {
                result.Add(hospitalBeds[i]);
            }
        }
        return result;
    }

    public AIHospitalBed GetUsedHospitalBed()
    {
        // Returns the first occupied bed with no doctor and enough treatment time left, checking
        // the operating table first; returns null when there is none.
        if (operatingTable != null && operatingTable.IsUsed && !operatingTable.IsDoctor && operatingTable.GetTreatmentRemainingTime() >= aIDoctorTreatmentJudgmentTime)
        {
            return operatingTable;
        }
        for (int i = 0; i < hospitalBeds.Count; i++)
        {
            var item = hospitalBeds[i];
            if (item != null && item.IsUsed && !item.IsDoctor && item.GetTreatmentRemainingTime() >= aIDoctorTreatmentJudgmentTime)
            {
                return item;
            }
        }
        return null;
    }
}
