/*
 * Lets the player choose which hero works in a building. Init stores the building and a callback,
 * keeps the heroes not in the on-hook state, and fills one button per kept hero, starring the one
 * already stationed there. ClickHero moves the choice into the building's data, sends the replaced
 * hero home, counts quest progress, saves, closes and then runs the callback. It reads the list
 * Init built, so Init must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择进驻生产/商业建筑的英雄。进驻的英雄进入工作状态，原来在这里的英雄回去休息。
/// </summary>
public class UI_build_select_hero : UIBase
{
	public const string UINAME = "UI_build_select_hero";
	public static UI_build_select_hero Instance;

	public Text txtTitle;
	public Button[] heroButtons;
	public Text[] heroNames;
	public Text[] heroInfos;
	public Button btnClose;

	private Structure curStructure;
	private Action callback;
	/// <summary>
	/// Button i maps to heroes[i], not to herosData, because the filter shifts the indexes.
	/// </summary>
	private List<HeroData> heroes = new List<HeroData>();

	void Awake()
	{
		Instance = this;
		btnClose.onClick.AddListener(ClickClose);
		btnClose_Back.onClick.AddListener(ClickClose);
		for (int i = 0; i < heroButtons.Length; i++)
		{
			// Copied so that each lambda captures its own index.
			int index = i;
			heroButtons[i].onClick.AddListener(() => ClickHero(index));
		}
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Init(Structure structure, Action callback)
	{
		curStructure = structure;
		this.callback = callback;
		txtTitle.text = TextConstant.selecthero_title;
		// Heroes away idling cannot be chosen, so they are left out.
		heroes.Clear();
		for (int i = 0; i < GameMain.player.herosData.Count; i++)
		{
			HeroData hero = GameMain.player.herosData[i];
			if (hero != null && !hero.IsOnhookState())
			{
				heroes.Add(hero);
			}
		}
		for (int i = 0; i < heroButtons.Length; i++)
		{
			bool show = i < heroes.Count;
			heroButtons[i].gameObject.SetActive(show);
			if (!show)
			{
				continue;
			}
			HeroData hero = heroes[i];
			string mark = hero.instanceId == structure.structureData.EnterHeroInsId ? "* " : "";
			if (i < heroNames.Length)
			{
				heroNames[i].text = mark + string.Format(GameConfig.QualityColor[hero.quality], hero.name);
			}
			if (i < heroInfos.Length)
			{
				heroInfos[i].text = string.Format("Lv{0} {1} {2}/{3} {4}", hero.level, TextConstant.ClazzDesc[hero.clazz],
					hero.strength, hero.strengthMax, TextConstant.HeroWorkStateDesc[hero.GetState()]);
			}
		}
	}

	public void ClickHero(int index)
	{
		if (curStructure == null || index >= heroes.Count)
		{
			return;
		}
		HeroData hero = heroes[index];
		StructureData data = curStructure.structureData;
		// Picking the hero already stationed here just closes the panel.
		if (hero.instanceId == data.EnterHeroInsId)
		{
			ClickClose();
			return;
		}
		// A hero with no strength left cannot be assigned, and nothing is changed.
		if (hero.strength <= 0)
		{
			UIManager.Instance.ShowRemind(TextConstant.HeroStrengthAllNoEnough);
			return;
		}
		// The hero working here goes back home, and the chosen one leaves any other building.
		HeroData old = ActorsManager.GetHeroData(data.EnterHeroInsId);
		if (old != null)
		{
			old.ExpelHero();
			SendHome(old);
		}
		hero.ExpelHero();
		data.EnterHeroInsId = hero.instanceId;
		hero.SetStayStructureInsId(data.instanceId);
		hero.SetHeroState(GameConfig.HeroWorkState.Work);
		if (curStructure.IsFactoryStructure)
		{
			MonoSingletion<QuestionManager>.Instance.AddHeroEntedFactory(1);
		}
		else if (curStructure.IsBusinessStructure)
		{
			MonoSingletion<QuestionManager>.Instance.AddHeroEntedBussiness(1);
		}
		GameDataManager.SavePlayerData();
		// The callback is kept in a local before closing and run after the close, so the caller's
		// refresh sees the panel gone.
		Action done = callback;
		ClickClose();
		if (done != null)
		{
			done();
		}
	}

	private static void SendHome(HeroData hero)
	{
		// A hero without a house gets NONE instead of Rest. Either way, its AI restarts from
		// finding a start node.
		hero.SetHeroState(hero.HadHeroHouse() ? GameConfig.HeroWorkState.Rest : GameConfig.HeroWorkState.NONE);
		hero.SetAiState(GameConfig.HeroAiState.FindStartNode);
	}

	public void ClickClose()
	{
		UIManager.Instance.CloseUI(UINAME);
	}
}
