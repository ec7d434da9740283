/*
 * Shows the details of one map-copy level before a fight. Init copies a MapcopyLevelTemplate into
 * the panel: title, boss name and model, chapter background, total enemy power, stamina cost,
 * enemy troop slots and first-clear rewards. The power, troop and reward methods all read the
 * stored template, so Init must run before any of them. Enter opens the hero selection UI only
 * when a barracks exists, and Close closes this UI by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class UI_pve_tuitu_monster : UIBase {
	public const string UINAME = "UI_pve_tuitu_monster";
	/// <summary>
	/// Set in Awake only while it is still null, so the first panel created keeps the reference;
	/// nothing here clears it.
	/// </summary>
	public static UI_pve_tuitu_monster Instance;

	public Text TxtTitle;
	public Text TxtBossName;
	public Text TxtCombatpower;  //战力
	public Text TxtHerostrength;  //消耗小少爷体力
	public Transform BossAct;
	public GameObject[] soliders;
	public GameObject[] rewards;
	public Button BtnEnter;
	public Button BtnClose;
	public Transform Act_BG;

	[HideInInspector]
	public MapcopyLevelTemplate template;

	public Text txtBosslabel;  //boss:
	public Text txtPowerlabel;  //作战力:
	public Text txtStrength;    //消耗体力值:
	public Text txtSoldierPowerlabel;  //敌军兵种:
	public Text txtRewardlabel;   //首次奖励

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		BtnClose.onClick.AddListener(ClickClose);
		BtnEnter.onClick.AddListener(ClickEnter);

		SetText(BtnEnter.transform,0, TextConstant.tuitu_monsterui_enter);
		txtBosslabel.text = TextConstant.tuitu_monsterui_bossnamelabel;
		txtPowerlabel.text = TextConstant.tuitu_monsterui_powerlabel;
		txtStrength.text = TextConstant.tuitu_monsterui_strengthlabel;
		txtSoldierPowerlabel.text = TextConstant.tuitu_monsterui_hadsoldierlabel;
		txtRewardlabel.text = TextConstant.tuitu_monsterui_rewardlabel;

	}

	public void ClickEnter()
	{
		// Without a barracks the player gets a reminder and the hero UI is not opened.
		if (GameDataManager.GetJunying() == null)
		{
			UIManager.Instance.ShowRemind(TextConstant.ArmyNeedBarracks);
			return;
		}
		UIManager.Instance.OpenUI(UI_pve_tuitu_hero.UINAME);
	}

	public void ClickClose()
	{
		UIManager.Instance.CloseUI(UINAME);

	}

	public void Init(MapcopyLevelTemplate template)
    {
		this.template = template;
		// For example, chapter 3, copy number 5 and name "Forest" give the title "3-5 Forest".
		TxtTitle.text = template.ChapterNumber + "-" + template.mapcopyNum + " " + template.name; 

		GameSoldierUpgradeTemplate soldierUpgrade = SoldierUpgradeTemplateManager.GetGameItemTemplate(template.bossid);

		// If the boss id has no soldier template, the panel shows the no-boss text and builds no
		// model.
		if (soldierUpgrade != null)
		{
			SoldierData data = soldierUpgrade.GetSoldierData();  //获取pbi
			TxtBossName.text = data.name;
			CreateSoliderModle(data, BossAct, 1f); //生成模型
		}
		else
		{
			TxtBossName.text = TextConstant.tuitu_monsterui_nobosstext;
		}

		GameTools.ActiveChildren(Act_BG, false);
		// ChapterNumber is 1-based, so chapter 2 activates child index 1. It must lie between 1
		// and Act_BG's child count.
		int idx = template.ChapterNumber;
		Act_BG.GetChild(idx-1).gameObject.SetActive(true);

		TxtCombatpower.text = GettCombatPower();
		// fightStrengthUse fills the {0} slot of the localized stamina format.
		TxtHerostrength.text = string.Format(TextConstant.MapcopyStrengthTuitu, template.fightStrengthUse);
		
		UpdaeUISoldier();
		UpdaeUIReward();
	}

	/// <summary>
	/// Adds power times count for the first four Monsters slots and skips null slots, then adds the
	/// boss's power once. For example, slots (120 power, 5 units) and (80, 2) with a 500-power boss
	/// give 600 + 160 + 500 = "1260". A non-null slot's id must resolve in the soldier template
	/// manager.
	/// </summary>
	public string GettCombatPower()
    {
		int res = 0;
		for (int i = 0; i < 4; i++)
		{

            if (template.Monsters[i] != null)
            {
				int id = template.Monsters[i].id;
				int count = template.Monsters[i].count;
				int soldierPower = SoldierUpgradeTemplateManager.GetGameItemTemplate(id).GetSoldierData().GetHeroPowerValue();
				res += soldierPower * count;
			}
			
		}

		// Boss ids 0 and -1 mean no boss. Any other id with no template adds nothing.
		if(template.bossid!=0 && template.bossid!=-1)
        {
			GameSoldierUpgradeTemplate gs = SoldierUpgradeTemplateManager.GetGameItemTemplate(template.bossid);
            if (gs != null)
            {
				int bospower = gs.GetSoldierData().GetHeroPowerValue();
				res += bospower;
			}
		}
		return res.ToString();
	}


	public void UpdaeUIReward()
	{
		// Each reward widget is paired with the ProduceItems entry at the same index, and widgets
		// without an item are hidden. For example, 3 widgets and 2 items fill widgets 0 and 1 and
		// hide widget 2. Items beyond the widget count are not shown.
		for (int i = 0; i < rewards.Length; i++)
		{
			if(i< template.ProduceItems.Count)
            {
				rewards[i].SetActive(true);
				SetItemInfo(rewards[i], template.ProduceItems[i]);
			}
			else
            {
				rewards[i].SetActive(false);
			}
		}
	}

	//更新临军
	public void UpdaeUISoldier()
	{
		// Widget i shows Monsters[i], so Monsters needs at least as many entries as there are
		// widgets. A null entry leaves its widget unchanged.
		for (int i = 0; i < soliders.Length; i++)
		{
			
			Transform unit = soliders[i].transform;
			SetSoliderInfo(unit, template.Monsters[i]);
		}
	}

	//设置物品信息
	private void SetItemInfo(GameObject item, MapCopyOwn gameitem)
	{
		GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(gameitem.id);
		// For an unknown item id, only the id is logged and the widget keeps its earlier content,
		// even though the caller has already activated it.
		if(gameItemTemplate == null)
        {
			Debug.Log("gameitem.id  =="+ gameitem.id);
			return;
        }
		//设置图片
		Sprite sprite = ResourcesManager.LoadIconSprite(gameItemTemplate.icon);
		// The item prefab layout is: child 1 is the icon, and child 2 holds the name (its child 0)
		// and the count (its child 1). The count is shown as, for example, "X10".
		item.transform.GetChild(1).GetComponent<Image>().sprite = sprite;

		//设置名字
		item.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = gameItemTemplate.name;

		//设置等级
		item.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = "X" + gameitem.count;
	}

	//设置临时军信息
	private void SetSoliderInfo(Transform item, MapCopyOwn monster)
	{
		Text txt_name = item.Find("name_text").GetComponent<Text>();
		Text txt_count = item.Find("icon_number").GetComponent<Text>();
		Transform soliders_box = item.Find("troops_act");

		if(monster!=null)
        {
		   
			SoldierData data = SoldierUpgradeTemplateManager.GetGameItemTemplate(monster.id).GetSoldierData();  //获取pbi
			int count = monster.count;
			string name = data.name;

			// The model is created even for a zero count. The container is then hidden and both
			// texts are blanked.
			CreateSoliderModle(data, soliders_box, 0.45f); //生成模型
			soliders_box.gameObject.SetActive(monster.count != 0 ? true : false);
			if (monster.count == 0)
			{
				txt_name.text = "";
				txt_count.text = "";
			}
			else
			{
				txt_name.text = name;
				txt_count.text = count.ToString();
			}
		}
	}

	/// <summary>
	/// Loads the prefab at ResoucePath + CharactrePath + model + "_UI". If it is missing, this only
	/// logs. Otherwise it centres a new instance under parent and multiplies its scale by socal (1
	/// for the boss, 0.45 for troops). Each call adds another child to parent. Before playing,
	/// actions must hold at least nine entries.
	/// </summary>
	public void CreateSoliderModle(SoldierData solider, Transform parent, float socal)
	{
		//根据士兵生成模型
		GameObject preb = Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.CharactrePath + solider.model + "_UI");
		if (preb == null)
		{
			Debug.Log("Obj == null");
			return;
		}
		preb = GameObject.Instantiate(preb);
		preb.transform.SetParent(parent);
		preb.transform.localPosition = Vector3.zero;
		preb.transform.localScale = preb.transform.localScale * socal;

		UnityArmatureComponent armatureComponent = preb.GetComponent<UnityArmatureComponent>();
		string actionName = solider.actions[8]; //idle
		armatureComponent.animation.Play(actionName);
	}

}
