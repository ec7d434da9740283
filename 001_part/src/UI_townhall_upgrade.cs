/*
 * Lists what a town-hall level-up unlocked, filling one row per TownHallUpgradeHint up to
 * hintIcons.Length rows. Rows past the list are hidden or blanked, and hints beyond the row count
 * are not shown. The OK button and the back button both close the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 市政厅升级后的提示：列出这一级开放的建筑、产品和章节。
/// </summary>
public class UI_townhall_upgrade : UIBase
{
	public const string UINAME = "UI_townhall_upgrade";
	public static UI_townhall_upgrade Instance;

	public Text txtTitle;
	public Image[] hintIcons;
	public Text[] hintNames;
	public Text[] hintContents;
	public Button btnOk;

	void Awake()
	{
		Instance = this;
		btnOk.onClick.AddListener(ClickClose);
		btnClose_Back.onClick.AddListener(ClickClose);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Init(List<TownHallUpgradeHint> hints)
	{
		txtTitle.text = TextConstant.upgrade_townhallunlockhint;
		SetText(btnOk.transform, 0, TextConstant.commonbtn_ok);
		for (int i = 0; i < hintIcons.Length; i++)
		{
			// For example, with 2 hints and 4 icons, rows 0 and 1 are filled, and rows 2 and 3 are
			// hidden with their texts emptied.
			bool show = i < hints.Count;
			hintIcons[i].gameObject.SetActive(show);
			if (i < hintNames.Length)
			{
				hintNames[i].text = show ? hints[i].name : "";
			}
			if (i < hintContents.Length)
			{
				hintContents[i].text = show ? hints[i].content : "";
			}
			if (show)
			{
				// A building or chapter row shows its building art, a product row its item icon.
				string icon = string.IsNullOrEmpty(hints[i].sprite_Build) ? hints[i].sprite_Prop : hints[i].sprite_Build;
				hintIcons[i].sprite = ResourcesManager.LoadIconSprite(icon);
			}
		}
	}

	public void ClickClose()
	{
		UIManager.Instance.CloseUI(UINAME);
	}
}
