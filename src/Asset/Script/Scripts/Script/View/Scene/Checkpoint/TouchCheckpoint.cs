/*
 * Turns mouse or touch input into camera panning, pinch or scroll zoom, a decaying glide after a
 * fling, and taps on objects in the ClickRoom layer for the checkpoint scene. Each unpaused frame,
 * GestureTouch turns raw input into MoveTouchGet press, move and release calls, which keep one
 * EventClick record per pointer in clickEventList. GestureHandle then passes every record to
 * PanleMove, and LastMove applies any remaining glide. A press starts as a tap (isClick) and
 * becomes a drag once it moves clickMoveDis pixels; releasing a tap runs Click, while releasing a
 * fast drag starts the glide. Zoom changes focalLength within lookCollar and, through MoveZoom,
 * shifts the pan bounds in the_left_right. In the Prepare state, a press on a placed object hands
 * the touch to a TouchCreatManager_Checkpoint through ClickCancelPre.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CYVEREX.DiteScrpts.Dev;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
//触摸检测(采用私有化camera,不建议更改求值)

public class TouchCheckpoint : MonoBehaviour
{
    /// <summary>
    /// Zoom range: [1] is the focal length after screen scaling in Start, and [0] is that value
    /// minus downSkew. With focal 60 and downSkew 12, zoom is clamped to 48..60.
    /// </summary>
    float[] lookCollar = new float[2];
    //界限值
    float[] Left_Right = new float[] { -180, -150, 353, 296 };
    /// <summary>
    /// Working pan bounds that MovePlane clamps to, in the order x min, x max, z min, z max.
    /// MoveZoom rebuilds them from Left_Right each time, so its offsets never accumulate.
    /// </summary>
    float[] the_left_right = new float[] { -180, -150, 353, 296 };
    /// <summary>
    /// Inspector source that ReadConfig copies into both bound arrays. Its length must not exceed
    /// four, the size of those arrays.
    /// </summary>
    public float[] get_left_right = new float[] { -180, -150, 353, 296 };
    /// <summary>
    /// Cap on the glide speed recorded while dragging.
    /// </summary>
    public float maxMoveLastSpeed = 0.7f;
    //事件列表
    List<EventClick> clickEventList = new List<EventClick>();
    //未知速度
    public float unknownSpeed = 300;
    //摩擦力
    public float degression = 0.035f;
    /// <summary>
    /// Focal length change per pixel of pinch distance change; a scroll notch applies 30 times
    /// this, which is 12 with the defaults.
    /// </summary>
    public float lookShift = 0.4f;
    public float downSkew = 12;
    /// <summary>
    /// Scale from screen pixels to camera offset, used for panning and for the glide speed and
    /// direction.
    /// </summary>
    public float moveShift = 0.03f;
    /// <summary>
    /// Extra pan scale added as focal length falls below its maximum.
    /// </summary>
    public float lookDiminishing = 12;
    /// <summary>
    /// When false, IsPause drops all pointer records and input is skipped.
    /// </summary>
    public bool IsUpdate = true;
    public bool isEnter = true;
    //移动判断数据
    public float clickMoveDis = 0.1f;
    /// <summary>
    /// Multiplier on each glide step in LastMove.
    /// </summary>
    public float changeSpd = 1;

    //所有移动缩放等操作锁定镜头
    Camera _myCamera; public Camera MyCamera { get { return _myCamera; } }
    /// <summary>
    /// Camera rig read for focalLength and position. SetCameraTransform is called after every
    /// change to either.
    /// </summary>
    TelveTixCameraBaseMate telvetixCamera;
    /// <summary>
    /// Set on each press: no means one-finger pan, zoom means two-finger pinch.
    /// </summary>
    private Behaviour cameraBehaviour;
    /// <summary>
    /// Camera position when the current drag began. MovePlane offsets from it, so a pan is the
    /// total finger offset since the press, not a per-frame sum.
    /// </summary>
    private Vector3 startPosMove;

    //zoomdata
    private float oldZoom;
    //移动数据
    private Vector2 oldVe2;
    /// <summary>
    /// Glide direction: the last frame's pointer movement, reversed and scaled.
    /// </summary>
    private Vector2 oldVe2Move;
    private bool isLastMove;
    private float moveLastSpeed;

    /// <summary>
    /// When true, the pan vector is rotated 90° before it is applied.
    /// </summary>
    public bool isFlip = false;//是否需要镜头旋转90°

    /// <summary>
    /// 点击时的个体对象
    /// </summary>
    private GameObject clickObj;
    /// <summary>
    /// 是否单击
    /// </summary>
    private bool isClick = false;
    /// <summary>
    ///  避免打开两次UIMessage
    /// </summary>
    private bool hasOpenUI = false;

    /// <summary>
    /// Receives the touch after a Prepare-state press on a placed object; cleared on every press.
    /// </summary>
    private TouchCreatManager_Checkpoint creatManager;
    /// <summary>
    /// 是否放置物的预显示，屏幕拖动滑屏无法操作
    /// </summary>
    bool IsPreReplace { get { return clickObj != null && CheckpointManager.Inst.GameState == ProcessState.Prepare; } }

    //读取设置项
    public void ReadConfig()
    {
        // Copies the inspector bounds into both the base array and the working array, so zoom
        // offsets start from zero.
        for (int i = 0; i < get_left_right.Length; i++)
        {
            Left_Right[i] = get_left_right[i];
            the_left_right[i] = get_left_right[i];
        }
    }

    public void ChangeLeftAndRight(string _str)
    {
        string[] _strArr = _str.Split(';');
        for (int i = 0; i < _strArr.Length; i++)
        {
        }
    }

    private void Start()
    {
        ReadConfig();
        _myCamera = transform.GetComponent<Camera>();
        telvetixCamera = transform.GetComponent<TelveTixCameraBaseMate>();
        // Scales focal length only for screens taller than 1920 px. At 2400 px it is multiplied by
        // 1.25; shorter screens keep the inspector value.
        telvetixCamera.focalLength *= Mathf.Max(Screen.height / 1920f, 1);
        telvetixCamera.SetCameraTransform();

        // The range is taken after scaling, so zoom can only lower focal length from the start
        // value, by at most downSkew.
        lookCollar[1] = telvetixCamera.focalLength;
        lookCollar[0] = lookCollar[1] - downSkew;
        if (isEnter)
        {
            CheckpointManager.Inst.StartTran();
            CheckpointManager.Inst.touch = this;
            bool _temp = GameProp.Inst.isGuide;
        }
    }
    /// <summary>
    /// 指针移动检测不应该放到FixedUpdate里面，检测不应该跳帧！
    /// </summary>
    public void Update()
    {
        // IsPause returns true while input should run. The order matters: gather input, apply
        // drags, then apply glide.
        if (IsPause() == false) return;
        //Phone
        GestureTouch();
        //Hanlde
        GestureHandle();
        LastMove();
    }

    bool IsPause()
    {
        if (!GameProp.Inst.isUpdate || GameProp.Inst.isGuide || !IsUpdate ||
            CheckpointProp.Inst.suspended)
        {
            // Clearing records means a release after resuming finds no matching record, so it
            // neither taps nor starts a glide.
            if (clickEventList.Count > 0) clickEventList.Clear();
            return false;
        }
        return true;
    }

    private void GestureTouch()
    {
        // In the editor, the left mouse button acts as finger id 0.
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
            //PC端缩放
            var _wheel = Input.GetAxis("Mouse ScrollWheel");
            // Only the sign of the wheel is used. Each frame with any wheel movement changes focal
            // length by lookShift * 30; scrolling up lowers it.
            if (_wheel > 0 || _wheel < 0)
            {
                var _shift = 1;
                if (_wheel < 0) _shift = -1;
                var _setFocalLength = telvetixCamera.focalLength - _shift * lookShift * 30;
                telvetixCamera.focalLength = Mathf.Clamp(_setFocalLength, lookCollar[0], lookCollar[1]);
                MoveZoom(_setFocalLength);
            }
        }
        else
        {
            // Each touch is routed by phase and fingerId becomes the record id. Stationary touches
            // are ignored, so their records keep their last position.
            for (int i = 0; i < Input.touchCount; i++)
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
                }
            }
        }
    }

    /// <summary>
    /// _state 0 is press, 1 is move and 2 is release; _i is the finger id. A press over UI creates
    /// no record, so its later moves and release find nothing.
    /// </summary>
    private void MoveTouchGet(int _state, int _i, Vector2 _pos)
    {
        if (_state == 0)
        {
            //增加UI判断
            if (!PublicFunction.CheckClickUI())
            {
                Vector2 initPressPos = _pos;
                EventClick event_click = new EventClick(_i, initPressPos);
                AddEvents(event_click);
                // The finger id, not the list index, is passed as _idx, so finger 0 pans and
                // finger 1 starts a pinch.
                PanleMoveStart(event_click, _i);
            }
        }
        else if (_state == 1)
        {
            if (clickEventList.Count > 0)
            {
                // Updates every record with a matching id. The loop runs backwards so removals
                // during release do not skip entries.
                for (int i = clickEventList.Count - 1; i >= 0; i--)
                {
                    var click = clickEventList[i];
                    if (click.clickID == _i)
                    {
                        click.currentPos = _pos;
                    }
                }
            }
        }
        else if (_state == 2)
        {
            if (clickEventList.Count > 0)
            {
                for (int i = clickEventList.Count - 1; i >= 0; i--)
                {
                    var click = clickEventList[i];
                    if (click.clickID == _i)
                    {
                        click.currentPos = _pos;
                        // The release is handled before removal so PanleMoveCancle sees the final
                        // position and the record count still includes this pointer.
                        PanleMoveCancle(click);
                        RemoveEvents(click);
                    }
                }
            }
        }
    }

    private void AddEvents(EventClick _clickEvent)
    {
        clickEventList.Add(_clickEvent);
    }

    private void RemoveEvents(EventClick _clickEvent)
    {
        clickEventList.Remove(_clickEvent);
    }

    //拨动开始，根据点位判定行为
    private void PanleMoveStart(EventClick _click, int _idx)
    {
        //点击
        if (_idx == 0)
        {
            //拖动惯性重置
            if (moveLastSpeed <= 0.5f) ResetMoveLast(_click);
            // Because of the speed check above, a new press while the glide speed is still above
            // 0.5 keeps the old origin and the glide. PanleMove resets both once the press turns
            // into a drag.
            cameraBehaviour = Behaviour.no;
        }
        else if (_idx == 1)
        {
            moveLastSpeed = 0f;
            // Baseline pinch distance to the record at index 0. If this finger's record is the
            // only one, index 0 is itself and the baseline is 0.
            oldZoom = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
            cameraBehaviour = Behaviour.zoom;
        }
        // Every press, first or second finger, is checked as a possible tap.
        ClickGet(_click, _idx);
    }

    //点击调用
    private void ClickGet(EventClick _click, int _i)
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return;
        if (!GameProp.Inst.isUpdate)
            return;
        //-----------------
        isClick = true;
        clickObj = null;
        RaycastHit knock;
        Ray ray = MyCamera.ScreenPointToRay(_click.initPressPos);
        // Raycast is limited to the ClickRoom layer within 9999 units; a miss leaves clickObj
        // null, so Click later does nothing.
        if (Physics.Raycast(ray, out knock, 9999, LayerMask.GetMask(GameLayer.ClickRoom.ToString())))
        {
            clickObj = knock.collider.gameObject;
            DebugGame.Log(clickObj.name + "  " + CheckpointManager.Inst.GameState);
        }
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            // Event 3 is sent on every press not over UI.
            GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(3));
        }
        //两个时机清除
        creatManager = null;
        // In Prepare with a hit, the press goes to placement replacement instead of panning.
        if (IsPreReplace)
        {
            ClickCancelPre(_i, _click.currentPos);
            return;
        }
    }

    //拨动结束，根据状态行为拖动摄像机（滑动，缩放）
    private void PanleMove(EventClick _click, int _idx)
    {
        //如果是点击就不行使拖动
        if (isClick)
        {
            // The threshold is in screen pixels from the press point. With 0.1, a press at
            // (100,100) that reaches (100,101) becomes a drag. The frame it switches applies no
            // movement.
            if (Vector3.Distance(_click.currentPos, _click.initPressPos) >= clickMoveDis)
            {
                isClick = false;
                return;
            }
            return;
        }
        else
        {
            if (cameraBehaviour == Behaviour.no)
            {
                if (isLastMove)
                {
                    // Moves the drag origin to the current finger position, so the pan does not
                    // jump by the tap-threshold distance, and stops any glide.
                    ResetMoveLast(_click);
                }
                if (IsPreReplace)
                {
                    DebugGame.LogError("滑动");
                    return;
                }
                //俯视角改变比例对移动影响
                float _up = (lookCollar[1] - telvetixCamera.focalLength) * lookDiminishing * 0.00001f;
                // Offset points from the current finger back to the press point and is measured
                // from startPosMove, so the camera moves against the finger.
                Vector2 vector2 = (moveShift + _up) * (_click.initPressPos - _click.currentPos);
                if(isFlip)//旋转90°
                {
                    // (x, y) becomes (-y, x).
                    vector2 = new Vector2(-vector2.y, vector2.x);
                }
                // Screen y maps to world z; the camera height is kept.
                MovePlane(new Vector3(vector2.x, 0, vector2.y));

                //获取惯性
                float _speed = Vector3.Distance(_click.currentPos, oldVe2) * moveShift;
                moveLastSpeed = Mathf.Clamp(_speed, 0, maxMoveLastSpeed);
                oldVe2Move = -(_click.currentPos - oldVe2) * moveShift * 0.1f;
                oldVe2 = _click.currentPos;
            }
            else if (cameraBehaviour == Behaviour.zoom)
            {
                ///缩放
                if (clickEventList.Count < 2)
                {
                    cameraBehaviour = Behaviour.no;
                    ResetMoveLast(_click);
                    return;
                }
                // Only the record at index 1 drives the pinch, so zoom is applied once per frame.
                if (_idx != 1) return;
                var distance = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
                // Spreading the fingers lowers focal length: a distance change from 200 to 220 px
                // with lookShift 0.4 lowers it by 8.
                var _setFocalLength = telvetixCamera.focalLength - (distance - oldZoom) * lookShift;
                telvetixCamera.focalLength = Mathf.Clamp(_setFocalLength, lookCollar[0], lookCollar[1]);
                MoveZoom(_setFocalLength);
                // The baseline moves each frame, so zoom follows the per-frame change.
                oldZoom = distance;
            }
            //UI展示中排除点击操作
            if (hasOpenUI)
            {
                // After Click has opened the tower panel, the first drag frame sends event 3 once.
                GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(3));
                hasOpenUI = false;
            }
        }
    }

    private void MoveZoom(float _up)
    {
        // up is the distance below the maximum focal length. Bounds 0 and 3 shift by -up * 0.01,
        // and bounds 1 and 2 by +up * 0.01. With up = -12, the bounds become -179.88, -150.12,
        // 352.88 and 296.12.
        float up = _up - lookCollar[1];
        for (int i = 0; i < the_left_right.Length; i++)
        {
            float _a = 0.01f;
            switch (i)
            {
                case 0:
                case 3:
                    the_left_right[i] = Left_Right[i] - up * _a;
                    break;
                case 1:
                case 2:
                    the_left_right[i] = Left_Right[i] + up * _a;
                    break;
            }
        }
        telvetixCamera.SetCameraTransform();
    }

    private void ResetMoveLast(EventClick _click)
    {
        // The record's origin moves to its current point, so the next drag offset starts at zero
        // from the camera position saved here.
        _click.initPressPos = _click.currentPos;
        oldVe2 = _click.initPressPos;
        oldVe2Move = Vector2.zero;
        isLastMove = false;
        moveLastSpeed = 0f;
        startPosMove = telvetixCamera.position;
    }
    private void MovePlane(Vector3 _target)
    {
        Vector3 vec_plane = telvetixCamera.GetMovePos(_target, startPosMove);
        // The result of GetMovePos is clamped: x between bounds 0 and 1, z between bounds 2 and 3,
        // with y kept from the current camera.
        vec_plane = new Vector3(Mathf.Clamp(vec_plane.x, the_left_right[0], the_left_right[1]), telvetixCamera.position.y, Mathf.Clamp(vec_plane.z, the_left_right[2], the_left_right[3]));
        telvetixCamera.position = vec_plane;
        telvetixCamera.SetCameraTransform();
    }

    private void PanleMoveCancle(EventClick _click)
    {
        // Releasing a press that never passed the drag threshold counts as a tap.
        if (isClick)
        {
            Click();
            isClick = false;
            return;
        }
        // A drag released below speed 0.3 stops dead; otherwise LastMove carries the camera on.
        if (moveLastSpeed < 0.3f)
        {
            isLastMove = false;
            moveLastSpeed = 0f;
            oldVe2Move = Vector2.zero;
            return;
        }
        isLastMove = true;
    }

    /// <summary>
    /// 执行恒定执行的相关触摸调用
    /// </summary>
    private void GestureHandle()
    {
        // Here i is the list position, which PanleMove uses for pinch roles; PanleMoveStart used
        // the finger id instead.
        for (int i = 0; i < clickEventList.Count; i++)
        {
            var click = clickEventList[i];
            PanleMove(click, i);
        }
    }
    /// <summary>
    /// 最后拖动的惯性处理
    /// </summary>
    private void LastMove()
    {
        if (isLastMove)
        {
            if (moveLastSpeed > 0f)
            {
                // Speed falls by degression each frame. From the 0.7 cap at 0.035, the glide lasts
                // about 20 frames.
                moveLastSpeed -= degression;
                if (moveLastSpeed > 0f)
                {
                    // Step scale is speed * 300 * deltaTime * changeSpd: 0.6 * 300 * 0.016 ≈ 2.9
                    // times oldVe2Move.
                    float calculate = moveLastSpeed * unknownSpeed * Time.deltaTime * changeSpd;
                    // Each glide step is taken from the current position, because MovePlane
                    // offsets from startPosMove.
                    startPosMove = telvetixCamera.position;
                    MovePlane(new Vector3(oldVe2Move.x * calculate, 0, oldVe2Move.y * calculate));
                }
                else moveLastSpeed = 0f;
            }
        }
    }

    /// <summary>
    /// 点击替换选择
    /// </summary>
    /// <param name="_i"></param>
    /// <param name="_pos"></param>
    void ClickCancelPre(int _i, Vector2 _pos)
    {
        DebugGame.Log(clickObj.name + ":" + clickObj.tag);
        //大体现定，规定的tag防止层级发生改变
        Vector3 _pos3 = clickObj.transform.position;
        float _h = clickObj.transform.position.y;
        // The tag picks the type. Any other tag leaves turret and id 0 for the lookup below.
        var _type = CheckpointManager.CreatType.turret;
        int _id = 0;
        switch (clickObj.tag)
        {
            case "LevelTower":
                DebugGame.Log("check Click " + clickObj.name + " : " + clickObj.transform.parent.name);
                // Returns the replaced object's InitialID, which also names its UI list entry
                // below.
                _id = ReplaceClickOccupies(clickObj.name, CheckpointManager.CreatType.turret, _h, clickObj.transform);
                break;
            case "LevelRoadback":
                _type = CheckpointManager.CreatType.roadblock;
                DebugGame.Log("check Click " + clickObj.name + " : " + clickObj.transform.parent.name);
                _id = ReplaceClickOccupies(clickObj.name, CheckpointManager.CreatType.roadblock, _h, clickObj.transform);
                break;
            case "LevelHero":
                _type = CheckpointManager.CreatType.hero;
                DebugGame.Log("check Click " + clickObj.name + " : " + clickObj.transform.parent.name);
                _id = ReplaceClickOccupies(clickObj.name, CheckpointManager.CreatType.hero, _h, clickObj.transform);
                break;
            default:
                break;
        }
        var dic = CheckpointManager.Inst.touchCreatManagerDic;
        // Hands over only if a manager is registered for the type. The UI element path is built
        // from the type name and the id.
        if (dic.ContainsKey(_type))
        {
            GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(4, (int)_type));
            creatManager = dic[_type];
            creatManager.AddTouchGet(_i, _pos);
            creatManager.AddEvent(_id, _pos3, UIManager.GetTran<UICheckpoint>().Find("MainTab/Prepare/content/" + _type.ToString() + "/Viewport/Content/" + _id.ToString()));
            creatManager.StartEvent();
        }
    }

    //点击
    void Click()
    {
        // Uses the object hit at press time and acts only while the game state is Run.
        if (clickObj == null) return;
        DebugGame.Log(clickObj.name + ":" + clickObj.tag);
        if (CheckpointManager.Inst.GameState == ProcessState.Run)
        {
            if (clickObj.tag == "LevelTower")
            {
                DebugGame.Log("check Click " + clickObj.name + " : " + clickObj.transform.parent.name);
                // The tower key is the third comma-separated field of the parent's name, sent with
                // the parent's position as event 2.
                GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(2, clickObj.transform.parent.name.Split(',')[2], clickObj.transform.parent.position));
                hasOpenUI = true;
            }
            if(GameProp.Inst.IsTest)
            {
                if (clickObj.name == "landmine")
                {
                    var _render = clickObj.transform.parent.Find("show").GetComponent<MeshRenderer>();
                    // In test mode, a landmine's "show" renderer is set to the opposite of its
                    // current visibility.
                    _render.enabled = !_render.isVisible;
                }
            }
        }
    }

    /// <summary>
    /// 点击占用--被替换下去点物体
    /// </summary>
    /// <returns></returns>
    public int ReplaceClickOccupies(string _str, CheckpointManager.CreatType _type, float _h, Transform _clickObj)
    {
        int _id = 0;
        // The ai from CheckpointBase is cast by type, so the clicked object must carry the AI
        // class matching its tag.
        var _ai = _clickObj.GetComponent<CheckpointBase>().ai;
        switch (_type)
        {
            case CheckpointManager.CreatType.turret:
                AITower_Checkpoint _armAi = _ai as AITower_Checkpoint;
                _id = (_armAi).InitialID;
                // For turrets, the place is also released by passing false with the tower's
                // baseName.
                CheckpointProp.Inst.TurretPlaceTakeUpControl(_armAi.baseName, _armAi, false);
                break;
            case CheckpointManager.CreatType.hero:
                _id = ((_ai as AICardHero_Checkpoint).InitialID);
                break;
            case CheckpointManager.CreatType.roadblock:
                _id = ((_ai as AIRoadblockBasic_Checkpoint).InitialID);
                break;
            default:
                break;
        }
        CheckpointAIManager.Inst.ReplaceSpecifiedID(_type, _id);
        return _id;
    }
    private enum Behaviour
    {
        no,
        /// <summary>
        /// 缩放
        /// </summary>
        zoom,
        /// <summary>
        /// 点击
        /// </summary>
        click,
        /// <summary>
        /// 滑动
        /// </summary>
        move,
    }
    /// <summary>
    /// One mutable record per active pointer. Because it is a class, MoveTouchGet's position
    /// updates are seen by PanleMove through the list.
    /// </summary>
    private class EventClick
    {
        //ID
        public int clickID;
        //初触点
        public Vector2 initPressPos;
        //触发至今时间
        public float pressDeltaTime;
        //当前点
        public Vector2 currentPos;
        /// <summary>
        /// 事件初始化
        /// </summary>
        /// <param name="_clickID"></param>
        /// <param name="_initPressPos"></param>
        public EventClick(int _clickID, Vector2 _initPressPos)
        {
            clickID = _clickID;
            initPressPos = currentPos = _initPressPos;
            pressDeltaTime = TimeManager.TimeTime;
        }
    }
}
