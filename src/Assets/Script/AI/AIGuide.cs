/*
 * Moves a tutorial guide character along a named guide path: it is placed at a start point, waits
 * a per-guide delay, then runs through a computed list of waypoints to a target point and plays a
 * work animation there. BornStartPos sets the start point and order index, and ChangeTargetPoint
 * sets workPot and enters the Work state. That state either arrives at once or starts a countdown,
 * after which ResetFindWay builds the waypoint list. OnUpdate hands the next waypoint to MoveAI
 * whenever IsReach is true. GuideManager is told through ChangeTargetPointEnd when a move ends,
 * and OnExit hands the guide back to GuideManager before the object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AIGuide : AIHuman
{
    public bool isCard = false;//是否进入后厨
    public int guidePreID;
    private int guide;
    protected override void OnBorn()
    {
        moveAI = Tran.gameObject.AddComponent<MoveAI>();
        // Base speed is 1.3 times the run speed of employee entry 1; ChangeGuideSpeed multiplies
        // this stored value rather than resetting it.
        moveAI.moveSpeed = speed = EmployeeReader.Lookup(1).runSpeed * 1.3f;
        moveAI.isGuide = true;
        anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();
        fitness = feedDegree = mood = health = 1000;
        ChangeState(EmployeeActivityEnum.Sleep);
        ChangeSkin(true);
    }
    /// <summary>
    /// 引导加速(部分引导步骤让引导人物跑得更快)
    /// </summary>
    public void ChangeGuideSpeed(float _multiple = 1.5f)
    {
        // Calls compound: two calls at the default 1.5 give 2.25 times the base speed.
        speed *= _multiple;
        if (moveAI != null) moveAI.moveSpeed = speed;
    }
    public void BornStartPos(string _startPos, int _id, int _guideID)
    {
        DebugGame.LogError("出生地点："+tran.name + "  " + _startPos + "   "+ _guideID.ToString());
        guidePreID = _id;
        guide = _guideID;
        // endStr always holds the point the guide stands at; StateWork compares it with workPot to
        // decide whether any move is needed.
        endStr = _startPos;
        Tran.position = GetFindWayPos(endStr);
        Tran.rotation = Quaternion.Euler(GetFindWayRotation(endStr));
        if (guidePreID < 3)
        {
            BindingColTools(Tran);
        }
    }

    public void BornStartPosClean(int _roomID, string _startPos)
    {
        DebugGame.Log(tran.name + "  " + _startPos + "   " + _roomID.ToString());
        // The room path node sits under rooms/<roomID>/, and its name is resolved through that
        // room's entry in roomFindWay.
        var p = path.Find("rooms/" + _roomID + "/" + MapManager.Inst.roomFindWay[_roomID.ToString()].GetPathName(_startPos));
        Tran.position = p.position;
        Tran.rotation = Quaternion.Euler(GetTranRotation(p));
        ChangeAnim(AnimType.tidy);
    }

    public void ChangeTargetPoint(string _endPos)
    {
        DebugGame.Log(tran.name + "  " + _endPos);
        workPot =  _endPos;
        ChangeState(EmployeeActivityEnum.Work);

        if (guidePreID < 3)
        {
            // Default stagger by order index: 0 waits 0.1s, 1 waits 0.45s and 2 waits 0.8s, so the
            // guides set off one after another.
            responseTime = 0.35f * guidePreID + 0.1f;
            int pos = GuideProp.Inst.CurTimeLineId;
            // The tables apply only on the first call after the timeline id changes, and they are
            // keyed on the previous id. For example, leaving timeline 4 or 5 gives index 1 a wait
            // of 0.55s. lastLineID starts at 3, where no case matches, so the default stays.
            if (pos != lastLineID)
            {
                float[] tt = new float[] { 0.1f, 0.45f, 0.8f };
                switch (lastLineID)
                {
                    case 4:
                        tt = new float[] { 0.1f, 0.55f, 0.8f };
                        responseTime = tt[guidePreID];
                        break;
                    case 5:
                        tt = new float[] { 0.1f, 0.55f, 0.8f };
                        responseTime = tt[guidePreID];
                        break;
                    case 6:
                        tt = new float[] { 0.1f, 0.45f, 0.8f };
                        responseTime = tt[guidePreID];
                        break;
                }
                lastLineID = pos;
            }
        }
        else
        {
            // Guides with index 3 or above leave with no delay.
            responseTime = 0;
        }
        DebugGame.Log("角色" + tran.name+"，最终时间:"+ responseTime.ToString() + "    " + guidePreID.ToString());
    }

    private int lastLineID = 3;
    public float responseTime = 0.35f;

    protected override void OnUpdate()
    {
        // Once the current waypoint is reached, the next one is sent; an empty list instead
        // applies the stored final rotation.
        if (IsReach)
        {
            if (findWayName.Count > 0)
                NextFindWay();
            else
                NextFindWayEnd();
        }
        if (isCameraFollow)
        {
            Vector3 p = Tran.position;
            CameraManager.Inst.CameraLateMove(p);
        }
    }
    #region FSM状态
    
    protected override void ChangeState(EmployeeActivityEnum _state, bool _isBolt = false)
    {
        ChangeState();
        state = _state;
        
        switch (state)
        {
            case EmployeeActivityEnum.Sleep: MyStateManager.TranslateTo<StateSleep>(this); break;
            case EmployeeActivityEnum.Work: MyStateManager.TranslateTo<StateWork>(this); break;
        }
    }
    #endregion

    #region 寻路相关

    protected class StateWork:IStateAI
    {
        private AIGuide ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIGuide;
            ai.isEnterState = false;
            // The guide already stands at the target, so it does the arrival work straight away.
            if (ai.endStr == ai.workPot)
            {
                isResponse = true;
                Walk();
            }
            else
            {
                DebugGame.LogError(ai.tran.name + " 响应ID " + ai.guidePreID.ToString() + "  " + GuideProp.Inst.CurTimeLineId.ToString());
                isResponse = false;
                timeRes = ai.responseTime;

                // On timeline 6, guides with index above 2 set isEnterState so that arriving does
                // not call Walk. OnFixedUpdate then sends ChangeTargetPointEnd itself 4 seconds
                // after entry.
                if(ai.guidePreID> 2 && GuideProp.Inst.CurTimeLineId == 6)
                {
                    ai.isEnterState = true;
                    isSpe4 = true;
                    isSpe4End = false;
                }
                ai.stateTime = Time.time;
            }
        }
        private bool isSpe4;
        /// <summary>
        /// Starts true so normal arrivals notify GuideManager; the timeline 6 case keeps it false
        /// until its 4-second timer fires.
        /// </summary>
        private bool isSpe4End = true;
        public void Walk()
        {
            DebugGame.Log("进入等待状态" + ai.isCard.ToString() + "  " + ai.targetRoom.ToString());
            // The arrival animation is interactive_cook when isCard is set and record otherwise;
            // guide id 617 overrides both with clean_3.
            AnimType sp = ai.isCard ? AnimType.interactive_cook : AnimType.record;
            if (ai.guide == 617)
                sp = AnimType.clean_3;
            ai.ChangeAnim(sp);
            ai.isEnterState = true;
            if(isSpe4End)
                GuideManager.Inst.ChangeTargetPointEnd();
            // Returning to Sleep exits this state, which clears ai.
            ai.ChangeState(EmployeeActivityEnum.Sleep);
        }
        public override void OnExit()
        {
            DebugGame.Log("离开");
            ai.isEnterState = false;
            ai = null;
        }

        bool isResponse;
        private float timeRes = 0;
        public override void OnFixedUpdate()
        {
            if(isSpe4 && Time.time- ai.stateTime > 4)
            {
                GuideManager.Inst.ChangeTargetPointEnd();
                isSpe4 = false;
                isSpe4End = true;
                ai.isEnterState = false;
            }
            if (!isResponse)
            {
                timeRes -= Time.deltaTime;
                if (timeRes < 0)
                {
                    // The countdown overshoot is saved so ResetFindWay can push the guide forward
                    // by the distance missed. For example, timeRes -0.02 at speed 5 moves it 0.1
                    // units.
                    ai.timeDis = -timeRes;
                    isResponse = true;
                    ai.ChangeAnim(AnimType.run);
                    ai.ResetFindWay(ai.endStr, ai.workPot);
                }
            }
            else
            {
                if (ai.IsWalkOut && !ai.isEnterState)
                {
                    Walk();
                }
                else
                {
                    // While arrival is held back, guides whose object name contains "3_" are
                    // handed clean_3 through ChangeAnimOnce.
                    if (ai.IsWalkOut && ai.tran.name.Contains("3_"))
                    {
                        ai.ChangeAnimOnce(AnimType.clean_3);
                    }
                }
            }
        }
    }

    protected class StateSleep : IStateAI
    {
        private AIGuide ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIGuide;
        }
        public override void OnExit()
        {
            DebugGame.Log(ai.tran.name+"离开休息");
            ai.isEnterState = false;
            ai = null;
        }

        public override void OnFixedUpdate()
        {

        }
    }
    private FindWayPath guidePath { get { return MapManager.Inst.findWayGuide; } }
    protected Vector3 GetFindWayPos(string _name)
    {
        return guidePath.GetPathPos(_name);
    }
    protected Vector3 GetFindWayRotation(string _name)
    {
        // The rotation is read from the transform under guidepath/ whose name GetPathName
        // resolves.
        return GetTranRotation(MapManager.Inst.path.Find("guidepath/" + guidePath.GetPathName(_name)));
    }

    public override void OnTriggerEnter(Collider _col)
    {
        base.OnTriggerEnter(_col);
        // The stair animation plays inside a stair trigger. On exit, stairup plays and run resumes
        // after 0.5s.
        if (_col.tag == "stair" || _col.gameObject.name == "stair")
        {
            ChangeAnim(AnimType.stair);
        }
    }

    public override void OnTriggerExit(Collider _col)
    {
        base.OnTriggerExit(_col);
        if (_col.tag == "stair" || _col.gameObject.name == "stair")
        {
            ChangeAnim(AnimType.stairup);
            SeqCallback seq = new SeqCallback();
            seq.GetSeq(0.5f, () => {
                ChangeAnim(AnimType.run);
            });
        }
    }

    #region 途径点
    protected void NextFindWay()
    {
        // The head of the list becomes the MoveAI target and is removed below, so the next reach
        // takes the following entry.
        startStr = findWayName[0];
        Transform tf = path.Find("guidepath/"+startStr);

        moveAI.ChangeTarget(tf.position, true);

        if (findWayName.Count == 1)
        {
            // The last waypoint stores its position and rotation for arrival, unless its name
            // contains both the input and output markers.
            if (!(findWayName[0].Contains(PathStr.input.ToString()) && findWayName[0].Contains(PathStr.output.ToString())))
            {
                isEndTurn = true;
                endPosition = tf.position;
                endRotation = GetTranRotation(tf);
            }
        }
        findWayName.Remove(startStr);
    }

    private bool isEndTurn = false;
    protected void NextFindWayEnd()
    {
        //防止途中转圈问题
        if (isEndTurn)
        {
            // Applied once on arrival and then cleared, so later updates with an empty list leave
            // rotation alone.
            Tran.rotation = Quaternion.Euler(endRotation);
            isEndTurn = false;
        }
    }

    public float timeDis = 0;

    protected void ResetFindWay(string _startName, string _endName)
    {
        findWayName.Clear();
        endStr = _endName;
        // Same start and end leaves the list empty, so OnUpdate only runs NextFindWayEnd.
        if (_startName == _endName)
        {
            return;
        }
        findWayName = guidePath.GetPathWay(_startName, _endName);
        // The first entry is the start point the guide already stands on.
        findWayName.Remove(findWayName[0]);

        Transform tf = path.Find("guidepath/" + findWayName[0]);
        // The guide faces the first waypoint and is advanced by timeDis times speed to make up for
        // the late start.
        tran.LookAt(tf);
        tran.position += tran.forward * timeDis * speed;
        NextFindWay();
        
    }
    #endregion

    public void Change_vertexUI()
    {
        vertexUI = UIProp.Inst.GetVertex(25, Tran, 3.5f);
    }

    protected override void OnExit()
    {
        // Recycled through GuideManager before the GameObject is destroyed.
        GuideManager.Inst.RecycleAIGuide(this);
        GameObject.Destroy(Tran.gameObject);
    }
    #endregion

}
