/*
 * Does exact arithmetic and comparison on decimal strings. Parse turns each string into a
 * BigInteger mantissa and a count of decimal places. Align brings two place counts to the same
 * value where sums, differences or comparisons need it. Format turns the result back into text.
 * Multiplication adds the two place counts instead of aligning them, and Format then cuts the
 * result toward zero to the requested number of places and drops trailing zeros. Input that is not
 * a number is logged and counted as 0.
 */
using System.Globalization;
using System.Numerics;

/// <summary>
/// 大数计算：据点货币等数值超出 float/long 精度，以十进制字符串保存("123456789012345678901234"、"12.5")，
/// 这里用 BigInteger 按定点小数精确计算。结果为十进制字符串：按要求的小数位数截断(默认取整)，去掉末尾多余的0。
/// </summary>
public static class LargeNumberCalculator
{
    /// <summary>
    /// 乘法 a*b，保留 _digits 位小数(截断)
    /// </summary>
    public static string BigDatenumMulitfy(string _a, string _b, int _digits = 0)
    {
        // Each operand becomes mantissa × 10^-scale, and the product's scale is the sum of the two
        // scales. For example, "1.5" × "2.25" gives 15 × 225 = 3375 at scale 3, which truncates to
        // "3" with _digits 0.
        Parse(_a, out BigInteger ma, out int sa);
        Parse(_b, out BigInteger mb, out int sb);
        return Format(ma * mb, sa + sb, _digits);
    }

    /// <summary>
    /// 乘法 a*b(b 为倍率/百分比等浮点数)，保留 _digits 位小数(截断)
    /// </summary>
    public static string BigDatenumMulitfy(string _a, float _b, int _digits = 0)
    {
        // The "R" round-trip string can come out in exponent form such as "1E-05", and Parse
        // accepts that form.
        return BigDatenumMulitfy(_a, _b.ToString("R", CultureInfo.InvariantCulture), _digits);
    }

    /// <summary>
    /// 加法 a+b
    /// </summary>
    public static string BigDataPlus(string _a, string _b)
    {
        Parse(_a, out BigInteger ma, out int sa);
        Parse(_b, out BigInteger mb, out int sb);
        int scale = Align(ref ma, sa, ref mb, sb);
        // Passing the common scale as _digits keeps every place, so a sum is never truncated and
        // only trailing zeros go. For example, "1.25" + "0.75" gives 200 at scale 2, which prints
        // as "2".
        return Format(ma + mb, scale, scale);
    }

    /// <summary>
    /// 减法 a-b
    /// </summary>
    public static string BigDataSUB(string _a, string _b)
    {
        Parse(_a, out BigInteger ma, out int sa);
        Parse(_b, out BigInteger mb, out int sb);
        int scale = Align(ref ma, sa, ref mb, sb);
        // Works the same way as the sum. For example, "5" - "7.5" gives 50 - 75 = -25 at scale 1,
        // which prints as "-2.5".
        return Format(ma - mb, scale, scale);
    }

    /// <summary>
    /// 比较：a 是否大于等于 b(任务进度 current 是否达到 max)
    /// </summary>
    public static bool BigDateCompare(string _a, string _b)
    {
        Parse(_a, out BigInteger ma, out int sa);
        Parse(_b, out BigInteger mb, out int sb);
        // Only the aligned mantissas are compared, so the returned scale is not needed. After
        // alignment, "2" against "1.99" compares 200 >= 199.
        Align(ref ma, sa, ref mb, sb);
        return ma >= mb;
    }

    /// <summary>
    /// 去掉数值字符串中的分隔符(表里大数写成 "1;000;000")
    /// </summary>
    public static string RemoveStr(string _str, string _remove)
    {
        // A null or empty input or separator returns _str unchanged. For example, "1;000;000" with
        // ";" gives "1000000".
        if (string.IsNullOrEmpty(_str) || string.IsNullOrEmpty(_remove)) return _str;
        return _str.Replace(_remove, "");
    }

