/*
 * Holds game-wide static constants, tuning tables, shop and quest data, enums and the two sound
 * switches. The sound and music switches live in PlayerPrefs and default to on, so reading them
 * each frame reflects the last value set. LoadConfig replaces the opening layout arrays and the
 * per-area tree lists from gameconfig.json; until it runs, those are empty. The helper methods
 * pick a random name, map an item id to a head icon index, and map a building type to a car
 * speed-up buff index.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏常量、设置和枚举
/// 开局布局（初始建筑、道路、树）由 LoadConfig 从 gameconfig.json 读取
/// </summary>
public static class GameConfig
{
    #region 路径
    public const string ResoucePath = "Prefabs/";
    public const string UIPath = "UI/";
    public const string BuildingsPrefabPath = "Buildings/";
    public const string CharactrePath = "Characters/";
    public const string EffectPath = "Effects/";
    public const string tipsfile = "tips";
    private const string configFile = "gameconfig.json";
    public static string RootPath { get { return Application.persistentDataPath; } }
    #endregion

    #region 设置
    public static bool IsSoundOn
    {
        // A missing key reads as 1, so both switches start on for a new install. Any stored value
        // other than 1 counts as off.
        get { return PlayerPrefs.GetInt("IsSoundOn", 1) == 1; }
        set { PlayerPrefs.SetInt("IsSoundOn", value ? 1 : 0); }
    }
    public static bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("IsMusicOn", 1) == 1; }
        set { PlayerPrefs.SetInt("IsMusicOn", value ? 1 : 0); }
    }
    public static bool ShowAds = true;
    public static bool OpenGuide = true;
    public static bool ItemShopForTest = false;
    #endregion

    #region 地图
    /// <summary>
    /// These are half-tile sizes in world units, so a tile is 1.28 wide and 0.64 high, a 2:1
    /// diamond. CameraControl uses them for the map bounds.
    /// </summary>
    public const float TileWidthHalf = 0.64f;
    public const float TileHeightHalf = 0.32f;
    public const int NOBUILDING = 0;
    public const int CANBUILDING = 1;
    public const int Layer_UI = 5;
    public const int Layer_Combat = 8;
    //开局建筑：模板id, x, y
    public static int[] initStructures = new int[0];
    //开局道路：x, y
    public static int[] initRoads = new int[0];
    //开局的树：{模板id, 个数, x1, y1, x2, y2...}
    public static int[][] firstAreaTree = new int[0][];
    //每个扩展区域的树模板id
    public static Dictionary<int, List<int>> Dic_AreaTrees = new Dictionary<int, List<int>>();
    #endregion

    #region 数值
    public const int TEMPCOINID = 1;
    public const string TempCoinSaveCount = "TempCoinSaveCount";
    /// <summary>
    /// DoubleCoinsTime is a writable static, unlike the constant doubleCoinsTime just below, whose
    /// name differs only in letter case; 1800 seconds is 30 minutes.
    /// </summary>
    public static float DoubleCoinsTime = 0;
    public const float doubleCoinsTime = 1800;
    public const int AdsRewardDiamondCount = 10;
    public const int AdsSpeedupProduceMaxcount = 5;
    public const int AdsSpeedupUpgradeMaxcount = 5;
    public const int AdsSpeedupUpgradeSeconds = 300;
    public static int[] adsSpeedup = { 2, 1800, 2, 1800, 2, 1800 };
    public const int TimetoDiamonCount = 60;
    public const int OnhookSpeedupTime = 1800;
    public const int Max_Hero_Count = 5;
    public const int Hong_Strength_Limit = 20;
    public static float[] onhookStrengthRatio = { 1f, 0.9f, 0.8f };
    public static int[] buildQueueConfig = { 1, 1, 2, 3, 5 };
    //道路价格：每级两个数，金币和繁荣度
    public static int[] roadPrice = { 10, 1, 50, 2, 100, 3 };
    public const int RoadLevelLimit1 = 3;
    public const int RoadLevelLimit2 = 6;
    public static float[] PowerValueRate = { 1f, 1f, 0.2f, 0.5f, 0.5f };
    public static int[] HeroStarWithLevel = { 0, 10, 20, 30, 40, 50, 60 };
    //英雄职业对应军队的位置
    public static int[] HeroClazzTypeChange = { 0, 0, 1, 2, 2, 3, 4 };
    //装备类型对应的装备位置
    public static int[] EquipPos = { 0, 2, 2, 2, 3, 3, 2, 0, 1, 4 };
    public const int CostLimitShopTime = 20;
    /// <summary>
    /// 4 * 3600 seconds is four hours.
    /// </summary>
    public const int UpdateLimitShopTime = 4 * 3600;
    public const int LimitShopitemCount = 4;
    #endregion

    #region 物品表
    /// <summary>
    /// The position in this array is the head icon index that GetHeadiconIndex returns.
    /// </summary>
    public static int[] HeadIconsItemIds = { 1001, 1002, 1003 };
    public static int[] propsGift = { 231, 232, 233 };
    public static int[] dailyQuestIds = { 9001, 9002, 9003, 9004, 9005, 9006, 9007, 9008, 9009, 9010, 9011, 9012 };
    public static int[] dailyQuestStepReward = { 10, 20, 30, 50 };
    public static int[] heroRetrunItemIds = { 241, 242, 243, 244, 245, 246 };
    //道具商店的两个礼包页：useValues 为 (类型, id, 数量)，钻石购买
    public static int[] shopitem1 = { 251, 252, 253 };
    public static int[] shopitem2 = { 211, 212, 254 };
    public static int[] SoldierIds = { 1, 2, 3, 4, 5 };
    //礼包：每个礼包五个数：物品id, 数量, 价格, 可买次数, 类型
    public static string[] giftItems = { "211", "1", "0.99", "1", "0", "212", "1", "1.99", "1", "1", "213", "1", "2.99", "1", "2" };
    //金币商店：Purchaser 定义的四个商品
    public static List<GoldShopItem> goldShop = new List<GoldShopItem> {
        new GoldShopItem { index = 0, payId = "buy_gold_001", count = 10000, iconName = "shop_gold_1", price = "0.99" },
        new GoldShopItem { index = 1, payId = "buy_gold_002", count = 55000, iconName = "shop_gold_2", price = "4.99" },
        new GoldShopItem { index = 2, payId = "buy_gold_003", count = 120000, iconName = "shop_gold_3", price = "9.99" },
        new GoldShopItem { index = 3, payId = "buy_gold_004", count = 250000, iconName = "shop_gold_4", price = "19.99" } };
    //钻石商店：同样四个商品
    public static List<GoldShopItem> diamondShop = new List<GoldShopItem> {
        new GoldShopItem { index = 0, payId = "buy_diamond_001", count = 100, iconName = "shop_diamond_1", price = "0.99" },
        new GoldShopItem { index = 1, payId = "buy_diamond_002", count = 550, iconName = "shop_diamond_2", price = "4.99" },
        new GoldShopItem { index = 2, payId = "buy_diamond_003", count = 1200, iconName = "shop_diamond_3", price = "9.99" },
        new GoldShopItem { index = 3, payId = "buy_diamond_004", count = 2500, iconName = "shop_diamond_4", price = "19.99" } };
    public const string SoldierIcon = "icon_soldier";
    #endregion

    #region 文字和颜色
    public static string[] loadingTipStr = new string[0];
    // 按品质0-6索引，限时商店按品质1-6抽取
    public static string[] QualityColor = {
        "<color=#ffffff>{0}</color>", "<color=#7bd66d>{0}</color>", "<color=#5aa9ff>{0}</color>",
        "<color=#c77dff>{0}</color>", "<color=#ffae3c>{0}</color>", "<color=#ff4d4d>{0}</color>", "<color=#ffd700>{0}</color>" };
    /// <summary>
    /// Same order as QualityColor, with one outline color per quality.
    /// </summary>
    public static string[] QualityOutlineColor = { "#3b3b3b", "#1f5a17", "#143e6b", "#4a1f6b", "#6b4012", "#6b1212", "#6b5a00" };
    public static string[] qualityDesc = { "white", "green", "blue", "purple", "orange", "red" };
    public const string RedColorStr = "<color=#ff0000>{0}</color>";
    public const string ItemCountNotEnough = "<color=#ff0000>{0}</color>";
    public const string ItemCountNotEnoughOutline = "#5a0000";
    /// <summary>
    /// Index 0 is empty, so chapter n reads ChapterNums[n].
    /// </summary>
    public static string[] ChapterNums = { "", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
    /// <summary>
    /// Two groups, each holding a male resource name and then a female one.
    /// </summary>
    public static string[][] npcResNames = {
        new string[] { "npc_man1", "npc_woman1" },
        new string[] { "npc_man2", "npc_woman2" } };
    private static string[] maleNames = { "Adam", "Ben", "Carl", "Dan", "Eric", "Frank" };
    private static string[] femaleNames = { "Amy", "Beth", "Cleo", "Dora", "Eva", "Fay" };
    #endregion

    #region 新手引导等待事件
    public const int GUIDE_WAITEVENT_WAITBUILDCONFIRM = 1;
    public const int GUIDE_WAITEVENT_WAITBUILDFINISHED = 2;
    public const int GUIDE_WAITEVENT_WAITDESTROYCONFIRM = 3;
    public const int GUIDE_WAITEVENT_CHOOSESOLDIER = 4;
    public const int GUIDE_WAITEVENT_PVESUCC = 5;
    public const int GUIDE_WAITEVETN_WaitBuildToEditMode = 6;
    public const int GUIDE_WAITEVENT_WaitPutSmallTypeBuildNearRoad = 7;
    public const int GUIDE_WAITEVETN_WaitTaskAnimatioFinished = 8;
    #endregion

    #region 枚举
    /// <summary>
    /// STEP starts at 1, so RUNNING is 2.
    /// </summary>
    public enum STEP { LOADING = 1, RUNNING }
    public enum BUILDING_STATE { NONE }
    public enum BUILDING_GIRD_FLAG { NOBUILDING, ROAD }
    public enum TileFlag { MAPFLAG_DOORLEFT = 1, MAPFLAG_DOORRIGHT }
    /// <summary>
    /// Not the same set as the BUILDINGTYPE class, where 1 is RESOURCE and 7 and 8 name other
    /// types.
    /// </summary>
    public enum BUILDINGTYPE { Produce = 1, Business = 3, House = 4, BaseBuilding = 5, Factory = 6 }
    public enum SMALLTYPES
    {
        Hero = 1, Farm = 2, Sawmill = 3, Mine = 6, Rangeland = 7, Textile = 8, Smeling = 9, Food = 10,
        TechnologyCenter = 11, Depot = 12, TownHall = 13, Barrack = 14, Bank = 15, Tavern = 16,
        Tiejiangpu = 17, Cangku = 18, TurnTable = 19, Drugstore = 20, CakeShop = 21, Weapon = 22, Armor = 23,
        Shoe = 24, Hat = 25, ChineseFood = 26, JapaneseFood = 27, WesternFood = 28, Chateau = 29,
        DessertShop = 30, Gather = 54
    }
    public enum ItemType { Material = 4, Special = 14 }
    public enum ItemUseEffect { AddHeroExp = 1 }
    public enum SpecialSkiillTrigger { EnterHouse = 1 }
    public enum EQUIPMENT_TYPE { LONG_WEAPON = 1, SHORT_WEAPON, ARMOR, HELMET, ARROW, HORSE, ORNAMENTS }
    public enum SoldierType { infantry, archer, gunner, cavalry, HeadMan }
    //英雄职业，与 ActorsManager.clazzesEn 同序；装备的 clazz 6 为通用
    public enum ClazzType { YONGSHI, JIANSHI, GONGJIANSHOU, QIANGSHOU, SHUANGQIANGSHOU, QISHI }
    public enum RoleType { Hero, Soldier, Monster, Boss }
    public enum AttrType { OrgValue, EquipValue, AllValue }
    public enum HeroWorkState { NONE, Work, Rest, Onhook }
    public enum SelectHeroUIType { TuiTu, GuaJi }
    public enum SkilluseState { Null, Useing }
    public enum HeroAiState
    {
        SpawnMode, FindStartNode, FindTargetRoadNode, PathFinding, PathEnd, CheckTargetValid,
        FindHerohouse, StandAndNoHouseHint
    }
    /// <summary>
    /// CharacterModelTemplate.animationNames follows this order, so AttackStandby is index 0 and
    /// TakeOutWeapon is index 9.
    /// </summary>
    public enum ActionType { AttackStandby, AttackReady, AttackRun, Attack, BeAttack, Buff, Dead, Win, Lose, TakeOutWeapon }
    public enum SkillBuffEffectType
    {
        Damage_Up = 1, Mitigation_Up, Mitigation_Down, Crit_Up, CritSub_Up, Penetrate_Up,
        PenetrateDamage_Up, ThornsDamage_Down
    }
    public enum QuestTrigger
    {
        //QuestionInstance按数值处理的触发器保持这些值
        UserLogin = 1, CreateStructure = 6, DestroyStructure = 7, BussinessStructureCount = 14, UpgradeCenterLevel = 19,
        UseBagItem = 20, HaveHeroCount_Quality = 24, HaveHeroCount_Stars = 25, WearEquip = 26, MapcopyFightSucc = 27,
        StartOnhook = 28, Event_GameItem_Mapcopy = 29, UpgradeStructure = 30, DrillSoldierCount = 36, DrillCount = 37,
        OnhookCount = 38, WatchAdsCount = 39, BuildingToLevel = 40, ProduceItem = 41, ProspertyQuest = 43,
        WaterQuest = 44, SteamQuest = 45, OneProductGet = 46, HadExtendArea = 48, MoveStructureNearRoad = 54,
        Event_GameItem = 55, Event_GameItem_Gather = 56, Event_GameItem_random = 57, StructureUpgrade = 60, StructureSpeedup = 61,
        /// <summary>
        /// Names that differ only in case or spelling, such as BankGetCount and BankGetcount, are
        /// separate triggers with different values.
        /// </summary>
        CreateRoadCount = 62, PutRoad = 63, ProduceSpeedup = 64, BankGetCount = 65, BankGetcount = 66,
        BankGetGoldCoin = 67, BangGetGoldCoin = 68, GetHero = 69, GetHeroCount = 70, DelHero = 71,
        HeroUpgrade = 72, HeroBreak = 73, HeroEntedBussiness = 74, HeroEntedFactory = 75, HeroRecoverStrength = 76,
        HeroRecoverSpeedupStrength = 77, HeroPutOnNewLevelEquip = 78, BaoshiPutOnNewLevelEquip = 79, BinggjiaPutOnNewLevelEquip = 80, ZhangjiaPutOnNewLeveEquip = 81,
        MakeEquip = 82, MakeWeapon = 83, MakeArmor = 84, MakeHat = 85, MakeShoes = 86,
        HaveWeaponCount = 87, HaveWeapon_Stars = 88, BreakItemCount = 89, TavernRefresh = 90, GetTech = 91,
        TechStudiedCount = 92, OnhookUseStrength = 93, ExtendArea = 94, DailyCheckin = 95, Choujiang = 96,
        GiftBuyCount = 97, MysticBuyCount = 98, VisitFriends = 99
    }
    #endregion

    /// <summary>
    /// 读取开局布局
    /// </summary>
    public static void LoadConfig()
    {
        // Each section is turned back into JSON text with ToJson and parsed into its typed field.
        // Fields are assigned one after another, so a failure partway leaves the earlier ones
        // already replaced.
        JsonData config = JsonMapper.ToObject(FileTools.LoadDataFromAB(configFile));
        initStructures = JsonMapper.ToObject<int[]>(config["initStructures"].ToJson());
        initRoads = JsonMapper.ToObject<int[]>(config["initRoads"].ToJson());
        firstAreaTree = JsonMapper.ToObject<int[][]>(config["firstAreaTree"].ToJson());
        // Cleared and refilled so a repeated load does not keep areas from an earlier file. The
        // keys are JSON object names, so each one must parse as an int.
        Dic_AreaTrees.Clear();
        JsonData areaTrees = config["areaTrees"];
        foreach (string key in areaTrees.Keys)
        {
            Dic_AreaTrees[int.Parse(key)] = JsonMapper.ToObject<List<int>>(areaTrees[key].ToJson());
        }
    }

    public static string GetRandomName(int sex)
    {
        string[] names = sex == 0 ? maleNames : femaleNames;
        // Random.Range with int bounds excludes the upper bound, so any of the six names can come
        // back. Sex 0 picks from the male names and every other value from the female names.
        return names[Random.Range(0, names.Length)];
    }

    public static int GetHeadiconIndex(int itemId)
    {
        // Returns -1 for ids not in HeadIconsItemIds; for example, 1002 gives 1.
        return System.Array.IndexOf(HeadIconsItemIds, itemId);
    }

    /// <summary>
    /// 建筑类型对应的运货加速buff类型（PlayerData.GetAdsBuffIndex的1到3），没有返回-1
    /// </summary>
    public static int GetCarTimeTypeByStructureType(int buildingType)
    {
        // Only types 1, 6 and 3 have a buff. For example, House (4) or BaseBuilding (5) returns
        // -1.
        switch ((BUILDINGTYPE)buildingType)
        {
            case BUILDINGTYPE.Produce: return 1;
            case BUILDINGTYPE.Factory: return 2;
            case BUILDINGTYPE.Business: return 3;
            default: return -1;
        }
    }
}
