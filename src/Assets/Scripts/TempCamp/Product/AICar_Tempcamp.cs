/*
 * A supply car in the temporary camp, driven by an external Update call. After Born it waits until
 * it reaches the "carAdd" point or 6 seconds pass, then pays its money and hides its cargo. It
 * waits 3 seconds, plays the exit animation for 5.9 seconds, and finally unregisters and destroys
 * its object.
 */
using DG.Tweening;
using System;
using UnityEngine;
public class AICar_Tempcamp
{
    private ProcessState state;
    private Vector3 targetVe3;
    /// <summary>
    /// Money amount is kept as a big-number string and handled with LargeNumberCalculator.
    /// </summary>
    private string addMoney;
    private Transform tran;
    private float stateTime;
    private Animator anim;
    public void Born(Transform _body, string _addMoney)
    {
        tran = _body;
        targetVe3 = TempCampManage.Inst.path.Find("carAdd").position;
        addMoney = _addMoney;
        anim = tran.GetComponent<Animator>();
        // Arrival is also forced by a 6-second timeout, so a stuck car still pays out.
        stateTime = Time.time + 6;
        anim.SetTrigger("enter");
    }
    public void Update()
    {
        switch (state)
        {
            case ProcessState.Prepare:
                // For example, if the car arrives at t=4, it pays at 4, starts the exit animation
                // after 7 and is destroyed after 12.9.
                if (Vector3.Distance(tran.position, targetVe3) < .5f || Time.time > stateTime)
                {
                    AddMoney();
                    stateTime = Time.time + 3;
                    state = ProcessState.Run;
                    tran.Find("huowu").gameObject.SetActive(false);
                }
                break;
            case ProcessState.Run:
                if (Time.time > stateTime)
                {
                    anim.SetTrigger("exit");
                    stateTime = Time.time + 5.9f;
                    state = ProcessState.End;
                }
                break;
            case ProcessState.End:
                if (Time.time > stateTime)
                {
                    Exit();
                }
                break;
        }
    }
    public void Exit()
    {
        TempCampAIManager.Inst.RemoveAICar(this);
        UnityEngine.Object.Destroy(tran.gameObject);
    }
    private void AddMoney()
    {
        string _lootGold = addMoney;
        Vector3 _vector3 = targetVe3 + Vector3.up * 16;

        if (TempcampShop.Inst.IsVIP)
        {
            // VIP players get double the amount, computed as a big-number string.
            _lootGold = LargeNumberCalculator.BigDatenumMulitfy(_lootGold, 2);
        }
        // The reward popup appears 16 units above the car's stopping point.
        UIEffectManager.Inst.CreatGetJump(UIEffectGType.FreeRewardJump, _vector3, PublicFunction.BigDateFloatToMax(_lootGold));
        TempCampProp.Inst.ControlMoney(_lootGold, true, true);
        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.SortingMachinePly);
    }
}
