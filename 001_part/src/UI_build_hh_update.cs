/*
 * Builds the building-upgrade confirmation window. Init takes the building's StructureData and
 * fills the left column from the current level template and the right column from the template its
 * nextLevelId points to. SetPropsInfo fills each column by cloning hidden template rows for newly
 * unlocked produce items and for hints that depend on the building type. The middle column shows
 * one requirement, either a town-hall level or, for smallType 13, prosperity, and turns it red
 * when unmet; it also fills three cost slots through SetExpendItemInfo. OK checks building-queue
 * capacity and the upgrade conditions, then starts the upgrade. Clicking a cost slot reads the
 * item id back from the slot's GameObject name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_build_hh_update : UIBase
{

	/// <summary>
	/// Key passed to UIManager.CloseUI; the hero-house panel opens the window under the same name.
	/// </summary>
	public const string UINAME = "UI_build_hh_update";
	public Animator animator;
	const string animName = "ui_herohouse_upgrade";
	public Animator animator_remind;
	const string anim_remind_show = "remind_houseupgrade";
	const string anim_remind_hide = "hideremind_houseupgrade";
	public GameObject go_remind;

	//界面
	public Text buildingTitle;//弹窗标题
	public Button btn_Ok;
	public Button btn_Cancel;

	//左边
	public GameObject currentBuildingPos;
	public Text currentLevel;
	public GameObject curProspAdd;
	public Text curConditionHintText;
	public Text curLevelHintText;

	//右边
	public GameObject nextProspAdd;
	public Text nextLevel;
	public Text nextConditionHintText;
	public Text nextLevelHintText;
	public GameObject nextBuildingPos;

	//中间
	public Text needProsp;
	public Text needWater;
	public Text needSteam;
	public Text txt_needCitycenterLevel;
	public Text expendCoin;


	public static UI_build_hh_update Instance;

	/// <summary>
	/// Set by Init from the building data; SetPropsInfo and Click_OK depend on it.
	/// </summary>
	Structure currentStructure;

	public GameObject[] expendItems;

	public Text txtCurrentLevelLabel;
	public Text txtNextLevelLabel;
	public Text txtUpgradeneedLabel;
	public Text txtUpgradeExpendLabel;
	public Text txtBtnOkText;
	public Text txtBtnCancelText;
	public Text txtProsLabel;

	/// <summary>
	/// Captured in Awake before any text is recoloured, so requirements that are met get the normal
	/// outline back.
	/// </summary>
	Color defaultOutlineColor;//buildingTitle将会使用
	void Awake()
	{
		if (Instance == null)
			Instance = this;
		go_remind.SetActive(false);
		if (animator)
			animator.CrossFade(animName, 0);
		btn_Ok.onClick.AddListener(Click_OK);
		btn_Cancel.onClick.AddListener(Click_Close);
		defaultOutlineColor = needProsp.GetComponent<Outline>().effectColor;

		txtCurrentLevelLabel.text = TextConstant.upgrade_currentlevellabel;
		txtNextLevelLabel.text = TextConstant.upgrade_nextlevellabel;
		txtUpgradeneedLabel.text = TextConstant.upgrade_needlabel;
		txtUpgradeExpendLabel.text = TextConstant.upgrade_explendlabel;
		txtBtnOkText.text = TextConstant.commonbtn_ok;
		txtBtnCancelText.text = TextConstant.commonbtn_cancel;
		// Reuses the first town-hall info label as the prosperity caption.
		txtProsLabel.text = TextConstant.townhall_infotypelabels[0];
    }

    /// <summary>
    /// 创建每个建筑升级可提升属性的收益
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="_buildingTemplate"></param>
	void SetPropsInfo(GameObject panel, BuildingTemplate _buildingTemplate)
	{
		// Expected hierarchy: the panel's child 0 holds the rows; its child 0 is the item-row
		// template and its child 1 is the hint template. Both templates are hidden so that only
		// the clones show.
		Transform itemParent = panel.transform.GetChild(0);
		Transform itemTemplate = panel.transform.GetChild(0).GetChild(0);
		itemTemplate.gameObject.SetActive(false);
		Transform hintTemplate = panel.transform.GetChild(0).GetChild(1);
		hintTemplate.gameObject.SetActive(false);


		//--------显示升级后开发出的内容
		List<string> _itemNames = null;
		List<Sprite> _itemIcons = null;
		List<int> _itemValues = null;//用于显示数值
		// The three out lists are parallel, and index i of each describes the same item.
		currentStructure.GetCurrentLevelOpenProduceItems(_buildingTemplate, out _itemNames, out _itemIcons, out _itemValues);
		if (_itemNames != null && _itemNames.Count > 0)
		{
			for (int i = 0; i < _itemNames.Count; i++)
			{
				GameObject item = GameObject.Instantiate(itemTemplate.gameObject);
				item.SetActive(true);
				item.transform.SetParent(itemParent);
				item.transform.localScale = Vector3.one;

				SetItemContent_Icon(item, _itemNames[i], _itemIcons[i], _itemValues[i]);
			}
		}

		// At most one capacity hint is added when stock > 0. Produce, factory and business
		// buildings get item-capacity text, smallType 15 gets gold text, smallTypes 0 and 34 to 37
		// get soldier text, and smallType 4 gets depot text; any other type gets an empty hint
		// row.
		if (_buildingTemplate.stock > 0)
		{
			GameObject hint = GameObject.Instantiate(hintTemplate.gameObject, itemParent);
			hint.SetActive(true);
			hint.transform.localScale = Vector3.one;
			string _hintContent = "";
			if (currentStructure.IsProduceStructure || currentStructure.IsFactoryStructure || currentStructure.IsBusinessStructure)
			{
				_hintContent = string.Format(TextConstant.upgrade_itemcapacityhint, _buildingTemplate.stock);
			}
			else
			if (_buildingTemplate.smallType == 15)
			{
				_hintContent = string.Format(TextConstant.upgrade_goldcapacityhint, _buildingTemplate.stock);
			}
			else
			if (_buildingTemplate.smallType == 0 || _buildingTemplate.smallType == 34 || _buildingTemplate.smallType == 35 || _buildingTemplate.smallType == 36 || _buildingTemplate.smallType == 37)
			{
				_hintContent = string.Format(TextConstant.upgrade_soldiercounthint, _buildingTemplate.stock);
			}else
			if (_buildingTemplate.smallType == 4)
			{//仓栈容量
				_hintContent = string.Format(TextConstant.depot_capacitylabel, _buildingTemplate.stock);
			}
			hint.GetComponent<Text>().text = _hintContent;
		}

		if (_buildingTemplate.smallType == 16)
		{
			GameObject item = GameObject.Instantiate(hintTemplate.gameObject, itemParent);
			item.SetActive(true);
			item.transform.localScale = Vector3.one;
			// The tavern config for this template level gives the highest quality, which indexes
			// both the colour format and the quality description.
			int _quality = TemplateDataManager.tavernConfig.GetConfig(_buildingTemplate.Level).qualityMax;
			item.GetComponent<Text>().text = TextConstant.upgrade_colorpurpleratio + string.Format(GameConfig.QualityColor[_quality], TextConstant.qualityColorDesc[_quality]);
		}


		//解锁城镇显示
		if (_buildingTemplate.smallType == 13)
		{
			GameObject item = GameObject.Instantiate(hintTemplate.gameObject, itemParent);
			item.SetActive(true);
			item.transform.localScale = Vector3.one;
			item.GetComponent<Text>().text = TextConstant.upgrade_townhallunlockhint;
		}

		//--------------兵营----------------------------------

		if (_buildingTemplate.smallType == 14)
		{
			GameObject item = GameObject.Instantiate(hintTemplate.gameObject, itemParent);
			item.SetActive(true);
			item.transform.localScale = Vector3.one;
			int maxCount = GameDataManager.GetSoldiersLimitCount_House();
			// The limit is wrapped in a colour tag first, then inserted with addSoldier into the
			// change text; a second line names the template level.
			string changeValue = string.Format("<color=#FFE400>{0}</color>", maxCount);
			changeValue = string.Format(TextConstant.upgrade_soldiercountlimtchange, _buildingTemplate.addSoldier, changeValue);

			changeValue += "\n" + string.Format(TextConstant.upgrade_candrillsoldierlevelhint, _buildingTemplate.Level);
			SetText(item, changeValue);
		}
		//--------------大厅恢复体力----------------------------------

		if (_buildingTemplate.smallType == 1)
		{
			GameObject item = GameObject.Instantiate(hintTemplate.gameObject, itemParent);
			item.SetActive(true);
			item.transform.localScale = Vector3.one;
			// Shows the template's recovery time and value in the strength-recovery hint.
			item.GetComponent<Text>().text = string.Format(TextConstant.upgrade_recoverstrengthhint, _buildingTemplate.recoveryHpTime, _buildingTemplate.recoveryHpValue);
		}

	}

    /// <summary>
    /// 设置具体信息
    /// </summary>
    /// <param name="item"></param>
    /// <param name="_name"></param>
    /// <param name="_icon"></param>
    /// <param name="_value"></param>
	void SetItemContent_Icon(GameObject item, string _name, Sprite _icon, int _value)
	{
		// A _value of -1 marks an unlock: the first text shows the unlock hint and the third shows
		// the name. Otherwise the name comes first and the third text shows, for example, "+5" for
		// a value of 5.
		item.transform.GetChild(0).GetComponent<Text>().text = _value == -1 ? TextConstant.upgrade_openhint : _name;
		item.transform.GetChild(1).GetComponent<Image>().sprite = _icon;
		item.transform.GetChild(2).GetComponent<Text>().text = (_value == -1 ? _name : ("+" + _value.ToString()));
	}


	public void Init(StructureData buildData)
	{
		//左右边
		buildingTitle.text = buildData.GetBuildingTemplate().GetName() + TextConstant.upgrade_upgradehint;
		currentStructure = buildData.GetStructure();
		curProspAdd.SetActive(true);
		SetPropsInfo(curProspAdd, buildData.GetBuildingTemplate());
		curConditionHintText.gameObject.SetActive(false);
		currentLevel.text = TextConstant.herohouse_levellabel + buildData.level;

		// The next-level template comes from nextLevelId and is dereferenced without a null check.
		BuildingTemplate _nextBuildingTmp = StructureTemplateManager.GetBuildingData(buildData.GetBuildingTemplate().nextLevelId);
		nextLevel.text = TextConstant.herohouse_levellabel + _nextBuildingTmp.Level;
		nextProspAdd.SetActive(true);
		SetPropsInfo(nextProspAdd, _nextBuildingTmp);
		nextConditionHintText.gameObject.SetActive(false);

		int _needCitycenterLevel = _nextBuildingTmp.needCitycenterLevel;
		// The requirement label is only updated when the next level needs a town-hall level above
		// 0.
		string _CitycenterLevelText = "none";
		if (_needCitycenterLevel > 0)
		{
			_CitycenterLevelText = string.Format(TextConstant.NeedCitycenterLevel, _needCitycenterLevel);
			Color _color = defaultOutlineColor;
			// Unmet when the needed level exceeds the town hall's current level: needing 5 with a
			// hall at 4 turns the text red and uses outline colour index 5.
			if (_needCitycenterLevel > GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level)
			{
				Color c;
				ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[5], out c);
				_color = c;// 设置轮廓颜色  
				_CitycenterLevelText = string.Format(GameConfig.RedColorStr, _CitycenterLevelText);
			}
			txt_needCitycenterLevel.GetComponent<Outline>().effectColor = _color;
			txt_needCitycenterLevel.text = _CitycenterLevelText;
			txt_needCitycenterLevel.gameObject.SetActive(true);
			// The town-hall and prosperity requirements share the middle slot, and showing one
			// hides the other; the smallType 13 branch below runs later, so its prosperity view
			// wins.
			needProsp.transform.parent.gameObject.SetActive(false);
		}

		if (_nextBuildingTmp.smallType == 13)
		{
			int needProsp2 = _nextBuildingTmp.needProsperity;
			string propsText = needProsp2.ToString();
			Color _color = defaultOutlineColor;
			// Red when the required prosperity is above the player's current ProsperityValue.
			if (needProsp2 > GameDataManager.ProsperityValue)
			{
				propsText = string.Format(GameConfig.RedColorStr, needProsp2);
				Color c;
				ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[5], out c);
				_color = c;// 设置轮廓颜色  
			}
			needProsp.GetComponent<Outline>().effectColor = _color;
			needProsp.text = propsText;
			//中间
			txt_needCitycenterLevel.gameObject.SetActive(false);
			needProsp.transform.parent.gameObject.SetActive(true);
		}

		// Slot 0 always costs item template 269 by payMoney; slots 1 and 2 use the next template's
		// item ids, and a null lookup blanks that slot.
		GameItemTemplate item1 = ItemTemplateManager.GetGameItemTemplate(269);
		int item1Count = _nextBuildingTmp.payMoney;
		SetExpendItemInfo(expendItems[0], item1, item1Count);
		GameItemTemplate item2 = ItemTemplateManager.GetGameItemTemplate(_nextBuildingTmp.needItem1Id);
		int item2Count = _nextBuildingTmp.needItem1Count;
		SetExpendItemInfo(expendItems[1], item2, item2Count);
		GameItemTemplate item3 = ItemTemplateManager.GetGameItemTemplate(_nextBuildingTmp.needItem2Id);
		int item3Count = _nextBuildingTmp.needItem2Count;
		SetExpendItemInfo(expendItems[2], item3, item3Count);

		//图片
		Sprite curIcon = ResourcesManager.LoadIconSprite(buildData.GetBuildingTemplate().icon);
		currentBuildingPos.GetComponent<Image>().sprite = curIcon;
		Sprite nextIcon = ResourcesManager.LoadIconSprite(_nextBuildingTmp.icon);
		nextBuildingPos.GetComponent<Image>().sprite = nextIcon;
	}


	public void SetExpendItemInfo(GameObject go, GameItemTemplate item, int needCount)
	{
		Image itemIcon = go.transform.GetChild(0).GetChild(0).GetComponent<Image>();
		Text itemCount1 = go.transform.GetChild(0).GetChild(1).GetComponent<Text>();
		Text itemCount2 = go.transform.GetChild(0).GetChild(2).GetComponent<Text>();
		Button okButton = go.GetComponent<Button>();
		// With no item, the slot's contents are hidden and its button disabled.
		if (item == null)
		{
			itemIcon.gameObject.SetActive(false);
			itemCount1.gameObject.SetActive(false);
			itemCount2.gameObject.SetActive(false);
			okButton.interactable = false;
			return;
		}
		okButton.interactable = true;
		okButton.onClick.AddListener(() =>
		{
			ClickItem(go);
		});
		// The name stores the template id so ClickItem can parse it back.
		go.name = item.id.ToString();
		Sprite icon = ResourcesManager.LoadIconSprite(item.icon);
		itemIcon.sprite = icon;
		// Ids 269 and 270 read the player's goldCoin and diamond instead of the bag count.
		int countOfOwn = GameMain.player.bag.GetItemCountByTemplateId(item.id);
		if (item.id == 269)
		{
			countOfOwn = GameMain.player.goldCoin;
		}else
		if (item.id == 270)
		{
			countOfOwn = GameMain.player.diamond;
		}
		itemCount1.text = needCount.ToString();
		itemCount2.text = needCount.ToString();
		// Both texts hold the same number, and exactly one is shown: itemCount1 when the player
		// has enough, itemCount2 when short. Needing 500 while owning 300 shows itemCount2.
		itemCount1.gameObject.SetActive(countOfOwn >= needCount);
		itemCount2.gameObject.SetActive(countOfOwn < needCount);
	}
	void Start()
	{
		btnClose_Back.onClick.AddListener(Click_Close);
	}

	void Update()
	{

	}
	//展示物品
	public void ClickItem(GameObject item)
	{
		// Parses the id that SetExpendItemInfo wrote into the slot's name.
		GameItemTemplate _template = ItemTemplateManager.GetGameItemTemplate(int.Parse(item.name));
		if (_template != null)
		{
			// Shows the item's source information at the screen centre.
			UIManager.Instance.ShowRemind_Produce(_template.name, TextConstant.GetPathTitleWithColor, _template.itemFrom, new Vector3(Screen.width / 2, Screen.height / 2));
		}
	}

	public void Click_Close()
	{
		UIManager.Instance.CloseUI(UINAME);
	}

    public void Click_OK()
    {
        if (currentStructure != null)
        {
            // 当前队列满了, 不能再增加建筑队列了
            if (!GameMain.player.CanAddBuildingQueue())
            {
                UIManager.Instance.ShowTextRemind(TextConstant.buildqueuefullhint, 2);
                return;
            }

            // 指引中可以无视升级条件限制. 
            if ((UI_Guide.Instance != null && UI_Guide.Instance.isGuide) || currentStructure.structureData.CanUpgrade())
            {
                // Puts the building into state 3; buildings of smallType 13 start without taking a
                // building-queue slot.
                currentStructure.SetBuildingState(3);
                if (currentStructure.structureData.GetBuildingTemplate().smallType != 13)
                {
                    // 加入建筑物队列
                    GameMain.player.AddBuildingQueue(currentStructure.structureData.instanceId);
                }
            }
        }
     }

	/// <summary>
	/// Waits one second, then plays the hide animation from its start on layer 0.
	/// </summary>
	IEnumerator ShowRemind()
	{
		yield return new WaitForSeconds(1);
		animator_remind.Play(anim_remind_hide, 0, 0);
	}
}
