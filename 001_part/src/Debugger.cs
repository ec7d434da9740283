/*
 * Wraps a message in a rich-text color tag named by the enum value in lower case, for example red.
 */
using UnityEngine;

/// <summary>
/// 带颜色的日志输出
/// </summary>
public class Debugger
{
    public enum DebuggerColor
    {
        Red,
        Green,
        Blue,
    }

    public static void Log(string message, DebuggerColor color)
    {
        Debug.Log(string.Format("<color={0}>{1}</color>", color.ToString().ToLower(), message));
    }
}
