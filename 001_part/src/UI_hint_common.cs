/*
 * Shows queued notice popups, each with a title and up to itemIcons.Length item rows. Show and
 * Show2 wrap their arguments in a Hint and pass it to Add, which queues it and calls ShowNext only
 * when nothing is on screen. ShowNext dequeues one hint, fills the panel, and either starts the
 * AutoClose timer or waits for btnOk. Both ways out, the timer and ClickOk, call ShowNext again,
 * which hides the panel once the queue is empty. A null current therefore marks the panel as idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用提示面板：一行标题，最多 itemIcons.Length 个物品（图标、名称、数量）。
/// Show 显示后自动关闭；Show2 等玩家点确定才关闭，确定时可回调。同时来的提示排队依次显示。
/// The panel is not opened through UIManager: the first use of Instance loads it under the main
/// canvas.
/// </summary>
public class UI_hint_common : MonoBehaviour
{
	public const string UINAME = "UI_hint_common";

	private static UI_hint_common instance;

	public GameObject panel;
	public Text txtTitle;
	public Image[] itemIcons;
	public Text[] itemNames;
	public Text[] itemCounts;
	public Button btnOk;
	public float autoCloseTime = 2f;

	private class Hint
	{
		public string title;
		public List<string> names;
		public List<Sprite> icons;
		public List<int> values;
		public bool needConfirm;
		public Action onOk;
	}

	private Queue<Hint> hints = new Queue<Hint>();
	/// <summary>
	/// The hint on screen, or null when idle. Add uses it to decide whether to display a new hint
	/// at once.
	/// </summary>
	private Hint current;
	private Coroutine autoClose;

	public static UI_hint_common Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject prefab = Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.UIPath + UINAME);
				GameObject go = UIManager.Instance != null ? Instantiate(prefab, UIManager.Instance.transform) : Instantiate(prefab);
				instance = go.GetComponent<UI_hint_common>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		panel.SetActive(false);
		btnOk.onClick.AddListener(ClickOk);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Show(string title)
	{
		Show(title, null, null, null);
	}

	public void Show(string title, List<string> names, List<Sprite> icons, List<int> values)
	{
		Add(new Hint { title = title, names = names, icons = icons, values = values, needConfirm = false });
	}

	public void Show2(string title)
	{
		Show2(title, null, null, null);
	}

	public void Show2(string title, List<string> names, List<Sprite> icons, List<int> values, Action onOk = null)
	{
		Add(new Hint { title = title, names = names, icons = icons, values = values, needConfirm = true, onOk = onOk });
	}

	private void Add(Hint hint)
	{
		hints.Enqueue(hint);
		if (current == null)
		{
			ShowNext();
		}
	}

	private void ShowNext()
	{
		if (hints.Count == 0)
		{
			current = null;
			panel.SetActive(false);
			return;
		}
		current = hints.Dequeue();
		// Moved to the end of its parent so it draws above panels opened after it.
		transform.SetAsLastSibling();
		panel.SetActive(true);
		// Turns the two-character sequence backslash-n in text data into a real line break.
		txtTitle.text = current.title == null ? "" : current.title.Replace("\\n", "\n");
		txtTitle.gameObject.SetActive(!string.IsNullOrEmpty(current.title));
		int count = current.names == null ? 0 : current.names.Count;
		for (int i = 0; i < itemIcons.Length; i++)
		{
			bool show = i < count;
			itemIcons[i].gameObject.SetActive(show);
			if (i < itemNames.Length)
			{
				itemNames[i].gameObject.SetActive(show);
				itemNames[i].text = show ? current.names[i] : "";
			}
			if (i < itemCounts.Length)
			{
				itemCounts[i].gameObject.SetActive(show);
				itemCounts[i].text = show && current.values != null && i < current.values.Count && current.values[i] >= 0 ? "x" + current.values[i] : ""; // -1: a product newly opened, no count
			}
			if (show)
			{
				itemIcons[i].sprite = current.icons != null && i < current.icons.Count ? current.icons[i] : null;
			}
		}
		btnOk.gameObject.SetActive(current.needConfirm);
		// A timer still running from the previous hint is cancelled so that it cannot close this
		// one early.
		if (autoClose != null)
		{
			StopCoroutine(autoClose);
			autoClose = null;
		}
		if (!current.needConfirm)
		{
			autoClose = StartCoroutine(AutoClose());
		}
	}

	IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(autoCloseTime);
		autoClose = null;
		ShowNext();
	}

	public void ClickOk()
	{
		if (current == null)
		{
			return;
		}
		// The callback is read before ShowNext replaces current, and it runs after the panel has
		// moved on. If the queue was empty, a hint added inside onOk shows immediately.
		Action onOk = current.onOk;
		ShowNext();
		if (onOk != null)
		{
			onOk();
		}
	}
}
