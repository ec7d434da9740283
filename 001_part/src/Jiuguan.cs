/*
 * JiuguanData is the saved tavern state, and Jiuguan is the building that changes it. A coroutine
 * counts the free-refresh timer down once a second and rerolls the heroes at zero. A new day or
 * long offline time also rerolls. An ad refresh is prepared by RandomHerosCache and applied only
 * when the matching rewarded-ad-closed event arrives. Each reroll replaces the whole hero list and
 * saves player data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 酒馆的存档数据：当前可招募的英雄、免费刷新倒计时、今天刷新的次数
/// </summary>
public class JiuguanData
{
    //免费刷新间隔（秒）
    internal const int RefreshSeconds = 3600;
    internal const int HeroCount = 3;

    public List<HeroData> heros = new List<HeroData>();
    //看广告刷新时预先准备好的英雄
    public List<HeroData> herosCache = new List<HeroData>();
    /// <summary>
    /// Counts down in seconds, and RandomHeros puts it back to RefreshSeconds.
    /// </summary>
    public int currentTime = RefreshSeconds;
    public int refreshCount;

    public List<HeroData> HeroDatas
    {
        get { return heros; }
    }

    public float RefreshInterval()
    {
        return RefreshSeconds;
    }

    public HeroData GetHeroData(int instanceId)
    {
        return heros.Find(h => h.instanceId == instanceId);
    }

    public void RemoveHero(int instanceId)
    {
        heros.RemoveAll(h => h.instanceId == instanceId);
    }

    /// <summary>
    /// 本次刷新的价格：配置中不超过已刷新次数的最后一档，没有则免费
    /// </summary>
    TavernRefreshPrice CurrentPrice()
    {
        TavernRefreshPrice price = null;
        if (TemplateDataManager.tavernConfig == null)
        {
            return null;
        }
        // Picks the tier with the highest refreshCount that is not above the current count. For
        // example, tiers at 0, 3 and 5 with refreshCount 4 give the tier at 3. The result is null
        // when there is no config or no tier at or below the count, and the properties below turn
        // that into item -1 and price 0.
        foreach (TavernRefreshPrice p in TemplateDataManager.tavernConfig.refreshPrice)
        {
            if (p.refreshCount <= refreshCount && (price == null || p.refreshCount > price.refreshCount))
            {
                price = p;
            }
        }
        return price;
    }

    public int RefreshItemId
    {
        get
        {
            TavernRefreshPrice price = CurrentPrice();
            return price == null ? -1 : price.itemid;
        }
    }

    public int GetRefreshPrice
    {
        get
        {
            TavernRefreshPrice price = CurrentPrice();
            return price == null ? 0 : price.itemcount;
        }
    }
}

/// <summary>
/// 酒馆：随机出可招募的英雄，到时间免费刷新，也可花钱或看广告刷新
/// </summary>
public class Jiuguan : Structure
{
    public const int AdsType = 2020;

    public JiuguanData jiuguanData
    {
        get { return structureData.jiuguanData; }
    }

    void Start()
    {
        StartCoroutine(RefreshTimer());
    }

    void OnEnable()
    {
        EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, OnAdsClosed);
    }

    void OnDisable()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, OnAdsClosed);
    }

    IEnumerator RefreshTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Because && binds tighter than ||, a tick is skipped while another scene is shown, or
            // when the building is in neither its normal nor its upgrading state, so the timer
            // pauses in those cases.
            if (!MapBuildingManager.Instance.IsMyScene || !IsNormalAnimState() && !IsUpgradingAnimState())
            {
                continue;
            }
            jiuguanData.currentTime--;
            if (jiuguanData.currentTime <= 0)
            {
                // RandomHeros resets currentTime, so this branch runs once per interval rather
                // than every second after zero.
                RandomHeros();
                if (UI_build_tavern.Instance != null)
                {
                    UI_build_tavern.Instance.SetHeroInfos();
                }
            }
        }
    }

    public override void OpenStructureUI()
    {
        UIManager.Instance.OpenUI(UI_build_tavern.UINAME);
        UI_build_tavern.Instance.Init(this);
    }

    List<HeroData> SpawnHeros()
    {
        List<HeroData> list = new List<HeroData>();
        // If there is no config for the current level, the list comes back empty and the tavern is
        // left with no heroes.
        TavernQualityOpenInfo config = TemplateDataManager.tavernConfig.GetConfig(structureData.level);
        if (config == null)
        {
            return list;
        }
        for (int i = 0; i < JiuguanData.HeroCount; i++)
        {
            HeroData hero = ActorsManager.SpawnHero(config.qualityMin, config.ratio);
            // Instance ids run from 1 to HeroCount within each batch, and GetHeroData and
            // RemoveHero match on these numbers.
            hero.instanceId = i + 1;
            list.Add(hero);
        }
        return list;
    }

    /// <summary>
    /// 重新随机英雄，免费刷新倒计时重新开始
    /// </summary>
    public void RandomHeros()
    {
        jiuguanData.heros = SpawnHeros();
        jiuguanData.currentTime = JiuguanData.RefreshSeconds;
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// 看广告刷新：先准备好，广告看完再换上
    /// </summary>
    public void RandomHerosCache()
    {
        jiuguanData.herosCache = SpawnHeros();
    }

    void OnAdsClosed(int adsType)
    {
        // Other ad types and an empty cache are ignored, so a repeated close event cannot swap in
        // an empty list. The free-refresh timer is left running as it was.
        if (adsType != AdsType || jiuguanData.herosCache.Count == 0)
        {
            return;
        }
        jiuguanData.heros = jiuguanData.herosCache;
        jiuguanData.herosCache = new List<HeroData>();
        LocalDataManager.AdsRefreshTavernCount++;
        if (UI_build_tavern.Instance != null)
        {
            UI_build_tavern.Instance.SetHeroInfos();
            UI_build_tavern.Instance.CheckAdsRefreshBtnState();
        }
        GameDataManager.SavePlayerData();
    }

    /// <summary>
    /// 建造中不能刷新
    /// </summary>
    public bool CanRefresh()
    {
        return !IsCreatingAnimState() && !IsPreviewAnimState();
    }

    /// <summary>
    /// 新的一天：刷新次数清零，换一批英雄
    /// </summary>
    public void ChangeDayProcess()
    {
        jiuguanData.refreshCount = 0;
        RandomHeros();
    }

    public void CheckOffline(int offlineSeconds)
    {
        if (offlineSeconds <= 0)
        {
            return;
        }
        // All offline time is subtracted at once. For example, 5000 s offline against 3600 s left
        // gives -1400 and one reroll. The leftover is dropped because RandomHeros resets the
        // timer.
        jiuguanData.currentTime -= offlineSeconds;
        if (jiuguanData.currentTime <= 0)
        {
            RandomHeros();
        }
    }
}
