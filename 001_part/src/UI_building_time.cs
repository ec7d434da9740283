/*
 * Drives a countdown widget that shows a name, the remaining time as hh:mm:ss and a bar that fills
 * as the time runs down. SetBodyEnabled hides the body through its CanvasGroup, while SetEnabled
 * deactivates the three elements.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_building_time : MonoBehaviour
{
    public const string UINAME = "UI_building_time";

    public Text text_time;
    public Text text_name;
    public Image img_progressBar;
    public GameObject bodyGo; 
    private CanvasGroup bodyCanvas;     

    void Start()
    {
        img_progressBar.fillAmount = 0;
        // SetBodyEnabled uses this CanvasGroup, so it must not be called before Start has run.
        this.bodyCanvas = this.bodyGo.GetComponent<CanvasGroup>();
    }

    public void SetBodyEnabled(bool enabled)
    {
        this.bodyCanvas.alpha = enabled ? 1 : 0;
        this.bodyCanvas.interactable = enabled;
        this.bodyCanvas.blocksRaycasts = enabled;
    }


    public void SetEnabled(bool enabled)
    {        
        text_time.gameObject.SetActive(enabled);
        text_name.gameObject.SetActive(enabled);
        img_progressBar.gameObject.SetActive(enabled);        
    }

    public void Init(string _name)
    {
        img_progressBar.fillAmount = 0;
        this.text_name.text = _name;
    }

    public void UpdateUI(int _time, int _maxTime)
    {
        // For example, 3725 seconds gives 1, 2 and 5, shown as 01:02:05. Hours are not wrapped at
        // 24.
        int hour = _time / 3600;
        int minute = _time % 3600 / 60;
        int second = _time % 60;
        text_time.text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, minute, second);
        // The fill is the elapsed fraction: with _maxTime 7200 and _time 1800 it is 0.75.
        img_progressBar.fillAmount = (float)(_maxTime - _time) / (float)_maxTime;
    }

    void Update()
    {        
    }
}
