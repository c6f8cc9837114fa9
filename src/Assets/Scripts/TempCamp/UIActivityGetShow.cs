/*
 * Shows the items just received: OnShow takes a List<TempCampShopItem> as its first parameter and
 * walks up to the larger of the list length and the child count under MainTab/Content, reusing
 * existing rows, creating getShowItem prefabs only past the last child and hiding rows beyond the
 * list, then plays the reward sound; confirm and Back both hide the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 据点礼包购买后的获得展示：列出礼包内的物品(类型图标、数量)，确认后关闭
/// </summary>
public class UIActivityGetShow : UIBase
{
    public override UILayer Layer => UILayer.Message;

    private Transform content;

    protected override void OnLoad()
    {
        content = transform.Find("MainTab/Content");
        GetComponent<Button>("MainTab/confirmBtn").onClick.AddListener(() => UIManager.Hide<UIActivityGetShow>());
        GetComponent<Button>("Back").onClick.AddListener(() => UIManager.Hide<UIActivityGetShow>());
    }

    protected override void OnShow(params object[] paramObjects)
    {
        // A missing or other-typed first parameter becomes an empty list, so every existing row is
        // hidden.
        List<TempCampShopItem> items = paramObjects.Length > 0 ? paramObjects[0] as List<TempCampShopItem> : null;
        if (items == null) items = new List<TempCampShopItem>();
        for (int i = 0; i < Mathf.Max(items.Count, content.childCount); i++)
        {
            Transform item;
            if (i < content.childCount)
            {
                item = content.GetChild(i);
            }
            else
            {
                item = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "getShowItem").transform;
                item.name = i.ToString();
                item.SetParent(content, false);
            }
            item.gameObject.SetActive(i < items.Count);
            if (i >= items.Count) continue;
            // Type is formatted to two digits, so type 3 loads icon_barracks_tf_03.
            item.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, "icon_barracks_tf_" + items[i].Type.ToString("00"));
            item.Find("number").GetComponent<MultiText>().text = "x" + items[i].Number;
        }
        SoundManager.Inst.playNGClip(SoundEffect.GetReward, false);
    }
}
