/*
 * A static toolbox for a Unity game. It covers weighted and plain random picks from lists and
 * dictionaries, parsing of delimited strings into numbers, vectors and colors, countdown and clock
 * text, second and millisecond stamps counted from 1970, touch and layout helpers, rich-text
 * coloring, and integers of any size kept as digit strings with unit suffixes. Several random
 * helpers change the list or dictionary they receive. The big-number path runs from SetBigDate,
 * which expands "number,unit;..." terms and sums them with BigDataPlus, to GetBigDate, whose
 * DateNumber groups feed GetBigDateBrief and GetBigDateDetailed. Many text formatters read the
 * language and localized words from UIMainProp.Inst.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every member is static and the class keeps no instance state. Its only mutable static is
/// countIndex. The nested DateNumber carries one unit group of a big-number string.
/// </summary>
public class PublicFunction
{
    /// <summary>
    /// Added to the tick count in GetUnitID and incremented after each call, so two calls that read
    /// the same tick still combine different numbers.
    /// </summary>
    static int countIndex;
    /// <summary>
    /// 空字符
    /// </summary>
    public static string StringCalibrate(string _str)
    {
        // Calling ToString on a string gives the same text back, so the result equals the input. A
        // null argument throws NullReferenceException. SetBigDate passes every term's number
        // through here.
        return _str.ToString();
    }
    /// <summary>
    /// 随机一个数字，根据正比
    /// </summary>
    public static int RandomBiteFromList(List<float> _arr)
    {
        // Weighted pick. The weights are summed first so that one draw over the whole range can be
        // mapped back to an index.
        float m_max = 0;
        foreach (float item in _arr)
        {
            m_max += item;
        }
        float now = 0;
        // Draws a float between 0 and the total. Each index owns a slice as wide as its weight.
        // Example: weights {1,3} give a total of 4. A draw of 2.5 passes index 0 (running sum 1)
        // and stops at index 1 (running sum 4), so index 1 wins three times in four.
        float m_random = UnityEngine.Random.Range(0, m_max);
        for (int i = 0; i < _arr.Count; i++)
        {
            now += _arr[i];
            // The strict comparison means a zero-weight entry adds nothing to the running sum and
            // can never be returned.
            if (m_random < now)
            {
                return i;
            }
        }
        // Reached for an empty list or all-zero weights. It is also reached when the draw equals
        // the total, since Unity's float Range can return its maximum. In each case index 0 comes
        // back.
        return 0;
    }
    /// <summary>
    /// 从List中随机一个
    /// </summary>
    public static int RandomFromList(List<int> _arr)
    {
        // Unity's int Range excludes its upper bound, so every index can come up. On an empty list
        // it returns 0 and the indexer throws.
        return _arr[UnityEngine.Random.Range(0, _arr.Count)];
    }
    /// <summary>
    /// 从List中拿出、随机、次个元素
    /// </summary>
    public static List<int> GetRandomListInList(List<int> _arr, int _count)
    {
        // Number of elements to throw away so that _count remain. Example: 5 items with _count 2
        // means 3 random removals.
        int m_oth = _arr.Count - _count;
        // When more elements are asked for than exist, or none are asked for, the same list comes
        // back untouched. For _count 0 that means the whole list, not an empty one.
        if(m_oth < 0 || _count == 0)
        {
            return _arr;
        }
        // Works in place. The caller's list loses the removed elements, and the returned reference
        // is that same list.
        for (int i = 0; i < m_oth; i++)
        {
            _arr = RandomListRemove(_arr);
        }
        return _arr;
    }
    /// <summary>
    /// 获取一个随机数反排除列表
    /// </summary>
    public static int GetRanNumNoList(int _max,List<int> _dontList)
    {
        // Candidates run from 1 through _max inclusive, skipping anything already in _dontList.
        List<int> m_canList = new List<int>();
        for (int i = 1; i <= _max; i++)
        {
            if (!_dontList.Contains(i))
            {
                m_canList.Add(i);
            }
        }
        if(m_canList.Count > 0)
        {
            int m_ran = m_canList[UnityEngine.Random.Range(0, m_canList.Count)];
            // The chosen number is appended to the caller's exclusion list. Repeated calls with
            // the same list therefore never return a number twice until every number is used up.
            _dontList.Add(m_ran);
            return m_ran;
        }
        // Returned when every number from 1 to _max is excluded, or when _max is below 1. In that
        // case 1 comes back even if it is excluded, and _dontList is left unchanged.
        return 1;
    }
    /// <summary>
    /// 从List中随机元素
    /// </summary>
    public static List<int> RandomNumInList(List<int> _arr, int _count)
    {
        // Draws _count values without reusing a position. It removes each drawn value from the
        // caller's list, which therefore shrinks by _count.
        List<int> m_arr = new List<int>();
        for (int i = 0; i < _count; i++)
        {
            int m_num = _arr[UnityEngine.Random.Range(0, _arr.Count)];
            m_arr.Add(m_num);
            // List.Remove deletes the first equal element, so with duplicates a different position
            // than the drawn one may disappear. Once the list is empty, the next draw's index 0
            // throws.
            _arr.Remove(m_num);
        }
        return m_arr;
    }
    /// <summary>
    /// 从字典的Key中随机
    /// </summary>
    public static List<int> RandomNumInDict<T>(Dictionary<int, T> _arr, int _count)
    {
        List<int> m_arr = new List<int>();
        for (int i = 0; i < _count; i++)
        {
            // ElementAt walks the key collection up to the drawn position. The drawn key is then
            // removed from the caller's dictionary, so _count must not exceed its size or the draw
            // throws.
            int m_num = _arr.Keys.ElementAt(UnityEngine.Random.Range(0, _arr.Count));
            m_arr.Add(m_num);
            _arr.Remove(m_num);
        }
        return m_arr;
    }
    /// <summary>
    /// 随机，排除在外的列表
    /// </summary>
    public static int RandomNumInExclude(List<int> _beExclude, List<int> _excluede)
    {
        // Keeps, in order, the members of _beExclude that do not appear in _excluede.
        List<int> m_realList = new List<int>();
        foreach (int item in _beExclude)
        {
            if (!_excluede.Contains(item))
            {
                m_realList.Add(item);
            }
        }
        // If every candidate is excluded, the list is empty and indexing throws.
        return m_realList[UnityEngine.Random.Range(0, m_realList.Count)];
    }
    /// <summary>
    /// 把int数组换为list
    /// </summary>
    public static List<int> ArrayIntToList(int[] _array)
    {
        List<int> _list = new List<int>();
        for (int i = 0; i < _array.Length; i++)
        {
            _list.Add(_array[i]);
        }
        return _list;
    }
    /// <summary>
    /// int list 转换为String
    /// </summary>
    public static string ListIntToString(List<int> _list)
    {
        // Joins the numbers with bare commas, for example {3,7,9} gives "3,7,9". An empty list
        // gives "".
        string m_all_id = "";
        for (int i = 0; i < _list.Count; i++)
        {
            int suit_id = _list[i];
            // The first number is written without a separator so the text never starts with a
            // comma.
            if (i == 0)
            {
                m_all_id += suit_id;
            }
            else
            {
                m_all_id = m_all_id + "," + suit_id;
            }
        }
        return m_all_id;
    }
    /// <summary>
    /// 查找某值是否出现在数组中并返回索引
    /// </summary>
    public static int ContainsInIntArrary(int[] _iA, int _idx)
    {
        // Linear scan that returns the index of the first match, so later duplicates are never
        // reported. Returns -1 when the value is absent.
        for (int i = 0; i < _iA.Length; i++)
        {
            if (_iA[i] == _idx)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 随机删除一个List中的元素
    /// </summary>
    public static List<int> RandomListRemove(List<int> _arr)
    {
        // Removal is by value, so with duplicates the first equal element goes. An empty list
        // throws, because Range(0,0) returns 0.
        _arr.Remove(_arr[UnityEngine.Random.Range(0, _arr.Count)]);
        return _arr;
    }
    /// <summary>
    /// 字符串根据行数自动换行
    /// </summary>
    public static string SmartWrap(string _text, int _hang = 2)
    {
        // Text no longer than maxLen is returned unchanged. The limit is 10 characters when
        // myLanguage is any Chinese variant, otherwise 20.
        int maxLen = 20;
        if (UIMainProp.Inst.myLanguage == SystemLanguage.Chinese || UIMainProp.Inst.myLanguage == SystemLanguage.ChineseSimplified || UIMainProp.Inst.myLanguage == SystemLanguage.ChineseTraditional)
        {
            maxLen = 10;
        }
        int length = _text.Length;
        if (length <= maxLen)
            return _text;
        // Target characters per line: the length split over _hang lines, rounded up. Example: 25
        // characters and 2 lines give 13.
        int maxRow = (int)Math.Ceiling((float)length / _hang);
        List<int> checkADD = new List<int>();
        // With spaces present, it breaks at the first space at or after each multiple of maxRow.
        // The newline goes in front of that space, so the space stays and starts the next line.
        if (_text.Contains(" "))
        {
            char[] checkarr = _text.ToCharArray();
            for (int i = maxRow; i < checkarr.Length; i++)
            {
                if (checkarr[i] == ' ')
                {
                    checkADD.Add(i);
                    // Jumps the scan ahead. After the loop's own i++, searching resumes one
                    // character past the next multiple of maxRow. Example: maxRow 13 and a space
                    // at 15 record 15, set i to 26, and end a 25-character scan.
                    i = maxRow * (checkADD.Count + 1);
                }
            }
        }
        else
        {
            // With no spaces, it cuts blindly at every multiple of maxRow, making _hang-1 cuts.
            // Example: 25 characters and 2 lines insert one newline at index 13.
            for (int i = 0; i < (_hang - 1); i++)
            {
                checkADD.Add(maxRow * (i + 1));
            }
        }

        // Inserting from the last break backward keeps the earlier recorded indices valid. Each
        // insert only shifts characters after it.
        for (int i = checkADD.Count - 1; i >= 0; i--)
        {
            _text = _text.Insert(checkADD[i], "\n");
        }
        return _text;
    }
    /// <summary>
    /// 判断小数是否为整数
    /// </summary>
    public static bool FloatIsInt(float _h)
    {
        // Subtracts the truncated value, for example 3.0 leaves 0 (true) and 3.5 leaves 0.5
        // (false).
        if (_h - (int)_h == 0)
        {
            return true;
        }
        return false;
    }
    //判断是不是数字的
    public static bool IsNumberic(string str)
    {
        int result;
        // True only for text that int.TryParse accepts as a 32-bit integer. "12.5", empty text and
        // values beyond the int range give false.
        return int.TryParse(str, out result);
    }
    /// <summary>
    /// 使用String.Parse方法可以将符合格式的字符串转换为数字，如果字符串不符合格式，那么Parse方法会引发FormatException 异常。
    /// 使用TryParse方法将符合格式的字符串转换为数字，如果不符合格式会将result设置为0.
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int StingParseNum(string str)
    {
        int result;
        // The parse result is ignored, so "0" and invalid text both come back as 0 and callers
        // cannot tell them apart.
        int.TryParse(str, out result);
        return result;
    }
    /// <summary>
    /// 字符串分隔
    /// </summary>
    /// <param name="_str"></param>
    /// <param name="_split"></param>
    /// <returns></returns>
    public static List<int> SplitStringToInt(string _str, char _sp = ',')
    {
        List<int> _ints = new List<int>();
        // Empty pieces are skipped, so "1,,2," gives {1,2}. A non-empty piece that is not an
        // integer makes int.Parse throw FormatException.
        string[] _arr = _str.Split(_sp, System.StringSplitOptions.None);
        for (int i = 0; i < _arr.Length; i++)
        {
            if (!string.IsNullOrEmpty(_arr[i]))
                _ints.Add(int.Parse(_arr[i]));
        }
        return _ints;
    }
    public static List<float> SplitStringToFloat(string _str, char _sp = ',')
    {
        List<float> _floats = new List<float>();
        string[] _arr = _str.Split(_sp, System.StringSplitOptions.None);
        for (int i = 0; i < _arr.Length; i++)
        {
            if (!string.IsNullOrEmpty(_arr[i]))
                _floats.Add(float.Parse(_arr[i]));
        }
        return _floats;
    }
    ///<summary>
    ///将单个坐标点转换为Vector3
    /// </summary>
    public static List<Vector3> SplitStringToVector3(string _str, char _sp = ';', char _sp2 = ',')
    {
        List<Vector3> _ve3s = new List<Vector3>();
        string[] _arr = _str.Split(_sp, System.StringSplitOptions.None);
        for (int i = 0; i < _arr.Length; i++)
        {
            if (!string.IsNullOrEmpty(_arr[i]))
            {
                // Each non-empty group split on _sp needs at least three _sp2 parts. Extra parts
                // are ignored, and fewer throw IndexOutOfRangeException. Example: "1,2,3;4,5,6"
                // gives two vectors.
                string[] _va3 = _arr[i].Split(_sp2, System.StringSplitOptions.None);
                _ve3s.Add(new Vector3(float.Parse(_va3[0]), float.Parse(_va3[1]), float.Parse(_va3[2])));
            }
        }
        return _ve3s;
    }
    public static List<string> SplitStringToString(string _str, char _split = ',')
    {
        List<string> _strs = new List<string>();
        // Empty pieces are dropped, but whitespace inside a piece is kept as is.
        string[] _arr = _str.Split(_split);
        for (int i = 0; i < _arr.Length; i++)
        {
            if (!string.IsNullOrEmpty(_arr[i]))
                _strs.Add(_arr[i]);
        }
        return _strs;
    }
    public static string SubstringFine(string _str, int _len)
    {
        // Keeps the last _len characters, not the first: "abcdef" with 3 gives "def". Shorter
        // strings come back whole.
        if (_str.Length > _len)
        {
            _str = _str.Substring(_str.Length - _len, _len);
        }
        return _str;

    }
    public static float GetFloatToString(string _str)
    {
        // Throws on text that is not a number in the current culture's format.
        return float.Parse(_str);
    }
    public static bool IsFindListForString(List<string> _list, string _str)
    {
        foreach (string _strList in _list)
        {
            // The test asks whether _str contains the list entry, not the reverse. An empty entry
            // in the list therefore always matches.
            if (_str.Contains(_strList))
            {
                return true;
            }
        }
        return false;
    }
    public static List<T> RandomSort<T>(List<T> list)
    {
        System.Random random = new System.Random();
        List<T> newList = new List<T>();
        foreach (T item in list)
        {
            // Inserts each item at a random position from 0 through the current count, which
            // yields a shuffled copy. The input list is not modified.
            newList.Insert(random.Next(newList.Count + 1), item);
        }
        return newList;
    }
    public static int GetExtremePosition(int[] _all, bool _isMax)
    {
        int m_position = 0;
        // Starts from element 0 and replaces it only on a strictly larger or smaller value, so
        // ties keep the earliest index. An empty array returns 0.
        int m_num = _all.Length > 0 ? _all[0] : 0;
        for (int i = 0; i < _all.Length; i++)
        {
            if (_isMax)
            {
                if (m_num < _all[i])
                {
                    m_position = i;
                    m_num = _all[i];
                }
            }
            else
            {
                if (m_num > _all[i])
                {
                    m_position = i;
                    m_num = _all[i];
                }
            }
        }
        return m_position;
    }
    ///从大到小冒泡法查询数组内数字最大值或最小值
    /// </summary>
    public static int GetExtremePosition(List<int> _all, bool _isMax)
    {
        int m_position = 0;
        // Unlike the array overload, it reads element 0 without a length check, so an empty list
        // throws.
        int m_num = _all[0];
        for (int i = 0; i < _all.Count; i++)
        {
            if (_isMax)
            {
                if (m_num < _all[i])
                {
                    m_position = i;
                    m_num = _all[i];
                }
            }
            else
            {
                if (m_num > _all[i])
                {
                    m_position = i;
                    m_num = _all[i];
                }
            }
        }
        return m_position;
    }

    /// <summary>
    /// 获取当前时间
    /// </summary>
    /// <returns></returns>
    public static string GetTimeNow()
    {
        // DateTime.Now is already local time, so the conversion leaves it as is. The text uses a
        // 24-hour clock in the "yyyy-MM-dd HH:mm:ss" form that CompareTime(string) parses back.
        DateTime _beijingstartTime = System.DateTime.Now;
        _beijingstartTime = _beijingstartTime.ToLocalTime();
        return _beijingstartTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
    /// <summary>
    /// 时间比较，是否已超过指定小时数
    /// </summary>
    public static bool CompareTime(string _time, float _hour)
    {
        // True when the stored time lies earlier than now minus _hour hours. Example: stored
        // 10:00, _hour 2, now 12:30 gives a threshold of 10:30, so the result is true.
        DateTime m_time = DateTime.Parse(_time);
        DateTime m_now = System.DateTime.Now;
        m_now = m_now.ToLocalTime();
        // Round-tripping now through the same text format drops fractions of a second, so both
        // sides compare at whole-second precision.
        m_now = DateTime.Parse(m_now.ToString("yyyy-MM-dd HH:mm:ss"));
        if (DateTime.Compare(m_time, m_now.AddHours(-_hour)) < 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 把秒转换为时间显示
    /// </summary>
    public static string GetTime(float _second)
    {
        string timeStr = "";
        // Splits seconds into hours, minutes and seconds. Hours are omitted when zero, minutes
        // when both are zero, and minutes are padded only after an hour. Examples: 3725 gives
        // "1:02:05", 125 gives "2:05", 5 gives "05".
        int H = (int)(_second / 3600);
        int M = (int)((_second - 3600 * H) / 60);
        int S = (int)(_second - H * 3600 - M * 60);
        if (H != 0)
            timeStr += H + ":";
        if (H != 0 || M != 0)
            timeStr += ((H == 0) ? M.ToString() : M.ToString("d2")) + ":";
        timeStr += S.ToString("d2");
        return timeStr;
    }
    /// <summary>
    /// 显示每日时间
    /// </summary>
    public static string GetdailyTime(float _second)
    {
        // Always two-digit fields with no wrap at 24 hours: 90000 seconds gives "25:00:00".
        int H = (int)(_second / 3600);
        int M = (int)((_second - H * 3600) / 60);
        int S = (int)(_second - H * 3600 - M * 60);
        return H.ToString("d2") + ":" + M.ToString("d2") + ":" + S.ToString("d2");
    }
    /// <summary>
    /// 将秒转换为活动周的剩余时间，天 小时
    /// </summary>
    public static string GetWeekTime(float _second)
    {
        string timeStr = "";
        // Whole days plus the hours left over within the current day, each followed by a localized
        // word. Example: 90000 seconds gives d=1, h=1.
        int d = (int)(_second / (3600 * 24));
        int h = (int)((_second % (3600 * 24)) / 3600);
        // Negative input prints zeros for both parts rather than negative numbers.
        if (_second < 0)
        {
            timeStr += "0" + UIMainProp.Inst.GetLanguage(6007) + "-";
            timeStr += "0" + UIMainProp.Inst.GetLanguage(557);
        }
        else
        {
            timeStr += d + UIMainProp.Inst.GetLanguage(6007) + "-";
            timeStr += h + UIMainProp.Inst.GetLanguage(557);
        }
        return timeStr;
    }
    /// <summary>
    /// 显示规格必定为2位数
    /// 返回当前秒转时间只显示到秒
    /// </summary>
    public static string GetTimeTwo(float _second)
    {
        string timeStr = "";
        // Same split as GetTime, but every field is padded to two digits: 3725 gives "01:02:05".
        // Hours of 100 or more print in full.
        int H = (int)(_second / 3600);
        int M = (int)((_second - 3600 * H) / 60f);
        int S = (int)(_second - H * 3600 - M * 60);
        if (H >= 10)
            timeStr += H + ":";
        else
            timeStr += "0" + H + ":";
        if (M >= 10)
            timeStr += M + ":";
        else
            timeStr += "0" + M + ":";
        if (S >= 10)
            timeStr += S;
        else
            timeStr += "0" + S;
        return timeStr;
    }
    /// <summary>
    /// 分钟转换为 时:分
    /// </summary>
    public static string GetTimeMinutes(float _minutes)
    {
        string timeStr = "";
        // Minutes become padded hours and minutes: 135 gives "02:15". The modulo keeps the
        // fraction of a minute out, because it is cast to int.
        int H = (int)(_minutes / 60);
        int M = (int)((_minutes) % 60);
        string _01 = "";
        if (H <= 9)
            _01 = "0";
        timeStr += _01 + H.ToString() + ":";
        string _02 = "";
        if (M <= 9)
            _02 = "0";
        timeStr += _02 + M.ToString();
        return timeStr;
    }
    /// <summary>
    /// 把秒转换为剩余离线时间
    /// 单位 分秒
    /// </summary>
    public static string GetOffLineTime(float _second)
    {
        string timeStr = "";
        // At an hour or more it shows hours and minutes, otherwise minutes and seconds. Each
        // number is unpadded and followed by its localized unit word.
        int H = (int)(_second / 3600);
        int M = (int)((_second - 3600 * H) / 60);
        int S = (int)(_second - H * 3600 - M * 60);
        if (H > 0)
        {
            timeStr = H + UIMainProp.Inst.GetLanguage(QuickLanguage.hour) + M + UIMainProp.Inst.GetLanguage(QuickLanguage.min);
        }
        else
        {
            timeStr = M + UIMainProp.Inst.GetLanguage(QuickLanguage.min) + S + UIMainProp.Inst.GetLanguage(QuickLanguage.second);
        }
        return timeStr;
    }
    /// <summary>
    /// 获取时间相隔天数
    /// </summary>
    public static double GetCompareTime(string _time, string _type = "days")
    {
        DateTime _beijingstartTime = System.DateTime.Now;
        // Duration makes the span positive, so a time in the future and one in the past give the
        // same result. Any _type other than "hours" returns days, fractional parts included.
        TimeSpan ts = _beijingstartTime.Subtract(DateTime.Parse(_time)).Duration();

        switch (_type)
        {
            case "hours":
                return ts.TotalHours;
            case "days":
            default:
                return ts.TotalDays;
        }
    }
    /// <summary>
    /// 将秒转换为剩余时间显示
    /// 单位 时分秒
    /// </summary>
    public static string GetTimeStr(float _second, string _splite = "")
    {
        string timeStr = "";
        // Days appear with a literal "D"; hours follow with the localized hour word. Minutes and
        // seconds appear only when there is no whole day. Example: 3725 gives "1", hour word,
        // "02", minute word, "05", second word. 90061 gives "1D " and "1" with the hour word.
        int d = (int)(_second / 3600 / 24);
        int H = (int)((_second - d * 24 * 3600) / 3600);
        int M = (int)((_second - 3600 * H) / 60);
        int S = (int)(_second - H * 3600 - M * 60);
        if (d != 0)
            timeStr += d + "D" + _splite + " ";
        if (H != 0)
            timeStr += H + UIMainProp.Inst.GetLanguage(QuickLanguage.hour) + _splite;


        if (d == 0)
            if (H != 0 || M != 0)
                timeStr += ((H == 0) ? M.ToString("d2") : M.ToString("d2")) + UIMainProp.Inst.GetLanguage(QuickLanguage.min) + _splite;

        if (d == 0)
            timeStr += S.ToString("d2") + UIMainProp.Inst.GetLanguage(QuickLanguage.second) + _splite;
        return timeStr;
    }
    /// <summary>
    /// 将秒转换当前秒转时间距离天数
    /// </summary>
    public static string GetTimeStr_Three(float _second, string _splite = " ")
    {
        string timeStr = "";
        // Days are subtracted before minutes are taken. Seconds are shown only when there is no
        // whole day, and each part ends with _splite. Example: 90061 gives d=1, H=1, M=1, so "1D
        // 1", hour word, " 01", minute word, " ".
        int d = (int)(_second / 3600 / 24);
        int H = (int)((_second - d * 24 * 3600) / 3600);
        int M = (int)((_second - d * 24 * 3600 - 3600 * H) / 60);
        int S = (int)(_second - H * 3600 - M * 60);
        if (d != 0)
            timeStr += d + "D" + _splite;
        if (H != 0)
            timeStr += H + UIMainProp.Inst.GetLanguage(QuickLanguage.hour) + _splite;
        if (H != 0 || M != 0)
            timeStr += M.ToString("d2") + UIMainProp.Inst.GetLanguage(QuickLanguage.min) + _splite;
        if (d == 0)
            timeStr += S.ToString("d2") + UIMainProp.Inst.GetLanguage(QuickLanguage.second) + _splite;
        return timeStr;
    }
    /// <summary>
    /// 将秒转换为剩余时间显示不显示秒
    /// 单位 时分秒
    /// </summary>
    public static string GetTimeStr_NoSecond(float _second, string _splite = "")
    {
        string timeStr = "";
        // Minutes show only below one day, and seconds only below one hour. Example: 3725 gives
        // "1", hour word, " ", "02", minute word, with no seconds.
        int d = (int)(_second / 3600 / 24);
        int H = (int)((_second - d * 24 * 3600) / 3600);
        int M = (int)((_second - 3600 * H) / 60);
        int S = (int)(_second - H * 3600 - M * 60);
        if (d != 0)
            timeStr += d + "D" + _splite + " ";
        if (H != 0)
            timeStr += H + UIMainProp.Inst.GetLanguage(QuickLanguage.hour) + _splite + " ";
        if (d == 0)
            if (H != 0 || M != 0)
                timeStr += ((H == 0) ? M.ToString("d2") : M.ToString("d2")) + UIMainProp.Inst.GetLanguage(QuickLanguage.min) + _splite;

        if (d == 0 && H == 0)
            timeStr += S.ToString("d2") + UIMainProp.Inst.GetLanguage(QuickLanguage.second) + _splite;
        return timeStr;
    }
    /// <summary>
    /// 分钟转化格式话的时间
    /// </summary>
    public static string GetMin2TimeStr(int _min)
    {
        string timeStr = "";
        // Minutes become localized hours and minutes: 135 gives "2", hour word, "15", minute word.
        // Outside Chinese variants a space precedes each part. Zero gives "0".
        int H = _min / 60;
        int M = _min - 60 * H;
        if (H != 0)
        {
            if (UIMainProp.Inst.myLanguage != SystemLanguage.Chinese && UIMainProp.Inst.myLanguage != SystemLanguage.ChineseSimplified && UIMainProp.Inst.myLanguage != SystemLanguage.ChineseTraditional)
            {
                timeStr = " ";
            }
            timeStr += H + UIMainProp.Inst.GetLanguage(QuickLanguage.hour);
        }
        if (M != 0)
        {
            if (UIMainProp.Inst.myLanguage != SystemLanguage.Chinese && UIMainProp.Inst.myLanguage != SystemLanguage.ChineseSimplified && UIMainProp.Inst.myLanguage != SystemLanguage.ChineseTraditional)
            {
                timeStr += " ";
            }
            timeStr += M + UIMainProp.Inst.GetLanguage(QuickLanguage.minute);
        }
        if (string.IsNullOrEmpty(timeStr))
            timeStr = "0";
        return timeStr;
    }
    /// <summary>
    /// 秒转 小时
    /// </summary>
    /// <returns></returns>
    public static string GetMin1TimeStr(float s)
    {
        string timeStr = "";
        // Rounds up to whole hours, so 3601 seconds becomes "02" with the hour word. Zero or a
        // small negative value ends up as "0".
        int h = (int)Math.Ceiling(s / 3600);
        if (h != 0)
        {
            if (UIMainProp.Inst.myLanguage != SystemLanguage.Chinese && UIMainProp.Inst.myLanguage != SystemLanguage.ChineseSimplified && UIMainProp.Inst.myLanguage != SystemLanguage.ChineseTraditional)
            {
                timeStr = " ";
            }
            timeStr += h.ToString("d2") + UIMainProp.Inst.GetLanguage(QuickLanguage.hour);
        }

        if (string.IsNullOrEmpty(timeStr))
            timeStr = "0";
        return timeStr;
    }

    /// <summary>
    /// 把秒转换为剩余时间显示
    /// </summary>
    public static string GetTime(float _second,bool H = false)
    {
        string timeStr = "";
        // The H flag forces the hour field even at zero. Minutes are always shown but padded only
        // after a non-zero hour. Example: 125 seconds with H true gives "0:2:05".
        int _H = (int)(_second / 3600);
        int M = (int)((_second - 3600 * _H) / 60);
        int S = (int)(_second - _H * 3600 - M * 60);
        if (_H != 0 | H)
            timeStr += _H + ":";
        timeStr += (_H == 0 ? M.ToString() : M.ToString("d2")) + ":";
        timeStr += S.ToString("d2");
        return timeStr;
    }

    /// <summary>
    /// 时间比较，返回间隔
    /// 单位：s
    /// </summary>
    public static bool CompareTime(long _time, float _hour)//单位 s
    {
        // _time is a seconds stamp such as TimestampLong returns. The result is true once at least
        // _hour hours have passed since it.
        if (TimestampLong() - _time - (long)(_hour * 3600) >= 0)
            return true;
        return false;
    }
    /// <summary>
    /// 时间比较，返回2个时间相差，单位秒
    /// </summary>
    public static double CompareTimeWithSecond(System.DateTime startTime, System.DateTime endTime)
    {
        // Positive when endTime is later, negative when it is earlier, with sub-second precision.
        var timeSpan = new TimeSpan(endTime.Ticks - startTime.Ticks);
        return timeSpan.TotalSeconds;
    }
    /// <summary>
    /// 时间比较，返回2个时间相差，单位秒
    /// </summary>
    public static double CompareTimeWithSecond(string startTime, string endTime)
    {
        return CompareTimeWithSecond(DateTime.Parse(endTime), DateTime.Parse(startTime));
    }
    /// <summary>
    /// 时间戳转为C#格式时间
    /// </summary>
    public static System.DateTime StampToDateTime(string timeStamp)
    {
        // Only the first ten digits are used, so a millisecond stamp such as "12345678901" is cut
        // to "1234567890" seconds.
        if (timeStamp.Length > 10)
        {
            timeStamp = timeStamp.Substring(0, 10);
        }

        // The 1970 start is passed through TimeZone.CurrentTimeZone.ToLocalTime, so the returned
        // DateTime reads on the local clock.
        System.DateTime dateTimeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies seconds by ten million, which turns them into
        // 100-nanosecond ticks for the TimeSpan.
        long lTime = long.Parse(timeStamp + "0000000");
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        return dateTimeStart.Add(toNow);
    }
    public static System.DateTime StampToDateTime(long timeStamp)
    {
        System.DateTime dateTimeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // No length trimming here, so a stamp large enough that seven more digits exceed the long
        // range makes long.Parse throw OverflowException. Millisecond-sized stamps fall in that
        // range.
        long lTime = long.Parse(timeStamp + "0000000");
        System.TimeSpan toNow = new System.TimeSpan(lTime);
        return dateTimeStart.Add(toNow);
    }
    /// <summary>
    /// 返回时间的Ticks参数
    /// </summary>
    public static long TimestampLongTicks()
    {
        System.DateTime dateTimeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        // Ticks elapsed between the locally converted 1970 start and the local clock now.
        // TimestampLong, TimestampLongMs and TimestampLongDay all derive from this.
        return DateTime.Now.Ticks - dateTimeStart.Ticks;
    }
    /// <summary>
    /// 返回时间戳
    /// </summary>
    public static long TimestampLong()
    {
        // One tick is 100 nanoseconds, so scaling by 1e-7 gives whole seconds, truncated.
        return (long)(TimestampLongTicks() * 0.0000001);
    }
    /// <summary>
    /// 返回时间戳
    /// </summary>
    public static long TimestampLongMs()
    {
        // Scaling by 1e-4 gives whole milliseconds.
        return (long)(TimestampLongTicks() * 0.0001);
    }
    /// <summary>
    /// 返回时间戳
    /// </summary>
    public static long TimestampLong(string _time)
    {
        return long.Parse(_time);
    }
    //获取本地之间戳
    public static long GetLocalTime()
    {
        // Both sides are local, so the result equals the seconds count TimestampLong returns.
        System.DateTime dateTimeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
        DateTime _beijingstartTime = System.DateTime.Now;
        _beijingstartTime = _beijingstartTime.ToLocalTime();
        return (long)(((_beijingstartTime.Ticks - dateTimeStart.Ticks) * 0.0000001));
    }
    /// <summary>
    /// 返回从本地时间的当天0时0分0秒的时间戳
    /// </summary>
    public static long TimestampLongZero()
    {
        // Milliseconds now minus milliseconds since local midnight gives the stamp of today's
        // local midnight, converted to seconds.
        return (long)((TimestampLongMs() - TimestampLongDay()) * 0.001);
    }
    /// <summary>
    /// 返回本地时间距离当天0时0分0秒的毫秒数
    /// </summary>
    public static long TimestampLongDay()
    {
        long _value = TimestampLongMs();
        int _zone = TimestampZero();
        // Adds the zone offset in milliseconds and takes the remainder of a day. Example: with a
        // +8 offset and 20:00 UTC, (20+8) mod 24 gives 4 hours' worth of milliseconds.
        return (_value + _zone * 60 * 60 * 1000) % ((long)24 * 60 * 60 * 1000);
    }
    /// <summary>
    /// 获取时区偏移量
    /// </summary>
    public static int TimestampZero()
    {
        // Only the whole-hour part of the offset is returned, so an offset of +5:30 yields 5.
        return System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).Hours;
    }
    /// <summary>
    /// 判断是否在视野内
    /// </summary>
    /// <param name="_me"></param>
    /// <param name="_aim"></param>
    /// <param name="_angle"></param>
    public static bool IsWithinSight(Vector3 _me, Vector3 _aim, float _angle)
    {
        // Ignores which way _me faces. The target must lie ahead along world z, and the angle from
        // world forward to the target must be under _angle degrees. Example: from the origin, a
        // target at (1,0,1) is 45° off, so it passes for _angle 60.
        if (_aim.z > _me.z)
        {
            if (Mathf.Abs(Vector3.Angle(Vector3.forward, _aim - _me)) < _angle)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 保证最小值
    /// </summary>
    /// <param name="_number">输入值 1</param>
    /// <param name="_min">最小值 10</param>
    public static float MinimumFloot(float _number, float _min)
    {
        // Acts as a lower clamp: any value at or below _min is replaced by _min.
        if (_number <= _min)
            return _min;
        return _number;
    }
    #region UI
    /// <summary>
    /// 检查手指是否抬起
    /// </summary>
    public static bool CheckClick()
    {
        // True only in the frame where the first touch reaches the Ended phase. Mouse clicks and
        // other fingers are not considered.
        bool _isClick = false;
        if (Input.touchCount != 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                _isClick = true;
            }
        }
        return _isClick;
    }
    public static bool CheckClickUp()
    {
        // Same check as CheckClick, touch 0 in the Ended phase.
        bool _isClick = false;
        if (Input.touchCount != 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                _isClick = true;
            }
        }
        return _isClick;
    }
    /// <summary>
    /// 检查是否是在UI上
    /// </summary>
    public static bool CheckClickUI()
    {
        // Needs exactly one touch, in the frame it begins, over a UI object according to the
        // current EventSystem for that finger. EventSystem.current must exist or the call throws.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began
                && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检查是否在UI上松开手指
    /// </summary>
    public static bool CheckClickUIUp()
    {
        // Same conditions as CheckClickUI, but for the frame the single touch ends.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended
                && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 将世界坐标换算为UI坐标
    /// </summary>
    public static Vector2 GetWordPosToUI(Transform _target, Camera _camera, Vector2 _offsetPos)
    {
        Vector3 _va = _target.transform.position;//世界坐标
        // Screen-space point of the target as seen by _camera, shifted by _offsetPos.
        Vector2 _vb = RectTransformUtility.WorldToScreenPoint(_camera, _va);//世界坐标转屏幕坐标
        return _vb + _offsetPos;
    }
    /// <summary>
    /// 转换为坐标
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Vector3 Parse(string str)
    {
        // Removing the parentheses lets text in the "(x, y, z)" form that Vector3.ToString writes
        // be parsed back. The spaces after commas are accepted by float.Parse.
        str = str.Replace("(", "").Replace(")", "");
        string[] _arr = str.Split(',');
        return new Vector3(GetFloatToString(_arr[0]), GetFloatToString(_arr[1]), GetFloatToString(_arr[2]));
    }
    /// <summary>
    /// 查询LIST是否包含INT
    /// </summary>
    public static bool IsIntExistList(List<int> _list, int _i)
    {
        // Equivalent to Contains; FindIndex returns -1 when no element equals _i.
        if (_list.FindIndex(delegate(int xx) { return xx.Equals(_i); }) == -1) return false;
        return true;
    }
    /// <summary>
    /// 获取斜边
    /// </summary>
    public static float GetHypotenuse(float x, float y)
    {
        return Mathf.Sqrt((x * x) + (y * y));
    }
    /// <summary>
    /// 适配滚动
    /// </summary>
    public static void ResetScrollViewPos(RectTransform _view)
    {
        // The branch depends on the width-to-height ratio. Example: 1440x1920 (0.75) gives
        // 2073600/1440 = 1440, an offset of -480, a height 480 smaller, and a y 240 higher.
        if (((float)Screen.width / (float)Screen.height) > 0.5625f)
        {
            float m_scroll_Height = 2073600f / Screen.width;
            DebugGame.LogError("~~~~~~~~~~" + m_scroll_Height);
            Vector2 v_size = _view.sizeDelta;
            Vector2 v_pos = _view.anchoredPosition;
            float _offseWight = m_scroll_Height - 1920;
            _view.sizeDelta = new Vector2(v_size.x, v_size.y + _offseWight);
            _view.anchoredPosition = new Vector2(v_pos.x, v_pos.y - (_offseWight / 2));
        }
        else
        {
            Vector2 v_size = _view.sizeDelta;
            Vector2 v_pos = _view.anchoredPosition;
            // Narrow screens grow the view by half the height difference and move it down a
            // quarter. Example: 1080x2400 gives 480, so the height grows 240 and y drops 120.
            float _offseWight = Mathf.Abs(Screen.height - 1920);
            _view.sizeDelta = new Vector2(v_size.x, v_size.y + (_offseWight / 2));
            _view.anchoredPosition = new Vector2(v_pos.x, v_pos.y - (_offseWight / 4));
        }
    }
    /// <summary>
    /// 再次设置title的位置，使其下移
    /// </summary>
    /// <param name="_main"></param>
    /// <param name="_title"></param>
    public static void ResetMain_TitlePos(RectTransform _main, RectTransform _title)
    {
        // Only screens taller than the ratio threshold are changed. Both rects move down by half
        // the distance of the height from 1920, in integer pixels. Example: a height of 2340 moves
        // them 210.
        if (((float)Screen.height / (float)Screen.width) > 1.77777777f)
        {
            Vector2 _vc = _main.anchoredPosition;
            _vc.y -= Mathf.Abs(Screen.height - 1920) / 2;
            _main.anchoredPosition = _vc;

            Vector2 _uc = _title.anchoredPosition;
            _uc.y -= Mathf.Abs(Screen.height - 1920) / 2;
            _title.anchoredPosition = _uc;
        }
    }
    /// <summary>
    /// 替换字符串空格
    /// </summary>
    public static string ReplaceBlank(string _str)
    {
        // Swaps every ordinary space for a non-breaking space (U+00A0), so line wrapping treats
        // the words as joined.
        return _str.Replace(" ", "\u00A0");
    }
    /// <summary>
    /// 替换字符正反转
    /// </summary>
    public static string ReplaceSwap(string _str)
    {
        // Turns the two-character sequence backslash-n in stored text into a real line break.
        return _str.Replace("\\n", "\n");
    }
    /// <summary>
    /// 获得enum类型的数组
    /// </summary>
    public static string[] GetEnumToString(Enum _enum)
    {
        // Any value of the enum works; all names of its type are returned.
        return Enum.GetNames(_enum.GetType());
    }
    /// <summary>
    /// 获得一个随机int
    /// </summary>
    public static int GetRandomIntInString(string _str, char _split = ';')
    {
        string[] _array = _str.Split(_split);
        // Picks one ';'-separated piece at random and parses it: "3;5;9" gives 3, 5 or 9. An empty
        // or non-numeric piece throws.
        return int.Parse(_array[UnityEngine.Random.Range(0, _array.Length)]);
    }
    /// <summary>
    /// 把字符串内的数字转换为文字
    /// </summary>
    /// <returns></returns>
    public static string IntToString(string _str)
    {
        char[] _carr = _str.ToCharArray();
        _str = "";
        foreach (char _c in _carr)
        {
            // Maps each character to a numeral, for example "105" gives "一零五". Non-digit
            // characters have a numeric value of -1 and add nothing.
            _str += IntToString((int)char.GetNumericValue(_c));
        }
        return _str;
    }
    /// <summary>
    /// 返回一个数字对应的中文
    /// </summary>
    /// <param name="_i">数字</param>
    /// <returns></returns>
    public static string IntToString(int _i)
    {
        // Covers only 0 to 10; any other value gives an empty string.
        switch (_i)
        {
            case 0:
                return "零";
            case 1:
                return "一";
            case 2:
                return "二";
            case 3:
                return "三";
            case 4:
                return "四";
            case 5:
                return "五";
            case 6:
                return "六";
            case 7:
                return "七";
            case 8:
                return "八";
            case 9:
                return "九";
            case 10:
                return "十";
            default:
                return "";
        }
    }
    //转换为16进制颜色格式
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255.0f);
        int g = Mathf.RoundToInt(color.g * 255.0f);
        int b = Mathf.RoundToInt(color.b * 255.0f);
        int a = Mathf.RoundToInt(color.a * 255.0f);
        // Writes RRGGBBAA in uppercase hex without a '#': opaque pure red gives "FF0000FF".
        string hex = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
        return hex;
    }
    //将16进制字符串转换为color类型
    public static Color HexToColor(string hex)
    {
        // Needs at least eight hex digits with no '#'; a six-digit string throws when the alpha
        // pair is read.
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte cc = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        float r = br / 255f;
        float g = bg / 255f;
        float b = bb / 255f;
        float a = cc / 255f;
        Color c = new Color(r, g, b, a);
        return c;
    }
    public static Color GetColorToString(string hex)
    {
        Color co = new Color();
        // Adds the '#' that Unity's HTML color parser expects, so forms such as RRGGBB and
        // RRGGBBAA are accepted without it.
        ColorUtility.TryParseHtmlString("#" + hex, out co);
        return co;
    }
    /// <summary>
    /// 保留N位有效小数
    /// </summary>
    public static float KeepFloatNPlace(float _value, int _place)
    {
        // Rounds up at the given place rather than to nearest: 1.2341 with 3 places gives 1234.1,
        // then 1235, then 1.235. Negative values move toward zero.
        int multi = (int)Mathf.Pow(10, _place);
        return 1.0f * Mathf.Ceil(_value * multi) / multi;
    }
    /// <summary>
    /// 精确3位
    /// </summary>
    public static Vector3 KeepVe3Three(Vector3 _ve3)
    {
        return new Vector3(KeepFloatNPlace(_ve3.x, 3), KeepFloatNPlace(_ve3.y, 3), KeepFloatNPlace(_ve3.z, 3));
    }
    /// <summary>
    /// 从字符串中获取数字
    /// </summary>
    public static int GetNumInStr(string _str)
    {
        // Strips every non-digit before parsing, so "Lv12a3" gives 123 and a minus sign is lost.
        // Text without digits throws FormatException.
        return int.Parse(System.Text.RegularExpressions.Regex.Replace(_str, "[^0-9]", ""));
    }
    /// <summary>
    /// 打印字节数据
    /// </summary>
    /// <param name="_bs"></param>
    /// <param name="_msg"></param>
    public static void PrintBytes(byte[] _bs, string _msg = "测试信息")
    {
        DebugGame.Log("----------------开始打印" + _msg + "----------------");
        string _str = "";
        foreach (byte _b in _bs)
            _str += _b + "  ";
        DebugGame.Log(_str);
        DebugGame.Log("----------------结束打印byte[]----------------");
    }

    #endregion

    #region 文本
    /// <summary>
    /// 往文字隔壁插入文本
    /// </summary>
    public static string InsertText(string _str, int _length, int _color = 0, params string[] _value)
    {

        string _papa = "";
        string _color_string = "<color=" + UIMainProp.Inst.Green + ">";
        // The switch always sets the tag: 1 gives red, 2 gives black, 3 gives no color markup at
        // all, and any other value gives a fixed hex color.
        switch (_color)
        {
            case 1:
                _color_string = "<color=red>";
                break;
            case 2:
                _color_string = "<color=black>";
                break;
            case 3:
                _color_string = "";
                break;
            case 0:
            default:
                _color_string = "<color=#00CE79>";
                break;
        }

        // The template is split on '|'. Every gap before piece _length receives the next _value,
        // wrapped in the color tag. Example: "Deal | damage" with _length 1 and value "50" gives
        // "Deal " + tagged "50" + " damage".
        string[] strings = _str.Split('|');
        try
        {
            if (strings.Length == 1)
            {
                // A template without '|' has a single piece, so only _length 0 succeeds here.
                _papa += strings[_length];
            }
            else
            {
                for (int i = 0; i < _length; i++)
                {
                    if (_color == 3)
                    {
                        _papa += strings[i] + _value[i];
                    }
                    else
                    {
                        _papa += strings[i] + _color_string + _value[i] + "</color>";
                    }
                }
                _papa += strings[_length];
            }
        }
        catch (Exception e)
        {
            // Too few pieces or values throw IndexOutOfRangeException. The error is logged and
            // whatever text was built so far is returned.
            DebugGame.LogError(_str + "文本表竖线不够" + e);
        }

        return _papa;
    }
    /// <summary>
    /// 在子集里面找名字为 xxx 的物体
    /// </summary>
    /// <param name="_tran">比如找Canvas_Clone</param>
    /// <param name="_name">比如找Scroll_View_Pack</param>
    /// <returns></returns>
    public static Transform GetObjInChildWithName(Transform _t, string _name)
    {
        // Transform.Find checks direct children first, then recursion searches each child's
        // subtree depth-first. It returns the first match, or null when none exists.
        Transform _tran = _t.Find(_name);
        if (_tran != null)
        {
            return _tran;
        }
        else
        {
            for (int i = 0; i < _t.childCount; i++)
            {
                Transform transFindbyName = GetObjInChildWithName(_t.GetChild(i).transform, _name);
                if (transFindbyName != null)
                {
                    return transFindbyName;
                }
            }
            return _tran;
        }
    }

    /// <summary>
    /// 富文本转换
    /// </summary>
    /// <param name="_text"></param>
    /// <param name="_color"></param>
    /// <returns></returns>
    public static string PaintText(string _text, QuickColor _color)
    {
        string _value = "";
        switch (_color)
        {
            case QuickColor.Green_Num:
                _value = "64ff97";
                break;
            case QuickColor.Green_Money:
                _value = "3adc26";
                break;
            case QuickColor.Red_People:
                _value = "363129";
                break;
            case QuickColor.Red_Fail:
                _value = "ff0000";
                break;
            case QuickColor.Red:
                _value = "ff0013";
                break;
            case QuickColor.White:
                _value = "f3f3f3";
                break;
            case QuickColor.White_Two:
                _value = "f1f1f3";
                break;
            case QuickColor.Brown:
                _value = "563636";
                break;
            case QuickColor.Yellow:
                _value = "FFF907";
                break;
        }
        // Wraps the text in a six-digit hex color tag chosen by the enum value.
        return "<color=#" + _value + ">" + _text + "</color>";
    }
    /// <summary>
    /// 富文本去掉
    /// </summary>
    /// <param name="_text"></param>
    /// <returns></returns>
    public static string PaintText_Clear(string _str)
    {
        // Treats the first 15 characters as an opening tag, the length of "<color=#" plus six hex
        // digits and ">" as PaintText writes it. Then it removes every closing tag. Any longer
        // string loses its first 15 characters whatever they are.
        if (_str.Length <= 15)
        {
            return _str;
        }
        _str = _str.Substring(15);
        _str = _str.Replace("</color>", "");
        return _str;
    }
    /// <summary>
    /// 转换为百分比
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public static string Float2Percent(float _value, float _add = 100)
    {
        // Scales, keeps two decimals in the current culture and adds a percent sign: 0.1234 gives
        // "12.34%".
        return (_value * _add).ToString("F2") + "%";
    }
    /// <summary>
    /// 转换为百分比数值
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public static string Float2PercentTwo(float _value, float _add = 100)
    {
        // Same scaling and two decimals as Float2Percent, but without the percent sign.
        return (_value * _add).ToString("F2");
    }
    /// <summary>
    /// 字符床1位
    /// </summary>
    public static string Float2PercenThree(float _value, float _add = 100)
    {
        // Same scaling, one decimal, and no percent sign.
        return (_value * _add).ToString("F1");
    }
    /// <summary>
    /// 转化2位
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public static string Float2PercentThree(float _value)
    {
        // No scaling; the value is shown as is with two decimals.
        return _value.ToString("0.00");
    }
    /// <summary>
    /// 转换为整数百分比
    /// </summary>
    /// <param name="_value"></param>
    /// <returns></returns>
    public static string Float2Percentfour(float _value, float _add = 100)
    {
        // The cast truncates, so 0.1299 gives 12.99 and then "12%".
        return ((int)(_value * _add)).ToString() + "%";
    }
    /// <summary>
    /// 四舍五入
    /// </summary>
    /// <param name="value"></param>
    /// <param name="digits">保留小数点后几位</param>
    /// <returns></returns>
    public static float Round(float value, int digits = 1)
    {
        float _d = Mathf.Pow(10, digits);
        // Adds a half and floors, so halves round upward: 2.25 with 1 digit gives 2.3, and -2.25
        // gives -2.2, subject to float inaccuracy.
        return Mathf.FloorToInt(value * _d + 0.5f) / _d;
    }
    public static string Time2Text()
    {
        return "";
    }

    /// <summary>
    /// 显示当天时间 21:45
    /// </summary>
    public static string float2_12Hour(float _time)
    {
        // Input is hours with a fraction. The whole part sets the hour and the fraction times 60
        // sets the minutes. Example: 21.75 gives "09:45PM", and 12.5 gives "00:30PM".
        float temp = _time - (int)_time;
        //12小时制
        bool am = _time < 12;
        string hour = (am ? (int)_time : (int)(_time - 12)).ToString("00");
        string minute = (temp * 60).ToString("00");
        string amOrpm = am ? "AM" : "PM";
        return hour + ":" + minute + amOrpm;
    }



    /// <summary>
    /// 把文本进行操作
    /// </summary>
    /// <param name="_mode">0首字母变大写</param>
    /// <returns></returns>
    public static string TranslateStr(int _mode, string _str)
    {
        // Mode 0 lowercases the text and capitalizes its first letter. Mode 1 is upper case and
        // mode 2 lower case. Mode 3 applies mode 0 to each space-separated word, so "hello WORLD"
        // gives "Hello World " with a trailing space. Other modes return the text unchanged.
        switch (_mode)
        {
            case 0:
                _str = _str.ToLower();
                if (_str.Length > 0)
                    _str = _str.Substring(0, 1).ToUpper() + _str.Substring(1);
                break;

            case 1:
                _str = _str.ToUpper();
                break;
            case 2:
                _str = _str.ToLower();
                break;
            case 3:
                _str = _str.ToLower();
                string[] m_strings_Three = _str.Split(' ');
                _str = "";
                for (int i = 0; i < m_strings_Three.Length; i++)
                {
                    _str += TranslateStr(0, m_strings_Three[i]) + " ";
                }
                break;
            default:
                break;
        }
        return _str;
    }
    /// <summary>
    /// 获得攻速提升后的攻击间隔
    /// </summary>
    public static float Get_AtkInterval_OnAtkspdUp(float _basicAtkInteraval, float _atkspdUpFx)
    {
        // Divides the base interval by the speed multiplier: 1.0 with 1.25 gives 0.8. A multiplier
        // of 0 gives infinity.
        return _basicAtkInteraval / _atkspdUpFx;
    }
    #endregion
    /// <summary>
    /// 指定父物体并将P子归为原点
    /// </summary>
    public static void PositionReturnZero(Transform _child, Transform _parent)
    {
        // SetParent keeps the world transform, then the child is moved to the parent's origin with
        // no local rotation. Local scale is left as SetParent set it.
        _child.SetParent(_parent);
        _child.transform.localPosition = Vector3.zero;
        _child.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
    /// <summary>
    /// 清除子集
    /// </summary>
    public static void TranClearChild(Transform _tran)
    {
        if (_tran.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the children stay counted during
            // this loop and remain in the hierarchy until then.
            for (int i = _tran.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(_tran.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// 复制数组
    /// </summary>
    /// <param name="_a"></param>
    /// <returns></returns>
    public static int[] CopyArray(int[] _a)
    {
        int[] m_temp = new int[_a.Length];
        for (int i = 0; i < m_temp.Length; i++)
        {
            m_temp[i] = _a[i];
        }
        return m_temp;
    }
    /// <summary>
    /// Text改变适应物体
    /// </summary>
    public static void GetPosAtText(RectTransform _rect, Text _t)
    {
        // Resizes the rect to the text's preferred width and height under its current settings.
        _rect.sizeDelta = new Vector2(_t.preferredWidth, _t.preferredHeight);
    }
    /// <summary>
    /// 获得一个不重复的ID
    /// </summary>
    public static long GetUnitID(int _unitid)
    {
        long m_time = DateTime.Now.Ticks;
        // The id is the digits of _unitid followed by the tick-plus-counter digits after their
        // first four characters. long.Parse throws OverflowException when the combined digits
        // exceed the long range, so the length of _unitid limits what fits.
        string _newid = _unitid.ToString() + (m_time + countIndex).ToString().Substring(4);
        countIndex++;
        DebugGame.Log("check publication _nameid " + _newid + " : " + (m_time + countIndex).ToString());
        return long.Parse(_newid);
    }
    /// <summary>
    /// 字典转字符串
    /// </summary>
    public static string Dic2Str<T, B>(Dictionary<T, B> _dic)
    {
        string _str = "";
        foreach (var item in _dic)
        {
            // Writes "key:value," for each entry in enumeration order, using each value's
            // ToString.
            _str = _str + item.Key + ":" + item.Value + ",";
        }

        // Drops the trailing comma; an empty dictionary gives "".
        if (_str.Length > 0)
            _str = _str.Substring(0, _str.Length - 1);

        return _str;
    }
    /// <summary>
    /// 字符串转字典
    /// </summary>
    public static Dictionary<string, string> Str2Dic(string _str)
    {
        Dictionary<string, string> _result = new Dictionary<string, string>();
        // Empty text gives an empty dictionary; null text throws at Split.
        if (_str == "")
        {
            return _result;
        }
        string[] _strs = _str.Split(',');
        foreach (string _s in _strs)
        {
            string[] _ss = _s.Split(':');
            // Each piece needs a ':' or indexing throws, and parts after a second ':' are dropped.
            // A repeated key makes Add throw ArgumentException.
            _result.Add(_ss[0], _ss[1]);
        }
        return _result;
    }
    /// <summary>
    /// 大数加法运算
    /// </summary>
    public static string BigDataPlus(string _st1, string _st2)
    {
        string[] _arr1 = _st1.Split('.');
        string[] _arr2 = _st2.Split('.');
        // Only the integer parts are measured. When both have fewer than 6 digits, the sum is done
        // in float and keeps decimals: "12.5" and "3" give "15.5".
        if (_arr1[0].Length < 6 && _arr2[0].Length < 6)
        {
            return (PublicFunction.GetFloatToString(_st1) + PublicFunction.GetFloatToString(_st2)).ToString();
        }
        // From here on only integer parts are added, so any decimals are dropped.
        string m_str = _arr1[0];
        string m_str2 = _arr2[0];
        char[] _longChar;
        char[] _shortChar;

        if (m_str.Length > m_str2.Length)
        {
            _longChar = m_str.ToCharArray();
            _shortChar = m_str2.ToCharArray();
        }
        else
        {
            _longChar = m_str2.ToCharArray();
            _shortChar = m_str.ToCharArray();
        }
        int jinWei = 0;
        List<int> integers = new List<int>();
        for (int i = _longChar.Length - 1; i >= 0; i--)
        {
            int num1 = int.Parse(_longChar[i].ToString());
            int num2 = 0;

            // Aligns the shorter number to the right. For lengths 6 and 2, long positions 4 and 5
            // map to short positions 0 and 1, and earlier positions add 0.
            int aa = i - (_longChar.Length - _shortChar.Length);
            if (aa >= 0)
            {
                num2 = int.Parse(_shortChar[aa].ToString());
            }
            int jiegu = num1 + num2 + jinWei;
            integers.Add(jiegu % 10);
            // Each column keeps its last digit and passes the tens as carry. Example: "123456"
            // plus "99" gives "123555".
            jinWei = jiegu / 10;
        }
        // A carry out of the top column adds one more digit: "999999" plus "1" gives "1000000".
        if (jinWei != 0)
        {
            integers.Add(jinWei);
        }

        string _end = "";
        // Digits were collected least significant first, so they are read back in reverse.
        for (int i = integers.Count - 1; i >= 0; i--)
        {
            _end += integers[i].ToString();
        }
        return _end;
    }
    /// <summary>
    /// 大数，根据单位拓展位数运算
    /// </summary>
    public static string SetBigDate(string _var)
    {
        // The sum starts at "0" so the first term has something to add to.
        string _result = "0";//会出现的结果，这里是最快捷方法


        // Input holds ';'-separated terms, each "number" or "number,unit".
        string[] _arr = _var.Split(';');
        foreach (string item in _arr)
        {
            string[] m_arr = item.Split(',');

            string _num = StringCalibrate(m_arr[0]);
            if (m_arr.Length == 1)//如果长度为一直接相加
            {
                _result = PublicFunction.BigDataPlus(_result, _num);
            }
            else
            {
                // Each unit stands for a fixed count of appended zeros, growing by 3 from M (6) to
                // Ce (66). A term with a unit not listed here adds nothing. Example: "1,M;500"
                // gives "1000000" plus "500", which is "1000500".
                switch (m_arr[1])
                {
                    case "M":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 6));
                        break;
                    case "B":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 9));
                        break;
                    case "T":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 12));
                        break;
                    case "q":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 15));
                        break;
                    case "Q":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 18));
                        break;
                    case "s":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 21));
                        break;
                    case "S":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 24));
                        break;
                    case "O":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 27));
                        break;
                    case "N":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 30));
                        break;
                    case "d":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 33));
                        break;
                    case "U":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 36));
                        break;
                    case "D":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 39));
                        break;
                    case "Tr":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 42));
                        break;
                    case "qu":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 45));
                        break;
                    case "Qu":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 48));
                        break;
                    case "Ex":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 51));
                        break;
                    case "Se":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 54));
                        break;
                    case "Oc":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 57));
                        break;
                    case "No":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 60));
                        break;
                    case "Vi":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 63));
                        break;
                    case "Ce":
                        _result = PublicFunction.BigDataPlus(_result, PublicFunction.BigDateZeroizeEnd(_num, 66));
                        break;
                }
            }

        }
        return _result;
    }
    /// <summary>
    /// 获取大数的单位，返回的是替换结果
    /// </summary>
    public static List<DateNumber> GetBigDate(string _var)
    {
        List<DateNumber> _result = new List<DateNumber>();
        // Strings shorter than 4 characters become one entry with no unit, kept exactly as given.
        if (_var.Length < 4)
        {
            _result.Add(new DateNumber { Unit = "", Number = _var, Digits = 0 });
            return _result;
        }

        //字符串太大，最大值是 Ce
        if (_var.Length > 66)
        {
            // Digits above the 66 lowest are kept whole under Ce, with no zero stripping and no
            // limit on their length.
            _result.Add(new DateNumber { Unit = "Ce", Number = _var.Substring(0, _var.Length - 66), Digits = 22 });//存储当前写出值
            _var = _var.Substring(_var.Length - 66);
        }

        //最大值是 Vi
        if (_var.Length > 63)
        {
            // Each later block takes at most three digits above its threshold and strips their
            // leading zeros. An all-zero group becomes "" and is skipped, so only non-zero groups
            // appear, largest first. Digits records the group's power of a thousand.
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 63));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Vi", Number = _value_a, Digits = 21 });
            }

            _var = _var.Substring(_var.Length - 63);
        }

        //最大值是 No
        if (_var.Length > 60)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 60));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "No", Number = _value_a, Digits = 20 });
            }

            _var = _var.Substring(_var.Length - 60);
        }

        //最大值是 Oc
        if (_var.Length > 57)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 57));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Oc", Number = _value_a, Digits = 19 });
            }

            _var = _var.Substring(_var.Length - 57);
        }

        //最大值是 Se
        if (_var.Length > 54)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 54));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Se", Number = _value_a, Digits = 18 });
            }

            _var = _var.Substring(_var.Length - 54);
        }

        //最大值是 Ex
        if (_var.Length > 51)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 51));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Ex", Number = _value_a, Digits = 17 });
            }

            _var = _var.Substring(_var.Length - 51);
        }

        //最大值是 Qu
        if (_var.Length > 48)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 48));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Qu", Number = _value_a, Digits = 16 });
            }

            _var = _var.Substring(_var.Length - 48);
        }

        //最大值是 qu
        if (_var.Length > 45)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 45));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "qu", Number = _value_a, Digits = 15 });
            }

            _var = _var.Substring(_var.Length - 45);
        }

        //最大值是 Tr
        if (_var.Length > 42)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 42));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Tr", Number = _value_a, Digits = 14 });
            }

            _var = _var.Substring(_var.Length - 42);
        }

        //最大值是 D
        if (_var.Length > 39)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 39));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "D", Number = _value_a, Digits = 13 });
            }

            _var = _var.Substring(_var.Length - 39);
        }

        //最大值是 U
        if (_var.Length > 36)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 36));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "U", Number = _value_a, Digits = 12 });
            }

            _var = _var.Substring(_var.Length - 36);
        }

        //最大值是 d
        if (_var.Length > 33)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 33));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "d", Number = _value_a, Digits = 11 });
            }

            _var = _var.Substring(_var.Length - 33);
        }

        //最大值是 N
        if (_var.Length > 30)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 30));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "N", Number = _value_a, Digits = 10 });
            }

            _var = _var.Substring(_var.Length - 30);
        }

        //最大值是 O
        if (_var.Length > 27)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 27));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "O", Number = _value_a, Digits = 9 });
            }

            _var = _var.Substring(_var.Length - 27);
        }

        //最大值是 S
        if (_var.Length > 24)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 24));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "S", Number = _value_a, Digits = 8 });
            }

            _var = _var.Substring(_var.Length - 24);
        }

        //最大值是 s
        if (_var.Length > 21)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 21));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "s", Number = _value_a, Digits = 7 });
            }

            _var = _var.Substring(_var.Length - 21);
        }

        //最大值是 Q
        if (_var.Length > 18)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 18));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "Q", Number = _value_a, Digits = 6 });
            }

            _var = _var.Substring(_var.Length - 18);
        }

        //最大值是 q
        if (_var.Length > 15)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 15));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "q", Number = _value_a, Digits = 5 });
            }

            _var = _var.Substring(_var.Length - 15);
        }

        //最大值是 T 
        if (_var.Length > 12)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 12));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "T", Number = _value_a, Digits = 4 });
            }

            _var = _var.Substring(_var.Length - 12);
        }

        //最大值是 B
        if (_var.Length > 9)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 9));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "B", Number = _value_a, Digits = 3 });
            }

            _var = _var.Substring(_var.Length - 9);
        }

        //最大值是 M
        if (_var.Length > 6)
        {
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 6));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "M", Number = _value_a, Digits = 2 });
            }

            _var = _var.Substring(_var.Length - 6);
        }

        //最大值是 k
        if (_var.Length > 3)
        {
            // Example: "12005000" gives 12 with M (Digits 2), then "005" stripped to 5 with k
            // (Digits 1), then "000", which adds nothing.
            string _value_a = PublicFunction.BigDateRounding(_var.Substring(0, _var.Length - 3));
            if (_value_a != "")
            {
                _result.Add(new DateNumber { Unit = "k", Number = _value_a, Digits = 1 });
            }

            _var = _var.Substring(_var.Length - 3);
        }



        // The lowest three digits are added with no unit when non-zero. A value of four or more
        // zeros therefore yields an empty list.
        if (PublicFunction.BigDateRounding(_var) != "")
        {
            _result.Add(new DateNumber { Unit = "", Number = PublicFunction.BigDateRounding(_var), Digits = 0 });
        }
        return _result;
    }
    /// <summary>
    /// 转换为详细的大数 0;0;0;0,U;0,D;0,Tr;0,qu;0,Qu;0,Ex
    /// </summary>
    public static string GetBigDateDetailed(string _var)
    {
        string _result = "";
        List<DateNumber> _dates = GetBigDate(_var);
        // Each group is written as "number,unit;" or "number;". Example: "12005000" gives
        // "12,M;5,k" once the last ';' is removed.
        foreach (DateNumber item in _dates)
        {
            _result += item.Number;
            if (item.Unit != "")
            {
                _result = _result + "," + item.Unit + ";";
            }
            else
            {
                _result += (";");
            }

        }
        return _result.Substring(0, _result.Length - 1);
    }
    /// <summary>
    /// 转换为精简化大数 0.1B 1.0B 99.9g
    /// </summary>
    public static string GetBigDateBrief_Float(float _var, string _bitOperator = ",", bool _isGreen = false, int _bite = 6)
    {
        // The "f" format gives two decimals in the current culture before the string version runs:
        // 1234.5 becomes "1234.50".
        return GetBigDateBrief(_var.ToString("f"), _bitOperator, _isGreen, _bite);
    }
    /// <summary>
    /// 转换为精简化大数 0.1B 1.0B 99.9g
    /// </summary>
    public static string GetBigDateBrief(string _var, string _bitOperator = ",", bool _isGreen = false, int _bite = 6)
    {
        string[] _var2 = _var.Split('.');
        string _result = "";
        // Integer parts longer than _bite digits use the unit form. Shorter ones are grouped with
        // _bitOperator.
        if (_var2[0].Length > _bite)
        {
            List<DateNumber> _dates = GetBigDate(_var2[0]);
            int _count = 0;
            string _big = "";
            string _unit = "";
            foreach (DateNumber item in _dates)
            {

                if (_count == 0)
                {
                    // The largest group gives the leading number and the unit. With _isGreen the
                    // unit is colored and preceded by a space.
                    _big = item.Number;
                    _unit = item.Unit;
                    if (_isGreen)
                    {
                        _unit = " " + PublicFunction.PaintText(_unit, QuickColor.Green_Money);
                    }

                }
                else if (_count == 1)
                {
                    // A fraction is added only when the next group is the adjacent unit and the
                    // leading number has at most two digits. "12000345" gives groups M and
                    // unitless, which are not adjacent, so it stays "12M". "123456789" gives
                    // "123M".
                    if (_dates[0].Digits - _dates[1].Digits != 1 || _big.Length > 2)
                    {
                        break;
                    }
                    if (_dates[1].Digits == 0 && _dates[1].Number.Length > 3)
                    {
                        string _a = PublicFunction.BigDateZeroize(_dates[1].Number.Substring(0, 3), 3);
                        _a = _a.Substring(0, 2);
                        _big += "." + _a;
                        break;
                    }
                    // The next group is padded to three digits and cut to two. "12345678" gives
                    // 345 with k after 12 with M, so the result is "12.34M". "1005000" gives
                    // "005", which becomes "1.00M".
                    string _samll = PublicFunction.BigDateZeroize(_dates[1].Number, 3);
                    if (_samll.Length > 2)
                    {
                        _samll = _samll.Substring(0, 2);
                    }
                    _big += "." + _samll;
                    break;
                }

                _count++;
            }


            _result = _big + _unit;
        }
        else
        {
            //大于6位，转为3-3
            if (_var2[0].Length > 6)
            {
                // More than six digits, only reachable when _bite exceeds 6, are grouped as
                // "1,234,567". The top group has its leading zeros stripped.
                _result = PublicFunction.BigDateRounding(_var2[0].Substring(0, _var2[0].Length - 6))
                    + _bitOperator + _var2[0].Substring(_var2[0].Length - 6, 3) + _bitOperator + _var2[0].Substring(_var2[0].Length - 3);
            }
            else if (_var2[0].Length > 3)
            {
                // Four to six digits are grouped once: "12345" gives "12,345".
                _result = PublicFunction.BigDateRounding(_var2[0].Substring(0, _var2[0].Length - 3)) + _bitOperator + _var2[0].Substring(_var2[0].Length - 3);
            }
            else
            {
                _result = _var2[0];
            }

            //如果整数部分不超过3位并且含有小数点
            if (_var2[0].Length <= 3 && _var2.Length > 1)
            {
                _result += "." + _var2[1].Substring(0, Mathf.Min(_var2[1].Length, 2));
            }
        }
        return _result;
    }
    /// <summary>
    /// 转换为精简化大数 0.1B 1.0B 99.9g
    /// </summary>
    public static string GetBigDateBriefPrice(string _var, string _bitOperator = ",", bool _isGreen = false)
    {
        string[] _var2 = _var.Split('.');
        string _result = "";
        // Same as GetBigDateBrief but with a fixed 8-digit threshold for the unit form, and no
        // space before a colored unit.
        if (_var2[0].Length > 8)
        {
            List<DateNumber> _dates = GetBigDate(_var2[0]);
            int _count = 0;
            string _big = "";
            string _unit = "";
            foreach (DateNumber item in _dates)
            {

                if (_count == 0)
                {
                    _big = item.Number;
                    _unit = item.Unit;
                    if (_isGreen)
                    {
                        _unit = PublicFunction.PaintText(_unit, QuickColor.Green_Money);
                    }

                }
                else if (_count == 1)
                {
                    if (_dates[0].Digits - _dates[1].Digits != 1 || _big.Length > 2)
                    {
                        break;
                    }
                    if (_dates[1].Digits == 0 && _dates[1].Number.Length > 3)
                    {
                        string _a = PublicFunction.BigDateZeroize(_dates[1].Number.Substring(0, 3), 3);
                        _a = _a.Substring(0, 2);
                        _big += "." + _a;
                        break;
                    }
                    string _samll = PublicFunction.BigDateZeroize(_dates[1].Number, 3);
                    if (_samll.Length > 2)
                    {
                        _samll = _samll.Substring(0, 2);
                    }
                    _big += "." + _samll;
                    break;
                }

                _count++;
            }


            _result = _big + _unit;
        }
        else
        {
            //大于6位，转为3-3
            if (_var2[0].Length > 6)
            {
                _result = PublicFunction.BigDateRounding(_var2[0].Substring(0, _var2[0].Length - 6))
                    + _bitOperator + _var2[0].Substring(_var2[0].Length - 6, 3) + _bitOperator + _var2[0].Substring(_var2[0].Length - 3);
            }
            else if (_var2[0].Length > 3)
            {
                _result = PublicFunction.BigDateRounding(_var2[0].Substring(0, _var2[0].Length - 3)) + _bitOperator + _var2[0].Substring(_var2[0].Length - 3);
            }
            else
            {
                _result = _var2[0];
            }

            //如果整数部分不超过3位并且含有小数点
            if (_var2[0].Length <= 3 && _var2.Length > 1)
            {
                // One- and two-digit integers keep two decimals when at least two exist, for
                // example "5.678" gives "5.67". Otherwise one decimal is kept, so "123.45" gives
                // "123.4".
                if (_var2[0].Length < 3 && _var2[1].Length > 1)
                {
                    _result += "." + _var2[1].Substring(0, 2);
                }
                else
                {
                    _result += "." + _var2[1].Substring(0, 1);
                }
            }
        }
        return _result;
    }
    /// <summary>
    /// 特殊情况，获取小数的大数
    /// </summary>
    public static string GetBigDateBriefFloat(string _var)
    {
        string[] _var2 = _var.Split('.');

        // With no decimal part, or more than three integer digits, only the brief integer is
        // returned. Otherwise the whole decimal part is appended untouched: "12.3456" gives
        // "12.3456".
        if (_var2.Length == 1 || _var2[0].Length > 3)
        {
            return GetBigDateBrief(_var2[0]);
        }
        return GetBigDateBrief(_var2[0]) + "." + _var2[1];
    }
    /// <summary>
    /// 读表用的大数，比如本金乘了1.1与1.2
    /// </summary>
    public static string GetBigDateReadTable(string _var)

    {
        // The expanded sum is logged through LogError and then built again for formatting.
        // Example: "1,M;500" expands to "1000500", whose groups M and unitless are not adjacent,
        // giving "1M".
        DebugGame.LogError(PublicFunction.SetBigDate(_var));
        return PublicFunction.GetBigDateBrief(PublicFunction.SetBigDate(_var));
    }
    /// <summary>
    /// 填充始
    /// </summary>
    public static string BigDateZeroize(string _str, int _bit)
    {
        // Left-pads with zeros to _bit characters. Longer input keeps only its last _bit
        // characters: "5" with 3 gives "005", "12345" with 3 gives "345".
        char[] _chars = new char[_bit];
        char[] _chars2 = _str.ToCharArray();
        Array.Reverse(_chars2);
        for (int i = 0; i < _bit; i++)
        {
            if (i < _chars2.Length)
            {
                _chars[i] = _chars2[i];
            }
            else
            {
                _chars[i] = '0';
            }
        }
        Array.Reverse(_chars);
        _str = "";
        foreach (char _char in _chars)
        {
            _str += _char.ToString();
        }

        return _str;
    }
    /// <summary>
    /// 填充尾
    /// </summary>
    public static string BigDateZeroizeEnd(string _str, int _bit)
    {
        // Appends _bit zeros after the text, decimal point included if present: "12" with 3 gives
        // "12000".
        List<char> _chars1 = new List<char>();
        char[] _chars2 = _str.ToCharArray();
        for (int i = 0; i < _chars2.Length; i++)
        {
            _chars1.Add(_chars2[i]);
        }
        for (int i = 0; i < _bit; i++)
        {
            _chars1.Add('0');
        }
        _str = "";
        foreach (char _char in _chars1)
        {
            _str += _char.ToString();
        }
        return _str;
    }
    /// <summary>
    /// 无用零去掉
    /// </summary>
    public static string BigDateRounding(string _str)
    {
        char[] _chars2 = _str.ToCharArray();
        List<char> _chars1 = new List<char>();
        bool _empty = false;
        // Characters are kept from the first non-zero one onward: "0050" gives "50", and "000"
        // gives "" rather than "0". GetBigDate relies on that empty result to skip zero groups.
        for (int i = 0; i < _chars2.Length; i++)
        {
            if (_chars2[i] != '0')
            {
                _empty = true;
            }
            if (_empty)
            {
                _chars1.Add(_chars2[i]);
            }
        }

        _str = "";
        for (int i = 0; i < _chars1.Count; i++)
        {
            _str += _chars1[i].ToString();
        }
        return _str;
    }
    /// <summary>
    /// 去掉小数，获得整数
    /// </summary>
    public static string BigDateFloatToMax(string _str)
    {
        // Cuts at the first '.', so "12.9" gives "12" with no rounding. Text without a point is
        // returned as is.
        int _value = _str.IndexOf(".");
        if (_value == -1)
        {
            return _str;
        }
        return _str.Substring(0, _value);
    }
    /// <summary>
    /// 存储变量做排序的地方
    /// </summary>
    public class DateNumber
    {
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 存储当前写出值
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 当前存储值的位数
        /// </summary>
        public int Digits { get; set; }
    }

    /// <summary>
    /// 按照 Value 做排序
    /// </summary>
    public static Dictionary<int, int> DicSortValue(Dictionary<int, int> _result)
    {
        // OrderBy is stable, so equal values keep their input order. The result is a new
        // dictionary filled in sorted order, and the input is not modified.
        return _result.OrderBy(o => { return o.Value; }).ToDictionary(o => o.Key, p => p.Value);
    }
    /// <summary>
    /// 按照 Value 做降序
    /// </summary>
    public static Dictionary<int, int> DicSortValuePour(Dictionary<int, int> _result)
    {
        // Descending by value, with equal values keeping their input order.
        return _result.OrderByDescending(o => { return o.Value; }).ToDictionary(o => o.Key, p => p.Value);
    }
    /// <summary>
    /// 按照 Key 做排序
    /// </summary>
    public static Dictionary<int, int> DicSortKey(Dictionary<int, int> _result)
    {
        // Ascending by key into a new dictionary.
        return _result.OrderBy(o => { return o.Key; }).ToDictionary(o => o.Key, p => p.Value);
    }
    /// <summary>
    /// 按照 Key 做降序
    /// </summary>
    public static Dictionary<int, int> DicSortKeyPour(Dictionary<int, int> _result)
    {
        // Descending by key into a new dictionary.
        return _result.OrderByDescending(o => { return o.Key; }).ToDictionary(o => o.Key, p => p.Value);
    }
}
