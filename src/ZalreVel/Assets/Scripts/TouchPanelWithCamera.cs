/*
 * Drives a map camera from mouse or touch: a one-finger drag pans, a two-finger pinch or the
 * scroll wheel zooms, a short press picks a clickable object, and a fast drag that is released
 * keeps gliding. Update gates on IsPause, GestureTouch turns raw input into press, move and
 * release calls on MoveTouchGet, GestureHandle passes each tracked EventClick to PanleMove, and
 * LastMove applies the decaying glide. Position and focal length live on the
 * TelveTixCameraBaseMate component and each change is followed by SetCameraTransform. MoveZoom
 * rescales the pan bounds in the_left_right from the base Left_Right and passes a zoom ratio to
 * SoundManager. On release, a press that never moved clickMoveDis pixels runs Click, which routes
 * the raycast hit by name and tag to game systems.
 */
using System.Collections.Generic;

using UnityEngine;

using YF.DiteScrpts.Dev;

public class TouchPanelWithCamera : MonoBehaviour
{
    private enum Behaviour
    {
        no,
        zoom,
        click,
        move
    }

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

    private Camera myCamera;
    private TelveTixCameraBaseMate telvetixCamera;
    /// <summary>
    /// Clamp range for focal length: index 0 is the lower bound and index 1 the upper bound.
    /// </summary>
    public float[] lookCollar = new float[2];
    /// <summary>
    /// Base pan bounds in MovePlane's order: x min, x max, z min, z max.
    /// </summary>
    public float[] Left_Right = new float[4] { -100, 0, -90, -10 };//世界场景左右上下边界
    /// <summary>
    /// The bounds MovePlane actually clamps to, recomputed from Left_Right by MoveZoom at each zoom
    /// change.
    /// </summary>
    public float[] the_left_right=new float[4] { -100, 0, -90, -10 };//这个场景左右上下边界

    private Behaviour cameraBehaviour;

    private List<EventClick> clickEventList = new List<EventClick>();

    /// <summary>
    /// Camera position when the current drag started; MovePlane offsets are applied to it, not to
    /// the current position.
    /// </summary>
    private Vector3 startPosMove;
    /// <summary>
    /// Finger distance of the pinch on the previous frame.
    /// </summary>
    private float oldZoom;
    /// <summary>
    /// oldVe2 is the finger position on the previous frame and oldVe2Move the glide direction
    /// derived from it.
    /// </summary>
    private Vector2 oldVe2;
    private Vector2 oldVe2Move;

    private bool isLastMove;
    /// <summary>
    /// Glide strength, capped at maxMoveLastSpeed and lowered by degression every frame in
    /// LastMove.
    /// </summary>
    private float moveLastSpeed;
    public float maxMoveLastSpeed = 0.7f;
    public float unknownSpeed = 300f;
    public float degression = 0.035f;
    public float lookShift = 0.13f;
    public float downSkew = 12;
    public float moveShift = 0.03f;
    public float lookDiminishing = 12;
    public float changeSpd = 1;
    public bool isCameraMove;
    private float moveStartTime;
    /// <summary>
    /// Pixels a press may travel from its start and still count as a click.
    /// </summary>
    public float clickMoveDis = 15;

    #region 左右点数写入

    public void ChangeLeftAndRight(string  _str)
    {
        string[] strs = _str.Split(';');
        for(int i=0;i< strs.Length; ++i)
        {

        }
    }

    #endregion
    // Use this for initialization
    private void Start()
    {
        // Focal length is scaled up only on screens taller than 1920 px: at 2400 px it is
        // multiplied by 1.25, while shorter screens keep it as is.
        myCamera = transform.GetComponent<Camera>();
        telvetixCamera = transform.GetComponent<TelveTixCameraBaseMate>();
        telvetixCamera.focalLength *= Mathf.Max(1,Screen.height / 1920f);
        telvetixCamera.SetCameraTransform();
        Input.multiTouchEnabled = MainProp.Inst.workTerrace != PlatType.PC;
    }

