using System.Collections.Generic;

/// <summary>
/// 玩家的一个关卡：解锁状态、挂机状态、挂机剩余时间、挂机英雄和挂机奖励。保存在 PlayerData.mapcopylevels。
/// </summary>
public class MapcopyLevelInstance
{
	public int templateId;
	//MapcopyState
	public int lockState;
	//HookState
	public int onhookState;
	//挂机剩余秒数
	public int time;
	//挂机时长档位，MapCopyManager.onhookTimes 的下标
	public int onhookTimeIndex;
	public List<int> heroIds = new List<int>();
	//挂机结束时得到的奖励
	public List<OnhookGrid> rewards = new List<OnhookGrid>();
	//本次挂机是否已看广告翻倍 0 否 1 是
	public int hasShowAds;
	//战斗失败次数
	public int defeatCount;

	public MapcopyLevelTemplate Template()
	{
		return MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(templateId);
	}

	/// <summary>
	/// Passing a level for the first time unlocks the next one for battle.
	/// </summary>
	public void SetLockState(int state)
	{
		bool firstPass = state == (int)MapcopyState.Pass && lockState != (int)MapcopyState.Pass;
		lockState = state;
		if (firstPass)
		{
			defeatCount = 0;
			MapCopyManager.Instance.UnlockNextLevel(templateId);
		}
	}

	public void FightDefeat()
	{
		defeatCount++;
		GameDataManager.SavePlayerData();
	}

	//通关且没有在挂机
	public bool CanOnhook()
	{
		return lockState == (int)MapcopyState.Pass && onhookState == (int)HookState.None;
	}

	//挂机中才能加速
	public bool IsCanShowAbs()
	{
		return onhookState == (int)HookState.Hooking && time > 0;
	}

	/// <summary>
	/// Takes seconds off the run; a run that reaches 0 ends at once with its rewards.
	/// </summary>
	public void AbsSpeedUp(int seconds)
	{
		if (onhookState != (int)HookState.Hooking)
		{
			return;
		}
		time -= seconds;
		if (time <= 0)
		{
			MapCopyManager.Instance.FinishOnhook(this);
		}
		else
		{
			GameDataManager.SavePlayerData();
		}
	}

	public bool HadShowAds()
	{
		return hasShowAds == 1;
	}

	//看广告奖励翻倍，每次挂机一次
	public void AdsDoubleReward()
	{
		if (hasShowAds == 1)
		{
			return;
		}
		hasShowAds = 1;
		for (int i = 0; i < rewards.Count; i++)
		{
			rewards[i].count *= 2;
		}
		GameDataManager.SavePlayerData();
	}
}
