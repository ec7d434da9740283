/*
 * Drives the tavern panel, which lists offered heroes from the tavern's Jiuguan data with icon,
 * quality, stars, class, strength and price, and runs a refresh countdown. Init must be called
 * with the tavern structure before Start runs, because Start reads tavern.structureData and Update
 * reads jiuguan every frame. Buying a hero charges gold coins (free during the guide), removes the
 * hero from the tavern data, gives it a new instance id and adds it to ActorsManager. Refreshing
 * charges by the data's RefreshItemId: coins, diamonds, or free when that id is -1. A confirmation
 * can come first when a hero above quality 3 is on offer. The refresh then rerolls the heroes,
 * counts the refresh and saves player data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_build_tavern : UIBase
{
    /// <summary>
    /// Only the first instance to wake claims this slot.
    /// </summary>
    public static UI_build_tavern Instance;

    public const string UINAME = "UI_build_tavern";
    public Button Btn_Help;

    public Button Btn_Upgrade;

    public Button Btn_Close;

    public Button Btn_Refresh;

    public Text text_level;

    public Text text_timer;

    public GameObject point;

    public GameObject remind;


    public Text text_hint;

    public GameObject gridParent;

    public GameObject GoHelp;
    public GameObject GoHeroInfo;
    public Button BtnCloseHeroInfo;
    public Button BtnCloseHelp;

    public Structure tavern;
    /// <summary>
    /// Same object as tavern, cast in Init; all hero and refresh data is read through it.
    /// </summary>
    private Jiuguan jiuguan;

    /// <summary>
    /// Each slot's children by index are: 0/0 icon, 1 quality, 2 stars, 3/0 person type, 4/0 class,
    /// 5/0 strength, 6 name, 7 buy button with its price at 7/1. SetHeroInfos renames each slot to
    /// its hero's instanceId, and Click_BuyHero reads that name back.
    /// </summary>
    public GameObject[] heroItems;

    public Text txtProsp;

    public Text txtHelpTitle;
    public Text txtHelpContent;
    public Text txt_BtnOk_Help;

    public Button btnAdsRefresh;

    public Text txtTitle;
    public Text txtRefreshFree;
    public Text txtRefreshPay;
    public Text txtRefreshTimeLabel;
    public Text txtGetheroTitle;
    public Text txtGetheroBtnText;

    /// <summary>
    /// Fills one slot from the hero with the given instance id. The price comes from the tavern
    /// config for the current level, indexed by the hero's quality; for example, quality 2 shows
    /// config.price[2].
    /// </summary>
    public void InitHeroItem(GameObject item, int itemIndex, int instanceId)
    {
        HeroData hd = jiuguan.jiuguanData.GetHeroData(instanceId);

        Image iconImg = item.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        Sprite sp = ResourcesManager.LoadIconSprite(hd.icon);
        if (sp != null)
            iconImg.sprite = sp;

        Transform qulitiy = item.transform.GetChild(1);
        int qu = hd.quality;
        SetQuality(qulitiy, qu);

        Transform stars = item.transform.GetChild(2);
        int s = hd.stars;
        SetStars(stars, s);

		// personType and clazz are used directly as indexes into the text arrays.
		item.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = TextConstant.personTypes[hd.personType];
		item.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = TextConstant.ClazzDesc[hd.clazz];
		SetText(item.transform,4, TextConstant.tavern_heroclazz);
		item.transform.GetChild(5).GetChild(0).GetComponent<Text>().text = hd.strength.ToString();
         

        Text heroname = item.transform.GetChild(6).GetComponent<Text>();
        // QualityColor[qu] is a format string that wraps the hero name as {0} in that quality's
        // colour.
        heroname.text = string.Format(GameConfig.QualityColor[qu], hd.name);

        Color c;
        // The outline colour is parsed from the HTML colour string for the same quality.
        ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[qu], out c);
        heroname.GetComponent<Outline>().effectColor = c;

        Text price = item.transform.GetChild(7).GetChild(1).GetComponent<Text>();
        TavernQualityOpenInfo config = TemplateDataManager.tavernConfig.GetConfig(tavern.structureData.level);
        int cost = hd.quality;
        price.text = config.price[cost].ToString();
    }

    /// <summary>
    /// Only changes how the button looks; Click_Upgrade checks the level limit again on its own.
    /// </summary>
    public void CheckUpgradeBtnState()
    {
        if (tavern.IsLimitLevel())
        {
            UIManager.Instance.SetImageGray(Btn_Upgrade.image);
        }
        else
        {
            UIManager.Instance.SetImageNormal(Btn_Upgrade.image);
        }
    }

    /// <summary>
    /// tavern must be assigned before CheckUpgradeBtnState and the Jiuguan cast. During the guide
    /// the heroes are always rerolled; otherwise they are rolled only when the list is empty.
    /// </summary>
    public void Init(Structure tavern)
    {
        this.tavern = tavern;

        CheckUpgradeBtnState();

        jiuguan = (Jiuguan)tavern;

        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            jiuguan.RandomHeros();
        }else
        {
            if (jiuguan.jiuguanData.heros.Count == 0)
            {
                jiuguan.RandomHeros();
            }
        }
        txtProsp.text = "+" + jiuguan.structureData.GetBuildingTemplate().addProsperity.ToString();
        text_level.text = jiuguan.structureData.GetBuildingTemplate().Level.ToString();
        CheckRefreshButtonState();

        // Shows the countdown once here; Update keeps it current after that.
        SetText(text_timer, GetTime(jiuguan.jiuguanData.currentTime));

        SetHeroInfos();

        // Turns the dial by 359 degrees over a tween lasting RefreshInterval(). It is started once
        // for each Init call.
        point.transform.DOLocalAxisRotate(new Vector3(0, 0, -359), jiuguan.jiuguanData.RefreshInterval());


    }

    /// <summary>
    /// Slots past the number of offered heroes are hidden. For example, with 3 slots and 2 heroes,
    /// slot 2 is deactivated.
    /// </summary>
    public void SetHeroInfos()
    {
        for (int i = 0; i < heroItems.Length; i++)
        {
            GameObject obj = heroItems[i];
            if (i < jiuguan.jiuguanData.HeroDatas.Count)
            {
                obj.SetActive(true);
                HeroData hd = jiuguan.jiuguanData.HeroDatas[i];
                obj.name = hd.instanceId.ToString();
                int insId = hd.instanceId;
                obj.transform.localScale = Vector3.one;
                InitHeroItem(obj,i,insId);
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Its length of 3 drives the loop in Start, so heroItems needs at least 3 entries.
    /// </summary>
    private Button[] buyHeroBtns = new Button[3];

    void refreshTimer()
    {
      SetText (text_timer, GetTime (jiuguan.jiuguanData.currentTime)); 
    }

    void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
       

    }
		
	// Use this for initialization
	void Start () 
	{
		Btn_Help.onClick.AddListener(Click_Help);
		BtnCloseHelp.onClick.AddListener(ClickCloseHelp);
		BtnCloseHeroInfo.onClick.AddListener(ClickCloseHeroInfo);

		this.GoHelp.SetActive(false);
		this.GoHeroInfo.SetActive(false);

        this.remind.SetActive(false);

        Btn_Close.onClick.AddListener(Click_Close);
        Btn_Refresh.onClick.AddListener(Click_Refresh);
		btnClose_Back.onClick.AddListener(Click_Close);
        Btn_Upgrade.onClick.AddListener(Click_Upgrade);

        btnAdsRefresh.onClick.AddListener(Click_AdsRefresh);
        CheckAdsRefreshBtnState();

		for (int i = 0; i < buyHeroBtns.Length; i++)
        {
            GameObject obj = heroItems[i];
            Button btn = obj.transform.GetChild(7).GetComponent<Button>();
            buyHeroBtns[i] = btn;
            // obj is declared inside the loop body, so each lambda captures its own slot.
            btn.onClick.AddListener(() => { Click_BuyHero(obj); });
        }

		// Reads the tavern set by Init, which is why Init must run before this Start. The hint
		// names the highest quality the current level can offer.
		TavernQualityOpenInfo config = TemplateDataManager.tavernConfig.GetConfig(this.tavern.structureData.level);
		string str = TextConstant.qualityColorDesc [config.qualityMax];
		str = string.Format (GameConfig.QualityColor[config.qualityMax],str);
		text_hint.text = string.Format(TextConstant.tavern_upgradeint, str);

		this.txtTitle.text = TextConstant.tavern_title;
		this.txtRefreshFree.text = TextConstant.tavern_refreshfreetext;
		this.txtRefreshPay.text = TextConstant.tavern_refreshpaytext;
		this.txtRefreshTimeLabel.text = TextConstant.tavern_refreshtimelabel;
		this.txtGetheroTitle.text = TextConstant.tavern_getuititle;
		this.txtGetheroBtnText.text = TextConstant.commonbtn_ok;
	}

	/// <summary>
	/// Rewrites the countdown text every frame from jiuguanData.currentTime.
	/// </summary>
	void Update()
	{
		refreshTimer();
	}


	public void SetHelpInfo()
	{
		this.GoHelp.transform.GetChild (0).GetChild (4).GetComponentInChildren<Text> ();
	}


	/// <summary>
	/// Fills the "hero obtained" panel. Returns without change if the id is no longer in the tavern
	/// data. Shows the first s star children and hides the rest.
	/// </summary>
	public void SetHeroGetPanel(int insId)
	{
		HeroData hd = jiuguan.jiuguanData.GetHeroData(insId);
		if (hd == null) {
			return;
		}
		Image iconImg = this.GoHeroInfo.transform.GetChild (6).GetChild (0).GetComponent<Image> ();
		Sprite sp = ResourcesManager.LoadIconSprite (hd.icon);
		if(sp != null)
			iconImg.sprite = sp;
		
		Transform qulitiy = this.GoHeroInfo.transform.GetChild (7);
		int qu = hd.quality;
		SetQuality (qulitiy, qu);

		Transform stars = this.GoHeroInfo.transform.GetChild (8);
		int s = hd.stars;
		// Unlike SetStars, the stars here are toggled inline on GoHeroInfo child 8.
		for (int i = 0; i < stars.childCount; i++) {
			stars.GetChild (i).gameObject.SetActive (i < s);
		}

		string str = string.Format (GameConfig.QualityColor[qu], hd.name);
		SetText (this.GoHeroInfo.transform, 9, string.Format (TextConstant.GetHeroHint, str));
	}

    /// <summary>
    /// The instance id comes from the slot's name. Outside the guide the price must fit in
    /// goldCoin; for example, price 500 with 400 coins shows a reminder and returns with nothing
    /// changed. During the guide the hero is given free.
    /// </summary>
    private void Click_BuyHero(GameObject item)
    {
        int insId = int.Parse(item.name);
        HeroData hd = jiuguan.jiuguanData.GetHeroData(insId);
        if (hd == null)
        {
            return;
        }
        int quality = hd.GetRolePropertyTemplate().quality;
        int tavernLevel = tavern.structureData.GetBuildingTemplate().Level;
		TavernQualityOpenInfo config = TemplateDataManager.tavernConfig.GetConfig(tavern.structureData.level);
        int cost = quality;
        int price = config.price[cost];
        if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
        {
            if (price > GameMain.player.goldCoin)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
                return;
            }
            GameMain.player.DelGoldCoin(price);
            MtaForGame.TrackCoinsPrice("BuyHero", price);
        }

        // The panel is filled before RemoveHero, because SetHeroGetPanel looks the hero up in the
        // tavern data.
        SetHeroGetPanel(insId);
        GoHeroInfo.SetActive(true);

        if (hd != null)
        {
            jiuguan.jiuguanData.RemoveHero(hd.instanceId);
            // The hero gets a fresh id from ActorsManager before being added to the owned heroes;
            // the slot is then hidden.
            hd.instanceId = ActorsManager.GetHeroNewInstanceId();
            ActorsManager.AddHero(hd);

            item.gameObject.SetActive(false);
        }
        MtaForGame.TrackHeroSkills(hd.quality, hd.skill1);
        MtaForGame.TrackHeroSkills(hd.quality, hd.skill2);
    }

    public void Click_Help()
    {
        if(txtHelpTitle)
        {
            txtHelpTitle.text = TextConstant.tavern_helptitle;
        }
        if(txtHelpContent)
        {
            SetText(txtHelpContent, TextConstant.tavern_helpcontent);
        }
        if(txt_BtnOk_Help)
        {
            txt_BtnOk_Help.text = TextConstant.commonbtn_ok;
        }
        GoHelp.SetActive(true);
    }

    /// <summary>
    /// Refuses during the guide, while the tavern is mid-upgrade, or at the level limit, in that
    /// order. It relies on OpenUI making UI_build_hh_update.Instance available before Init is
    /// called on it.
    /// </summary>
    public void Click_Upgrade()
	{
       
		if(UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
		{
            UIManager.Instance.ShowGuideComplateWarning();
			return;
		}

		if(tavern.IsUpgradingAnimState())
		{
            UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
			return;
		}

		if(tavern.IsLimitLevel())
		{
            UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
			return;
		}

        UIManager.Instance.OpenUI("UI_build_hh_update");

		UI_build_hh_update.Instance.Init(tavern.structureData);
	}

	public void Click_Close()
	{
        UIManager.Instance.CloseUI(UINAME);
	}

	/// <summary>
	/// Returns true when any offered hero's template quality is above 3. A missing or empty list
	/// gives false. Click_Refresh uses this to ask for confirmation before rerolling.
	/// </summary>
	private bool IsHavePurpleHero()
	{
		bool ret = false;
		if(jiuguan == null || jiuguan.jiuguanData == null || jiuguan.jiuguanData.heros == null || jiuguan.jiuguanData.heros.Count == 0)
		{
			return ret;
		}
		for(int i = 0; i < jiuguan.jiuguanData.heros.Count; i++)
		{
			HeroData hd = jiuguan.jiuguanData.heros[i];
			if(hd != null && hd.GetRolePropertyTemplate().quality > 3)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

    /// <summary>
    /// Allowed while AdsRefreshTavernCount is 2 or less and an ad is ready. RandomHerosCache is
    /// called before ShowAds, which receives no callback.
    /// </summary>
    public void Click_AdsRefresh()
    {
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            UIManager.Instance.ShowGuideComplateWarning();
            return;
        }
        if(LocalDataManager.AdsRefreshTavernCount > 2)
        {
            return;
        }

        if (!GameMain.Instance.IsAdsReady)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.adsnotreadyhint, 1);
            return;
        }

        jiuguan.RandomHerosCache();

        GameMain.Instance.ShowAds(null, 2020);
    }

    /// <summary>
    /// Only grays the button and its icon child once the count passes 2; nothing here sets them
    /// back to normal.
    /// </summary>
    public void CheckAdsRefreshBtnState()
    {
        if (LocalDataManager.AdsRefreshTavernCount > 2)
        {
            Image btnImg = btnAdsRefresh.GetComponent<Image>();
            Image img = btnAdsRefresh.transform.GetChild(1).GetComponent<Image>();
            UIManager.Instance.SetImageGray(btnImg);
            UIManager.Instance.SetImageGray(img);
        }
    }

  
    /// <summary>
    /// Does nothing unless CanRefresh. At refreshCount 0 it goes straight to RefreshOK. After that,
    /// 269 may ask for confirmation first; 270 checks diamonds with HadEnoughDiamond before that;
    /// and -1 refreshes without cost.
    /// </summary>
    public void Click_Refresh()
    {
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            UIManager.Instance.ShowGuideComplateWarning();
            return;
        }

        if(jiuguan.CanRefresh())
		{


            if (jiuguan.jiuguanData.refreshCount > 0)
            {
                int refreshItemId = jiuguan.jiuguanData.RefreshItemId;
               
                if (refreshItemId == 269)
                {
                    if (IsHavePurpleHero())
                    {
                        // The confirmation dialog calls RefreshOK if accepted. Returning here
                        // skips CheckRefreshButtonState, but RefreshOK calls it itself.
                        UI_build_hh_submenu_warm.Instance.Init(RefreshOK, null, TextConstant.tavern_warningtitle, TextConstant.tavern_warningcontent);
                        return;
                    }
                    else
                    {
                        RefreshOK();
                    }
                }
                else if (refreshItemId == 270)
                {
                    int refreshCost = jiuguan.jiuguanData.GetRefreshPrice;
                    if (!GameMain.player.HadEnoughDiamond(refreshCost))
                    {
                        return;
                    }
                    if (IsHavePurpleHero())
                    {
                        UI_build_hh_submenu_warm.Instance.Init(RefreshOK, null, TextConstant.tavern_warningtitle, TextConstant.tavern_warningcontent);
                        return;
                    }
                    else
                    {
                        hadDel = false;
                        RefreshOK();
                    }
                }
                else if(refreshItemId == -1)
                {
                    RefreshOK();
                }
            }
            else
            {
                RefreshOK();
            }
           
            CheckRefreshButtonState();
		}
	}

	/// <summary>
	/// A RefreshItemId of -1 shows the free child and hides the priced one. The icon and price text
	/// are updated only when refreshCount is above 0.
	/// </summary>
	public void CheckRefreshButtonState()
	{
        GameObject goFree = Btn_Refresh.transform.GetChild(0).gameObject;
        GameObject goNorMal = Btn_Refresh.transform.GetChild(1).gameObject;
        Image icon = goNorMal.transform.GetChild(0).GetComponent<Image>();
        Text txt = goNorMal.transform.GetChild(1).GetComponent<Text>();

        int itemId = jiuguan.jiuguanData.RefreshItemId;
        int tcost = jiuguan.jiuguanData.GetRefreshPrice;

        goNorMal.SetActive(itemId != -1);
        goFree.SetActive(itemId == -1);

        if (jiuguan.jiuguanData.refreshCount > 0 && itemId != -1)
        {
            Sprite sp = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(itemId).icon);
            icon.sprite = sp;
            txt.text = tcost.ToString();
        }

		// The refresh button is grayed whenever CanRefresh is false.
		Image btnImg = Btn_Refresh.GetComponent<Image>();
        if (!jiuguan.CanRefresh())
		{
			UIManager.Instance.SetImageGray(btnImg);
		}else
		{
			UIManager.Instance.SetImageNormal(btnImg);
		}
	
	}
    /// <summary>
    /// While true, RefreshOK skips the diamond charge. Click_Refresh resets it before a direct
    /// diamond refresh.
    /// </summary>
    bool hadDel = false;
    /// <summary>
    /// If there are too few coins or diamonds, it returns before rerolling, so the offered heroes
    /// stay unchanged. Otherwise it charges, rerolls, redraws the slots, increments refreshCount,
    /// counts the refresh for QuestionManager, updates the button and saves.
    /// </summary>
    public void RefreshOK()
    {
        int tcost = jiuguan.jiuguanData.GetRefreshPrice;
        int refreshItemId = jiuguan.jiuguanData.RefreshItemId;

        if (refreshItemId == 269)
        {
            if (tcost > GameMain.player.goldCoin)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
                return;
            }

            GameMain.player.DelGoldCoin(tcost);
            MtaForGame.TrackCoinsPrice("RefreshTavern", tcost);
        }
        else if (refreshItemId == 270 && !hadDel)
        {
            if (tcost > GameMain.player.diamond)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughDiamon);
                return;
            }

            GameMain.player.DelDiamond(tcost);
            MtaForGame.TrackDiamondPrice("RefreshTavern", tcost);
        }

        jiuguan.RandomHeros();

        SetHeroInfos();

        // refreshCount is what Click_Refresh and CheckRefreshButtonState test to leave the
        // first-refresh path.
        jiuguan.jiuguanData.refreshCount++;
        QuestionManager.Instance.AddTavernRefresh(1);
        CheckRefreshButtonState();
        GameDataManager.SavePlayerData();
    }

	public void ClickCloseHelp()
	{
		this.GoHelp.SetActive(false);
	}

	public void ClickCloseHeroInfo()
	{
		this.GoHeroInfo.SetActive(false);
	}
}
