/*
 * Shows and drives the panel for one production building: what it is producing, the item choices,
 * progress, buff and speed-up hints, and the transport car's cargo. Init must be called with a
 * Structure before Update runs, because every refresh reads curStructure. Init hooks two of the
 * structure's callbacks (updateUI and refreshProduceState) so the structure can redraw the cargo
 * slots and the run/stop labels, and Click_Close clears them again. Switching products, speed-ups
 * and destruction go through confirmation dialogs whose OK callbacks are the private methods here.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UI_build_production : UIBase{

	public const string UINANME = "UI_build_production";

	public Text text_level;
	public GameObject[] bgAnimations;
	public Text text_title;
	public GameObject[] productState;
	public Image sprite_icon;
	public Text text_name;
	public GameObject[] count;
	public Image image_progress;
	public Text[] text_progress;
	public Text speedUpHint;
	public GameObject speedUp;
	public GameObject scrollView;
	public GameObject item;
	public Button btn_ViewDepot;
	public GameObject[] carryItems;
	public Text txt_depotName;
	public GameObject[] info_state;
	public Text txt_carryTime;
	public Button btn_Upgrade;
	public Button btn_Close;
	public Button btn_Destroy;
	public Text text_AddProsperity;
	public GameObject go_Remind;
	private BuildingTemplate template;
	private List<GameObject> produceItems = new List<GameObject>();
	private List<Toggle> toggles;
	private Structure curStructure;
	/// <summary>
	/// Order matters: GetProductTypeIndex returns a position in this array, and that position picks
	/// the entry of bgAnimations with the same index.
	/// </summary>
	private GameConfig.SMALLTYPES[] ProductType = new GameConfig.SMALLTYPES[] {
		GameConfig.SMALLTYPES.Farm,
		GameConfig.SMALLTYPES.Mine,
		GameConfig.SMALLTYPES.Rangeland,
		GameConfig.SMALLTYPES.Sawmill
	};

	void Start(){
		// The item object is only a prototype for the clones made in Init, so the original stays
		// hidden.
		item.SetActive(false);
		go_Remind.SetActive(false);
		btn_Close.onClick.AddListener(Click_Close);
		btn_Destroy.onClick.AddListener(Click_Destroy);
		btn_Upgrade.onClick.AddListener(Click_Upgrade);
		btn_ViewDepot.onClick.AddListener(Click_ViewDepot);
		Button b = speedUp.GetComponent<Button>();
		// The speed-up button gets its click handler only when ads are enabled; otherwise the
		// whole button is hidden.
		if (GameConfig.ShowAds) {
			b.onClick.AddListener (this.ClickSpeedup);
		} else {
			speedUp.SetActive (false);
		}
		txtCarhintForDis.text = TextConstant.warehousecarhint;
		btnClose_Back.onClick.AddListener(Click_Close); 
		txtCapacityLabel.text = TextConstant.common_capacity;
		txtCarStatuLabel.text = TextConstant.common_carstatu;
		btn_ViewDepot.GetComponentInChildren<Text> ().text = TextConstant.common_viewbtntext;	 
		productState [0].GetComponent<Text> ().text = TextConstant.common_producing;
		productState [1].GetComponent<Text> ().text = TextConstant.common_stopproduce;
	}

	//广告加速
	public void ClickSpeedup()
	{
		// The item name is read only to fill the dialog text; both branches end in SpeedUpOK once
		// the user accepts.
		GameItemTemplate gt = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
		int timeSec = 30;
	
		// The ad path is taken only when an ad is ready and this structure's daily ad counter is
		// below the configured maximum; otherwise the regular speed-up dialog opens with timeSec
		// of 30.
		if (GameMain.Instance.IsAdsReady && curStructure.structureData.AdsCanShowcountEveryDay < GameConfig.AdsSpeedupProduceMaxcount) {
			MtaForGame.TrackClickAdsButton (99);
			UI_build_hh_submenu_warm.Instance.Init (AdsSpeedUpOk, null, "", string.Format(TextConstant.ItemSpeedUp, gt.name));
		} else {
			UI_build_submenu_speedup.Instance.ShowForProduceUpdate (timeSec, string.Format(TextConstant.ItemSpeedUp, gt.name), SpeedUpOK);
		}
	}

	public void AdsSpeedUpOk()
	{
		// The same 99 passed to the ad tracker is passed here, and SpeedUpOK runs as the ad's
		// completion callback.
		GameMain.Instance.ShowAds (SpeedUpOK, 99);
	}

	public void SpeedUpOK()
	{
		// The daily ad counter is incremented on every completed speed-up, including ones reached
		// through the non-ad dialog.
		curStructure.structureData.AdsCanShowcountEveryDay++;
		curStructure.SetOverState();
		GameItemTemplate gt = curStructure.gameItems[curStructure.CurrentProduceItemIndex];
		UI_hint_common.Instance.Show2(string.Format(TextConstant.speedupproudceitemhint, gt.name), null, null, null);
		QuestionManager.Instance.AddProduceSpeedup (1);
	}


	public Text txtCapacityLabel;
	public Text txtCarStatuLabel;
	public Text txtCarhintForDis;
	public void RefreshProduceState(){
		productState [0].gameObject.SetActive (curStructure.IsProduceRun ());
		productState [1].gameObject.SetActive (curStructure.IsProduceStop ());
	}

	/// <summary>
	/// Sets up the whole panel for one structure. It registers callbacks, sets the upgrade button,
	/// builds one list entry per producible item, selects the current one, then fills the product
	/// and cargo areas.
	/// </summary>
	public void Init(Structure structure){
		curStructure = structure;
		CheckUpgradeBtnState ();
        
        produceItems = new List<GameObject>();

		toggles = new List<Toggle> ();
		// These callbacks let the structure refresh this panel from its own code; Click_Close
		// resets both to null.
		curStructure.updateUI = InitCarryItems;
		curStructure.refreshProduceState = RefreshProduceState;
		SetText(text_AddProsperity, "+" + curStructure.structureData.GetBuildingTemplate().addProsperity);
		// This branch runs after CheckUpgradeBtnState, so it decides the button's final look: gray
		// and non-interactable when the template has no next level id.
		if (curStructure.structureData.GetBuildingTemplate().nextLevelId == 0) {
			UIManager.Instance.SetImageGray (btn_Upgrade.GetComponent<Image> ());
			btn_Upgrade.interactable = false;
		} else {
			btn_Upgrade.interactable = true;
			UIManager.Instance.SetImageNormal (btn_Upgrade.GetComponent<Image> ());
		}
		// template must be set before the item loop, because SetItemInfo compares each item's
		// openLevel against template.Level.
		template = structure.structureData.GetBuildingTemplate ();
		string name = template.GetName ();
		int level = template.Level;
		text_title.text = name;
		text_level.text = level.ToString ();
		SetBackgroundType (template);
		//--------------------初始化生产物品------------
		for (int i = 0; i < curStructure.gameItems.Count; i++) {
			GameObject go = Instantiate (item);
			go.SetActive (true);
			go.transform.SetParent (scrollView.transform);
			go.transform.localScale = new Vector3 (1, 1, 1);
			SetItemInfo (go, i,curStructure.maxBuildTemp);
			produceItems.Add (go);
		}
		// The toggle sits at child 1, then child 3, of each list entry (the same path SetItemInfo
		// uses). Turning it on and notifying the group marks the current product as selected.
		Toggle t = produceItems [curStructure.CurrentProduceItemIndex].transform.GetChild (1).GetChild (3).GetComponent<Toggle>();
		t.isOn = true;
		scrollView.GetComponent<ToggleGroup> ().NotifyToggleOn (t, true);

		SetCurrentProduceItem ();
		//----------------------------------------------
		txt_depotName.text = TextConstant.common_stocklable;
		InitCarryItems();
		//-------------------------------------------------------
	}

	public void CheckUpgradeBtnState()
	{
		if (curStructure.IsLimitLevel ()) {
			UIManager.Instance.SetImageGray (btn_Upgrade.image);
		} else {
			UIManager.Instance.SetImageNormal (btn_Upgrade.image);
		}
	}

	private void SetBackgroundType(BuildingTemplate template){
		// When smallType matches none of ProductType, the index is 0, so the first background is
		// used.
		int index = GetProductTypeIndex (template.smallType);
		for (int i = 0; i < bgAnimations.Length; i++) {
			bgAnimations [i].SetActive (i == index);
		}
		Transform trans = bgAnimations [index].transform;

		//计算当前使用的是哪个动画
		for (int i = 0; i < trans.childCount - 1; i++) {
			int producItemv = curStructure.CurrentProduceItemIndex;
			trans.GetChild (i).gameObject.SetActive(i == producItemv);
		}
	}

	private void SetCurrentProduceItem(){
		// Fills the main product area from curStructure's current index. It is called again after
		// a switch so the icon, count, progress and buff texts follow the new product.
		GameItemTemplate item = curStructure.gameItems [curStructure.CurrentProduceItemIndex];
		sprite_icon.sprite = ResourcesManager.LoadIconSprite(item.icon);
		// isAddition holds the negated value, so the count is wrapped in green exactly when
		// isProcudeCountAddition returns true. For example, a count of 5 shows as the item name
		// followed by a green X5.
		bool isAddition = !curStructure.isProcudeCountAddition ();
		int count = curStructure.GetItemProcudeCount ();
		string cstr = "X" + count;
		if (!isAddition) {
			cstr = "<color=#00ff00>" + cstr + "</color>";
		}
		text_name.text = item.name + cstr;
		//生产背景动画
		productState[0].gameObject.SetActive(curStructure.IsProduceRun());
		productState[1].gameObject.SetActive(curStructure.IsProduceStop());	
		//重置生产进度
		int timeSec = curStructure.maxBuildTemp.produceTime[curStructure.CurrentProduceItemIndex];
		image_progress.fillAmount = curStructure.GetProgressRate();
		bool isBuff = GameMain.player.IsProduceBuffRun (curStructure.structureData.GetBuildingTemplate ().buildingType);
		// Two progress labels get the same text; only one is visible, picked by whether a
		// production buff is running for this building type.
		text_progress[0].gameObject.SetActive(!isBuff);
		text_progress[1].gameObject.SetActive(isBuff);

		int timeBuff = GameMain.player.GetProcudeBuffTime ((curStructure.structureData.GetBuildingTemplate ().buildingType));
		string strTime = GetTimeWithHourAndMin (timeBuff);
		speedUpHint.text = TextConstant.commonhint_buffspeedup + strTime;
		speedUpHint.gameObject.SetActive (isBuff);
		text_progress[0].text = curStructure.GetProgressRateTime();
		text_progress[1].text = curStructure.GetProgressRateTime();
		Text txt = speedUp.GetComponentInChildren<Text>();
		SetText (txt, TextConstant.common_speeduptext);

		//零时的处理方式
		for (int i = 0; i < produceItems.Count; i++) {
			// Child 0 of each list entry is the highlight, shown only on the entry matching the
			// current product.
			produceItems [i].transform.GetChild (0).gameObject.SetActive (curStructure.CurrentProduceItemIndex == i);
		}

	}

	public void InitCarryItems(){
		GameItemTemplate item = curStructure.gameItems [curStructure.CurrentProduceItemIndex];
		// Each slot's capacity is the car depot's limit plus the tech bonus. With a limit of 10
		// and a bonus of 5, a full grid reads 15/15 in red.
		int capacity = curStructure.structureData.car.depot.limitCapacity+curStructure.GetTechValue_CarryCapacity();
		// The depot is sorted by the current product's id before Grids is read, so the slot order
		// below follows that sort.
		curStructure.structureData.car.depot.Sort (item.id);
		List<StructureDepotGrid> allGrids = curStructure.structureData.car.depot.Grids;

		for (int i = 0; i < carryItems.Length; i++) {
			// Slots with no grid behind them show 0/capacity and hide their icon image.
			if (i < allGrids.Count) {
				Text txt_count = carryItems [i].GetComponentInChildren<Text> ();
				string cstr = "{0}/{1}";  
				if (allGrids [i].count == capacity)
					cstr = "<color=#ff0000>{0}/{1}</color>";
				txt_count.text = string.Format (cstr, allGrids [i].count, capacity);
				Image im = carryItems [i].transform.GetChild (1).GetComponent<Image> ();
				Sprite sprite = ResourcesManager.LoadIconSprite (ItemTemplateManager.GetGameItemTemplate (allGrids [i].id).icon);
				im.sprite = sprite;
				im.gameObject.SetActive (true);
			} else {
				carryItems [i].GetComponentInChildren<Text> ().text = string.Format ("{0}/{1}", 0, capacity);
				carryItems [i].transform.GetChild (1).GetComponent<Image> ().gameObject.SetActive (false);
			}
		}
        
		// If the car is in none of the three checked states, the status label is set to an empty
		// string.
		string cstr1 = "";
		if (curStructure.structureData.car.IsGoDepotState ()) {
			cstr1 = TextConstant.carhint_trans;
		} else if (curStructure.structureData.car.IsReturnState ()) {
			cstr1 = TextConstant.carhint_return;
		} else if (curStructure.structureData.car.IsStopState ()) {
			cstr1 = TextConstant.carhint_wait;
		}
		info_state[0].GetComponent<Text>().text = cstr1;
	}

	public void RefreshCarTime(){
		txt_carryTime.text = curStructure.GetTime (curStructure.structureData.car.transportTime);
	}

	private int nextToggleIndex;
	/// <summary>
	/// The button's name holds its list index, set in SetItemInfo. Choosing the product already in
	/// use only flashes a one-second reminder; any other choice opens a confirmation whose content
	/// is formatted with the new name as {0} and the current name as {1}.
	/// </summary>
	public void Click_ChooseItem(GameObject btn){
		nextToggleIndex = int.Parse(btn.name);
		if (curStructure.CurrentProduceItemIndex == nextToggleIndex) {
			StartCoroutine ("ShowRemind", TextConstant.hint_producing);
		} else {
			string title = TextConstant.title;
			string content = TextConstant.content;
			string name1 = curStructure.maxBuildTemp.produceItems [curStructure.CurrentProduceItemIndex].name;
			string name2 = curStructure.maxBuildTemp.produceItems [nextToggleIndex].name;
			content = string.Format (content, name2, name1);
			UI_build_hh_submenu_warm.Instance.Init (switchProduceItemOK, switchProduceItemCancel, title, content);
		}
	}

	/// <summary>
	/// Runs when the switch is confirmed. The index must change before SetCurrentProduceItem and
	/// SetBackgroundType, since both read CurrentProduceItemIndex; production is reset to state 0,
	/// fullness is re-checked, and player data is saved.
	/// </summary>
	void switchProduceItemOK(){
		Toggle t = produceItems [nextToggleIndex].transform.GetChild (1).GetChild (3).GetComponent<Toggle>();
		t.isOn = true;
		scrollView.GetComponent<ToggleGroup> ().NotifyToggleOn (t, true);

		curStructure.CurrentProduceItemIndex = nextToggleIndex;
		curStructure.StopCurrentCropAnimation ();
		curStructure.SetProduceState (0);
		SetCurrentProduceItem ();
		SetBackgroundType (template);
		curStructure.structureData.CheckCurrentProduceItemFull ();
		GameDataManager.SavePlayerData ();
	}

	void switchProduceItemCancel(){
		// Resets the pending choice to the current product, so a declined switch leaves no stale
		// index.
		nextToggleIndex = curStructure.CurrentProduceItemIndex;
	}

	/// <summary>
	/// Fills one cloned list entry for item itemIndex of building, which must not be null even
	/// though it has a default. It also adds the entry's toggle to the scroll view's ToggleGroup
	/// and wires its button to Click_ChooseItem.
	/// </summary>
	void SetItemInfo(GameObject item,int itemIndex,BuildingTemplate building = null){
		GameItemTemplate g = building.produceItems [itemIndex];
		item.transform.GetChild(0).gameObject.SetActive(itemIndex == curStructure.CurrentProduceItemIndex);
		GameObject lockEffect = item.transform.GetChild (2).gameObject;
		// An item is unlocked when its openLevel is at most the current level. For example,
		// openLevel 3 at level 2 stays locked, shows the lock effect, and its tip states the level
		// needed instead of the stock count.
		bool unlock = building.openLevel[itemIndex]<=template.Level;
		lockEffect.SetActive (!unlock);
		Text txt_tips = item.transform.GetChild (1).GetChild (0).GetComponent<Text> ();
		string tips = string.Format (TextConstant.stockhint, g.name,curStructure.structureData.depot.GetItemCount(g.id));
		if (!unlock) {
			tips = string.Format (TextConstant.openHint, curStructure.structureData.GetBuildingTemplate().GetName(), building.openLevel [itemIndex]);
		}
		txt_tips.text = tips;
		//图标、名称、库存
		Sprite sprite = ResourcesManager.LoadIconSprite(g.icon);
		item.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().sprite = sprite;
		string txt_count = "X"+building.produceCount[itemIndex].ToString();
		item.transform.GetChild (1).GetChild (2).GetChild (2).GetComponent<Text> ().text = g.name;
        
		//生产时间
		int time = building.produceTime[itemIndex];
		item.transform.GetChild(1).GetChild(2).GetChild(4).GetComponent<Text>().text =GetTime(time);
		//点击切换
		Toggle allToggle = item.transform.GetChild (1).GetChild (3).GetComponent<Toggle>();
		allToggle.group = scrollView.GetComponent<ToggleGroup> ();
		toggles.Add (allToggle);
		Button btn = item.transform.GetChild (1).GetChild (4).GetComponent<Button> ();
		// The index is stored as the button's name so Click_ChooseItem can parse it back.
		btn.gameObject.name = itemIndex.ToString();
		btn.onClick.AddListener (() => {
			Click_ChooseItem (btn.gameObject);
		});   
	}
   
	private void ProcessProgress(){
		image_progress.fillAmount = curStructure.GetProgressRate();
		text_progress[0].text = curStructure.GetProgressRateTime();
		text_progress[1].text = curStructure.GetProgressRateTime();
	}
	private int GetProductTypeIndex(int templateType){
		int index = 0;
		for (int i = 0; i < ProductType.Length; i++) {
			if (((int)ProductType [i]) == templateType) {
				index = i;
				break;
			}
		}
		return index;
	}
	private float refrestSeconds = 0f;
	/// <summary>
	/// Progress and car time refresh every frame. The buff hint refreshes only once refrestSeconds
	/// reaches 60, and is then shown when the remaining buff time is above zero.
	/// </summary>
	void Update(){
		ProcessProgress ();
		RefreshCarTime ();
		refrestSeconds += Time.deltaTime;
		if (refrestSeconds >= 60) {
			refrestSeconds = 0;
			int timeBuff = GameMain.player.GetProcudeBuffTime ((curStructure.structureData.GetBuildingTemplate ().buildingType));
			string strTime = GetTimeWithHourAndMin (timeBuff);
			speedUpHint.text = TextConstant.commonhint_buffspeedup + strTime;
			speedUpHint.gameObject.SetActive (timeBuff > 0);
		}
	}

	//------------------方法监听--------------------------
	public void Click_Close(){
		// The structure callbacks are cleared before closing, so the structure stops calling into
		// this panel once it is gone.
		curStructure.refreshProduceState = null;
		curStructure.updateUI = null;
		UIManager.Instance.CloseUI (UINANME);
	}

	public void Click_Upgrade(){
		if (curStructure.IsUpgradingAnimState ()) {
			UIManager.Instance.ShowRemind (TextConstant.StructureUpgrading);
			return;
		}
		if (curStructure.IsLimitLevel ()) {
			UIManager.Instance.ShowRemind (TextConstant.StructureLimitLevel);
		} else {
			UIManager.Instance.OpenUI ("UI_build_hh_update");
			UI_build_hh_update.Instance.Init(curStructure.structureData);
		}
	}

	/// <summary>
	/// Started by name from Click_ChooseItem; it shows go_Remind with the text for one second, then
	/// hides it.
	/// </summary>
	public IEnumerator ShowRemind(string text){
		SetText (go_Remind.transform, 0, text);
		go_Remind.SetActive (true);
		yield return new WaitForSeconds (1f);
		go_Remind.SetActive (false);
	}
    
	public void Click_Destroy(){
		// Destruction needs both CanDestroy and the user's confirmation; otherwise only a reminder
		// is shown.
		if (curStructure.CanDestroy ()) {
			UI_build_hh_submenu_warm.Instance.Init (DestroyStructure,null,TextConstant.common_destroybuildhinttitle,TextConstant.common_destroybuildhintcontext);
		} else {
			UIManager.Instance.ShowRemind (TextConstant.common_cannotdestroybuilding);
		}
	}

	void DestroyStructure(){
		// Closes the panel first, which also clears the callbacks. It then resets the building's
		// map grids to the normal type before the structure's data is destroyed.
		Click_Close ();
		MapBuildingManager.Instance.SetBuildingGridFlag (curStructure.GetGridsMapPosition (),(int)MapGridType.nomarl);
		GameDataManager.DestroyBuilding (curStructure.structureData.GetStructure ());//销毁数据
	}

	public void Click_ViewDepot(){
		StructureDepot depot = curStructure.structureData.depot;
		// Opens the shared inventory view in PRODUCE mode on the structure's own depot, not the
		// car depot used for the cargo slots.
		UI_build_inventory_common.Instance.Init (UI_build_inventory_common.DepotType.PRODUCE,depot);
	}
}
