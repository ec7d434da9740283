/*
 * Runs a building menu: each category toggle selects one row of the houseIds table, and ChooseType
 * rebuilds a scrolling list of cloned item rows for that category. Rows are named by their
 * position so a click can find the matching entry in buildTemps, and houseIndex keeps the current
 * choice. ClickCreate checks the chosen template against town hall level, count limits and stock,
 * places the map structure near screen center and hands control to the building-option UI in edit
 * mode. Awake wires the tabs through InitList before Start wires the create and close buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_BuildingList : UIBase
{
	/// <summary>
	/// Name passed to UIManager.CloseUI by Click_Close and ClickCreate.
	/// </summary>
	public static string uiname = "UI_BuildingList";

	public GameObject HousesObj;

	public GameObject buildingTypesParent;

	public GameObject housesParent;

	public Button btn_Return;

	public Animator anim_return;

	private const string RETURN_SHOW = "anim_UI_buildinglist";

	private const string RETURN_HIDE = "anim_UI_buildinglistHide";

	public GameObject go_Remind;

	/// <summary>
	/// Index of the houseIds row currently listed, set by ChooseType; the value 5 turns off sorting
	/// there.
	/// </summary>
	private int buildingType = 0;

	public Button BtnCreate;

	public Text structureDesc;

	public Text structureCreateCondition;

	public Toggle[] tabs;

	public ScrollRect scrollRect;

	public Transform tabsParent;

	public GameObject houseInfoItem;

	/// <summary>
	/// Set in Awake only while empty, so the first instance to wake stays registered.
	/// </summary>
	public static UI_BuildingList Instance;

	public GameObject houseListBack;

	public GameObject[] redPoint_TypeList;

	public Text txtProspertyLabel;

	public Text txtLimitBattleLabel;

	/// <summary>
	/// Row whose selected border is shown, kept so the next selection can turn it off.
	/// </summary>
	private GameObject lastHouseInfo;

	/// <summary>
	/// Index into buildTemps of the selected row; ClickCreate reads it to get the template id.
	/// </summary>
	private int houseIndex;

	/// <summary>
	/// One inner array of building template ids per category; tab i lists row i, so there must be a
	/// row for every tab.
	/// </summary>
	private int[][] houseIds = new int[][]
	{
		new int[]
		{
			100001,
			100002,
			100003,
			100004,
			100005
		},
		new int[]
		{
			100011,
			100030,
			100040,
			100050
		},
		new int[]
		{
			100070,
			100060,
			100080
		},
		new int[]
		{
			100279,
			100110,
			100090,
			100180,
			100170,
			100190,
			100200,
			100120,
			100130,
			100160,
			100100
		},
		new int[]
		{
			100227,
			100024,
			100025,
			100026,
			100021,
			100022,
			100023,
			100237,
			100249,
			100247
		},
		new int[]
		{
			100027,
			100259,
			100220,
			100280
		},
		new int[]
		{
			100289,
			100290,
			100291,
			100292,
			100293,
			100294,
			100295,
			100296,
			100297,
			100298,
			100299
		}
	};

	private Color[] colors = new Color[]
	{
		new Color(1f, 0.89411765f, 0f),
		new Color(1f, 1f, 1f),
		new Color(1f, 1f, 1f),
		new Color(1f, 1f, 1f),
		new Color(1f, 1f, 1f),
		new Color(0f, 0.8784314f, 0.4117647f)
	};

	/// <summary>
	/// Rows of the current category in display order; row k is named k, so a row's name indexes
	/// back into this list.
	/// </summary>
	private List<BuildingTemplate> buildTemps = new List<BuildingTemplate>();

	/// <summary>
	/// Maps each tab's GameObject name to its tab index; Add throws if two tabs share a name.
	/// </summary>
	private Dictionary<string, int> typeNameToIndex = new Dictionary<string, int>();

	/// <summary>
	/// Template id to the row button shown for it, cleared on every tab change and filled by
	/// ChooseType; a template id listed twice in one category would throw on Add.
	/// </summary>
	private Dictionary<int, GameObject> buildingsId2Button = new Dictionary<int, GameObject>();

	public void SetSelectedBorder(GameObject houseInfo, bool show)
	{
		// Find returns null when the row has no child with this name, and the chained call then
		// throws.
		houseInfo.transform.Find("updat_present_panel").gameObject.SetActive(show);
	}

	public void InitHouseInfoItem(GameObject houseInfo, BuildingTemplate buildData)
	{
		// Reads the row entirely by child index and path, so the row layout must match these
		// positions.
		Image component = houseInfo.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Image>();
		this.SetSelectedBorder(houseInfo, false);
		if (buildData.icon != null)
		{
			component.sprite = ResourcesManager.LoadIconSprite(buildData.icon);
		}
		else
		{
			Debug.LogError("Cant find icon in UI_BuildingList.InitHouseInfoItem()");
		}
		GameObject gameObject = houseInfo.transform.GetChild(2).GetChild(5).GetChild(0).gameObject;
		GameObject gameObject2 = gameObject.transform.GetChild(0).gameObject;
		GameObject gameObject3 = gameObject.transform.GetChild(1).gameObject;
		Image component2 = gameObject2.transform.GetChild(1).GetComponent<Image>();
		Text component3 = gameObject2.transform.GetChild(2).GetComponent<Text>();
		// The default gain shown is prosperity with the icon of item template 273; steam and water
		// structures replace both the value and the icon.
		string text = "+" + buildData.addProsperity.ToString();
		component2.sprite = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(273).icon);
		if (buildData.IsSteamStructure())
		{
			text = "+" + buildData.addSteam;
			component2.sprite = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(271).icon);
		}
		else if (buildData.IsWaterStructure())
		{
			text = "+" + buildData.addWater;
			component2.sprite = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(272).icon);
		}
		component3.text = text;
		// The soldier block is shown only for a positive addSoldier and filled only then.
		gameObject3.SetActive(buildData.addSoldier > 0);
		if (buildData.addSoldier > 0)
		{
			Text component4 = gameObject3.transform.GetChild(0).GetComponent<Text>();
			Image component5 = gameObject3.transform.GetChild(1).GetComponent<Image>();
			Text component6 = gameObject3.transform.GetChild(2).GetComponent<Text>();
			component5.sprite = ResourcesManager.LoadIconSprite(GameConfig.SoldierIcon);
			component4.text = TextConstant.buildinglist_fightsoldiercount;
			component6.text = "+" + buildData.addSoldier;
		}
		houseInfo.transform.Find("Info/title_name").GetComponent<Text>().text = string.Format("<color=#fff0da>{0}</color>", buildData.GetName());
		Text component7 = houseInfo.transform.Find("Info/title_count").GetComponent<Text>();
		int num = 0;
		// A one-entry limit list applies at every town hall level; otherwise the limit is read at
		// level minus one, so level 3 reads limitCreateCount[2].
		if (buildData.limitCreateCount.Count == 1)
		{
			num = buildData.limitCreateCount[0];
		}
		else
		{
			num = buildData.limitCreateCount[GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level - 1];
		}
		string text2 = string.Format("<color=#ffffff>{0}</color>", GameDataManager.GetStructureCount(buildData));
		// The built count turns red once it reaches the limit, e.g. 2 built with limit 2 shows a
		// red 2 followed by /2.
		if (GameDataManager.GetStructureCount(buildData) >= num)
		{
			text2 = string.Format("<color=#ff0000>{0}</color>", GameDataManager.GetStructureCount(buildData));
		}
		component7.text = string.Format("{0}<color=#ffdc62>/{1}</color>", text2, num);
		Transform transform = houseInfo.transform.Find("Info/Properties");
		int water = buildData.water;
		int steam = buildData.steam;
		GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(272);
		GameItemTemplate gameItemTemplate2 = ItemTemplateManager.GetGameItemTemplate(271);
		this.SetMaterialInfo(transform.GetChild(0).gameObject, gameItemTemplate, water);
		this.SetMaterialInfo(transform.GetChild(1).gameObject, gameItemTemplate2, steam);
		GameItemTemplate gameItemTemplate3 = ItemTemplateManager.GetGameItemTemplate(269);
		int payMoney = buildData.payMoney;
		this.SetMaterialInfo(transform.GetChild(2).gameObject, gameItemTemplate3, payMoney);
		// These three lines must come after SetMaterialInfo, which turns each slot's button back
		// on.
		transform.GetChild(0).GetComponent<Button>().enabled = false;
		transform.GetChild(1).GetComponent<Button>().enabled = false;
		transform.GetChild(2).GetComponent<Button>().enabled = false;
		GameItemTemplate gameItemTemplate4 = ItemTemplateManager.GetGameItemTemplate(buildData.needItem1Id);
		int needItem1Count = buildData.needItem1Count;
		this.SetMaterialInfo(transform.GetChild(3).gameObject, gameItemTemplate4, needItem1Count);
		GameItemTemplate gameItemTemplate5 = ItemTemplateManager.GetGameItemTemplate(buildData.needItem2Id);
		int needItem2Count = buildData.needItem2Count;
		this.SetMaterialInfo(transform.GetChild(4).gameObject, gameItemTemplate5, needItem2Count);
		// The sixth slot gets the placeholder text with its icon and count hidden.
		this.SetMaterialInfo(transform.GetChild(5).gameObject, null, 0);
		Button button = transform.GetChild(3).GetComponent<Button>();
		// Each id goes into its own local so each listener keeps its value; -1 stands for a
		// missing template.
		int Item1Id = (gameItemTemplate4 != null) ? gameItemTemplate4.id : -1;
		button.onClick.AddListener(delegate()
		{
			this.ShowItemGetPath(Item1Id);
		});
		Button button2 = transform.GetChild(4).GetComponent<Button>();
		int Item2Id = (gameItemTemplate5 != null) ? gameItemTemplate5.id : -1;
		button2.onClick.AddListener(delegate()
		{
			this.ShowItemGetPath(Item2Id);
		});
		// The mask covers rows whose required town hall level is above the current one.
		houseInfo.transform.Find("mask").gameObject.SetActive(GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level < buildData.needCitycenterLevel);
		GameObject gameObject4 = houseInfo.transform.Find("Info/bluepoint").gameObject;
		if (gameObject4)
		{
			gameObject4.SetActive(isNewOpen(buildData.id));
		}
	}

	/// <summary>
	/// Opens the item's source hint at screen center; width and height are halved as integers
	/// before the float cast, so a width of 1365 gives 682.
	/// </summary>
	public void ShowItemGetPath(int itemId)
	{
		GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(itemId);
		if (gameItemTemplate != null)
		{
			UIManager.Instance.ShowRemind_Produce(gameItemTemplate.name, TextConstant.common_getpathtitle, gameItemTemplate.itemFrom, new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 0f));
		}
	}

	/// <summary>
	/// Fills one cost slot: child 0 is the icon, child 1 the name and child 2 the amount; a null
	/// item sets the placeholder text, hides amount and icon and disables the button before
	/// returning.
	/// </summary>
	public void SetMaterialInfo(GameObject go, GameItemTemplate item, int count)
	{
		Text component = go.transform.GetChild(1).GetComponent<Text>();
		Text component2 = go.transform.GetChild(2).GetComponent<Text>();
		Image component3 = go.transform.GetChild(0).GetComponent<Image>();
		go.GetComponent<Button>().enabled = true;
		if (item == null)
		{
			component.text = TextConstant.NullText;
			component.alignment = TextAnchor.MiddleCenter;
			component2.gameObject.SetActive(false);
			component3.gameObject.SetActive(false);
			go.GetComponent<Button>().enabled = false;
			return;
		}
		component.text = item.name;
		// Owned amount comes from the bag, except ids 269, 270, 272 and 271, which read gold,
		// diamonds, water and steam from the player instead.
		int num = GameMain.player.bag.GetItemCountByTemplateId(item.id);
		if (item.id == 269)
		{
			num = GameMain.player.goldCoin;
		}
		else if (item.id == 270)
		{
			num = GameMain.player.diamond;
		}
		else if (item.id == 272)
		{
			num = GameMain.player.WaterValue();
		}
		else if (item.id == 271)
		{
			num = GameMain.player.SteamValue();
		}
		string text = count.ToString();
		// Only a shortage changes the amount's format and outline color; with enough stock the
		// outline stays as it was.
		if (count > num)
		{
			text = string.Format(GameConfig.ItemCountNotEnough, count);
			Outline component4 = component2.gameObject.GetComponent<Outline>();
			Color effectColor;
			ColorUtility.TryParseHtmlString(GameConfig.ItemCountNotEnoughOutline, out effectColor);
			component4.effectColor = effectColor;
		}
		component2.text = text;
		Sprite sprite = ResourcesManager.LoadIconSprite(item.icon);
		if (sprite != null)
		{
			component3.sprite = sprite;
		}
	}

	/// <summary>
	/// Only the name is used; the two counts do not change the result.
	/// </summary>
	public string GetTile(string name, int buildedcount, int canbuildcount)
	{
		return "<color=#fff0da>" + name + "</color>";
	}

	public string GetCount(int buildedcount, int canbuildcount)
	{
		return "< color =#ffffff>" + buildedcount + "</color><color=#ffdc62>/" + canbuildcount + "</color>";
	}

	/// <summary>
	/// Setting OpenStructures to an empty list makes isNewOpen and isCurTypeHaveRedPoint return
	/// false for every id.
	/// </summary>
	public void Click_Close()
	{
		UIManager.Instance.CloseUI(UI_BuildingList.uiname);
		UI_MainMenu_Bottom.Instance.Show();
		UIManager.Instance.HideTitle();
		LocalDataManager.OpenStructures = new List<int>();
	}

	/// <summary>
	/// The template row is hidden here so it serves only as the source for clones.
	/// </summary>
	private void Awake()
	{
		if (UI_BuildingList.Instance == null)
		{
			UI_BuildingList.Instance = this;
		}
		this.txtProspertyLabel.text = TextConstant.townhall_infotypelabels[0];
		this.txtLimitBattleLabel.text = TextConstant.buildinglist_fightsoldiercount;
		this.InitList();
		this.HousesObj.SetActive(true);
		this.houseInfoItem.SetActive(false);
		this.houseListBack.SetActive(true);
	}

	private void Start()
	{
		// btnClose_Back comes from UIBase.
		this.btnClose_Back.onClick.AddListener(new UnityAction(this.Click_Close));
		this.BtnCreate.onClick.AddListener(new UnityAction(this.ClickCreate));
		this.BtnCreate.transform.GetChild(0).GetComponent<Text>().text = TextConstant.buildinglist_createbtntext;
	}

	/// <summary>
	/// True when any template id of the category appears in OpenStructures; an empty list returns
	/// false at once.
	/// </summary>
	private bool isCurTypeHaveRedPoint(int type)
	{
		if (LocalDataManager.OpenStructures.Count == 0)
		{
			return false;
		}
		int[] array = this.houseIds[type];
		foreach (int item in array)
		{
			if (LocalDataManager.OpenStructures.Contains(item))
			{
				return true;
			}
		}
		return false;
	}

	private bool isNewOpen(int id)
	{
		return LocalDataManager.OpenStructures.Count != 0 && LocalDataManager.OpenStructures.Contains(id);
	}

	/// <summary>
	/// Listeners are added, not replaced, so calling this again adds a second listener to each tab
	/// and button.
	/// </summary>
	public void InitList()
	{
		Button[] componentsInChildren = this.buildingTypesParent.GetComponentsInChildren<Button>();
		this.typeNameToIndex.Clear();
		for (int i = 0; i < this.tabs.Length; i++)
		{
			// A local copy of i per pass, so each tab's listener passes its own index.
			int type = i;
			Toggle toggle = this.tabs[i];
			for (int j = 0; j < toggle.transform.childCount; j++)
			{
				Text component = toggle.transform.GetChild(j).GetComponent<Text>();
				if (component != null)
				{
					// Every Text child of the toggle gets the label at the tab's own index.
					component.text = TextConstant.buildmenu_tabLabels[i];
				}
			}
			this.typeNameToIndex.Add(toggle.gameObject.name, type);
			toggle.onValueChanged.AddListener(delegate(bool isOn)
			{
				this.OnTabValueChange(type, isOn);
			});
		}
		int num = 0;
		// Buttons already under housesParent are renamed 0, 1, 2 and so on, so Click_ChooseHouse
		// can parse the name as an index.
		foreach (Button button in this.housesParent.GetComponentsInChildren<Button>())
		{
			GameObject btnObj = button.gameObject;
			btnObj.name = num++.ToString();
			button.onClick.AddListener(delegate()
			{
				this.Click_ChooseHouse(btnObj);
			});
		}
	}

	/// <summary>
	/// Scans categories in table order and returns the first one holding a template with this
	/// smallType, or -1 when none does; a match in rows 2 and 4 returns 2.
	/// </summary>
	public int GetTypeById(int smallType)
	{
		for (int i = 0; i < this.houseIds.Length; i++)
		{
			for (int j = 0; j < this.houseIds[i].Length; j++)
			{
				BuildingTemplate buildingData = StructureTemplateManager.GetBuildingData(this.houseIds[i][j]);
				if (smallType == buildingData.smallType)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Setting isOn fires OnTabValueChange when the value changes; the group call then turns the
	/// other toggles off, and a toggle with no group throws here.
	/// </summary>
	public void ChooseTypeForQuestUI(int type)
	{
		this.tabs[type].isOn = true;
		this.tabs[type].group.NotifyToggleOn(this.tabs[type], true);
	}

	public void ChooseType(int type)
	{
		if (this.scrollRect != null)
		{
			// Scrolls back to the top for the new category.
			this.scrollRect.verticalNormalizedPosition = 1f;
		}
		this.buildingType = type;
		for (int i = 0; i < this.housesParent.transform.childCount; i++)
		{
			// Destroy runs at the end of the frame, so childCount stays fixed during this loop and
			// the old rows sit beside the new ones until then.
			UnityEngine.Object.Destroy(this.housesParent.transform.GetChild(i).gameObject);
		}
		int level2 = GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level;
		int[] array = this.houseIds[this.buildingType];
		this.buildTemps = new List<BuildingTemplate>();
		List<BuildingTemplate> list2 = new List<BuildingTemplate>();
		List<BuildingTemplate> list3 = new List<BuildingTemplate>();
		for (int j = 0; j < array.Length; j++)
		{
			BuildingTemplate buildingData = StructureTemplateManager.GetBuildingData(array[j]);
			int structureCount = GameDataManager.GetStructureCount(buildingData);
			// Places left at this level, e.g. limit 3 with 1 built leaves 2; each template here
			// needs a limit entry at index level minus one.
			int num = buildingData.limitCreateCount[level2 - 1] - structureCount;
			// Sorts templates into three groups: locked by town hall level, full when exactly zero
			// places are left, and the rest as available.
			if (buildingData.needCitycenterLevel > level2)
			{
				list3.Add(buildingData);
			}
			else if (num == 0)
			{
				list2.Add(buildingData);
			}
			else
			{
				this.buildTemps.Add(buildingData);
			}
		}
		// Category 5 keeps table order; the others sort by required town hall level rising, then
		// by places left falling, so with equal levels a template with 3 left comes before one
		// with 1 left.
		if (this.buildingType != 5)
		{
			this.buildTemps.Sort(delegate(BuildingTemplate a, BuildingTemplate b)
			{
				int structureCount2 = GameDataManager.GetStructureCount(a);
				int structureCount3 = GameDataManager.GetStructureCount(b);
				int num2 = a.limitCreateCount[level2 - 1] - structureCount2;
				int num3 = b.limitCreateCount[level2 - 1] - structureCount3;
				int num4 = a.needCitycenterLevel.CompareTo(b.needCitycenterLevel);
				int result;
				if (num4 != 0)
				{
					result = num4;
				}
				else
				{
					result = num3.CompareTo(num2);
				}
				return result;
			});
		}
		// Full templates and then locked ones follow the available ones, each group in table
		// order.
		this.buildTemps.AddRange(list2);
		this.buildTemps.AddRange(list3);
		for (int k = 0; k < this.buildTemps.Count; k++)
		{
			BuildingTemplate building = this.buildTemps[k];
			GameObject temp = UnityEngine.Object.Instantiate<GameObject>(this.houseInfoItem);
			temp.SetActive(true);
			temp.transform.SetParent(this.housesParent.transform);
			this.InitHouseInfoItem(temp, building);
			temp.transform.localScale = Vector3.one;
			// The name k ties the row to buildTemps[k] for Click_ChooseHouse.
			temp.name = k.ToString();
			Button component2 = temp.transform.Find("Button").GetComponent<Button>();
			// The first row starts selected and its description and condition are shown.
			if (k == 0)
			{
				this.SetSelectedBorder(temp, true);
				this.lastHouseInfo = temp;
				this.houseIndex = 0;
				this.SetStructureTitle(building.id);
			}
			this.buildingsId2Button.Add(building.id, component2.gameObject);
			component2.onClick.AddListener(delegate()
			{
				this.Click_ChooseHouse(temp);
			});
		}
		this.houseListBack.SetActive(true);
		this.HousesObj.SetActive(true);
	}

	private void OnTabValueChange(int _type, bool isOn)
	{
		// Runs for both the off and the on event, but only the on event rebuilds the list.
		this.buildingsId2Button.Clear();
		int num = _type;
		if (isOn)
		{
			this.ChooseType(num);
		}
	}

	public GameObject GetSelBtnById(int id)
	{
		// Throws KeyNotFoundException for an id that is not in the current category's rows.
		return this.buildingsId2Button[id];
	}

	/// <summary>
	/// Checks in a fixed order and stops at the first failure with one message: town hall level,
	/// count limit, water, steam, gold, then the two items.
	/// </summary>
	public bool CanCreate(int templateId)
	{
		BuildingTemplate buildingData = StructureTemplateManager.GetBuildingData(templateId);
		int payMoney = buildingData.payMoney;
		int water = buildingData.water;
		int steam = buildingData.steam;
		int needProsperity = buildingData.needProsperity;
		int needItem1Id = buildingData.needItem1Id;
		int needItem1Count = buildingData.needItem1Count;
		int needItem2Id = buildingData.needItem2Id;
		int needItem2Count = buildingData.needItem2Count;
		int goldCoin = GameMain.player.goldCoin;
		if (GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level < buildingData.needCitycenterLevel)
		{
			UIManager.Instance.ShowRemind(string.Format(TextConstant.NeedCitycenterLevel, buildingData.needCitycenterLevel));
			return false;
		}
		// Battlefield buildings skip the count limit.
		if (GameDataManager.GetStructureCount(buildingData) >= buildingData.limitCreateCount[GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level - 1] && buildingData.buildingType != BUILDINGTYPE.BATTLEFIELD)
		{
			UIManager.Instance.ShowRemind(TextConstant.BuildingIsLimit);
			return false;
		}
		// A water structure is not held back by lack of water, and a steam structure likewise by
		// lack of steam.
		if (water > GameMain.player.WaterValue() && !buildingData.IsWaterStructure())
		{
			// Started by name, so this string must match the ShowRemind coroutine; these messages
			// go to go_Remind rather than UIManager.
			base.StartCoroutine("ShowRemind", TextConstant.hint_Lackofconditions);
			return false;
		}
		if (steam > GameMain.player.SteamValue() && !buildingData.IsSteamStructure())
		{
			base.StartCoroutine("ShowRemind", TextConstant.hint_Lackofconditions);
			return false;
		}
		if (payMoney > goldCoin)
		{
			UIManager.Instance.ShowRemind(TextConstant.hint_Lackofconditions);
			return false;
		}
		// An item id of -1 means no item is required.
		if (needItem1Id > -1 && needItem1Count > GameMain.player.bag.GetItemCountByTemplateId(needItem1Id))
		{
			UIManager.Instance.ShowRemind(TextConstant.hint_Lackofconditions);
			return false;
		}
		if (needItem2Id > -1 && needItem2Count > GameMain.player.bag.GetItemCountByTemplateId(needItem2Id))
		{
			UIManager.Instance.ShowRemind(TextConstant.hint_Lackofconditions);
			return false;
		}
		return true;
	}

	private void ClickCreate()
	{
		// Reads the row chosen by houseIndex, so buildTemps must already hold the current
		// category.
		int num = this.buildTemps[this.houseIndex].id;
		// During the guide only the required template can be built, and only while its count stays
		// above zero; each build uses up one.
		if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide && UI_Guide.Instance.needCreateStructureTemplateId > -1)
		{
			if (UI_Guide.Instance.needCreateStructureTemplateId != num)
			{
				UIManager.Instance.ShowGuideComplateWarning();
				return;
			}
			if (UI_Guide.Instance.needCreateStructureTemplateCount <= 0)
			{
				UIManager.Instance.ShowGuideComplateWarning();
				return;
			}
			UI_Guide.Instance.needCreateStructureTemplateCount--;
		}
		// The cost checks are skipped during the guide or when GameConfig.ItemShopForTest is set.
		if (!GameConfig.ItemShopForTest && (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide))
		{
			if (!this.CanCreate(num))
			{
				return;
			}
		}
		if (MapControl.Instance != null && MapControl.Instance.CurrentSelBuild != null)
		{
			MapControl.Instance.CurrentSelBuild.SetFocus(false);
		}
		BuildingTemplate buildingData = StructureTemplateManager.GetBuildingData(num);
		string sceneModel = buildingData.sceneModel;
		GameObject original = ResourcesManager.LoadBuilding_Map(sceneModel);
		Structure component = original.GetComponent<Structure>();
		if (component == null)
		{
			Debug.LogErrorFormat("建筑创建失败：{0}", new object[]
			{
				sceneModel
			});
			return;
		}
		component.InitBuildData(num);
		// Starts from the grid cell under screen center.
		Vector2 vector = GameMain.Instance.MouseGridCoOrds(new Vector2((float)(Screen.width / 2), (float)(Screen.height / 2)));
		component.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY((int)vector.x, (int)vector.y);
		if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
		{
			// When that cell is blocked, the loops test the four cells (x-1,y-1), (x-1,y), (x,y-1)
			// and (x,y), skipping negative ones; break ends only the inner loop, so a buildable
			// cell in the next column replaces an earlier one.
			if (!component.CanDrop())
			{
				int num2 = (int)vector.x;
				int num3 = (int)vector.y;
				if (!MapBuildingManager.Instance.CanBuild(vector))
				{
					for (int i = num2 - 1; i < num2 + 1; i++)
					{
						for (int j = num3 - 1; j < num3 + 1; j++)
						{
							if (i >= 0 && j >= 0)
							{
								Vector2 vector2 = new Vector2((float)i, (float)j);
								if (MapBuildingManager.Instance.CanBuild(vector2))
								{
									vector = vector2;
									component.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(i, j);
									GameMain.Instance.MoveMap2ScreenCenter(vector2, null);
									break;
								}
							}
						}
					}
				}
			}
		}
		// The structure is parented and checked for placement before edit and build state are set,
		// and its grid position is recorded last.
		component.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
		component.CheckCanPutState();
		component.SetControlState_Edit();
		component.SetBuildingState(SBUILDINGSTATE.BUILD);
		component.structureData.SetStructureData(vector, component.transform.position, component.BuildingName);
		// After the option UI opens, this list closes and the game enters edit mode with the new
		// structure.
		UIManager.Instance.OpenUI("UI_BuildingOption", new Action[]
		{
			new Action(UIManager.Instance.HideBuilingBtns)
		});
		UI_BuildingOption.Instance.Init(false);
		UIManager.Instance.ShowTitle(TextConstant.buildinglist_editstatetitle);
		UIManager.Instance.CloseUI(UI_BuildingList.uiname);
		GameMain.Instance.SetGameState(GameMain.EGameState.Edit, component);
		MapControl.Instance.SetMapModleEditorState(true);
	}

	/// <summary>
	/// Sets the description and a condition line: the lock message with the needed town hall level,
	/// or, for the listed kinds at their limit, the larger limit of the next level.
	/// </summary>
	private void SetStructureTitle(int templateId)
	{
		BuildingTemplate buildingData = StructureTemplateManager.GetBuildingData(templateId);
		this.structureDesc.text = buildingData.GetDesc();
		string text = "";
		if (GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level < buildingData.needCitycenterLevel)
		{
			text = string.Format(TextConstant.buildinglist_townhallopenlimit, buildingData.needCitycenterLevel);
		}
		else
		{
			int level = GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level;
			// level < Count ensures limitCreateCount[level] exists; at level 2 with limits 1, 2, 3
			// and 2 built, the message shows 3.
			if (level < buildingData.limitCreateCount.Count && GameDataManager.GetStructureCount(buildingData) >= buildingData.limitCreateCount[level - 1] && (buildingData.smallType == 1 || buildingData.smallType == 4 || buildingData.buildingType == BUILDINGTYPE.BARRACKS || buildingData.buildingType == BUILDINGTYPE.DEFENCE || buildingData.buildingType == BUILDINGTYPE.RESOURCE))
			{
				text = string.Format(TextConstant.buildinglist_townhallopenlimitAdd, buildingData.limitCreateCount[level]);
			}
		}
		this.structureCreateCondition.text = text;
	}

	private void Click_ChooseHouse(GameObject btn)
	{
		// Row names are their buildTemps indices, so the parsed name selects the template.
		this.houseIndex = int.Parse(btn.name);
		int templateId = this.buildTemps[this.houseIndex].id;
		this.SetStructureTitle(templateId);
		if (this.lastHouseInfo != null)
		{
			this.SetSelectedBorder(this.lastHouseInfo, false);
		}
		this.SetSelectedBorder(btn, true);
		this.lastHouseInfo = btn;
	}

	/// <summary>
	/// Shows the text for one second; when two runs overlap, the first one's hide also ends the
	/// second message early.
	/// </summary>
	public IEnumerator ShowRemind(string text)
	{
		this.SetText(this.go_Remind.transform, 0, text);
		this.go_Remind.SetActive(true);
		yield return new WaitForSeconds(1f);
		this.go_Remind.SetActive(false);
	}

	private void Update()
	{
	}
}
