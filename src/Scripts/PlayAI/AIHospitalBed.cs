/*
 * A hospital bed or operating table that follows one patient through serviceStatus: 0 free, 1
 * booked, 2 treating. MakeAppointment books it and StartTreatment starts the clock. OnUpdate ends
 * the treatment once the TRoomcontent Time for this ID has passed and heals the patient by a
 * buff-plus-beds multiplier. A doctor can attach with DoctorStart; DoctorExit then applies the
 * configured doctor rate, doubled on an operating table.
 */
using UnityEngine;

public class AIHospitalBed : AIInstrument
{
    AIHuman patient;

    //医生的参数
    AIDoctor aIDoctor;
        
    // 0未就绪；1已预约；2治疗中；
    int serviceStatus = 0;

    float startTreatmentTime;

    //aidoctor医疗效率
    private float aIDoctorTreatmentNumber =GameProp.Inst.MyGameConfig.AIDoctorTreatmentNumber;

    public bool IsDoctor => aIDoctor != null;//true时为手术台        
    public bool IsUnused => serviceStatus == 0;
    public bool IsUsed => serviceStatus == 2;
    
    //true为手术台
    public bool IsOperation => isOperation;
    
    bool isOperation;
    
    public AIHospitalBed(bool _isOperation = false)
    {
        isOperation = _isOperation;
    }

    // 操作：预约-状态1
    public bool IsMakeAppointment()
    {
        // The bed is bookable only when it is free and holds no patient.
        if (serviceStatus == 0 && patient == null) return true;
        return false;
    }

    public void MakeAppointment(AIHuman _patient)
    {
        // A null patient leaves the bed unchanged.
        if (_patient == null) return;
        serviceStatus = 1;
        patient = _patient;
    }

    public void StartTreatment()
    {
        startTreatmentTime = TimeManager.TimeTime;
        serviceStatus = 2;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        TRoomcontent TRoomcontentdDate = TRoomcontentReader.Lookup(ID);
        if (serviceStatus == 2 && (TimeManager.TimeTime - startTreatmentTime >= TRoomcontentdDate.Time))
        {
            ExitTreatment(true);
        }
    }

    //获取治疗时剩余时间
    public float GetTreatmentRemainingTime()
    {
        if (IsUsed)
        {
            // E.g. a Time of 60 with 45 already passed leaves 15.
            return TRoomcontentReader.Lookup(ID).Time - (TimeManager.TimeTime - startTreatmentTime);
        }

        return 0;
    }

    //获取治疗进度
    public float GetTreatmentProgress()
    {
        if (IsUsed)
        {
            TRoomcontent TRoomcontentdDate = TRoomcontentReader.Lookup(ID);
            // The fraction of treatment done, e.g. 45 of 60 gives 0.75.
            return (TimeManager.TimeTime - startTreatmentTime) / TRoomcontentdDate.Time;
        }

        return 0;
    }

    public void ExitTreatment(bool normalEnd)
    {
        //医务室治疗成功
        if (normalEnd && patient != null)
        {
            // 2区加床区增加剩余生命倍率0.3--1.0
            // 5区手术台：愈伤效率1倍增加
            float Multiple = GetMyBufferValue(3) + MapManagerProp.Inst.GetHospitalRoom().AddBeds;
            patient.ExitTreatment(Multiple, true);
        }
        //医生强制退出
        else if (IsDoctor)
        {
            aIDoctor.ForcedTerminationTreatment();
        }
        patient = null;
        serviceStatus = 0;
        aIDoctor = null; 
    }

    /// <summary>
    /// 医生治疗
    /// </summary>
    /// <param name="_aIDoctor">医生AI</param>
    public void DoctorStart(AIDoctor _aIDoctor)
    {
        if (_aIDoctor != null) aIDoctor = _aIDoctor;
    }

    /// <summary>
    /// 医生离开
    /// </summary>
    /// <param name="normalEnd"></param>
    public void DoctorExit(bool normalEnd)
    {
        //aidoctor完成治疗回调
        if (normalEnd)
        {
            // E.g. a configured rate of 1.5 heals by 3 on an operating table.
            float Multiple = isOperation ? aIDoctorTreatmentNumber * 2 : aIDoctorTreatmentNumber;
            if (patient != null) patient.ExitTreatment(Multiple, false);
        }
        aIDoctor = null;
    }
  
}
