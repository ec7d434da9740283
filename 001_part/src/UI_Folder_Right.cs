/*
 * Right-side folding menu of shortcut buttons. Start wires the buttons to open screens by name,
 * hides the leaderboard, friend and activity buttons and sets their labels. Init then counts the
 * remaining active grid children to work out an expanded height. The toggle button tweens the
 * background between that height and a fixed collapsed height, and switches off any icon that
 * slides under the toggle. The toggle's sprite shows open, closed or task red point, and the red
 * point takes priority.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Folder_Right : MonoBehaviour
{

    public Button Btn_Nav, Btn_mall, Btn_Task, Btn_setting, Btn_friend, Btn_mail, Btn_activity, Btn_Leaderboard;

    public Sprite[] closeBtnSprites;
    const int STATE_NORMAL = 0;
    const int STATE_NORMAL_HADINFO = 1;
    const int STATE_CLOSE = 2;
    /// <summary>
    /// Records whether the panel was last opened or closed, so SetTaskRedpoint can restore the
    /// matching sprite once the red point clears. Show sets STATE_CLOSE and Hide sets STATE_NORMAL.
    /// </summary>
    int state_btn;
    bool IsShow;

    public Image btnImage;
    public Button btnShowOrHide;

    public static UI_Folder_Right Instance;
    public CanvasGroup canvasGroup;
    /// <summary>
    /// Expanded background height, computed by Init from the number of active grid children using
    /// the cell height and spacing that Awake reads from the grid.
    /// </summary>
    float showHeight;
    float elementHeight;
    float elementSpace;
    public GridLayoutGroup layoutGroup;
    public RectTransform backRectTransform;

    float hideHeight = 184;//常态高度

    public List<GameObject> InitShowIcons = new List<GameObject>();//初始需要显示的Icon

    //<启用> <禁用>界面
    public void SetUIEnabled(bool _enable)
    {
        if (canvasGroup == null)
        {
            return;
        }
        canvasGroup.alpha = _enable ? 1 : 0;
        canvasGroup.interactable = _enable;
        canvasGroup.blocksRaycasts = _enable;
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        elementHeight = layoutGroup.cellSize.y;
        elementSpace = layoutGroup.spacing.y;
    }

    void Start()
    {
        Btn_setting.onClick.AddListener(Click_Setting);
        Btn_mail.onClick.AddListener(Click_Mail);
        Btn_Nav.onClick.AddListener(Click_Nav);
        Btn_mall.onClick.AddListener(Click_Mall);

        // Child 1 of each button is its red-point badge and child 0 holds its label Text. The
        // badges start hidden.
        Btn_Nav.transform.GetChild(1).gameObject.SetActive(false);
        Btn_mall.transform.GetChild(1).gameObject.SetActive(false);
        Btn_mail.transform.GetChild(1).gameObject.SetActive(false);
        Btn_setting.transform.GetChild(1).gameObject.SetActive(false);

        btnShowOrHide.onClick.AddListener(Click_ShowOrHide);
        // Init counts only active children of the grid, so doing this first leaves these buttons
        // out of the expanded height if they sit in it.
        Btn_Leaderboard.gameObject.SetActive(false);
        Btn_friend.gameObject.SetActive(false);
        Btn_activity.gameObject.SetActive(false);

        EventCenter.AddListener<int>(EventCenter.EventType.MailRedPoint, MailRedPointCallBack);

        SetText(Btn_mall.transform.GetChild(0), TextConstant.folder_shopbtnlabel);
        SetText(Btn_Nav.transform.GetChild(0), TextConstant.folder_navbtnlabel);
        SetText(Btn_setting.transform.GetChild(0), TextConstant.folder_setbtnlabel);
        SetText(Btn_friend.transform.GetChild(0), TextConstant.folder_friendbtnlabel);
        SetText(Btn_mail.transform.GetChild(0), TextConstant.folder_mailbtnlabel);
        SetText(Btn_activity.transform.GetChild(0), TextConstant.folder_activitybtnlabel);
        SetText(Btn_Leaderboard.transform.GetChild(0), TextConstant.folder_recordbtnlabel);

        SetCloseBtnNormalState();
        Init();

    }

    /// <summary>
    /// 设置多语言
    /// </summary>
    ///设置文字
    public void SetText(Transform trans, string content)
    {
        // Localized strings carry line breaks as a literal backslash-n pair. Turning it into a
        // real newline lets labels wrap. trans must have a Text component.
        content = content.Replace("\\n", "\n");
        trans.GetComponent<Text>().text = content;
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.MailRedPoint, MailRedPointCallBack);
    }

    public void Init()
    {
        // Init must run while every icon meant for the menu is active: it collects the active
        // children and then leaves only the first one on, so a later call would count fewer.
        InitShowIcons.Clear();

        //统计开启的功能按钮
        int num = 0;
        for (int i = 0; i < layoutGroup.transform.childCount; i++)
        {
            if (layoutGroup.transform.GetChild(i).gameObject.activeSelf)
            {
                num++;
                InitShowIcons.Add(layoutGroup.transform.GetChild(i).gameObject);
            }
        }
        //只显示第一个按钮从头偏移
        for (int i = 0; i < InitShowIcons.Count; i++)
        {
            if (i < 1)
            {
                InitShowIcons[i].gameObject.SetActive(true);
                continue;
            }
            InitShowIcons[i].gameObject.SetActive(false);
        }

        // Each extra icon adds one cell plus one spacing to the collapsed height. For example, 4
        // icons with a 100 cell and 10 spacing give 184 + 3 × 110 = 514.
        showHeight = hideHeight + (num - 1) * (elementHeight + elementSpace);
        backRectTransform.sizeDelta = new Vector2(backRectTransform.sizeDelta.x, hideHeight);
        IsShow = false;
    }

    void Update()
    {
    }

    public void Click_ShowOrHide()
    {
        if (IsShow)
        {
            Hide();
        }
        else
        {
            Show();
        }
        IsShow = !IsShow;
    }

    public void Show()
    {
        state_btn = STATE_CLOSE;
        if (!hadredpoint)
        {
            SetCloseBtnCloseState();
        }
        // Starting from the current height lets a toggle during an animation continue from where
        // the panel is. The width is captured once and kept.
        Vector2 startSize = backRectTransform.sizeDelta;
        heighttemp = startSize.y;

        DOTween.To(() => heighttemp, x =>
        heighttemp = x,
        showHeight, 0.3f)
        .OnUpdate(() =>
        {
            // Each tween step applies the new height, then re-checks every icon. An icon whose
            // world y is below the toggle's y plus half its height is deactivated, and the rest
            // are reactivated.
            backRectTransform.sizeDelta = new Vector2(startSize.x, heighttemp);

            //高度每变化一次判断一次遮挡情况
            for (int i = 0; i < InitShowIcons.Count; i++)
            {
                //遮挡一半藏起来
                if (InitShowIcons[i].transform.position.y < btnImage.transform.position.y + btnImage.rectTransform.sizeDelta.y / 2)
                {
                    InitShowIcons[i].gameObject.SetActive(false);
                    continue;
                }
                InitShowIcons[i].gameObject.SetActive(true);
            }

        }
        );
    }

    float heighttemp;
    /// <summary>
    /// Set by SetTaskRedpoint. While it is true, Show and Hide leave the red-point sprite in place.
    /// </summary>
    bool hadredpoint;
    public void Hide()
    {
        state_btn = STATE_NORMAL;
        if (!hadredpoint)
        {
            SetCloseBtnNormalState();
        }
        Vector2 startSize = backRectTransform.sizeDelta;
        heighttemp = startSize.y;
        // Same per-step height update and cover check as Show, tweening down to hideHeight so
        // lower icons switch off as the background shrinks.
        DOTween.To(() => heighttemp, x =>
        heighttemp = x,
        hideHeight, 0.3f)
        .OnUpdate(() =>
        {
            backRectTransform.sizeDelta = new Vector2(startSize.x, heighttemp);
            //高度每变化一次判断一次遮挡情况
            for (int i = 0; i < InitShowIcons.Count; i++)
            {
                //遮挡一半藏起来
                if (InitShowIcons[i].transform.position.y < btnImage.transform.position.y + btnImage.rectTransform.sizeDelta.y / 2)
                {
                    InitShowIcons[i].gameObject.SetActive(false);
                    continue;
                }
                InitShowIcons[i].gameObject.SetActive(true);
            }
        }
       );

    }

    public void SetCloseBtnNormalState()
    {
        btnImage.sprite = closeBtnSprites[0];
    }

    public void SetCloseBtnHadInfoState()
    {
        btnImage.sprite = closeBtnSprites[1];
    }

    public void SetCloseBtnCloseState()
    {
        btnImage.sprite = closeBtnSprites[2];
    }

    void ChangeBtnTextColor(GameObject go)
    {
        go.GetComponentInChildren<Text>().color = Color.white;
        go.transform.DOScale(new Vector3(1.06f, 1.06f, 0), 0.2f);
    }

    void ResetBtnTextColor(GameObject go)
    {
        go.GetComponentInChildren<Text>().color = new Color(250 / 255f, 229 / 255f, 179 / 255f, 255 / 255f);
        go.transform.DOScale(new Vector3(1, 1, 0), 0.2f);
    }

    /// <summary>
    /// The red point wins over open/closed: setting it shows the badge and sprite 1. Clearing it
    /// restores sprite 2 or 0 from state_btn, because Show and Hide skipped the sprite change while
    /// it was set.
    /// </summary>
    public void SetTaskRedpoint(bool enabled)
    {
        Btn_Task.transform.GetChild(1).gameObject.SetActive(enabled);
        //第二优先级  红点提示
        hadredpoint = enabled;
        if (enabled)
        {
            SetCloseBtnHadInfoState();
        }
        else if (state_btn == STATE_CLOSE)
        {
            SetCloseBtnCloseState();
        }
        else if (state_btn == STATE_NORMAL)
        {
            SetCloseBtnNormalState();
        }
    }

    public void Click_Nav()
    {
        UIManager.Instance.OpenUI("UI_BuildingNav");
    }

    public void Click_Task()
    {
        UIManager.Instance.ClickMainTaskPanel();
    }

    public void Click_Leaderboard()
    {
    }

    public void Click_Mail()
    {
        UIManager.Instance.OpenUI("UI_mail");
    }

    public void MailRedPointCallBack(int idx)
    {
        // Only an event value of 1 shows the mail badge; any other value hides it.
        Btn_mail.transform.GetChild(1).gameObject.SetActive(idx == 1);
    }

    public void Click_Friend()
    {
    }

    public void Click_Mall()
    {
        UIManager.Instance.OpenUI("UI_shop_item");
    }

    public void Click_Setting()
    {
        UIManager.Instance.OpenUI("UI_set");
    }

    public void Click_Activity()
    {
    }

}
