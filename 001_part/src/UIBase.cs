/*
 * Base class for UI panels, bundling null-tolerant setters for text, images, buttons, quality
 * frames and stars, plus time formatters. Each kind has one core method that the other overloads
 * feed into. The Transform, GameObject and child-index variants only find the target and pass it
 * on. Null targets are ignored at the core, but the child-index variants call GetChild directly,
 * so those child paths must exist. The time helpers treat negative values as zero and drop
 * fractional seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 界面基类：子类共用的设置文字、图片、按钮、品质、星级和时间格式的方法。
/// 界面由UIManager.OpenUI按预制体名打开、CloseUI关闭；btnClose_Back是界面的返回按钮，
/// 由各界面自己挂上关闭的处理（一般是UIManager.Instance.CloseUI(界面名)）
/// </summary>
public class UIBase : MonoBehaviour
{
    //task_main_button的任务头动画播放完成状态：回到0“无状态”（statenames按状态取名，只有0~9）
    protected const int STATE_SHOWHAED_FINISHED = 0;

    //返回（关闭）按钮
    public Button btnClose_Back;

    #region 文字
    /// <summary>
    /// 文本表里的换行是字面的\n，这里换成真正的换行
    /// </summary>
    public void SetText(Text text, string content)
    {
        if (text == null)
        {
            return;
        }
        // Null content becomes an empty string. Only the two-character sequence backslash-n is
        // replaced, so "a\\nb" from the table shows as two lines.
        text.text = content == null ? "" : content.Replace("\\n", "\n");
    }

    public void SetText(Text text, int value)
    {
        SetText(text, value.ToString());
    }

    public void SetText(Transform trans, int value)
    {
        SetText(trans, value.ToString());
    }

    /// <summary>
    /// 按品质颜色显示
    /// </summary>
    public void SetText(Text text, string content, int quality)
    {
        // An out-of-range quality leaves the text uncolored instead of failing. Each QualityColor
        // entry is a format string that takes the content as {0}.
        if (quality >= 0 && quality < GameConfig.QualityColor.Length)
        {
            content = string.Format(GameConfig.QualityColor[quality], content);
        }
        SetText(text, content);
    }

    public void SetText(Transform trans, string content)
    {
        if (trans != null)
        {
            // GetComponent returns null when the object has no Text, and the core overload then
            // ignores it.
            SetText(trans.GetComponent<Text>(), content);
        }
    }

    public void SetText(GameObject go, string content)
    {
        if (go != null)
        {
            SetText(go.GetComponent<Text>(), content);
        }
    }

    /// <summary>
    /// 设置trans的第index个子物体上的文字，后面几个重载按子物体下标一层层往下找
    /// </summary>
    public void SetText(Transform trans, int index, string content)
    {
        // GetChild throws for an index outside the child count, and trans is not checked for null
        // here.
        SetText(trans.GetChild(index), content);
    }

    public void SetText(Transform trans, int index0, int index1, string content)
    {
        SetText(trans.GetChild(index0).GetChild(index1), content);
    }

    public void SetText(Transform trans, int index0, int index1, int index2, string content)
    {
        SetText(trans.GetChild(index0).GetChild(index1).GetChild(index2), content);
    }

    /// <summary>
    /// 设置滚动区域里的文字，并回到最上面
    /// </summary>
    public void SetScrollViewText(ScrollRect scrollRect, Text text, string content)
    {
        SetText(text, content);
        if (scrollRect != null)
        {
            scrollRect.StopMovement();
            // A normalized position of 1 is the top of a vertical scroll. StopMovement first
            // cancels any inertia that would carry it away again.
            scrollRect.verticalNormalizedPosition = 1;
        }
    }
    #endregion

    #region 图片
    public void SetImage(Image image, Sprite sprite)
    {
        if (image != null)
        {
            image.sprite = sprite;
        }
    }

    public void SetImage(Transform trans, Sprite sprite)
    {
        if (trans != null)
        {
            SetImage(trans.GetComponent<Image>(), sprite);
        }
    }

    public void SetImage(Transform trans, int index, Sprite sprite)
    {
        SetImage(trans.GetChild(index), sprite);
    }

    public void SetImage(Transform trans, int index0, int index1, Sprite sprite)
    {
        SetImage(trans.GetChild(index0).GetChild(index1), sprite);
    }

    public void SetImage(Transform trans, int index0, int index1, int index2, Sprite sprite)
    {
        SetImage(trans.GetChild(index0).GetChild(index1).GetChild(index2), sprite);
    }
    #endregion

    /// <summary>
    /// 按钮只保留这一个点击处理（列表项刷新时会重复设置）
    /// </summary>
    public void SetButton(Button button, UnityAction action)
    {
        if (button == null)
        {
            return;
        }
        // Removing the listeners also drops any added in the editor or by other code, not just the
        // previous call's.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    #region 品质和星级
    /// <summary>
    /// 品质框的子物体按品质排列，只显示第quality个
    /// </summary>
    public void SetQuality(Transform trans, int quality)
    {
        if (trans == null)
        {
            return;
        }
        for (int i = 0; i < trans.childCount; i++)
        {
            // A negative or too-large quality hides every child.
            trans.GetChild(i).gameObject.SetActive(i == quality);
        }
    }

    public void SetQuality(GameObject go, int quality)
    {
        if (go != null)
        {
            SetQuality(go.transform, quality);
        }
    }

    /// <summary>
    /// 星星是子物体，显示前stars个
    /// </summary>
    public void SetStars(Transform trans, int stars)
    {
        if (trans == null)
        {
            return;
        }
        for (int i = 0; i < trans.childCount; i++)
        {
            // A stars value of 0 hides every child; a value above childCount shows them all.
            trans.GetChild(i).gameObject.SetActive(i < stars);
        }
    }

    public void SetStars(GameObject go, int stars)
    {
        if (go != null)
        {
            SetStars(go.transform, stars);
        }
    }
    #endregion

    #region 时间
    /// <summary>
    /// 时:分:秒，小时不按天折回，负数按0。例如3725为"01:02:05"，90000为"25:00:00"
    /// </summary>
    public string GetTime(double seconds)
    {
        // The cast truncates, so 59.9 seconds shows as "00:00:59".
        int total = seconds <= 0 ? 0 : (int)seconds;
        // D2 pads to at least two digits but never cuts, so 360000 seconds gives "100:00:00".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", total / 3600, total % 3600 / 60, total % 60);
    }

    /// <summary>
    /// 带单位的剩余时间，例如"1时05分09秒"，不足一小时省略小时，不足一分钟只显示秒。单位取自文本表
    /// </summary>
    public string GetTime2(double seconds)
    {
        int total = seconds <= 0 ? 0 : (int)seconds;
        int hour = total / 3600;
        int minute = total % 3600 / 60;
        int second = total % 60;
        // For example, 65 seconds gives 1, the minute unit, "05" and the second unit; 9 seconds
        // gives 9 and the second unit.
        if (hour > 0)
        {
            return string.Format("{0}{1}{2:D2}{3}{4:D2}{5}", hour, TextConstant.common_hour, minute, TextConstant.common_min, second, TextConstant.common_sec);
        }
        if (minute > 0)
        {
            return string.Format("{0}{1}{2:D2}{3}", minute, TextConstant.common_min, second, TextConstant.common_sec);
        }
        return second + TextConstant.common_sec;
    }

    /// <summary>
    /// 小时和分钟，格式取自文本表common_hourmin（{0}小时，{1}分钟），负数按0
    /// </summary>
    public string GetTimeWithHourAndMin(double seconds)
    {
        int total = seconds <= 0 ? 0 : (int)seconds;
        string format = TextConstant.common_hourmin;
        if (string.IsNullOrEmpty(format))
        {
            // Fallback when the text table has no entry: 3725 seconds becomes "1:02".
            format = "{0}:{1:D2}";
        }
        return string.Format(format, total / 3600, total % 3600 / 60);
    }
    #endregion
}
