/*
 * Queues pickup tips and plays them as floating text. AddItemInfoTip only enqueues, and Update
 * releases at most one queued tip each time the interval countdown reaches zero. ShowTip clones
 * the hidden text template and, except for two-text tips, clones the icon template as its child,
 * then tracks the clone's age. Each frame, live tips rise and fade linearly, and a clone is
 * destroyed once its age reaches showTime. When both the queue and the live list are empty, Update
 * asks UIManager to close this UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得道具、装备、金币、钻石时飘出的提示文字。挂在提示界面ui_build_hint_common上：
/// UIManager.ShowGetItemTip打开界面后调AddItemInfoTip，提示排队每隔interval秒飘出一条，
/// 上飘并淡出showTime秒后消失，全部飘完后关闭界面
/// </summary>
public class BuoyancyPromptManager : MonoBehaviour
{
    public const string UINAME = "ui_build_hint_common";

    public enum itemTipType
    {
        item,
        equip,
        glod,
        diamond,
        collect,
        twoRext,
    }

    public static BuoyancyPromptManager Instance;

    //提示文字模板，每条提示复制一份；图标模板复制到提示文字下面（两段文字的提示没有图标）
    public Text tipText;
    public Image tipIcon;
    public float interval = 0.3f;
    public float showTime = 1.5f;
    public float floatDistance = 100f;

    class TipInfo
    {
        public itemTipType type;
        public string iconName;
        public string itemName;
        public int count;
        public int quality;
    }

    class FloatingTip
    {
        public Text text;
        public float time;
    }

    private Queue<TipInfo> waitTips = new Queue<TipInfo>();
    private List<FloatingTip> showingTips = new List<FloatingTip>();
    private float nextTipTime;

    void Awake()
    {
        Instance = this;
        if (tipText != null)
        {
            // The templates are hidden so only their clones appear. Instantiate copies the
            // inactive state, which is why ShowTip calls SetActive(true).
            tipText.gameObject.SetActive(false);
        }
        if (tipIcon != null)
        {
            tipIcon.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// twoRext时iconName和itemName是两段文字，其它类型是图标名、名称、数量和品质
    /// </summary>
    public void AddItemInfoTip(itemTipType type, string iconName, string itemName, int count, int quality)
    {
        waitTips.Enqueue(new TipInfo { type = type, iconName = iconName, itemName = itemName, count = count, quality = quality });
    }

    void Update()
    {
        nextTipTime -= Time.deltaTime;
        // nextTipTime starts at 0 and keeps falling while the queue is empty, so the first tip
        // after a quiet spell shows at once. With interval 0.3, five tips appear at 0, 0.3, 0.6,
        // 0.9 and 1.2 seconds.
        if (waitTips.Count > 0 && nextTipTime <= 0)
        {
            ShowTip(waitTips.Dequeue());
            nextTipTime = interval;
        }

        // Walks backwards so that RemoveAt does not skip the next entry. A tip whose Text was
        // destroyed elsewhere is dropped as well.
        for (int i = showingTips.Count - 1; i >= 0; i--)
        {
            FloatingTip tip = showingTips[i];
            tip.time += Time.deltaTime;
            if (tip.text == null || tip.time >= showTime)
            {
                if (tip.text != null)
                {
                    Destroy(tip.text.gameObject);
                }
                showingTips.RemoveAt(i);
                continue;
            }
            // Each frame adds this frame's share of the total rise. With 100 units over 1.5
            // seconds, a tip climbs about 66.7 units per second.
            tip.text.transform.localPosition += new Vector3(0, floatDistance * Time.deltaTime / showTime, 0);
            Color color = tip.text.color;
            color.a = 1 - tip.time / showTime;
            tip.text.color = color;
        }

        if (waitTips.Count == 0 && showingTips.Count == 0 && UIManager.Instance != null)
        {
            UIManager.Instance.CloseUI(UINAME);
        }
    }

    void ShowTip(TipInfo info)
    {
        if (tipText == null)
        {
            return;
        }
        GameObject go = Instantiate(tipText.gameObject, tipText.transform.parent);
        go.SetActive(true);
        Text text = go.GetComponent<Text>();
        text.text = GetTipContent(info);

        if (info.type != itemTipType.twoRext && tipIcon != null)
        {
            GameObject iconGo = Instantiate(tipIcon.gameObject, go.transform);
            iconGo.SetActive(true);
            iconGo.GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite(info.iconName);
        }
        showingTips.Add(new FloatingTip { text = text, time = 0 });
    }

    static string GetTipContent(TipInfo info)
    {
        if (info.type == itemTipType.twoRext)
        {
            return info.iconName + " " + info.itemName;
        }
        string name = info.itemName;
        // A quality outside the color table leaves the name uncolored. For example, quality 2 and
        // count 5 give the name wrapped in QualityColor[2], followed by " +5".
        if (info.quality >= 0 && info.quality < GameConfig.QualityColor.Length)
        {
            name = string.Format(GameConfig.QualityColor[info.quality], name);
        }
        return name + " +" + info.count;
    }
}
