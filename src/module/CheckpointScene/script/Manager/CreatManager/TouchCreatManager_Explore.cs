/*
 * Runs drag-to-place for heroes in an explore scene, using the same press, hold and release
 * tracking as the checkpoint version. Valid spots are TouchCreat-tagged objects whose names
 * contain "heroBorn", and the preview snaps to the position of the hit transform. When no preview
 * exists, holding the pointer over an occupied spawn point removes that unit and starts a new drag
 * with its id, so placed heroes can be moved. On release, PanleMoveCancle removes the preview and
 * then creates the hero at the hit point or at the first free "born" child, or creates nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchCreatManager_Explore : MonoBehaviour
{
    #region
    /// <summary>
    /// canState is set to enter by StartEvent and to can or noCan by RayPos; PanleMoveCancle reads
    /// it on release.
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
    ScrollRect scrollView;
    int currentID;
    GameObject obj;
    Transform btnTran;
    List<EventClick> clickEventList = new List<EventClick>();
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

    public Vector3 localPos;
    /// <summary>
    /// Name of the last TouchCreat transform hit, which is used as the spawn-point key.
    /// </summary>
    public string crearDot;
    /// <summary>
    /// oldDot, oldPos and oldClickPos record where a picked-up hero came from. isOldCreat becomes
    /// true once the hit point moves more than 0.1 from oldClickPos.
    /// </summary>
    public string oldDot;
    public Vector3 oldPos;
    public Vector3 oldClickPos;
    public bool isOldCreat;

    public void ResetDate()
    {
        scrollView = transform.GetComponent<ScrollRect>();
    }
    /// <summary>
    /// Enlarges the new button to 1.2 and restores the previous one, if it differs, to scale 1.
    /// </summary>
    public void AddEvent(int _id, Vector2 _pos, Transform _btnTran)
    {
        currentID = _id;
        if (btnTran != null && btnTran != _btnTran)
            btnTran.localScale = Vector3.one;
        btnTran = _btnTran;
        btnTran.localScale = Vector3.one * 1.2f;
        DebugGame.Log("创建事件" + _id);
    }
    public void ControlScrollView(bool _isEnabled)
    {
        scrollView.enabled = _isEnabled;
    }

    bool isAddGet;
    /// <summary>
    /// It is -1 for a drag started from the list, and the removed hero's id when the hero was
    /// picked up from the field.
    /// </summary>
    public int oldOccID = -1;
    /// <summary>
    /// isOldCreat isn't reset here; the pickup path in RayPos clears it before calling this method.
    /// </summary>
    public void StartEvent(int _oldOccID = -1)
    {
        oldOccID = _oldOccID;
        canState = State.enter;
        ExploreAIManager.Inst.ControlSwitchCol(false);
        ControlScrollView(false);
        obj = ExploreManager.Inst.CreatObj(currentID);
    }
    /// <summary>
    /// Returns early when no button was ever chosen. EndEvent and the preview destroy happen
    /// together here.
    /// </summary>
    public void CancleEvent()
    {
        if (btnTran == null)
            return;
        EndEvent();
        ExploreManager.Inst.DestroyObj();
    }
    void EndEvent()
    {
        ControlScrollView(true);
        btnTran.localScale = Vector3.one;
    }
    void Update()
    {
        GestureTouch();
        GestureHandle();
    }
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
    /// An injected press sets isAddGet, so a release within 3 pixels of it counts as noCan.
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
    /// still to be visited. A press with an id that is already tracked adds nothing.
    /// </summary>
    void MoveTouchGet(int _state, int _i, Vector2 _pos)
    {
        if (_state == 0)
        {
            DebugGame.LogError("放入点击" + _i + "  " + _pos.ToString());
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
            DebugGame.LogError("移开点击");
            if (clickEventList.Count > 0)
            {
                for (int curEventClickIndex = (clickEventList.Count - 1);
                    curEventClickIndex >= 0; curEventClickIndex--)
                {
                    EventClick curEventClick = clickEventList[curEventClickIndex];
                    if (curEventClick.clickID == _i)
                    {
                        curEventClick.currentPos = _pos;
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
    /// <summary>
    /// Raycasts only while the pointer's screen y is above 550. At y 500, the preview and canState
    /// keep their last values.
    /// </summary>
    void PanleMove(EventClick click, int idx)
    {
        if (click.currentPos.y > 550)
        {
            RayPos(click.currentPos);
        }
    }
    /// <summary>
    /// CancleEvent runs before the switch, so the preview is already destroyed and the button
    /// restored when the creation decision is made.
    /// </summary>
    void PanleMoveCancle(EventClick click)
    {
        if (obj == null)
            return;

        if (isAddGet && Vector2.Distance(click.initPressPos, click.currentPos) < 3)
        {
            canState = State.noCan;
        }
        CancleEvent();
        switch (canState)
        {
            case State.can:
                DebugGame.Log("创建英雄");
                ExploreManager.Inst.DestroyObj();
                // A picked-up hero (oldOccID ≥ 0) is recreated only once its hit point has moved
                // more than 0.1 from the pickup point. A fresh drag always creates.
                if (!(oldOccID >= 0 && !isOldCreat))
                {
                    ExploreManager.Inst.CreatObjType(crearDot, currentID, localPos, oldOccID, oldDot, oldPos);
                }
                break;
            // When no spawn point was hit, the children of "born" under the grandparent of
            // colPrepar are scanned. The hero goes to the first one whose name isn't yet a key in
            // the creat dictionary, and nothing is created if all of them are taken.
            case State.enter:
                Transform colPreparTran = ExploreManager.Inst.colPrepar.transform.parent.parent;
                var colPreparBornTran = colPreparTran.Find(OtherStr.born.ToString());
                foreach (Transform item in colPreparBornTran)
                {
                    var hasKey = ExploreManager.Inst.IsContainsKeyCreatAIDic(item.name);
                    if (!hasKey)
                    {
                        ExploreManager.Inst.DestroyObj();
                        ExploreManager.Inst.CreatObjType(item.name, currentID, item.position, -1, oldDot, oldPos);
                        break;
                    }
                }
                break;
            case State.noCan:
                break;
        }
        ExploreAIManager.Inst.ControlSwitchCol(true);
        GlobalNotifier.Notify(EventProp.UIExploreEvent.Name, new EventProp.UIExploreEvent(
                    EventProp.UIExploreEvent.ClickName.退出布兵状态));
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
    void RayPos(Vector2 pos)
    {
        Ray ray = ExploreManager.Inst.touch.MyCamera.ScreenPointToRay(pos);
        RaycastHit tagHit;
        if (Physics.Raycast(ray, out tagHit))
        {
            if (tagHit.transform.tag == GameTag.TouchCreat.ToString())
            {
                creatPos = tagHit.point;
                crearDot = tagHit.transform.name;
                canState = crearDot.Contains("heroBorn") ? State.can : State.noCan;
                localPos = tagHit.transform.position;
                // Tracks whether a picked-up hero has been dragged away; a hit point within 0.1 of
                // the pickup point leaves isOldCreat false.
                if (oldOccID >= 0 && !isOldCreat)
                {
                    if (Vector3.Distance(oldClickPos, creatPos) > 0.1f)
                    {
                        isOldCreat = true;
                    }
                }

                // 第一次创建的对象
                if (obj == null)
                {
                    if (canState == State.can)
                    {
                        var hasKey = ExploreManager.Inst.IsContainsKeyCreatAIDic(crearDot);
                        if (hasKey)
                        {
                            isOldCreat = false;
                            oldDot = crearDot;
                            oldPos = localPos;
                            oldClickPos = creatPos;
                            //曾经就存在这个点
                            int i = ExploreManager.Inst.RemoveObj(crearDot);
                            AddEvent(i, Input.mousePosition, transform.Find("Viewport/Content").GetChild(i));
                            StartEvent(i);
                        }
                    }
                }
                else//创建的这个对象
                {
                    // An active drag only moves the preview and colours it by whether the spot is
                    // valid.
                    obj.transform.position = creatPos;
                    GameProp.Inst.ChangeColor(obj.transform, canState == State.can);
                }
            }
        }
    }

    void OnEnable()
    {
        DebugGame.LogError("被开启");
    }
    /// <summary>
    /// Disabling the component cancels any drag and re-enables the AI colliders.
    /// </summary>
    void OnDisable()
    {
        DebugGame.LogError("被关闭");
        CancleEvent();
        ExploreAIManager.Inst.ControlSwitchCol(true);
    }
}
