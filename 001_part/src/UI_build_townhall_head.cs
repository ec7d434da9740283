/*
 * Lets the player pick a head icon from those listed in GameConfig.HeadIconsItemIds. Init loads
 * each icon's sprite into heads, keyed by icon name, and clones one toggle per icon into the grid.
 * It then selects the player's current icon, or the first one when the player has none. Toggling
 * an icon updates CurHeadName, curHeadIndex and the preview. ClickOK rejects locked icons, those
 * whose playerHeadsState entry is 0, and passes the chosen sprite to the callback given to Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_build_townhall_head : UIBase
{

    public static UI_build_townhall_head Instance;
    public const string UINAME = "UI_build_townhall_head";

    public Text TxtTitle;
    public Image ImgCurrentHeadIcon;
    public Text TxtDescript;
    public GameObject grid;
    public GameObject HeadIconItem;
    public Button BtnOK;
    public Button BtnCancel;

    /// <summary>
    /// Callback set by Init; ClickOK passes it the confirmed sprite.
    /// </summary>
    private Action<Sprite> ActionOK;
    private string CurHeadName;
    private int curHeadIndex;
    /// <summary>
    /// Keyed by icon name, so two configured items sharing an icon name make Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, Sprite> heads;

    public ToggleGroup ToggleGroup;
    List<Toggle> toggles;


    public Button btnCheat;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }


    // Use this for initialization
    void Start()
    {
        HeadIconItem.SetActive(false);
        BtnOK.onClick.AddListener(ClickOK);
        BtnCancel.onClick.AddListener(ClickCancel);

        btnCheat.onClick.AddListener(ClickCheat);

        Text titleCance = BtnCancel.transform.GetChild(0).GetComponent<Text>();
        Text titleOK = BtnOK.transform.GetChild(0).GetComponent<Text>();
        titleCance.text = TextConstant.commonbtn_cancel;
        TxtTitle.text = TextConstant.townhall_headchoosetitle;
        titleOK.text = TextConstant.townhall_usebtntext;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(Action<Sprite> actionOK)
    {
        ActionOK = actionOK;

        heads = new Dictionary<string, Sprite>();
        toggles = new List<Toggle>();
        for (int i = 0; i < GameConfig.HeadIconsItemIds.Length; i++)
        {
            GameItemTemplate _templateIcons = ItemTemplateManager.GetGameItemTemplate(GameConfig.HeadIconsItemIds[i]);
            print(_templateIcons.icon);
            heads.Add(_templateIcons.icon, ResourcesManager.LoadIconSprite(_templateIcons.icon));
        }

        string headscript = "";
        int defaultindex = 0;
        // Loop index i is also the index into HeadIconsItemIds, toggles and playerHeadsState, so
        // toggle i always matches configured entry i.
        for (int i = 0; i < heads.Count; i++)
        {
            GameItemTemplate itemtemp = ItemTemplateManager.GetGameItemTemplate(GameConfig.HeadIconsItemIds[i]);

            GameObject head = GameObject.Instantiate(HeadIconItem);
            head.transform.SetParent(grid.transform);
            head.transform.localScale = Vector3.one;
            head.name = itemtemp.icon;
            int index = (int)i;
            SetHeadInfo(head, heads[itemtemp.icon], index);
            if (GameMain.player.playerHeadIcon != null)
            {
                if (GameMain.player.playerHeadIcon.Equals(itemtemp.icon))
                {
                    defaultindex = i;
                    headscript = itemtemp.description;
                }
            }
            else
            {
                // A player with no icon yet gets the first configured icon. headscript then stays
                // empty, so the preview starts without a description.
                defaultindex = 0;
                itemtemp = ItemTemplateManager.GetGameItemTemplate(GameConfig.HeadIconsItemIds[defaultindex]);
                GameMain.player.playerHeadIcon = itemtemp.icon;
            }

        }

        // Setting isOn raises onValueChanged when the value changes, which runs ClickHead and sets
        // the current name and index that ClickOK reads.
        toggles[defaultindex].isOn = true;
        ToggleGroup.NotifyToggleOn(toggles[defaultindex], true);
        // The preview is then shown from the player's stored icon key.
        SetCurHeadIcon(heads[GameMain.player.playerHeadIcon], headscript);
    }

    void SetHeadInfo(GameObject item, Sprite _icon, int index)
    {
        #region Mask
        Image imgHead = item.transform.GetChild(0).GetChild(1).GetComponent<Image>();
        SetImage(imgHead, _icon);
        if (GameMain.player.playerHeadsState[index] == 0)
        {
            UIManager.Instance.SetImageGray(imgHead);
        }
        else
        {
            UIManager.Instance.SetImageNormal(imgHead);
        }
        #endregion

        Toggle headToggle = item.GetComponent<Toggle>();
        headToggle.group = ToggleGroup;
        toggles.Add(headToggle);
        // The listener ignores the new value, so ClickHead runs both when a toggle turns on and
        // when it turns off.
        headToggle.onValueChanged.AddListener((bool a) => { ClickHead(item, index); });
    }

    void ClickHead(GameObject head, int index)
    {
        String strheadicon = head.name;

        CurHeadName = strheadicon;
        curHeadIndex = index;
        String script = ItemTemplateManager.GetGameItemTemplate(GameConfig.HeadIconsItemIds[index]).description;
        SetCurHeadIcon(heads[CurHeadName], script);
    }

    void SetCurHeadIcon(Sprite head, string info)
    {
        ImgCurrentHeadIcon.sprite = head;
        TxtDescript.text = info;
    }

    void ClickOK()
    {
        // A locked icon shows a reminder and leaves the panel open.
        if (GameMain.player.playerHeadsState[curHeadIndex] == 0)
        {
            UIManager.Instance.ShowTextRemind(TextConstant.headlockhint, 1);
            return;
        }
        if (ActionOK != null)
        {
            Sprite icon = heads[CurHeadName];
            ActionOK(icon);
            // The saved key is the sprite's own name, so sprite names must match the template icon
            // keys used by heads.
            GameMain.player.playerHeadIcon = icon.name;
        }
        GameDataManager.SavePlayerData();
        UIManager.Instance.CloseUI(UINAME);
    }

    void ClickCancel()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickCheat()
    {
    }
}
