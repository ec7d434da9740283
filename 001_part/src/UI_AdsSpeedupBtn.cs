/*
 * Plays a rewarded ad for one structure type and, when the ad callback fires, starts that type's
 * production buff unless one is already running. If no ad is ready, a short remind is shown
 * instead.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_AdsSpeedupBtn : MonoBehaviour
{
    public const string UINAME = "UI_AdsSpeedupBtn";
    public Button BtnSpeedup;
    [HideInInspector]
    public int structureType = -1;
    public Structure curStructure;

    public CanvasGroup bodyCanvas;

    // Start is called before the first frame update
    void Start()
    {
        BtnSpeedup.onClick.AddListener(ClickSpeedUp);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickSpeedUp()
    {
        if (GameMain.Instance.IsAdsReady == true)
        {
            MtaForGame.TrackClickAdsButton(structureType);
            GameMain.Instance.ShowAds(AdsCallback, structureType);
        }
        else
        {
            UIManager.Instance.ShowRemind("广告准备中，请稍后再试！");
        }
    }

    public void AdsCallback()
    {
        // A running buff is not restarted.
        if (GameMain.player.IsProduceBuffRun(structureType))
        {
            return;
        }
        GameMain.player.StartProduceBuff(structureType);
        Debug.Log("start produce buff ok--------------------------------------");
    }

    public void SetBodyEnabled(bool enabled)
    {
        // Hides the button through its CanvasGroup while the object stays active.
        bodyCanvas.alpha = enabled ? 1 : 0;
        bodyCanvas.interactable = enabled;
        bodyCanvas.blocksRaycasts = enabled;
    }
}
