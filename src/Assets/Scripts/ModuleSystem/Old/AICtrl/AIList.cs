/*
 * Extension methods that group AIInstrument objects into one list per type id, and that drive
 * timer UI whose child named amount shows progress as an Image fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class InstrumentDictExtent
{
    /// <summary>
    /// 将一个器械放在字典中
    /// </summary>
    public static void AddInstrument(this Dictionary<int, List<AIInstrument>> _dict, int _typeId, AIInstrument _ai)
    {
        // A missing type id gets a new list; adding the same instrument twice stores it twice.
        List<AIInstrument> _aiList = new List<AIInstrument>();
        if (_dict.ContainsKey(_typeId))
        {
            _aiList = _dict[_typeId];
        }
        _aiList.Add(_ai);
        _dict[_typeId] = _aiList;
    }

    public static void RemoveInstrument(this Dictionary<int, List<AIInstrument>> _dict, int _typeId, AIInstrument _ai)
    {
        if (_dict.ContainsKey(_typeId))
        {
            // Removes the first match only; an emptied list stays in the dictionary.
            _dict[_typeId].Remove(_ai);
        }
        else
        {
            DebugGame.LogError("字典中不存在该类器械");
        }
    }

    /// <summary>
    /// Places the timer at UIProp's vertex position for the followed object and height _h; a
    /// missing amount child throws.
    /// </summary>
    public static void TimerFollow(this Transform m_timer, Transform _followTran, float _progress, float _h)
    {
        //遵循顶点模式
        m_timer.transform.localPosition = UIProp.Inst.GetVertexPos(_followTran.position, _h);
        m_timer.Find("amount").GetComponent<Image>().fillAmount = _progress;
        if (!m_timer.gameObject.activeSelf)
        {
            m_timer.gameObject.SetActive(true);
        }
    }
    public static void TimerFollow(this Transform m_timer, float _progress)
    {

        m_timer.Find("amount").GetComponent<Image>().fillAmount = _progress;
        if (!m_timer.gameObject.activeSelf)
        {
            m_timer.gameObject.SetActive(true);
        }
    }
}
