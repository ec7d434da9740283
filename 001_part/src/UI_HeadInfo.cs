/*
 * Head panel showing the player's avatar, the prosperity bar and an ad-reward button. A prosperity
 * update animates the number, fills the bar toward the next town-hall level's requirement, slides
 * the gift icon along the bar and reports progress to QuestionManager. The ad button blinks once
 * EventCenter reports a loaded ad, asks for confirmation on click, and shows a reward hint when
 * the ad-closed event arrives. Both listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI_HeadInfo : MonoBehaviour
{
    public static UI_HeadInfo Instance;

    public GameObject dayFlag;
    public GameObject waterPointer;
    public GameObject steamPointer;
    public GameObject ProsperityPanel;
    public GameObject ProsperityChangeArrow;
    public Text prosperityValue;
    public Image prosperityProgress;
    public int lastProsperityValue;
    public GameObject goSteamPanel;        //蒸汽
    public GameObject goWaterPanel;          //活跃度

    public Image headImg;

    /// <summary>
    /// Created once in Awake with auto-kill off, so each prosperity change can append its own
    /// counter tween. mOldScore holds the value the next counter starts from.
    /// </summary>
    Sequence mScoreSequence;
    int mOldScore;

    public Button btnGotoCenterUpgrade;


    public Button BtnHead;
    public Button btnSteam;
    public Button btnWater;

    public GameObject goPropGift;
    public Animator propGiftAnimator;
    public Button btnPropGift;

    private const string PROPGIFTANIM_OPEN = "prosperity_open";
    private const string PROPGIFTANIM_NORMAL = "prosperity_normal";
    public Sprite[] adsStateSprite;

    /// <summary>
    /// The gift icon's local position captured in Awake, used as the base offset when
    /// SetPrpsperityValue slides the icon along the bar.
    /// </summary>
    private Vector3 giftPos;
    /// <summary>
    /// Looping blink on the ad button. It is killed when the button is clicked or an ad closes.
    /// </summary>
    private Tweener tweener;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        ProsperityChangeArrow.SetActive(false);
        mScoreSequence = DOTween.Sequence();
        mScoreSequence.SetAutoKill(false);

        BtnHead.onClick.AddListener(Click_Head);

        btnGotoCenterUpgrade.onClick.AddListener(() => { ClickOpenCenterUpgradeUI(); });

        btnWater.onClick.AddListener(() => {
            UIManager.Instance.OpenUI("UI_build_townhall");
        });
        btnSteam.onClick.AddListener(() => {
            UIManager.Instance.OpenUI("UI_build_townhall");
        });
        giftPos = goPropGift.transform.localPosition;
    }


    // Use this for initialization
    void Start()
    {
        SetPointer();
        CheckCurrentHead();
        var dayButton = dayFlag.GetComponent<Button>();
        if (GameConfig.ShowAds)
        {
            dayButton.image.sprite = adsStateSprite[0];
            dayButton.onClick.AddListener(ClickAdsReward);
        }

        dayFlag.GetComponent<Button>().image.sprite = adsStateSprite[0];

        btnPropGift.onClick.AddListener(ClickPropGift);


        EventCenter.AddListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
    }

    void ClickAdsReward()
    {
        // Cap and tiers depend on adsGetDiamonCount. A count of 0–4 offers AdsRewardDiamondCount
        // with item 270's name, and 5–9 offers that amount times 600 with item 269's name. A count
        // of 10 or more only shows a reminder. For example, a count of 6 picks the second tier.
        if (GameMain.player.adsGetDiamonCount >= 10)
        {
            UIManager.Instance.ShowRemind(TextConstant.TodayPiaoFuWuBoxGetCount);
            return;
        }
        if (GameConfig.ShowAds)
        {
            if (!GameMain.Instance.IsAdsReady)
            {
                UIManager.Instance.ShowRemind(TextConstant.adsnotreadyhint);
                return;
            }
            int diamond = 0;
            string goodName = "";
            if (GameMain.player.adsGetDiamonCount < 5)
            {
                diamond = GameConfig.AdsRewardDiamondCount;
                goodName = ItemTemplateManager.GetGameItemTemplate(270).name;
            }
            else if (GameMain.player.adsGetDiamonCount < 10)
            {
                diamond = GameConfig.AdsRewardDiamondCount * 600;
                goodName = ItemTemplateManager.GetGameItemTemplate(269).name;
            }
            string content = string.Format(TextConstant.adsgetdiamondandcoinhint, diamond,goodName);
            // Nothing plays until the player confirms. The confirm callback starts the ad with
            // 1099, the same value that RewardAdsClose checks for.
            UI_build_hh_submenu_warm.Instance.Init(() =>
            {
                GameMain.Instance.ShowAds(RewardedAds, 1099);
                MtaForGame.TrackClickAdsButton(1099);
            }, null, TextConstant.commonTip, content);
            // The blink stops and the sprite resets as soon as the dialog opens, whether or not
            // the ad is then watched.
            if (tweener != null)
            {
                tweener.Kill();
            }
            dayFlag.GetComponent<Button>().image.sprite = adsStateSprite[0];

        }

    }

    void RewardAdsLoaded(int tmp)
    {
        if (GameMain.player == null)
        {
            return;
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>UI_HeadInfo RewardAdsLoaded:"+GameMain.player.adsGetDiamonCount);
        if (GameMain.player.adsGetDiamonCount >= 10)
        {
            return;
        }
        // Below the cap, this switches to sprite 1 and starts an endless 0.5-second alpha tween
        // from 0.8 to 1 on a copied colour, writing the colour back to the Image on each update.
        var img = dayFlag.GetComponent<Image>();
        img.sprite = adsStateSprite[1];
        Color temColor = img.color;
        temColor.a = 0.8f;
        tweener = DOTween.ToAlpha(() => temColor, x => temColor = x, 1f, 0.5f);
        tweener.onUpdate = () =>
        {
            dayFlag.GetComponent<Image>().color = temColor;
        };
        tweener.SetLoops(-1);
    }

    private void RewardedAds() { }

    private void RewardAdsClose(int tmp=0)
    {
        if(tweener != null)
        {
            tweener.Kill();
        }
        // Only a close event carrying 1099 produces a hint. With a count of 5 or more, the hint
        // reports the multiplied amount with item 269's name instead of diamonds.
        if (tmp == 1099)
        {
            string content = TextConstant.common_hint_gettitle + " " + GameConfig.AdsRewardDiamondCount + " " + TextConstant.common_hint_diamond;
            if(GameMain.player.adsGetDiamonCount >= 5)
            {
                var itemTemplate = ItemTemplateManager.GetGameItemTemplate(269);
                content = TextConstant.common_hint_gettitle + " " + GameConfig.AdsRewardDiamondCount * 600 + " " + itemTemplate.name;
            }
            UI_hint_common.Instance.Show(
                content
                );

        }
    }

    public void ClickOpenCenterUpgradeUI()
    {
        // At the town hall's level limit, a reminder is shown and the upgrade screen is not
        // opened.
        if (GameDataManager.GetTownHall().IsLimitLevel())
        {
            UIManager.Instance.ShowTextRemind(TextConstant.townhallfulllevel,1);
            return;
        }
        UIManager.Instance.OpenUI("UI_build_hh_update");
        UI_build_hh_update.Instance.Init(GameDataManager.GetTownHall().structureData);
    }

    public void CheckCurrentHead()
    {
        if(GameMain.player == null)
        {
            return;
        }
        // If the icon fails to load, the current head sprite is kept.
        Sprite pTempSprite = ResourcesManager.LoadIconSprite(GameMain.player.playerHeadIcon);
        if (pTempSprite != null)
        {
            SetPlayerHead(pTempSprite);
        }
    }

    // Update is called once per frame
    void Update()
    {




    }

    public void ClickPropGift()
    {
        if (GameMain.player == null) return;
        // When the gift cannot be claimed yet, the next gift's description and coin price are
        // shown instead. An index of -1 also ends the click without opening the award screen.
        if (!GameMain.player.CanGetPropGift())
        {
            var templet = ItemTemplateManager.GetGameItemTemplate(GameMain.player.GetNextGiftItemId());
            string content = templet.description + " " + templet.price_Coin;
            UIManager.Instance.ShowTextRemind(content, 1);
            return;
        }
        int index = GameMain.player.GetLastGiftItemIndex();
        if (index == -1) return;
        UIManager.Instance.OpenUI("UI_prosperity_award");
        UI_prosperity_award.Instance.Init(index);
    }

    public void SetFlagState(bool isUp)
    {
        ProsperityChangeArrow.SetActive(isUp);
    }

    public void HideFlag()
    {
        ProsperityChangeArrow.SetActive(false);
    }

    public void Click_Head()
    {
        UIManager.Instance.OpenUI("UI_build_townhall_head");
        UI_build_townhall_head.Instance.Init(SetPlayerHead);
    }

    public void SetPlayerHead(Sprite HeadIcon)
    {
        headImg.sprite = HeadIcon;
    }

    public void SetPrpsperityValue(int newValue)
    {
        int value = newValue;
        // Each call appends a 0.4-second count from the previous value to the new one, floored to
        // whole numbers, then stores the new value as the next start.
        mScoreSequence.Append(DOTween.To(x =>
        {
            double dValue = System.Math.Floor(x);
            prosperityValue.text = dValue+"";
        }, mOldScore, value, 0.4f));
        mOldScore = value;
        prosperityValue.text = newValue.ToString();
        lastProsperityValue = newValue;
        // A nextLevelId of -1 means there is no next level: the arrow is hidden and the bar and
        // gift icon are left as they were.
        int nextLevelId = GameDataManager.GetTownHall().structureData.GetBuildingTemplate().nextLevelId;
        if (nextLevelId != -1)
        {
            //到达下一级繁荣度，改为非强制
            int maxValue = StructureTemplateManager.GetBuildingData(nextLevelId).needProsperity;
            SetFlagState(newValue >= maxValue);
            //显示到达下等级的需要值
            float percent = (float)newValue / maxValue;
            if (percent >= 1)
            {
                percent = 1;
            }
            prosperityProgress.fillAmount = percent;
            float transX = prosperityProgress.transform.localPosition.x;
            float lengthX = prosperityProgress.GetComponent<RectTransform>().sizeDelta.x;
            goPropGift.transform.localPosition = new Vector3(giftPos.x+transX + lengthX * percent, giftPos.y, 0);
        }
        else
        {
            SetFlagState(false);
        }

        //检查属性礼包
        if (GameMain.player != null)
        {
            //检查礼包是否全部领取
            if (GameMain.player.IsAllPropGiftGet())
            {
                // Quest progress is still reported before returning.
                goPropGift.SetActive(false);
                MonoSingletion<QuestionManager>.Instance.AddProsperty(newValue);
                return;
            }
            else
            {
                // Gift state is refreshed on the player before the animator reads it.
                GameMain.player.CheckPropGiftState();
                CheckPropGiftUIState();
            }
        }
        MonoSingletion<QuestionManager>.Instance.AddProsperty(newValue);
    }

    public void CheckPropGiftUIState()//显示状态
    {
        // Skipped while the animator's object is inactive. CrossFade with zero duration jumps
        // straight to the open or normal state. Needs GameMain.player to be set.
        if (!propGiftAnimator.gameObject.activeSelf) return;
        if (GameMain.player.CanGetPropGift())
        {
            propGiftAnimator.CrossFade(PROPGIFTANIM_OPEN, 0);
        }
        else
        {
            propGiftAnimator.CrossFade(PROPGIFTANIM_NORMAL, 0);
        }
    }

    public void RefreshProsperity()
    {
        int increase = GameDataManager.ProsperityValue;
        SetPrpsperityValue(increase);
    }

    public void Click_Prosperity()
    {
        // Toggles the panel between 0 and 90 degrees about z over half a second, choosing by
        // whether its current z angle is exactly 0.
        if (ProsperityPanel.transform.localEulerAngles.z == 0)
        {
            ProsperityPanel.transform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f, RotateMode.FastBeyond360);
        }
        else
        {
            ProsperityPanel.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.FastBeyond360);
        }
    }

    public void SetWaterMeter()
    {
        Text text = goWaterPanel.GetComponent<Text>();
        // The shown number comes from the player, while the pointer gets a random fraction between
        // 0.9 and 1.0. The value is also sent to QuestionManager.
        int score = GameMain.player.WaterValue();
        text.text = score.ToString();
        float percent = UnityEngine.Random.Range(0.9f, 1.0f);
        SetWaterPointer(percent);
        MonoSingletion<QuestionManager>.Instance.AddWaterValue(score);
    }

    public void SetSteamMeter()
    {
        Text text = goSteamPanel.GetComponent<Text>();
        int score = GameMain.player.SteamValue();
        text.text = score.ToString();
        float percent = UnityEngine.Random.Range(0.9f, 1.0f);
        SetSteamPointer(percent);
        MonoSingletion<QuestionManager>.Instance.AddSteamValue(score);
    }

    public void SetSteamPointer(float percent)
    {
    }


    public void SetWaterPointer(float percent)
    {
    }
    float pointerRange = 147;

    [ContextMenu("测试指针")]
    public void SetPointer()
    {
        SetValue();
        // Shakes lasting 36000 seconds, with strength 20, vibrato 1 and randomness 20, keep both
        // pointers wobbling. The ContextMenu entry lets this run from the inspector.
        waterPointer.transform.DOShakeRotation(36000, 20, 1, 20);
        steamPointer.transform.DOShakeRotation(36000, 20, 1, 20);

    }

    private void SetValue()
    {
        float steamPercent = Random.Range(0.5f, 1.0f);
        float waterPercent = Random.Range(0.5f, 1.0f);
        SetWaterPointer(steamPercent);
        SetSteamPointer(waterPercent);
    }

    public void Click_OpenCoinsPanel()
    {
        Debug.Log(">>>>>>>>>>>:　Click_OpenCoinsPanel");
    }

    public void Click_OpenRMBPanel()
    {
        Debug.Log(">>>>>>>>>>>:　Click_OpenRMBPanel");
    }

    public void SetDay()
    {
        // The ad-reward button can be pressed only in daytime; SetNight disables it.
        dayFlag.GetComponent<Button>().interactable = true;
    }

    public void SetNight()
    {
        dayFlag.GetComponent<Button>().interactable = false;
    }

}
