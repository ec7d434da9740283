/*
 * Sends each game analytics event to AppsFlyer and to Umeng. Each static Track method builds an
 * event name and a string-to-string parameter dictionary, passes both to AppsFlyer.trackRichEvent,
 * then sends a usually shorter form of the same event to Umeng. Several methods look up a quest,
 * level or skill template by id only to add its Chinese name to the AppsFlyer parameters. When the
 * lookup returns null, that name becomes an empty string. The class keeps no state, so the methods
 * can be called in any order, and the ad methods share GetAdsNameByeType to turn an ad type code
 * into a readable label.
 */
using System.Collections.Generic;
using UnityEngine;

public class MtaForGame {
    /// <summary>
    /// Chooses the suffix of the UpgradeSpeedup event in TrackStructureUpgrade_Diamond: DIAMOND
    /// gives "Diamond" and ADS gives "Ads".
    /// </summary>
    public enum SPEEDUPTYPE
    {
        DIAMOND,//钻石加速
        ADS     //广告加速
    };
    #region //打开{0}商店UI;
    /// <summary> 
    /// 打开礼包UI
    /// </summary>
    public static void TrackNormalGiftUIOpen(string giftname)
    {
        // The gift name becomes part of the event name, so each gift shows up in AppsFlyer as a
        // separate event rather than as one event with a gift parameter.
        string cgname = string.Format("打开礼包UI_{0}", giftname);
        // The interpolation appends the literal digit 1 to the name and uses the name itself as
        // the key, so giftname "vip" yields the pair ("vip", "vip1"). A null giftname throws here,
        // because a Dictionary key cannot be null, before either service is called.
        Dictionary<string, string> param = new Dictionary<string, string>() { { giftname, $"{giftname}{1}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event("opengiftbag", giftname);
    }
    #endregion

    #region //点击{0}商店购买;
    /// <summary> 
    /// 点击礼包购买
    /// </summary>
    public static void TrackNormalGiftClickBuy(string giftname)
    {
        // Follows the same pattern as TrackNormalGiftUIOpen with the click event name; Umeng
        // receives the fixed event id "clickbuygiftbtn" with the gift name as its label.
        string cgname = string.Format("点击礼包购买_{0}", giftname);
        Dictionary<string, string> param = new Dictionary<string, string>() { { giftname, $"{giftname}{1}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event("clickbuygiftbtn", giftname);
    }
    #endregion

    #region //{0}商店购买{1}
    /// <summary> 
    /// 礼包购买结果
    /// </summary>
    public static void TrackNormalGiftResult(string giftname,bool succ)
    {
        // The format already puts an underscore before {1} and each branch adds another, so
        // giftname "vip" with succ true gives "购买_vip__成功".
        string cgname = string.Format("购买_{0}_{1}", giftname, succ==true?"_成功":"_失败");
        // Umeng receives this same dictionary under the fixed id "buygiftresult", and the
        // dictionary holds no success flag, so the outcome appears only in the AppsFlyer event
        // name.
        Dictionary<string, string> param = new Dictionary<string, string>() { { giftname, $"{giftname}{1}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event("buygiftresult", param);
    }
    #endregion

    #region //UpgradeCityTownLevelStart
    /// <summary> 
    /// 开始提升城镇等级
    /// </summary>
    public static void TrackBeginCityTownLevel(int level)
    {
        // The start and finish events share the "currentlevel" key and the same Umeng label, so
        // the two differ only by event name.
        string cgname = "UpgradeCityTownLevelStart";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "currentlevel", $"{level}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{level}");
    }
    #endregion
    
    #region //UpgradeCityTownLevelFinished
    /// <summary> 
    /// 完成提升城镇等级
    /// </summary>
    public static void TrackEndCityTownLevel(int level)
    {
        string cgname = "UpgradeCityTownLevelFinished";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "currentlevel", $"{level}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{level}");
        // Only the finish event also updates the user level kept by Umeng GA, so the level
        // recorded there moves when an upgrade completes, not when it starts.
        Umeng.GA.SetUserLevel(level);
    }
    #endregion
    
    #region //UpgradeSpeedup
    /// <summary> 
    /// 升级的加速按钮
    /// </summary>
    public static void TrackStructureUpgrade_Diamond(string structureName, int level, SPEEDUPTYPE speedupType, int price)
    {
        string cgname = "UpgradeSpeedup_";
        string type = "Diamond";
        // Any value other than ADS, including DIAMOND, keeps the "Diamond" suffix, giving
        // "UpgradeSpeedup_Diamond" or "UpgradeSpeedup_Ads".
        if (speedupType == SPEEDUPTYPE.ADS)
        {
            type="Ads";
        }
        cgname = cgname + type;
        
        // nextlevel is derived as level + 1, so level 4 sends currentlevel "4" and nextlevel "5".
        // On the Umeng side the speedup is instead recorded as a GA purchase of one item of this
        // name at the given price.
        Dictionary<string, string> param = new Dictionary<string, string>() { { "currentlevel", $"{level}" }, { "nextlevel", $"{level+1}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.GA.Buy(cgname, 1, price);
    }
    #endregion

    #region 体力商店内容 ProsperityGift
    /// <summary> 
    /// 繁荣度礼物（礼包UI打开时跟踪） ProsperityGift
    /// </summary>
    public static void TrackProsperityGift(int giftId)
    {
        // Only the gift id is sent, to both services, with no template lookup.
        string cgname = "ProsperityGift";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "giftid", $"{giftId}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{giftId}");
    }
    #endregion

    #region //体力消耗
    /// <summary> 
    /// 体力消耗
    /// </summary>
    public static void TrackSteamValue(int curSteamValue)
    {
        // value is a plain copy of curSteamValue, so both services receive the same number as
        // text.
        int value = curSteamValue;
        string cgname = "SteamValue";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "steamvalue", $"{value}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{curSteamValue}");
    }
    #endregion

    #region //水晶消耗
    /// <summary> 
    /// 水晶消耗
    /// </summary> 
    public static void TrackWaterValue(int curWaterValue)
    {
        // Mirrors TrackSteamValue, using the "WaterValue" name and the "watervalue" key.
        int value = curWaterValue;
        string cgname = "WaterValue";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "watervalue", $"{value}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{curWaterValue}");
    }
    #endregion

    #region //每日任務Track
    /// <summary> 
    /// 每日任务（领取时跟踪）
    /// </summary>
    public static void TrackDayTask(int taskId)
    {
        // GetGameQuestTemplate may return null; the name expressions below then fall back to an
        // empty string instead of dereferencing it.
        var quest = GameQuestTemplateManager.GetGameQuestTemplate(taskId);
        string cgname = "DayTask";
        // Umeng receives the quest name as its label, not the id, so an unknown task id reaches
        // Umeng with an empty label.
        Dictionary<string, string> param = new Dictionary<string, string>() { { "questid", $"{taskId}" }, { "questname", $"{(quest != null ? quest.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{(quest != null ? quest.nameCn : "")}");
    }
    #endregion

    #region //成长任務Track(成就任务) 成就任ABA务 
    /// <summary> 
    /// 成长任务（领取时跟踪）
    /// </summary>
    public static void TrackGrowingTask(int taskId)
    {
        // Has the same shape as TrackDayTask and differs only in the event name "GrowingTask".
        var quest = GameQuestTemplateManager.GetGameQuestTemplate(taskId);
        string cgname = "GrowingTask";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "questid", $"{taskId}" }, { "questname", $"{(quest != null ? quest.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{(quest != null ? quest.nameCn : "")}");
    }
    #endregion

    #region //MainTaskStart;主线任务开始;
    /// <summary> 
    /// 主线任务开始 ok
    /// </summary>
    /// <param name="taskId">主线任务ID</param>
    public static void TrackBeginMainTask(int taskId)
    {
        // The template lookup feeds only the AppsFlyer questname here; Umeng is given the task id,
        // whereas TrackDayTask gives it the name.
        var quest = GameQuestTemplateManager.GetGameQuestTemplate(taskId);
        string cgname = "MainTaskStart";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "questid", $"{taskId}" }, { "questname", $"{(quest!=null?quest.nameCn:"")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname,$"{taskId}");
    }
    #endregion //MainTaskStart;主线任务开始;

    #region //MainTaskFinished;主线任务完成;
    /// <summary> 
    /// 主线任务完成 ok
    /// </summary>
    /// <param name="taskId">主线任务ID</param>
    public static void TrackEndMainTask(int taskId)
    {
        // Pairs with TrackBeginMainTask, with the same parameters and the "MainTaskFinished" name.
        var quest = GameQuestTemplateManager.GetGameQuestTemplate(taskId);
        string cgname = "MainTaskFinished";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "questid", $"{taskId}" }, { "questname", $"{(quest != null ? quest.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname,$"{taskId}");
    }
    #endregion //MainTaskFinished;主线任务完成;

    #region //FightStart;关卡开始::TrackBeginFight
    /// <summary>
    /// 关卡开始，每次开始关卡时跟踪 ok
    /// </summary>
    public static void TrackBeginFight(int levelId)
    {
        // Levels come from MapcopyLevelTemplateManager, and a null template again yields an empty
        // levelname; the method also logs the level id to the Unity console on every call.
        var level = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
        string cgname = "FightStart";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "levelid", $"{levelId}" }, { "levelname", $"{(level != null ? level.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{levelId}");
        Debug.Log("TrackBeginFight>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>:" + levelId);
    }
    #endregion //FightStart;关卡开始::TrackBeginFight

    #region //FightFinished;玩家进入战斗页面后，点击放弃战斗后跟踪，进入一次战斗记做一次战斗，点击多次放弃战斗多次跟踪
    /// <summary> 
    /// 战斗结束 - 玩家进入战斗页面后，点击放弃战斗后跟踪，进入一次战斗记做一次战斗，点击多次放弃战斗多次跟踪
    /// </summary>
    /// <param name="levelId">关卡ID</param>
    /// <param name="isWin">true</param>
    public static void TrackEndFight(int levelId,bool isWin)
    {
        var level = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
        string cgnameFinished = "FightFinished";
        string cgnameFailed = "FightFailed";
        // AppsFlyer always gets "FightFinished" and carries the outcome in iswin as "True" or
        // "False", while Umeng splits the outcome into the "FightFinished" and "FightFailed" event
        // names.
        Dictionary<string, string> param = new Dictionary<string, string>() { { "levelid", $"{levelId}" }, { "levelname", $"{(level != null ? level.nameCn : "")}" }, {"iswin", $"{isWin}" } };
        AppsFlyer.trackRichEvent(cgnameFinished, param);
        //Umeng
        if (isWin)
            Umeng.Analytics.Event(cgnameFinished, levelId.ToString());
        else
            Umeng.Analytics.Event(cgnameFailed, levelId.ToString());
        
        Debug.Log($"TrackEndFight---------------------------:{ levelId} isWin = {isWin}");
    }
    #endregion //FightFinished;玩家进入战斗页面后，点击放弃战斗后跟踪，进入一次战斗记做一次战斗，点击多次放弃战斗多次跟踪

    #region //Fight_SUCC_WatchAds;Fight_Fail_WatchAds;玩家进入战斗页面后，点击放弃战斗后跟踪，进入一次战斗记做一次战斗，点击多次放弃战斗多次跟踪
    
    /// <summary>
    /// 战斗过程中完成广告
    /// </summary>
    /// <param name="levelId"></param>
    /// <param name="isWin"></param>
    public static void TrackFightWatchAds(int levelId,bool isWin)
    {
        var level = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
        // Unlike TrackEndFight, the outcome here picks the event name for both services:
        // "Fight_SUCC_WatchAds" for a win and "Fight_Fail_WatchAds" otherwise.
        string cgname = "Fight_SUCC_WatchAds";
        if (!isWin)
        {
            cgname = "Fight_Fail_WatchAds";
        }
        Dictionary<string, string> param = new Dictionary<string, string>() { { "levelid", $"{levelId}" }, { "levelname", $"{(level != null ? level.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{levelId}");
    }
    #endregion //Fight_SUCC_WatchAds;Fight_Fail_WatchAds;玩家进入战斗页面后，点击放弃战斗后跟踪，进入一次战斗记做一次战斗，点击多次放弃战斗多次跟踪

    #region //Onhook_Start//设置挂机时间后点击确认时跟踪
    /// <summary>
    /// 开始挂机
    /// </summary>
    /// <param name="levelId"></param>
    public static void TrackOnhook(int levelId,int timer)
    {
        var level = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
        string cgname = "Onhook_Start";
        // timer is sent unchanged under "timehours", with no unit conversion in this method; Umeng
        // gets only the level id.
        Dictionary<string, string> param = new Dictionary<string, string>() { 
            { "levelid", $"{levelId}" }, 
            { "levelname", $"{(level != null ? level.nameCn : "")}" },
            { "timehours", $"{timer}" }
        };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{levelId}");
    }
    #endregion //Onhook_Start

    #region //Onhook_AdsSpeedup//玩家观看广告加速一次挂机后跟踪
    /// <summary>
    /// 挂机广告加速
    /// </summary>
    /// <param name="levelId"></param>
    public static void TrackOnhookAdsSpeedup(int levelId)
    {
        var level = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
        // Uses the same level-keyed parameters as TrackOnhook, without the time entry.
        string cgname = "Onhook_AdsSpeedup";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "levelid", $"{levelId}" }, { "levelname", $"{(level != null ? level.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{levelId}");
    }
    #endregion

    #region //Onhook_GetReward//关卡挂机结算跟踪
    /// <summary>
    /// 挂机结束，领取挂机奖励
    /// </summary>
    /// <param name="levelId"></param>
    public static void TrackOnhook_GetReward(int levelId)
    {
        var level = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
        // Uses the same parameters as TrackOnhookAdsSpeedup under the "Onhook_GetReward" name.
        string cgname = "Onhook_GetReward";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "levelid", $"{levelId}" }, { "levelname", $"{(level != null ? level.nameCn : "")}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{levelId}");
    }
    #endregion //Onhook_GetReward

    #region 获得游离设备
    /// <summary> 
    /// 获得游离设备
    /// </summary>
    public static void TrackGetFloating()
    {
        string cgname = "GetFloating";
        // An empty dictionary is passed rather than null, so AppsFlyer still receives a parameter
        // object, and Umeng gets the bare event id.
        Dictionary<string, string> param = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname);
    }
    #endregion

