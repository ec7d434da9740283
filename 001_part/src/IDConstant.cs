/*
 * Constants only; each one casts a SystemLanguage member to int, so comparisons need no enum
 * conversion.
 */
using UnityEngine;

/// <summary>
/// 语言id，与LocalizationManager.curLanguage保存的值相同（SystemLanguage的值）
/// </summary>
public class IDConstant
{
    public const int zhCN = (int)SystemLanguage.Chinese;
    public const int en = (int)SystemLanguage.English;
    public const int zhHK = (int)SystemLanguage.ChineseTraditional;
}
