/*
 * A tappable floating box that, after gesture and state checks, shows a five-second salvage
 * progress HUD over itself and then hands the reward to PiaoFuXiangZiManager. OnTap starts the
 * timer and creates the HUD on first use, and each UpdateLoading call advances it. When the timer
 * expires, the box hides itself. GameDataManager.limitPiaofuwuCount rises by one per started
 * salvage, capped at three, and falls by one when a salvage completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PiaoFuXiangZi : MonoBehaviour, IControl  
{
    private Transform LoadingPre;
    private Transform selfTrans;
    private bool isUpdate;
    private Text time_Text;
    private Image Loading_image;

    /// <summary>
    /// Salvage duration in seconds; it drives the fill ratio and the start of the countdown text.
    /// </summary>
    private const int Loading_Time_Lmit = 5;


    /// <summary>
    /// currTime drives the fill and completion, while currTime2 counts one-second ticks for the
    /// text.
    /// </summary>
    private float currTime = 0, currTime2 = 0;
    private float textTime = 0;

    // Use this for initialization
    void Start()
    {
        selfTrans = transform;
    }

    #region IControl
    public void Detach()
    {
    }

    public void OnDoubleTap(TapGesture gesture)
    {

    }

    public void OnDrag(DragGesture gesture)
    {
    }

    public void OnLongPress(LongPressGesture gesture)
    {
    }

    public void OnPinch(PinchGesture gesture)
    {

    }

    public void OnTap(TapGesture gesture)
    {

        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            UIManager.Instance.ShowGuideComplateWarning();
            return;
        }

        if (GameMain.IsPointerOverUIObject(Input.GetTouch(0).position))
        {
            return;
        }

        if (GameMain.Instance.IsEditState || MapControl.Instance.IsMpaEdiorMode)
        {
            return;
        }

        if (!PiaoFuXiangZiManager.CheckIsCanGetReward())
            return;

        // A salvage already in progress ignores further taps.
        if (isUpdate)
            return;

        // The counter is a shared static on GameDataManager; once it reaches three, a tap shows a
        // warning instead of starting.
        if (GameDataManager.limitPiaofuwuCount < 3)
        {
            GameDataManager.limitPiaofuwuCount += 1;
        }
        else
        {
            UIManager.Instance.ShowTextRemind(string.Format(TextConstant.collectwarning, TextConstant.collecttypename[1]), 2);
            return;
        }

        if (LoadingPre == null)
        {
            CreatClickLoadingUI();
        }
        SetLoadingState(true);
    }
    #endregion

    /// <summary>
    /// Shows a hidden box again at a new position with the HUD hidden.
    /// </summary>
    public void ResetInit(Vector3 newPos)
    {
        gameObject.SetActive(true);
        transform.position = newPos;
        SetLoadingState(false);
    }

    public void OnInt(Vector3 newPos, Transform transParent)
    {
        transform.SetParent(transParent);
        transform.position = newPos;
        SetLoadingState(false);
    }

    public void CreatClickLoadingUI()
    {
        GameObject go = ResourcesManager.LoadUI("salvage_time");
        LoadingPre = Instantiate(go).transform;
        LoadingPre.SetParent(UIManager.Instance.HudParent);
        time_Text = LoadingPre.GetChild(3).GetComponent<Text>();
        Loading_image = LoadingPre.GetChild(2).GetComponent<Image>();
        LoadingPre.GetChild(4).GetComponent<Text>().text = TextConstant.Salvaging;
    }


    private void SetLoadingState(bool _state)
    {
        // Does nothing until the HUD exists, so ResetInit and OnInt before the first tap only move
        // the box.
        if (LoadingPre != null)
        {
            LoadingPre.gameObject.SetActive(_state);
            isUpdate = _state;
            textTime = Loading_Time_Lmit;
            // With the limit of 5 the text reads 00:05; the "00:0" prefix suits single-digit
            // values.
            time_Text.text = "00:0" + textTime;
        }
    }

   

    public void UpdateLoading()
    {
        if (isUpdate)
        {
            // Keeps the HUD over the box by projecting its world position through the main camera.
            LoadingPre.position = Camera.main.WorldToScreenPoint(selfTrans.position);
            currTime += Time.deltaTime; currTime2 += Time.deltaTime;
            // E.g. 2.5 seconds in gives a fill of 0.5.
            Loading_image.fillAmount = currTime / Loading_Time_Lmit;
            if (currTime2 > 1.0f)
            {
                currTime2 = 0;
                textTime -= 1;
                time_Text.text = "00:0" + textTime;
            }

            // On completion the box hides, the manager is notified, and the shared counter drops
            // by one.
            if (currTime > Loading_Time_Lmit)
            {
                currTime = 0;
                textTime = Loading_Time_Lmit;

                SetLoadingState(false);
                gameObject.SetActive(false);
                PiaoFuXiangZiManager.OnClickBox();

                if (GameDataManager.limitPiaofuwuCount > 0)
                {
                    GameDataManager.limitPiaofuwuCount -= 1;
                }
            }
        }
    }

}
