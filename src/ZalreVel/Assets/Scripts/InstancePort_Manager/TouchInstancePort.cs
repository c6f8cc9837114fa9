/*
 * Turns mouse or touch input into joystick-style movement for InstancePortManager and makes this
 * object chase the player card. Each frame Update first calls IsPause, which drops tracked presses
 * and reports no touch movement while input is blocked. GestureTouch then maps mouse button states
 * or touch phases to states 0 (press), 1 (move) and 2 (release) and feeds MoveTouchGet, which
 * keeps EventClick entries keyed by finger id in clickEventList. GestureHandle walks that list
 * and, while cameraBehaviour is no, sends each press's offset from its start point to
 * Control_JoyStick, and LateUpdate moves the object toward the player only while the game state is
 * Run.
 */
using System.Collections.Generic;

using UnityEngine;

public class TouchInstancePort : MonoBehaviour
{
    /// <summary>
    /// PanleMoveStart sets no for id 0 and zoom for id 1, and PlayerMove acts only under no.
    /// </summary>
    private enum Behaviour
    {
        no,
        zoom,
        click,
        move
    }

    /// <summary>
    /// One tracked press: clickID is 0 for the mouse or the touch fingerId, and currentPos is
    /// updated on move and release while initPressPos stays fixed.
    /// </summary>
    private class EventClick
    {
        public int clickID;
        public Vector2 initPressPos;
        public float pressDeltaTime;

        public Vector2 currentPos;

        public EventClick(int _clickID, Vector2 _initPressPos)
        {
            clickID = _clickID;
            initPressPos = currentPos = _initPressPos;
            pressDeltaTime = TimeManager.TimeTime;
        }
    }

    public bool IsUpdate;

    private Behaviour cameraBehaviour;
    /// <summary>
    /// Screen y grows upward, so only presses starting at or below 90% of the height drive the
    /// joystick; on a 1920 px screen the cutoff is 1728.
    /// </summary>
    private float touchMoveH => Screen.height * 0.9f;

    private List<EventClick> clickEventList = new List<EventClick>();

    /// <summary>
    /// Offset added to the player's position to get the follow target: 37.4 up and 21.38 back along
    /// z.
    /// </summary>
    private Vector3 disPos = new Vector3(0, 37.4f, -21.38f);

    private void Start()
    {
        // Registers this component with the manager together with the grandparent transform.
        InstancePortManager.Inst.StartTran(transform.parent.parent,this);
    }

    // Update is called once per frame
    public void Update()
    {
        // IsPause returns false when input must be ignored, so no presses are read or handled that
        // frame.
        if (!IsPause()) return;
        GestureTouch();
        GestureHandle();
    }
    public void LateUpdate()
    {
        if (InstancePortManager.Inst.GameState == ProcessStateAug.Run)
        {
            CameraFollow();
        }
    }
    bool IsPause()
    {
        // Clearing here means a press held through a blocked frame is forgotten, so its later move
        // and release find no entry and do nothing.
        if (!GameProp.Inst.isUpdate || GameProp.Inst.isGuide|| !IsUpdate|| InstancePortManager.Inst.suspended)
        {
            if (clickEventList.Count > 0) clickEventList.Clear();
            InstancePortManager.Inst.IsTouchMove(false);
            return false;
        }
        return true;
    }

    #region 设配输入查询
    private void GestureTouch()
    {
        // Only the left button is read, always as id 0, so only the single-press path runs in the
        // editor.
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
            // Stationary touches are not handled, so a finger held still keeps its last currentPos
            // and keeps sending the same offset.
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
            Vector2 initPositionVec = _pos;
        
            EventClick clickEvent = new EventClick(_i, initPositionVec);
            AddEvents(clickEvent);
            PanleMoveStart(clickEvent, _i);

        }
        else if (_state == 1)
        {
            if (clickEventList.Count > 0)
            {
                // Walks backward so that removing an entry in the release branch does not skip the
                // next one; every entry with the matching id is updated.
                for (var i = clickEventList.Count-1; i >=0;i-- )
                {
                    EventClick clickEvent = clickEventList[i];

                    if (clickEvent.clickID == _i)
                    {
                        clickEvent.currentPos = _pos;
                    }
                }
            }
        }
        else if (_state == 2)
        {
            if (clickEventList.Count > 0)
            {
                for (var i = clickEventList.Count-1;i>=0;i--)
                {
                    EventClick clickEvent = clickEventList[i];
                
                    if (clickEvent.clickID == _i)
                    {
                        clickEvent.currentPos = _pos;

                        // Must run before RemoveEvents because it reads the press's id and the
                        // shared cameraBehaviour.
                        PanleMoveCancle(clickEvent);
                        RemoveEvents(clickEvent);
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

    private void PanleMoveStart(EventClick _click, int _idx)
    {
        // A new id 0 press resets to no and starts the joystick only for presses below touchMoveH;
        // id 1 switches to zoom, which stops PlayerMove for all presses until finger 1 lifts.
        if (_idx == 0)
        {
            cameraBehaviour = Behaviour.no;
            if(_click.initPressPos.y<=touchMoveH)
                InstancePortManager.Inst.Control_JoyStickStart(_click.currentPos);
        }
        else if (_idx == 1)
        {
            cameraBehaviour = Behaviour.zoom;
        }
    }
    private void PanleMoveCancle(EventClick _click)
    {
        // Zoom ends only when finger 1 lifts; lifting finger 0 tells the manager touch movement
        // has stopped.
        if (_click.clickID == 1 && cameraBehaviour == Behaviour.zoom)
            cameraBehaviour = Behaviour.no;
        if (_click.clickID == 0)
            InstancePortManager.Inst.IsTouchMove(false);
    }
    #endregion
    #region 手势结果监听

    private void GestureHandle()
    {
        for (int i = 0; i < clickEventList.Count; i++)
        {
            EventClick clickEvent = clickEventList[i];
            PlayerMove(clickEvent, i);
        }
    }
    #endregion
    #region 手势处理

    private void PlayerMove(EventClick _click, int _idx)
    {
        if (cameraBehaviour == Behaviour.no)
        {
            if (_click.initPressPos.y <= touchMoveH)
            {
                // The offset is from the press start, not per frame: start (100,200) and current
                // (160,180) sends (60,-20).
                Vector2 vec2 = _click.currentPos - _click.initPressPos;
                InstancePortManager.Inst.Control_JoyStick(vec2);
            }
        }
    }
    
    /// <summary>
    /// Moves 0.3 units per LateUpdate call regardless of frame time; from 1 unit away it takes
    /// three steps to 0.1 and then snaps on the fourth.
    /// </summary>
    public void CameraFollow()
    {
        AICardHero_InstancePort card = InstancePortAIManager.Inst.playerCard;
        if (card == null||card.Tran == null) return;
        Vector3 targetPos = card.Tran.position + disPos;
        float addSpeed = 0.3f;
        if(Vector3.Distance(transform.position,targetPos)<=addSpeed)
        {
            transform.position = targetPos;
            return;
        }
        Vector3 pos = addSpeed * (targetPos - transform.position).normalized;
        transform.position += pos;
    }
    #endregion

    public Camera GetCamera()
    {
        return transform.GetComponent<Camera>();
    }
}
