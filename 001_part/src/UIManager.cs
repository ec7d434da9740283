/*
 * Keeps one persistent UI root that opens screens by name and drives the shared HUD: currency
 * buttons, timed toast panels, grey-out materials, building show/hide and map-editor visibility.
 * OpenUI(name) loads a prefab from Resources, parents it under this canvas and records it in
 * allUI. CloseUI runs any close callbacks stored in actions for that name, destroys the object,
 * removes it, and re-enables building clicks after a short delay. CanClickBuilding is cleared by
 * most opens and restored here only through that delayed step, so opens and closes must stay
 * paired. UI_BuildingOption is toggled through its own singleton rather than loaded or destroyed.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; a later copy of this component never replaces it.
    /// </summary>
    private static UIManager instance;
    /// <summary>
    /// Becomes true whenever OpenUI(string) loads a screen and false once closing leaves allUI
    /// empty; PrintOpenUI logs only while it is true.
    /// </summary>
    public bool isOpen;
    public Animator titleAnim;
    public Text text_title;
    const string ANIM_SHOWTITLE = "showedittile";
    const string ANIM_HIDETITLE = "hideedittile";
    const string ANIM_SHOWBUILDINGBUTTON = "showbuildingflagbtn";
    const string ANIM_HIDEBUILDINGBUTTON = "hidebuildingflagbtn";
    public GameObject btn_showbuildings;
    public GameObject btn_closeMapEditor;
    /// <summary>
    /// Screen name to live instance. A key here is what GetUI and IsUIOpenByName go by, and
    /// OpenUI(string) returns early on an existing key, so each name has at most one instance.
    /// </summary>
    private Dictionary<string, GameObject> allUI = new Dictionary<string, GameObject>();
    [HideInInspector]
    public bool isShowBuildings = true;
    public Sprite[] sprites;

    /// <summary>
    /// Close callbacks per screen name, added by OpenUI(name, params Action[]) and run once by
    /// CloseUI before removal. IsUIOpen reports a name as open only while an entry exists here, so
    /// screens opened through the single-argument OpenUI are not seen by it.
    /// </summary>
    private Dictionary<string, Action[]> actions = new Dictionary<string, Action[]>();

    /// <summary>
    /// Starts true, meaning the main task panel is slid in.
    /// </summary>
    private bool isShowMainTaskPanel = true;

    /// <summary>
    /// Cleared by OpenUI(string) for most names and set back 0.3 s after CloseUI;
    /// CloseUIWithOutDelayClick does not restore it.
    /// </summary>
    public bool CanClickBuilding = true;

    public System.Action CloseOtherUI;

    //上面小的
    public Text TxtCoin;
    public Text TxtTicket;
    public static Shizhengting shizhengting;
    public GameObject go_Remind;

    //公共的提示
    public GameObject RemindCommon;

    //增加金币和门票
    public Button BtnAddCoins;
    public Button BtnAddTicket;

    //战斗需要隐藏的UI
    [SerializeField]
    public GameObject[] BattleNeedHideUI;

    //被CameraController控制是否显示的UI
    public GameObject[] MapEditorNeedHideUI;

    public Material GrayMaterail;
    /// <summary>
    /// Captured from the first non-null image given to SetImageGray and used by every later restore
    /// of images and texts; it stays null until that first call.
    /// </summary>
    private Material NormalMaterail;

    public GameObject textRemindAuto;

    //主界面UI
    public GameObject MainUI;

    /// <summary>
    /// Accumulates frame time so Update acts once per whole second.
    /// </summary>
    private float timedelay = 0;

    public Transform HudParent;

    public GameObject globalMask;

    //正常显示的主画布
    Canvas myCanvas;

    //提示预览文本画布
    public GameObject previewCanvas;
    //好几个文本，用以代表不同含义的预览
    //0移动，1旋转，2升级，3
    public Text[] text_Preview;

    //建筑生产提示
    public GameObject remind_factory_Buss;
    //TASK
    public GameObject taskMainContent;
    public Sprite[] maintaskBtnSprites;
    public Text txtTaskGuide;

    public Button BtnNoviceGift;

    public GameObject NoviceGiftGo;

    int noviceGiftState = 0;

    [HideInInspector]
    public float doubleCoinTime =0f;

    public GameObject GoDoubleCoinTime;

    public Image ImgDoubleCoinTime;

    public Transform AdsSpeedupBtn0Pos;
    public Transform AdsSpeedupBtn1Pos;

    public UI_Ads_Button adsBtn;

    public void Click_OpenNoviceGift()
    {
        OpenUI("UI_gift");
    }

    //签到
    public Button btnWheel;
    public Button btnCheckin;
    public GameObject activitiesObj;

    /// <summary>
    /// Set to 0 by the coin button and 1 by the ticket button just before the shared shop screen
    /// opens.
    /// </summary>
    public int DiamondAndGoldType;

    public void ClickCheckin()
    {
        OpenUI("UI_Sign_in");

    }

    public void ClickBtnWheel()
    {
        OpenUI("UI_Luckyturntable");
    }

    //显示广告buff加速按钮
    public void SpawnAdsBuffBtn()
    {
        // When a guide instance exists, the button is placed only while that guide is running.
        if (GameConfig.ShowAds == false) return;
        if (null != UI_Guide.Instance && false == UI_Guide.Instance.isGuide) return;
        // Resets scale to one and puts the button at world x -50, at the height of
        // AdsSpeedupBtn0Pos.
        adsBtn.transform.localScale = Vector3.one;
        adsBtn.transform.position = new Vector3(-50f,AdsSpeedupBtn0Pos.position.y);
    }

    public void CheckMainQuestBtn()
    {
        //开局把当前主线任务交给任务面板
        task_main_button.Instance.InitNextQuest(GameMain.player.mainQuestInstance, true);
    }

    /// <summary>
    /// Three cases. With matchWidthOrHeight exactly 1 it returns reference height over screen
    /// height, e.g. 1920 / 1080 = 1.78. On a portrait screen it returns reference width over screen
    /// width. Otherwise it returns screen width over reference width, the inverse ratio.
    /// </summary>
    public float GetScreenScale()
    {
        var scaler = this.gameObject.GetComponent<CanvasScaler>();
        if (scaler.matchWidthOrHeight == 1)
        {
            return scaler.referenceResolution.y / Screen.height;
        }
        else 
            if (Screen.width < Screen.height)
        {
            return scaler.referenceResolution.x / Screen.width;
        }
        
        return Screen.width / scaler.referenceResolution.x;
    }

    //点击主任务按钮
    public void ClickShowHideMainTaskBtn()
    {
        if (isShowMainTaskPanel)
        {
            isShowMainTaskPanel = false;
            ShowMainQuestPanel(isShowMainTaskPanel);
        }
        else
        {
            //显示
            isShowMainTaskPanel = true;
            ShowMainQuestPanel(isShowMainTaskPanel);
        }
    }

    /// <summary>
    /// Sets the flag directly so the next ClickShowHideMainTaskBtn toggles from the state the guide
    /// chose.
    /// </summary>
    public void ShowMainQuestPanelForGuide(bool isShow)
    {
        isShowMainTaskPanel = isShow;
        ShowMainQuestPanel(isShowMainTaskPanel);
    }

    public void ShowMainQuestPanel(bool isShow)
    {
        if (!isShow)
        {
            // Converts the panel's rect width into a world x offset through GetScreenScale; e.g.
            // width 400 at scale 2 tweens the panel to x -200 over 0.2 s.
            var w = taskMainContent.GetComponent<RectTransform>().rect.width / GetScreenScale();
            taskMainContent.transform.DOMoveX( - w, 0.2f);
        }
        else
        {
            // Slides back to world x 0 over the same 0.2 s.
            taskMainContent.transform.DOMoveX(0, 0.2f);
        }
    }

    public void ClickMainTaskPanel()
    {
        //再点一次收起主线任务面板
        if (IsUIOpenByName("QuestUIItemMain"))
        {
            CloseUI("QuestUIItemMain");
            return;
        }
        //面板和领奖都按任务id从QuestionManager取任务，先把当前主线任务放进去
        QuestionInstance quest = GameMain.player.mainQuestInstance;
        // The indexer overwrites any earlier entry with the same questId instead of throwing on a
        // duplicate.
        MonoSingletion<QuestionManager>.Instance.dictionary[quest.questId] = quest;
        OpenUI("QuestUIItemMain");
        QuestEventArgs e = new QuestEventArgs();
        e.questID = quest.questId;
        // GetUI finds the instance right away because OpenUI(string) adds it to allUI
        // synchronously.
        GetUI("QuestUIItemMain").GetComponent<QuestUIItemMain>().Init(e);
    }

    public static UIManager Instance { get { return instance; } }

    private void Awake()
    {
        if (instance == null)
            instance = this;
        NoviceGiftGo.SetActive(false);
        // Keeps this UI root alive across scene loads; the two ad listeners below are removed in
        // OnDestroy.
        DontDestroyOnLoad(this);
        btn_showbuildings.GetComponent<Button>().onClick.AddListener(Click_ShowHideBuildings);
        btn_showbuildings.SetActive(false);
        btn_closeMapEditor.SetActive(false);
        myCanvas = GetComponent<Canvas>();
        btn_closeMapEditor.GetComponent<Button>().onClick.AddListener(ClickCloseMapEdior);
        // The double-coin button is shown and wired only when ads are enabled; the ad events below
        // can still toggle it later.
        if (GameConfig.ShowAds)
        {
            GoDoubleCoinTime.SetActive(true);
            GoDoubleCoinTime.GetComponent<Button>().onClick.AddListener(ClickAdsDoubleCoinBtn);
        }
        else
        {
            GoDoubleCoinTime.SetActive(false);
        }

        EventCenter.AddListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);

    }

    public void ClickAdsDoubleCoinBtn()
    {
        // Clicks are ignored while a doubling countdown is still running. Otherwise a confirm
        // dialog is shown, and its confirm callback plays the ad.
        if (GameConfig.DoubleCoinsTime > 0) return;

        MtaForGame.TrackClickAdsButton(777);

        UI_build_hh_submenu_warm.Instance.Init(ShowDoubleCoinAds,null,"",TextConstant.watchadsfordoublecoins);
    }

    void ShowDoubleCoinAds()
    {
        //开启翻倍
        GameMain.Instance.ShowAds(null, 777);
    }

    public void HideMainCanvas()
    {
        // Switches the canvas to display index 1 instead of disabling it, so it stops drawing on
        // the first display while its objects stay active.
        myCanvas.targetDisplay = 1;
    }

    public void ShowMainCanvas()
    {
        myCanvas.targetDisplay = 0;
    }

    //预览操作文本相关
    public void ShowPreviewText(string content,int pos)
    {
        // pos picks the single preview text to show; e.g. pos 1 with four texts leaves only index
        // 1 active. The main canvas stays hidden until HidePreviewText. A pos outside the array
        // throws after every text has been deactivated.
        HideMainCanvas();
        previewCanvas.SetActive(true);
        for (int i = 0; i < text_Preview.Length; i++)
        {
            text_Preview[i].gameObject.SetActive(i == pos);
        }
        text_Preview[pos].text = content;
    }

    public void HidePreviewText()
    {
        ShowMainCanvas();
        previewCanvas.SetActive(false);
    }

    public void CheckGiftBtnState()
    {
        // An empty gift list hides the gift entry; otherwise it is activated only if it was
        // hidden.
        if (GameDataManager.giftList.Count == 0)
        {
            NoviceGiftGo.SetActive(false);
            return;
        }   
        if(NoviceGiftGo.activeSelf == false)NoviceGiftGo.SetActive(true);
    }

    void Start()
    {
        CheckGiftBtnState();
        btnWheel.onClick.AddListener(ClickBtnWheel);
        BtnAddCoins.onClick.AddListener(ClickAddCoins);
        BtnAddTicket.onClick.AddListener(ClickAddTicket);
        btnCheckin.onClick.AddListener(ClickCheckin);
        BtnNoviceGift.onClick.AddListener(Click_OpenNoviceGift);

        //隐藏建筑按钮多语言
        //下值
        btn_showbuildings.transform.GetChild(0).GetComponent<Text>().text =TextConstant.mainmenu_hidebtnlabels[1];
        //上值
        btn_showbuildings.transform.GetChild(1).GetComponent<Text>().text = TextConstant.mainmenu_hidebtnlabels[0];
        btnCheckin.GetComponentInChildren<Text>().text = TextConstant.checkintitle;
        btnWheel.GetComponentInChildren<Text>().text = TextConstant.wheeltitle;
        for (int i = 0; i < MapBuildingManager.hint.Count; i++)
        {
            // Setting parent directly keeps each hint's world position while moving it under this
            // canvas.
            MapBuildingManager.hint[i].transform.parent = transform;
        }
        SpawnAdsBuffBtn();
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
    }

    public void RewardAdsLoaded(int _e)
    {
        // The event argument is ignored; an ad becoming available shows both ad buttons, and
        // closing a rewarded ad hides them.
        GoDoubleCoinTime.SetActive(true);
        adsBtn.gameObject.SetActive(true);
    }

    public void RewardAdsClose(int _e)
    {
        GoDoubleCoinTime.SetActive(false);
        adsBtn.gameObject.SetActive(false);
    }


    private void Update()
    {
        timedelay += Time.deltaTime;
        // Once a full second has accumulated, one second is taken off the doubling countdown. The
        // fill is the remaining time over GameConfig.doubleCoinsTime, e.g. 45 of 60 gives 0.75.
        // timedelay is already 0 by then, so it adds nothing.
        if (timedelay >= 1f)
        {
            timedelay = 0;
            if (GameConfig.DoubleCoinsTime > 0)
            {
                GameConfig.DoubleCoinsTime--;
                ImgDoubleCoinTime.fillAmount = (GameConfig.DoubleCoinsTime - timedelay) / GameConfig.doubleCoinsTime;
            }
        }
    }

    public void CheckExtendMap()
    {
        if (GameMain.player == null)
            return;

        // Looks up the extend template for the next area (OpenAreaIndex + 1) and stops when none
        // exists.
        AreaExtend areaExtend = AreaExtendTemplateManager.GetMapcopyLevelTemplate(GameMain.player.OpenAreaIndex + 1);
        if (areaExtend == null)
        {
            return;
        }

        var itemids = areaExtend.GetItemIds();
        var itemcounts = areaExtend.GetItemCount();

        int isOkCount = 0;
        for (int i = 0; i < itemids.Length; i++)
        {
            if (GameMain.player.bag.GetItemCountByTemplateId(itemids[i]) >= itemcounts[i])
            {
                isOkCount++;
            }
        }
    }

    public void ShowTextRemind(string content,int secs = 1)
    {
        // Turns literal backslash-n sequences into real line breaks before display.
        content = content.Replace("\\n", "\n");
        textRemindAuto.transform.GetChild(0).GetComponent<Text>().text = content;

        //移动到面板前面
        textRemindAuto.transform.SetAsLastSibling();

        textRemindAuto.SetActive(true);
        // A coroutine hides the toast after secs seconds; the default is 1.
        StartCoroutine(ShowTextRemind(secs));
    }

    IEnumerator ShowTextRemind(int secs)
    {
        yield return new WaitForSeconds(secs);
        textRemindAuto.SetActive(false);
    }

    public void SetBattleNeedHideUI(bool enabled)
    {
        Debugger.Log("SetBattleNeedHideUI>>>>>>>>>>>>>", Debugger.DebuggerColor.Red);
        if (BattleNeedHideUI != null)
        {
            for (int i = 0; i < BattleNeedHideUI.Length; i++)
            {
                var go = BattleNeedHideUI[i];
                // During an active guide, UI_ActivityButtons is left as it is when enabling. Null
                // entries fall through and are ignored by SetCanvaseGroupEnabled.
                if (go != null && go.name.Equals("UI_ActivityButtons") && UI_Guide.Instance != null && UI_Guide.Instance.isGuide && enabled)
                {
                   
                }
                else
                {
                    SetCanvaseGroupEnabled(go, enabled);
                }
            }
        }
    }

    public void SetCanvaseGroupEnabled(GameObject go, bool enabled)
    {
        if (go != null)
        {
            // Fading through CanvasGroup keeps the object and its scripts active while making it
            // invisible and unclickable. Objects without a CanvasGroup are left untouched.
            var canvaseGroup = go.GetComponent<CanvasGroup>();
            if (canvaseGroup != null)
            {
                canvaseGroup.alpha = enabled ? 1 : 0;
                canvaseGroup.interactable = enabled;
                canvaseGroup.blocksRaycasts = enabled;
            }
        }
    }

    public void SetHideUIByEditorMode(bool ishide)
    {
        Debugger.Log("SetHideUIByEditorMode=================", Debugger.DebuggerColor.Green);
        if (MapEditorNeedHideUI != null)
        {
            for (int i = 0; i < MapEditorNeedHideUI.Length; i++)
            {
                var go = MapEditorNeedHideUI[i];
                // Same guide exception as SetBattleNeedHideUI, but the flag is inverted: true
                // hides.
                if (go != null && go.name.Equals("UI_ActivityButtons") && UI_Guide.Instance != null && UI_Guide.Instance.isGuide && ishide)
                {

                }
                else
                {
                    SetCanvaseGroupEnabled(go, !ishide);
                }
            }
        }
    }

    public void SetRoadEditorMode(bool ishide)
    {
        if (MapEditorNeedHideUI != null)
        {
            for (int i = 0; i < MapEditorNeedHideUI.Length; i++)
            {
                // Every entry is affected except those whose name contains UI_MainMenu_Bottom;
                // there is no guide exception here.
                if (MapEditorNeedHideUI[i] != null && !MapEditorNeedHideUI[i].name.Contains("UI_MainMenu_Bottom"))
                {
                    SetCanvaseGroupEnabled(MapEditorNeedHideUI[i], !ishide);
                }
            }
        }
    }

    //点击增加金币
    public void ClickAddCoins()
    {
        // In shop test mode the button grants 9999 directly instead of opening the shop.
        if (GameConfig.ItemShopForTest)
        {
            GameMain.player.AddGoldCoin(9999);
        }
        else
        {
            DiamondAndGoldType = 0;
            OpenUI("UI_shop_DiamondAndGold");
        }       
    }

    //点击增加门票
    public void ClickAddTicket()
    {
        if (GameConfig.ItemShopForTest)
        {
            GameMain.player.AddDiamond(9999);
        }
        else
        {
            DiamondAndGoldType = 1;
            OpenUI("UI_shop_DiamondAndGold");
        }
    }
    
    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="content"></param>
    /// <param name="pos"></param>
    public void ShowCommonRemind(string title,int titleQuality,string title1,string content, Vector3 pos)
    {
        // Only title1 is converted here; content is converted inside the coroutine.
        string title11 = title1.Replace("\\n", "\n");
        RemindCommon.transform.position = pos;
        // Starting the coroutine by name allows only one argument, so all four values travel as
        // one string array; quality goes as text and is parsed back in SetCommonRemind.
        this.StartCoroutine("SetCommonRemind", new string[] { title, title11, content, titleQuality.ToString() });
    }

    IEnumerator SetCommonRemind(string[] contents)
    {
        int quality = int.Parse(contents[3]);
        //移动到面板前面
        RemindCommon.transform.SetAsLastSibling();

        RemindCommon.SetActive(true);
        Text t1 = RemindCommon.transform.GetChild(0).GetComponent<Text>();
        t1.text = contents[0];
        
        Outline outline = t1.GetComponent<Outline>();
        if (outline != null)
        {
            Color outlineColor;
            // quality indexes GameConfig.QualityOutlineColor, and that HTML colour string becomes
            // the title outline colour.
            ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[quality], out outlineColor);
            outline.effectColor = outlineColor;
        }

        RemindCommon.transform.GetChild(1).GetComponent<Text>().text = contents[1];
        Text t2 = RemindCommon.transform.GetChild(2).GetComponent<Text>();
        string content = contents[2].Replace("\\n", "\n");
        t2.text = content;
        // The panel hides itself after a fixed 1 second.
        yield return new WaitForSeconds(1f);
        RemindCommon.SetActive(false);
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="title">左面的标题</param>
    /// <param name="title1"></param>
    /// <param name="content"></param>
    /// <param name="pos"></param>
    /// 建造和升级时用到
    public void ShowRemind_Produce(string title, string title1, string content, Vector3 pos)
    {
        // A null title1 stays null, and null or empty content is passed on unchanged;
        // SetRemind_Produce hides the text for either.
        if (title1!=null)
        {
            title1 = title1.Replace("\\n", "\n");
        }
        if (content != null && !content.Equals(""))
        {
            content = content.Replace("\\n", "\n");
        }
        remind_factory_Buss.transform.position = pos;

        this.StartCoroutine("SetRemind_Produce", new string[] { title, title1, content });
    }

    IEnumerator SetRemind_Produce(string[] contents)
    {
        //移动到面板前面
        remind_factory_Buss.transform.SetAsLastSibling();
        remind_factory_Buss.SetActive(true);
        remind_factory_Buss.transform.GetChild(0).GetComponent<Text>().text = contents[0];
        Text text2 = remind_factory_Buss.transform.GetChild(1).GetComponent<Text>();
        // Each secondary text is hidden when its string is null or empty and shown otherwise.
        text2.gameObject.SetActive(!(contents[1] == null || contents[1].Equals("")));
        text2.text = contents[1];
        Text text3 = remind_factory_Buss.transform.GetChild(2).GetComponent<Text>();
        text3.gameObject.SetActive(!(contents[2] == null || contents[2].Equals("")));
        text3.text = contents[2];
        yield return new WaitForSeconds(1f);
        remind_factory_Buss.SetActive(false);
    }

    public void ShowRemind(string text)
    {
        this.StartCoroutine("SetRemind", text);
    }

    IEnumerator SetRemind(string text)
    {
        go_Remind.transform.SetAsLastSibling();
        go_Remind.transform.GetChild(0).GetComponent<Text>().text = text;
        go_Remind.SetActive(true);
        yield return new WaitForSeconds(1f);
        go_Remind.SetActive(false);
    }

    public void SetImageGray(Image image)
    {
        // Only the first non-null image's original material is remembered, and it is reused to
        // restore every other image and text.
        if (NormalMaterail == null && image != null)
        {
            NormalMaterail = image.material;
        }
        if (image != null)
        {
            image.material = GrayMaterail;
        }   
    }

    public void SetTextGray(Text text)
    {
        if (text != null)
        {
            text.material = GrayMaterail;
        }
    }

    public void SetImageNormal(Image image)
    {
        if (image != null)
        {
            // Before any SetImageGray call, NormalMaterail is null and is assigned as is.
            image.material = NormalMaterail;
        }
    }

    public void SetTextNormal(Text text)
    {
        if (text != null)
        {
            text.material = NormalMaterail;
        }
    }
    
    public void Click_ShowHideBuildings()
    {
        // The flag is read first and flipped at the end, so each click alternates between hiding
        // and showing every building and swaps which label child is visible.
        if (isShowBuildings)
        {
            GameDataManager.SetAllBuildingsObjEnabled(false);
            btn_showbuildings.transform.GetChild(0).gameObject.SetActive(false);
            btn_showbuildings.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            GameDataManager.SetAllBuildingsObjEnabled(true);
            btn_showbuildings.transform.GetChild(0).gameObject.SetActive(true);
            btn_showbuildings.transform.GetChild(1).gameObject.SetActive(false);
        }
        isShowBuildings = !isShowBuildings;
    }

    public void Click_HideBuildings()
    {
        // Leaves isShowBuildings and the button labels unchanged.
        GameDataManager.SetAllBuildingsObjEnabled(false);
    }

    public void Click_ShowBuildings()
    {
        // Acts only after the toggle has hidden buildings; the flag itself is not changed here.
        if (!isShowBuildings)
        {
            GameDataManager.SetAllBuildingsObjEnabled(true);
        }
    }

    public void ClickCloseMapEdior()
    {
        MapControl.Instance.SetMapModleEditorState(false);
        // Leaving editor mode also cancels the building option panel if it is registered as open.
        if (IsUIOpenByName("UI_BuildingOption")) UI_BuildingOption.Instance.click_cancel();
    }

    public void ShowCloseEditorBtton(bool state)
    {
        btn_closeMapEditor.SetActive(state);
    }

    public void ShowBuilingBtns()
    {
        btn_showbuildings.SetActive(true);
        btn_showbuildings.transform.GetChild(0).gameObject.SetActive(true);
        btn_showbuildings.transform.GetChild(1).gameObject.SetActive(false);
        // Resets the label children to the shown state and tweens the button up to full size over
        // 0.5 s; HideBuilingBtns shrinks it to zero but keeps it active.
        btn_showbuildings.transform.DOScale(Vector3.one, 0.5f);

    }

    public void HideBuilingBtns()
    {
        btn_showbuildings.transform.DOScale(Vector3.zero, 0.5f);
    }

    public void ShowTitle(string name)
    {
        text_title.transform.parent.SetAsLastSibling();
        text_title.text = name;
        // Rebind resets the animator, so the show state replays from the start even when it is
        // already playing; a zero-length CrossFade switches immediately.
        titleAnim.Rebind();
        titleAnim.CrossFade(ANIM_SHOWTITLE, 0f);
    }

    public void HideTitle()
    {
        titleAnim.CrossFade(ANIM_HIDETITLE, 0f);
    }

    private void click_OpenBuildingPanel()
    {
        OpenUI("Panel_ChooseBuilding");
    }

    public void OpenUI(string name, params Action[] action)
    {
        // UI_BuildingOption is registered with its singleton object and switched on. That path
        // skips the CanClickBuilding, isOpen and guide updates made by OpenUI(string).
        if ("UI_BuildingOption".Equals(name))
        {
            if (!allUI.ContainsKey(name))
            {
                allUI.Add(name, UI_BuildingOption.Instance.gameObject);
            }
            UI_BuildingOption.Instance.SetUIState(true);
        }
        else
        {
            OpenUI(name);
        }
        if (action != null)
        {
            // Callbacks are stored only on the first registration for a name; later ones are
            // ignored until CloseUI removes the entry. An empty array still creates an entry,
            // which makes IsUIOpen true.
            if (!actions.ContainsKey(name))
                actions.Add(name, action);
        }     
    }
   
	/// <summary>
    ///  道具，金币，钻石，体力显示获得文本
    /// </summary>
    /// <param name="type"></param>
    /// <param name="IconName"></param>
    /// <param name="ItemName"></param>
	public void ShowGetItemTip(BuoyancyPromptManager.itemTipType type, string IconName, string ItemName, int count = 1,int quality = 0)
    {
        //引导第一阶段屏蔽UI显示
        if (UI_Guide.Instance != null &&
            UI_Guide.Instance.isGuide == true &&
            UI_Guide.Instance.guideProgress != null &&
            UI_Guide.Instance.guideProgress.currentGuideStepIndex
            < 12) return;

        // IsUIOpen checks actions, and OpenUI(string) adds none there, so this guard passes every
        // time. The repeat OpenUI returns early on the existing instance but still clears
        // CanClickBuilding.
        if (IsUIOpen("ui_build_hint_common") == false)
            OpenUI("ui_build_hint_common");

        BuoyancyPromptManager.Instance.AddItemInfoTip(type, IconName, ItemName, count,quality);
    }

    public void ShowTwoTextTip(string str_1 , string str_2)
    {
        //引导第一阶段屏蔽UI显示
        if (UI_Guide.Instance != null &&
            UI_Guide.Instance.isGuide == true &&
            UI_Guide.Instance.guideProgress != null &&
            UI_Guide.Instance.guideProgress.currentGuideStepIndex
            < 12) return;

        if (IsUIOpen("ui_build_hint_common") == false)
            OpenUI("ui_build_hint_common");

        // Two-text tips go through the same queue with count and quality set to 0.
        BuoyancyPromptManager.Instance.AddItemInfoTip(BuoyancyPromptManager.itemTipType.twoRext , str_1 , str_2, 0, 0);
    }

    #region 需要用到UIM获取UI物体的接口
    //获取界面物体Go
    //可用接口调用界面接口
    public GameObject GetUI(string uiName)
    {
        // Returns null for a name that is not open.
        if (allUI.ContainsKey(uiName))return allUI[uiName];
        return null;
    }

    public bool IsUIOpen(string name)
    {
        if (actions.ContainsKey(name))
        {
            return true;
        }
        else return false;
    }

    /// <summary>
    /// 这个地方是为了初始化block按钮到CloseUI的对应关系
    /// </summary>
    /// <param name="name"></param>是否打开的判断用的
    /// <returns></returns>
    public bool IsUIOpenByName(string name)
    {
        // Checks allUI, unlike IsUIOpen, which checks registered close callbacks.
        if (allUI.ContainsKey(name))
        {
            return true;
        }
        else return false;
    }

    public void OpenHeroHouseInfo(string name, StructureData data)
    {
        OpenUI(name);
        // The entry exists here because OpenUI(string) adds the name to allUI before returning.
        // The component checks below use Unity's null test, so a screen without the expected
        // component is left uninitialised.
        GameObject t_go = allUI[name];
        if (t_go != null)
        {
            UI_build_herohouse ui_hero = t_go.GetComponent<UI_build_herohouse>();
            if (ui_hero)
            {
                ui_hero.Init(data);
            }
        }
    }

    public void OpenProductUI(Structure structure)
    {
        OpenUI("UI_build_production");
        GameObject t_go = allUI["UI_build_production"];
        if (t_go)
        {
            var temp = t_go.GetComponent<UI_build_production>();
            if (temp)
            {
                temp.Init(structure);
            }
        }
    }

    public void OpenFactoryUI(Structure structure)
    {
        OpenUI("UI_build_factory");
        GameObject t_go = allUI["UI_build_factory"];
        if (t_go)
        {
            var temp = t_go.GetComponent<UI_build_factory>();
            if (temp)
            {
                temp.Init(structure);
            }
        }
    }
    #endregion

    public void OpenUI(string name)
    {
        // The flag is cleared before the already-open check, so reopening an open screen still
        // blocks building clicks until a later close.
        if (!name.Equals("UI_Guide") 
            &&!name.Equals("task_main_button") 
            && !name.Equals("UI_Loading")) CanClickBuilding = false;
        if (allUI.ContainsKey(name))
        {
            return;
        }
        // The prefab path is GameConfig.ResoucePath + GameConfig.UIPath + name, loaded
        // synchronously.
        GameObject prefab = Resources.Load(GameConfig.ResoucePath + GameConfig.UIPath + name) as GameObject;
        if (prefab == null) Debug.LogError("can not load UI " + name);
        GameObject go = Instantiate(prefab, this.transform);
        allUI.Add(name, go);
        if (name.Equals("task_main_button"))
        {
            //挂载节点,将来某种情况需要手动关闭UI
            //一般情况不需要这样操作,直接使用CloseUI
            MapEditorNeedHideUI[3] = go;
        }
        isOpen = true;
        // The guide is told about every opened screen except UI_townhall_upgrade and
        // UI_build_smithy. The WaitOpenUI broadcast with {1} is sent only when that event has
        // listeners.
        if (UI_Guide.Instance != null && !name.Equals("UI_townhall_upgrade"))
        {
            if(!name.Equals("UI_build_smithy"))UI_Guide.Instance.RefreshOpenUIState(name);
            //引导第4阶段时候，打开锤子工坊UI界面时候记录事件，第3阶段打开界面检测
            if (!name.Equals("UI_build_smithy") && EventCenter.HasEventType(EventCenter.EventType.WaitOpenUI))
            {
                EventCenter.Broadcast<int[]>(EventCenter.EventType.WaitOpenUI, new int[] { 1 });
            }
        }
    }

    public void PrintOpenUI()
    {
        if (isOpen)
        {
            StringBuilder stringbuilder = new StringBuilder();
            foreach (var item in allUI.Keys)
            {
                stringbuilder.Append(allUI[item] + "  ");
            }
            Debugger.Log(stringbuilder.ToString(), Debugger.DebuggerColor.Blue);
        }
    }

    public void DelayClick()
    {
        StartCoroutine(DelayBuldingClick());
    }

    IEnumerator DelayBuldingClick()
    {
        // The 0.3 s wait is how CanClickBuilding is restored after a close.
        yield return new WaitForSeconds(0.3f);
        CanClickBuilding = true;
    }

    public void CloseUI(string name)
    {
        // Callbacks run before the screen is removed, even when the name is not in allUI. If one
        // throws, the rest are skipped and the entry stays.
        if (actions.ContainsKey(name))
        {
            foreach (var item in actions[name])
            {
                item();
            }
            actions.Remove(name);
        }
        if (allUI.ContainsKey(name))
        {
            GameObject go = allUI[name];
            // UI_BuildingOption is hidden through its singleton and kept; every other screen is
            // destroyed.
            if ("UI_BuildingOption".Equals(name))
            {
                UI_BuildingOption.Instance.SetUIState(false);
            }
            else
            {
                Destroy(go);
            }          
            allUI.Remove(name);
            if (allUI.Count == 0)
            {
                isOpen = false;
            }
        }
        // The delayed click restore is started even for names that were not open.
        DelayClick();
    }

    /// <summary>
    /// Same callback and removal steps as CloseUI, but with no UI_BuildingOption exception and no
    /// delayed CanClickBuilding restore.
    /// </summary>
    public void CloseUIWithOutDelayClick(string name)
    {
        if (actions.ContainsKey(name))
        {
            foreach (var item in actions[name])
            {
                item();
            }
            actions.Remove(name);
        }
        if (allUI.ContainsKey(name))
        {
            GameObject go = allUI[name];
            Destroy(go);
            allUI.Remove(name);
            if (allUI.Count == 0)
            {
                isOpen = false;
            }
        }
    }

    //点击主按钮中的加号按钮
    public void ClickExtendArea()
    {
        // OpenUI(string) stores no actions entry, so this guard passes on every click and Init
        // reruns on the existing instance.
        if (!IsUIOpen("UI_map_extend"))
        {
            OpenUI("UI_map_extend");
            UI_map_extend.Instance.Init();        
        }
    }

    /// <summary>
    /// 设置主界面UI显示
    /// </summary>
    /// <param name="enabled"></param>
    public void SetMainUIEnabled(bool enabled)
    {
        if (MainUI != null)
        {
            MainUI.SetActive(enabled);
        }
    }
    
    /// <summary>
    /// 显示加载界面
    /// </summary>
    /// <param name="maxCount"></param>
    public void ShowLoadingWindow(float maxCount, System.Action func = null)
    {
        // UI_Loading.Instance is used right after OpenUI, so it must already be set when OpenUI
        // returns.
        if (UI_Loading.Instance == null)
        {
            OpenUI("UI_Loading");
        }
        UI_Loading.Instance.ShowWindow(maxCount,func);
    }

    /// <summary>
    /// 更新加载界面
    /// </summary>
    public void UpdateLoadingWindow()
    {
        // Does nothing when no loading window exists.
        if (UI_Loading.Instance != null)
        {
            UI_Loading.Instance.UpdateWindow();
        }
    }

    /// <summary>
    /// 显示引导完成提示
    /// </summary>
    public void ShowGuideComplateWarning()
    {
        ShowTextRemind(TextConstant.guide_needfinishedguide);
    }

}
