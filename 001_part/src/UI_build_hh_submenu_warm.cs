/*
 * Implements a reusable OK/Cancel confirmation dialog that stays in the scene and is shown or
 * hidden through its CanvasGroup rather than by deactivation. Init stores the two callbacks and
 * texts, makes the dialog visible and interactive, and moves it to the front. Either button runs
 * its callback if one was given, hides the dialog and calls UIManager.DelayClick; the back button
 * acts as Cancel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_build_hh_submenu_warm : MonoBehaviour
{
	public static string UINAME = "UI_build_hh_submenu_warm";
	public static UI_build_hh_submenu_warm Instance;
	public Text txt_title;
	public Text txt_content;

	public Button btn_cancel;
	public Button btnBack;
	public Button btn_ok;


	/// <summary>
	/// Both callbacks may be null, and a button with no callback just closes the dialog.
	/// </summary>
	public System.Action OkAct = null;//点击OK后的回调
	public System.Action CancelAct = null;//点击Cancel后的回调

	public CanvasGroup canvasGroup;

	void Awake()
	{
		if (Instance == null)
			Instance = this;

		// Requires a CanvasGroup on the same object; the dialog starts hidden and non-blocking.
		canvasGroup = this.GetComponent<CanvasGroup>();
		OnUIDisable();

		btn_cancel.onClick.AddListener(Click_Cancel);
		btnBack.onClick.AddListener(Click_Cancel);
		btn_ok.onClick.AddListener(Click_Ok);

		btn_cancel.GetComponentInChildren<Text>().text = TextConstant.commonbtn_cancel;
		btn_ok.GetComponentInChildren<Text>().text = TextConstant.commonbtn_ok;
	}

	public void Init(System.Action okAction, System.Action cancelAction, string title, string content)
	{
		OkAct = okAction;
		CancelAct = cancelAction;
		txt_title.text = title;
		txt_content.text = content;
		OnUIEnable();
		// Last sibling draws above its siblings, so the dialog covers the panel that opened it.
		this.transform.SetAsLastSibling();
	}

	private void OnUIEnable()
	{
		canvasGroup.alpha = 1.0f;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		// Building clicks are disabled while the dialog is visible.
		UIManager.Instance.CanClickBuilding = false;
	}

	private void OnUIDisable()
	{
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
		canvasGroup.interactable = false;
	}

	private void Click_Ok()
	{
		// The callback runs before the dialog hides.
		if (OkAct != null)
			OkAct();
		OnUIDisable();
		UIManager.Instance.DelayClick();
	}
	private void Click_Cancel()
	{
		if (CancelAct != null)
			CancelAct();
		OnUIDisable();
		UIManager.Instance.DelayClick();
	}



}
