/*
 * Handles input for the exploration scene. A drag that starts in the lower half of the screen acts
 * as a virtual joystick steering the main hero through ExploreManager and ExploreAIManager; the
 * mouse wheel moves the camera child along its local z; LateUpdate moves the rig toward the hero.
 * Input follows the same path as the checkpoint touch class: GestureTouch feeds MoveTouchGet,
 * which keeps clickEventList, and GestureHandle passes each record to PlayerMove. A press stays a
 * tap until it moves clickMoveDis pixels. IsUpdate starts false and Start sets it false again, so
 * input is ignored until it is set true from outside.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

//触摸检测(采用私有化camera,不建议更改求值)

public class TouchExplore : MonoBehaviour
{
    /// <summary>
    /// [1] is the camera's starting local z and [0] is that value plus downSkew. Scroll clamps z
    /// between them; a start of -300 gives -300..-290.
    /// </summary>
    float[] lookCollar = new float[2];
    //事件列表
    List<EventClick> clickEventList = new List<EventClick>();
    public float maxMoveLastSpeed = 0.7f;
    //未知速度
    public float unknownSpeed = 300;
    //摩擦力
    public float degression = 0.035f;
    public float lookShift = 0.4f;
    public float downSkew = 12;
    public float moveShift = 0.03f;
    public float lookDiminishing = 12;
    public bool IsUpdate = false;
    public bool isEnter = true;
    //移动判断数据
    public float clickMoveDis = 0.1f;

    //所有移动缩放等操作锁定镜头
    Camera _myCamera; public Camera MyCamera { get { return _myCamera; } }
    Transform mycamera_rotation;
    Vector3 mycamera_planePos;
    //游戏设置
    Vector3 disPos = new Vector3(98.7f, 414.2f, -338);
    private Behaviour cameraBehaviour;
    private Vector3 startPosMove;

    private float oldZoom;
    //移动数据
    private Vector2 oldVe2;
    private Vector2 oldVe2Move;
    private bool isLastMove;
    private float moveLastSpeed;

    public bool isFlip = false;//是否需要镜头90°
    /// <summary>
    /// 游戏迷雾墙
    /// </summary>
    public GameObject fog;
    public GameObject fogPlayer, fogPlayerOther;
    /// <summary>
    /// 点击时的个体对象
    /// </summary>
    private GameObject clickObj;
    /// <summary>
    /// 是否单击
    /// </summary>
    private bool isClick = false;
    /// <summary>
    /// 是否放置物的预显示，屏幕拖动滑屏无法操作
    /// </summary>
    bool IsPreReplace { get { return clickObj != null && CheckpointManager.Inst.GameState == ProcessState.Prepare; } }

    /// <summary>
    /// Screen y is measured from the bottom, so presses at or below this value are in the lower
    /// half. At 1920 px the limit is 960.
    /// </summary>
    float touchMoveH { get { return Screen.height * 0.5f; } }

    //读取设置项
    public void ReadConfig()
    {
        var config = GameProp.Inst.MyGameConfig;
        // Overrides the inspector value, fixing the zoom range at 10.
        downSkew = 10;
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
        // Requires a child at rotation/Camera. Its starting local z sets the zoom range.
        _myCamera = transform.Find("rotation/Camera").GetComponent<Camera>();
        mycamera_rotation = transform.Find("rotation");
        lookCollar[1] = transform.Find("rotation/Camera").localPosition.z;
        lookCollar[0] = lookCollar[1] + downSkew;
        if (isEnter)
        {
            IsUpdate = false;
            // Passes this instance and the fog objects to ExploreManager after input is disabled.
            ExploreManager.Inst.StartTran(this, fog, fogPlayer, fogPlayerOther);
        }
    }
    /// <summary>
    /// 指针移动检测不应该放到FixedUpdate里面，检测不应该跳帧！
    /// </summary>
    public void Update()
    {
        if (IsPause() == false) return;
        //Phone
        GestureTouch();
        //Hanlde
        GestureHandle();
    }
    public void LateUpdate()
    {
        // Runs after Update, so the rig follows the hero's position for this frame.
        CameraFollow();
    }

    bool IsPause()
    {
        // Unlike the checkpoint class, checkpoint suspension is not checked here.
        if (!GameProp.Inst.isUpdate || GameProp.Inst.isGuide || !IsUpdate)
        {
            if (clickEventList.Count > 0) clickEventList.Clear();
            return false;
        }
        return true;
    }

    private void GestureTouch()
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
            //PC端缩放
            var _wheel = Input.GetAxis("Mouse ScrollWheel");
            if (_wheel > 0 || _wheel < 0)
            {
                var _shift = 1;
                if (_wheel < 0) _shift = -1;
                Vector3 rotate = transform.Find("rotation/Camera").localPosition;
                // Scrolling up raises local z by lookShift * 30, which is 12 with the defaults,
                // clamped to at most 10 above the start.
                var _setFocalLength = rotate.z + _shift * lookShift * 30;
                transform.Find("rotation/Camera").localPosition = new Vector3(rotate.x, rotate.y, Mathf.Clamp(_setFocalLength, lookCollar[1], lookCollar[0]));
            }
        }
        else
        {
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

    private void MoveTouchGet(int _state, int _i, Vector2 _pos)
    {
        if (_state == 0)
        {
            // No UI check here, so presses over UI are recorded too.
            Vector2 initPressPos = _pos;
            EventClick event_click = new EventClick(_i, initPressPos);
            AddEvents(event_click);
            PanleMoveStart(event_click, _i);
        }
        else if (_state == 1)
        {
            if (clickEventList.Count > 0)
            {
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
            DebugGame.Log("check explore " + _i);
            if (clickEventList.Count > 0)
            {
                // Backward loop so removing the matched record does not skip entries.
                for (int i = clickEventList.Count - 1; i >= 0; i--)
                {
                    var click = clickEventList[i];
                    if (click.clickID == _i)
                    {
                        click.currentPos = _pos;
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
        if (_idx == 0)
        {
            // Only a first finger that starts in the lower half starts the joystick and agent
            // movement.
            cameraBehaviour = Behaviour.no;
            //屏幕下半部分
            if (_click.initPressPos.y <= touchMoveH)
            {
                ExploreManager.Inst.Control_JoyStickStart(_click.currentPos);
                ExploreAIManager.Inst.ControlAgentMove(true);
            }
        }
        else if (_idx == 1)
        {
            moveLastSpeed = 0f;
            // Baseline for a pinch; PlayerMove does nothing while the mode is zoom.
            oldZoom = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
            cameraBehaviour = Behaviour.zoom;
        }
        // Every press, including a second finger, starts as a possible tap.
        isClick = true;
    }

    //拨动结束，根据状态行为拖动摄像机（滑动，缩放）
    private void PanleMoveCancle(EventClick _click)
    {
        //屏幕下半部分
        if (_click.clickID == 0 && _click.initPressPos.y <= touchMoveH)
        {
            ExploreManager.Inst.Cancel_JoyStick();
            ExploreAIManager.Inst.ControlAgentMove(false);
        }
        // Lifting the second finger returns to joystick mode.
        if (_click.clickID == 1) cameraBehaviour = Behaviour.no;
        //如果是点击就不行使拖动
        if (isClick)
        {
            Click();
            isClick = false;
            DebugGame.Log("check explore PanleMoveCancle ");
            return;
        }
        // A released drag puts the hero back to idle.
        if (ExploreAIManager.Inst.MainAIHero != null)
            ExploreAIManager.Inst.MainAIHero.ChangeAnimOnce(AnimType.idle);
    }

    /// <summary>
    /// 执行恒定执行的相关触摸调用
    /// </summary>
    private void GestureHandle()
    {
        for (int i = 0; i < clickEventList.Count; i++)
        {
            var click = clickEventList[i];
            PlayerMove(click, i);
        }
    }
    //点击
    void Click()
    {
        if (clickObj == null) return;
        DebugGame.Log(clickObj.name + ":" + clickObj.tag);
        if (CheckpointManager.Inst.GameState == ProcessState.Run)
        {
            if (clickObj.tag == "LevelTower")
            {
            }
        }
    }

    /// <summary>
    /// 玩家移动
    /// </summary>
    /// <param name="_click"></param>
    /// <param name="_idx"></param>
    private void PlayerMove(EventClick _click, int _idx)
    {
        //如果是点击就不行使拖动
        if (isClick)
        {
            // The threshold is in screen pixels from the press point. The joystick only acts on
            // frames after the press has become a drag.
            if (Vector3.Distance(_click.currentPos, _click.initPressPos) >= clickMoveDis)
            {
                isClick = false;
                return;
            }
        }
        else
        {
            if (cameraBehaviour == Behaviour.no)
            {
                if (IsPreReplace)
                {
                    DebugGame.LogError("滑动");
                    return;
                }
                //屏幕下半部分
                if (_click.initPressPos.y <= touchMoveH)
                {
                    // The offset is measured from the press point, not per frame, so holding a
                    // finger away from it keeps steering. Screen (x, y) maps to world (x, 0, z).
                    var deltaMove = _click.currentPos - _click.initPressPos;
                    ExploreManager.Inst.Control_JoyStick(deltaMove);
                    Vector3 _path = new Vector3(deltaMove.x, 0, deltaMove.y);
                    ExploreAIManager.Inst.ControlRole(_path);

                    //获取惯性
                    float _speed = Vector3.Distance(_click.currentPos, oldVe2) * moveShift;
                    moveLastSpeed = Mathf.Clamp(_speed, 0, maxMoveLastSpeed);
                    oldVe2Move = -(_click.currentPos - oldVe2) * moveShift * 0.1f;
                    oldVe2 = _click.currentPos;
                }
            }
        }
    }

    public void CameraFollow()
    {
        // Moves the rig a fixed 0.3 units per frame toward the hero plus disPos, snapping when it
        // is within 0.3. A gap of 3 units takes 10 frames, so the follow speed depends on frame
        // rate.
        if (ExploreAIManager.Inst.MainAIHero == null) return;
        Vector3 _pos = ExploreAIManager.Inst.MainAIHero.Tran.position + disPos;
        float _degree = 0.3f;
        if (Vector3.Distance(transform.position, _pos) <= _degree)
        {
            transform.position = _pos;
        }
        else
        {
            Vector3 add = _degree * (_pos - transform.position).normalized;
            transform.position += add;
        }
    }

    public void DisVector(Vector3 _zooePos)
    {
        // Snaps the rig to the given point plus the follow offset with no easing.
        transform.position = _zooePos + disPos;
    }

    /// <summary>
    /// 摄像机转移
    /// </summary>
    public void CameraMove(Vector3 _startPos)
    {
        // Clearing the global flag makes IsPause fail, so input stops. The path is looked up from
        // this transform.
        GameProp.Inst.isUpdate = false;
        transform.Find("GameCamera/rotation").localPosition = new Vector3(-135, 0, -226);
        var _tweener = transform.Find("GameCamera/rotation");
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
    /// One record per active pointer. PlayerMove reads the updates made in MoveTouchGet through the
    /// shared references.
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