    #region //ExtendMap
    /// <summary> 
    /// 拓展地图
    /// </summary>
    public static void TrackExtendMap(int areaIndex)
    {
        string cgname = "ExtendMap";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "areaindex", $"{areaIndex}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{areaIndex}");
    }
    #endregion

    #region //HeroInfo;英雄信息点击
    /// <summary> 
    /// 英雄信息点击
    /// </summary>
    public static void TrackHeroSkills(int heroQuality, int skillId)
    {
        // Skill names come from GameSkillTemplateManager, with an empty string when no template
        // matches skillId.
        var skill = GameSkillTemplateManager.GetGameSkillTemplate(skillId);
        string cgname = "HeroInfo";
        string skillname = skill == null ? "" : skill.namecn;
        // heroQuality is used directly to look up GameConfig.qualityDesc, so a value with no entry
        // there throws before any event is sent.
        Dictionary<string, string> param = new Dictionary<string, string>() { 
            { "quality", $"{GameConfig.qualityDesc[heroQuality]}" }, 
            { "skillid", $"{skillId}" }, 
            { "skillname", $"{skillname}" }
        };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{skillId}");
    }
    #endregion

    #region //LoadingEnd
    /// <summary> 
    /// 首次游戏进度条完成;游戏进度条完成
    /// </summary>
    public static void TrackLoadingEnd(bool isFirst)
    {
        // isFirst true gives "LoadingEnd_First" with loadingok "第一次加载成功", and false gives
        // "LoadingEnd" with "加载成功"; Umeng gets only the event name.
        string cgname = "LoadingEnd" + (isFirst==true?"_First":"");
        string ok = isFirst == true ? "第一次加载成功" : "加载成功";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "loadingok", $"{ok}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname);
    }
    #endregion

    #region 引导
    /// <summary>
    /// The keys here are Chinese text rather than the lowercase English keys used elsewhere, and
    /// Umeng is passed the same dictionary instead of a single label.
    /// </summary>
    public static void TrackGuide(int guideIndex, int guideStep)
    {
        string cgname = "Guide";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "引导ID", $"{guideIndex}" }, { "当前引导第几步", $"{guideStep}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, param);
    }

    #endregion

    #region //繁荣度(小镇) ok
    /// <summary> 
    /// 繁荣度(小镇)
    /// </summary>
    public static void TrackProsperityValue(int proValue)
    {
        string cgname = "Prosperity";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "prosperity", $"{proValue}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{proValue}");
    }
    #endregion

    #region 开始指引
    /// <summary> 
    /// 开始指引
    /// </summary>
    public static void TrackBeginGuide(int index)
    {
        string cgname = "GuideStart";
        // The guide index is shifted by one for AppsFlyer only, so index 0 is sent as "1" to
        // AppsFlyer and as "0" to Umeng.
        Dictionary<string, string> param = new Dictionary<string, string>() { { "guideindex", $"{index + 1}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{index}");
    }
    #endregion

    #region 结束指引
    /// <summary> 
    /// 结束指引
    /// </summary>
    public static void TrackEndGuide(int index)
    {
        string cgname = "GuideFinished";
        // Uses the same +1 shift as TrackBeginGuide, so the start and finish events of one guide
        // carry matching numbers on each service.
        Dictionary<string, string> param = new Dictionary<string, string>() { { "guideindex", $"{index+1}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{index}");
    }
    #endregion

    #region 退出游戏
    /// <summary> 
    /// 退出游戏
    /// </summary>
    public static void TrackExitGame()
    {
        string cgname = "ExitGame";
        Dictionary<string, string> param = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname);
    }
    #endregion

    #region 获取服务器时间
    /// <summary> 
    /// 获取服务器时间
    /// </summary>
    public static void TrackGetServerTime()
    {
        string cgname = "GetServerTime";
        // Has no parameters, like TrackExitGame: an empty dictionary goes to AppsFlyer and a bare
        // event goes to Umeng.
        Dictionary<string, string> param = new Dictionary<string, string>();
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname);
    }
    #endregion

    #region 更新底层文件
    /// <summary> 
    /// 更新底层文件
    /// </summary>
    public static void TrackUpdateResources(string name)
    {
        // The event is named "DownloadResources", and name is reported as the file under
        // "downloadfile".
        string cgname = "DownloadResources";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "downloadfile", $"{name}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{name}");
    }
    #endregion

    #region 从本地加载资源
    /// <summary> 
    /// 从本地加载资源
    /// </summary>
    public static void TrackLoadResources(string name)
    {
        // This event name is all lowercase, unlike the PascalCase names used by the other methods.
        string cgname = "loadresources";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "loadfile", $"{name}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{name}");
    }
    #endregion

    #region 点击广告按钮
    /// <summary> 
    /// 点击广告按钮
    /// </summary>
    public static void TrackClickAdsButton(int adstype)
    {
        // AppsFlyer gets the readable label from GetAdsNameByeType while Umeng gets the raw
        // numeric type, so an unmapped type sends an empty adstype to AppsFlyer only.
        string adsName = GetAdsNameByeType(adstype);
        string cgname = "ClickAdsButton";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "adstype", $"{adsName}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{adstype}");
    }
    #endregion

    #region 开始广告
    /// <summary> 
    /// 开始广告
    /// </summary>
    public static void TrackStartAds(int adstype)
    {
        // For Umeng the type is folded into the event name, so adstype 3 produces the event
        // "AdsStart_3", while AppsFlyer gets "AdsStart" with adstype "Business speedup".
        string adsName = GetAdsNameByeType(adstype);
        string cgname = "AdsStart";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "adstype", $"{adsName}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname+"_"+adstype);
    }
    #endregion

    #region 结束广告
    /// <summary> 
    /// 结束广告
    /// </summary>
    public static void TrackEndAds(int adstype)
    {
        // Uses the same split as TrackStartAds, giving Umeng events such as "AdsEnd_3".
        string adsName = GetAdsNameByeType(adstype);
        string cgname = "AdsEnd";
        Dictionary<string, string> param = new Dictionary<string, string>() { { "adstype", $"{adsName}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname+"_"+adstype);
    }
    #endregion
    /// <summary>
    /// channel becomes the parameter key and count its value, for example ("shop", "50"). A null
    /// channel throws when the dictionary is built, and Umeng sees only the count, not the channel.
    /// </summary>
    public static void TrackDiamondGet(string channel, int count)
    {
        string cgname = "DiamondGet";
        Dictionary<string, string> param = new Dictionary<string, string>() { { channel, $"{count}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{count}");
    }
    /// <summary>
    /// Spending counterpart of TrackDiamondGet; the AppsFlyer event is named "DiamondExpend".
    /// </summary>
    public static void TrackDiamondPrice(string channel, int count)
    {
        string cgname = "DiamondExpend";
        Dictionary<string, string> param = new Dictionary<string, string>() { { channel, $"{count}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{count}");
    }
    /// <summary>
    /// Coin version of TrackDiamondGet, named "CoinsGet".
    /// </summary>
    public static void TrackCoinsGet(string channel, int count)
    {
        string cgname = "CoinsGet";
        Dictionary<string, string> param = new Dictionary<string, string>() { { channel, $"{count}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{count}");
    }
    /// <summary>
    /// Coin version of TrackDiamondPrice, named "CoinsExpend".
    /// </summary>
    public static void TrackCoinsPrice(string channel, int count)
    {
        string cgname = "CoinsExpend";
        Dictionary<string, string> param = new Dictionary<string, string>() { { channel, $"{count}" } };
        AppsFlyer.trackRichEvent(cgname, param);
        //Umeng
        Umeng.Analytics.Event(cgname, $"{count}");
    }
    /// <summary>
    /// Maps an ad type code to the label that the ad tracking methods send to AppsFlyer. Each
    /// listed code returns from its own case, and any other code falls through to the empty string.
    /// </summary>
    public static string GetAdsNameByeType(int adstype)
    {
        string adsName = "";
        switch (adstype)
        {
            case 1:
                return "produce speedup";
            case 2:
                return "Factory speedup";
            case 3:
                return "Business speedup";
            case 1000:
                return "ProduceCarTime speedup";
            case 1001:
                return "Factory cartime speedup";
            case 1002:
                return "Business cartime speedup";
            case 99:
                return "Item Produce";
            case 999:
                return "Structure Upgrade";
            case 397:
                return "Fight Win";
            case 398:
                return "Fight Lose";
            case 399:
                return "Onhook speedup";
            case 777:
                return "Double coin";
            case 1099:
                return "diamond+5";

            default:
                break;
        }
        // This line is reached only for unmapped codes, so the result here is always the empty
        // string.
        return adsName;
    }
}
