/*
 * Shows short-lived hint popups from HintMessageEvent and a property detail box from
 * PropDetailsEvent; both handlers are attached in OnAttach and detached in OnHide. Text and image
 * hints reuse pooled objects: one is taken from the front of its pool or created from the asset
 * bundle, reset, shown, and after a DOTween delay hidden and put back. Task hints are created
 * fresh each time and destroyed. hintTimer, counted down in OnFixedUpdate, limits type 1 text
 * hints to one per hintLimit seconds, while type 3 skips that limit.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHintMessage:UIBase
{
    /// <summary>
    /// Pools hold hidden hint objects returned by sequence callbacks; an object is in a pool only
    /// while it is inactive.
    /// </summary>
    private List<GameObject> textPool = new List<GameObject>();
    private List<GameObject> imagePool = new List<GameObject>();

    private GameObject BuildHint;
    /// <summary>
    /// Seconds left before another type 1 hint may show; it is reset to hintLimit (2s) each time
    /// one is shown.
    /// </summary>
    private float hintTimer = 0;
    private float hintLimit = 2;

    private GameObject back;
    public GameObject propDetailsObj;
    public MultiText propDetailsName;
    public MultiText propDetailsText;

    public override UILayer Layer
    {
        get
        {
            return UILayer.Net;
        }
    }
    /// <summary>
    /// Finds the build hint, backdrop and detail box once, sets the build hint title, and hides the
    /// build hint and backdrop.
    /// </summary>
    protected override void OnLoad()
    {

        BuildHint = transform.Find("BuildHint").gameObject;
        BuildHint.transform.Find("title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(4600);
        BuildHint.gameObject.SetActive(false);

        //第二套相关
        back = transform.Find("back").gameObject;
        back.SetActive(false);
        propDetailsObj = transform.Find("PropDetails").gameObject;
        propDetailsName = propDetailsObj.transform.Find("name").GetComponent<MultiText>();
        propDetailsText = propDetailsObj.transform.Find("DetailsText").GetComponent<MultiText>();
    }

    protected override void OnShow(object[] paramObjects)
    {

    }
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.HintMessageEvent.Name, OnCreatAll);
        GlobalNotifier.Attach(EventProp.PropDetailsEvent.Name, PropDetails);
    }

    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.HintMessageEvent.Name, OnCreatAll);
        GlobalNotifier.Detach(EventProp.PropDetailsEvent.Name, PropDetails);
    }
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        // The timer only drops while positive, so it stops just at or below zero, for example 0.01
        // − 0.02 = −0.01.
        if (hintTimer > 0)
        {
            hintTimer -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Example: two type 1 events 0.5s apart; the first shows and sets the timer to 2, so the
    /// second finds about 1.5 left and is dropped.
    /// </summary>
    void OnCreatAll(NotifyEvent _notifyEvent)
    {
        EventProp.HintMessageEvent _event = _notifyEvent as EventProp.HintMessageEvent;
        if (_event != null)
        {
            switch (_event.type)
            {
                case 1:
                    if (hintTimer <= 0)
                    {
                        GetText(_event.messageName);
                        hintTimer = hintLimit;
                    }
                    break;
                case 2:
                    GetImage(_event.messageName, _event.ImgNo);
                    break;
                case 3:
                    GetText(_event.messageName);
                    break;
                case 4:
                    GetTaskText(_event.messageName);
                    break;
                default:
                    break;
            }
        }
    }

    //左侧弹框
    public void GetText(string _str)
    {
        // A reused object keeps its earlier position and scale, so both are reset below before
        // showing.
        GameObject _obj = null;
        if (textPool.Count > 0)
        {
            _obj = textPool[0];
            textPool.Remove(_obj);
        }
        else
        {
            _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_other, "hintText");
            _obj.transform.SetParent(transform.Find("textParent"));
        }
        _obj.transform.localPosition = new Vector2(0, -10);
        _obj.transform.localScale = Vector2.one * 0.8f;
        _obj.transform.Find("hintText").GetComponent<MultiText>().text = _str;
        _obj.SetActive(true);

        // Only the 2s delay and the return to the pool belong to this sequence; the pop animation
        // is started separately through DoTweenManager.
        Sequence _s = DOTween.Sequence();
        DoTweenManager.Inst.UITween_pop(_obj.GetComponent<RectTransform>());
        _s.AppendInterval(2f);
        _s.AppendCallback(() => {
            DebugGame.LogError("结束  " + TimeManager.TimeTime.ToString());
            _obj.SetActive(false);
            textPool.Add(_obj);
        });
    }

    //右侧弹框
    public void GetTaskText(string _str)
    {
        // Not pooled: each call creates a new object under this transform, and the sequence
        // destroys it about 2s later.
        GameObject _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_other, "taskHintT");
        _obj.transform.SetParent(transform);
        RectTransform _tran = _obj.transform as RectTransform;
        _tran.localPosition = new Vector2(0, -10);
        _obj.transform.localScale = Vector2.one * 0.8f;
        _obj.transform.Find("hintText").GetComponent<MultiText>().text = _str;
        _obj.SetActive(true);

        Sequence _s = DOTween.Sequence();
        // After a zero-length wait, the callback starts a 0.1s move to one unit above the parent's
        // world position, with OutBack overshoot 1.2.
        _s.AppendInterval(0f);
        _s.AppendCallback(() =>
        {
            _obj.transform.DOMove(_tran.parent.position + new Vector3(0, 1, 0), 0.1f).SetEase(Ease.OutBack, 1.2f);
        });
        _s.AppendInterval(2f);
        _s.AppendCallback(() => {
            DebugGame.LogError("结束  " + TimeManager.TimeTime.ToString());
            Destroy(_obj);
        });
    }

    //图片更新资源
    public void GetImage(string _str, string _num)
    {
        // Pooled like text hints, but under imageParent, and the sprite comes from the ui bundle
        // by name.
        GameObject _obj = null;
        if (imagePool.Count > 0)
        {
            _obj = imagePool[0];
            imagePool.Remove(_obj);
        }
        else
        {
            _obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_other, "hintImage");
            _obj.transform.SetParent(transform.Find("imageParent"));
        }
        RectTransform _tran = _obj.transform as RectTransform;
        _tran.localPosition = new Vector2(0, 0);
        // The end point is worked out after the local reset: half the screen height above the
        // current position, using integer division. Example: Screen.height 1080 gives +540 on y.
        Vector2 _endP = new Vector2(_tran.position.x, _tran.position.y + Screen.height / 2);
        _obj.transform.localScale = Vector2.one;
        _obj.transform.Find("Image").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui,_str);
        _obj.transform.Find("Text").GetComponent<Text>().text = _num;
        _obj.SetActive(true);

        // Timeline: wait 0.5s, start a 0.3s InExpo move, wait another 0.5s, then hide and pool, so
        // the object returns after about 1s.
        Sequence _s = DOTween.Sequence();
        _s.AppendInterval(0.5f);
        _s.AppendCallback(() => {
            _obj.transform.DOMove(_endP, 0.3f).SetEase(Ease.InExpo);
        });
        _s.AppendInterval(0.5f);
        _s.AppendCallback(() => {
            _obj.SetActive(false);
            imagePool.Add(_obj);
        });
    }

    //属性锁定问题说明弹框
    void PropDetails(NotifyEvent _notifyEvent)
    {
        // An open request with a nonzero nameId shows localized texts for the two ids; nameId 0
        // means the event carries ready strings instead. A close request hides the box.
        EventProp.PropDetailsEvent _event = _notifyEvent as EventProp.PropDetailsEvent;
        if (_event != null)
        {
            if (_event.isOpen)
            {
                if (_event.nameId != 0)
                {
                    OpenIconDescribe(_event.nameId, _event.detailsId, _event.vector);
                }
                else
                {
                    OpenIconDescribeTwo(_event.name, _event.details, _event.vector);
                }
            }
            else
            {
                CloseIconDescribe();
            }
        }
    }

    /// <summary>打开属性框
    /// _nameId:属性名   _detailsId:内容   _vector:位置
    /// </summary>
    public void OpenIconDescribe(int _nameId, int _detailsId, Vector3 _vector)
    {
        // The box is placed at the given world position, so the caller supplies world coordinates.
        propDetailsName.text = UIMainProp.Inst.GetLanguageStr(_nameId);
        propDetailsText.text = UIMainProp.Inst.GetLanguageStr(_detailsId);
        propDetailsObj.transform.position = _vector;
        propDetailsObj.gameObject.SetActive(true);
    }

    public void OpenIconDescribeTwo(string _name, string _details, Vector3 _vector)
    {
        propDetailsName.text = _name;
        propDetailsText.text = _details;
        propDetailsObj.transform.position = _vector;
        propDetailsObj.gameObject.SetActive(true);
    }

    /// <summary>关闭属性框
    /// </summary>
    public void CloseIconDescribe()
    {
        propDetailsObj.gameObject.SetActive(false);
    }
}
