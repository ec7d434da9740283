/*
 * Drives the hero screen: a list of the player's heroes and, for the selected hero curHero, its
 * stats, attribute lines, equipment slots, exp-book buttons and a star-break button. Selection
 * goes through Init, which sets curHero and redraws the list, followed by InitInfoTab, which
 * redraws the detail side. Using a book, breaking and picking a hero each end with those two
 * redraws, after saving where anything changed. Exp-book ids are gathered once in Awake from the
 * item templates, so button i stands for the i-th such template.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 英雄界面（UI_hero_mainmenu）：左边英雄列表，右边选中英雄的信息、属性和五个装备位。
/// 点装备位打开 UI_hero_equip_select 换装备；用背包里的经验书加经验；满级满经验时可以突破。
/// </summary>
public class UI_hero_individual : UIBase
{
	public const string UINAME = "UI_hero_mainmenu";
	public static UI_hero_individual Instance;

	public Text txtTitle;
	public Button[] heroButtons;
	public Text[] heroNames;

	public Text txtName;
	public Text txtLevel;
	public Text txtStars;
	public Text txtExp;
	public Text txtClazz;
	public Text txtRace;
	public Text txtPower;
	public Text txtStrength;
	public Text txtState;
	//生命 攻击 防御 暴击 暴击抗性
	public Text[] txtAttributes;
	public Button[] equipButtons;
	public Text[] equipNames;
	public Button btnBreak;
	public Button btnClose;
	public GameObject levelUpEffect;
	//经验书：物品表里使用效果为加英雄经验的道具，一种一个按钮
	public Button[] expBookButtons;
	/// <summary>
	/// Template ids of exp books, in the order the template dictionary yields them.
	/// expBookButtons[i] uses expBookIds[i], and InitInfoTab hides the buttons beyond the list.
	/// </summary>
	List<int> expBookIds = new List<int>();

	public HeroData curHero;

	void Awake()
	{
		Instance = this;
		levelUpEffect.SetActive(false);
		btnClose.onClick.AddListener(ClickClose);
		btnClose_Back.onClick.AddListener(ClickClose);
		btnBreak.onClick.AddListener(ClickBreak);
		for (int i = 0; i < heroButtons.Length; i++)
		{
			int index = i;
			heroButtons[i].onClick.AddListener(() => ClickHero(index));
		}
		for (int i = 0; i < equipButtons.Length; i++)
		{
			int pos = i;
			equipButtons[i].onClick.AddListener(() => ClickEquip(pos));
		}
		foreach (GameItemTemplate item in ItemTemplateManager.itemtemplates.Values)
		{
			if (item.useEffect == GameConfig.ItemUseEffect.AddHeroExp)
			{
				expBookIds.Add(item.id);
			}
		}
		for (int i = 0; i < expBookButtons.Length; i++)
		{
			int index = i;
			expBookButtons[i].onClick.AddListener(() => ClickUseExpBook(index));
		}
	}

	void Start()
	{
		txtTitle.text = TextConstant.herolist_title;
		SetText(btnBreak.transform, 0, TextConstant.hero_individual_breakbtnlabel);
		// A hero chosen before Start (through Init or the public field) is kept. Otherwise the
		// first hero is selected. With no heroes at all, the list is redrawn and InitInfoTab shows
		// its blank state.
		if (curHero == null && GameMain.player.herosData.Count > 0)
		{
			Init(GameMain.player.herosData[0]);
			InitInfoTab();
		}
		else
		{
			RefreshHeroList();
			InitInfoTab();
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Init(HeroData hero)
	{
		curHero = hero;
		RefreshHeroList();
	}

	private void RefreshHeroList()
	{
		int count = GameMain.player.herosData.Count;
		for (int i = 0; i < heroButtons.Length; i++)
		{
			bool show = i < count;
			heroButtons[i].gameObject.SetActive(show);
			if (show && i < heroNames.Length)
			{
				HeroData hero = GameMain.player.herosData[i];
				// The "> " prefix marks the selected hero, found by reference comparison with
				// curHero.
				string mark = hero == curHero ? "> " : "";
				heroNames[i].text = mark + string.Format(GameConfig.QualityColor[hero.quality], hero.name) + " Lv" + hero.level;
			}
		}
	}

	/// <summary>
	/// 刷新当前英雄的信息页
	/// </summary>
	public void InitInfoTab()
	{
		HeroData hero = curHero;
		//经验书按钮：书名和背包里的数量
		for (int i = 0; i < expBookButtons.Length; i++)
		{
			// A book is shown even when the bag holds none; its count then reads x0.
			expBookButtons[i].gameObject.SetActive(i < expBookIds.Count);
			if (i < expBookIds.Count)
			{
				GameItemTemplate book = ItemTemplateManager.GetGameItemTemplate(expBookIds[i]);
				SetText(expBookButtons[i].transform, 0, book.name + " x" + GameMain.player.bag.GetItemCountByTemplateId(book.id));
			}
		}
		if (hero == null)
		{
			txtName.text = "";
			txtLevel.text = "";
			txtStars.text = "";
			txtExp.text = "";
			txtClazz.text = "";
			txtRace.text = "";
			txtPower.text = "";
			txtStrength.text = "";
			txtState.text = "";
			for (int i = 0; i < txtAttributes.Length; i++)
			{
				txtAttributes[i].text = "";
			}
			for (int i = 0; i < equipButtons.Length; i++)
			{
				equipButtons[i].gameObject.SetActive(false);
			}
			btnBreak.gameObject.SetActive(false);
			return;
		}
		txtName.text = string.Format(GameConfig.QualityColor[hero.quality], hero.name);
		txtLevel.text = hero.level.ToString();
		txtStars.text = hero.stars.ToString();
		txtExp.text = string.Format("{0}/{1}", hero.exp, hero.expMax);
		txtClazz.text = TextConstant.ClazzDesc[hero.clazz];
		txtRace.text = TextConstant.personTypes[hero.personType];
		txtPower.text = hero.power.ToString();
		txtStrength.text = string.Format("{0}/{1}", hero.strength, hero.strengthMax);
		txtState.text = TextConstant.HeroWorkStateDesc[hero.GetState()];
		int[] values = hero.GetAllPropertyValue();
		string[] names = TextConstant.hero_individual_attributeNames;
		// Stops at the shorter of the label row and the values array. A missing name leaves just
		// the number.
		for (int i = 0; i < txtAttributes.Length && i < values.Length; i++)
		{
			txtAttributes[i].text = (i < names.Length ? names[i] + " " : "") + values[i];
		}
		for (int i = 0; i < equipButtons.Length; i++)
		{
			equipButtons[i].gameObject.SetActive(true);
			if (i < equipNames.Length)
			{
				// Slots past the length of the hero's equipIds count as empty and show the slot's
				// position name instead of an equipment name.
				GameItem item = i < hero.equipIds.Length ? hero.GetEquipByPos(i) : null;
				GameEquipTemplate equip = item == null ? null : item.GetEquipTemplate();
				equipNames[i].text = equip != null ? equip.GetName() : TextConstant.bodyEquipPosDes[i];
			}
		}
		// A break is offered once the hero is at its star cap with full exp.
		btnBreak.gameObject.SetActive(hero.stars < GameConfig.HeroStarWithLevel.Length
			&& hero.level == GameConfig.HeroStarWithLevel[hero.stars] && hero.exp == hero.expMax);
	}

	public void PlayHeroEffect()
	{
		levelUpEffect.SetActive(true);
		// Stops every coroutine on this component, so a second level-up within a second restarts
		// the one-second hide timer instead of letting the older timer hide the effect early.
		StopAllCoroutines();
		StartCoroutine(HideEffect());
		InitInfoTab();
	}

	IEnumerator HideEffect()
	{
		yield return new WaitForSeconds(1f);
		levelUpEffect.SetActive(false);
	}

	public void ClickHero(int index)
	{
		if (index < GameMain.player.herosData.Count)
		{
			Init(GameMain.player.herosData[index]);
			InitInfoTab();
		}
	}

	public void ClickEquip(int pos)
	{
		if (curHero == null)
		{
			return;
		}
		UIManager.Instance.OpenUI(UI_hero_equip_select.UINAME);
		// Instance is used right after OpenUI, so the equip panel must exist and be registered by
		// the time OpenUI returns.
		UI_hero_equip_select.Instance.ShowTargetEquipList(pos, curHero);
	}

	/// <summary>
	/// 用一本经验书：从背包扣一本，给当前英雄加它的经验（useValues[0]）；背包里没有就不用
	/// </summary>
	public void ClickUseExpBook(int index)
	{
		if (curHero == null)
		{
			return;
		}
		GameItemTemplate book = ItemTemplateManager.GetGameItemTemplate(expBookIds[index]);
		// The book is taken from the bag first; exp is added only when one copy was removed.
		if (!GameMain.player.bag.UseGameItemByTemplateId(book.id, 1))
		{
			UIManager.Instance.ShowRemind(TextConstant.levelUpItemNotEnough);
			return;
		}
		curHero.AddHeroExp(book.useValues[0]);
		GameDataManager.SavePlayerData();
		RefreshHeroList();
		InitInfoTab();
	}

	public void ClickBreak()
	{
		if (curHero == null)
		{
			return;
		}
		if (curHero.stars > curHero.starsLimit)
		{
			UIManager.Instance.ShowRemind(TextConstant.CurrStarIsMax);
			return;
		}
		// This is the same test that shows btnBreak in InitInfoTab, repeated at click time. If
		// HeroStarWithLevel[1] were 20, a 1-star hero would need level 20 and exp equal to expMax.
		// A star count at or past the table's end is rejected before the table is indexed, thanks
		// to the short-circuit.
		if (curHero.stars >= GameConfig.HeroStarWithLevel.Length || curHero.level != GameConfig.HeroStarWithLevel[curHero.stars] || curHero.exp != curHero.expMax)
		{
			UIManager.Instance.ShowRemind(TextConstant.CurrExpNotEnough);
			return;
		}
		curHero.BreakStarlevel();
		GameDataManager.SavePlayerData();
		RefreshHeroList();
		InitInfoTab();
	}

	public void ClickClose()
	{
		UIManager.Instance.CloseUI(UINAME);
	}
}
