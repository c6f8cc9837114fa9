/*
 * Shows the detail page of one zombie from the encyclopedia. OnLoad caches the picture, texts and
 * three stat bars. OnShow takes a zombie id and a message id from its parameters and calls
 * UpdateZombiesInfo, which looks up the zombie record and fills every widget. Each stat is turned
 * into a count of 1 to 7 cells on a log scale, and the bar shows that many child objects. OnHide
 * sends the stored message id back in a notification and clears the button state set on show.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 僵尸图鉴
/// </summary>
public class UIMainDrawingGuide : UIBase
{

    public override UILayer Layer => UILayer.Back;

    Image paint; // 僵尸图片
    MultiText name; // 僵尸名称

    Transform hp_fill, vel_fill, str_fill; // 节点值
    /// <summary>
    /// Range of cells a stat bar can show. GetCellNum always returns a value in this range.
    /// </summary>
    int cell_min = 1, cell_max = 7;
    /// <summary>
    /// Lower and upper bounds of each stat. A value at or below the lower bound gets cell_min
    /// cells, and only a value at or above the upper bound reaches cell_max.
    /// </summary>
    float hp_min = 150, hp_max = 7300;
    float str_min = 4, str_max = 30;
    float vel_min = 0.4f, vel_max = 3.5f;

    MultiText des_one; // 简介
    MultiText des_two; // 描述

    int messageID;
    int zombiesId;

    protected override void OnLoad()
    {
        base.OnLoad();
        // 关闭
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(() =>
        {
            // 关闭页面
            UIManager.Hide<UIMainDrawingGuide>();
        });

        // 僵尸详情
        {
            paint = transform.Find("ZombieDetailTab/paint").GetComponent<Image>();
            name = transform.Find("ZombieDetailTab/name").GetComponent<MultiText>();
            hp_fill = transform.Find("ZombieDetailTab/attr/hp/value");
            vel_fill = transform.Find("ZombieDetailTab/attr/vel/value");
            str_fill = transform.Find("ZombieDetailTab/attr/str/value");
            des_one = transform.Find("ZombieDetailTab/desone").GetComponent<MultiText>();
            des_two = transform.Find("ZombieDetailTab/des").GetComponent<MultiText>();
        }
    }

    protected override void OnShow(object[] paramObjects)
    {
        // 移除通知小红点事件
        GlobalNotifier.Notify(EventProp.UIMainNewMessageEvent.Name, new EventProp.UIMainNewMessageEvent(true));

        // OnClickButton(true) here is paired with OnClickButton(false) in OnHide.
        base.OnShow(paramObjects);
        UIMainProp.Inst.OnClickButton(true);

        // When the first parameter is present, the second is read as well, so callers must pass
        // both. Both are parsed from their string form, and int.Parse throws if either is not
        // numeric.
        if (paramObjects.Length > 0 && paramObjects[0] != null)
        {
            int id = int.Parse(paramObjects[0].ToString());
            messageID = int.Parse(paramObjects[1].ToString());
            // Without parameters the fields keep the ids from the previous show, and OnHide still
            // sends that older messageID.
            zombiesId = id;
            UpdateZombiesInfo();
        }


    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

    }

    protected override void OnHide()
    {
        base.OnHide();
        // Unlike the call in OnShow, this notification carries the message id, with false.
        GlobalNotifier.Notify(EventProp.UIMainNewMessageEvent.Name, new EventProp.UIMainNewMessageEvent(messageID, false));
        UIMainProp.Inst.OnClickButton(false);
    }

    /// <summary>
    /// 更新当前僵尸的信息详情
    /// </summary>
    void UpdateZombiesInfo()
    {
        // The zombie id must exist in the table, because every field below is read from the
        // returned record.
        TZombieman tZombieman = TZombiemanReader.Lookup(zombiesId);
        paint.sprite = UIProp.Inst.GetSprites(SpritesType.Zombies, int.Parse(tZombieman.Icon));
        name.text = UIMainProp.Inst.GetLanguage(tZombieman.Name);
        transform.Find("ZombieDetailTab/attr/hp/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5501);
        transform.Find("ZombieDetailTab/attr/vel/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5502);
        // Attribute labels are fixed language keys, and the bars below follow the same hp, vel and
        // str order.
        transform.Find("ZombieDetailTab/attr/str/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5503);

        // 僵尸节点值
        Refresh_ZombieValue(hp_fill, GetCellNum(0, tZombieman.HP));
        // Type codes for GetCellNum are 0 for HP, 1 for attack (str bounds) and 2 for speed (vel
        // bounds).
        Refresh_ZombieValue(vel_fill, GetCellNum(2, tZombieman.Speed));
        Refresh_ZombieValue(str_fill, GetCellNum(1, tZombieman.Atk));

        // The short text uses the same language key as the name label.
        des_one.text = UIMainProp.Inst.GetLanguage(tZombieman.Name);
        des_two.text = UIMainProp.Inst.GetLanguage(tZombieman.Introduce);
    }

    /// <summary>
    /// Maps a stat onto cells on a base-2 log scale, so each doubling of the value adds about the
    /// same number of cells. For example, HP 1050 gives log2(1050/150) ≈ 2.81 over log2(7300/150) ≈
    /// 5.61, about 0.50. Lerp(1, 7, 0.50) ≈ 4.0, which truncates to 4 cells.
    /// </summary>
    private int GetCellNum(int _type, float _value)
    {
        float min = 0, max = 0;
        switch (_type)
        {
            case 0:
                min = hp_min;
                max = hp_max;
                break;
            case 1:
                min = str_min;
                max = str_max;
                break;
            case 2:
                min = vel_min;
                max = vel_max;
                break;
        }

        float logMin = Mathf.Log(min, 2);
        float logMax = Mathf.Log(max, 2);

        // 计算 _value 在对数空间中的相对位置
        float logRelativePosition = (Mathf.Clamp(Mathf.Log(_value, 2), logMin, logMax) - logMin) / (logMax - logMin);
        // 将相对位置映射到 cell_min 到 cell_max 的范围
        return (int)Mathf.Lerp(cell_min, cell_max, Mathf.Clamp(logRelativePosition, 0, 1));

    }


    /// <summary>
    /// 刷新僵尸节点值
    /// </summary>
    private void Refresh_ZombieValue(Transform _t, int _cellNum)
    {
        // Shows the first _cellNum children and hides the rest, so each bar's child count sets how
        // many cells can appear.
        for (int i = 0; i < _t.childCount; i++)
        {
            _t.GetChild(i).gameObject.SetActive(i < _cellNum);
        }
    }
}
