using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡和挂机管理：按章节配置建立玩家的关卡数据，结算离线时间，每秒推进挂机计时，挂机结束时生成奖励。
/// </summary>
public class MapCopyManager : MonoBehaviour
{
	//挂机时长（小时），第0档按半小时算
	public static int[] onhookTimes = new int[] { 1, 4, 8 };

	private static MapCopyManager instance;
	private bool inited;
	private float tickTime;

	public static MapCopyManager Instance
	{
		get
		{
			// Made on first use and kept across scene loads, so the timers run on every screen.
			if (instance == null)
			{
				GameObject go = new GameObject("MapCopyManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<MapCopyManager>();
			}
			return instance;
		}
	}

	public MapcopyLevelInstance GetMapcopy(int templateId)
	{
		if (GameMain.player == null)
		{
			return null;
		}
		return GameMain.player.GetMapcopy(templateId);
	}

	/// <summary>
	/// Puts one instance per level of the chapter table into the player's list, in chapter order.
	/// A new level is open for battle when it is the first or the level before it is passed.
	/// Runs still idling lose the offline seconds, and those that run out end with their rewards.
	/// </summary>
	public void InitLevels(int offlineTime)
	{
		PlayerData player = GameMain.player;
		List<MapcopyLevelInstance> oldLevels = new List<MapcopyLevelInstance>(player.mapcopylevels);
		List<MapcopyLevelInstance> levels = new List<MapcopyLevelInstance>();
		MapcopyLevelInstance prev = null;
		foreach (ChapterConfig chapter in MapcopyLevelTemplateManager.mapcopyChapters.Values)
		{
			int[] levelIds = chapter.GetLevelIds();
			for (int i = 0; i < levelIds.Length; i++)
			{
				MapcopyLevelInstance ins = oldLevels.Find(l => l.templateId == levelIds[i]);
				if (ins == null)
				{
					ins = new MapcopyLevelInstance();
					ins.templateId = levelIds[i];
					bool open = prev == null || prev.lockState == (int)MapcopyState.Pass;
					ins.lockState = open ? (int)MapcopyState.PassiveLock : (int)MapcopyState.Lock;
				}
				else
				{
					oldLevels.Remove(ins);
				}
				levels.Add(ins);
				prev = ins;
			}
		}
		// Saved levels no longer in the table are kept at the end.
		levels.AddRange(oldLevels);
		player.mapcopylevels = levels;

		if (offlineTime > 0)
		{
			for (int i = 0; i < levels.Count; i++)
			{
				if (levels[i].onhookState == (int)HookState.Hooking)
				{
					levels[i].time -= offlineTime;
					if (levels[i].time <= 0)
					{
						FinishOnhook(levels[i]);
					}
				}
			}
		}
		inited = true;
		tickTime = 0;
		GameDataManager.SavePlayerData();
	}

	void Update()
	{
		if (!inited || GameMain.player == null)
		{
			return;
		}
		tickTime += Time.deltaTime;
		while (tickTime >= 1f)
		{
			tickTime -= 1f;
			List<MapcopyLevelInstance> levels = GameMain.player.mapcopylevels;
			for (int i = 0; i < levels.Count; i++)
			{
				MapcopyLevelInstance ins = levels[i];
				if (ins.onhookState == (int)HookState.Hooking)
				{
					ins.time -= 1;
					if (ins.time <= 0)
					{
						FinishOnhook(ins);
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the level after this one for battle if it is still locked.
	/// </summary>
	public void UnlockNextLevel(int templateId)
	{
		List<MapcopyLevelInstance> levels = GameMain.player.mapcopylevels;
		int index = levels.FindIndex(l => l.templateId == templateId);
		if (index >= 0 && index + 1 < levels.Count && levels[index + 1].lockState == (int)MapcopyState.Lock)
		{
			levels[index + 1].lockState = (int)MapcopyState.PassiveLock;
		}
	}

	//开始挂机
	public void StartOnhook(int templateId, List<int> heroIds, int seconds, int onhookTimeIndex)
	{
		MapcopyLevelInstance ins = GetMapcopy(templateId);
		if (ins == null)
		{
			return;
		}
		ins.heroIds = new List<int>(heroIds);
		ins.time = seconds;
		ins.onhookTimeIndex = onhookTimeIndex;
		ins.rewards.Clear();
		ins.hasShowAds = 0;
		ins.onhookState = (int)HookState.Hooking;
		GameDataManager.SavePlayerData();
	}

	/// <summary>
	/// Ends a run: each drop of the level rolls its chance for the chosen duration and, on a hit,
	/// an amount between its min and max.
	/// </summary>
	public void FinishOnhook(MapcopyLevelInstance ins)
	{
		ins.time = 0;
		ins.onhookState = (int)HookState.HookOK;
		ins.rewards = CreateRewards(ins);
		MonoSingletion<QuestionManager>.Instance.AddOnhookCount(ins.templateId, 1);
		GameDataManager.SavePlayerData();
		EventCenter.Broadcast<int>(EventCenter.EventType.OnhookFinish, ins.templateId);
	}

	private List<OnhookGrid> CreateRewards(MapcopyLevelInstance ins)
	{
		List<OnhookGrid> result = new List<OnhookGrid>();
		MapcopyLevelTemplate template = ins.Template();
		if (template == null || template.HangupProduceItems == null)
		{
			return result;
		}
		int idx = ins.onhookTimeIndex;
		foreach (OnhookRewardTemplate drop in template.HangupProduceItems)
		{
			IList<int> rate = drop.dropRate;
			IList<int> range = drop.dropRange;
			if (rate == null || idx >= rate.Count || range == null || idx * 2 + 1 >= range.Count)
			{
				continue;
			}
			if (Random.Range(0, 100) >= rate[idx])
			{
				continue;
			}
			int count = Random.Range(range[idx * 2], range[idx * 2 + 1] + 1);
			if (count <= 0)
			{
				continue;
			}
			OnhookGrid grid = new OnhookGrid();
			grid.itemId = drop.id;
			grid.count = count;
			grid.itemtype = ItemTemplateManager.GetGameItemTemplate(drop.id) != null ? 0 : 1;
			result.Add(grid);
		}
		return result;
	}

	//领取挂机奖励
	public void GetOnHookRewardToBag(int templateId)
	{
		MapcopyLevelInstance ins = GetMapcopy(templateId);
		if (ins == null)
		{
			return;
		}
		for (int i = 0; i < ins.rewards.Count; i++)
		{
			OnhookGrid grid = ins.rewards[i];
			GameMain.player.AddBag(grid.itemId, grid.count, false, true);
			MonoSingletion<QuestionManager>.Instance.AddEventMapcopyGameItem(grid.itemId, grid.count);
		}
		ins.rewards.Clear();
		GameDataManager.SavePlayerData();
		MtaForGame.TrackOnhook_GetReward(templateId);
	}

	/// <summary>
	/// Ends the run without rewards (any not collected are dropped) and sends the heroes home.
	/// </summary>
	public void StopOnhook(int templateId)
	{
		MapcopyLevelInstance ins = GetMapcopy(templateId);
		if (ins == null)
		{
			return;
		}
		for (int i = 0; i < ins.heroIds.Count; i++)
		{
			HeroData hero = GameMain.player.GetHero(ins.heroIds[i]);
			if (hero != null && hero.IsOnhookState())
			{
				hero.SetHeroState(hero.HadHeroHouse() ? GameConfig.HeroWorkState.Rest : GameConfig.HeroWorkState.NONE);
				hero.SetAiState(GameConfig.HeroAiState.FindStartNode);
			}
		}
		ins.heroIds.Clear();
		ins.rewards.Clear();
		ins.time = 0;
		ins.hasShowAds = 0;
		ins.onhookState = (int)HookState.None;
		GameDataManager.SavePlayerData();
		EventCenter.Broadcast<int>(EventCenter.EventType.OnhookFinish, templateId);
	}
}
