/*
 * Drives the bottom bar of the main screen and the road editing mode that opens from it. Awake
 * sets the static instance and adds event listeners that OnDestroy removes, and Start wires up the
 * buttons. Road editing runs in steps: Click_EditRoad opens the road chooser, Click_RoadByIndex or
 * Click_ToDestroyRoad puts RoadControl into create or delete mode and opens the confirm panel, and
 * Click_ConfirmBuildRoad or Click_CancelBuildRoad ends it. Blocks waiting to be built are kept in
 * roadList and blocks marked for removal in roadNodes. Prices come from GameConfig.roadPrice,
 * which holds two entries per road level: the even one is charged, the odd one is shown with a
 * plus or minus.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UI_MainMenu_Bottom : MonoBehaviour
{
    public const string UINAME = "UI_MainMenu_Bottom";

    /// <summary>
    /// Static handle assigned in Awake; if a second instance wakes, it overwrites the first.
    /// </summary>
    public static UI_MainMenu_Bottom Instance = null;
    // 按钮组
    public Button btn_showmenu;
    public Button btn_hidemenu;

    public Button BtnGoMap;

    public Animator animator_mainmenu;
    public Animator animator_road;

    public GameObject btn_main;
    public GameObject btn_choosetype;

    //路块选择
    public Button[] roadBtnItem;
    public GameObject OnhookTip;
    Text txtDelPro;

    public Transform roadPanel;
    public Button btn_createroad_ok;
    public Button btn_createroad_cancel;
    public GameObject createroad_hint;
    /// <summary>
    /// Chain of road blocks laid in create mode; on confirm it is walked from First through
    /// NextNode and then replaced with a new empty list.
    /// </summary>
    public RoadList roadList = new RoadList();
    /// <summary>
    /// Blocks picked for removal in delete mode; Click_ToDestroyRoad starts a new list and
    /// AddRoadNode fills it.
    /// </summary>
    List<RoadNode> roadNodes = new List<RoadNode>();
    #region brust road
    /// <summary>
    /// Adds a block only once, so picking the same block twice does not count it twice, then writes
    /// the running total with a leading minus; the text is skipped until Start has found txtDelPro.
    /// </summary>
    public void AddRoadNode(RoadNode roadNode)
    {
        if (!roadNodes.Contains(roadNode))
            roadNodes.Add(roadNode);
        int value=GetDelRoadValue();
        if (txtDelPro != null)
            txtDelPro.text = "-"+value;
    }
    /// <summary>
    /// For each picked block, adds the odd roadPrice entry for that block's level, the same value
    /// that building shows with a plus. Two level 1 blocks add roadPrice[3] twice; an empty list
    /// gives 0.
    /// </summary>
    public int GetDelRoadValue()
    {
        int value = 0;
        for(int i=0;i<roadNodes.Count;i++)
        {
            int roadlv = roadNodes[i].roadNodeSerialize.level;
            int v = GameConfig.roadPrice[roadlv * 2 + 1];
            value += v;
        }
        return value;
    }
    #endregion
    string  bagshow = "rightbtnsshow";
    string baghide = "rightbtnshide";

    //变量
    private const string showmainmenu = "roadeditmenu";
    private const string hidemainmenu = "roadedithide";
    private const string showroadchoosemenu = "roadchoosemenu";
    private const string hideroadchoosemenu = "roadchoosemenuhide";

    public GameObject createRoadPanel;
    public GameObject deleteRoadPanel;
    private bool isDeleteRoadState=false;
    public bool IsShowMenuChooseRoad = false;
    private Dictionary<string, int> roadBtnName2Index = new Dictionary<string, int>();

    public Button showBagBtn;
    public Button btnShowBag;
    public Button btnExtendArea;

    public Animator animatorBagAndExtendArea;
    /// <summary>
    /// Listeners added here are removed in OnDestroy with the same delegates, so the event center
    /// does not keep calling a destroyed bar.
    /// </summary>
    void Awake()
    {
        Instance = this;
        if (btn_showmenu != null)
        {
            btn_showmenu.gameObject.SetActive(true);
        }

        if (btn_hidemenu != null)
        {
            btn_hidemenu.gameObject.SetActive(false);
        }

        if (showBagBtn != null)
        {
            // The red tip on the bag button starts hidden.
            ShowGetNewEuipRedTip(false);
        }
        deleteRoadPanel.SetActive(false);
        BtnGoMap.transform.GetChild(0).GetComponent<Text>().text = TextConstant.bottom_btnname_gomap;
        // The go-map warning text reuses the button label.
        txtGomapWarn.text= TextConstant.bottom_btnname_gomap;

        EventCenter.AddListener<int>(EventCenter.EventType.OnhookFinish, ShowOnhookFinishTip);
        EventCenter.AddListener<bool>(EventCenter.EventType.GetNewEquip, ShowGetNewEuipRedTip);
        // Sets only the alpha of the three buttons' own images to zero and keeps their RGB, so the
        // button backgrounds are invisible while their child objects are left as they are.
        btnRoad.image.color = new Color(btnRoad.image.color.r, btnRoad.image.color.g, btnRoad.image.color.b, 0);
        btnHeros.image.color = new Color(btnHeros.image.color.r, btnHeros.image.color.g, btnHeros.image.color.b, 0);
        btnStructure.image.color = new Color(btnStructure.image.color.r, btnStructure.image.color.g, btnStructure.image.color.b, 0);
    }

    void Start()
    {
        // 初始化道路块按钮，方便快速使用
        roadBtnName2Index.Clear();
        btnShowBag.onClick.AddListener(OnBagBtnChange);
        btnExtendArea.onClick.AddListener(OnClickMapEditor);
        showBagBtn.onClick.AddListener(ClickBag);
        BtnGoMap.onClick.AddListener(ClickGoMap);

        // Maps each road button's GameObject name to its index, which is also the road level it
        // stands for; Dictionary.Add throws on a duplicate key, so every road button needs a
        // unique name.
        for (int i = 0; i < roadBtnItem.Length; i++)
        {
            Button btn = roadBtnItem[i];
            roadBtnName2Index.Add(btn.gameObject.name, i);
            // btn is declared inside the loop, so each lambda captures its own button and not the
            // last one.
            btn.onClick.AddListener(() =>
            {
                Click_RoadByIndex(btn.gameObject);
            });
        }
        // The delete total text is found by child position, so the delete panel's fifth child must
        // carry a Text.
        txtDelPro = deleteRoadPanel.transform.GetChild(4).GetComponent<Text>();
        // Red points start on when LocalDataManager lists newly added heroes or opened structures.
        SetRedPointEnabled_Hero(LocalDataManager.AddHeroInsIds.Count > 0);
        SetRedPointEnabled_Structures(LocalDataManager.OpenStructures.Count > 0);
        btnRoad.onClick.AddListener(Click_EditRoad);
        btnStructure.onClick.AddListener(Click_Building);
        btnHeros.onClick.AddListener(Click_Hero);

        btnRoad.transform.GetChild(0).GetComponent<Text>().text = TextConstant.bottom_btnname_road;
        btnStructure.transform.GetChild(1).GetComponent<Text>().text = TextConstant.bottom_btnname_build;
        btnHeros.transform.GetChild(1).GetComponent<Text>().text = TextConstant.bottom_btnname_heros;

        txtgoldprice.text = TextConstant.bottom_roadedit_pricetitle;
        txtPropsLabel.text= TextConstant.townhall_infotypelabels[0];
        txtCreateroadDraghint.text = TextConstant.bottom_roadedit_createhint;
        txtDelRoadPropsSubTitle.text = TextConstant.bottom_roadedit_propsublabel;
        txtDelroadDraghint.text = TextConstant.bottom_roadedit_delhint;
        btnExtendArea.transform.GetChild(1).GetComponent<Text>().text = TextConstant.mainmenu_editmodelabel;
        showBagBtn.transform.GetChild(1).GetComponent<Text>().text = TextConstant.mainmenu_baglabel;

        btn_showmenu.onClick.AddListener(ShowEditButtons);
        btn_hidemenu.onClick.AddListener(HideEditButtons);

        btn_createroad_cancel.onClick.AddListener(Click_CancelBuildRoad);
        btn_createroad_ok.onClick.AddListener(Click_ConfirmBuildRoad);

        btn_cancelbuildroad.onClick.AddListener(Click_RetureMainMenu);

        btn_buildroad.onClick.AddListener(Click_ToDestroyRoad);

    }
    public void ClickGoMap()
    {
        UIManager.Instance.OpenUI("UI_map");
    }
    public void ClickBag()
    {
        // Closes the bag and extend fold before opening the bag window, and resets showBag and the
        // arrow sprite so the next toggle opens the fold again.
        animatorBagAndExtendArea.CrossFade(baghide, 0f);
        showBag = false;
        UIManager.Instance.OpenUI("UI_bag", UIManager.Instance.HideTitle);
        btnShowBag.GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite("ui_main_menu_up_button");
        UI_bag.Instance.Init();
        UIManager.Instance.ShowTitle(TextConstant.mainmenu_baglabel);
    }
    bool showBag;
    /// <summary>
    /// Toggles the fold. Only the show branch turns btnExtendArea back on, because Click_EditRoad
    /// and Hide turn it off.
    /// </summary>
    public void OnBagBtnChange()
    {
        if (!showBag)
        {
            btnExtendArea.gameObject.SetActive(true);
            animatorBagAndExtendArea.CrossFade(bagshow, 0f);
            showBag = true; btnShowBag.GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite("ui_main_menu_down_button");
        }
        else
        {
            animatorBagAndExtendArea.CrossFade(baghide, 0f);
            showBag = false;
             btnShowBag.GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite("ui_main_menu_up_button");
        }
    }
    public void OnClickMapEditor()
    {
        // Turns on map edit mode and closes the fold the same way ClickBag does.
        MapControl.Instance.SetMapModleEditorState(true);
        animatorBagAndExtendArea.CrossFade(baghide, 0f);
        showBag = false;
        btnShowBag.GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite("ui_main_menu_up_button");
    }

    private void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.OnhookFinish, ShowOnhookFinishTip);
        EventCenter.RemoveListener<bool>(EventCenter.EventType.GetNewEquip, ShowGetNewEuipRedTip);
    }

    /// <summary>
    /// 点击了角色按钮
    /// </summary>
    public void Click_Hero()
    {
        UIManager.Instance.OpenUI("UI_hero_mainmenu");
        btn_showmenu.gameObject.SetActive(true);
        btn_hidemenu.gameObject.SetActive(false);

        // Makes the edit menu transparent and unresponsive to input before playing its hide
        // animation.
        SetCanvasGroup(animator_mainmenu.gameObject, false);
        animator_mainmenu.CrossFade(hidemainmenu, 0f);
    }

    /// <summary>
    /// 点击了建筑按钮
    /// </summary>
    public void Click_Building()
    {
        UIManager.Instance.OpenUI(UI_BuildingList.uiname);
        UI_BuildingList.Instance.ChooseType(0);
        UIManager.Instance.ShowTitle(TextConstant.bottom_btnname_build);

        SetCanvasGroup(animator_mainmenu.gameObject, false);
        animator_mainmenu.CrossFade(hidemainmenu, 0f);
        // Hide also removes the main, bag and extend buttons while the building list is open.
        Hide();
    }
    /// <summary>
    /// A road button is usable when its index is below GetRoadLeve(). With a road level of 2,
    /// buttons 0 and 1 look normal and the rest are gray. Each price label gets the even roadPrice
    /// entry for its index; for example, button 1 shows roadPrice[2].
    /// </summary>
    public void Click_EditRoad()
    {
        //判断是否解锁道路
        for (int i = 0; i < roadBtnItem.Length; i++)
        {
            Button roadbtn = roadBtnItem[i];
            Image image = roadbtn.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>();
            roadbtn.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = GameConfig.roadPrice[(i * 2)]+"";
            if (i < GameDataManager.GetRoadLeve())
            {
                UIManager.Instance.SetImageNormal(image);
            }
            else
            {
                UIManager.Instance.SetImageGray(image);
            }
        }

        btn_main.SetActive(false);
        btnExtendArea.gameObject.SetActive(false);
        showBagBtn.gameObject.SetActive(false);
        animator_road.gameObject.SetActive(true);
        animator_road.CrossFade(showroadchoosemenu, 0f);
        UIManager.Instance.ShowTitle(TextConstant.mainmenu_editmodelabel);
        IsShowMenuChooseRoad = true;
        // The game state switches to road creation as soon as the chooser opens, before a road
        // type is picked.
        GameMain.Instance.GameState = GameState.roadEdit_CreateRoadState;
        SetCanvasGroup(animator_mainmenu.gameObject, false);
        UIManager.Instance.SetRoadEditorMode(true);
        animator_mainmenu.CrossFade(hidemainmenu, 0f);

    }
    /// <summary>
    /// 点击建造道路按钮
    /// </summary>
    public void Click_RoadByIndex(GameObject btn)
    {
        // The button's index is used as the road level. A locked level shows the city center level
        // it needs: index 2 uses RoadLevelLimit2, and any other locked index uses RoadLevelLimit1.
        int roadLv = roadBtnName2Index[btn.name];
        if (roadLv >= GameDataManager.GetRoadLeve())
        {
            int cityCenterLv = GameConfig.RoadLevelLimit1;
            if(roadLv == 1)
            {
                cityCenterLv = GameConfig.RoadLevelLimit1;
            }else if(roadLv == 2)
            {
                cityCenterLv = GameConfig.RoadLevelLimit2;
            }
            UIManager.Instance.ShowRemind(string.Format(TextConstant.NeedCitycenterLevel, cityCenterLv));
            return;
        }

        RoadControl.Instance.CurrentRoadLevel = roadLv;

        isDeleteRoadState = false;
        createRoadPanel.SetActive(!isDeleteRoadState);
        deleteRoadPanel.SetActive(isDeleteRoadState);

        animator_road.gameObject.SetActive(true);
        animator_road.CrossFade(hideroadchoosemenu, 0f);
        // The confirm panel appears after half the length of the animator's current layer-0 state,
        // so the chooser starts hiding first.
        StartCoroutine(ShowRoadBuilPanel(animator_road.GetCurrentAnimatorStateInfo(0).length));

        // Init state info
        SetRoadInfo(roadLv);
        RoadControl.Instance.IsCreate = true;
        RoadControl.Instance.IsDelete = false;

        // The building buttons are shown only when no guide is running.
        if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
            UIManager.Instance.ShowBuilingBtns();
    }

    /// <summary>
    /// Fills the create panel for one level: the road name, the icon copied from that road button,
    /// the unit cost from the even entry and the unit gain from the odd entry. Because multiple is
    /// 0, the total cost and total gain fields start at 0 until RefreshCreateRoadPanel sets them
    /// from roadList.
    /// </summary>
    public void SetRoadInfo(int index)
    {
        int multiple = 0;

        createroad_hint.transform.GetChild(0).GetChild(5).GetComponent<Text>().text = TextConstant.roadtypename[index];

        Image roadimg = roadBtnItem[index].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>();
        createroad_hint.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = roadimg.sprite;

        int value1 = GameConfig.roadPrice[index * 2];

        createroad_hint.transform.GetChild(0).GetChild(7).GetComponent<Text>().text = value1+"";

        int value2 = GameConfig.roadPrice[index * 2 + 1];

        createroad_hint.transform.GetChild(0).GetChild(12).GetComponent<Text>().text = "+"+value2;

        createroad_hint.transform.GetChild(0).GetChild(4).GetComponent<Text>().text = (value1 * multiple)+"";

        int value4 = GameConfig.roadPrice[index*2+1] * multiple;

        createroad_hint.transform.GetChild(0).GetChild(10).GetComponent<Text>().text =value4+"";
    }

    /// <summary>
    /// 刷新道路创建面板，供外调用
    /// </summary>
    public void RefreshCreateRoadPanel()
    {
        // Each total is the unit value times the number of blocks in roadList. For example, with a
        // unit cost of 10 and three blocks, 30 is shown, wrapped in GameConfig.RedColorStr when it
        // is more than goldCoin.
        int index = RoadControl.Instance.CurrentRoadLevel;

        int count = roadList.Count;

        int value1 = GameConfig.roadPrice[index * 2] * count;

        Text txtCoinsPrice = createroad_hint.transform.GetChild(0).GetChild(4).GetComponent<Text>();
        if (value1 > GameMain.player.goldCoin)
        {
            txtCoinsPrice.text = string.Format(GameConfig.RedColorStr, value1 + "");
        }
        else
        {
            txtCoinsPrice.text = value1 + "";
        }


        int value3 = GameConfig.roadPrice[index * 2 + 1] * count;

        createroad_hint.transform.GetChild(0).GetChild(10).GetComponent<Text>().text = "+" + value3;

    }
    /// <summary>
    /// 获取当前铺设道路所需金钱
    /// </summary>
    /// <returns></returns>
    public int GetCurRoadListPrice()
    {
        // Gives the same sum as GetPriceCoins: the even entry for the current level times the
        // block count.
        int count = roadList.Count;
        int index = RoadControl.Instance.CurrentRoadLevel;
        int value = GameConfig.roadPrice[index * 2] * count;
        return value;
    }
    public Button btn_buildroad;
    public Button btn_cancelbuildroad;

    /// <summary>
    /// Leaves road editing: hides the chooser, brings back the main buttons after half the current
    /// state length, and resets the game state and editor mode.
    /// </summary>
    public void Click_RetureMainMenu()
    {
        UIManager.Instance.HideTitle();
        animator_road.CrossFade(hideroadchoosemenu, 0f);
        StartCoroutine(ShowMainMenu(animator_road.GetCurrentAnimatorStateInfo(0).length));
        IsShowMenuChooseRoad = false;
        GameMain.Instance.GameState = GameState.normal;
        UIManager.Instance.SetRoadEditorMode(false);
    }
    /// <summary>
    /// 显示主菜单界面
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowMainMenu(float time)
    {
        // Waits half the given animation length, then brings back every main bar button that road
        // editing hid.
        yield return new WaitForSeconds(time * 0.5f);
        btn_main.SetActive(true);
        btn_choosetype.SetActive(true);
        btn_hidemenu.gameObject.SetActive(false);
        btn_showmenu.gameObject.SetActive(true);
        showBagBtn.gameObject.SetActive(true);
        btnExtendArea.gameObject.SetActive(true);
    }

    /// <summary>
    /// 拆除道路
    /// </summary>
    public void Click_ToDestroyRoad()
    {
        // Replaces the list instead of clearing it, which drops any earlier picks; the total text
        // is reset to 0 below.
        roadNodes = new List<RoadNode>();
        RoadControl.Instance.IsDelete = true;
        RoadControl.Instance.IsCreate = false;
        isDeleteRoadState = true;
        createRoadPanel.SetActive(!isDeleteRoadState);
        deleteRoadPanel.SetActive(isDeleteRoadState);

        animator_road.gameObject.SetActive(true);
        animator_road.CrossFade(hideroadchoosemenu, 0f);
        StartCoroutine(ShowRoadBuilPanel(animator_road.GetCurrentAnimatorStateInfo(0).length));
        txtDelPro.text = 0.ToString();
    }

    /// <summary>
    /// 确认建筑道路
    /// </summary>
    public void Click_ConfirmBuildRoad()
    {
        if (isDeleteRoadState)
        {
            // Delete path: each picked block's grid flag is set to 0 and the block is removed from
            // game data, then every road is rechecked once after the loop.
            for (int i = roadNodes.Count - 1; i >= 0; i--)
            {
                MapBuildingManager.Instance.SetMapGridFlag(new Vector2(roadNodes[i].roadNodeSerialize.mapX, roadNodes[i].roadNodeSerialize.mapY), 0);
                GameDataManager.DeleteRoadNode(roadNodes[i]);
            }
            GameDataManager.CheckAllRoadsState();
        }
        else
        {
            // With an empty create list the method returns at once, so the panel stays open and
            // RoadControl stays in create mode.
            if (roadList.First == null)
            {
                return;
            }
            // The cost is checked before any block is written, so with too few coins nothing is
            // saved or charged.
            int coinsValue = GetPriceCoins();
            //金币不足
            if (coinsValue > GameMain.player.goldCoin)
            {
                UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
                return;
            }
            RoadNode node = roadList.First;
            // A do-while works here because First was checked for null above. Each block is
            // cleared, updated and recorded, and the walk follows NextNode until it reaches null.
            do
            {
                node.ClearState();
                node.UpdateRoadNodeData();
                //后台记录数据
                GameDataManager.AddRoadNode(node.roadNodeSerialize);
                node = node.NextNode;
            }
            while (node != null);

            //更新玩家数据
            GameMain.player.DelGoldCoin(coinsValue);
            MtaForGame.TrackCoinsPrice("CreateRoads",coinsValue);
            Sprite sc = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(273).icon);
            List<string> propLabels = new List<string>();
            List<Sprite> propSprites = new List<Sprite>();
            List<int> propValues = new List<int>();


            // The gain is computed before roadList is replaced below, because it needs the old
            // block count.
            int value3 = GameConfig.roadPrice[RoadControl.Instance.CurrentRoadLevel * 2 + 1] * roadList.Count;

            propLabels.Add(TextConstant.townhall_infotypelabels[0]);
            propSprites.Add(sc);
            propValues.Add(value3);

            roadList = new RoadList();
            UI_hint_common.Instance.Show(null, propLabels, propSprites, propValues);
            GameDataManager.RefreshCarryTime();

            MonoSingletion<QuestionManager>.Instance.AddPutRoad(1);//问题任务
            MonoSingletion<QuestionManager>.Instance.AddCreateRoadCount(1);//问题任务
            // The CreateRoadSucc event is broadcast only while the guide is running.
            if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
            {
                EventCenter.Broadcast<int[]>(EventCenter.EventType.CreateRoadSucc, new int[] { 1 });
            }

        }
        // Both modes end the same way: hide the confirm panel, show the chooser again, save, leave
        // create and delete modes and refresh the prosperity value. BroadCastRoadChange sends
        // RoadChange one second later.
        HideCreateRoadPanel();

        animator_road.gameObject.SetActive(true);
        animator_road.CrossFade(showroadchoosemenu, 0f);

        UIManager.Instance.HideBuilingBtns();
        UIManager.Instance.Click_ShowBuildings();

        GameDataManager.SavePlayerData();
        RoadControl.Instance.IsDelete = false;
        RoadControl.Instance.IsCreate = false;
        UI_HeadInfo.Instance.SetPrpsperityValue(GameDataManager.ProsperityValue);// 繁荣度改变
        StartCoroutine(BroadCastRoadChange());
    }

    IEnumerator BroadCastRoadChange()
    {
        yield return new WaitForSeconds(1f);
        EventCenter.Broadcast<bool>(EventCenter.EventType.RoadChange, false);
    }
    private int GetPriceCoins()
    {
        return GameConfig.roadPrice[RoadControl.Instance.CurrentRoadLevel * 2] * roadList.Count;
    }
    /// <summary>
    /// 放弃建筑道路
    /// </summary>
    public void Click_CancelBuildRoad()
    {
        if (isDeleteRoadState)
        {
            // Cancelling in delete mode only clears each block's state; nothing is removed from
            // game data.
            for (int i = roadNodes.Count - 1; i >= 0; i--)
            {
                roadNodes[i].ClearState();
            }
            roadNodes.Clear();
        }
        else
        {
            // The count is stored first because Delete shrinks the list. Each pass removes the
            // current Last block and sets its grid flag to 0.
            int length = roadList.Count;
            for (int i = 0; i < length; i++)
            {
                RoadNode lastNode = roadList.Last;
                MapBuildingManager.Instance.SetMapGridFlag(new Vector2(lastNode.roadNodeSerialize.mapX, lastNode.roadNodeSerialize.mapY), 0);
                roadList.Delete(lastNode);
            }
        }
        HideCreateRoadPanel();
        animator_road.gameObject.SetActive(true);
        animator_road.CrossFade(showroadchoosemenu, 0f);
        UIManager.Instance.HideBuilingBtns();
        UIManager.Instance.Click_ShowBuildings();
        RoadControl.Instance.IsDelete = false;
        RoadControl.Instance.IsCreate = false;
    }

    /// <summary>
    /// Waits half the given length before showing the confirm buttons and the hint.
    /// </summary>
    IEnumerator ShowRoadBuilPanel(float time)
    {
        yield return new WaitForSeconds(time * 0.5f);
        ShowCreateRoadPanel();
    }

    void ShowCreateRoadPanel()
    {
        btn_createroad_cancel.gameObject.SetActive(true);
        btn_createroad_ok.gameObject.SetActive(true);
        createroad_hint.SetActive(true);
    }

    void HideCreateRoadPanel()
    {
        btn_createroad_cancel.gameObject.SetActive(false);
        btn_createroad_ok.gameObject.SetActive(false);
        createroad_hint.SetActive(false);
    }

    /// <summary>
    /// Hides the main bar but keeps the show button visible so the bar can be reopened.
    /// </summary>
    public void Hide()
    {
        btn_main.SetActive(false);
        btn_showmenu.gameObject.SetActive(true);//show按钮要显示出来
        btn_hidemenu.gameObject.SetActive(false);
        SetCanvasGroup(animator_mainmenu.gameObject, false);
        animator_mainmenu.CrossFade(hidemainmenu, 0f);
        showBagBtn.gameObject.SetActive(false);
        btnExtendArea.gameObject.SetActive(false);
    }

    public void Show()
    {
        btn_choosetype.SetActive(true);
        btn_main.SetActive(true);
        btn_showmenu.gameObject.SetActive(true);//show按钮要显示出来
        btn_hidemenu.gameObject.SetActive(false);
        showBagBtn.gameObject.SetActive(true);
        btnExtendArea.gameObject.SetActive(true);
    }


    /// <summary>
    /// Makes the edit menu visible and responsive again before playing its show animation.
    /// </summary>
    public void ShowEditButtons()
    {
        btn_showmenu.gameObject.SetActive(false);
        btn_hidemenu.gameObject.SetActive(true);

        SetCanvasGroup(animator_mainmenu.gameObject, true);
        animator_mainmenu.CrossFade(showmainmenu, 0f);
    }

    public void ShowOnhookFinishTip(int id = 0)
    {

        // Shows the tip as soon as any map copy level has onhookState 2, and hides it when none
        // does or the list is null or empty.
        if (GameMain.player.mapcopylevels != null && GameMain.player.mapcopylevels.Count > 0)
        {
            foreach (MapcopyLevelInstance item in GameMain.player.mapcopylevels)
            {
                if (item.onhookState == 2)
                {
                    OnhookTip.SetActive(true);
                    return;
                }
            }
        }


        OnhookTip.SetActive(false);
        return;
    }
    public void ShowGetNewEuipRedTip(bool isShow)
    {
        // The bag button's first child is the red tip.
        showBagBtn.transform.GetChild(0).gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Plays the hide animation without changing the CanvasGroup, unlike Hide and Click_Hero.
    /// </summary>
    public void HideEditButtons()
    {
        btn_showmenu.gameObject.SetActive(true);//show按钮要显示出来
        btn_hidemenu.gameObject.SetActive(false);
        animator_mainmenu.CrossFade(hidemainmenu, 0f);
    }

    /// <summary>
    /// 设置是否可触发动作
    /// </summary>
    /// <param name="go"></param>
    /// <param name="enabled"></param>
    public void SetCanvasGroup(GameObject go, bool enabled)
    {
        // The object must have a CanvasGroup, since cg is used without a null check. Alpha, input
        // and raycast blocking are switched together.
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        cg.interactable = enabled;
        cg.alpha = enabled ? 1 : 0;
        cg.blocksRaycasts = enabled;
    }

    #region 建筑
    public Button btnStructure;
    #endregion

    #region 道路
    public Button btnRoad;
    #endregion

    #region 角色
    public Button btnHeros;
    #endregion


    public GameObject redPoint_Hero;
    public GameObject redPoint_Structures;

    public void SetRedPointEnabled_Hero(bool enabled)
    {
        if (redPoint_Hero != null)
            redPoint_Hero.SetActive(enabled);
    }

    public void SetRedPointEnabled_Structures(bool enabled)
    {
        if (redPoint_Structures != null)
            redPoint_Structures.SetActive(enabled);
    }

    #region 界面文本绑定区域
    public Text txtgoldprice;
    public Text txtPropsLabel;
    public Text txtCreateroadDraghint;
    public Text txtDelRoadPropsSubTitle;
    public Text txtDelroadDraghint;
    public Text txtGomapWarn;
    #endregion
}
