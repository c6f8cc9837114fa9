/*
 * Builds the zombie list on each show: every key from TZombiemanReader.GetAllKey gets a zombieItem
 * child under the scroll content, found by the id as its name or created once, then filled with
 * the localised name and, if Icon parses as an int, the sprite. Clicking a row opens
 * UIMainDrawingGuide with the id and -1. Show and hide call UIMainProp.Inst.OnClickButton with
 * true and false as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 僵尸图鉴列表：列出僵尸表里的全部僵尸(头像、名字)，点击打开该僵尸的详情(UIMainDrawingGuide)
/// </summary>
public class UIZombiesIllustratedHandbook : UIBase
{
    public override UILayer Layer => UILayer.Back;

    private Transform content;

    protected override void OnLoad()
    {
        GetComponent<Button>("Back").onClick.AddListener(Close);
        content = transform.Find("MainTab/Scroll View/Viewport/Content");
    }

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        Refresh();
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
    }

    /// <summary>
    /// 关闭本界面
    /// </summary>
    protected virtual void Close()
    {
        UIManager.Hide<UIZombiesIllustratedHandbook>();
    }

    private void Refresh()
    {
        var keys = TZombiemanReader.GetAllKey();
        for (int i = 0; i < keys.Count; i++)
        {
            int id = keys[i];
            TZombieman zombie = TZombiemanReader.Lookup(id);
            Transform item = content.Find(id.ToString());
            if (item == null)
            {
                item = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "zombieItem").transform;
                item.name = id.ToString();
                item.SetParent(content, false);
                // Added only when the row is created, so later shows reuse the row without
                // stacking handlers; the lambda captures this iteration's id.
                item.GetComponent<Button>().onClick.AddListener(() => UIManager.Show<UIMainDrawingGuide>(id, -1));
            }
            item.gameObject.SetActive(true);
            item.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(zombie.Name);
            int icon;
            if (int.TryParse(zombie.Icon, out icon))
            {
                item.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.Zombies, icon);
            }
        }
    }
}
