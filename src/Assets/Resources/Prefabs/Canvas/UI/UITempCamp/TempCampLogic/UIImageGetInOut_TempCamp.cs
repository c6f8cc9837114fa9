/*
 * Sets TempCampSkillManager.IsCancelSkill while the pointer is over this area;
 * UIImageClickDrag_TempCamp reads it when a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 据点底部的技能取消区(技能栏、技能说明、"拖回此处取消")：拖动技能时手指在区域内，松手即取消技能(TempCampSkillManager.IsCancelSkill)
/// </summary>
public class UIImageGetInOut_TempCamp : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        TempCampSkillManager.Inst.IsCancelSkill = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TempCampSkillManager.Inst.IsCancelSkill = false;
    }

    /// <summary>
    /// Clearing on disable means the flag cannot stay set after the area is hidden.
    /// </summary>
    private void OnDisable()
    {
        TempCampSkillManager.Inst.IsCancelSkill = false;
    }
}
