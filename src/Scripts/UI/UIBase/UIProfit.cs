/*
 * Shows the profit panel on the back layer. On load it wires the Back button to hide the panel and
 * fills the fixed labels from UIMainProp's language lookup. On each show it calls
 * UIMainProp.OnClickButton(true), and on hide it calls OnClickButton(false). ShowRefresh writes
 * the warehouse and salary values once per show, and OnFixedUpdate does nothing, so the numbers
 * stay the same while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProfit : UIBase
{
    public override UILayer Layer => UILayer.Back;

    Text timeT;
    /// <summary>
    /// Runs once when the panel loads. Every lookup uses a fixed child path under this transform,
    /// so renaming a node in the prefab makes Find return null and the next GetComponent call
    /// throws.
    /// </summary>
    protected override void OnLoad()
    {
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UIManager.Hide<UIProfit>();
        });

        transform.Find("MainTab/Title/name").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11001);
        transform.Find("MainTab/Main/totalProfit/Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11003);
        transform.Find("MainTab/Main/dataBag/Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11003);
        transform.Find("MainTab/Main/dataBag/explore1/title").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11005);
        transform.Find("MainTab/Main/dataBag/explore1/singleRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11006);
        transform.Find("MainTab/Main/dataBag/explore1/maxRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11007);
        transform.Find("MainTab/Main/dataBag/explore1/jumpBtn/Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11004);

        transform.Find("MainTab/Main/dataBag/explore2/title").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11008);
        transform.Find("MainTab/Main/dataBag/explore2/singleRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11009);
        transform.Find("MainTab/Main/dataBag/explore2/maxRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11010);
        transform.Find("MainTab/Main/dataBag/explore2/jumpBtn/Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11004);

        transform.Find("MainTab/Main/dataBag/warehouse/title").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11011);
        transform.Find("MainTab/Main/dataBag/warehouse/singleRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11013);
        transform.Find("MainTab/Main/dataBag/warehouse/maxRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11012);
        transform.Find("MainTab/Main/dataBag/warehouse/jumpBtn/Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11004);

        transform.Find("MainTab/Main/dataBag/salary/title").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11014);
        transform.Find("MainTab/Main/dataBag/salary/singleRes").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(11015);


    }
    void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnFixedUpdate()
    {

    }
    /// <summary>
    /// Buttons are switched before the values are written, and OnHide reverses that call, so every
    /// show is paired with one hide.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        ShowRefresh();

    }
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);

    }
    /// <summary>
    /// Each value is read from the managers at the moment of showing. The warehouse room is fetched
    /// once for each of its two labels.
    /// </summary>
    void ShowRefresh()
    {
        //本秒消耗仓库房间转化产量
        transform.Find("MainTab/Main/dataBag/warehouse/singleResValue").GetComponent<Text>().text = MapManagerProp.Inst.GetWarehouseRoom().ResConvertedAll + "";
        transform.Find("MainTab/Main/dataBag/warehouse/maxResValue").GetComponent<Text>().text = MapManagerProp.Inst.GetWarehouseRoom().WarehouseUpper + "";

        // Salary is a flat 20 per human. With AIManager.Inst.HumanNum at 3, the label reads "-60/"
        // followed by the localized unit text.
        transform.Find("MainTab/Main/dataBag/salary/singleResValue").GetComponent<Text>().text = "-" + (AIManager.Inst.HumanNum * 20) + "/" + UIMainProp.Inst.GetLanguage(QuickLanguage.bigHour);

    }

}
