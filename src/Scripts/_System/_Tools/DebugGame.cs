/*
 * Wraps UnityEngine.Debug. Log and LogError run string.Format only when the message is a string
 * and arguments were passed, and the colour helpers wrap the message in a rich-text color tag.
 */
using UnityEngine;

/// <summary>
/// 游戏日志：统一转到 UnityEngine.Debug，颜色日志用富文本着色
/// </summary>
public static class DebugGame
{
    /// <summary>
    /// LogColor 的颜色序号：0 红 1 黄 2 绿 3 蓝 4 紫 5 青，其余白
    /// </summary>
    static readonly string[] colors = { "red", "yellow", "green", "blue", "purple", "cyan" };

    public static void Log(object message, params string[] args)
    {
        Debug.Log(Format(message, args));
    }

    public static void LogError(object message, params object[] args)
    {
        Debug.LogError(Format(message, args));
    }

    public static void LogYellow(object message) { Debug.Log(Paint(message, "yellow")); }
    public static void LogGreen(object message) { Debug.Log(Paint(message, "green")); }
    public static void LogBlue(object message) { Debug.Log(Paint(message, "blue")); }
    public static void LogPurple(object message) { Debug.Log(Paint(message, "purple")); }

    public static void LogColor(object message, int color)
    {
        // An index outside 0 to 5, such as 7 or -1, falls back to white.
        Debug.Log(Paint(message, color >= 0 && color < colors.Length ? colors[color] : "white"));
    }

    static string Paint(object message, string color)
    {
        return "<color=" + color + ">" + message + "</color>";
    }

    static object Format(object message, object[] args)
    {
        if (args == null || args.Length == 0 || !(message is string)) return message;
        // A format string whose placeholders don't match the arguments, such as "{1}" with one
        // argument, logs the raw message instead of throwing.
        try { return string.Format((string)message, args); }
        catch (System.FormatException) { return message; }
    }
}
