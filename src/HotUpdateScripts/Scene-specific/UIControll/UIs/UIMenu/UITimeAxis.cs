/*
 * A time axis panel that lists employees in a dropdown and shows one employee's schedule as a
 * scrolling list of activities. OnShow and the dropdown both call GetEmployeeTimeAxis with a
 * zero-based employee index. That method hides every schedule under bag, reuses a child named by
 * the index if one exists, or instantiates a schedule prefab and fills it with a row per activity.
 * Each employee's schedule is therefore built once and kept for the panel's lifetime.
 */
using CS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITimeAxis : UIBase
{
    public override UILayer Layer => UILayer.Message;

    Dropdown m_dropdown;
    
    Transform m_Main;
    List<Dropdown.OptionData> optionDatas = new List<Dropdown.OptionData>();

    protected override void OnLoad()
    {

        transform.Find("MainTab/Title/Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(4001);
        transform.Find("MainTab/Title/Text (1)").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(4002);

        transform.Find("Back").GetComponent<Button>().onClick.AddListener(() => {
            UIManager.Hide<UITimeAxis>();
        });
        m_dropdown = transform.Find("MainTab/Title/Dropdown").GetComponent<Dropdown>();
      
        // Dropdown option i is built from employee id i + 1, so the selected index is always one
        // less than the id.
        int m_dropdownLenge = EmployeeReader.dataCount;
        List<Dropdown.OptionData> optionDatas = new List<Dropdown.OptionData>();
        for (int i = 1; i <= EmployeeReader.dataCount; i++)
        {
            optionDatas.Add(new Dropdown.OptionData(UIMainProp.Inst.GetLanguage(EmployeeReader.Lookup(i).Name)));
        }
        m_dropdown.options = optionDatas;
        m_dropdown.onValueChanged.AddListener(SwitchEmployee);
        m_Main = transform.Find("MainTab/Main/bag");
    }
    private void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    protected override void OnFixedUpdate()
    {

    }

    protected override void OnShow(params object[] paramObjects)
    {
        int _name = 0;
        // With no parameter the first employee, index 0, is shown; a parameter must be a boxed int
        // or the cast throws.
        if (paramObjects.Length> 0)
            _name = (int)paramObjects[0];
        GetEmployeeTimeAxis(_name);
    }

    protected override void OnHide()
    {

    }
    private void SwitchEmployee(int _name)
    {
        GetEmployeeTimeAxis(_name);
    }
    private void GetEmployeeTimeAxis(int _name)
    {
        // All cached schedules are hidden first so only the selected one is visible.
        for (int i = 0; i < m_Main.childCount; i++)
        {
            m_Main.GetChild(i).gameObject.SetActive(false);
        }

        // Children are named by index, so a hit means this schedule was already built and only
        // needs showing.
        Transform find = transform.Find("MainTab/Main/bag/" + _name.ToString());
        if(find!=null)
        {
            find.gameObject.SetActive(true);
            return;
        }
        GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "employeeTimeAxis", true);
        // worldPositionStays false keeps the prefab's local layout under bag.
        go.transform.SetParent(transform.Find("MainTab/Main/bag"),false);
        go.name= _name.ToString();
        // Converts the dropdown index back to the employee id; index 0 gives id 1.
        int _id = _name + 1;
        
     
        bool isRooms = false;

        List<EmployeeTimeAxis> result = MapManagerProp.Inst.GetEmpolyeeTime(_id, isRooms);
        DebugGame.Log("check GetEmpolyeeTime :" +result.Count+":"+ _name);
        for (int i = 0; i < result.Count; i++)
        {
            EmployeeTimeAxis resultDate = result[i];
            GameObject go2 = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "TimePlan", true);
            // Rows go under Viewport/Content of the new schedule so they scroll with it.
            go2.transform.SetParent(go.transform.Find("Viewport/Content"), false);
            


            go2.transform.Find("name").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(resultDate.ActivityName);
            go2.transform.Find("description").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(resultDate.ActivityDescription);
            // Start and end times are stacked on three lines with a dash between.
            go2.transform.Find("timeBack/time").GetComponent<Text>().text = PublicFunction.float2_12Hour(resultDate.StartTime) + "\n - \n" + PublicFunction.float2_12Hour(resultDate.EndTime);

        }

        go.gameObject.SetActive(true);
    }
    
}
