/*
 * Shows one limited-time gift. Init maps the GiftType to a five-entry block of
 * GameConfig.giftItems and looks up the gift item. It then fills the title, name, icon, price and
 * reward slots, or closes the panel when no gift is configured. The price comes from a matching
 * entry in GameDataManager.giftList when one exists, and from the config's price entry otherwise.
 * Buying only tracks the click and swaps this panel for UI_gift.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 限时礼包弹窗：村庄升级礼包、英雄礼包、钻石不足礼包。礼包配置在 GameConfig.giftItems
/// （每个五项：物品id, 数量, 价格, 可买次数, 类型，按 GiftType 的顺序），礼包内容是物品的 useValueItems。
/// 购买转到礼包商店 UI_gift 完成支付。
/// </summary>
public class UI_GiftPackage : UIBase
{
	public const string UINAME = "UI_GiftPackage";

	public enum GiftType
	{
		//村庄升级礼包
		NewerMoneyGift = 0,
		//英雄礼包
		PveHeroGift = 1,
		//钻石不足礼包
		NotEnoughtDiamond = 2,
		//市政厅升级时弹出的就是村庄升级礼包
		TownGift = NewerMoneyGift
	}

	public static UI_GiftPackage Instance;

	public Text txtTitle;
	public Text txtName;
	public Image imgIcon;
	public Text txtPrice;
	public Image[] itemIcons;
	public Text[] itemCounts;
	public Button btnBuy;
	public Button btnClose;

	void Awake()
	{
		Instance = this;
		btnBuy.onClick.AddListener(ClickBuy);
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

	public void Init(GiftType type)
	{
		// For example, PveHeroGift (1) reads entries 5 to 9, with the item id at 5 and the price
		// at 7.
		int start = (int)type * 5;
		GameItemTemplate gift = null;
		// Checks that the whole five-entry block exists before the id is parsed.
		if (GameConfig.giftItems.Length >= start + 5)
		{
			gift = ItemTemplateManager.GetGameItemTemplate(int.Parse(GameConfig.giftItems[start]));
		}
		// No such gift configured: nothing to sell.
		if (gift == null)
		{
			ClickClose();
			return;
		}
		MtaForGame.TrackNormalGiftUIOpen(gift.name);
		txtTitle.text = TextConstant.ui_gift_title;
		txtName.text = gift.name;
		imgIcon.sprite = ResourcesManager.LoadIconSprite(gift.icon);
		GiftForActivity activity = FindActivity(gift.id);
		// payvalue is in hundredths, so 499 shows as "$4.99".
		txtPrice.text = activity != null ? string.Format("${0}", (activity.payvalue / 100f).ToString("#0.00")) : GameConfig.giftItems[start + 2];
		SetText(btnBuy.transform, 0, TextConstant.novicegift_buybtnname);

		List<OnhookGrid> items = gift.useValueItems;
		int count = items == null ? 0 : items.Count;
		for (int i = 0; i < itemIcons.Length; i++)
		{
			bool show = i < count;
			itemIcons[i].gameObject.SetActive(show);
			if (i < itemCounts.Length)
			{
				// Only as many count labels as there are icons are updated; hidden slots get an
				// empty label.
				itemCounts[i].text = show ? "x" + items[i].count : "";
			}
			if (show)
			{
				itemIcons[i].sprite = ResourcesManager.LoadIconSprite(GetIcon(items[i]));
			}
		}
	}

	private static string GetIcon(OnhookGrid grid)
	{
		// itemtype 1 is an equipment id and 2 a role id; anything else is an item id. A missing
		// template yields an empty icon name.
		if (grid.itemtype == 1)
		{
			GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(grid.itemId);
			return equip == null ? "" : equip.icon;
		}
		if (grid.itemtype == 2)
		{
			RolePropertyTemplate role = RolePropertyTemplateManager.GetRoleInfoTemplate(grid.itemId);
			return role == null ? "" : role.GetRoleData().icon;
		}
		GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(grid.itemId);
		return item == null ? "" : item.icon;
	}

	private static GiftForActivity FindActivity(int giftItemId)
	{
		if (GameDataManager.giftList == null)
		{
			return null;
		}
		for (int i = 0; i < GameDataManager.giftList.Count; i++)
		{
			if (GameDataManager.giftList[i].giftitemid == giftItemId)
			{
				return GameDataManager.giftList[i];
			}
		}
		return null;
	}

	public void ClickBuy()
	{
		MtaForGame.TrackNormalGiftClickBuy(txtName.text);
		// This panel is closed before the gift shop is opened.
		UIManager.Instance.CloseUI(UINAME);
		UIManager.Instance.OpenUI(UI_gift.UINAME);
	}

	public void ClickClose()
	{
		UIManager.Instance.CloseUI(UINAME);
	}
}
