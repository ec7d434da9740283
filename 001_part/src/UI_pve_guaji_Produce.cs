/*
 * Lists item icons and names in a popup, currently the drop list that UI_pve_guaji opens. Init
 * picks the button layout from type and clones one row per item id. ClickOK and ClickCancel both
 * close the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_pve_guaji_Produce : UIBase
{
    /// <summary>
    /// 共通部分
    /// </summary>
    public static UI_pve_guaji_Produce Instance;
    public const string UINAME = "UI_pve_guaji_Produce";
    /// <summary>
    /// 当前UI独有部分
    /// </summary>
    public Text TxtTitle;
    public Button BtnOK;
    public GameObject BtnCancelGet;
    public Button BtnCancel;
    public Button BtnGet;
    public Transform ItemList;
    public GameObject GoItem;

    /// <summary>
    /// TYPE_OK shows only the OK button. TYPE_CANCEL_GET shows only the cancel/get group. Any other
    /// type hides both.
    /// </summary>
    public const int TYPE_OK = 0;
    public const int TYPE_CANCEL_GET = 1;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        this.BtnOK.onClick.AddListener(ClickOK);
        this.BtnCancel.onClick.AddListener(ClickCancel);
        this.BtnGet.onClick.AddListener(ClickGet);
        SetButton(btnClose_Back, ClickCancel);
        TxtTitle.text = TextConstant.onhookmain_droptitle;
        SetText(BtnOK.transform, 0, TextConstant.commonbtn_ok);
        SetText(BtnCancel.transform, 0, TextConstant.commonbtn_cancel);
        SetText(BtnGet.transform, 0, TextConstant.onhookmain_getrewardbtn);
    }

    void Update()
    {

    }

    public void Init(int type, List<int> itemIds)
    {

        BtnOK.gameObject.SetActive(type == TYPE_OK);
        BtnCancelGet.SetActive(type == TYPE_CANCEL_GET);

        // A null or empty list only sets the buttons and adds no rows.
        if (itemIds == null || itemIds.Count == 0)
        {
            return;
        }
        for (int i = 0; i < itemIds.Count; i++)
        {
            GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemIds[i]);
            // Each call adds a new copy of GoItem under ItemList for every id.
            GameObject go = GameObject.Instantiate(GoItem, ItemList);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            SetGameItemInfo(go, item);
        }
    }

    public void SetGameItemInfo(GameObject goItem, GameItemTemplate item)
    {
        Sprite sprite = ResourcesManager.LoadIconSprite(item.icon);
        // Row layout: child 1 is the icon, and child 2's first child is the name text.
        goItem.transform.GetChild(1).GetComponent<Image>().sprite = sprite;
        goItem.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = item.name;
    }

    public void ClickOK()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickCancel()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickGet()
    {

    }
}
