/*
 * Runs the settings screen. It builds one row per SetItemType: music, sound and notice get
 * toggles, while redeem code, help and language get a button that opens a sub-panel. The music and
 * sound toggles write GameConfig flags. Help is a two-level browser loaded in Start from
 * gamehelpconfig.json, and helpLevel tracks whether the shared scroll view holds help types or
 * entries of one type. Language toggles share a ToggleGroup and set the LocalizationManager
 * language. Redeem codes go to the server as a GET, and the reply codes "0", "1" and "2" pick the
 * hint shown.
 */
using System.Collections.Generic;                   
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

public class UI_set : UIBase
{
    /// <summary>
    /// Values 0 to 5 are created in order as rows, up to SetItemTypeCount. Every value from
    /// SetItemTypeConversionCode upward gets a next button instead of a toggle, so reordering the
    /// values changes both row order and row kind.
    /// </summary>
    public enum SetItemType
    {
        SetItemTypeNone = -1,
        SetItemTypeMusic = 0,
        SetItemTypeSound = 1,
        SetItemTypeGameNotice = 2,
        SetItemTypeConversionCode = 3,
        SetItemTypeGamesHelp = 4,
        SetLanguage = 5,
        SetItemTypeCount = 6,
    };
    public static UI_set Instance;
    public const string UINAME = "UI_set";
    /// <summary>
    /// Static and rebuilt on every Start, so the most recently started panel's config is the one
    /// kept.
    /// </summary>
    public static GameHelpConfig gameHelpConfig;
    public Text text_title;

    public Button btn_Close;

    public GameObject setScrollView;
    public GameObject setList;

    //-------------反馈---------

    public GameObject problemFeedBack;
    public Button btn_Close_FeedBack;
    public Button btn_Send_FeedBack;
    public Button btn_Cannel_FeedBack;
    public Button btn_Choose_FeedBack;
    public InputField feedBack_Content;
    public InputField feedBack_Email;
    public InputField feedBack_UseId;

    //-------------游戏帮助---------

    public GameObject gameHelpContentUIPanel;
    public Text gameHelpTextContentsList;
    public GameObject gameHelpUIPanel;
    public GameObject gameHelpScrollView;
    public GameObject gameHelpList;
    public Button btn_Close_GameHelp;
    public Button btn_Close_GameHelpContent;

    //-------------语言--------------
    public GameObject languagePanel;
    public Transform lanGrid;
    public GameObject lanItem;
    public Button BtnCloseLan;

    //-------------兑换码----------------

    public GameObject panel_Code;
    public InputField input_gamecode;
    public Button btnGetReward;
    public Button btnCloseGamecode;
    public GameObject gamecode_remind_panel;

