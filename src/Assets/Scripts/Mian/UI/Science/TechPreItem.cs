/*
 * Wraps a prerequisite-level node in the tech tree. The constructor moves the node under a parent
 * and caches its children, and RefreshInfo switches between the reached and not-reached views for
 * a given level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechPreItem
{

    public Transform techPreItem;

    // 前置节点等级
    public int lv;

    //背景
    public GameObject bgObj;

    //文本，等级
    public MultiText lvText;

    //未解锁显示，未达到时显示
    public GameObject notUnlockObj;

    // 未解锁显示，需要等级
    public MultiText notUnlockLvText;

    // 未解锁显示，需要解锁词条
    public MultiText notUnlockText;

    public Transform content;

    public TechPreItem(int _lv, Transform _parentObj, Transform _techPreItem)
    {
        techPreItem = _techPreItem;
        // SetParent keeps world scale by default, so the local scale is reset to one afterwards.
        _techPreItem.SetParent(_parentObj);
        _techPreItem.localScale = Vector3.one;
        lv = _lv;

        bgObj = techPreItem.Find("bg").gameObject;
        lvText = techPreItem.Find("unlockLv/lv").GetComponent<MultiText>();

        notUnlockObj = techPreItem.Find("unlockLv/notUnlock").gameObject;
        notUnlockLvText = techPreItem.Find("unlockLv/notUnlock/lv").GetComponent<MultiText>();
        notUnlockText = techPreItem.Find("unlockLv/notUnlock/unlock").GetComponent<MultiText>();

        content = techPreItem.Find("content");
    }

    public void RefreshInfo(int _level)
    {
        // The node counts as reached when the level is at least lv. With lv 5 and level 4, bg and
        // lvText are hidden and the not-unlocked block shows "Lv 5".
        bool isUnlock = _level >= lv;

        bgObj.SetActive(isUnlock);

        lvText.text = "Lv " + lv;

        lvText.gameObject.SetActive(isUnlock);

        notUnlockLvText.text = "Lv " + lv;

        notUnlockText.text = UIMainProp.Inst.GetLanguage(3112);

        notUnlockObj.SetActive(!isUnlock);
    }
}
