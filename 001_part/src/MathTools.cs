/*
 * Static helpers for packing event ids, weighted and plain random picks, the diamond cost of
 * speeding up, and clock-style time text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 常用计算
/// </summary>
public class MathTools
{
    /// <summary>
    /// tan(30°)，等角地图上按y值求深度用
    /// </summary>
    public static readonly float m_tan30 = Mathf.Tan(30f * Mathf.Deg2Rad);

    /// <summary>
    /// 把触发类型和参数合成一个事件id：低8位是触发类型，参数放在上面。
    /// 与QuestionManager里按字节拼的id（类型、参数1、参数2、0）同一排列，参数相同时不会和别的类型重复
    /// </summary>
    public static int GetInt(int trigger, int param)
    {
        unchecked
        {
            // unchecked lets a large param shift bits off the top without an overflow exception.
            // For example, trigger 3 with param 10 gives (10 << 8) | 3 = 2563, and a trigger above
            // 255 keeps only its low byte.
            return (param << 8) | (trigger & 0xFF);
        }
    }

    /// <summary>
    /// [0, max)之间的随机整数
    /// </summary>
    public static int GetRandom(int max)
    {
        return Random.Range(0, max);
    }

    /// <summary>
    /// 按权重随机，返回选中的下标。负的权重按0算，权重全为0时返回0
    /// </summary>
    public static int Inder(IList<int> weights)
    {
        int total = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            total += Mathf.Max(0, weights[i]);
        }
        if (total <= 0)
        {
            return 0;
        }
        // With weights [2, 0, 3] the total is 5: a value of 0–1 picks 0 and 2–4 picks 2, so an
        // index with zero weight is never chosen.
        int value = Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            int w = Mathf.Max(0, weights[i]);
            if (value < w)
            {
                return i;
            }
            value -= w;
        }
        return weights.Count - 1;
    }

    /// <summary>
    /// 剩余时间加速需要的钻石：每GameConfig.TimetoDiamonCount秒一颗，不足一颗按一颗，时间为0时不要钻石
    /// </summary>
    public static int GetDiamondsSpeedup(int seconds)
    {
        if (seconds <= 0)
        {
            return 0;
        }
        // Uses float division and then rounds up; with 60 seconds per diamond, 61 seconds costs 2.
        return Mathf.CeilToInt(seconds / (float)GameConfig.TimetoDiamonCount);
    }

    /// <summary>
    /// 秒数格式化为 时:分:秒，例如3725为"01:02:05"，负数按0
    /// </summary>
    public static string GetTime(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        // Hours are not capped at 24, so 90000 seconds gives "25:00:00".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }
}