    /// <summary>
    /// 解析十进制字符串(可带符号、小数点、科学计数法)为 尾数*10^-scale；空串按0
    /// </summary>
    static void Parse(string _str, out BigInteger _mantissa, out int _scale)
    {
        _mantissa = BigInteger.Zero;
        _scale = 0;
        if (string.IsNullOrEmpty(_str)) return;
        string s = _str.Trim();
        int exp = 0;
        int e = s.IndexOfAny(new[] { 'e', 'E' });
        if (e >= 0)
        {
            // If the exponent fails to parse, exp stays 0 and the mantissa part is still read.
            int.TryParse(s.Substring(e + 1), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out exp);
            s = s.Substring(0, e);
        }
        bool negative = s.StartsWith("-");
        if (negative || s.StartsWith("+")) s = s.Substring(1);
        int dot = s.IndexOf('.');
        if (dot >= 0)
        {
            // The scale is the count of digits after the point.
            _scale = s.Length - dot - 1;
            s = s.Remove(dot, 1);
        }
        // A bare sign or a bare point leaves nothing behind, which is read as 0.
        if (s.Length == 0) s = "0";
        // NumberStyles.None rejects any further sign, point, space or group separator, so "--5" or
        // "1,000" is logged and yields 0.
        if (!BigInteger.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out _mantissa))
        {
            DebugGame.LogError("LargeNumberCalculator: 不是数字 " + _str);
            _mantissa = BigInteger.Zero;
            _scale = 0;
            return;
        }
        if (negative) _mantissa = -_mantissa;
        // The exponent shifts the scale, and a negative scale is folded into the mantissa. For
        // example, "12.5e2" is 125 at scale 1, the exponent makes the scale -1, and the result
        // becomes 1250 at scale 0.
        _scale -= exp;
        if (_scale < 0)
        {
            _mantissa *= BigInteger.Pow(10, -_scale);
            _scale = 0;
        }
    }

    /// <summary>
    /// 把两个数对齐到相同的小数位数，返回该位数
    /// </summary>
    static int Align(ref BigInteger _a, int _sa, ref BigInteger _b, int _sb)
    {
        // The operand with fewer places is multiplied by a power of ten. For example, scales 1 and
        // 3 multiply the first mantissa by 100.
        if (_sa < _sb) _a *= BigInteger.Pow(10, _sb - _sa);
        else if (_sb < _sa) _b *= BigInteger.Pow(10, _sa - _sb);
        return System.Math.Max(_sa, _sb);
    }

    /// <summary>
    /// 尾数*10^-scale 输出为最多 _digits 位小数的字符串(向零截断，去掉末尾的0)
    /// </summary>
    static string Format(BigInteger _mantissa, int _scale, int _digits)
    {
        // A negative place count is treated as 0.
        if (_digits < 0) _digits = 0;
        // Extra places are cut toward zero. For example, -79 at scale 1 with 0 digits gives -7,
        // not -8.
        if (_scale > _digits)
        {
            _mantissa /= BigInteger.Pow(10, _scale - _digits); //BigInteger 除法向零截断
            _scale = _digits;
        }
        bool negative = _mantissa.Sign < 0;
        string digits = BigInteger.Abs(_mantissa).ToString(CultureInfo.InvariantCulture);
        string result;
        if (_scale == 0)
        {
            result = digits;
        }
        else
        {
            // Left zeros are padded so the integer part is at least "0". For example, 5 at scale 3
            // becomes "0005", which prints as "0.005".
            if (digits.Length <= _scale) digits = new string('0', _scale - digits.Length + 1) + digits;
            string intPart = digits.Substring(0, digits.Length - _scale);
            string fracPart = digits.Substring(digits.Length - _scale).TrimEnd('0');
            result = fracPart.Length > 0 ? intPart + "." + fracPart : intPart;
        }
        // The minus sign is added only when a non-zero digit remains.
        if (negative && result.Trim('0', '.').Length > 0) result = "-" + result;
        return result;
    }
}