    public Text txtRewardCodeTitle;
    public Text txtRewardDesc;
    public Text txtInputPlaceHolder;
    /// <summary>
    /// helpLevel 0 lists help types and 1 lists entries of one type. helpType holds the number
    /// parsed from the last clicked row's name: a type key at level 0, an entry id at level 1.
    /// </summary>
    private int helpLevel;//0：第一层 1：第二层
    private int helpType;
    public Text txtHelpContentTitle;
    public Text txtHelpContentTitle1;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // The lanItem template is hidden here. Start clones it once per language and reactivates
        // each clone.
        problemFeedBack.SetActive(false);
        gameHelpUIPanel.SetActive(false);
        languagePanel.SetActive(false);
        lanItem.SetActive(false);
        BtnCloseLan.onClick.AddListener(ClickCloseLan);

    }

    void ClickCloseLan()
    {
        languagePanel.SetActive(false);
    }

    /// <summary>
    /// These arrays are parallel to the language toggles: index i is the case i in
    /// OnValueChangeForLanguage, and the hint's {0} gets the name at the same index. Their lengths
    /// and order must match.
    /// </summary>
    string[] lanNames = new string[] { "简体中文", "English","繁体中文" };
    string[] lanHints = new string[] { "已切换到{0}, 重启游戏生效。", "Switched to {0}, restarting the game will take effect.", "已切換到{0}，重啟遊戲生效。" };
    List<Toggle> lantoggles = new List<Toggle>();

    void Start()
    {
        SetText(text_title, TextConstant.setui_title);

        SetButton(btn_Close, Click_Close);
        for (int i = 0; i < (int)SetItemType.SetItemTypeCount; i++)
        {
            CreateItem((SetItemType)i);
        }

        gameHelpConfig = new GameHelpConfig();
        // The file must be a JSON object whose values are strings, each holding the JSON of one
        // GameHelpInfo. The object becomes a string dictionary and each value is parsed a second
        // time. InitConfigs runs after all entries are added and before InitHelpTypeList reads
        // helpTypeTitles.
        string str = FileTools.LoadDataFromAB("gamehelpconfig.json");
        JsonData data = JsonMapper.ToObject(str);
        Dictionary<string, string> dics = JsonMapper.ToObject<Dictionary<string, string>>(data.ToJson());
        foreach (string key in dics.Keys)
        {
            GameHelpInfo info = JsonMapper.ToObject<GameHelpInfo>(dics[key].ToString());
            gameHelpConfig.gameHelpInfo.Add(info);
        }
        gameHelpConfig.InitConfigs();
        InitHelpTypeList();

        //反馈
        SetButton(btn_Send_FeedBack, SendFeedBack);
        SetButton(btn_Cannel_FeedBack, CannelFeedBack);
        SetButton(btn_Close_FeedBack, CloseFeedBack);
        SetButton(btn_Choose_FeedBack, ChooseFeedBack);

        //游戏帮助
        SetButton(btn_Close_GameHelp, CloseGameHelp);
        SetButton(btn_Close_GameHelpContent, CloseGameHelpContent);

        txtHelpContentTitle.text = TextConstant.GamesHelp;
        txtHelpContentTitle1.text = TextConstant.GamesHelp;
        //游戏帮助

        var group = lanGrid.GetComponent<ToggleGroup>();
        lantoggles.Clear();
        for (int i = 0; i < lanNames.Length; i++)
        {
            var temp = Instantiate(lanItem, lanGrid);
            temp.SetActive(true);
            temp.transform.localScale = Vector3.one;
            // Copying i gives each listener its own index. The for-loop variable is shared by
            // every closure and would end at lanNames.Length.
            int index = i;
            SetText(temp.transform,0,lanNames[i]);
            // The toggle is child 2 of each item. Joining lanGrid's ToggleGroup keeps one language
            // selected at a time.
            var t = temp.transform.GetChild(2).GetComponent<Toggle>();
            t.onValueChanged.AddListener((isOn) => {
                OnValueChangeForLanguage(index, isOn);
            });
            t.group = group;
            lantoggles.Add(t);
        }


        //兑换码

        btnCloseGamecode.onClick.AddListener(Click_CloseCodePanel);

        txtRewardCodeTitle.text = TextConstant.ConversionCode;
        SetText(btnGetReward.transform, 0 , TextConstant.taskui_btnstate_get);

        txtInputPlaceHolder.text = TextConstant.gamecode_inputholdertext;

        SetText(txtRewardDesc, TextConstant.gamecode_desc);
        btnGetReward.onClick.AddListener(Click_GetReward);
    }


    /// <summary>
    /// Set when the language panel opens. The first selection that follows is the program marking
    /// the current language: it clears the flag and shows no hint. Later choices by the player show
    /// the restart hint. The language is applied in both cases.
    /// </summary>
    private bool isOpen = false;
    void OnValueChangeForLanguage(int index,bool isOn)
    {
        if (isOn)
        {
            // Defaults to English for any index other than 0, 1 or 2.
            int curLanguage = IDConstant.en;
            switch (index)
            {
                case 0:
                    curLanguage = IDConstant.zhCN;
                    break;
                case 1:
                    curLanguage = IDConstant.en;
                    break;
                case 2:
                    curLanguage = IDConstant.zhHK;
                    break;
            }

            if (!isOpen)
            {
                string str = string.Format(lanHints[index], lanNames[index]);
                UIManager.Instance.ShowTextRemind(str, 2);
            }
            else
            {
                isOpen = false;
            }
            LocalizationManager.GetInstance.SetCurrentLanguage(curLanguage);
        }
    }

    private void ClearHelpTitleList()
    {
        // Child 0 is kept and all later rows are removed. Destroy takes effect at the end of the
        // frame, so childCount and the indexes stay stable during this loop.
        for (int i = 1; i < gameHelpScrollView.transform.childCount; i++)
        {
            Destroy(gameHelpScrollView.transform.GetChild(i).gameObject);
        }
    }

    private void InitHelpTypeList()
    {
        ClearHelpTitleList();
        helpLevel = 0;
        foreach (var type in gameHelpConfig.helpTypeTitles.Keys)
        {
            string helpTypeName = gameHelpConfig.helpTypeTitles[type];
            GameObject items = GameObject.Instantiate(gameHelpList);
            // The row is named after its numeric key so GameHelpClickNextPage can read it back
            // with int.Parse.
            items.name = type.ToString();
            items.SetActive(true);
            items.transform.SetParent(gameHelpScrollView.transform);
            items.transform.localScale = new Vector3(1, 1, 1);
            SetText(items.transform, 0, helpTypeName);
            items.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => GameHelpClickNextPage(items));
        }
    }

    private void InitHelpSecondList()
    {
        // helpType is the type key taken from the row clicked at level 0.
        List<int> list = gameHelpConfig.type2HelpInfo[helpType];
        foreach (var id in list)
        {
            string name = gameHelpConfig.GetConfig(id).GetName();
            GameObject items = GameObject.Instantiate(gameHelpList);
            items.name = id.ToString();
            items.SetActive(true);
            items.transform.SetParent(gameHelpScrollView.transform);
            items.transform.localScale = new Vector3(1, 1, 1);
            SetText(items.transform, 0, name);
            items.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => GameHelpClickNextPage(items));
        }
    }

    private void GameHelpClickNextPage(GameObject btn)
    {
        // For example, clicking type row "3" at level 0 sets helpType to 3 and lists
        // type2HelpInfo[3], say ids 31 and 32. Clicking row "32" at level 1 then shows the
        // contents of config 32.
        helpType = int.Parse(btn.name);
        if (helpLevel == 0)
        {
            ClearHelpTitleList();
            helpLevel = 1;
            InitHelpSecondList();
        }
        else if (helpLevel == 1)//展示详细规则
        {
            gameHelpContentUIPanel.SetActive(true);
            string contents = gameHelpConfig.GetConfig(helpType).GetContents();
            SetText(gameHelpTextContentsList, contents);
        }

    }

    private void CreateItem(SetItemType type)
    {
        GameObject items = GameObject.Instantiate(setList);
        items.name = ItemName(type);
        items.SetActive(true);
        items.transform.SetParent(setScrollView.transform);
        items.transform.localScale = new Vector3(1, 1, 1);
        // Types 0 to 2 (music, sound, notice) get a toggle, and types 3 to 5 get a next button.
        SetItemInfo(items, type, (type >= SetItemType.SetItemTypeConversionCode) ? true : false);
    }

    private string ItemName(SetItemType type)
    {
        switch (type)
        {
            case SetItemType.SetItemTypeMusic:
                return TextConstant.Music;
            case SetItemType.SetItemTypeSound:
                return TextConstant.Sound;
            case SetItemType.SetItemTypeGamesHelp:
                return TextConstant.GamesHelp;
            case SetItemType.SetItemTypeGameNotice:
                return TextConstant.GameNotice;
            case SetItemType.SetLanguage:
                return TextConstant.ChooseLanguage;
            case SetItemType.SetItemTypeConversionCode:
                return TextConstant.ConversionCode;
            default:
                break;
        }
        return null;
    }

    private Sprite GetItemSprite(SetItemType type)
    {
        string spriteName = string.Empty;
        switch (type)
        {
            case SetItemType.SetItemTypeMusic:
                spriteName = "ui_set_music_icon";
                break;
            case SetItemType.SetItemTypeSound:
                spriteName = "ui_set_sound_icon";
                break;
            case SetItemType.SetItemTypeGamesHelp:
                spriteName = "ui_set_help_icon";
                break;
            case SetItemType.SetItemTypeGameNotice:
                spriteName = "ui_set_inform_icon";
                break;
            case SetItemType.SetLanguage:
                spriteName = "ui_set_language_icon";
                break;
            case SetItemType.SetItemTypeConversionCode:
                spriteName = "ui_set_cdkey_icon";
                break;
            default:
                break;
        }
        // Types without a case keep an empty sprite name.
        Sprite sprite=ResourcesManager.LoadIconSprite(spriteName);
        return sprite;
    }

    private void SetItemInfo(GameObject item, SetItemType type, bool isNext)
    {
        SetText(item.transform, 0, ItemName(type));
        SetImage(item.transform, 1, GetItemSprite(type));
        var btn = item.transform.GetChild(3).GetComponent<Button>();
        btn.onClick.AddListener(() => { ClickNextPage(type); });
        var toggle = item.transform.GetChild(2).GetComponent<Toggle>();
        toggle.name = ItemName(type);
        // The listener is attached before isOn is assigned, so these assignments can fire
        // OnValueChanged. That call only writes back the flag just read from GameConfig. The
        // notice toggle ends up on.
        toggle.onValueChanged.AddListener(delegate { OnValueChanged(toggle.isOn, type); });
        toggle.isOn = true;
        if (type == SetItemType.SetItemTypeMusic)
        {
            toggle.isOn = GameConfig.IsMusicOn;
        }
        else if (type == SetItemType.SetItemTypeSound)
        {
            toggle.isOn = GameConfig.IsSoundOn;
        }
        // Child 3 (button) and child 2 (toggle) are mutually exclusive, so exactly one control
        // shows per row.
        if (isNext)
        {
            btn.gameObject.SetActive(true);
            toggle.gameObject.SetActive(false);
        }
        else
        {
            btn.gameObject.SetActive(false);
            toggle.gameObject.SetActive(true);
        }

    }

    private void Click_Close()
    {
        // With the language panel open, the first press only closes that panel. A second press
        // closes the whole UI and shows the bottom menu again.
        if (languagePanel.activeSelf)
        {
            languagePanel.SetActive(false);
            return;
        }

        UIManager.Instance.CloseUI(UINAME);
        UI_MainMenu_Bottom.Instance.Show();
    }

    public void OnValueChanged(bool isOn, SetItemType setItemType)
    {
        // Only music and sound are stored. The notice toggle's changes are ignored.
        switch (setItemType)
        {
            case SetItemType.SetItemTypeMusic:
                if (isOn)
                {
                    GameConfig.IsMusicOn = true;
                }
                else
                {
                    GameConfig.IsMusicOn = false;
                }
                break;
            case SetItemType.SetItemTypeSound:
                if (isOn)
                {
                    GameConfig.IsSoundOn = true;
                }
                else
                {
                    GameConfig.IsSoundOn = false;
                }
                break;
            default:
                break;
        }
    }

    public void ClickNextPage(SetItemType setItemType)
    {
        // Only the redeem code, help and language rows open panels. Every other type does nothing.
        switch (setItemType)
        {
            case SetItemType.SetItemTypeNone:
                break;
            case SetItemType.SetItemTypeMusic:
                break;
            case SetItemType.SetItemTypeSound:
                break;
            case SetItemType.SetItemTypeGameNotice:
                break;
            case SetItemType.SetItemTypeConversionCode:
                panel_Code.SetActive(true);
                break;
            case SetItemType.SetItemTypeGamesHelp:
                gameHelpUIPanel.SetActive(true);
                break;
            case SetItemType.SetLanguage:
                languagePanel.SetActive(true);
                // Set before the current language's toggle is switched on, so the resulting change
                // call shows no hint.
                isOpen = true;

                switch (LocalizationManager.GetInstance.curLanguage)
                {
                    case IDConstant.zhCN:
                        lantoggles[0].isOn = true;
                        lanGrid.GetComponent<ToggleGroup>().NotifyToggleOn(lantoggles[0], true);
                        break;
                    case IDConstant.en:
                        lantoggles[1].isOn = true;
                        lanGrid.GetComponent<ToggleGroup>().NotifyToggleOn(lantoggles[1], true);
                        break;
                    case IDConstant.zhHK:
                        lantoggles[2].isOn = true;
                        lanGrid.GetComponent<ToggleGroup>().NotifyToggleOn(lantoggles[2], true);
                        break;
                }
                break;
            default:
                break;
        }
    }

    public void BindResult(UnityWebRequest uwr)
    {
        string str = uwr.downloadHandler.text;

        // A reply of "0" means failure and "1" means success. Any other reply shows nothing.
        if (str.Equals("0"))
        {
            Debug.Log("---------------------------------------绑定失败");
            UIManager.Instance.ShowRemind("绑定失败");

        }
        else if (str.Equals("1"))
        {
            Debug.Log("---------------------------------------绑定成功");
            UIManager.Instance.ShowRemind("绑定成功");

        }
    }
    /// <summary>
    /// 关闭
    /// </summary>

    private void Click_CloseCodePanel()
    {
        panel_Code.SetActive(false);
    }

    private void Click_GetReward()
    {
        string code = input_gamecode.text;
        Debug.Log(">>>>>>>>>>>>>>>>>" + code);
        SendCode(code);
    }

    void SendCode(string _code)
    {
        // The {0} slot of GlobalSetting.rewardcodeurl gets the device uuid and {1} gets the code.
        // getRewardResult handles the reply.
        string url = string.Format(GlobalSetting.rewardcodeurl, NetworkManager.uuid, _code);
        Debug.Log("---------------------:" + url);
        NetworkManager.Get(url, getRewardResult);
    }

    public void getRewardResult(UnityWebRequest request)
    {
        string content = request.downloadHandler.text;
        Debug.Log("&&&&&&getRewardResult&&&&&&&&&&: " + content);
        // Replies other than "0", "1" and "2" show "Error". Only "1" also raises the mail red
        // point with a value of 1 and closes the code panel.
        string str = "Error";
        if (content.Equals("0"))
        {
            str = TextConstant.gamecodewarnninghint0;
        }
        else if (content.Equals("1"))
        {
            EventCenter.Broadcast<int>(EventCenter.EventType.MailRedPoint, 1);
            str = TextConstant.gamecodewarnninghint1;
            Click_CloseCodePanel();
        }
        else if (content.Equals("2"))
        {
            str = TextConstant.gamecodewarnninghint2;
        }
        UIManager.Instance.ShowRemind(str);
    }


    private void SendFeedBack()
    {
        Debug.Log("Problem FeedBack:发送");
        Debug.Log("填写的内容:" + feedBack_Content.text);
        Debug.Log("Email:" + feedBack_Email.text);
        Debug.Log("User Id:" + feedBack_UseId.text);
        Debug.Log("选择照片Url:");
    }

    private void CannelFeedBack()
    {
        problemFeedBack.SetActive(false);
    }

    private void ChooseFeedBack()
    {
         GalleryManager.Instance.GetPhoto(GetPhotoType.Gallery, texture =>
        {
            Debug.LogWarning("...ChooseFeedBack...");
        }, false);
    }

    private void CloseFeedBack()
    {
        problemFeedBack.SetActive(false);
    }

    private void CloseGameHelp()
    {
        // At level 1 this returns to the type list instead of hiding the panel. Only a close at
        // level 0 hides the panel.
        if (helpLevel == 0)
        {
            gameHelpUIPanel.SetActive(false);
        }
        else if (helpLevel == 1)
        {
            helpLevel = 0;
            InitHelpTypeList();
        }
    }

    private void CloseGameHelpContent()
    {
        Debug.Log("Game help Content:关闭");
        // helpLevel stays 1, so the entry list behind the content panel is still shown.
        gameHelpContentUIPanel.SetActive(false);
    }

    void Update()
    {

    }
}
