/*
 * Central singleton that builds DOTween animations for camera moves, reward fly effects, guide
 * hands, panel pop-ins and pop-outs, shop card shuffles and item drops. Most methods build a
 * fire-and-forget Sequence or DOTween.To tween. They finish by invoking a caller's callback,
 * sending a GlobalNotifier event, or destroying the objects they spawned. A few fields carry state
 * between calls. isTween blocks overlapping panel animations, and flyMoneyList spreads out fly
 * effects that are live at the same time. se_guidehand lets a later call or
 * Guide_Kill_se_guidehand stop the looping hand. The temp-camp camera fields let
 * CameraMoveTweenBack_Temp return to the view recorded by an earlier CameraMoveTweenOpen_Temp.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static EventProp;
using static TempCampSlotMachine;
/// <summary>
/// dotween管理器
/// </summary>
public class DoTweenManager
{
    /// <summary>
    /// Shared instance obtained from the generic Singleton helper, so every field below is shared
    /// by all callers.
    /// </summary>
    static public readonly DoTweenManager Inst = Singleton<DoTweenManager>.Inst;//实例化

    /// <summary>
    /// Caches each panel's first-seen anchoredPosition, keyed by its GameObject name. UITween_pop
    /// therefore always returns a panel to that position, even if it is called while the panel is
    /// displaced. Panels with the same name share one entry.
    /// </summary>
    Dictionary<string, Vector2> UIOriginPoss = new Dictionary<string, Vector2>();

    #region Camera 相机相关
    /// <summary>
    /// Target look height, read inside CameraMoveTweenOpen's update callback on every frame. A
    /// second call that changes it while a first tween is still running also changes where the
    /// first one ends.
    /// </summary>
    private float cameraH;
    /// <summary>
    /// 相机位置移动动画
    /// </summary>
    public void CameraMoveTween(Vector3 _endpos, double _duration = 1)
    {
        // Captures the start position once. Each update lerps from it to _endpos by _d, which
        // DOTween drives from 0 to 1 over a fixed 1.25 seconds. On completion, playback of the
        // TimelineManager director resumes.
        Vector3 _originPos = CameraManager.Inst.touch.GetPos();
        float _d = 0;
        DOTween.To(() => _d, (float x) => _d = x, 1, 1.25f).OnUpdate(() =>
        {
            CameraManager.Inst.touch.ChangeMovePosition(Vector3.Lerp(_originPos, _endpos, _d));

        }).OnComplete(() =>
        {
            DebugGame.Log("check guide CameraMoveTween ");
            TimelineManager.Inst.MDirector.Play();
        });
    }

    public void CameraMoveTween_normal(Vector3 _endpos, float _duration = 1)
    {
        Vector3 _originPos = CameraManager.Inst.touch.GetPos();
        float _d = 0;
        DOTween.To(() => _d, (float x) => _d = x, 1, _duration).OnUpdate(() =>
        {
            CameraManager.Inst.touch.ChangeMovePosition(_endpos);
        });
    }
    /// <summary>
    /// Same lerp as CameraMoveTween but over a fixed 1 second. Instead of resuming the timeline it
    /// then calls _action, which may be null.
    /// </summary>
    public void CameraBackTween(Vector3 _endpos, double _duration = 1, Action _action = null)
    {
        Vector3 _originPos = CameraManager.Inst.touch.GetPos();
        float _d = 0;

        DOTween.To(() => _d, (float x) => _d = x, 1, 1).OnUpdate(() =>
        {
            CameraManager.Inst.touch.ChangeMovePosition(Vector3.Lerp(_originPos, _endpos, _d));
        }).OnComplete(() =>
        {
            if (_action != null) _action();
        });
    }


    /// <summary>
    /// 相机转动Dotween
    /// </summary>
    public void CameraMoveTweenOpen(Vector3 _endpos, float _look, float _time = 0.45f)
    {
        cameraH = _look;
        Vector3 _originPos = CameraManager.Inst.touch.GetPos();
        // Position and height are lerped by the same OutQuint-eased factor over _time.
        // isCameraMove is set on every update and cleared on completion.
        float _lookStart = CameraManager.Inst.touch.GetH();
        float _d = 0;
        DOTween.To(() => _d, (float x) => _d = x, 1, _time).SetEase(Ease.OutQuint).OnUpdate(() =>
      {
          CameraManager.Inst.touch.isCameraMove = true;
          CameraManager.Inst.touch.ChangeMovePosition(Vector3.Lerp(_originPos, _endpos, _d), Mathf.Lerp(_lookStart, cameraH, _d));
      }).OnComplete(() =>
      {
          CameraManager.Inst.touch.isCameraMove = false;
      });

    }

    float lookStart_temp;
    float lookStart_temp2;
    Vector3 tempcampStartPos;
    public void CameraMoveTweenOpen_Temp(Vector3 _endpos, float _look, float _time = 0.45f)
    {
        Vector3 _originPos = TempCampManage.Inst.touchDay.GetPos();
        lookStart_temp = TempCampManage.Inst.touchDay.GetH();

        // Only a start height above 52 is recorded as the return point, so a second zoom from an
        // already-zoomed view keeps the first wide view; for example, calls from heights 60 and
        // then 40 leave 60 stored. CameraMoveTweenBack_Temp reads these fields. If nothing was
        // recorded yet, it heads to the zero vector and height 0.
        if (lookStart_temp > 52)
        {
            lookStart_temp2 = lookStart_temp;
            tempcampStartPos = _originPos;
        }

        float _d = 0;
        DOTween.To(() => _d, (float x) => _d = x, 1, _time).SetEase(Ease.OutQuint).OnUpdate(() =>
        {
            TempCampManage.Inst.touchDay.isCameraMove = true;

            TempCampManage.Inst.touchDay.ChangeMovePosition(Vector3.Lerp(_originPos, _endpos, _d), Mathf.Lerp(lookStart_temp, _look, _d));

        }).OnComplete(() =>
        {
            TempCampManage.Inst.touchDay.isCameraMove = false;
        });

    }

    /// <summary>
    /// Reverses CameraMoveTweenOpen_Temp by lerping from the current position and height back to
    /// tempcampStartPos and lookStart_temp2 over _time with OutQuint. isCameraMove is set before
    /// the tween starts and cleared when it completes.
    /// </summary>
    public void CameraMoveTweenBack_Temp(float _time = 0.45f)
    {
        Vector3 _endpos = TempCampManage.Inst.touchDay.GetPos();
        float _look = TempCampManage.Inst.touchDay.GetH();
        TempCampManage.Inst.touchDay.isCameraMove = true;

        float _d = 0;
        DOTween.To(() => _d, (float x) => _d = x, 1, _time).SetEase(Ease.OutQuint).OnUpdate(() =>
         {
             TempCampManage.Inst.touchDay.ChangeMovePosition(Vector3.Lerp(_endpos, tempcampStartPos, _d), Mathf.Lerp(_look, lookStart_temp2, _d));
         }).OnComplete(() =>
         {
             TempCampManage.Inst.touchDay.isCameraMove = false;
         });

    }


    /// <summary>
    /// 切换时 切换镜头动画
    /// </summary>
    public void CameraMoveTweenDay_Temp(Camera _change, GameObject _touchStart, GameObject _touchEnd,bool _isBattle ,Action _ac)
    {
        // Switches from one camera to another through the _change transition camera over 1.5
        // seconds. The start camera is hidden first, and the transition camera copies its
        // orthographic size so the view does not jump. Its size then tweens to the end camera's
        // size while its Animator fires the enter or call trigger.
        float _time_temp = 1.5f;
        float _d1 = 0;
        // OnClickButton is called with true here and with false on completion, bracketing the
        // whole transition.
        UIMainProp.Inst.OnClickButton(true);

        _touchStart.gameObject.SetActive(false);
        _change.GetComponent<Camera>().orthographicSize = _touchStart.GetComponent<Camera>().orthographicSize;
        _change.gameObject.SetActive(true);


        float _change_size = _touchEnd.GetComponent<Camera>().orthographicSize;
        _change.GetComponent<Camera>().DOOrthoSize(_change_size, _time_temp);

        _change.GetComponent<Animator>().SetTrigger(_isBattle? "enter": "call");

        DOTween.To(() => _d1, (float x) => _d1 = x, 1, _time_temp).SetEase(Ease.Linear).OnUpdate(() =>
        {
            // Drives the color value linearly from 0.5 down to 0 when _isBattle, or from 0 up to
            // 0.5 otherwise. For example, halfway through a battle switch it is (1-0.5)*0.5 =
            // 0.25.
            TimeManager.Inst.UpdateColorCG((_isBattle? 1-_d1 : _d1) * 0.5f);

        }).OnComplete(() =>
        {
            _touchEnd.gameObject.SetActive(true);

            UIMainProp.Inst.OnClickButton(false);
            _change.gameObject.SetActive(false);

            // After the transition camera is hidden, its transform is snapped to the end camera's
            // pose so the next switch starts from there.
            _change.transform.position = _touchEnd.transform.position;
            _change.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(_touchEnd.transform));
            _ac?.Invoke();
        });

    }
    #endregion
    #region UI 帮助引导动画

    /// <summary>
    /// 飞字dotween 临时营地货币
    /// </summary>
    public string UITween_Ueattifly_TempCamp_Money(string _value, Action _ac = null, float _x = 0, float _y = 0)
    {
        DebugGame.Log("check guide UITween_Ueattifly " + _value);
        Sequence _se = DOTween.Sequence();
        string _name;
        //飞字颜色
        string _TxtStr = "flyTempCampMoney";
        // VIP doubles the string-encoded big-number amount before it is both credited and
        // displayed, so the shown and credited values match; the returned string is this formatted
        // amount.
        if (TempcampShop.Inst.IsVIP)
        {
            _value = LargeNumberCalculator.BigDatenumMulitfy(_value, 2);
        }
        // The money is credited here, before any animation, so the balance is correct even if the
        // effect is cut short. The UI refresh event fires only when the fly arrives.
        TempCampProp.Inst.ControlMoney(_value, true);
        RectTransform _endRc = UIManager.GetTran<UITempCampMain>("Main/Head/event/iconImg").GetComponent<RectTransform>();
        string _TxtString = PublicFunction.GetBigDateBrief(PublicFunction.BigDateFloatToMax(_value), ",");
        _name = "+" + _TxtString;

        GameObject _obj = GameProp.Inst.ABCreatObj(_TxtStr, ABProjectEnum.resource_prefab_ui_part);
        flyMoneyList.Add(_obj);
        _obj.transform.SetParent(EffectParent);
        _obj.transform.localScale = Vector3.one;
        Vector3 _pos = Vector3.zero;
        // With no explicit position, live effects are spread horizontally by the count of entries
        // in flyMoneyList. Count 1 stays at 0, 2 gives -100 and 3 gives +150; counts above 6 wrap
        // by 6, so 7 gives +50 and 8 gives -100. Odd counts go right, even counts go left.
        if (_x == 0 && _y == 0)
        {
            int _count = flyMoneyList.Count;
            if (_count > 1)
            {
                if (_count > 6) _count -= 6;
                float _move = _count * 50;
                if (_count % 2 == 0) _move = -_move;
                _pos = Vector3.right * _move;
            }
        }
        else
        {
            _pos = new Vector3(_x, _y, 0);
        }
        _obj.GetComponent<RectTransform>().localPosition = _pos;

        Transform _txtParent = _obj.transform.Find("Ueattifly_text");
        _txtParent.Find("TextMove/Text").GetComponent<Text>().text = _name;
        _txtParent.gameObject.SetActive(true);

        // Timeline: the text shows for 1.13 s. The text then hides, the object starts a 0.16 s dip
        // of 0.3 units down, and in the same instant a 0.87 s InCubic move toward the target icon
        // starts. The object is destroyed at 1.13 + 2.76 = 3.89 s, long after the move ended at
        // about 2.0 s.
        _se.AppendInterval(1.13f);
        float _n = 0.16f;
        Vector3 _dPos = _obj.GetComponent<RectTransform>().position + new Vector3(0, -1) * 0.3f;
        _se.AppendCallback(() =>
        {
            _txtParent.gameObject.SetActive(false);
            _obj.transform.DOMove(_dPos, _n).SetEase(Ease.InCubic);
        });
        _se.AppendCallback(() =>
        {
            _obj.transform.DOMove(_endRc.position, 0.87f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                // Removing the entry on arrival, rather than on destroy, frees its slot in the
                // spread count for the next effect.
                flyMoneyList.Remove(_obj);
                GlobalNotifier.Notify(RefreshTempcampResEvent.Name, new RefreshTempcampResEvent((int)TempCampSlotMachine.TempCampResType.type3));
                _ac?.Invoke();
            });
        });
        _se.AppendInterval(2.6f + _n);
        _se.AppendCallback(() =>
        {
            GameObject.Destroy(_obj);
        });
        return _TxtString;
    }

    /// <summary>
    /// 飞字dotween 临时营地资源
    /// </summary>
    public void UITween_Ueattifly_TempCamp(awardTypeEnum _type, int _value, Action _ac = null, float _x = 0, float _y = 0, int _index = 0)
    {
        DebugGame.Log("check guide UITween_Ueattifly " + _value.ToString());
        Sequence _se = DOTween.Sequence();
        string _name = "+" + _value.ToString();
        //飞字颜色
        string _TxtStr = "flyTempCampCore";
        GameObject _obj = null;

        // Each award type picks its prefab and the HUD element it flies to. The credit call runs
        // only when _index is 0, so a caller can show several flies for one award while crediting
        // it once. The vip type credits nothing here and shows no text. Unlisted types fly to the
        // coin icon with the core prefab and credit nothing.
        RectTransform _endRc;
        switch (_type)
        {
            case awardTypeEnum.core:
                if (_index == 0)
                {
                    TempCampSlotMachine.Inst.ControlCore(_value, true);
                }

                _endRc = UIManager.GetTran<UITempCampMain>("Main/Head/coin/iconImg").GetComponent<RectTransform>();
                break;
            case awardTypeEnum.sciencePoint:
                _TxtStr = "flyTempSciencePoint";
                if (_index == 0)
                {
                    TempCampScienceProp.Inst.GetRanSciencePoint(_value);
                }
                _endRc = UIManager.GetTran<UITempCampMain>("Main/Botton/skillBtn").GetComponent<RectTransform>();
                break;
            case awardTypeEnum.mileSton:
                _TxtStr = "flyTempCampMileSton";
                if (_index == 0)
                {
                    TempCampSlotMachine.Inst.ControlMilestoneMoney(_value, true);
                }
                _endRc = UIManager.GetTran<UITempCampMain>("Main/Machine/schedule").GetComponent<RectTransform>();
                break;

            case awardTypeEnum.slotMachine:
                _TxtStr = "flyTempSlotMachine";
                if (_index == 0)
                {
                    TempCampSlotMachine.Inst.ControlSlotMachine(_value, true);
                }
                _endRc = UIManager.GetTran<UITempCampMain>("Main/Head/machine/iconImg").GetComponent<RectTransform>();
                break;
            case awardTypeEnum.vip:
                _TxtStr = "flyTempVip";
                _endRc = UIManager.GetTran<UITempCampMain>("Main/Head/VIPBtn").GetComponent<RectTransform>();
                break;
            default:
                _endRc = UIManager.GetTran<UITempCampMain>("Main/Head/coin/iconImg").GetComponent<RectTransform>();
                break;
        }
        // _obj is still null at this point, so the prefab named by the switch is created here.
        if (_obj == null) _obj = GameProp.Inst.ABCreatObj(_TxtStr, ABProjectEnum.resource_prefab_ui_part);

        flyMoneyList.Add(_obj);

        _obj.transform.SetParent(EffectParent);
        // Shown at 1.3 times normal scale, larger than the money fly.
        _obj.transform.localScale = Vector3.one * 1.3f;
        Vector3 _pos = Vector3.zero;
        if (_x == 0 && _y == 0)
        {
            int _count = flyMoneyList.Count;
            if (_count > 1)
            {
                if (_count > 6) _count -= 6;
                float _move = _count * 50;
                if (_count % 2 == 0) _move = -_move;
                _pos = Vector3.right * _move;
            }
        }
        else
        {
            _pos = new Vector3(_x, _y, 0);
        }
        _obj.GetComponent<RectTransform>().localPosition = _pos;

        Transform _txtParent = _obj.transform.Find("Ueattifly_text");
        if (_type != awardTypeEnum.vip)
        {
            _txtParent.Find("TextMove/Text").GetComponent<Text>().text = _name;
            _txtParent.gameObject.SetActive(true);
        }


        _se.AppendInterval(1.13f);
        float _n = 0.16f;
        Vector3 _dPos = _obj.GetComponent<RectTransform>().position + new Vector3(0, -1) * 0.3f;
        _se.AppendCallback(() =>
        {
            _txtParent.gameObject.SetActive(false);
            _obj.transform.DOMove(_dPos, _n).SetEase(Ease.InCubic);
        });
        _se.AppendCallback(() =>
        {
            _obj.transform.DOMove(_endRc.position, 0.87f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                flyMoneyList.Remove(_obj);
                // Arrival sends the refresh event matching the credited resource. vip and unlisted
                // types send none, but _ac still runs.
                switch (_type)
                {
                    case awardTypeEnum.core:
                        GlobalNotifier.Notify(RefreshTempcampResEvent.Name, new RefreshTempcampResEvent((int)TempCampSlotMachine.TempCampResType.type5));
                        break;
                    case awardTypeEnum.sciencePoint:
                        GlobalNotifier.Notify(RefreshTempcampScienceEvent.Name, new RefreshTempcampScienceEvent((int)TempCampSlotMachine.TempCampResType.type0));
                        break;
                    case awardTypeEnum.mileSton:
                        GlobalNotifier.Notify(RefreshTempcampResEvent.Name, new RefreshTempcampResEvent((int)TempCampSlotMachine.TempCampResType.type4));
                        break;
                    case awardTypeEnum.slotMachine:
                        GlobalNotifier.Notify(RefreshTempcampResEvent.Name, new RefreshTempcampResEvent((int)TempCampSlotMachine.TempCampResType.type2));
                        break;
                }
                _ac?.Invoke();
            });
        });
        _se.AppendInterval(2.6f + _n);
        _se.AppendCallback(() =>
        {
            GameObject.Destroy(_obj);
        });
    }
    /// <summary>
    /// 飞字dotween 临时营地科技点
    /// </summary>
    public void UITween_Ueattifly_TempCampSciencePoint(int _value, int _index = 0)
    {
        // _x and _y are fixed at zero, so this fly always uses the spread offset from
        // flyMoneyList.
        float _x = 0;
        float _y = 0;
        DebugGame.Log("check guide UITween_Ueattifly " + _value.ToString());
        Sequence _se = DOTween.Sequence();
        string _name = "+" + _value.ToString();
        //飞字颜色
        string _TxtStr = "flyTempSciencePointTwo";
        GameObject _obj = null;
        _obj = GameProp.Inst.ABCreatObj(_TxtStr, ABProjectEnum.resource_prefab_ui_part);
        // Only the child among boom0 to boom6 whose number matches _index is shown. An _index
        // outside 0..6 hides all seven.
        if (_obj != null)
        {
            for (int i = 0; i <= 6; i++)
            {
                _obj.transform.Find("boom" + i.ToString()).gameObject.SetActive(i == _index);
            }
        }
        // Credits science points only for _index 0, the same crediting rule as
        // UITween_Ueattifly_TempCamp.
        if (_index == 0)
        {

            TempCampScienceProp.Inst.GetRanSciencePoint(_value);

        }
        RectTransform _endRc = UIManager.GetTran<UITempCampMain>("Main/Botton/skillBtn").GetComponent<RectTransform>();
        if (_obj == null) _obj = GameProp.Inst.ABCreatObj(_TxtStr, ABProjectEnum.resource_prefab_ui_part);

        flyMoneyList.Add(_obj);

        _obj.transform.SetParent(EffectParent);
        _obj.transform.localScale = Vector3.one * 1.3f;
        Vector3 _pos = Vector3.zero;
        if (_x == 0 && _y == 0)
        {
            int _count = flyMoneyList.Count;
            if (_count > 1)
            {
                if (_count > 6) _count -= 6;
                float _move = _count * 50;
                if (_count % 2 == 0) _move = -_move;
                _pos = Vector3.right * _move;
            }
        }
        else
        {
            _pos = new Vector3(_x, _y, 0);
        }
        _obj.GetComponent<RectTransform>().localPosition = _pos;

        Transform _txtParent = _obj.transform.Find("Ueattifly_text");
        {
            _txtParent.Find("TextMove/Text").GetComponent<Text>().text = _name;
            _txtParent.gameObject.SetActive(true);
        }


        _se.AppendInterval(1.13f);
        float _n = 0.16f;
        Vector3 _dPos = _obj.GetComponent<RectTransform>().position + new Vector3(0, -1) * 0.3f;
        _se.AppendCallback(() =>
        {
            _txtParent.gameObject.SetActive(false);
            _obj.transform.DOMove(_dPos, _n).SetEase(Ease.InCubic);
        });
        _se.AppendCallback(() =>
        {
            _obj.transform.DOMove(_endRc.position, 0.87f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                flyMoneyList.Remove(_obj);
                GlobalNotifier.Notify(RefreshTempcampScienceEvent.Name, new RefreshTempcampScienceEvent((int)TempCampSlotMachine.TempCampResType.type0));
            });
        });
        _se.AppendInterval(2.6f + _n);
        _se.AppendCallback(() =>
        {
            GameObject.Destroy(_obj);
        });
    }

    /// <summary>
    /// Shows the guide panel and fades its guideBack image from transparent black to opaque over 3
    /// seconds, then swaps the guide panel for UIMask.
    /// </summary>
    public void CameraMoveTween_Guide_110()
    {
        UIManager.Show<UIGuide>();
        var _tran = UIManager.GetTran<UIGuide>("guideBack");
        _tran.gameObject.SetActive(true);
        _tran.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Sequence _se = DOTween.Sequence();
        _se.Append(_tran.GetComponent<Image>().DOFade(1, 3).SetEase(Ease.InOutFlash));

        _se.AppendCallback(() =>
        {
            UIManager.Hide<UIGuide>();
            UIManager.Show<UIMask>();
        });
    }

    /// <summary>
    /// 相机转动Dotween
    /// </summary>
    public void CameraMoveTween_Guide_304()
    {
        // Starts from an opaque black guideBack and places the camera at a fixed point. It then
        // tweens the single-float camera setting from 70 to 30 over 3 seconds while the black
        // cover fades out over 2 seconds, starting at 0.1 s.
        var _tran = UIManager.GetTran<UIGuide>("guideBack");
        _tran.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        UIManager.Hide<UIMask>();
        Sequence _se = DOTween.Sequence();
        float _campStart = 70f;
        CameraManager.Inst.touch.ChangeMovePosition(new Vector3(-26.45f,0,77.1f));
        _se.Append(DOTween.To((_value) => { CameraManager.Inst.touch.ChangeMovePosition(_value); }, _campStart, 30f, 3));
        _se.Insert(0.1f, _tran.GetComponent<Image>().DOFade(0, 2).SetEase(Ease.InOutFlash));

    }

    /// <summary>
    /// 相机转动Dotween
    /// </summary>
    public void CameraMoveTween_Guide_702()
    {
        // The fade is inserted at 0.1 s and lasts 2 s, and AppendInterval adds 1 s after that, so
        // completion comes about 3.1 s in. At that point the camera setting becomes 55, the type5
        // guide event is sent and the guide exits.
        var _tran = UIManager.GetTran<UIGuide>("guideBack");
        Sequence _se = DOTween.Sequence();
        _se.OnStart(
            () =>
            {

            });

        _se.Insert(0.1f, _tran.GetComponent<Image>().DOFade(1, 2).SetEase(Ease.InOutFlash));
        _se.AppendInterval(1);
        _se.OnComplete(() =>
        {
            CameraManager.Inst.touch.ChangeMovePosition(55);
            GlobalNotifier.Notify(UIGuideEvent.Name, new UIGuideEvent((int)GuideType.type5));
            GuideManager.Inst.ExitGuide();
        });
    }

    /// <summary>
    /// 摄像机对焦
    /// </summary>
    public void CameraMoveTween_Guide_Focus(bool _bool)
    {
        DebugGame.Log("check guide CameraMoveTween_Guide_Focus " + _bool.ToString());

        Vector3 _vector = new Vector3(0, 0, _bool ? -1350f : -1567.2f);
    }

    /// <summary>
    /// Looping guide-hand sequence shared by Guide_HandMove, Guide_HandMove_1313 and
    /// Guide_Kill_se_guidehand. Each starter kills the previous one, so only one such hand loop
    /// runs at a time.
    /// </summary>
    private Sequence se_guidehand;
    public void Guide_HandMove(RectTransform _hand, Vector3 _startPos, Vector3 _targetWorldPos, int _time = -1)
    {
        if (se_guidehand != null)
        {
            se_guidehand.Kill();
            se_guidehand = null;
        }
        se_guidehand = DOTween.Sequence();
        se_guidehand.OnStart(
            () =>
            {
                // Applied when the sequence starts: the hand is placed 0.7 units right of and 0.7
                // units below _startPos in world space and shown.
                _hand.position = _startPos + new Vector3(0.7f, -0.7f, 0);
                _hand.gameObject.SetActive(true);
            });
        // Converts the world target to a screen point, re-centers it on the screen middle and
        // shifts it by (150,-150), giving an anchored position for a hand anchored at the screen
        // center. Example: on a 1080x1920 screen, a target at screen point (540,960) yields
        // (150,-150).
        Vector2 pos = (Vector2)CheckpointManager.Inst.GameCamera.WorldToScreenPoint(_targetWorldPos) - new Vector2(Screen.width / 2, Screen.height / 2)
                    + new Vector2(150, -150);

        DebugGame.Log("check dotween Guide_HandMove " + _targetWorldPos.ToString() + " : " );

        se_guidehand.Append(_hand.DOAnchorPos(pos, 1.2f).SetEase(Ease.Linear));
        se_guidehand.AppendInterval(1).OnComplete(
            () =>
            {
                _hand.gameObject.SetActive(false);
            });
        se_guidehand.AppendInterval(1).OnComplete(
            () =>
            {
                _hand.gameObject.SetActive(true);
            });
        // _time is the loop count. The default -1 makes DOTween loop until the sequence is killed.
        se_guidehand.SetLoops(_time);
    }
    /// <summary>
    /// Separate handle for the temp camp hand, so it can run alongside the main guide hand. Its
    /// target is projected through NightCamera instead of the game camera.
    /// </summary>
    private Sequence se_guidehand_tempcamp;
    public void Guide_HandMove_TempCamp(RectTransform _hand, Vector3 _startPos, Vector3 _targetWorldPos, int _time = -1)
    {
        if (se_guidehand_tempcamp != null)
        {
            se_guidehand_tempcamp.Kill();
            se_guidehand_tempcamp = null;
        }
        se_guidehand_tempcamp = DOTween.Sequence();
        se_guidehand_tempcamp.OnStart(
            () =>
            {
                _hand.position = _startPos + new Vector3(0.7f, -0.7f, 0);
                _hand.gameObject.SetActive(true);
                // This variant also disables the hand's Animator when the sequence starts.
                _hand.GetComponent<Animator>().enabled = false;
            });
        Vector2 pos = (Vector2)TempCampManage.Inst.NightCamera.WorldToScreenPoint(_targetWorldPos) - new Vector2(Screen.width / 2, Screen.height / 2)
                    + new Vector2(150, -150);
        DebugGame.Log("check dotween Guide_HandMove " + _targetWorldPos.ToString() + " : ");

        se_guidehand_tempcamp.Append(_hand.DOAnchorPos(pos, 1.2f).SetEase(Ease.Linear));
        se_guidehand_tempcamp.AppendInterval(1).OnComplete(
            () =>
            {
                _hand.gameObject.SetActive(false);
            });
        se_guidehand_tempcamp.AppendInterval(1).OnComplete(
            () =>
            {
                _hand.gameObject.SetActive(true);
            });
        se_guidehand_tempcamp.SetLoops(_time);
    }

    public void Guide_HandMove_1313(RectTransform _hand, Vector2 _startPos, Vector2 _targetPos, Action _ac)
    {
        if (se_guidehand != null)
        {
            se_guidehand.Kill();
            se_guidehand = null;
        }
        se_guidehand = DOTween.Sequence();
        // Loops until the callback below stops it. About 2.4 s into each pass, it checks whether
        // UILevel is open; if so it hides the hand, runs _ac once and kills the sequence. _ac must
        // be non-null.
        se_guidehand.SetLoops(-1);
        se_guidehand.OnStart(
            () =>
            {
                _hand.anchoredPosition = _startPos;
                _hand.gameObject.SetActive(true);
                DebugGame.Log("check tween " + _hand.gameObject.activeSelf);
            });

        // DOMove takes the Vector2 _targetPos as a world position with z 0, while _startPos is
        // applied as an anchored position.
        se_guidehand.Append(_hand.DOMove(_targetPos, 1.2f).SetEase(Ease.Linear).OnComplete(()=> 
        {
            _hand.gameObject.SetActive(false);
         }));
        se_guidehand.AppendInterval(1.2f);
        se_guidehand.AppendCallback(
                () =>
                {
                    _hand.gameObject.SetActive(true);
                    if(UIManager.GetTranOpen<UILevel>())
                    {
                        _hand.gameObject.SetActive(false);
                        _ac();
                        se_guidehand.Kill();
                        se_guidehand = null;
                    }
                });
    }

    /// <summary>
    /// Does nothing when no hand loop is stored.
    /// </summary>
    public void Guide_Kill_se_guidehand()
    {
        if (se_guidehand != null)
        {
            se_guidehand.Kill();
            se_guidehand = null;
        }
    }

    /// <summary>
    /// Handle of the running card sequence, plus the two step callbacks it may still owe. A new
    /// call uses them to finish the previous run before starting its own.
    /// </summary>
    private Sequence se_CardOrderUp_Tween;
    private Action se_CardOrderUp_Tween_ac1;
    private Action se_CardOrderUp_Tween_ac2;
    private Action se_CardOrderUp_Tween_ac3;
    public void UICard_CardOrderUp_Tween(Action _ac1, Action _ac2, Action _ac3, Action _ac4)
    {
        // If a previous run is still alive, it is killed and its stored _ac2 and _ac3 are invoked,
        // even if _ac2 already fired at 1.2 s. This call's _ac4 then runs, which must be non-null
        // in that case.
        if (se_CardOrderUp_Tween != null)
        {
            se_CardOrderUp_Tween.Kill();
            se_CardOrderUp_Tween = null;
            if (se_CardOrderUp_Tween_ac2 != null)
            {
                se_CardOrderUp_Tween_ac2();
                se_CardOrderUp_Tween_ac2 = null;
            }
            if (se_CardOrderUp_Tween_ac3 != null)
            {
                se_CardOrderUp_Tween_ac3();
                se_CardOrderUp_Tween_ac3 = null;
            }
            _ac4();
        }
        se_CardOrderUp_Tween_ac2 = _ac2;
        se_CardOrderUp_Tween_ac3 = _ac3;

        se_CardOrderUp_Tween = DOTween.Sequence();
        // Timeline: _ac1 at 1.0 s, _ac2 at 1.2 s and _ac3 at 2.2 s, after which the sequence
        // clears its own handle.
        se_CardOrderUp_Tween.AppendInterval(1f);
        se_CardOrderUp_Tween.AppendCallback(()=> 
        {
            _ac1();
        });
        se_CardOrderUp_Tween.AppendInterval(0.2f);
        se_CardOrderUp_Tween.AppendCallback(() =>
        {
            _ac2();
        });
        se_CardOrderUp_Tween.AppendInterval(1f);
        se_CardOrderUp_Tween.AppendCallback(() =>
        {
            _ac3();
        });
        se_CardOrderUp_Tween.AppendCallback(() =>
        {
            se_CardOrderUp_Tween.Kill();
            se_CardOrderUp_Tween = null;
        });
    }
    #endregion
    #region UIMain 相关
    /// <summary>
    /// Moves _target locally over a fixed 1 second, then resumes the timeline director.
    /// </summary>
    public void TargetMoveTween(Transform _target, Vector3 _endpos, float _duration = 1)
    {
        _target.DOLocalMove(_endpos, 1).OnComplete(() =>
        {
            DebugGame.Log("check guide TargetMoveTween ");
            TimelineManager.Inst.MDirector.Play();
        });

    }
    /// <summary>
    /// Runs _ac after _duration seconds. Unlike DelayCallback, _ac is invoked without a null check,
    /// so it must be non-null.
    /// </summary>
    public void DelayFunction(float _duration, Action _ac)
    {
        Sequence _se = DOTween.Sequence();
        _se.AppendInterval(_duration);
        _se.OnComplete(() =>
        {
            _ac();
        });
    }

    /// <summary>
    /// Fixed 0.3 second delay.
    /// </summary>
    public void Delay_PopOut(Action _ac)
    {
        DelayFunction(0.3f, _ac);
    }
    /// <summary>
    /// 延迟弹出色块
    /// </summary>
    public void UIEffect_DelayDiappear(CanvasGroup _cg, System.Action _callback, float _time = 1f)
    {
        // Fades the group's alpha from its current value to 0 over _time, then invokes the
        // optional callback.
        Sequence _se = DOTween.Sequence();
        _se.Append(DOTween.To(() => _cg.alpha, (float x) => _cg.alpha = x, 0, _time));
        _se.AppendCallback(() =>
        {
            _callback?.Invoke();
        });
    }

    public void UIEffect_NumberBar(RectTransform _rcTran, float _length)
    {
        // Hides the bar, then after 0.1 s fades it in over 0.3667 s while its width grows to
        // _length over 0.55 s with OutQuint. Height is fixed at 44 here and at 50 in the daily
        // task variant.
        CanvasGroup _cg = _rcTran.GetComponent<CanvasGroup>();
        _cg.alpha = 0;
        Sequence _se = DOTween.Sequence();
        _se.AppendInterval(0.1f);
        _se.AppendCallback(() =>
        {
            var _af = DOTween.To(() => _cg.alpha, (float x) => _cg.alpha = x, 1, 0.3667f);
            var _anchoPos = DOTween.To(() => _rcTran.sizeDelta, (Vector2 x) => _rcTran.sizeDelta = x, new Vector2(_length, 44), 0.55f).SetEase(Ease.OutQuint);
        });
    }
    public void DailyTskUIEffect_NumberBar(RectTransform _rcTran, float _length)
    {
        CanvasGroup _cg = _rcTran.GetComponent<CanvasGroup>();
        _cg.alpha = 0;
        Sequence _se = DOTween.Sequence();
        _se.AppendInterval(0.1f);
        _se.AppendCallback(() =>
        {
            var _af = DOTween.To(() => _cg.alpha, (float x) => _cg.alpha = x, 1, 0.3667f);
            var _anchoPos = DOTween.To(() => _rcTran.sizeDelta, (Vector2 x) => _rcTran.sizeDelta = x, new Vector2(_length, 50), 0.55f).SetEase(Ease.OutQuint);
        });
    }

    /// <summary>
    /// 延迟回调，回调为真实需要实现函数
    /// </summary>
    /// <param name="_time">延迟递减时间 单位秒</param>
    /// <param name="_callback">回调函数为真实的需要实现的代码</param>
    public void DelayCallback(float _time, System.Action _callback)
    {
        // Null-checked delay: _callback runs _time seconds from now, driven by DOTween's update.
        Sequence _se = DOTween.Sequence();
        _se.AppendInterval(_time);
        _se.AppendCallback(() =>
        {
            _callback?.Invoke();
        });
    }

    public void UITween_guide_dialogmove(RectTransform _rt, Action _ac, bool _isright)
    {
        // _isright chooses the side. Either the dialog starts at x -800 and slides to 0, or it
        // starts at +800 and slides to 400. y stays 478.2, and the slide takes 0.25 s before _ac
        // runs; _ac must be non-null.
        Sequence _se = DOTween.Sequence();
        RectTransform _rt2 = _rt.GetComponent<RectTransform>();
        _rt2.anchoredPosition = _isright ? new Vector2(-800f, 478.2f) : new Vector2(800f, 478.2f);
        _se.Append(_rt.DOAnchorPos(_isright ? new Vector2(0f,478.2f) : new Vector2(400f, 478.2f), 0.25f));
        _se.AppendCallback(() =>
        {
            _ac();
        });
    }

    /// <summary>
    /// Shared busy flag for UITween_pop, UITween_flash, UITween_popout and UITween_flashout. While
    /// one of them animates, the others snap to their end state or call back at once instead of
    /// starting a second animation.
    /// </summary>
    private bool isTween;
    /// <summary>
    /// 面板弹出
    /// </summary>
    public void UITween_pop(RectTransform _rt)
    {
        Vector2 _originPos = _rt.anchoredPosition;
        DebugGame.Log("check ui UITween_pop " + _rt.gameObject.name + " : " + _originPos);
        if (UIOriginPoss.ContainsKey(_rt.name))
        {
            _originPos = UIOriginPoss[_rt.name];
        }
        else
        {
            UIOriginPoss.Add(_rt.name, _originPos);
        }
        // While another panel animation is in progress, the panel is placed directly at its cached
        // position at full alpha.
        if (isTween)
        {
            _rt.GetComponent<RectTransform>().anchoredPosition = _originPos;
            _rt.GetComponent<CanvasGroup>().alpha = 1;
            return;
        }
        isTween = true;
        Sequence _se = DOTween.Sequence();
        // Rises from (0,-400) with an OutBack overshoot of 1.2 to 5 units below the target in 0.4
        // s, then settles in 0.05 s. Alpha climbs from 0.2 to 1 over the first 0.3 s. The final
        // callback reapplies position and alpha and releases isTween at about 0.45 s.
        _rt.anchoredPosition = new Vector2(0, -400f);
        float _a = _rt.GetComponent<CanvasGroup>().alpha = 0.2f;

        _se.Append(_rt.DOAnchorPos(_originPos - new Vector2(0, 5), 0.4f).SetEase(Ease.OutBack, 1.2f, 0));
        _se.Append(_rt.DOAnchorPos(_originPos, 0.05f).SetEase(Ease.Linear));
        _se.Insert(0, DOTween.To(() => _a, (float x) => _a = x, 1, 0.3f).OnUpdate(() =>
        {
            _rt.GetComponent<CanvasGroup>().alpha = _a;
        }));
        _se.AppendCallback(() =>
        {
            isTween = false;
            _rt.GetComponent<RectTransform>().anchoredPosition = _originPos;
            _rt.GetComponent<CanvasGroup>().alpha = 1;
        });
    }
    /// <summary>
    /// 弹入
    /// </summary>
    public void UITween_flash(RectTransform _rt)
    {
        // The target is always the anchored origin. The panel rises from (0,-800) with OutBack
        // over 0.5 s while alpha goes from 0.2 to 1.
        Vector2 _originPos = Vector2.zero;
        if (isTween)
        {
            _rt.GetComponent<RectTransform>().anchoredPosition = _originPos;
            _rt.GetComponent<CanvasGroup>().alpha = 1;
            return;
        }
        isTween = true;
        Sequence _se = DOTween.Sequence();
        _rt.anchoredPosition = new Vector2(0, -800f);
        float _a = _rt.GetComponent<CanvasGroup>().alpha = 0.2f;
        _se.Append(_rt.DOAnchorPos(_originPos, 0.5f).SetEase(Ease.OutBack, 1.2f));
        _se.Insert(0, DOTween.To(() => _a, (float x) => _a = x, 1, 0.5f).OnUpdate(() =>
        {
            isTween = false;
            _rt.GetComponent<CanvasGroup>().alpha = _a;
        }));

    }
    /// <summary>
    /// 弹出
    /// </summary>
    public void UITween_popout(RectTransform _rt, Action _ac)
    {
        DebugGame.Log("check uitween UITween_popout " + isTween.ToString());
        // When busy, _ac runs at once without animating, so the caller's close logic still
        // proceeds.
        if (isTween)
        {
            _ac?.Invoke();
            return;
        }
        // Drops from (0,0) to (0,-400) in 0.2 s with InBack while alpha falls from 1 to 0.2. _ac
        // runs before isTween is released.
        isTween = true;
        Sequence _se = DOTween.Sequence();
        _rt.anchoredPosition = new Vector2(0, 0);
        float _a = _rt.GetComponent<CanvasGroup>().alpha = 1f;
        _se.Append(_rt.DOAnchorPos(new Vector2(0, -400f), 0.2f).SetEase(Ease.InBack, 1f));
        _se.Insert(0, DOTween.To(() => _a, (float x) => _a = x, 0.2f, 0.2f).OnUpdate(() =>
        {
            _rt.GetComponent<CanvasGroup>().alpha = _a;
        }));
        _se.AppendCallback(() =>
        {
            _ac?.Invoke();
            isTween = false;
        });
    }
    /// <summary>
    /// Same contract as UITween_popout, but drops to (0,-800) over 0.5 s.
    /// </summary>
    public void UITween_flashout(RectTransform _rt, Action _ac)
    {
        if (isTween)
        {
            _ac?.Invoke();
            return;
        }
        isTween = true;
        Sequence _se = DOTween.Sequence();
        _rt.anchoredPosition = new Vector2(0, 0);
        float _a = _rt.GetComponent<CanvasGroup>().alpha = 1f;
        _se.Append(_rt.DOAnchorPos(new Vector2(0, -800f), 0.5f).SetEase(Ease.OutBack, 1.2f));
        _se.Insert(0, DOTween.To(() => _a, (float x) => _a = x, 0.2f, 0.5f).OnUpdate(() =>
        {
            _rt.GetComponent<CanvasGroup>().alpha = _a;
        }));
        _se.AppendCallback(() =>
        {
            _ac?.Invoke();
            isTween = false;
        });
    }
    /// <summary>
    /// Looked up once from UIHintMessage and then cached.
    /// </summary>
    private Transform exgetImgBags;
    public Transform ExgetImgBags
    {
        get
        {
            if (exgetImgBags == null) exgetImgBags = UIManager.GetTran<UIHintMessage>("exgetImgBags");
            return exgetImgBags;
        }
    }

    public void UITween_ExGet(Sprite _sprite, RectTransform _startRc, RectTransform _endRc, System.Action _ac = null)
    {
        List<GameObject> _objs = new List<GameObject>();
        Sequence _se = DOTween.Sequence();
        // The leading 1.8 s interval fixes the sequence length, because the inserted tweens all
        // end by 1.5 s. The final callback at 1.8 s runs _ac and destroys every copy.
        _se.AppendInterval(1.8f);
        // Spawns 5 to 9 copies, since integer Random.Range excludes 10, each at a random scale of
        // 0.5 to 1.5. Each copy bursts to a random offset within ±150 of its spawn point, starting
        // 0 to 0.2 s in and lasting 0.2 s. It then flies to _endRc over 0.4 s, starting 0.9 to 1.1
        // s in.
        int _count = UnityEngine.Random.Range(5, 10);
        for(int i=0;i< _count; i++)
        {
            GameObject _obj = GameProp.Inst.ABCreatObj("exgetImg", ABProjectEnum.resource_prefab_ui_part);
            _obj.GetComponent<Image>().sprite = _sprite;
            _obj.transform.SetParent(ExgetImgBags);
            _objs.Add(_obj);

            _obj.GetComponent<RectTransform>().position = _startRc.position;

            Vector2 _random = _obj.GetComponent<RectTransform>().anchoredPosition + new Vector2(UnityEngine.Random.Range(-150f,150f), UnityEngine.Random.Range(-150f,150f));
            _obj.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1.5f); 
            _se.Insert(0+ UnityEngine.Random.Range(0, 0.2f), _obj.GetComponent<RectTransform>().DOAnchorPos(_random, 0.2f));
            _se.Insert(1 + UnityEngine.Random.Range(-0.1f, 0.1f), _obj.transform.DOMove(_endRc.position, 0.4f));
        }
        _se.AppendCallback(() =>
        {
            DebugGame.Log("check uitween UITween_ExGet!!!:");
            if (_ac != null) _ac();
            for(int i = _objs.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(_objs[i]);
            }
            _objs.Clear();
        });
    }

    /// <summary>
    /// Looked up once from UIHintMessage and then cached; all fly effects are parented here.
    /// </summary>
    Transform effectParent;
    public Transform EffectParent{
        get
        {
            if (effectParent == null) effectParent=UIManager.GetTran<UIHintMessage>("effect");
            return effectParent;
        }
    }

    #region 飞货币工具

    /// <summary>
    /// Fly effects currently in flight, across all fly methods. Its count drives the horizontal
    /// spread, and entries leave on arrival.
    /// </summary>
    List<GameObject> flyMoneyList = new List<GameObject>();

    /// <summary>
    /// 飞字dotween
    /// </summary>
    public void UITween_Ueattifly(int _id, float _value,float _x=0,float _y=0)
    {
        DebugGame.Log("check guide UITween_Ueattifly " + _value.ToString());
        // A zero amount shows nothing and credits nothing.
        if (_value == 0) return;
        Sequence _se = DOTween.Sequence();
        string _name;
        //飞字颜色
        string _TxtStr;
        // _id picks the text, prefab and crediting. Ids 0 and 3 credit map resources, stamp the
        // current time and save map data before the animation, and id 2 credits nothing. Any other
        // id syncs map money from the player's coin count and uses the diamond prefab. The amount
        // is shown truncated to an int, so 12.7 shows +12.
        switch (_id)
        {
            case 0:
                _name = "+" + ((int)_value).ToString();
                //飞字颜色
                _TxtStr = "flyMoney";
                MapManagerProp.Inst.ControlMapResources(_value, true);
                ReadWrite.Inst.MapTime.Write(PublicFunction.TimestampLongMs().ToString());
                MapManagerProp.Inst.WriteMapDateJson();
                break;
            case 2:
                _name = "+" + ((int)_value).ToString();
                //飞字颜色
                _TxtStr = "flyCoupon";
                break;
            case 3:
                _name = "+" + ((int)_value).ToString();
                MapManagerProp.Inst.ControlMapResources(_value, true);
                ReadWrite.Inst.MapTime.Write(PublicFunction.TimestampLongMs().ToString());
                MapManagerProp.Inst.WriteMapDateJson();
                _TxtStr = "flyMoney";
                break;
            default:
                MapManagerProp.Inst.ControlMapMoney((int)PlayerProp.Inst.Coin);
                _name = "+" + ((int)_value).ToString();
                _TxtStr = "flyDiamond";
                break;
        }
        RectTransform _endRc;
        // Targets: id 2 flies to the shop button, id 3 to the growth fund bag, id 0 to the money
        // bag and all others to the diamond bag.
        switch (_id)
        {
            case 2:
                _endRc = UIManager.GetTran<UIMain2>("Main/Bottom/selectButton/ShopBtn").GetComponent<RectTransform>();
                break;
            case 3:
                _endRc = UIManager.GetTran<UIGrowthFund>("Title/moneyBag").GetComponent<RectTransform>();
                break;
            default:
                _endRc = UIManager.GetTran<UIMain>(_id == 0? "Main/Top/moneyBag": "Main/Top/DiamondBag").GetComponent<RectTransform>();
                break;
        }
       

        GameObject _obj = GameProp.Inst.ABCreatObj(_TxtStr, ABProjectEnum.resource_prefab_ui_part);
        
        flyMoneyList.Add(_obj);

        _obj.transform.SetParent(EffectParent);
        _obj.transform.localScale = Vector3.one;
        Vector3 _pos = Vector3.zero;
        if (_x == 0 && _y == 0)
        {
            int _count = flyMoneyList.Count;
            if (_count > 1)
            {
                if (_count > 6) _count -= 6;
                float _move = _count * 50;
                if (_count % 2 == 0) _move = -_move;
                _pos = Vector3.right * _move;
            }
        }
        _obj.GetComponent<RectTransform>().localPosition =_pos;

        Transform _txtParent = _obj.transform.Find("Ueattifly_text");
        _txtParent.Find("TextMove/Text").GetComponent<Text>().text = _name;
        _txtParent.gameObject.SetActive(true);

        _se.AppendInterval(1.13f);
        float _n = 0.16f;
        // Besides dropping 0.3 units, the dip drifts 0.3 units right for _id 0 and left otherwise.
        Vector3 _dPos = _obj.GetComponent<RectTransform>().position + new Vector3(_id == 0 ? 1 : -1,-1) * 0.3f;
        _se.AppendCallback(() => 
        {
            _txtParent.gameObject.SetActive(false);
            _obj.transform.DOMove(_dPos, _n).SetEase(Ease.InCubic);
        });
        _se.AppendCallback(()=> 
        {
            _obj.transform.DOMove(_endRc.position, 0.87f).SetEase(Ease.InCubic).OnComplete(()=> 
            {
                flyMoneyList.Remove(_obj);
                // Only the money fly (_id 0) refreshes UIMain2 on arrival.
                if (_id == 0)
                {
                   
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(0));
                }
            }) ;
        });
        _se.AppendInterval(2.6f + _n);
        _se.AppendCallback(()=> 
        {
            GameObject.Destroy(_obj);
        });
    }
    /// <summary>
    /// Slides the task item in from (-540,990) back to its layout position after 1 s, then fills
    /// its GetMask image over 0.7 s. Its Task button stays disabled until the fill ends.
    /// </summary>
    public void UITween_TaskShow(RectTransform _rc)
    {
        Sequence _se = DOTween.Sequence();
        Vector2 _pos = _rc.anchoredPosition;
        _rc.anchoredPosition = new Vector2(-540, 990);
        _rc.transform.Find("GetMask").GetComponent<Image>().fillAmount = 0;
        _rc.transform.Find("Task").GetComponent<Button>().enabled = false;
        if (!_rc.gameObject.activeSelf) _rc.gameObject.SetActive(true);
        _se.AppendInterval(1f);
        _se.Append(_rc.DOAnchorPos(_pos, 1f));
        _se.Append(_rc.transform.Find("GetMask").GetComponent<Image>().DOFillAmount(1, 0.7f).SetEase(Ease.OutCubic));
        _se.AppendCallback(() =>
        {
            _rc.transform.Find("Task").GetComponent<Button>().enabled = true;
        });
    }
    public void UITween_Show(RectTransform _rc,int IconIndex,RectTransform _rc1 =null, Action callBack = null, bool IsFly = false, Action callBack1 = null)
    {
        Sequence _se = DOTween.Sequence();
       
        // The icon starts at a fixed position and scale chosen by IconIndex, and pops to 1.5 times
        // that scale over 0.3 s. It then moves to its target while shrinking to scale 1 over
        // another 0.3 s. Indices without a branch, such as 4, start from the current position at
        // scale 1.
        Vector2 _pos = _rc.anchoredPosition;
        _rc.transform.localScale = new Vector3(1,1,1);
        if (IconIndex == 1)
        {
            _rc.anchoredPosition = new Vector2(-540,900);
            _rc.transform.localScale = new Vector3(2, 2, 2);
        }

        else if (IconIndex == 2)
        {
            _rc.anchoredPosition = new Vector2(-549,961.2f);
            _rc.transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
        }

        else if (IconIndex == 3)
        {
            _rc.anchoredPosition = new Vector2(-540f, 954.5f);
            _rc.transform.localScale = new Vector3(3.4f, 3.4f, 3.4f);
        }

        else if (IconIndex == 5)
        {
            // Disabling the parent's GridLayoutGroup keeps the layout from overriding the manually
            // set anchored position during the tween.
            _rc.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
            _rc.anchoredPosition = new Vector2(381f, -419f);
            _rc.transform.localScale = new Vector3(2, 2, 2);
        }

        else if (IconIndex == 6)
        {
            _rc.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
            _rc.anchoredPosition = new Vector2(381f, -419f);
            _rc.transform.localScale = new Vector3(2, 2, 2);
        }

        else if (IconIndex == 7)
        {
            _rc.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
            _rc.anchoredPosition = new Vector2(381f, -419f);
            _rc.transform.localScale = new Vector3(2, 2, 2);
        }
        else if (IconIndex == 10)
        {
            _rc.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
            _rc.anchoredPosition = new Vector2(381f, -419f);
            _rc.transform.localScale = new Vector3(2, 2, 2);
        }
        else if (IconIndex == 8)
        {
            _rc.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
            _rc.anchoredPosition = new Vector2(522, 514);
            _rc.transform.localScale = new Vector3(1.85f, 1.85f, 1.85f);
        }
        else if (IconIndex == 9)
        {
            _rc.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;

            _rc.anchoredPosition = new Vector2(382, 514);
            _rc.transform.localScale = new Vector3(2, 2, 2);
        }

        // For IconIndex 5 and above the destination is _rc1's anchored position, so _rc1 must be
        // supplied. Below 5 the icon returns to where it started.
        if (IconIndex >= 5)
        {
            _pos = _rc1.anchoredPosition;
            //把坐标换为需要显示的地图图标位置
        }
        if (_rc.GetComponent<Button>() != null)
        {
            _rc.GetComponent<Button>().enabled = false;
        }
        else if (_rc.transform.Find("Task") != null)
        {
            _rc.transform.Find("Task").GetComponent<Button>().enabled = false;
        }
        if (!_rc.gameObject.activeSelf) _rc.gameObject.SetActive(true);

        // A Canvas with overrideSorting at order 20 draws the icon above its siblings while it
        // moves. The sorting override is turned off again at the end.
        _rc.gameObject.AddComponent<Canvas>();
        _rc.GetComponent<Canvas>().overrideSorting = true;
        _rc.GetComponent<Canvas>().sortingOrder = 20;

        _se.Append(_rc.DOScale(_rc.localScale * 1.5f, 0.3f));
        Tween tween = _rc.DOAnchorPos(_pos, 0.3f);
        _se.Append(tween);
        Tween tween1 = _rc.DOScale(Vector3.one, 0.3f);
        _se.Join(tween1);
        _se.Play();
        DebugGame.Log("_targetpos" + _pos);
        _se.AppendCallback(()=> 
        {
            // Indices below 5 light the icon's light ring child, hand it to ProsperityProp and
            // then close UIProsperityUp. Indices 5 and above close UIUnLock and hide the icon.
            // IsFly hides the icon in any case, and index 2 also counts a type1 daily task step.
            if (IconIndex < 5)
            {
                ProsperityProp.Inst.lightVfx = _rc.transform.Find("light ring").gameObject;
                ProsperityProp.Inst.lightVfx.SetActive(true);
            }

            _rc.GetComponent<Canvas>().overrideSorting = false;
            if (IsFly) _rc.gameObject.SetActive(false);
            if (_rc.GetComponent<Button>() != null)
            {
                _rc.GetComponent<Button>().enabled = true;
            }
            else if (_rc.transform.Find("Task") != null)
            {
                _rc.transform.Find("Task").GetComponent<Button>().enabled = true;
            }
            if (callBack != null) callBack();
            if (callBack1 != null) callBack1();
            if(IconIndex==2)
            {
                TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type1, 1, 0);
            }

            if (IconIndex >= 5)
            {
                UIManager.Hide<UIUnLock>();
                _rc.gameObject.SetActive(false);
            }
            else
            {
                UIManager.Hide<UIProsperityUp>();
            }
        });
    }
    
    /// <summary>
    /// UI 数值变化的表现
    /// </summary>
    public void UITween_ValueChange(RectTransform _showRt)
    {
        // Skipped entirely while UIHintMessage is closed. Otherwise a pooled synthesis effect is
        // placed over _showRt and returned to the pool after 1 s.
        if (!UIManager.GetTranOpen<UIHintMessage>()) return;
        Sequence _se = DOTween.Sequence();
        Transform _t = UIProp.Inst.CreateEffect(GameGear.synthesis);
        _t.position = _showRt.position;
        _se.AppendInterval(1);
        _se.AppendCallback(()=> 
        {
            UIProp.Inst.RecycleEffect(GameGear.synthesis, _t.gameObject);
        });
    }


    #endregion
    #endregion
    #region 地图关卡
    /// <summary>
    /// 僵尸跑到指定位置
    /// </summary>
    public void ZombieTranMove(Transform _tran, Vector3 _endPos, System.Action _callback)
    {
        // Waits 2 s and fires walk on the Animator of the first child's first child. It then moves
        // the transform to _endPos over 3 s before calling back.
        Sequence _se = DOTween.Sequence();
        _se.AppendInterval(2);
        _se.AppendCallback(() =>
        {
            _tran.GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("walk");
            _tran.DOMove(_endPos, 3).OnComplete(() =>
            {
                _callback?.Invoke();
            });
        });
    }
    /// <summary>
    /// UI TRAN移动
    /// </summary>
    public void UITranMove(Transform _tran,Vector3 _endPos,float _time, System.Action _callback)
    {
        _tran.DOMove(_endPos, _time).OnComplete(() =>
        {
            _callback?.Invoke();
        });
    }

    #endregion
    #region UI统计

    /// <summary>
    /// 数据统计面板缓动
    /// </summary>
    public void UITween_StatisticTab(RectTransform _rt, bool _isclose = false)
    {
        // Toggle for the statistics tab. x exactly 0 counts as open, and the tab slides to x -340
        // over 1 s; any other x slides it to 0. The arrow ends at 0 degrees when at -340 and at
        // 180 when at 0. _isclose instead snaps the tab to (0,463) with the arrow at 180, with no
        // tween.
        Vector2 _originPos = _rt.GetComponent<RectTransform>().anchoredPosition;
        bool _isstart = _originPos.x == 0;
        if (_isclose)
        {
            _rt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 463f);
            _rt.Find("switchbtn/Image").GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 180);
            return;
        }
        // Before tweening, x snaps to -340 if it is -140 or less and to 0 otherwise, and y snaps
        // to 460. Example: x -200 snaps to -340, is not the open case, and slides to 0.
        _rt.GetComponent<RectTransform>().anchoredPosition = _originPos.x <= -140 ? new Vector2(-340, 460f) : new Vector2(0, 460f);
        Sequence _se = DOTween.Sequence();
        _se.Append(_rt.DOAnchorPos(_isstart ? new Vector2(-340,460f) : new Vector2(0,460), 1f));
        _se.AppendCallback(() =>
        {
           _rt.Find("switchbtn/Image").GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, _isstart? 0 : 180);
        });
    }
    #endregion
    #region UIRenown 界面缓动

    /// <summary>
    /// 依次弹出
    /// </summary>
    public void RewardShowOnIndex(GameObject _obj, float _index)
    {
        // Staggers rewards by index with a delay of 0.2 s plus 0.1 s per index, so index 3 waits
        // 0.5 s. The object is activated when its grow starts, overshoots to scale 1.5 in 0.1 s
        // and settles to 1 over 0.3 s.
        float _time = _index * 0.1f + 0.2f;
        Sequence _se = DOTween.Sequence();
        _se.AppendInterval(_time);
        _se.Append(_obj.GetComponent<RectTransform>().DOScale(1.5f, 0.1f).OnStart(() => 
        {
            _obj.SetActive(true);
        }).SetEase(Ease.OutBack, 1.2f,0));
        _se.Append(_obj.GetComponent<RectTransform>().DOScale(1, 0.3f));
    }
    /// <summary>
    /// 依次弹出
    /// </summary>
    public void RewardShowOnIndex_Title(GameObject _obj)
    {
        // Same pop with no delay, growing to scale 2 first.
        Sequence _se = DOTween.Sequence();
        _se.Append(_obj.GetComponent<RectTransform>().DOScale(2, 0.1f).OnStart(() =>
        {
            _obj.SetActive(true);
        }).SetEase(Ease.OutBack, 1.2f, 0));
        _se.Append(_obj.GetComponent<RectTransform>().DOScale(1, 0.3f));
    }
    #endregion

    #region 礼包领取动画

    public void StikeBack(Transform _t)
    {
        Sequence _se = DOTween.Sequence();
        // Casts backward along -forward against the Wall layer and pushes the object back by the
        // hit distance, clamped to 0..3, over 1 s. When nothing is hit the default hit distance is
        // 0, so the object stays put.
        RaycastHit outInfo;
        Physics.Raycast(_t.position, -_t.forward, out outInfo, Mathf.Infinity, LayerMask.GetMask(GameLayer.Wall.ToString()));
        _se.Append(_t.DOMove(_t.position - _t.forward * Math.Clamp(outInfo.distance, 0, 3), 1));
    }
    #endregion


    #region UI

    public void UITween_GiftBag(RectTransform _rt)
    {
        // Toggles the gift bag panel. If it is anywhere right of -799 it slides out to x -800 in
        // 0.3 s and is pinned there. Otherwise it slides in to x 5 in 0.2 s and settles back to 0
        // in 0.05 s.
        if (_rt.anchoredPosition.x > -799f)
        {
            _rt.DOAnchorPos(new Vector2(-800f, 0), 0.3f).OnComplete(()=> 
            {
                _rt.anchoredPosition = new Vector2(-800f, 0);
            });
        }
        else
        {
            _rt.DOAnchorPos(new Vector2(5f, 0), 0.2f).OnComplete(()=> 
            {
                _rt.DOAnchorPos(new Vector2(0, 0), 0.05f);
            });
        }
    }


    /// <summary>
    /// Counts shuffle steps in the current run; reset to 0 when the run ends.
    /// </summary>
    int snakeTweenTime = 0;
    public void UITween_SnakeGiftMove(RectTransform _r0, RectTransform _r1, RectTransform _r2, RectTransform _r3, RectTransform _r4, RectTransform _r5)
    {
        DebugGame.Log("check snake UITween_SnakeGiftMove!!! " + _r0.name);

        // One shuffle step of a six-card grid. _r0 shrinks to 0 and is refilled with data for shop
        // row Snakehead + step + 5; for example, head 10 on the first step looks up 16. _r1 to _r5
        // then slide one by one into the slot before theirs along the path (247,-204), (735,-204),
        // (735,-639), (247,-639), (247,-1074). _r0 re-enters the last slot (735,-1074) at full
        // scale.
        Sequence _se = DOTween.Sequence();
        snakeTweenTime++;
        _se.Append(_r0.DOScale(0, .5f).OnComplete(() => 
        {
            _r0.anchoredPosition = new Vector2(1080, -1074);
            ShopSnake _data = ShopSnakeReader.Lookup(ShopProp.Inst.Snakehead + snakeTweenTime + 5);
            // AwardType is mapped through Switch_IconId before the sprite lookup. AwardType 2 gets
            // a min suffix on its count, and a price of "0" shows localized text 6203 instead.
            _r0.Find("icon").GetComponent<Image>().sprite = _r0.Find("icon_gray").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, Switch_IconId(_data.AwardType));
            _r0.Find("num").GetComponent<MultiText>().text = _data.AwardNum.ToString() + (_data.AwardType == 2 ? "min" : "");
            _r0.Find("buybtn/buybtnbag/text").GetComponent<MultiText>().text = _data.Price == "0" ? UIMainProp.Inst.GetLanguage(6203) : _data.Price;
            _r0.Find("back2").gameObject.SetActive(false);
            _r0.Find("ylq").gameObject.SetActive(false);
            _r0.Find("icon_gray").gameObject.SetActive(false);
            _r0.Find("buybtn").GetComponent<Button>().interactable = true;
            _r0.Find("buybtn/buybtnbag/lock").gameObject.SetActive(true);
        }));
        _se.Append(_r1.DOAnchorPos(new Vector2(247, -204), 0.3f).SetEase(Ease.OutCubic));
        _se.Append(_r2.DOAnchorPos(new Vector2(735, -204), 0.3f).SetEase(Ease.OutCubic));
        _se.Append(_r3.DOAnchorPos(new Vector2(735, -639), 0.3f).SetEase(Ease.OutCubic));
        _se.Append(_r4.DOAnchorPos(new Vector2(247, -639), 0.3f).SetEase(Ease.OutCubic));
        _se.Append(_r5.DOAnchorPos(new Vector2(247, -1074), 0.3f).SetEase(Ease.OutCubic));
        _se.Append(_r0.DOAnchorPos(new Vector2(735, -1074), 0.3f).SetEase(Ease.OutCubic).OnStart(() =>
        {
            _r0.localScale = Vector3.one;
        }));
        _se.AppendCallback(
            () =>
            {
                // Names are rewritten to the new slot indices, and the card now in slot 3 has its
                // lock hidden.
                _r0.name = "5";
                _r1.name = "0";
                _r2.name = "1";
                _r3.name = "2";
                _r4.name = "3";
                _r5.name = "4";
                _r4.Find("buybtn/buybtnbag/lock").gameObject.SetActive(false);
                // Another step runs, with the cards rotated one place, while the step count is
                // within SnakeReplayTime and Snakehead plus the count is at most 19. Otherwise the
                // run resets its counters, clears IsSnakeTweenStart and recomputes the head.
                if(snakeTweenTime <= ShopProp.Inst.SnakeReplayTime && ShopProp.Inst.Snakehead + snakeTweenTime <= 19)
                {
                    UITween_SnakeGiftMove(_r1, _r2, _r3, _r4, _r5, _r0);
                }
                else
                {
                    ShopProp.Inst.SnakeReplayTime = 0;
                    snakeTweenTime = 0;
                    ShopProp.Inst.IsSnakeTweenStart = false;
                    ShopProp.Inst.Set_Snakehead();
                }
            });
    }

    /// <summary>
    /// Maps an award type to its TempPropObjIcon sprite index. Unlisted ids pass through unchanged,
    /// so 7 stays 7, while 1 and 2 swap.
    /// </summary>
    private int Switch_IconId(int _id)
    {
        switch (_id)
        {
            case 1:
                return 2;
            case 2:
                return 1;
            case 3:
                return 14;
            case 4:
                return 13;
            case 5:
                return 9;
            case 12:
                return 4;
            case 13:
                return 5;
            case 16:
                return 12;
            default:
                return _id;
        }
    }

    #endregion


    #region Instanceport 移动掉落

    /// <summary>
    /// Drop state shared across calls. vx is re-randomized per drop, ho keeps the last launch
    /// height, and g is the gravity also used by Instanceport_gettween.
    /// </summary>
    float vx = 4;
    float ho = 3;
    float g = 10;

    public void Instanceport_droptween(Transform _drop, Vector3 _originpos, float _droprange, float _angle)
    {
        // Clamps the launch height so the absolute start height, origin.y plus ho, lies between 3
        // and 4.5. For example, origin y 0 with ho 3 keeps 3, and origin y 2 gives clamp(5,3,4.5)
        // - 2 = 2.5.
        ho = Math.Clamp(ho + _originpos.y, 3, 4.5f) - _originpos.y;
        _drop.localPosition = _originpos + new Vector3(0, ho, 0);
        vx = UnityEngine.Random.Range(2.5f, 4f);

        float t = 0;
        // frameTime is the flight time to cover _droprange at speed vx. vy is solved from vy*T -
        // g*T²/2 = -ho, so the drop lands exactly at the origin height. Example: range 6 and vx 3
        // give T 2; with ho 3, vy = -1.5 + 10 = 8.5, and at t 2 the offset is 17 - 20 = -3,
        // cancelling ho.
        float frameTime = _droprange / vx;
        float vy = -ho / frameTime + g * frameTime * .5f;
        DOTween.To(() => t, (float x) => t = x, frameTime, frameTime).SetEase(Ease.Linear).
            OnUpdate(() =>
            {
                // Horizontal motion is split between x and z by the sine and cosine of _angle,
                // taken in radians. At t = T the horizontal distance is vx*T = _droprange.
                _drop.localPosition = _originpos + new Vector3(0, ho, 0) + new Vector3(vx * t * Mathf.Sin(_angle), vy * t - g * Mathf.Pow(t, 2) * 0.5f, vx * t * Mathf.Cos(_angle));
            });
    }

    /// <summary>
    /// Launch speeds for the pickup hop.
    /// </summary>
    float vx_get = 0.4f;
    float vy_get = 12.1f;
    public void Instanceport_gettween(Transform _drop, Transform _target, System.Action _ac)
    {
        float t = 0;
        float _angle = Vector3.Angle(_drop.position, _target.position);
        Vector3 _originpos = _drop.localPosition;
        // A 0.2 s linear hop. At the end the vertical offset is 12.1*0.2 - 10*0.04/2 = 2.22 above
        // the start, while the total horizontal reach is only 0.4*0.2 = 0.08, split by _angle. _ac
        // runs when done and must be non-null.
        DOTween.To(() => t, (float x) => t = x, 0.2f, .2f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            _drop.localPosition = _originpos + new Vector3(vx_get * t * Mathf.Sin(_angle), vy_get * t - g * Mathf.Pow(t, 2) * 0.5f, vx_get * t * Mathf.Cos(_angle));
            DebugGame.Log("check ip Instanceport_gettween localPosition " + _drop.localPosition.ToString() + " : " + t.ToString());
        }).OnComplete(() =>
        {
            _ac();
        });
    }
    #endregion
}
