/*
 * Turns a press and drag on a skill button into a skill cast at a point on the ground. A press
 * always sends the code-5 TempcampEvent with true. A release sends it with false, unless a drag is
 * running. OnBeginDrag asks TempCampSkillManager whether there is enough energy; if so, it takes
 * the range indicator, sets skillActiveState and clears IsCancelSkill. OnDrag and OnEndDrag
 * project the pointer onto the ground through MoveRange. OnEndDrag reads the cancel flag and
 * target, resets through EndSkill, then casts unless cancelled. InterruptSkill goes through the
 * same EndSkill reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 据点玩家技能按钮(1 炸弹、2、3 路障；4 为点击释放，由按钮自身处理)：按住显示技能说明；
/// 能量足够时拖出按钮，技能范围指示跟随手指落在地面上，松手在该处释放(TempCampSkillManager.SkillOne/Two/Three)；
/// 松手时若在底部取消区(UIImageGetInOut_TempCamp 置 IsCancelSkill)则取消。能量不足时提示所需能量。
/// </summary>
public class UIImageClickDrag_TempCamp : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private int skillId;
    private GameObject rangeObj;
    /// <summary>
    /// True only between a successful OnBeginDrag and EndSkill. It gates OnDrag and OnEndDrag, and
    /// it stops OnPointerUp from sending the release event a second time during a drag.
    /// </summary>
    private bool isDragging;
    /// <summary>
    /// Last ground point found by MoveRange. It is kept when the ray hits nothing and runs parallel
    /// to the ground, so the indicator stays where it was.
    /// </summary>
    private Vector3 targetPos;

    /// <summary>
    /// 绑定技能id
    /// </summary>
    public void OnBorn(int _skillId)
    {
        skillId = _skillId;
    }

    /// <summary>
    /// 打断正在拖动的技能(据点结束、暂停等)
    /// </summary>
    public void InterruptSkill()
    {
        EndSkill();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(5, true, skillId));
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // During a drag, OnEndDrag sends the release event itself, after deciding on the cast.
        if (!isDragging)
        {
            GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(5, false, skillId));
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Skill 4 never starts a drag, and neither does an id left unbound before OnBorn (0).
        if (skillId < 1 || skillId > 3) return;
        // When energy is short, the cost from IsISActivate is sent in a code-2 event and no drag
        // state is set. The later drag callbacks then return at once.
        if (!TempCampSkillManager.Inst.IsISActivate(skillId, out float cost))
        {
            GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(2, cost.ToString()));
            return;
        }
        isDragging = true;
        TempCampSkillManager.Inst.skillActiveState = true;
        TempCampSkillManager.Inst.IsCancelSkill = false;
        rangeObj = TempCampSkillManager.Inst.GetSkillRangeObj(skillId);
        // Places the indicator under the finger right away instead of waiting for the first
        // OnDrag.
        MoveRange(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging) return;
        MoveRange(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDragging) return;
        MoveRange(eventData.position);
        // Both values are read before EndSkill clears state. The flag is set and cleared by the
        // cancel area's pointer enter and exit.
        bool cancel = TempCampSkillManager.Inst.IsCancelSkill;
        Vector3 pos = targetPos;
        EndSkill();
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(5, false, skillId));
        if (cancel) return;
        switch (skillId)
        {
            case 1:
                TempCampSkillManager.Inst.SkillOne(pos);
                break;
            case 2:
                TempCampSkillManager.Inst.SkillTwo(pos);
                break;
            case 3:
                TempCampSkillManager.Inst.SkillThree(pos);
                break;
        }
    }

    /// <summary>
    /// 屏幕点对应的地面位置：据点相机射线打到的碰撞点，打不到时取与地面(y=0)的交点
    /// </summary>
    private void MoveRange(Vector2 _screenPos)
    {
        Camera cam = GetCamera();
        if (cam != null)
        {
            Ray ray = cam.ScreenPointToRay(_screenPos);
            if (Physics.Raycast(ray, out RaycastHit hit, 9999f))
            {
                targetPos = hit.point;
            }
            else if (Mathf.Abs(ray.direction.y) > 1e-5f)
            {
                // Solving origin.y + t * direction.y = 0 gives t = -origin.y / direction.y. For
                // example, origin y 10 and direction y -0.5 give t = 20. The check above skips
                // rays that are nearly parallel to the ground, where this would divide by about
                // zero.
                targetPos = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
            }
        }
        if (rangeObj != null)
        {
            rangeObj.transform.position = targetPos;
        }
    }

    private Camera GetCamera()
    {
        TempCampManage manage = TempCampManage.Inst;
        // Uses the day touch camera while its object is active in the hierarchy, otherwise the
        // night one. Falls back to Camera.main when the chosen touch or its camera is null.
        TouchTempCamp touch = manage.touchDay != null && manage.touchDay.gameObject.activeInHierarchy ? manage.touchDay : manage.touchNight;
        if (touch != null && touch.MyCamera != null) return touch.MyCamera;
        return Camera.main;
    }

    private void EndSkill()
    {
        if (rangeObj != null)
        {
            Destroy(rangeObj);
            rangeObj = null;
        }
        // Only a started drag set skillActiveState, so an interrupt with no drag leaves the
        // manager's flag alone.
        if (isDragging)
        {
            TempCampSkillManager.Inst.skillActiveState = false;
        }
        isDragging = false;
    }
}
