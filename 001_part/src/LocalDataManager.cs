/*
 * Keeps small per-device state as files under Application.persistentDataPath: one JSON object for
 * counters, flags and id lists, plus separate JSON lists for gift purchases and mails. Each cache
 * is read on first use, and read again whenever persistentDataPath differs from the path it was
 * read from. Flag and counter setters rewrite the whole localdata file on every change. The list
 * getters return the live lists, so edits made directly on them reach disk only when a later save
 * runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// 本机数据：存在Application.persistentDataPath下的文件里。
/// 每日计数、礼包标记、新开放建筑、新英雄、已开放产品、限时商店等存在localdata文件（JSON），
/// 礼包购买记录存在giftSaveFileName，邮件存在mails文件
/// </summary>
public class LocalDataManager
{
    public const string giftSaveFileName = "giftsave";
    const string localDataFileName = "localdata";
    const string mailFileName = "mails";

    /// <summary>
    /// localdata文件的内容
    /// </summary>
    class LocalData
    {
        public int piaoFuBoxTodayGetNum;
        public int adsRefreshTavernCount;
        public bool hadBuyTownUpgrade;
        public bool hadBuyHeroGift;
        public bool hadBuyDiamondNotEnoughGift;
        public List<int> openStructures = new List<int>();
        public List<int> addHeroInsIds = new List<int>();
        public List<int> openProductIds = new List<int>();
        public List<int> timelimitedShop = new List<int>();
    }

    //礼包购买记录，UI_GameInit启动时从文件读入（没读过时第一次用到也从文件读入）
    private static List<GiftSaveStruct> giftSaveList;
    private static string giftSavePath;
    public static List<GiftSaveStruct> giftSaves
    {
        get
        {
            // A missing file reads as "", which becomes an empty list instead of a parse of empty
            // text.
            if (giftSaveList == null || giftSavePath != Application.persistentDataPath)
            {
                giftSavePath = Application.persistentDataPath;
                string json = ReadFile(giftSaveFileName);
                giftSaveList = json.Equals("") ? new List<GiftSaveStruct>() : JsonMapper.ToObject<List<GiftSaveStruct>>(json);
            }
            return giftSaveList;
        }
        set
        {
            // The setter only replaces the cache, and nothing is written until AddGiftCount saves
            // the list.
            giftSavePath = Application.persistentDataPath;
            giftSaveList = value ?? new List<GiftSaveStruct>();
        }
    }

    //邮件，第一次用到时从文件读入
    private static List<MailInfo> mailList;
    private static string mailPath;
    public static List<MailInfo> mails
    {
        get
        {
            if (mailList == null || mailPath != Application.persistentDataPath)
            {
                mailPath = Application.persistentDataPath;
                string json = ReadFile(mailFileName);
                mailList = json.Equals("") ? new List<MailInfo>() : JsonMapper.ToObject<List<MailInfo>>(json);
            }
            return mailList;
        }
    }

    private static LocalData data;
    //读取data时的目录，换目录（例如测试换了数据目录）时重新读取
    private static string dataPath;

    private static LocalData Data
    {
        get
        {
            if (data == null || dataPath != Application.persistentDataPath)
            {
                dataPath = Application.persistentDataPath;
                string json = ReadFile(localDataFileName);
                // A missing file yields a default LocalData whose lists start empty rather than
                // null.
                data = json.Equals("") ? new LocalData() : JsonMapper.ToObject<LocalData>(json);
            }
            return data;
        }
    }

    private static void SaveData()
    {
        // The whole object is serialised, so changing one field rewrites every field, including
        // list edits not yet saved.
        SaveFile(JsonMapper.ToJson(Data), localDataFileName);
    }

    #region 文件
    static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static bool HadLocalData(string fileName)
    {
        return File.Exists(GetPath(fileName));
    }

    /// <summary>
    /// 读文件，文件不存在时返回""
    /// </summary>
    public static string ReadFile(string fileName)
    {
        string path = GetPath(fileName);
        if (!File.Exists(path))
        {
            return "";
        }
        return File.ReadAllText(path, Encoding.UTF8);
    }

    public static void SaveFile(string content, string fileName)
    {
        // Creating the folder first lets the very first save succeed on a device where the data
        // folder does not yet exist.
        Directory.CreateDirectory(Application.persistentDataPath);
        // UTF8Encoding(false) writes the text without a byte-order mark.
        File.WriteAllText(GetPath(fileName), content, new UTF8Encoding(false));
    }
    #endregion

    #region 礼包
    public static int GetGiftCount(string giftid)
    {
        for (int i = 0; i < giftSaves.Count; i++)
        {
            if (giftSaves[i].giftid == giftid)
            {
                return giftSaves[i].buycount;
            }
        }
        return 0;
    }

    public static void AddGiftCount(string giftid)
    {
        // An unknown gift id starts at 0, and the increment makes it 1. The whole gift list is
        // then rewritten to its file.
        GiftSaveStruct save = giftSaves.Find(s => s.giftid == giftid);
        if (save == null)
        {
            save = new GiftSaveStruct { giftid = giftid, buycount = 0 };
            giftSaves.Add(save);
        }
        save.buycount++;
        SaveFile(JsonMapper.ToJson(giftSaves), giftSaveFileName);
    }

    public static bool HadBuyTownUpgrade
    {
        get { return Data.hadBuyTownUpgrade; }
        set { Data.hadBuyTownUpgrade = value; SaveData(); }
    }

    public static bool HadBuyHeroGift
    {
        get { return Data.hadBuyHeroGift; }
        set { Data.hadBuyHeroGift = value; SaveData(); }
    }

    public static bool HadBuyDiamondNotEnoughGift
    {
        get { return Data.hadBuyDiamondNotEnoughGift; }
        set { Data.hadBuyDiamondNotEnoughGift = value; SaveData(); }
    }
    #endregion

    #region 每日计数
    //今天领取的漂浮宝箱数
    public static int PiaoFuBoxTodayGetNum
    {
        get { return Data.piaoFuBoxTodayGetNum; }
        set { Data.piaoFuBoxTodayGetNum = value; SaveData(); }
    }

    //今天看广告刷新酒馆的次数
    public static int AdsRefreshTavernCount
    {
        get { return Data.adsRefreshTavernCount; }
        set { Data.adsRefreshTavernCount = value; SaveData(); }
    }
    #endregion

    #region 新内容提示
    //新开放的建筑模板id（建筑列表的红点）
    public static List<int> OpenStructures
    {
        get { return Data.openStructures; }
        // A null from the caller is stored as an empty list.
        set { Data.openStructures = value ?? new List<int>(); SaveData(); }
    }

    //新得到的英雄实例id（英雄按钮的红点）
    public static List<int> AddHeroInsIds
    {
        get { return Data.addHeroInsIds; }
    }

    public static void AddHeroInsId(int instanceId)
    {
        // Duplicate ids are ignored, and the file is written only when the list actually grows.
        if (!Data.addHeroInsIds.Contains(instanceId))
        {
            Data.addHeroInsIds.Add(instanceId);
            SaveData();
        }
    }

    //已开放（进入图鉴）的产品id
    public static List<int> openProductIds
    {
        get { return Data.openProductIds; }
    }

    public static void AddOpenProductItemId(int itemId)
    {
        if (!Data.openProductIds.Contains(itemId))
        {
            Data.openProductIds.Add(itemId);
            SaveData();
        }
    }

    /// <summary>
    /// 从文件重新读入本机数据（已开放产品等）
    /// </summary>
    public static void LoadOpenProductIds()
    {
        // Clearing the cache makes the next Data access re-read localdata, which discards unsaved
        // in-memory changes to every field, not only the product ids.
        data = null;
    }
    #endregion

    /// <summary>
    /// 限时商店：第0个是刷新时间，后面是物品id，-1表示已买
    /// </summary>
    public static List<int> TimelimitedShop
    {
        // For example, [time, 101, -1, 105] would mean the second item slot has been bought.
        get { return Data.timelimitedShop; }
        set { Data.timelimitedShop = value ?? new List<int>(); SaveData(); }
    }

    #region 邮件
    /// <summary>
    /// 从文件读入邮件，有未领取的邮件时点亮邮件红点
    /// </summary>
    public static List<MailInfo> GetMails()
    {
        // Dropping the cache makes RefreshRedPoint, which reads mails, reload the file. The list
        // returned is that freshly loaded one.
        mailList = null;
        MailManager.RefreshRedPoint();
        return mails;
    }

    public static void SaveMails()
    {
        SaveFile(JsonMapper.ToJson(mails), mailFileName);
    }
    #endregion
}
