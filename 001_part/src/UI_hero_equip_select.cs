/*
 * Lets the player pick which item a hero wears in one equipment slot. ShowTargetEquipList rebuilds
 * the shared EquipList container: child 0 holds the item the hero currently wears in that slot,
 * children from index 1 onward hold the matching bag items sorted by quality, and then a default
 * entry is selected. Clicking an entry stores it in curSelectEuiqpIns and refreshes the detail
 * area, including per-stat differences against the worn item. ClickOk takes the worn item off or
 * puts the selected one on, rebuilds the list and refreshes UI_hero_individual if it exists.
 * ShowTargetEquipList must run before ClickOk, because it sets curHero and currPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_hero_equip_select : UIBase
{
    /// <summary>
    /// Set in Awake only when still null, so the first instance to wake keeps it; nothing here
    /// clears it.
    /// </summary>
    public static UI_hero_equip_select Instance;
    public const string UINAME = "UI_hero_equip_select";
    public CanvasGroup canvasGroup;
    //装备的部位
    public Text TxtTitle_Part;
    //确认按钮
    public Button BtnOk;
    //取消按钮
    public Button BtnCanale;
    //装备列表
    public Transform EquipList;
    //装备Item
    public GameObject EquipItem;
    //当前选择装备名称
    public Text CurSelectEquipName;
    //当前选择装备类型
    public Text CurSelectEquipType;
    //当前选择装备职业
    public Text CurSelectEquipClazz;
    //当前选择装备
    public GameObject CurEquipItem;
    //基本属性面板,拥有3个基本属性，附加技能的一个text
    public Transform BasicAttriPanel;
    //技能介绍Text
    public Text SkillTextPro;
    //装备战力
    public Text equipPower;

    /// <summary>
    /// The item the hero wears in currPos, or null when the slot is empty. ClickSelectEquip and
    /// ClickOk compare its InstanceId with curSelectEuiqpIns to choose between taking it off and
    /// wearing.
    /// </summary>
    public GameItem curEuiqpIns;
    public GameItem curSelectEuiqpIns;
    /// <summary>
    /// Filtered, sorted bag items; bagList[i] is shown by EquipList child i + 1.
    /// </summary>
    private List<GameItem> bagList = new List<GameItem>();
    private HeroData curHero;
    /// <summary>
    /// Slot index, used to index TextConstant.bodyEquipPosDes and passed to SetEquipOn and
    /// SetEquipOff.
    /// </summary>
    private int currPos;

    #region Attri
    public Text txtBasicPropLabel;
    public Text txtAttachSkillLabel;
    public Text txtFightPower;
    #endregion

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Assumes the button's first child carries the label Text.
        BtnCanale.transform.GetChild(0).GetComponent<Text>().text = TextConstant.commonbtn_cancel;
        this.txtBasicPropLabel.text = TextConstant.BaseAttributeLabel;
        this.txtAttachSkillLabel.text = TextConstant.hero_individual_skilllabel + ":";
        this.SetButton(BtnOk, ClickOk);
        this.SetButton(BtnCanale, ClickCancel);
        // btnClose_Back comes from UIBase; both it and the cancel button close through
        // ClickCancel.
        this.SetButton(this.btnClose_Back, ClickCancel);
    }

    /// <summary>
    /// 显示目标装备列表
    /// </summary>
    public void ShowTargetEquipList(int equipPos, HeroData hero)
    {
        this.ShowUI();

        // UpdateBagEquipList only appends, and ClickOk calls this method again, so without this
        // Clear every refresh would duplicate entries.
        this.bagList.Clear();
        curHero = hero;
        currPos = equipPos;
        TxtTitle_Part.text = TextConstant.bodyEquipPosDes[equipPos];

        // Hides every pooled entry first, so entries left over from a longer earlier list stay
        // hidden.
        GameTools.ActiveChildren(EquipList, false);
        UpdateCurrEquip(equipPos, hero);
        UpdateBagEquipList(equipPos, hero);
        // Must come after both updates, because it reads curEuiqpIns and bagList.
        SlectDelfaultItem();
    }

    public void UpdateCurrEquip(int equipPos, HeroData hero)
    {
        curEuiqpIns = hero.GetEquipByPos(equipPos);
        // Child 0 is reserved for the worn item. When the slot is empty it is only hidden and
        // still takes index 0, so bag entries always start at 1.
        Transform trans = GameTools.GetChildTrans(EquipList, 0);
        if (curEuiqpIns == null)
        {
            trans.gameObject.SetActive(false);
        }
        else
        {
            trans.gameObject.SetActive(true);

            trans.name = "curEuiqp";
            trans.localScale = Vector3.one;
            SetEquipInfo(trans, curEuiqpIns, true);
        }
    }

    public void UpdateBagEquipList(int equipPos, HeroData hero)
    {
        // Keeps items with itemType 1 whose template class equals the hero's class or is 6, and
        // whose equipType maps through GameConfig.EquipPos to this slot.
        for (int i = 0; i < GameDataManager.bag.grids.Count; i++)
        {
            GameItem gameItem = GameDataManager.bag.grids[i].item;
            if (gameItem != null && gameItem.itemType == 1)
            {
                GameEquipTemplate equipTemplate = gameItem.GetEquipTemplate();
                if (equipTemplate.clazz == hero.clazz || equipTemplate.clazz == 6)
                {
                    if (GameConfig.EquipPos[equipTemplate.equipType] == equipPos)
                    {
                        bagList.Add(gameItem);
                    }
                }
            }
        }

        //降序排列
        bagList.Sort((a, b) =>
        {
            // Quality dominates the key and InstanceId breaks ties. Quality 3 with id 42 gives
            // 30000042, and quality 2 with id 999 gives 20000999. Returning 1 when va <= vb puts
            // larger keys first, so the quality 3 item is listed first.
            int va = a.GetEquipTemplate().quality * 10000000 + a.InstanceId;
            int vb = b.GetEquipTemplate().quality * 10000000 + b.InstanceId;
            if (va <= vb)
            {
                return 1;
            }
            return -1;
        }
        );

        for (int i = 0; i < bagList.Count; i++)
        {
            // Reuses the pooled child if one exists, otherwise clones EquipItem. The pool grows
            // but is never destroyed.
            Transform transEquip = GameTools.GetChildTrans(EquipList, i + 1);
            if (transEquip == null)
            {
                transEquip = Instantiate(EquipItem, EquipList).transform;
            }
            transEquip.gameObject.SetActive(true);
            transEquip.name = i.ToString();
            transEquip.localScale = Vector3.one;
            SetEquipInfo(transEquip, bagList[i]);
        }
    }

    /// <summary>
    /// 选中默认装备
    /// </summary>
    /// 如果当前装备有装备，选中当前装备
    /// 如果当前无装备，选择仓库的第一个装备
    private void SlectDelfaultItem()
    {
        // Prefers the worn item in child 0, otherwise the first sorted bag entry in child 1.
        if (curEuiqpIns != null)
        {
            Transform transEquip = GameTools.GetChildTrans(EquipList, 0);
            ClickSelectEquip(transEquip.gameObject, curEuiqpIns);
        }
        else
        {
            if (bagList.Count > 0)
            {
                Transform transEquip = GameTools.GetChildTrans(EquipList, 1);
                ClickSelectEquip(transEquip.gameObject, bagList[0]);
            }
            else
            {
                // Nothing to select, so the selection is cleared and the detail area shows its
                // empty state.
                curSelectEuiqpIns = null;
                UpdateSelectEquipInfo(null);
            }
        }
    }

    public void SetEquipInfo(Transform trans, GameItem gameItem, bool curEquip = false)
    {
        // Prefab children are read by fixed index and must keep this order. Child 0 is the
        // highlight that ChangeSelectBg toggles, so it is reset here. Child 5 is shown only for
        // the worn item.
        GameObject newStar = trans.GetChild(3).gameObject;
        GameObject selectedRangeB = trans.GetChild(5).gameObject;
        GameObject isEquip = trans.GetChild(0).gameObject;
        GameObject imgFrame = trans.GetChild(2).gameObject;
        if (gameItem == null)
        {
            newStar.SetActive(false);
            selectedRangeB.SetActive(false);
            isEquip.SetActive(false);
            imgFrame.SetActive(false);
        }
        else
        {
            GameEquipTemplate gameEquipTemplate = gameItem.GetEquipTemplate();

            Sprite spriteFrame = ResourcesManager.LoadIconSprite(gameEquipTemplate.icon);
            imgFrame.GetComponent<Image>().sprite = spriteFrame;
            this.SetQuality(newStar, gameEquipTemplate.quality);
            newStar.SetActive(true);
            imgFrame.SetActive(true);
            selectedRangeB.SetActive(curEquip);
            isEquip.SetActive(false);
            // RemoveAllListeners first, because pooled entries are rebound on every refresh and
            // handlers would stack otherwise. The closure captures this entry and its item.
            Button btn = trans.GetComponent<Button>();
            if (btn != null)
            {
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    ClickSelectEquip(trans.gameObject, gameItem);
                });
            }
        }
    }

    /// <summary>
    /// 点击选中装备
    /// </summary>
    /// <param name="btn"></param>
    public void ClickSelectEquip(GameObject btn, GameItem gameItem)
    {
        // gameItem is dereferenced here, so callers must pass a non-null item.
        Debug.Log("gameItem id = " + gameItem.InstanceId);
        ChangeSelectBg(btn);
        curSelectEuiqpIns = gameItem;
        UpdateSelectEquipInfo(gameItem);
        // The OK label reads take off when the worn item is selected, and wear otherwise.
        if (curEuiqpIns != null && curEuiqpIns.InstanceId == curSelectEuiqpIns.InstanceId)
        {
            BtnOk.transform.GetChild(0).GetComponent<Text>().text = TextConstant.hero_equip_takeoff;
        }
        else
        {
            BtnOk.transform.GetChild(0).GetComponent<Text>().text =TextConstant.hero_equip_wear;
        }
    }
    



    /// <summary>
    /// 更新选中装备信息
    /// </summary>
    /// <param name="gameItem"></param>
    private void UpdateSelectEquipInfo(GameItem gameItem)
    {
        if (gameItem != null)
        {
            GameEquipTemplate gameEquipTemplate = gameItem.GetEquipTemplate();
            SetText(CurSelectEquipName, gameEquipTemplate.GetName());
            SetText(CurSelectEquipType, string.Format(TextConstant.TypeLabel, TextConstant.equipTypesDesc[gameEquipTemplate.equipType]));
            SetText(CurSelectEquipClazz, string.Format(TextConstant.ClazzLabel, TextConstant.ClazzDesc[gameEquipTemplate.clazz]));
            this.txtFightPower.text = TextConstant.AttackPowerX + ":" + gameEquipTemplate.equipPower;
            GameSkillTemplate gameSkillTemplate = GameSkillTemplateManager.GetGameSkillTemplate(gameEquipTemplate.skillId);
            if (gameSkillTemplate != null)
            {
                SkillTextPro.text = gameSkillTemplate.description;
            }
            else
            {
                SkillTextPro.text = "";
            }
            // The large detail icon reuses SetEquipInfo with curEquip false, so its worn marker
            // stays hidden.
            SetEquipInfo(CurEquipItem.transform, gameItem);
            int[] propertyVals = gameEquipTemplate.Properties;
            // Rows are hidden first. Only indices inside Properties are revisited, so extra rows
            // stay hidden.
            GameTools.ActiveChildren(BasicAttriPanel, false);
            if (propertyVals != null)
            {
                for (int i = 0; i < propertyVals.Length; i++)
                {
                    SetCurrentEquipBasicAttributeInfo(i, propertyVals[i]);
                }
            }
        }
        else
        {
            SetText(CurSelectEquipName, TextConstant.hero_equip_nonehint);
            SetText(CurSelectEquipType, string.Format(TextConstant.TypeLabel, ""));
            SetText(CurSelectEquipClazz, TextConstant.herohouse_clazzlabel + ":");
            SetText(SkillTextPro, "");
            this.txtFightPower.text = TextConstant.AttackPowerX;
            SetEquipInfo(CurEquipItem.transform, null);
            // Resets the OK label; ClickOk ignores the press anyway while the selection is null.
            BtnOk.transform.GetChild(0).GetComponent<Text>().text = TextConstant.hero_equip_wear;
            GameTools.ActiveChildren(BasicAttriPanel, false);
        }
    }
    /// <summary>
    /// 选中图标变色
    /// </summary>
    /// <param name="btn"></param>
    private void ChangeSelectBg(GameObject btn)
    {
        // Walks every child, hidden ones included, and lights child 0 only on the clicked entry.
        for (int i = 0; i < EquipList.childCount; i++)
        {
            Transform transEquip = GameTools.GetChildTrans(EquipList, i);
            bool selected = (btn.transform == transEquip);
            transEquip.GetChild(0).gameObject.SetActive(selected);
        }
    }
    /// <summary>
    /// 设置装备属性
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    public void SetCurrentEquipBasicAttributeInfo(int index, int value)
    {
        // Row index equals property index, and the same index picks the label from
        // RolePropertyDesc.
        Transform transAttribute = GameTools.GetChildTrans(BasicAttriPanel, index);
        // A zero stat hides its row entirely.
        if (value == 0)
        {
            transAttribute.gameObject.SetActive(false);
        }
        else
        {
            transAttribute.gameObject.SetActive(true);
            Text textTitle = transAttribute.GetComponent<Text>();
            SetText(textTitle, TextConstant.RolePropertyDesc[index]);
            Transform transTitleNumber = transAttribute.transform.Find("title_number_1");
            SetText(transTitleNumber, string.Format("+{0}", value));
            // Clears both arrow pairs before the comparison below decides which pair to show.
            GameTools.ActiveChildren(transTitleNumber, false);
            // Compares only when something is worn and a different item is selected. If the
            // selected item has 120 and the worn one 100, difVal is 20 and children 0 and 1 show
            // "20". If the worn one has 150, difVal is -30 and children 2 and 3 show "30".
            if (curEuiqpIns != null && curSelectEuiqpIns.InstanceId != curEuiqpIns.InstanceId)
            {
                GameEquipTemplate curEquipTemplate = curEuiqpIns.GetEquipTemplate();
                // Requires the worn item's Properties to have an entry at this index.
                int difVal = value - curEquipTemplate.Properties[index];
                if (difVal > 0)
                {
                    Transform trans1 = transTitleNumber.transform.GetChild(0);
                    Transform trans2 = transTitleNumber.transform.GetChild(1);
                    trans1.gameObject.SetActive(true);
                    trans2.gameObject.SetActive(true);
                    SetText(trans2, difVal.ToString());
                }
                else if (difVal < 0)
                {
                    Transform trans1 = transTitleNumber.transform.GetChild(2);
                    Transform trans2 = transTitleNumber.transform.GetChild(3);
                    trans1.gameObject.SetActive(true);
                    trans2.gameObject.SetActive(true);
                    SetText(trans2, ((-1) * difVal).ToString());
                }
                else
                {
                    HideProperties(transTitleNumber);
                }
            }
            else
            {
                HideProperties(transTitleNumber);
            }
        }
    }

    /// <summary>
    /// Hides children 0 and 2 and blanks the texts of children 1 and 3, leaving those two active
    /// but empty.
    /// </summary>
    private void HideProperties(Transform trans)
    {
        Transform transUp1 = trans.GetChild(0);
        Transform transUp2 = trans.GetChild(1);
        Transform transDown1 = trans.GetChild(2);
        Transform transDown2 = trans.GetChild(3);
        transDown1.gameObject.SetActive(false);
        transUp1.gameObject.SetActive(false);
        SetText(transUp2, "");
        SetText(transDown2, "");
    }

    /// <summary>
    /// 点击确定按钮
    /// </summary>
    public void ClickOk()
    {
        // No selection means there is nothing to wear or remove.
        if (curSelectEuiqpIns == null) return;
        if (curEuiqpIns != null && curEuiqpIns.InstanceId == curSelectEuiqpIns.InstanceId)
        {
            Debug.Log("点击卸下装备");
            curHero.SetEquipOff(currPos);
        }
        else
        {
            Debug.Log("点击穿上装备");
            curHero.SetEquipOn(currPos, curSelectEuiqpIns);
        }
        // Rebuilds the list and runs default selection again, so the new worn item gets child 0
        // and is selected.
        ShowTargetEquipList(currPos, curHero);
        // Refreshes the hero panel only when an instance of it exists.
        if (UI_hero_individual.Instance != null)
        {
            UI_hero_individual.Instance.Init(curHero);
            UI_hero_individual.Instance.InitInfoTab();
        }
    }
    /// <summary>
    /// 点击取消按钮
    /// </summary>
    public void ClickCancel()
    {
        // Closes through UIManager by the UINAME key, not through HideUI.
        UIManager.Instance.CloseUI(UINAME);
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public void ShowUI()
    {
        // Shows the panel through the CanvasGroup and turns input back on.
        this.canvasGroup.alpha = 1f;
        //绝对时间，动画播放完了收不到点击事件，不然会导致点击没效果
        this.canvasGroup.blocksRaycasts = true;
        this.canvasGroup.interactable = true;
    }
    /// <summary>
    /// 隐藏当前的UI
    /// </summary>
    public void HideUI()
    {
        // Makes the panel invisible and stops it from taking input, but does not deactivate the
        // GameObject.
        this.canvasGroup.alpha = 0f;
        //绝对时间，动画播放完了收不到点击事件，不然会导致点击没效果
        this.canvasGroup.blocksRaycasts = false;
        this.canvasGroup.interactable = false;
    }

}