    // Update is called once per frame
    public void Update()
    {
        if (!IsPause()) return;
        GestureTouch();
        GestureHandle();
        LastMove();
    }
    bool IsPause()
    {
        // Besides the game flags, the public isCameraMove set from outside and any non-zero
        // FunModule also block input.
        if (!GameProp.Inst.isUpdate || GameProp.Inst.isGuide || GameProp.Inst.FunModule != 0 || isCameraMove || GameProp.Inst.isLoginShow)
        {
            ClearClckEventList();
            return false;

        }
        return true;
    }
    public void ClearClckEventList()
    {
        if (clickEventList.Count > 0) clickEventList.Clear();
    }
    private void OnDisable()
    {
        // Drops presses so none carry over if the component is enabled again.
        ClearClckEventList();
    }

    #region 设配输入查询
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
            // Each wheel step moves focal length by lookShift*30, which is 3.9 with the default
            // 0.13; scrolling up lowers it.
            var mouseScroll = Input.GetAxis("Mouse ScrollWheel");
            if (mouseScroll > 0 || mouseScroll < 0)
            {
                //缩小  放大
                int number = 1;
                if (mouseScroll < 0)
                {
                    number = -1;
                }
                var zoom = telvetixCamera.focalLength - number * lookShift * 30;
                telvetixCamera.focalLength = Mathf.Clamp(zoom, lookCollar[0], lookCollar[1]);
                MoveZoom(zoom);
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
            // Presses that start over UI are never tracked, so their later move and release are
            // ignored too.
            if (!PublicFunction.CheckClickUI())
            {
                var screenPos = _pos;
                EventClick clickEvent = new EventClick(_i, screenPos);
                AddEvents(clickEvent);
                PanleMoveStart(clickEvent, _i);
            }
        }
        else if (_state == 1)
        {
            if (clickEventList.Count > 0)
            {
                for (var i = clickEventList.Count-1;i >=0; i--)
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
                for (var i = clickEventList.Count-1; i >=0; i--)
                {
                    EventClick clickEvent = clickEventList[i];

                    if (clickEvent.clickID == _i)
                    {
                        clickEvent.currentPos = _pos;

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
        if (_idx == 0)
        {
            // A slow glide is stopped and the drag restarts from this press; a faster one keeps
            // running until PanleMove resets it once the press turns into a drag.
            if (moveLastSpeed <= 0.5f)
            {
                ResetMoveLast(_click);
            }
            
            cameraBehaviour = Behaviour.no;
        }
        else if (_idx == 1)
        {
            // The second finger stops any glide and takes its pinch distance against
            // clickEventList[0]; if the first finger began over UI and was not tracked, that entry
            // is this press itself and oldZoom starts at 0.
            moveLastSpeed = 0;
            oldZoom = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
            cameraBehaviour = Behaviour.zoom;
        }
        // Runs for every press, the second finger included, and sets the shared isClick when its
        // checks pass.
        ClickGet(_click);
    }

    private void PanleMove(EventClick _click, int _idx)
    {
        // isClick is shared by all presses: while it is set nothing moves, and the first handled
        // press to travel clickMoveDis from its start clears it.
        if (isClick)
        {
            if (Vector3.Distance(_click.currentPos, _click.initPressPos) >= clickMoveDis)
            {
                isClick = false;
            }
        }
        else
        {
            if (cameraBehaviour == Behaviour.no)
            {
                if (isLastMove)
                {
                    ResetMoveLast(_click);
                }

                //滑动的速度有距离控制,离的越多，移速越快
                float lookSpeed = (lookCollar[1] - telvetixCamera.focalLength) * lookDiminishing * 0.00001f;
                // The pan factor grows as focal length drops below its maximum: with max 100,
                // focal 60 and lookDiminishing 12 it adds 40*12*0.00001 = 0.0048 to moveShift. The
                // offset runs from initPressPos to now and is inverted, with screen x mapped to
                // world x and screen y to world z.
                Vector2 movepos = (moveShift + lookSpeed) * (_click.initPressPos - _click.currentPos);
                MovePlane(new Vector3(movepos.x, 0, movepos.y));
                // Per-frame finger travel sets the glide: 20 px times 0.03 gives 0.6, capped at
                // 0.7; oldVe2Move keeps the inverted per-frame step scaled by a further 0.1 as the
                // glide direction.
                float ve3Distance = Vector3.Distance(_click.currentPos, oldVe2) * moveShift;
                moveLastSpeed = Mathf.Clamp(ve3Distance, 0, maxMoveLastSpeed);
                oldVe2Move = -(_click.currentPos - oldVe2) * moveShift * 0.1f;
                oldVe2 = _click.currentPos;
                //滑动时隐藏进度条
                UIEffectManager.Inst.Callback_AttrDiappear();
            }
            else if (clickEventList.Count < 2)
            {
                // Back to one finger after a pinch: the drag start is rebased so the camera does
                // not jump to the old offset.
                cameraBehaviour = Behaviour.no;
                ResetMoveLast(_click);
            }
            else if (_idx == 1)
            {
                // _idx is the list position, not the finger id. Spreading fingers lowers focal
                // length: a 10 px wider pinch with lookShift 0.13 lowers it by 1.3.
                float currentZoom = Vector3.Distance(_click.currentPos, clickEventList[0].currentPos);
                float zoom = telvetixCamera.focalLength - (currentZoom - oldZoom) * lookShift;
                telvetixCamera.focalLength = Mathf.Clamp(zoom, lookCollar[0], lookCollar[1]);
                MoveZoom(zoom);
                oldZoom = currentZoom;
            }
        }
    }
    private void MoveZoom(float _up)
    {
        // tempCamera is negative below the maximum focal length: at 80 with max 100 it is -20, so
        // indexes 0 and 3 rise by 0.2 and indexes 1 and 2 fall by 0.2.
        float tempCamera = _up - lookCollar[1];
        for(int i = 0; i < the_left_right.Length; ++i)
        {
            float beishu = 0.01f;
            switch (i)
            {
                case 0:
                case 3:
                    the_left_right[i] = Left_Right[i] - tempCamera * beishu;
                    break;
                case 1:
                case 2:
                    the_left_right[i] = Left_Right[i] + tempCamera * beishu;
                    break;
            }
        }
        telvetixCamera.SetCameraTransform();

        _up -= lookCollar[1];
        float maxZoom = lookCollar[0] - lookCollar[1];
        // The ratio is 0 at the upper focal bound and 1 at the lower: with bounds 20 and 100, a
        // focal length of 60 gives -40/-80 = 0.5.
        float volum = _up / maxZoom;
        SoundManager.Inst.SetScaling(volum);
    }

    private void ResetMoveLast(EventClick _click)
    {
        // Rebases the drag to the current finger and camera positions so later offsets start from
        // zero, and stops any glide.
        _click.initPressPos = _click.currentPos;
        oldVe2 = _click.initPressPos;
        oldVe2Move = Vector2.zero;
        isLastMove = false;
        moveLastSpeed = 0;
        startPosMove = telvetixCamera.position;
    }
    /// <summary>
    /// 改变镜头到某个位置
    /// </summary>
    /// <param name="_movePos">地点</param>
    /// <param name="_lookMove">把距离改变</param>
    public void ChangeMovePosition(Vector3 _movePos,float _lookMove )
    {
        // y is forced to 0 so the stored position stays on the ground plane, as in MovePlane.
        _movePos.y = 0;
        telvetixCamera.position = _movePos;
        telvetixCamera.focalLength = _lookMove;
        telvetixCamera.SetCameraTransform();
    }
    /// <summary>
    /// 改变镜头到某个位置
    /// </summary>
    /// <param name="_lookMove">把距离改变</param>
    public void ChangeMovePosition(float _lookMove)
    {
        telvetixCamera.focalLength = _lookMove; 
        telvetixCamera.SetCameraTransform();
    }
    /// <summary>
    /// 只是改座标的
    /// </summary>
    /// <param name="_movePos">移动位置。</param>
    public void ChangeMovePosition(Vector3 _movePos)
    {
        _movePos.y = 0;
        telvetixCamera.position = _movePos;
        telvetixCamera.SetCameraTransform();
    }
    /// <summary>
    /// 只是改座标的，并且带动画的
    /// </summary>
    /// <param name="_movePos">移动位置。</param>
    public void ChangeMovePosition_Lerp(Vector3 _movePos)
    {
        // Meant to be called every frame: the blend factor rises 0.5 per second from the first
        // call, reaching 1 after 2 seconds, and within 1 unit it snaps and clears the timer for
        // the next move.
        if (Vector3.Distance(telvetixCamera.position, _movePos) > 1)
        {
            if (moveStartTime == 0)
            {
                moveStartTime = Time.time;
            }
            float multiplier = Mathf.Clamp((Time.time - moveStartTime) * 0.5f, 0, 1);
            telvetixCamera.position = Vector3.Lerp(telvetixCamera.position, _movePos, multiplier);
        }
        else
        {
            moveStartTime = 0;
            telvetixCamera.position = _movePos;
        }
        telvetixCamera.SetCameraTransform();
    }
    /// <summary>
    /// 相机位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPos()
    {
        return telvetixCamera.position;
    }
    /// <summary>
    /// 推上去的放大值
    /// </summary>
    /// <returns></returns>
    public float GetH()
    {
        return telvetixCamera.focalLength;
    }
    private void MovePlane(Vector3 _target)
    {
        // GetMovePos applies the offset to the drag-start position; the result is clamped to
        // the_left_right with y at 0 before being stored.
        Vector3 vec3 = telvetixCamera.GetMovePos(_target, startPosMove);
        vec3 = new Vector3(Mathf.Clamp(vec3.x, the_left_right[0], the_left_right[1])
                           , 0
                           , Mathf.Clamp(vec3.z, the_left_right[2], the_left_right[3]));
        telvetixCamera.position = vec3;
        telvetixCamera.SetCameraTransform();
        SoundManager.Inst.UpdateCamera();
    }

    private void PanleMoveCancle(EventClick _click)
    {

        // Runs for every released press; a tap runs Click, otherwise the glide starts only if the
        // last frame's speed was at least 0.3.
        if (isClick)
        {//代表是点击
            Click();
            isClick = false;
        }
        else
        {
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
        //出现返回操作进度条也要出现
        UIEffectManager.Inst.Notify_AttrShow();
    }
    
    /// <summary>
    /// Sets isClick before the raycast, so even a press that hits nothing blocks panning until it
    /// moves clickMoveDis. The ray starts from the press start and tries the ClickRoom layer first,
    /// then Zombie, up to 9999 units.
    /// </summary>
    private   void ClickGet(EventClick _click)
    {
        if (GameProp.Inst.isLoginShow)
        {
            return;
        }
        if (!GameProp.Inst.isUpdate)
        {
            return;
        }
        if (GameProp.Inst.isGuide)
        {
            return;
        }
        if (ExploreManager.Inst.IsExplore)
        {
            DebugGame.LogError("探索禁用");
            return;
        }
        isClick = true;
        clickObj = null;
        Ray ray = myCamera.ScreenPointToRay(_click.initPressPos);
        RaycastHit rayHit;
        if (Physics.Raycast(ray, out rayHit, 9999, LayerMask.GetMask(GameLayer.ClickRoom.ToString())))
        {
            clickObj = rayHit.collider.gameObject;
        }
        else if (Physics.Raycast(ray, out rayHit, 9999, LayerMask.GetMask(GameLayer.Zombie.ToString())))
        {
            clickObj = rayHit.collider.gameObject;
        }
    }
    #endregion
    #region 手势结果监听

    private void GestureHandle()
    {
        for (int i = 0; i < clickEventList.Count; i++)
        {
            EventClick clickEvent = clickEventList[i];
            PanleMove(clickEvent, i);
        }
    }
    #endregion
    #region 手势处理
    private void LastMove()
    {
        // Decay counts frames, not time: from 0.7 at 0.035 per frame the glide lasts about 20
        // frames. startPosMove is reset each step, so every step moves relative to the current
        // position.
        if (isLastMove && moveLastSpeed > 0)
        {
            moveLastSpeed -= degression;
            if (moveLastSpeed > 0)
            {
                float speed = moveLastSpeed * unknownSpeed * Time.deltaTime * changeSpd;
                startPosMove = telvetixCamera.position;
                MovePlane(new Vector3(oldVe2Move.x * speed, 0, oldVe2Move.y * speed));
            }
            else
            {
                moveLastSpeed = 0;
            }
        }
    }
    /// <summary>
    /// Shared by all presses: ClickGet sets them and Click reads them on release.
    /// </summary>
    private bool isClick;
    private GameObject clickObj;

    private void Click()
    {
        if (clickObj == null) return;
        Debug.Log("check uiclick " + PublicFunction.CheckClickUI().ToString() +"   "+ clickObj?.ToString());
        // A release over UI cancels the click even if the press started elsewhere.
        if (PublicFunction.CheckClickUIUp()) return;
        DebugGame.Log(clickObj.name + ":" + clickObj.tag);

        // Until timeline 11 is done and while level is at most 1, only "2", "3", "1" after
        // timeline 9, or zombie objects get through; other names show a hint, with a separate
        // message for "1".
        if (GuideProp.Inst.Check_Timeline(11) == false && CheckpointProp.Inst.GetLevel <= 1)
        {
            List<string> noticeClick = new List<string>() { "2", "3" };
            if (GuideProp.Inst.Check_Timeline(9))
            {
                noticeClick.Add("1");
            }
            if (!noticeClick.Contains(clickObj.name) && clickObj.name.Contains("zombie") == false)
            {
                if (clickObj.name == "1")
                {
                    GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                        new EventProp.HintMessageEvent(1,
                            UIMainProp.Inst.GetLanguage(10028)));
                    return;
                }
                else
                {
                    GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                        new EventProp.HintMessageEvent(1,
                            UIMainProp.Inst.GetLanguage(10021)));
                    return;
                }
            }
        }
        if (clickObj.name.Contains("zombie"))
        {
            ColTools colTools = clickObj.transform.GetComponent<ColTools>();
            if (colTools == null) return;
            // The object needs a ColTools whose ai is an AIZombies, and AIManager decides whether
            // it can be attacked before it is selected.
            AIZombies _ai = colTools.ai as AIZombies;
            if (!AIManager.Inst.IsCanAtkAIZombie(_ai)) return;
            AIManager.Inst.SetClickAiZombie(_ai);
        }
        else if (clickObj.tag == "Player")
        {
            // In chapter 3, only Player objects named "1", "2" or "3" pass, so camp, tech and
            // airdrop show a hint instead.
            if (TaskProp.Inst.CurrentChapter == 3)
            {
                if (clickObj.name != "1" && clickObj.name != "2" && clickObj.name != "3")
                {
                    GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10032)));
                    return;
                }
            }
            if (clickObj.name == "camp")
            {
                // The hire panel opens only after level 1 or once timeline 8 is done; otherwise
                // the click does nothing.
                if (CheckpointProp.Inst.Level > 1 || GuideProp.Inst.Check_Timeline(8))
                {
                    UIManager.Show<UIEmploy>(AIManager.Inst.Get_OneAIRefugees());
                }
            }
            else if (clickObj.name == "tech")
            {
                // Recorded before the unlock check, so the point is sent even when the panel stays
                // locked.
                SDKManager.inst.BuryThePoint(110);
                if (UIProp.Inst.IsUnlockScience)
                {
                    UIManager.Show<UITechnology>();
                }
                else
                {
                    DebugGame.LogError("跳转引导  科技馆引导");
                    if (!GuideManager.Inst.EnterGuideOnce(12))
                    {
                        GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(709)));
                    }
                }
            }
            else if (clickObj.name == "airdrop")
            {
                if (UIProp.Inst.IsUnlockChip)
                {
                    UIManager.Show<UIAirdrop>();
                }
                else
                {
                    GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
                        new EventProp.HintMessageEvent(1,
                            UIMainProp.Inst.GetLanguage(10017)));
                }
            }
            else if (PublicFunction.IsNumberic(clickObj.name))
            {
                UIProp.Inst.JumpRoom(clickObj.name, "");
                // Room numbers are grouped before reporting: "1037" becomes 37, "14" becomes 8 and
                // "30" becomes 23, and the others pass unchanged to BuryThePoint with two 18-entry
                // lists.
                int index = int.Parse(clickObj.name);
                if (index == 1037)
                {
                    index = 37;
                }
                else if (index >= 8 && index <= 21)
                {
                    index = 8;
                }
                else if (index >= 23 && index <= 36)
                {
                    index = 23;
                }

                List<int> BuryingPointM = new List<int>()
                {
                    2, 3, 1,
                    4, 5, 6,
                    37, 40, 39,
                    41, 42, 38,
                    44, 45, 8, 7,
                    23, 22
                };
                List<int> BuryingPointLevels = new List<int>()
                {
                    92, 93,
                    94, 95,
                    96, 97,
                    98, 99,
                    100, 101,
                    102, 103,
                    104, 105,
                    106, 107,
                    108, 109
                };

                SDKManager.inst.BuryThePoint(index, BuryingPointM, BuryingPointLevels, false);
            }
        }
        else
        {
            // Other untagged hits act only when the name contains "booth".
            if (clickObj.name.Contains("booth"))
            {
                ScienceManage.Inst.GetReceiveNotReceiveGeneDebris();
            }
        }
    }

    #endregion

}
