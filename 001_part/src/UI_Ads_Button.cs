/*
 * Cycles a slide-in ad offer button: Start shows it at once, then Update counts showTime down
 * while isshow is set, and on each expiry updateState swaps between hiding it off-screen and
 * showing it for a buff index from GameMain.player. While no ad is ready the countdown just
 * restarts. A click opens a confirm dialog and pauses the countdown; either answer resumes it
 * through Close, and confirming plays the ad whose id matches adsBuildingType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Ads_Button : MonoBehaviour
{


	public Sprite[] iconSprites;
	public GameObject btn;
	/**
	 * 0：等待显示
	 * 1：显示
	 * 2：等待隐藏
	 */
	int state;
	private const int STATE_WAIT = 0; // 等待显示
	private const int STATE_SHOW = 1; // 显示
	private const int STATE_HIDE = 2; // 隐藏

	private int showtimesecs = 10;// 显示的时间
	private int hidetiesecs = 10;// 隐藏的时间
	private int adsBuildingType;
	private bool isshow = false;
	/// <summary>
	/// Seconds left in the current phase; Update subtracts frame time and acts once it drops below
	/// zero.
	/// </summary>
	private float  showTime = 0;
	/// <summary>
	/// Index from the last Show, -1 until then; updateState uses it to alternate between the 0 and
	/// 3 groups.
	/// </summary>
	private int lastIndex = -1;

	public  Button BtnShowAds;
	public Image BtnImg;
	public Animator animator;

	private const string animname = "Time_halved_Button";
	void Start()
	{
		BtnShowAds.onClick.RemoveAllListeners();
		BtnShowAds.onClick.AddListener(Click_ShowAds);
		isshow = true;
		setState(STATE_SHOW);
	}

	public void Click_ShowAds()
	{
		if (!GameMain.Instance.IsAdsReady)
		{
			UIManager.Instance.ShowTextRemind(TextConstant.adsnotreadyhint, 1);
			return;
		}
		// Pauses the Update countdown while the dialog is open; ShowAdsClickOk and
		// ShowAdsClickCancel set it back.
		isshow = false;
		string contentStr = "";
		switch (adsBuildingType)
		{
			case 0:
				// Each type reads a pair from GameConfig.adsSpeedup, the second entry divided by
				// 60 before formatting; tab labels 1 to 3 serve types 0 to 2 and again 3 to 5.
				contentStr = string.Format(TextConstant.ads_producecount, TextConstant.buildmenu_tabLabels[1],GameConfig.adsSpeedup[0], (GameConfig.adsSpeedup[1] / 60));//farm
				break;
			case 1:
				contentStr = string.Format(TextConstant.ads_producecount, TextConstant.buildmenu_tabLabels[2], GameConfig.adsSpeedup[2], (GameConfig.adsSpeedup[3] / 60));//lumber
				break;
			case 2:
				contentStr = string.Format(TextConstant.ads_producecount, TextConstant.buildmenu_tabLabels[3], GameConfig.adsSpeedup[4], (GameConfig.adsSpeedup[5] / 60));//mine
				break;
			case 3:
				contentStr = string.Format(TextConstant.ads_cartime, TextConstant.buildmenu_tabLabels[1]);
				break;
			case 4:
				contentStr = string.Format(TextConstant.ads_cartime, TextConstant.buildmenu_tabLabels[2]);
				break;
			case 5:
				contentStr = string.Format(TextConstant.ads_cartime, TextConstant.buildmenu_tabLabels[3]);
				break;
		}
		UI_build_hh_submenu_warm.Instance.Init(ShowAdsClickOk, ShowAdsClickCancel, "", contentStr);

	}

	public void ShowAdsClickOk()
	{
		isshow = true;
		// Close leaves state at STATE_SHOW, so the next expiry switches to STATE_HIDE and waits
		// another hidetiesecs before a new show.
		this.Close();
		int ads = 0;
		//ads跳转枚举：
		//农场生产增加:1，木材生产增加:2，矿厂生产增加:3
		//1000农场车减半;1001木材车减半;1002矿场车减半

		switch (adsBuildingType)
		{
			case 0:
				ads = 1;
				break;
			case 1:
				ads = 2;
				break;
			case 2:
				ads = 3;
				break;
			case 3:
				ads = 1000;
				break;
			case 4:
				ads = 1001;
				break;
			case 5:
				ads = 1002;
				break;
		}
		if (GameMain.Instance.IsAdsReady)
		{
			MtaForGame.TrackClickAdsButton(ads);
			GameMain.Instance.ShowAds(null, ads);
		}
		else
		{
			UIManager.Instance.ShowRemind(TextConstant.adsnotreadyhint);
		}

	}

	public void ShowAdsClickCancel()
	{
		isshow = true;
		this.Close();
	}

	public void Show(int showIndex)
	{
		adsBuildingType = showIndex;
		lastIndex = showIndex;
		// Types 0 to 2 get the first icon and 3 to 5 the second; for example 4 / 3 is 1, so type 4
		// uses iconSprites[1].
		if (adsBuildingType / 3 == 0)
		{
			BtnImg.sprite = iconSprites[0];
		}
		else
		{
			BtnImg.sprite = iconSprites[1];
		}
		showTime = showtimesecs;
		// Starts off-screen at x = -50 on the anchor's row, then DOMoveX slides it to the anchor's
		// x over one second while the animation plays.
		btn.transform.position = new Vector3(-50, UIManager.Instance.AdsSpeedupBtn0Pos.position.y);

		// 使用MOVE

		float posX = UIManager.Instance.AdsSpeedupBtn0Pos.position.x;
		animator.CrossFade(animname, 0f);

		btn.transform.DOMoveX(posX, 1).OnComplete(
			() =>
			{
				animator.CrossFade("stop", 0f);
				btn.transform.eulerAngles = Vector3.zero;
			});
	}

	public void Close()
	{
		showTime = hidetiesecs;
		btn.transform.position = new Vector3(-50, UIManager.Instance.AdsSpeedupBtn0Pos.position.y);
	}

	private void setState(int _state, int buffIndex = 0)
	{
		state = _state;
		switch (state)
		{
			case STATE_WAIT:
				break;
			case STATE_SHOW:
				Show(buffIndex);
				break;
			case STATE_HIDE:
				showTime = hidetiesecs;
				btn.transform.eulerAngles = Vector3.zero;
				btn.transform.position = new Vector3(-50, UIManager.Instance.AdsSpeedupBtn0Pos.position.y);
				break;
		}
	}

	// 更新状态，切换状态流程
	private void updateState()
	{
		if (state == STATE_HIDE)
		{
			int index = GameMain.player.GetProduceBuffIndex(0);
			// A -1 from the group-0 query means nothing to offer, so it stays in STATE_HIDE for
			// another hidetiesecs.
			if (index == -1)
			{
				showTime = hidetiesecs;
				return;
			}

			int showIndex = 0;
			// After an index below 3 the next query uses 3, otherwise 0; for example lastIndex 1
			// queries group 3.
			if (lastIndex == -1)
			{
				showIndex = 0;

			}
			else if (lastIndex < 3)
			{
				showIndex = 3;
			}
			else
			{
				showIndex = 0;
			}

			index = GameMain.player.GetProduceBuffIndex(showIndex);

			setState(STATE_SHOW, index);
		}
		else if (state == STATE_SHOW)
		{
			setState(STATE_HIDE);
		}
	}


	private void Update()
	{
		if (isshow)
		{
			showTime -= Time.deltaTime;

			if (showTime < 0)
			{
				// With no ad ready the phase is extended rather than changed, so the button keeps
				// its current place.
				if (GameMain.Instance != null && !GameMain.Instance.IsAdsReady)
				{
					showTime = hidetiesecs;
				}
				else
				{
					updateState();
				}
			}
		}
	}
}
