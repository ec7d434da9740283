/*
 * Shows one prosperity gift, chosen by its index into GameConfig.propsGift, and lets the player
 * claim it. Init loads the gift template, reports the view through MtaForGame and lists the
 * contents of useValueItems. ClickGet checks the player's propGiftState for that index and the
 * bag's room. It then marks the gift claimed, adds the items, saves and asks UI_HeadInfo to
 * update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 繁荣度奖励：繁荣度达到后可领取 GameConfig.propsGift[index] 礼包里的物品。
/// </summary>
public class UI_prosperity_award : UIBase
{
	public const string UINAME = "UI_prosperity_award";
	public static UI_prosperity_award Instance;

	public Text txtTitle;
	public Text txtName;
	public Image imgIcon;
	public Image[] itemIcons;
	public Text[] itemNames;
	public Text[] itemCounts;
	public Button btnGet;
	public Button btnClose;

	/// <summary>
	/// Stays -1 until Init runs. ClickGet treats a negative index as nothing to claim and closes.
	/// </summary>
	private int giftIndex = -1;
	private GameItemTemplate gift;

	void Awake()
	{
		Instance = this;
		btnGet.onClick.AddListener(ClickGet);
		btnClose.onClick.AddListener(ClickClose);
		btnClose_Back.onClick.AddListener(ClickClose);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Init(int index)
	{
		giftIndex = index;
		gift = ItemTemplateManager.GetGameItemTemplate(GameConfig.propsGift[index]);
		MtaForGame.TrackProsperityGift(gift.id);
		txtTitle.text = TextConstant.ui_prosperity_title;
		txtName.text = gift.name;
		imgIcon.sprite = ResourcesManager.LoadIconSprite(gift.icon);
		SetText(btnGet.transform, 0, TextConstant.common_get);
		List<OnhookGrid> items = gift.useValueItems;
		int count = items == null ? 0 : items.Count;
		for (int i = 0; i < itemIcons.Length; i++)
		{
			bool show = i < count;
			itemIcons[i].gameObject.SetActive(show);
			// A row whose id has no item template keeps its previous icon and gets an empty name,
			// but still shows the count.
			GameItemTemplate item = show ? ItemTemplateManager.GetGameItemTemplate(items[i].itemId) : null;
			if (item != null)
			{
				itemIcons[i].sprite = ResourcesManager.LoadIconSprite(item.icon);
			}
			if (i < itemNames.Length)
			{
				itemNames[i].text = item != null ? item.name : "";
			}
			if (i < itemCounts.Length)
			{
				itemCounts[i].text = show ? "x" + items[i].count : "";
			}
		}
	}

	/// <summary>
	/// The gift is claimed only when the bag can hold all of it.
	/// </summary>
	public void ClickGet()
	{
		// Only state 1 can be claimed. The claim below moves the state to 2, so a second click
		// just closes the panel.
		if (gift == null || giftIndex < 0 || GameMain.player.propGiftState[giftIndex] != 1)
		{
			ClickClose();
			return;
		}
		List<OnhookGrid> items = gift.useValueItems ?? new List<OnhookGrid>();
		if (!GameMain.player.bag.CheckBagIsFull(items))
		{
			UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
			return;
		}
		GameMain.player.SetPropGiftState(giftIndex, 2);
		for (int i = 0; i < items.Count; i++)
		{
			GameMain.player.AddBag(items[i].itemId, items[i].count, false, true);
		}
		GameDataManager.SavePlayerData();
		if (UI_HeadInfo.Instance != null)
		{
			UI_HeadInfo.Instance.CheckPropGiftUIState();
		}
		ClickClose();
	}

	public void ClickClose()
	{
		UIManager.Instance.CloseUI(UINAME);
	}
}
