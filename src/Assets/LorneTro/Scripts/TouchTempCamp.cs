/*
 * Drives a camera from mouse or touch input: dragging pans it inside a rectangular bound, two
 * fingers or the scroll wheel change its focal length within a range, and a short tap raycasts to
 * open a room screen. Each frame, Update checks the blocking flags, GestureTouch turns raw input
 * into MoveTouchGet calls (0 press, 1 move, 2 release), GestureHandle feeds every tracked pointer
 * to PanleMove, and LastMove coasts the camera after a fast release. The pointer list, isClick,
 * cameraBehaviour and the momentum fields are shared across these steps, so a press must be
 * registered before its moves and release mean anything. Start must run first because it caches
 * the camera components and computes the zoom range.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;



public class TouchTempCamp : MonoBehaviour
{
    /// <summary>
    /// Focal length range: index 0 is the minimum (start value minus downSkew), index 1 the maximum
    /// (the start value itself); every zoom path clamps to it.
    /// </summary>
    private float[] lookCollar = new float[2];
    /// <summary>
    /// Base pan bounds as x-min, x-max, z-min, z-max; the_left_right is the working copy that
    /// MoveZoom shifts and MovePlane clamps against.
    /// </summary>
    private float[] Left_Right = { -180, -150, 353, 296 };
    private float[] the_left_right = { -180, -150, 353, 296 };
    
    /// <summary>
    /// Copied into both bound arrays by ReadConfig, so it must hold at most four entries, the
    /// length of those arrays.
    /// </summary>
    public float[] get_left_right = { -180, -150, 353, 296 };
    
    
    public float maxMoveLastSpeed = 0.7f;
    public float unknownSpeed = 300;
    public float degression = 0.035f;
    public float lookShift = 0.4f;

    public float downSkew = 12;
    public float moveShift = 0.03f;
    public float lookDiminishing = 12;

    public bool IsUpdate = true;

    /// <summary>
    /// Active pointers in press order; GestureHandle passes each one's list index to PanleMove,
    /// where index 1 is treated as the pinch partner of index 0.
    /// </summary>
    private List<EventClick> clickEventList = new List<EventClick>();

    private Camera myCamera;
    public Camera MyCamera => myCamera;
    YF.DiteScrpts.Dev.TelveTixCameraBaseMate telvetixCamera;
    public bool isEnter = true;//是进入的边 
    public float clickMoveDis = 0.1f;
    public float changeSpd = 1f;
    public bool isCameraMove;
    private bool hasOpenUI;
    private Behaviour cameraBehaviour;

    /// <summary>
    /// One pointer's press; initPressPos serves as the drag anchor and is moved to currentPos
    /// whenever ResetMoveLast rebases the drag.
    /// </summary>
    class EventClick
    {
        public int clickID;
        public Vector2 initPressPos;
        public float pressDeltaTime;//接触的时间

        public Vector2 currentPos;

        public EventClick(int _clickID, Vector2 _initPressPos)
        {
            clickID = _clickID;
            initPressPos = currentPos = _initPressPos;
            pressDeltaTime = TimeManager.TimeTime;
        }
    }

    enum Behaviour
    {
        no = 0,
        zoom = 1,
        click = 2,
        move = 3,
    }
    
    
    public void ReadConfig()
    {
        for (int i = 0; i < get_left_right.Length; i++)
        {
            Left_Right[i] = get_left_right[i];
            the_left_right[i] = get_left_right[i];
        }
    }

    public void ChangeLeftAndRight(string _str)
    {

        var cStrs = _str.Split(';');
        for (int i = 0; i < cStrs.Length; i++)
        {
        }

    }
    private void Start()
    {
        ReadConfig();
        myCamera = transform.GetComponent<Camera>();
        telvetixCamera = transform.GetComponent<YF.DiteScrpts.Dev.TelveTixCameraBaseMate>();
        
        // Scales focal length up on screens taller than 1920 pixels and never down; a 2400-pixel
        // screen gives a factor of 1.25.
        telvetixCamera.focalLength *= Mathf.Max(1,Screen.height/1920.0f);//在这里做适配 
        
        telvetixCamera.SetCameraTransform();
        // The adapted value becomes both the maximum zoom and the focal length that OnDisable
        // restores.
        lookCollar[1] = startFocalLength=telvetixCamera.focalLength;
        lookCollar[0] = lookCollar[1]-downSkew;
        startPos= telvetixCamera.position;
        
        // The enter-side instance registers as touchDay and starts TempCampManage; any other
        // registers as touchNight.
        if (isEnter)
        {
            TempCampManage.Inst.touchDay = this;
            TempCampManage.Inst.StartTran(transform.parent.parent);
            if (GameProp.Inst.isGuide)
            {
                TempCampManage.Inst.CallbackGuideAC();
            }
        }
        else
        {
            TempCampManage.Inst.touchNight = this;
        }

        
        Angle = telvetixCamera.angle;
        SwingAngle = telvetixCamera.swingAngle;

    }

    private void OnDisable()
    {
        // Restores the position and focal length captured in Start; this overload leaves angle and
        // swing angle as they are.
        ChangeMovePosition(startPos,startFocalLength);
    }

    public void Update()
    {
        // IsPause returns true when input may run; any blocking flag skips the whole frame.
        if (!IsPause()) return;
        GestureTouch();
        GestureHandle();
        LastMove();
    }

    private bool IsPause()
    {
        if (!GameProp.Inst.isUpdate||GameProp.Inst.isGuide||!IsUpdate||TempCampManage.Inst.suspended||isCameraMove||TempCampSkillManager.Inst.skillActiveState)
        {
            // Dropping pointers while blocked keeps a gesture interrupted by a block from resuming
            // with stale press data.
            if (clickEventList.Count>0)clickEventList.Clear();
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
                MoveTouchGet(0,0,Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                MoveTouchGet(1,0,Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                MoveTouchGet(2,0,Input.mousePosition);
            }

            //模拟拉近
            if (Input.GetAxis("Mouse ScrollWheel") > 0||Input.GetAxis("Mouse ScrollWheel")<0)
            {
                // Each scroll tick changes focal length by lookShift*30 (12 with the default 0.4):
                // scrolling up lowers it, down raises it; MoveZoom receives the unclamped value.
                var tdirect = 1;
                if (Input.GetAxis("Mouse ScrollWheel") < 0)
                {
                    tdirect = -1;
                }

                var _zoom = telvetixCamera.focalLength - tdirect * lookShift*30;

                telvetixCamera.focalLength = Mathf.Clamp(_zoom, lookCollar[0], lookCollar[1]);
                MoveZoom(_zoom);
            }
        }
        else
        {
            // Touches are keyed by fingerId; Stationary touches produce no call, so their stored
            // position simply stays.
            for (var i = 0; i < Input.touchCount; i++)
            {
                switch (Input.GetTouch(i).phase)
                {
                    case TouchPhase.Began:
                        MoveTouchGet(0,Input.GetTouch(i).fingerId,Input.GetTouch(i).position);
                        break;
                    case TouchPhase.Moved:
                        MoveTouchGet(1,Input.GetTouch(i).fingerId,Input.GetTouch(i).position);
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        MoveTouchGet(2,Input.GetTouch(i).fingerId,Input.GetTouch(i).position);
                        break;
                    default:
                        break;
                }
            }
  
        }
        
       
    }
    private void MoveTouchGet(int _state, int _i,Vector2 _pos)
    {
        if (_state == 0)
        {
            
            // Presses over UI are never added, so their later move and release find no matching
            // entry and do nothing.
            if (PublicFunction.CheckClickUI() == false)
            {
                var pos =  _pos;
                var clickEvent = new EventClick(_i,pos);
                AddEvents(clickEvent);
                // The id passed on is the fingerId (always 0 for the mouse), so PanleMoveStart
                // branches on finger id rather than list position.
                PanleMoveStart(clickEvent, _i);
            }
            

        }
        else if (_state == 1)
        {
            if (clickEventList.Count <= 0); else
            for (var i = clickEventList.Count - 1;i >= 0;i--)
            {
                var clickEvent = clickEventList[i];
                if (clickEvent.clickID == _i)
                {
                    clickEvent.currentPos = _pos;
                }
            }
        }
        else if (_state == 2)
        {
            // The loop runs backwards so RemoveEvents can delete an entry without skipping the one
            // after it.
            if (clickEventList.Count <= 0); else
            for (var i = clickEventList.Count - 1;i >= 0;i--)
            {
                var clickEvent =  clickEventList[i];
                if (clickEvent.clickID == _i)
                {
                    clickEvent.currentPos = _pos;
                    PanleMoveCancle(clickEvent);
                    RemoveEvents(clickEvent); 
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
    
    /// <summary>
    /// Finger 0 starts a pan, rebasing the anchor only when coast speed is at most 0.5; above that,
    /// PanleMove rebases later once isLastMove is seen. Finger 1 kills momentum and records the
    /// starting finger spacing, assuming another pointer is already at list index 0.
    /// </summary>
    private void PanleMoveStart(EventClick _click, int _idx)
    {
        if (_idx == 0)
        {
            if (moveLastSpeed <= 0.5f)
                ResetMoveLast(_click);
            cameraBehaviour = Behaviour.no;
        }
        else if (_idx == 1)
        {
            moveLastSpeed = 0;
            oldZoom = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
            cameraBehaviour = Behaviour.zoom;
        }
        ClickGet(_click, _idx);
    }

    private bool isClick;
    private GameObject clickObj;

    void ClickGet(EventClick _click, int _i)
    {
        // A press over a UI object, or while isUpdate is off, leaves isClick and clickObj as they
        // were.
        if (EventSystem.current.IsPointerOverGameObject()) return;
        if (!GameProp.Inst.isUpdate) return;//在操作其他界面就不执行
        isClick = true;
        clickObj = null;
         // Only the enter side raycasts, against the ClickRoom layer, so on the other side
         // clickObj stays null and Click does nothing.
         Ray ray = myCamera.ScreenPointToRay(_click.initPressPos);//每个人点击的时候
        if (isEnter)
        {
                            
            if (Physics.Raycast(ray, out RaycastHit hit, 9999f,
                LayerMask.GetMask(GameLayer.ClickRoom.ToString())))
            {
                clickObj =  hit.collider.gameObject;
                DebugGame.Log(clickObj.name + "  " + CheckpointManager.Inst.GameState);
            }
        }
    }

    float moveLastSpeed;//最后移动的速度
    public bool isFlip = false;
    /// <summary>
    /// While isClick is set, motion is only measured; once the pointer is clickMoveDis pixels from
    /// its press point the press turns into a drag or pinch.
    /// </summary>
    private void PanleMove(EventClick _click, int _idx)
    {
        if (isClick)
        {
            if (Vector3.Distance(_click.currentPos, _click.initPressPos) < clickMoveDis); else 
            {
                isClick = false;
            }
        }
        else
        {
            if (cameraBehaviour == Behaviour.no)
            {
                if (isLastMove)
                    ResetMoveLast(_click);

                // Extra pan gain grows as focal length drops below its maximum; 12 below with
                // lookDiminishing 12 adds 0.00144 to moveShift 0.03.
                var tSwift = (lookCollar[1] - telvetixCamera.focalLength) * lookDiminishing*1e-5f;

                // The offset is measured from the press anchor, not the last frame, and MovePlane
                // applies it to startPosMove, so drag steps do not accumulate; the camera moves
                // opposite to the finger.
                var movePos = (moveShift+tSwift) * (_click.initPressPos - _click.currentPos);

                if (isFlip)
                {
                    // Rotates the offset 90 degrees so a flipped layout pans along the swapped
                    // axes.
                    movePos = new Vector2(-movePos.y,movePos.x);
                }
                MovePlane(new Vector3(movePos.x, 0, movePos.y));

                // Coast speed comes from this frame's finger travel: 20 pixels times 0.03 gives
                // 0.6, clamped at maxMoveLastSpeed. oldVe2Move keeps the direction opposite that
                // motion for LastMove.
                var _speed = Vector3.Distance(_click.currentPos, oldVe2)*moveShift;
                moveLastSpeed = Mathf.Clamp(_speed, 0, maxMoveLastSpeed);
                oldVe2Move = -(_click.currentPos - oldVe2) * moveShift * 0.1f;
                oldVe2 = _click.currentPos;
            }
            else
            {
                // When the second finger lifts, the pinch reverts to a pan and the anchor is
                // rebased so the camera does not jump.
                if (clickEventList.Count < 2)
                {
                    cameraBehaviour = Behaviour.no;
                    ResetMoveLast(_click);
                    return;
                }
                // Only the second pointer's pass applies zoom, so it happens once per frame.
                if (_idx != 1) return;
                var currentZoom = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
                // Fingers spreading by 10 pixels lowers focal length by 4 with lookShift 0.4,
                // which zooms in.
                var _zoom = telvetixCamera.focalLength - (currentZoom - oldZoom) * lookShift;
                telvetixCamera.focalLength = Mathf.Clamp(_zoom, lookCollar[0], lookCollar[1]);
                MoveZoom(_zoom);
                oldZoom = currentZoom;
            }
            if (hasOpenUI)
            {
                GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name,
                    new EventProp.UICheckPointEvent(3));
                hasOpenUI = false;
            }
        }
    }

    Vector3 startPosMove;
    float oldZoom;//两个手指缩放上次操作的值
    Vector2 oldVe2;
    Vector2 oldVe2Move;


    public Vector3 startPos;
    public float startFocalLength;
    
    /// <summary>
    /// Each overload writes only the fields it receives, then SetCameraTransform applies them to
    /// the camera.
    /// </summary>
    public void ChangeMovePosition(Vector3 _movePos,float _lookMove,float _angle,float _swingA)
    {
        telvetixCamera.position = _movePos;
        telvetixCamera.angle = _angle;
        telvetixCamera.swingAngle = _swingA;
        
        telvetixCamera.focalLength = _lookMove;
         telvetixCamera.SetCameraTransform();
    }
    
    public void ChangeMovePosition(Vector3 _movePos,float _lookMove)
    {
        telvetixCamera.position = _movePos;
        telvetixCamera.focalLength = _lookMove;
        telvetixCamera.SetCameraTransform();
    }
    
    public void ChangeMovePosition(float _lookMove)
    {
        telvetixCamera.focalLength = _lookMove;
        telvetixCamera.SetCameraTransform();
    }
    public void ChangeMovePosition(Vector3 _movePos)
    {
        telvetixCamera.position = _movePos;
        telvetixCamera.SetCameraTransform();
    }

    float moveStartTime;

    public float Angle;
    public float SwingAngle;
    /// <summary>
    /// Meant to be called every frame: the lerp factor grows by 0.5 per second since the first
    /// call, reaching 1 after two seconds; within 1 unit it snaps and resets the timer, with 0
    /// meaning not started.
    /// </summary>
    public void ChangeMovePosition_Lerp(Vector3 _movePos)
    {
        var distan =  Vector3.Distance(telvetixCamera.position, _movePos);
        if (Vector3.Distance(telvetixCamera.position, _movePos)>1)
        {
            if (moveStartTime == 0)
            {
                moveStartTime = Time.time;
            }
            var _lastRate = Mathf.Clamp((Time.time - moveStartTime) * 0.5f, 0, 1);
            telvetixCamera.position = Vector3.Lerp(telvetixCamera.position, _movePos,_lastRate);
        }
        else
        {
            moveStartTime = 0;
            telvetixCamera.position = _movePos;
        }
        telvetixCamera.SetCameraTransform();
    }

    /// <summary>
    /// 获取当前相机的坐标 调试用 
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPos()
    {
        return telvetixCamera.position;
    }
    public Vector3 GetLocalPos()
    {
        return telvetixCamera.transform.localPosition;
    }

    
    public float GetH()
    {
        return  telvetixCamera.focalLength;
    }

    void MoveZoom(float _up)
    {
        
        // zoomSpace is 0 at maximum focal length and negative when zoomed in; at 10 below, entries
        // 0 and 1 each move 0.1 toward each other, entry 2 drops by 0.1 and entry 3 rises by 0.1.
        var zoomSpace = _up - lookCollar[1];
        for (var i = 0;i < the_left_right.Length;i++)
        {
            float tSift = 0.01f;
            switch (i)
            {
                case 0:
                    the_left_right[i] = Left_Right[i] - zoomSpace*tSift;
                    break;
                case 1:
                    the_left_right[i] = Left_Right[i] + zoomSpace*tSift;
                    break;
                case 2:
                    the_left_right[i] = Left_Right[i] + zoomSpace*tSift;
                    break;
                case 3:
                    the_left_right[i] = Left_Right[i] - zoomSpace*tSift;
                    break;
                default:
                    break;
            }
        }
        telvetixCamera.SetCameraTransform();
    }

    /// <summary>
    /// Rebases the drag to the pointer's current position and the camera's current position, so
    /// later offsets start from zero, and stops any coasting.
    /// </summary>
    void ResetMoveLast(EventClick _click)
    {
        _click.initPressPos = _click.currentPos;
        oldVe2 = _click.initPressPos;
        oldVe2Move = Vector2.zero;
        isLastMove = false;
        moveLastSpeed = 0;
        startPosMove = telvetixCamera.position;
       
    }
    void MovePlane(Vector3 _target)
    {
        var targetPos = telvetixCamera.GetMovePos(_target,startPosMove);
        // Height is kept from the current position; only x and z are clamped to the zoom-adjusted
        // bounds.
        targetPos = new Vector3(Mathf.Clamp(targetPos.x, the_left_right[0], the_left_right[1]),
            telvetixCamera.position.y, 
            Mathf.Clamp(targetPos.z, the_left_right[2], the_left_right[3]));
        telvetixCamera.position = targetPos;
        telvetixCamera.SetCameraTransform();
    }

    bool isLastMove;

    private void PanleMoveCancle(EventClick _click)
    {
        if (isClick)
        {
            Click();
            isClick = false;
        }
        else
        {
            // A release still flagged as a click counts as a tap; a drag released below speed 0.3
            // stops dead, otherwise LastMove coasts it.
            if (moveLastSpeed < 0.3f)
            {
                isLastMove = false;
                moveLastSpeed = 0;
                oldVe2Move = Vector2.zero;
            }
            else
            {
                isLastMove = true;

            }
        }
    }
    
    void GestureHandle()
    {
        // Passes the list index, not the fingerId, which is what PanleMove's pinch check uses.
        for ( int i = 0; i < clickEventList.Count; i++)
        {
            var clickEvent = clickEventList[i];
            PanleMove(clickEvent,i);
        }
    }

    private void LastMove()
    {
        if (isLastMove)
        {
            if (moveLastSpeed > 0)
            {
                // Speed drops by degression once per frame, so 0.7 with 0.035 coasts for about 20
                // frames regardless of frame time.
                moveLastSpeed -= degression;
                if (moveLastSpeed > 0)
                {
                    float speed = moveLastSpeed * unknownSpeed * Time.deltaTime*changeSpd;
                    // Each coasting step starts from the current position, so steps accumulate,
                    // unlike dragging which stays anchored.
                    startPosMove = telvetixCamera.position;
                    MovePlane(new Vector3(oldVe2Move.x * speed, 0, oldVe2Move.y * speed));
                }
                else
                {
                    moveLastSpeed = 0;
                }
            }
        }
    }
    void Click()
    {
        if (clickObj == null) return;
        DebugGame.Log(clickObj.name+":"+clickObj.tag);
        if (isEnter)
        {
            DebugGame.LogError("点击跳转界面" + clickObj.name);
            // The object named "machine" sends a refresh event with 12 and reports point 923
            // through SDKManager instead of opening a room; any other hit opens UITempCampRoom
            // with the object's name.
            if (clickObj.name == "machine")
            {
            
                GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, 
                    new EventProp.RefreshTempcampResEvent(12));
                SDKManager.inst.BuryThePoint(923);
                return;
            }
            
            GlobalNotifier.Notify(EventProp.TempcampEvent.Name,new EventProp.TempcampEvent(10,"false"));
            
            UIManager.Show<UITempCampRoom>(clickObj.name);
        }
    }
}
