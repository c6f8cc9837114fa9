/*
 * Runs the drag-to-place flow for building units in a checkpoint scene. AddEvent records the
 * chosen id and button, and StartEvent spawns a preview through CheckpointManager and locks the
 * scroll view. Each frame, Update turns the mouse (in the editor) or the first touch into press,
 * hold and release codes for MoveTouchGet, which keeps one EventClick per pointer id.
 * GestureHandle raycasts every tracked pointer through RayPos, which moves the preview over
 * TouchCreat-tagged surfaces and sets canState. On release, PanleMoveCancle either places the unit
 * or cancels. ResetDate must run before anything that touches scrollView, and AddEvent must run
 * before StartEvent, because StartEvent uses btnTran.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchCreatManager_Checkpoint : MonoBehaviour
{
    #region
    /// <summary>
    /// canState starts each drag as enter, RayPos switches it between can and noCan, and
    /// PanleMoveCancle reads it on release.
    /// </summary>
    enum State
    {
        enter,
        can,
        noCan
    }
    enum Behaviour
    {
        no,
        zoom,
        click,
        move
    }
    #endregion

    CheckpointManager.CreatType creatType;
    public CheckpointManager.CreatType CreatType { get { return creatType; } }

    ScrollRect scrollView;
    int currentID;
    GameObject obj;
    Transform btnTran;
    List<EventClick> clickEventList = new List<EventClick>();
    /// <summary>
    /// One tracked pointer. clickID is the touch fingerId, or 0 for the mouse. initPressPos stays
    /// fixed while currentPos follows the pointer, and the two are compared on release to detect a
    /// tap.
    /// </summary>
    class EventClick
    {
        public int clickID;
        public Vector2 initPressPos;
        public float pressDeltaTime;
        public Vector2 currentPos;
        public EventClick(int _clickID, Vector2 _initPressPos)
        {
            clickID = _clickID;
            initPressPos = currentPos = _initPressPos;
            pressDeltaTime = Time.time;
        }
    }

    /// <summary>
    /// Set by RayPos to the sibling index of the parent of the last valid hit transform.
    /// </summary>
    public int currentIndex_parent;
    /// <summary>
    /// Placement target handed to CreatObjType. RayPos fills localPos and baseTran differently for
    /// each creat type.
    /// </summary>
    public Vector3 localPos;
    public Transform baseTran;
    Transform designation;
    public void ResetDate(CheckpointManager.CreatType _type, Transform _designation)
    {
        creatType = _type;
        scrollView = transform.GetComponent<ScrollRect>();
        designation = _designation;
    }
    /// <summary>
    /// Restores the scale of the previous button only when a different button is chosen. Touch
    /// updates stay off until EndEvent turns them back on.
    /// </summary>
    public void AddEvent(int _id, Vector2 _pos, Transform _btnTran)
    {
        currentID = _id;
        if (btnTran != null && btnTran != _btnTran)
            btnTran.localScale = Vector3.one;
        btnTran = _btnTran;
        CheckpointManager.Inst.touch.IsUpdate = false;
        DebugGame.Log("创建事件" + _id);
    }
    public void ControlScrollView(bool _isEnabled)
    {
        scrollView.enabled = _isEnabled;
    }

    bool isAddGet;
    float lastClickT;
    public void StartEvent()
    {
        // The chosen button stays enlarged while dragging. UIImageClickDrag_Checkpoint.CancleEvent
        // in EndEvent is the call meant to undo this.
        btnTran.localScale = Vector3.one * 1.2f;
        DebugGame.Log("check guide StartEvent 1");
        // Until a raycast hits a tagged surface, the state stays enter, and a release in that
        // state does nothing.
        canState = State.enter;
        CheckpointAIManager.Inst.ControlSwitchCol(false);
        ControlScrollView(false);
        obj = CheckpointManager.Inst.CreatObj(creatType, currentID);
        if (designation != null)
        {
            designation.Find("Image/Text").GetComponent<MultiText>().text = CheckpointManager.Inst.GetDesignationInfo(creatType, currentID);
            UIProp.Inst.ControlVettex(designation.gameObject, true).Born(obj.transform, 6f);
            designation.gameObject.SetActive(true);
        }
        // Only the direct children of the preview are checked for a NavMeshObstacle.
        foreach (Transform item in obj.transform)
        {
            if (item.GetComponent<UnityEngine.AI.NavMeshObstacle>())
                item.GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = false;
        }

        if (CreatType == CheckpointManager.CreatType.hero)
        {
            CheckpointManager.Inst.ChangeClickArea(CreatType);
        }
        CheckpointManager.Inst.ControlClickParent(true);

        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(
                    EventProp.UICheckPointEvent.ClickName.进入布兵状态));
        DebugGame.Log("check guide StartEvent 2");
    }
    /// <summary>
    /// With _isClose false, ControlClickParent(false) is skipped here; the placement path calls it
    /// itself after creating the unit. A null btnTran means no drag was ever set up, so the method
    /// does nothing.
    /// </summary>
    public void CancleEvent(bool _isClose = true)
    {
        if (btnTran == null)
            return;
        EndEvent();
        if (_isClose)
            CheckpointManager.Inst.ControlClickParent(false);
        CheckpointManager.Inst.DestroyObj();
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(
                    EventProp.UICheckPointEvent.ClickName.退出布兵状态));
        if (designation != null)
            designation.gameObject.SetActive(false);
    }
    void EndEvent()
    {
        btnTran.GetComponent<UIImageClickDrag_Checkpoint>()?.CancleEvent();
        ControlScrollView(true);
        CheckpointManager.Inst.touch.IsUpdate = true;
    }
    void Update()
    {
        GestureTouch();
        GestureHandle();
    }
    /// <summary>
    /// Phase codes are 0 for press, 1 for held or moved, and 2 for release or cancel. Only the
    /// touch at index 0 is read, and stationary touches leave currentPos unchanged.
    /// </summary>
    void GestureTouch()
    {
        if (MainProp.Inst.IS_EDITOR)
        {
            if (Input.GetMouseButtonDown(0))
            {
                MoveTouchGet(0, 0, Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                MoveTouchGet(1, 0, Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                MoveTouchGet(2, 0, Input.mousePosition);
            }
        }
        else
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (i == 0)
                {
                    switch (Input.GetTouch(i).phase)
                    {
                        case TouchPhase.Began:
                            MoveTouchGet(0, Input.GetTouch(i).fingerId, Input.GetTouch(i).position);
                            break;
                        case TouchPhase.Moved:
                            MoveTouchGet(1, Input.GetTouch(i).fingerId, Input.GetTouch(i).position);
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            MoveTouchGet(2, Input.GetTouch(i).fingerId, Input.GetTouch(i).position);
                            break;
                        case TouchPhase.Stationary:
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Lets other code inject a press. isAddGet marks the press so that a release within 3 pixels
    /// of it cancels without placing.
    /// </summary>
    public void AddTouchGet(int _i, Vector2 _pos)
    {
        isAddGet = true;
        DebugGame.LogError("放入点击 XXX   " + _i + "  " + _pos.ToString());
        EventClick ec = new EventClick(_i, _pos);
        AddEvents(ec);
        PanleMoveStart(ec, _i);
    }
    /// <summary>
    /// The lists are walked from the end so that removing the current entry doesn't shift entries
    /// still to be visited. A press whose id is already tracked is ignored.
    /// </summary>
    void MoveTouchGet(int _state, int _i, Vector2 _pos)
    {
        if (_state == 0)
        {
            bool isAdd = true;
            for (int curEventClickIndex = (clickEventList.Count - 1);
                curEventClickIndex >= 0; curEventClickIndex--)
            {
                if (clickEventList[curEventClickIndex].clickID == _i)
                    isAdd = false;
            }
            //增加
            if (isAdd)
            {
                // An ordinary press clears isAddGet, so only injected presses can turn a tap into
                // a cancel.
                isAddGet = false;
                EventClick ec = new EventClick(_i, _pos);
                AddEvents(ec);
                PanleMoveStart(ec, _i);
            }
        }
        else if (_state == 1)
        {
            //移动中
            if (clickEventList.Count > 0)
            {
                for (int curEventClickIndex = (clickEventList.Count - 1);
                    curEventClickIndex >= 0; curEventClickIndex--)
                {
                    EventClick curEventClick = clickEventList[curEventClickIndex];
                    if (curEventClick.clickID == _i)
                    {
                        curEventClick.currentPos = _pos;
                    }
                }
            }
        }
        else if (_state == 2)
        {
            if (clickEventList.Count > 0)
            {
                for (int curEventClickIndex = (clickEventList.Count - 1);
                    curEventClickIndex >= 0; curEventClickIndex--)
                {
                    EventClick curEventClick = clickEventList[curEventClickIndex];
                    if (curEventClick.clickID == _i)
                    {
                        curEventClick.currentPos = _pos;
                        // The release must be handled before the entry is removed, because
                        // PanleMoveCancle reads its positions.
                        PanleMoveCancle(curEventClick);//点击等于结束
                        RemoveEvents(curEventClick);
                    }
                }
            }
        }
    }

    void AddEvents(EventClick _clickEvent)
    {
        clickEventList.Add(_clickEvent);
    }
    void RemoveEvents(EventClick _clickEvent)
    {
        clickEventList.Remove(_clickEvent);
    }
    void PanleMoveStart(EventClick click, int _i)
    {

    }
    void PanleMove(EventClick click, int idx)
    {
        RayPos(click.currentPos);
    }
    /// <summary>
    /// Hides the follow marker first, and does so even when there is no preview. If no preview
    /// exists, the method returns right after that.
    /// </summary>
    void PanleMoveCancle(EventClick click)
    {
        if (CheckpointManager.Inst.followObj != null)
            CheckpointManager.Inst.followObj.gameObject.SetActive(false);

        if (obj == null)
            return;

        // Example: a press at (100,500) and a release at (101,501) are about 1.41 apart, which is
        // under 3, so this counts as a tap.
        bool isGet = Vector2.Distance(click.initPressPos, click.currentPos) < 3;
        if (isAddGet && isGet)
        {
            canState = State.noCan;
        }
        // lastClickT is updated on every release that has a preview, so canClick is false only for
        // two releases in the same frame time.
        bool canClick = Time.time - lastClickT > 0.001f;
        lastClickT = Time.time;
        switch (canState)
        {
            // Cancels without closing the click parent, then creates the unit at localPos on
            // baseTran and reopens the colliders.
            case State.can:
                canState = State.noCan;
                CancleEvent(false);
                CheckpointManager.Inst.CreatObjType(creatType, currentID, localPos, baseTran, false);
                CheckpointAIManager.Inst.ControlSwitchCol(true);
                CheckpointManager.Inst.ControlClickParent(false);
                CheckpointManager.Inst.Check_Guide(creatType);
                break;
            case State.noCan:

                CancleEvent();
                CheckpointAIManager.Inst.ControlSwitchCol(true);
                // The hint appears only when the pointer really moved between press and release.
                if (canClick && !isGet)
                {
                    UIMainProp.Inst.ShowHintText("*****");
                }
                break;
            // No valid surface was hit during the drag, so the preview and the drag state are left
            // as they are.
            case State.enter:

                break;
        }
    }


    void GestureHandle()
    {
        for (int i = 0; i < clickEventList.Count; i++)
        {
            var temp = clickEventList[i];
            PanleMove(temp, i);
        }
    }

    Vector3 creatPos;
    State canState;
    /// <summary>
    /// Does nothing without a preview.
    /// </summary>
    void RayPos(Vector2 pos)
    {
        if (obj == null)
            return;
        // The ray is cast from a point offset up and to the left of the pointer. Example: a
        // pointer at (300,400) casts from (250,450), and because the y check below uses this
        // offset value, 450 > 424 can pass.
        pos += new Vector2(-50, 50);
        Ray ray = CheckpointManager.Inst.touch.MyCamera.ScreenPointToRay(pos);
        RaycastHit tagHit;
        if (Physics.Raycast(ray, out tagHit))
        {
            if (tagHit.transform.tag == GameTag.TouchCreat.ToString())
            {
                creatPos = tagHit.point;
                obj.transform.position = creatPos;
                // A spot is valid only when the hit renderer's material is named "can (Instance)"
                // and the offset screen y is above 424.
                var state = tagHit.transform.GetComponent<MeshRenderer>().material.name == "can (Instance)" && pos.y > 424;

                canState = state ? State.can : State.noCan;
                // For turrets, the follow and shadow markers snap to the hit transform's position;
                // for other types they sit at the preview's position.
                Vector3 pos2 = creatType == CheckpointManager.CreatType.turret ? tagHit.transform.position : obj.transform.position;
                if (CheckpointManager.Inst.followObj != null)
                {
                    CheckpointManager.Inst.followObj.gameObject.SetActive(state);
                    CheckpointManager.Inst.followObj.transform.position = pos2;
                }
                CheckpointManager.Inst.shadowObj.gameObject.SetActive(state);
                CheckpointManager.Inst.shadowObj.transform.position = pos2;

                GameProp.Inst.ChangeColor(obj.transform, state);
                localPos = creatPos;
                // Turrets snap to the hit base, heroes use the free hit point with no base, and
                // roadblocks use the free point on the hit base. Any other type keeps creatPos and
                // leaves baseTran unchanged.
                switch (creatType)
                {
                    case CheckpointManager.CreatType.turret:
                        localPos = tagHit.transform.position;
                        baseTran = tagHit.transform;
                        break;
                    case CheckpointManager.CreatType.hero:
                        localPos = creatPos;
                        baseTran = null;
                        break;
                    case CheckpointManager.CreatType.roadblock:
                        localPos = creatPos;
                        baseTran = tagHit.transform;
                        break;
                }
                // This assumes the hit transform has a parent.
                currentIndex_parent = tagHit.transform.parent.GetSiblingIndex();
            }
        }
    }
    void OnEnable()
    {
        DebugGame.LogError(creatType + "被开启");
    }
    /// <summary>
    /// Disabling the component ends any drag in progress and re-enables the AI colliders.
    /// </summary>
    void OnDisable()
    {
        DebugGame.LogError(creatType + "被关闭");
        CancleEvent();
        CheckpointAIManager.Inst.ControlSwitchCol(true);

    }
    /// <summary>
    /// Takes a placed unit back off the field. For turrets, the loop frees the place of the first
    /// tower whose InitialID matches _id before asking CheckpointAIManager to replace that id. The
    /// notify carries the creat type as an int.
    /// </summary>
    public void TheArray(Transform _btnTran, int _id)
    {
        DebugGame.Log("下阵");
        btnTran = _btnTran;
        btnTran.GetComponent<UIImageClickDrag_Checkpoint>()?.CancleEvent();
        ControlScrollView(true);
        if (creatType == CheckpointManager.CreatType.turret)
        {
            foreach (Transform aa in CheckpointAIManager.Inst.aiTowerTransform)
            {
                var tempa = (AITower_Checkpoint)aa.Find("base").GetComponent<CheckpointBase>().ai;
                if (tempa.InitialID == _id)
                {
                    CheckpointProp.Inst.TurretPlaceTakeUpControl(tempa.baseName, tempa, false);
                    break;
                }
            }
        }
        CheckpointAIManager.Inst.ReplaceSpecifiedID(creatType, _id);
        CheckpointAIManager.Inst.ControlSwitchCol(true);

        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(
                    EventProp.UICheckPointEvent.ClickName.下阵, (int)creatType));

    }
}
