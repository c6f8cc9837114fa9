/*
 * A Text that adds itself to UIMainProp.Inst.multiTexts in Awake, removes itself in OnDestroy, and
 * calls UIMainProp.SetBestFit on its own transform after every assignment to text.
 */
using UnityEngine.UI;

/// <summary>
/// 多语言文本：与 Text 用法相同，创建时登记到 UIMainProp.multiTexts，切换语言(UIMainProp.Click_SwitchLanguage)时
/// 重新赋值文本，按当前语言重新适配(UIMainProp.SetBestFit)；销毁时注销。
/// </summary>
public class MultiText : Text
{
    protected override void Awake()
    {
        base.Awake();
        if (!UIMainProp.Inst.multiTexts.Contains(this))
        {
            UIMainProp.Inst.multiTexts.Add(this);
        }
    }

    public override string text
    {
        get { return base.text; }
        set
        {
            base.text = value;
            UIMainProp.Inst.SetBestFit(transform);
        }
    }

    protected override void OnDestroy()
    {
        UIMainProp.Inst.multiTexts.Remove(this);
        base.OnDestroy();
    }
}
