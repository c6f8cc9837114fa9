/*
 * Drives the scene cameras found under the root transform given to Awake, which must run first
 * because every other member uses the fields it fills. Camera motion goes through the
 * TouchPanelWithCamera on "GameMove": directly, or via DoTweenManager or a local DOTween value
 * tween. The move methods also run a showcase: they hide real scene objects, place shaded copies
 * in their spot, and record both in showT, showObj, showTs and showObjs. ClearShowObj undoes that
 * record, and each move method calls it first so only one showcase is active.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CameraManager
{
    /// <summary>
    /// Shared instance taken from the generic Singleton helper; GetCamera also reads its fields
    /// through this instance.
    /// </summary>
    public static readonly CameraManager Inst = Singleton<CameraManager>.Inst;

    /// <summary>
    /// 摄像机变换
    /// </summary>
    private Transform transform;
    public TouchPanelWithCamera touch;
    public Camera gameCamera;

    public Camera employCamera;
    public GameObject employCameraT;

    public Transform Sound;

    /// <summary>
    /// Stays null until SetFollowTarget is called; CameraFollow does nothing while it is null.
    /// </summary>
    private Transform followTarget;
    public Transform Tran
    {
        get { return transform; }
    }

    /// <summary>
    /// Last transform turned by Control_EmployCLookAt, and its euler angles before the turn, so
    /// Reverse_Employ can put it back.
    /// </summary>
    private Transform lastFocusTarget;
    private Vector3 lastFocusR;

    /// <summary>
    /// Every path below must exist under _tran. "GameMove" carries both the touch panel and the
    /// game camera.
    /// </summary>
    public void Awake(Transform _tran)
    {
        this.transform = _tran;
        touch = transform.Find("GameMove").gameObject.GetComponent<TouchPanelWithCamera>();
        gameCamera =  transform.Find("GameMove").GetComponent<Camera>();
        employCamera =  transform.Find("EmployCamera/Camera").GetComponent<Camera>();
        employCameraT =  transform.Find("EmployCamera").gameObject;
        Sound = transform.Find("GameMove/Sound");
        // Starts hidden; Switch_CameraView or the LookAt flow use it later.
        employCamera.gameObject.SetActive(false);
        UIEffectManager.Inst.StartCamera();
    }


    public void SetFollowTarget(GameObject _name)
    {
        followTarget = _name.transform;
    }

    public void CameraFollow()
    {
        if (followTarget==null)
        {
            return;
        }

        Vector3 _pos = followTarget.position;
        // Reads the target position once per call, so the camera only keeps following while this
        // is called repeatedly.
        touch.ChangeMovePosition(_pos);
    }

    public void CameraLateMove(Vector3 _targetPos)
    {
        touch.ChangeMovePosition_Lerp(_targetPos);
        // Tells the sound manager the camera moved so audio can follow it.
        this.CameraMovementNotification();
    }

    public void CameraLateVibration(bool _isTween)
    {
        Transform _tran = transform.Find("GameCamera/rotation");
        if (_isTween)
        {
            // DOTween shake: 1 s long, strength 3 on each axis, vibrato 10, randomness 90, no
            // snapping, fading out.
            _tran.DOShakePosition(1f, new Vector3(3f, 3f, 3f), 10, 90, false,true);
        }
        else
        {
            _tran.gameObject.AddComponent<ShakeCamera>();
        }
    }

    public void Switch_CameraView(CameraView _view)
    {
        // The game camera is left untouched while AssistCamera is active; the employ camera is
        // always set, e.g. view EmployCamera turns it on even then.
        if (!transform.Find("AssistCamera").gameObject.activeSelf)
            gameCamera.gameObject.SetActive(_view == CameraView.GameCamera);
        employCamera.gameObject.SetActive(_view == CameraView.EmployCamera);
    }

    /// <summary>
    /// 摄像机控制
    /// </summary>
    /// <param name="_isOpen"></param>
    public void ControlGameCamera(bool _isOpen)
    {
        DebugGame.LogError("普通摄像机"+_isOpen);
        gameCamera.gameObject.SetActive(_isOpen);
        // Assist camera gets the opposite state, so opening the game camera closes AssistCamera
        // and closing it opens AssistCamera.
        ControlGameCamera2(!_isOpen);
    }

    /// <summary>
    /// 摄像机2控制
    /// </summary>
    /// <param name="_isOpen"></param>
    public void ControlGameCamera2(bool _isOpen)
    {
        DebugGame.LogError("背景摄像机"+_isOpen);
        transform.Find("AssistCamera").gameObject.SetActive(_isOpen);
    }

    public void ControlGameCamera_GuideCg(bool _isOpen)
    {
        gameCamera.gameObject.SetActive(_isOpen);
        // While the game camera is on, the timeline's own "GameMove" object is hidden, and the
        // reverse.
        TimelineManager.Inst
            .Tran.Find("GameMove").gameObject.SetActive(!_isOpen);
    }
    
    public void ChangeMoveDis(float _dis)
    {
        touch.clickMoveDis = _dis;
    }

    public void Control_EmployCLookAt(Transform _target)
    {
        // Works only when TimeManager hour is 8 to 17 inclusive; at hour 18 the call returns with
        // nothing changed.
        if(TimeManager.Inst.H<8 || TimeManager.Inst.H>17) return;
        employCamera.transform.LookAt(_target);
        // Restores the previously focused target before recording this one and its current
        // rotation.
        Reverse_Employ(_target);
        // Turns the target to face the camera with only yaw kept: camera yaw 30 gives target yaw
        // -150, pitch and roll 0.
        float y = employCameraT.transform.Find("Camera").eulerAngles.y - 180;    
        _target.rotation = Quaternion.Euler(0,y,0);
    }

    /// <summary>
    /// With null it only restores the last target and forgets it.
    /// </summary>
    public void Reverse_Employ(Transform _target = null)
    {
        if (lastFocusTarget!=null)
        {
            lastFocusTarget.rotation = Quaternion.Euler(lastFocusR);
        }
        
        lastFocusTarget = _target;
        if (_target != null)
        {
            lastFocusR = _target.eulerAngles;
        }
    }

    public float GetCameraH()
    {
        return touch.GetH();
    }

    /// <summary>
    /// Showcase state: showT is the real object hidden or reparented, showObj a single copy, the
    /// lists hold multi-object originals and their copies.
    /// </summary>
    private GameObject showObj = null;
    private Transform showT = null;
    private List<Transform> showTs;
    private List<GameObject> showObjs;

    /// <summary>
    /// 移动到工作间
    /// </summary>
    /// <param name="_roomID"></param>
    /// <param name="_bite"></param>
    public void CameraMoveFac(int _roomID, int _bite,bool _isMove)
    {
        // Slot is root/<room>/child 0/child at the room's icon index for _bite; it is hidden
        // through ChangeShow, and a copy is built there before any camera move.
        DebugGame.Log("打开移动");
        ClearShowObj();
        showT = MapManager.Inst.root.Find(_roomID.ToString()).GetChild(0).GetChild(MapManagerProp.Inst.GetRoom(_roomID).GetRoomContentIconIndex(_bite));
        ChangeShow(showT,false);
        CreatShowObj(_roomID, _bite);
        if(!_isMove) return;
        // Camera aims 5 units to -x and 8 to +z of the slot, with 35 and 0.93522 passed to the
        // tween as is.
        Vector3 _pos = showT.position + new Vector3(-5,0,8);
        DoTweenManager.Inst.CameraMoveTweenOpen(_pos, 35f, 0.93522f);
    }

    private void ChangeShow(Transform _tran,bool _isOpen,bool _isStrt = true)
    {
        GameProp.Inst.ChangeShowParent(_tran,_isOpen);
    }

    /// <summary>
    /// 移动到指定房间
    /// </summary>
    /// <param name="_roomID"></param>
    /// <param name="_tarPos"></param>
    /// <param name="_duration"></param>
    public void CameraMoveFac_Room(int _roomID, Vector3 _tarPos, float _duration)
    {
        DebugGame.Log("移动到指定房间"+_roomID);
        ClearShowObj();
        // Room 0 builds no showcase and only tweens the camera; rooms 1, 802, 12 and 2103 use
        // fixed objects, every other id uses CreateShowRoom.
        if (_roomID != 0)
        {
            if (_roomID == 1)
            {
                ClearShowObj();
                CreateShowTs();
            }else if (_roomID == 802)
            {
                ClearShowObj();
                showT = MapManager.Inst.other.Find("dimian/jianyu/dimian010 (4)");
                CreateShowObj_WithObj((showT).gameObject);
            }else if (_roomID == 12)
            {
                ClearShowObj();
                showT = MapManager.Inst.other.Find("wancheng/12");
                CreateShowObj_WithObj((showT).gameObject);
            }
            else if (_roomID == 2103)
            {
                ClearShowObj();
                showT = MapManager.Inst.other.Find("yanjiusuo");
                CreateShowObj_WithObj((showT).gameObject);
            }
            else
            {
                // For 39, 41 and 42 the body's first grandchild is not hidden, yet their room copy
                // is still built.
                if(_roomID != 42 && _roomID != 41 && _roomID!=39)
                {
                    showT = MapManager.Inst.body.Find(_roomID.ToString()).GetChild(0).GetChild(0);
                    (showT).gameObject.SetActive(false);
                }
                CreateShowRoom(_roomID);
            }
        }
        DoTweenManager.Inst.CameraMoveTween(_tarPos,_duration);
    }

    public void CameraMoveFac_Room_TempCamp(int _guideId, Vector3 _tarPos, float _duration)
    {
        DebugGame.Log("check tc " +_guideId);
        ClearShowObj();
        // Only guide 3102 builds a showcase, a copy of the camp warehouse.
        if (_guideId == 3102)
        {
            showT = TempCampManage.Inst.root.Find("warehouse");
            CreateShowObj_WithObj((showT).gameObject);
        }
        // Start point is captured once so the lerp runs between fixed ends: _d 0.5 puts the camp
        // camera at the midpoint.
        var _originPos = TempCampManage.Inst.touchDay.GetPos();
        float _d = 0f;
        DebugGame.Log("check tc CameraMoveFac_Room_TempCamp " + _originPos +  " : " +
                      _tarPos);
        // _d goes 0 to 1 over 1.25 s; on completion the timeline director plays, and guide 3107
        // also sends UI guide event 11.
        DOTween.To(() => _d, x => _d = x, 1f, 1.25f).OnUpdate(() =>
        {
            TempCampManage.Inst.touchDay.ChangeMovePosition(Vector3.Lerp(_originPos, _tarPos, _d));
        }).OnComplete(() =>
        {
            DebugGame.Log("check guide CameraMoveTween ");
            TimelineManager.Inst.MDirector.Play();
            if (_guideId == 3107)
            {
                GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(11));
            }
        });
    }

    public void CameraMoveFac_Card(int _roomID, float _h,bool _isOne = true)
    {
        ClearShowObj();
        DebugGame.LogError(_h + "   "  +_roomID);
        // Card position comes from the room's path point "card_1" or "card_2", shifted by (-5, 0,
        // 5).
        Vector3 _nPos = MapManager.Inst.roomFindWay[_roomID.ToString()].GetPathPos("card_" + (_isOne ? "1" : "2"));
        Vector3 _otherPos = new Vector3(-5, 0, 5);
        // _h 0 keeps the current camera height; any other value sets it.
        touch.ChangeMovePosition(_nPos + _otherPos, _h == 0 ? touch.GetH() : _h);
    }

    public void CameraMoveFacExit_Card(int _roomID, float _h)
    {
        ClearShowObj();
        DebugGame.Log(_h);
        Transform _tran = MapManager.Inst.other.Find("cardMovePos/" + _roomID);
        touch.ChangeMovePosition(_tran.position, _h == 0 ? touch.GetH() : _h);
        // Hides every child of the room's cardMovePos entry.
        for (int i = 0; i < _tran.childCount; i++)
        {
            _tran.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void CameraMoveFacExit(int _roomID, float _h)
    {
        DebugGame.LogError("移动Exit>>>>高度"+_h);
        // Moves first, then restores whatever the showcase had hidden.
        CameraMoveRoom(_roomID, _h);
        //回复显示
        ClearShowObj();
    }

    public void CameraMoveRoom(int _roomID, float _h = 0)
    {
        DebugGame.Log(_h);
        Vector3 _pos = MapManager.Inst.body.Find(_roomID.ToString()).position;
        // Same rule as elsewhere: _h 0 keeps touch.GetH().
        DoTweenManager.Inst.CameraMoveTweenOpen(_pos, _h == 0 ? touch.GetH() : _h, 0.3861f);
    }

    public void CameraMove(Vector3 _lookT, float _h = 0)
    {
        DoTweenManager.Inst.CameraMoveTweenOpen(_lookT, _h == 0 ? touch.GetH() : _h, 0.3861f);
    }

    /// <summary>
    /// 创建展示环扣替换
    /// </summary>
    private void CreatShowObj(int _roomID, int _bite)
    {
        // Finds the content id set on the bite and loads its Resources1 prefab from the object
        // pool as the copy.
        BaseRoom _room = MapManagerProp.Inst.GetRoom(_roomID);
        int _currRoomContentId = _room.GetCurrentContentID(_bite);
        DebugGame.LogError("拿到的设施ID为"+_currRoomContentId);

        AIInstrument _ins = _room.FindAIInstrumentForBite(_bite);
        showObj = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_instrument,
            TRoomcontentReader.Lookup(_currRoomContentId).Resources1);
        showObj.transform.position = showT.position;
        // Rotation uses DAnalysisMethod's value for showT, turned into a quaternion, not
        // showT.rotation.
        showObj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(showT));
        // Copies whose name contains "luzhang" or "men" lose collider input if they have a
        // Collider.
        if (showObj.name.Contains("luzhang")||showObj.name.Contains("men"))
        {
            Collider _col = showObj.GetComponent<Collider>();
            if (_col != null)
            {
                _col.enabled = false;
            }
        }

        // Shader choice: "YydGreenShader" when no AIInstrument is bound to the bite,
        // "YydShanShader" otherwise.
        if (_ins == null)
        {
            GameProp.Inst.ChangeShader(showObj.transform,
                GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydGreenShader"));
        }
        else
        {
            GameProp.Inst.ChangeShader(showObj.transform,
                GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydShanShader"));
        }
    }

    /// <summary>
    /// 展示房间功能
    /// </summary>
    /// <param name="_roomID"></param>
    private void CreateShowRoom(int _roomID)
    {
        DebugGame.LogError(_roomID+"~~~~~~~~~");
        BaseRoom _room = MapManagerProp.Inst.GetRoom(_roomID);

        // Loads a guide prefab named by the room id as showObj; it is shaded last, below.
        showObj = GameProp.Inst.ABCreatObj(_roomID.ToString(), 
            ABProjectEnum.resource_prefab_map_guide);

        showTs = new List<Transform>();
        showObjs = new List<GameObject>();

        // For each content slot the original is hidden, cloned and recorded at the same index in
        // both lists, so ClearShowObj can reshow originals and destroy clones.
        int _roomLength = _room.GetCurrentContentLength();
        for (int i = 0; i < _roomLength; i++)
        {
            Transform _chTran = MapManager.Inst.root.Find(_roomID.ToString()).GetChild(0).GetChild(i);
            _chTran.gameObject.SetActive(false);
            showTs.Add(_chTran);
            GameObject _ch = Object.Instantiate(_chTran.gameObject);
            showObjs.Add(_ch);
            // The original was hidden before Instantiate, so the clone starts inactive and must be
            // turned on here.
            _ch.gameObject.SetActive(true);
            GameProp.Inst.ChangeShader(_ch.transform,
                GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydShanShader"));
        }

        // The room body is handled the same way and is the last entry in both lists.
        Transform _body = MapManager.Inst.body.Find(_roomID.ToString());
        _body.gameObject.SetActive(false);
        showTs.Add(_body);
        GameObject _chBody = Object.Instantiate(_body.gameObject);
        showObjs.Add(_chBody);
        _chBody.gameObject.SetActive(true);
        GameProp.Inst.ChangeShader(_chBody.transform,
            GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydShanShader"));
        GameProp.Inst.ChangeShader(showObj.transform, GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader,
            "YydShanShader"));
    }

    private void CreateShowTs()
    {
        showTs = new List<Transform>();
        showObjs = new List<GameObject>();
        // Exactly four slots: child 0 of each of the first four children of root "1/dot"; like the
        // room case, clones are reactivated after cloning the hidden original.
        for (int i = 0; i < 4; i++)
        {
            Transform _chTran = MapManager.Inst.root.Find("1/dot").GetChild(i).GetChild(0);
            showTs.Add(_chTran);
            _chTran.gameObject.SetActive(false);
            GameObject _ch = Object.Instantiate(_chTran.gameObject);
            showObjs.Add(_ch);
            _ch.transform.position = _chTran.position;
            _ch.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_chTran));
            _ch.transform.eulerAngles = new Vector3(0,0,0);
            _ch.gameObject.SetActive(true);

            GameProp.Inst.ChangeShader(_ch.transform,
                GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydShanShader"));
        }
    }

    private GameObject CreateShowObj_WithObj(GameObject _obj)
    {
        // showT must already be set, because the copy takes its position and DAnalysisMethod
        // rotation from it.
        showObj = Object.Instantiate(_obj);
        showObj.transform.position = showT.position;
        showObj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(showT));
        GameProp.Inst.ChangeShader(showObj.transform,
            GameProp.Inst.ABGetShader(ABProjectEnum.resource_other_shader, "YydShanShader"));
        return showObj;
    }

    public void ClearShowObj()
    {
        // Can run when nothing is shown: each part is checked for null, showT is restored through
        // ChangeShow before being cleared, and copies are destroyed.
        DebugGame.Log("check camera ClearShowObj " + showT);
        if (showT != null)
        {
            ChangeShow(showT, true);
            showT = null;
        }

        if (showObj != null)
        {
            Object.Destroy(showObj);
            showObj = null;
        }

        if (showTs != null)
        {
            for (int i = 0; i < showTs.Count; i++)
            {
                // Skips originals that Unity has destroyed since they were recorded.
                if (showTs[i] != null)
                {
                    showTs[i].gameObject.SetActive(true);
                }
            }

            showTs.Clear();
        }

        if (showObjs != null)
        {
            for (int i = 0; i < showObjs.Count; i++)
            {
                GameObject.Destroy(showObjs[i]);
            }

            showObjs = null;
        }
    }

    /// <summary>
    /// 摄像机移动音效通知
    /// </summary>
    public void CameraMovementNotification()
    {
        SoundManager.Inst.UpdateCamera();
    }

    /// <summary>
    /// 获取当前激活的摄像机
    /// </summary>
    public Camera GetCamera
    {
        get
        {
            // Picks the camera of the active module; any module not listed falls back to the main
            // game camera.
            switch (GameProp.Inst.FunModule)
            {
                case FunModuleEnum.Main:
                    return CameraManager.Inst.gameCamera;
                case FunModuleEnum.Checkpoint:
                    return CheckpointManager.Inst.GameCamera;
                case FunModuleEnum.Explore:
                    return ExploreManager.Inst.GameCamera;
                default:
                    return CameraManager.Inst.gameCamera;
            }
        }
    }
}
