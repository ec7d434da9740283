/*
 * Loading overlay whose fill bar eases toward a count of finished loading steps. When the count
 * reaches the expected total, the overlay closes itself and then runs a finish callback. Callers
 * open it with ShowWindow and call UpdateWindow once per step. A random tip changes every three
 * seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_Loading : MonoBehaviour
{
    public const string UINAME = "UI_Loading";

    public Image ImageFill;
    public Text TextTip;
    public float speed = 3;

    float curCount = 0;//当前进度点
    float targetCount = 0;//进度目标点

    float MaxCount = 0;

    //回调
    public static UI_Loading Instance;
    Action Func;

    int state = 0;
    const int State_None = 0;
    const int State_Loading = 1;
    float changeTipTime = 0;

    public Text txtLoadingLabel;
    public Text txtHintTitle;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {

        this.txtLoadingLabel.text = TextConstant.common_loadinglabel;

    }

    public bool IsLoading()
    {
        return state == State_Loading;
    }

    public void ShowWindow(float max, Action FinshAction = null)
    {
        InitDate();
        Func = FinshAction;
        MaxCount = max;
        // Speed is at least 5 units per second and otherwise equals the total. For example, max 3
        // runs at 5 and max 20 at 20, so a fully reported load fills in about a second or less.
        speed = max < 5 ? 5 : max;
        state = State_Loading;
    }

    public void InitDate()
    {
        ImageFill.fillAmount = 0;
        curCount = 0;
        targetCount = 0;
        changeTipTime = 0;

        SetRandomTip();
    }

    private void SetRandomTip()
    {
        int length = GameConfig.loadingTipStr.Length;
        // Integer Random.Range excludes the upper bound, so any index in the tip array can be
        // picked.
        int index = UnityEngine.Random.Range(0, length);
        TextTip.text = GameConfig.loadingTipStr[index];
    }

    /// <summary>
    /// 实例化或加载资源加1
    /// </summary>
    public void UpdateWindow()
    {
        targetCount++;
    }

    // Update is called once per frame
    void Update()
    {
        // Tips rotate even while no load is running.
        changeTipTime += Time.deltaTime;
        if (changeTipTime > 3)
        {
            changeTipTime = 0;
            SetRandomTip();
        }
        switch (state)
        {
            case State_None:
                break;
            case State_Loading:
                // The window closes once curCount reaches MaxCount (a fill that lands exactly on it
                // would otherwise stall). UpdateWindow must therefore be called at least MaxCount times.
                if (curCount < targetCount)
                {
                    curCount += Time.deltaTime * speed;
                    ImageFill.fillAmount = curCount / MaxCount;
                }
                else if (curCount >= MaxCount)
                {
                    state = State_None;
                    CloseWindow();
                }
                break;
            default:
                break;
        }
    }

    public void CloseWindow()
    {
        // The callback runs only after the window has been closed.
        UIManager.Instance.CloseUI(UINAME);
        if (Func != null)
        {
            Func();
        }
    }
}
