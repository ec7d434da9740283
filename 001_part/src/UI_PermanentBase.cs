/*
 * Shows or hides a UI panel through the CanvasGroup fetched in Awake, switching alpha, input and
 * raycast blocking together. Showing also moves the panel to the last sibling, so it draws above
 * the other panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PermanentBase : MonoBehaviour {

    #region -----定义区域----

    //--变量
    public CanvasGroup canvasGroup;

    #endregion

    void Awake () {
        canvasGroup = GetComponent<CanvasGroup>();
    }
	void Start () {
	
	}
	
	void Update () {
	
	}
    #region -----事件区域-----
    public void OnUIEnable()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        transform.SetAsLastSibling();
    }
    public void OnUIDisable()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
    #endregion
}
