/*
 * Drives the hero-house building panel, showing the building and the hero lodged in it. Init must
 * run first: it stores the building's StructureData, fills the level and prosperity text, greys
 * the upgrade button at the level cap, and shows only the background for the current level. It
 * then looks up the lodged hero through EnterHeroInsId, where -1 means the house is empty, and
 * passes it to SetInfo. The buttons open the upgrade window, the expel panel (whose callback
 * ExpelHero empties the house) or a destroy confirmation. While the hero rests, Update recomputes
 * the strength recovery countdown every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_build_herohouse : UIBase
{
	/// <summary>
	/// Key passed to UIManager.CloseUI when the panel is closed.
	/// </summary>
	public const string UINAME = "UI_build_herohouse";
	public Text txt_title;
	public Text txt_title1;
	public Text txt_title_nohero;
	public Text txt_strength;
	public Text[] txt_morales;
	public Transform heroParent;
	public Text txt_houseLevel;
	public Text txt_clazz;
	public Text txt_race;
	public Text txt_heroLevel;
	public Text txt_heroExp;
	public Image img_exp;
	public Text txt_heroState;
	public Text txt_strengthRevoveryTime;
	public GameObject go_remind;
	public Text txt_Prosperity;
	public Text txt_Combatpower;
	public GameObject[] backGos;
	public Transform heroPos;

	/// <summary>
	/// Set by Init; SetInfo and every click handler dereference it, so they rely on Init having
	/// received non-null data.
	/// </summary>
	StructureData data = null;

	/// <summary>
	/// Only the first instance to wake is kept here; later instances do not replace it.
	/// </summary>
	public static UI_build_herohouse Instance;

	public Button Btn_Upgrade;
	/// <summary>
	/// Read every frame by Update; the shown code assigns it only in Init, when the house has a
	/// hero.
	/// </summary>
	public HeroData hero;
	public Button BtnExpelHero;
	public Text txtExpelHeor;
	public Text txtClazzLabel;
	public Text txtPersonTypeLabel;
	public Text txtLevelLabel;
	public Text txtExpLabel;
	public Text txtHeroStateLabel;

	void Awake()
	{
		if (Instance == null)
			Instance = this;
		go_remind.SetActive(false);
	}

	void Start()
	{
		btnClose_Back.onClick.AddListener(Click_Close);
		Btn_Upgrade.onClick.AddListener(Click_Upgrade);
		BtnExpelHero.onClick.AddListener(Click_ExpelHero);

		txtExpelHeor.text = TextConstant.herohouse_expelherobtnlabel;
		txtClazzLabel.text = TextConstant.herohouse_clazzlabel + ":";
		txtPersonTypeLabel.text = TextConstant.herohouse_persontypelabel + ":";
		txtLevelLabel.text = TextConstant.herohouse_levellabel + ":";
		txtExpLabel.text = TextConstant.herohouse_explabel + ":";
		txtHeroStateLabel.text = TextConstant.herohouse_herostatelabel + ":";

		txt_title1.text = TextConstant.herohouse_titlelabel;
	}

	void Update()
	{
		// The countdown is only refreshed while the hero is resting and below maximum strength;
		// otherwise the text keeps its last value.
		if (hero != null && hero.IsRestState() && hero.strength < hero.strengthMax)
		{
			int _needStrength = hero.strengthMax - hero.strength;
			int _recoverCount = hero.recoverStrengthValue;
			// Integer division truncates: a missing 7 with 3 restored per tick gives 2 ticks.
			int _recoverConut = (int)(_needStrength / _recoverCount);
			// Ticks times seconds per tick, minus the time already rested: 60 per tick, 2 ticks
			// and a restTimer of 15 give 105, which GetTime formats.
			int _recoverTime = hero.recoverStrengthTime * _recoverConut - hero.restTimer;
			txt_strengthRevoveryTime.text = GetTime(_recoverTime);
		}
	}
	public void Init(StructureData data)
	{
		if (data == null)
			return;
		this.data = data;
		txt_houseLevel.text = data.level.ToString();
		txt_Prosperity.text = "+" + data.GetBuildingTemplate().addProsperity.ToString();
		CheckUpgradeBtnState();
		int id = data.EnterHeroInsId;
		// -1 marks an empty house and routes to the placeholder view.
		if (id > -1)
		{
			hero = GameMain.player.GetHero(id);
			SetInfo(hero);
		}
		else
		{
			SetInfo(null);
		}
		for (int i = 0; i < backGos.Length; i++)
		{
			// Level 1 shows backGos[0], level 2 shows backGos[1]; a level beyond the array hides
			// them all.
			backGos[i].SetActive(i == data.level - 1);
		}
	}


	public void SetInfo(HeroData hero)
	{
		if (hero == null)
		{
			txt_title.gameObject.SetActive(false);
			txt_title1.gameObject.SetActive(false);
			txt_title_nohero.gameObject.SetActive(true);
			// Unity's Destroy is deferred to the end of the frame, so childCount stays stable
			// while this loop walks the children by index.
			for (int i = 0; i < heroPos.childCount; i++)
			{
				GameObject.Destroy(heroPos.GetChild(i).gameObject);
			}
		}
		else
		{
			txt_title.gameObject.SetActive(true);
			txt_title1.gameObject.SetActive(true);
			txt_title_nohero.gameObject.SetActive(false);
			int _quality = hero.quality;
			// The hero's quality indexes both colour tables; QualityColor entries are format
			// strings that wrap the hero name.
			string _titleColor = string.Format(GameConfig.QualityColor[_quality], hero.name);
			Color _color;
			ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[_quality], out _color);
			txt_title.GetComponent<Outline>().effectColor = _color;
			txt_title.text = _titleColor;
			// SetHeroModel looks the hero up again from data.EnterHeroInsId rather than using this
			// parameter.
			SetHeroModel();
		}
		// With no hero, each field falls back to a placeholder such as "--/--", "--", "0/0" or an
		// empty string.
		txt_strength.text = hero == null ? "--/--" : string.Format("{0}/{1}", hero.strength, hero.strengthMax);
		txt_Combatpower.text = hero == null ? "--" : hero.power.ToString();
		txt_clazz.text = hero == null ? "" : TextConstant.ClazzDesc[hero.clazz];
		txt_race.text = hero == null ? "" : TextConstant.personTypes[hero.personType];
		txt_heroLevel.text = hero == null ? "" : hero.level.ToString();
		txt_heroState.text = hero == null ? "" : TextConstant.HeroWorkStateDesc[hero.GetState()];
		// Rewritten here as well as in Init, so SetInfo also needs data to be set.
		txt_Prosperity.text = "+" + data.GetBuildingTemplate().addProsperity;
		txt_heroExp.text = hero == null ? "0/0" : string.Format("{0}/{1}", hero.exp, hero.expMax);
		// Fill ratio uses float division: exp 30 of 120 gives 0.25.
		img_exp.fillAmount = hero == null ? 0 : ((float)hero.exp / (float)hero.expMax);
	}

	public void SetHeroModel()
	{
		for (int i = 0; i < heroPos.childCount; i++)
		{
			GameObject.Destroy(heroPos.GetChild(i).gameObject);
		}
		int id = data.EnterHeroInsId;
		HeroData _heroData = GameMain.player.GetHero(id);
		// A model appears only for a resting hero; it is parented at the heroPos origin and plays
		// the hero's first animation name.
		if (_heroData != null && _heroData.IsRestState())
		{
			var _actorModel = ActorsManager.SpawnActorModel(_heroData.roleModelId, true, null);
			_actorModel.transform.SetParent(heroPos);
			_actorModel.transform.localPosition = Vector3.zero;
			_actorModel.animation.Play(_heroData.animationsName()[0], -1, null);
		}
	}

	public void Click_Close()
	{
		UIManager.Instance.CloseUI(UINAME);
	}

	public void Click_ExpelHero()
	{
		int id = data.EnterHeroInsId;
		HeroData _heroData = GameMain.player.GetHero(id);
		// A -1 id and an id with no matching hero both count as an empty house.
		if (id == -1 || _heroData == null)
		{
			UIManager.Instance.ShowRemind(TextConstant.herohouse_noherodestroy);
			return;
		}
		// Only a resting hero can be expelled; any other state is refused with a reminder.
		if (_heroData != null && !_heroData.IsRestState())
		{
			UIManager.Instance.ShowRemind(TextConstant.herohouse_cannotdestroy);
			return;
		}
		if (_heroData != null && _heroData.IsRestState())
		{
			UIManager.Instance.OpenUI("UI_hero_Expel_panel");
			// ExpelHero is passed as the callback, so the removal happens only after the player
			// confirms in that panel.
			UI_hero_Expel_panel.Instance.Init(id, ExpelHero);
		}
	}

	/// <summary>
	/// 精灵被驱逐
	/// </summary>
	public void ExpelHero()
	{
		int id = data.EnterHeroInsId;
		// The hero is deleted first, then the id is reset to -1 so later lookups and Click_Destroy
		// see an empty house.
		GameMain.player.DelHero(id);
		data.EnterHeroInsId = -1;
		if (data.GetStructure() != null && data.GetStructure().buildingArmature != null)
		{
			// Returns the building's armature to its first animation once it is empty.
			data.GetStructure().buildingArmature.animation.Play(data.GetStructure().buildingArmature.animation.animationNames[0], -1, null);
		}
		GameMain.player.CheckHeroHouse();
		SetInfo(null);
	}

	public void Click_Upgrade()
	{
		// Checks run in order: an upgrade already in progress, then the level cap; only if both
		// pass does the upgrade window open.
		if (data.GetStructure().IsUpgradingAnimState())
		{
			UIManager.Instance.ShowRemind(TextConstant.StructureUpgrading);
			return;
		}
		if (data.GetStructure().IsLimitLevel())
		{
			UIManager.Instance.ShowRemind(TextConstant.StructureLimitLevel);
			return;
		}
		UIManager.Instance.OpenUI(UI_build_hh_update.UINAME);
		UI_build_hh_update.Instance.Init(data);
	}

	public void CheckUpgradeBtnState()
	{
		if (data.GetStructure().IsLimitLevel())
		{
			// Greying is only visual; the button still fires, and Click_Upgrade shows the
			// level-cap reminder.
			UIManager.Instance.SetImageGray(Btn_Upgrade.image);
		}
		else
		{
			UIManager.Instance.SetImageNormal(Btn_Upgrade.image);
		}
	}

	public void Click_Destroy()
	{
		int id = data.EnterHeroInsId;
		// An occupied house always refuses destruction, whatever CanDestroy would return.
		if (GameMain.player.GetHero(id) != null)
		{
			UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
		}
		else if (data.GetStructure().CanDestroy())
		{
			// Shows the shared confirmation dialog: OK runs DestroyStructure, and Cancel has no
			// callback.
			UI_build_hh_submenu_warm.Instance.Init(DestroyStructure, null, TextConstant.common_destroybuildhinttitle, TextConstant.common_destroybuildhintcontext);
		}
		else
		{
			UIManager.Instance.ShowRemind(TextConstant.common_cannotdestroybuilding);
		}
	}

	/// <summary>
	/// 销毁建筑
	/// </summary>
	private void DestroyStructure()
	{
		// The panel closes first, then the building's grid cells are flagged 0, then the building
		// is destroyed; data is still used after the close.
		Click_Close();
		MapBuildingManager.Instance.SetBuildingGridFlag(data.GetStructure().GetGridsMapPosition(), 0);
		GameDataManager.DestroyBuilding(data.GetStructure());
	}
}
