/*
 * Pages through a list of notices one at a time. Init takes its own copy of the list, closes the
 * panel if the list is empty, and otherwise shows the first notice. ClickPrev and ClickNext move
 * the index within bounds and redraw. ShowNotice hides the previous or next button at either end,
 * and hides the icon when no icon is named.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公告面板：一次显示一条公告，上一条/下一条切换，关闭按钮关闭。
/// </summary>
public class UI_Notice : UIBase
{
	public static UI_Notice Instance;

	public Text txtTitle;
	public Text txtContent;
	public Text txtPage;
	public Image imgIcon;
	public Button btnPrev;
	public Button btnNext;
	public Button btnClose;

	private List<NoticeInstance> notices = new List<NoticeInstance>();
	private int index;

	void Awake()
	{
		Instance = this;
		btnPrev.onClick.AddListener(ClickPrev);
		btnNext.onClick.AddListener(ClickNext);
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

	public void Init(List<NoticeInstance> noticeList)
	{
		// A copy, because GameDataManager clears its list on the next request.
		notices = new List<NoticeInstance>(noticeList);
		index = 0;
		if (notices.Count == 0)
		{
			ClickClose();
			return;
		}
		ShowNotice();
	}

	private void ShowNotice()
	{
		NoticeInstance notice = notices[index];
		txtTitle.text = notice.title;
		txtContent.text = notice.content == null ? "" : notice.content.Replace("\\n", "\n");
		// The page label counts from 1, so index 0 of 3 shows "1/3".
		txtPage.text = (index + 1) + "/" + notices.Count;
		bool hasIcon = !string.IsNullOrEmpty(notice.iconname);
		imgIcon.gameObject.SetActive(hasIcon);
		if (hasIcon)
		{
			imgIcon.sprite = ResourcesManager.LoadIconSprite(notice.iconname);
		}
		btnPrev.gameObject.SetActive(index > 0);
		btnNext.gameObject.SetActive(index < notices.Count - 1);
	}

	public void ClickPrev()
	{
		if (index > 0)
		{
			index--;
			ShowNotice();
		}
	}

	public void ClickNext()
	{
		if (index < notices.Count - 1)
		{
			index++;
			ShowNotice();
		}
	}

	public void ClickClose()
	{
		// The panel is closed by its UIConfig name, since this class defines no UINAME constant of
		// its own.
		UIManager.Instance.CloseUI(UIConfig.UI_Notice);
	}
}
