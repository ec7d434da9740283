/*
 * Shows a button panel next to a building, with options to enter it, speed it up with the game
 * currency, or speed it up by watching an ad. The panel is shown and hidden through its
 * CanvasGroup, so the object stays active. Open stores the structure and the callbacks, places the
 * buttons at the building's screen position and starts a 10-second auto-close unless a guide is
 * running. Each button runs its action and then closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class UI_build_SpeedupAndEnter : MonoBehaviour
{
    public Button BtnEnterBuilding;
    public Button BtnSpeedUp;
    public Button BtnSpeedUp_Ads;
    public Button BtnClose;


    Action enterAction;
    Action speedUpAction;

    public CanvasGroup canvasGroup;
    public Transform btnsTran;

    Structure curStructure;
    int price;

    public static UI_build_SpeedupAndEnter Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // The panel starts invisible and does not block input until Open runs.
        Hide();
    }
    // Use this for initialization
    void Start()
    {
        BtnClose.onClick.AddListener(Close);
        BtnSpeedUp.onClick.AddListener(ClickSpeedUp);
        BtnEnterBuilding.onClick.AddListener(ClickEnter);
        BtnSpeedUp_Ads.onClick.AddListener(Click_AdsSpeedup);

        BtnEnterBuilding.GetComponentInChildren<Text>().text = TextConstant.speedupandenter_enter;
        BtnSpeedUp.GetComponentInChildren<Text>().text = TextConstant.speedupandenter_speeduptext;

        BtnSpeedUp_Ads.transform.GetChild(1).GetComponent<Text>().text = TextConstant.speedupandenter_adsspeeduptext;
    }
    public void Open(Structure _curStructure, int speedUpPrice, Action _enter, Action _speedup, Vector3 pos)
    {
        curStructure = _curStructure;

        // The ad button shows only when an ad is ready and this structure's ad speed-up count is
        // below the configured maximum.
        BtnSpeedUp_Ads.gameObject.SetActive(GameMain.Instance.IsAdsReady 
            &&curStructure.structureData.AdsCanSpeedupCreateAndUpgrade<GameConfig.AdsSpeedupUpgradeMaxcount);
		
        Show();
        enterAction = _enter;
        speedUpAction = _speedup;
        price = speedUpPrice;
        // Passing null for an action hides its button.
        BtnEnterBuilding.gameObject.SetActive(_enter != null);
        BtnSpeedUp.gameObject.SetActive(_speedup != null);
        SetSpeedUpPrice(speedUpPrice.ToString());
        // The building's world position is converted to screen space and the depth is dropped.
        Vector2 temp = Camera.main.WorldToScreenPoint(pos);
        btnsTran.position = temp;

        if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
            StartCoroutine("CloseUI");

    }

    IEnumerator CloseUI()
    {
        yield return new WaitForSeconds(10f);
        Close();

    }
    void ClickSpeedUp()
    {
        MtaForGame.TrackStructureUpgrade_Diamond(curStructure.structureData.GetBuildingTemplate().GetName(), curStructure.structureData.GetBuildingTemplate().Level, MtaForGame.SPEEDUPTYPE.DIAMOND, price);

        if (speedUpAction != null)
            speedUpAction();
        Close();
    }
    public void Click_AdsSpeedup()
    {
        // The limit is checked again here, in case the count changed while the panel was open.
        if (curStructure.structureData.AdsCanSpeedupCreateAndUpgrade < GameConfig.AdsSpeedupUpgradeMaxcount)
        {
            MtaForGame.TrackClickAdsButton(999);
            AdsSpeedupAction();
        }

        Close();
    }
    public void AdsSpeedupAction()
    {
        MtaForGame.TrackStructureUpgrade_Diamond(curStructure.structureData.GetBuildingTemplate().Name_InGameEn, curStructure.structureData.GetBuildingTemplate().Level, MtaForGame.SPEEDUPTYPE.ADS, 1);
        // SpeedupByAds is passed as the ad callback.
        GameMain.Instance.ShowAds(curStructure.SpeedupByAds, 999);
    }
    void ClickEnter()
    {
        if (enterAction != null)
            enterAction();
            
        Close();
    }

    void SetSpeedUpPrice(string price)
    {
        BtnSpeedUp.transform.GetChild(1).GetComponent<Text>().text = price;
    }

    public void Close()
    {
        Hide();
        StopCoroutine("CloseUI");
    }

    void OnDisable()
    {
        // Disabling the object also hides the panel and stops the auto-close timer.
        Close();
    }

    void Show()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }
    void Hide()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }
    }

    void Update()
    {
    }
}
