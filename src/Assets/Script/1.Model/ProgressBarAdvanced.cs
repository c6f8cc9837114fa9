/*
 * Animates a level/strength slider from a starting progress and level to a target, or jumps
 * straight there. InitProgressDarAdvanced must supply the slider and level text before SetInfo.
 * SetInfo with isSpecialEffect runs RefreshProgressBar, which steps the value and rolls over
 * levels using each level's IntervalMin and IntervalMax from TAttackModuleReader. Exit stops that
 * coroutine and snaps the slider and text to the target.
 */
using UnityEngine;
using UnityEngine.UI;
using static CS.BuildingInfoProto.Types;

public class ProgressDarAdvanced : MonoBehaviour
{
    float startingSchedule;     //起始进度
    float currentSchedule;      //当前进度
    float targetSchedule;       //目标进度
    float addSchedule;          //增加进度

    int startingLv;             //起始等级
    int currentLv;              //当前等级
    int targetLv;               //目标等级

    TAttackModule currentAttackModule;
    Slider strengthSlider;

    MultiText lvText;
    GameObject uecardnumObj;
    Coroutine refreshCoroutine;

    public void InitProgressDarAdvanced(Slider strengthSlider, MultiText lvText)
    {
        this.strengthSlider = strengthSlider;
        this.lvText = lvText;
    }


    public void SetInfo(float _startingSchedule, float _targetSchedule, int _startingLv, int _targetLv,
        bool isSpecialEffect = false)
    {
        startingSchedule = currentSchedule = _startingSchedule;
        targetSchedule = _targetSchedule;
        startingLv = currentLv = _startingLv;
        targetLv = _targetLv;
        // Each step is 4% of the total span, so the bar takes about 25 steps of 0.02 s; e.g. going
        // from 0 to 100 moves 4 per step.
        addSchedule = (targetSchedule - startingSchedule) * 0.04f;

        if (isSpecialEffect)
        {
            refreshCoroutine = StartCoroutine(RefreshProgressBar());
        }
        else
        {
            Exit();
        }

    }

    System.Collections.IEnumerator RefreshProgressBar()
    {
        // The loop runs while the value is at or below the target, so the last step can pass the
        // target by up to one step.
        while (currentSchedule <= targetSchedule)
        {
            currentAttackModule = TAttackModuleReader.Lookup(currentLv);
            currentSchedule += addSchedule;

            if (currentSchedule >= currentAttackModule.IntervalMax)
            {
                strengthSlider.value = 1;
                // Progress past the level's IntervalMax is carried into the next level: with a max
                // of 10, a value of 12 first shows a full bar, then continues as 12 at level+1.
                float _addSchedule = currentSchedule - currentAttackModule.IntervalMax;
                currentSchedule = currentAttackModule.IntervalMax;
                strengthSlider.value = (currentSchedule - currentAttackModule.IntervalMin) / (currentAttackModule.IntervalMax - currentAttackModule.IntervalMin);
                yield return new WaitForSeconds(0.02f);

                currentLv += 1;
                currentSchedule += _addSchedule;
                currentAttackModule = TAttackModuleReader.Lookup(currentLv);

                if (uecardnumObj == null)
                {
                    uecardnumObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "Uecardnum");
                    uecardnumObj.transform.SetParent(lvText.transform.parent);
                    uecardnumObj.transform.position = lvText.transform.position;
                }
                // Turning the effect off and then on re-enables it on every level-up.
                uecardnumObj.SetActive(false);
                uecardnumObj.SetActive(true);

                lvText.text = UIMainProp.Inst.GetLanguage(QuickLanguage.lv) + currentLv;
            }
            strengthSlider.value = (currentSchedule - currentAttackModule.IntervalMin) / (currentAttackModule.IntervalMax - currentAttackModule.IntervalMin);
            yield return new WaitForSeconds(0.02f);
        }
    }

    public void Exit()
    {
        uecardnumObj?.SetActive(false);
        if (refreshCoroutine != null)
        {
            StopCoroutine(refreshCoroutine);
            refreshCoroutine = null;
        }
        // The slider and level text are set from the target values alone, whatever the animation
        // had reached.
        currentAttackModule = TAttackModuleReader.Lookup(targetLv);
        strengthSlider.value = (targetSchedule - currentAttackModule.IntervalMin) / (currentAttackModule.IntervalMax - currentAttackModule.IntervalMin);
        lvText.text = UIMainProp.Inst.GetLanguage(QuickLanguage.lv) + targetLv;
    }
}
