/*
 * Shows the cost of opening the next map area and, on confirm, spends it and advances the player's
 * opened-area index. Start spawns one stopped DragonBones effect at each point in
 * MapBuildingManager.Instance.effectsPos and adds it to that manager's effects list. ClickClose
 * destroys the effects in that list. Init reads the area template for OpenAreaIndex + 1 and fills
 * the coin, town-hall level and item rows. ClickOk reads the same template again, checks each
 * requirement in turn, and changes nothing unless all of them pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class UI_map_extend : UIBase
{
    /// <summary>
    /// 共通部分
    /// </summary>
    /// 
    public static UI_map_extend Instance;
    public const string UINAME = "UI_map_extend";

    /// <summary>
    /// 当前UI独有部分
    /// </summary>
    public Button BtnCancel;
    public Button BtnClose;
    public Button BtnOK;
    public Text TxtGoldValue;
    public GameObject[] needItems;

    /// <summary>
    /// Stored by Init(Func&lt;bool&gt;); the shown code never calls it.
    /// </summary>
    Func<bool> actionOk;

    public GameObject effect;

    /// <summary>
    /// 需求城镇中心等级
    /// </summary>
    public Text needCenterLevelHint;
    public Text needCenterLevelHintNormal;

    public Text txtTitle;
    public Text txtNeedCoin;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        this.BtnCancel.onClick.AddListener(ClickClose);
        this.BtnClose.onClick.AddListener(ClickClose);
        this.BtnOK.onClick.AddListener(ClickOk);
        SetButton(btnClose_Back, ClickClose);

        // The effect positions come from MapBuildingManager, so FindAreaCenterPos runs before the
        // list is read, and the effects list is cleared before refilling.
        MapBuildingManager.Instance.FindAreaCenterPos();
        MapBuildingManager.Instance.effects.Clear();

        //设置扩建效果
        for (int i = 0; i < MapBuildingManager.Instance.effectsPos.Count; i++)
        {
            Vector2 pos = MapBuildingManager.Instance.effectsPos[i];
            GameObject goEffect = GameObject.Instantiate(effect, MapBuildingManager.Instance.GetMapParent());
            goEffect.transform.position = MapBuildingManager.Instance.GetMapParent().position + new Vector3(pos.x, pos.y);
            UnityArmatureComponent component = goEffect.GetComponent<UnityArmatureComponent>();
            // Each effect is created with its animation stopped. ClickClose destroys the spawned
            // objects from the shared effects list.
            component.animation.Stop();
            MapBuildingManager.Instance.effects.Add(component);
        }



        SetText(BtnCancel.transform, 0, TextConstant.commonbtn_cancel);
        SetText(BtnOK.transform, 0, TextConstant.commonbtn_ok);


        this.txtTitle.text = TextConstant.extendmap_title;
        this.txtNeedCoin.text = TextConstant.smithy_needexplainlabel;
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
       
    }

    public void Init(Func<bool> action)
    {
        actionOk = action;
        Init();
    }

    public void Init()
    {
        // The template is for the next area, OpenAreaIndex + 1, so an index of 2 shows the cost of
        // area 3.
        AreaExtend extend = AreaExtendTemplateManager.GetMapcopyLevelTemplate(GameMain.player.OpenAreaIndex + 1);//扩建模版

        int needCenterLevel = extend.needCenterLevel;
        string hint = string.Format(TextConstant.NeedCitycenterLevel, needCenterLevel);

        this.needCenterLevelHintNormal.text = hint;
        this.needCenterLevelHint.text = hint;
        // The warning label shows only when the required level is above the current town hall
        // level. The normal label always gets the text.
        needCenterLevelHint.gameObject.SetActive(needCenterLevel > GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level);

        int[] itemIds = extend.GetItemIds();
        int[] itemCounts = extend.GetItemCount();

        List<GameItemTemplate> template = new List<GameItemTemplate>();
        for (int i = 0; i < itemIds.Length; i++)
        {
            var itemId = itemIds[i];
            GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);
            template.Add(item);
        }

        var value = extend.expendCoins;
        string coins = value.ToString();
        // A shortfall turns the number red through GameConfig.RedColorStr. For example, a cost of
        // 500 with 300 gold shows red.
        if (value > GameMain.player.goldCoin)
            coins = string.Format(GameConfig.RedColorStr, value);
            TxtGoldValue.text = coins;
       


            // Slots past the template's item count are hidden. itemCounts is read at the same
            // index as itemIds, so both arrays are expected to have the same length.
            for (int i = 0; i < needItems.Length; i++)
        {
            var go = needItems[i];
            if (i >= template.Count)
            {
                go.SetActive(false);
            }
            else
            {
                go.SetActive(true);
                SetItemInfo(go, template[i], itemCounts[i]);
            }
        }
    }


    /// <summary>
    /// The item row layout is fixed: child 1 is the icon, child 0 holds the name, "/need" and two
    /// count texts, and child 2 is the button.
    /// </summary>
    public void SetItemInfo(GameObject goItem, GameItemTemplate item, int needCount)
    {
        Sprite sprite = ResourcesManager.LoadIconSprite(item.icon);

        int need = needCount;
        int value = GameDataManager.bag.GetItemCountByTemplateId(item.id);
        string name = item.name;

        goItem.transform.GetChild(1).GetComponent<Image>().sprite = sprite;
        goItem.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = name;
        goItem.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "/" + need.ToString();
        var textMy = goItem.transform.GetChild(0).GetChild(2).GetComponent<Text>();
        textMy.text = value.ToString();
        var textNoenough = goItem.transform.GetChild(0).GetChild(3).GetComponent<Text>();
        textNoenough.text = value.ToString();
        // Only one of the two count texts is visible. With need 5 and 3 owned, the not-enough text
        // shows "3" beside "/5".
        textMy.gameObject.SetActive((value >= need));
        textNoenough.gameObject.SetActive((value < need));

        int itemId = item.id;
        // itemId is copied into a local so the click lambda captures this row's id. Each call adds
        // another listener to the button.
        goItem.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => { ClickItem(itemId); });
    }

 

    public void ClickItem(int itemId)
    {
        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemId);

        if (item != null)
        {
            // Opens a popup at the screen centre showing the item's name and its itemFrom text.
            UIManager.Instance.ShowRemind_Produce(item.name, "获取途径:", item.itemFrom, new Vector3(Screen.width / 2, Screen.height / 2));
        }
    }

    void Update()
    {

    }

    public void ClickClose()
    {
        for (int i = 0; i < MapBuildingManager.Instance.effects.Count; i++)
        {
            Destroy(MapBuildingManager.Instance.effects[i].gameObject);
        }
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickOk()
    {
        // Checks run in this order: coins, then town hall level, then items. The first one that
        // fails shows a message and returns with nothing spent.
        AreaExtend extend = AreaExtendTemplateManager.GetMapcopyLevelTemplate(GameMain.player.OpenAreaIndex + 1);//扩建模版

        var value = extend.expendCoins;
        if (value > GameMain.player.goldCoin)
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughCoin);
            return;
        }

        //检查城镇中心等级是否满足
        int needCenterLevel = extend.needCenterLevel;
        if (needCenterLevel > GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level)
        {
            string hint = string.Format(TextConstant.NeedCitycenterLevel, needCenterLevel);
            UIManager.Instance.ShowRemind(hint);
            return;
        }

        int[] itemIds = extend.GetItemIds();
        int[] needCount = extend.GetItemCount();

        //检查道具够不够
        int hasCount = 0;
        // This first pass calls DelGameItemByTemplateId with false and counts the ids that
        // succeed.
        for (int i = 0; i < itemIds.Length; i++)
        {
            if (GameDataManager.bag.DelGameItemByTemplateId(itemIds[i], needCount[i], false))
            {
                hasCount++;
            }
        }

        if (hasCount < itemIds.Length)
        {
            UIManager.Instance.ShowRemind(TextConstant.NotEnoughMaterial);
            return;
        }

        // Gold is charged only after every item id has passed the first pass.
        GameMain.player.DelGoldCoin(value);
        MtaForGame.TrackCoinsPrice("ExtendArea", value);
        if (hasCount == itemIds.Length)
        {
            for (int i = 0; i < itemIds.Length; i++)
            {
                // This second pass repeats the same calls with true.
                GameDataManager.bag.DelGameItemByTemplateId(itemIds[i], needCount[i], true);
            }


            GameMain.player.OpenAreaIndex++;
            QuestionManager.Instance.AddExtendArea(1);
            MtaForGame.TrackExtendMap(GameMain.player.OpenAreaIndex);
            UIManager.Instance.CloseUI(UINAME);
        }
        
        // Runs after the panel is closed, then asks UIManager to re-check map extension when it
        // exists.
        MapBuildingManager.Instance.PlayExtendAreaEffect();//播放特效
        if (UIManager.Instance != null)
            UIManager.Instance.CheckExtendMap();
    }
}
