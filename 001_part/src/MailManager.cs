/*
 * New mails are saved to the mails file through LocalDataManager and also sent to the server. A
 * server fetch merges mails back by id, and state changes are sent both ways. After every change,
 * RefreshRedPoint broadcasts whether anything is still unread or unclaimed. State values rise from
 * unread through deleted, so merging keeps the larger value.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine.Networking;

/// <summary>
/// 邮件：背包满时的奖励、购买的礼包、服务器发来的邮件（如兑换码奖励）。
/// 邮件存在LocalDataManager.mails（本机文件），新邮件同时发给服务器，GetAllMaillsByServer从服务器取回合并
/// </summary>
public class MailManager
{
    public const int STATE_UNREAD = 0;
    public const int STATE_READED = 1;
    public const int STATE_RECEIVED = 2;
    //删除：本机移除，服务器留着这个状态，取回时不再加入
    public const int STATE_DELETED = 3;

    /// <summary>
    /// 背包满时把奖励放进邮件
    /// </summary>
    public static void AddMaillIByBagFull(List<OnhookGrid> items)
    {
        AddMail(TextConstant.mail_BagFull_title, TextConstant.mail_BagFull_name, TextConstant.mail_BagFull_content, items);
    }

    /// <summary>
    /// 礼包物品放进邮件
    /// </summary>
    public static void AddMaill_GiftPackage(string giftName, string giftDescription, List<OnhookGrid> items)
    {
        AddMail(TextConstant.mail_Gift_title, giftName, string.Format(TextConstant.mail_Gift_content, giftName, giftDescription), items);
    }

    static void AddMail(string title, string name, string content, List<OnhookGrid> items)
    {
        MailInfo mail = new MailInfo();
        mail.time = NetworkManager.GetCurrentTime();
        // The id joins the server time with the current mail count. For example, time 1000 with 4
        // mails gives "1000_4".
        mail.id = mail.time + "_" + LocalDataManager.mails.Count;
        mail.title = title;
        mail.name = name;
        // Every mail created here uses the bag-full sender text, gift mails included.
        mail.sender = TextConstant.mail_BagFull_sender;
        mail.content = content;
        mail.state = STATE_UNREAD;
        mail.items = new List<OnhookGrid>();
        if (items != null)
        {
            // 复制一份，调用方的列表可能是模板里的
            foreach (OnhookGrid grid in items)
            {
                mail.items.Add(new OnhookGrid { itemtype = grid.itemtype, itemId = grid.itemId, count = grid.count });
            }
        }
        LocalDataManager.mails.Add(mail);
        LocalDataManager.SaveMails();
        NetworkManager.SendPalyerAddNewMail(JsonMapper.ToJson(mail));
        RefreshRedPoint();
    }

    /// <summary>
    /// 从服务器取全部邮件，和本机邮件按id合并（状态取较后的一个）
    /// </summary>
    public static void GetAllMaillsByServer()
    {
        NetworkManager.Get(NetworkManager.getAllMailUrl, OnGetAllMails);
    }

    static void OnGetAllMails(UnityWebRequest uwr)
    {
        if (uwr.error != null || uwr.downloadHandler == null)
        {
            return;
        }
        string text = uwr.downloadHandler.text;
        // Only a body that starts with "[" is parsed, so an error page or a single object leaves
        // local mails untouched.
        if (string.IsNullOrEmpty(text) || !text.TrimStart().StartsWith("["))
        {
            return;
        }
        List<MailInfo> serverMails = JsonMapper.ToObject<List<MailInfo>>(text);
        foreach (MailInfo serverMail in serverMails)
        {
            // A mail marked deleted on the server is removed locally and is never added back.
            if (serverMail.state == STATE_DELETED)
            {
                LocalDataManager.mails.RemoveAll(m => m.id == serverMail.id);
                continue;
            }
            MailInfo local = LocalDataManager.mails.Find(m => m.id == serverMail.id);
            if (local == null)
            {
                if (serverMail.items == null)
                {
                    // Null items become an empty list, so later Count checks and item loops see a
                    // list.
                    serverMail.items = new List<OnhookGrid>();
                }
                LocalDataManager.mails.Add(serverMail);
            }
            else if (serverMail.state > local.state)
            {
                // State never moves backwards. A local read (1) with a server received (2) becomes
                // 2, while a server unread (0) leaves a local read mail unchanged.
                local.state = serverMail.state;
            }
        }
        LocalDataManager.SaveMails();
        RefreshRedPoint();
    }

    /// <summary>
    /// 改邮件的状态（已读、已领取、删除），存到本机并发给服务器
    /// </summary>
    public static void SetMailState(MailInfo mail, int state)
    {
        mail.state = state;
        // The mail leaves the local list but is still sent with state 3. The server keeps that
        // state, so later fetches drop the mail.
        if (state == STATE_DELETED)
        {
            LocalDataManager.mails.Remove(mail);
        }
        LocalDataManager.SaveMails();
        NetworkManager.SendSetMailState(JsonMapper.ToJson(mail));
        RefreshRedPoint();
    }

    /// <summary>
    /// 有未读或未领取物品的邮件时点亮邮件红点（1），否则熄灭（0）
    /// </summary>
    public static void RefreshRedPoint()
    {
        // A read mail that still holds items counts as new until it reaches received, and received
        // mails never light the dot.
        bool hasNew = LocalDataManager.mails.Exists(m => m.state == STATE_UNREAD
            || (m.state == STATE_READED && m.items != null && m.items.Count > 0));
        EventCenter.Broadcast<int>(EventCenter.EventType.MailRedPoint, hasNew ? 1 : 0);
    }
}

/// <summary>
/// 一封邮件（本机文件和服务器都用这个JSON格式）
/// </summary>
public class MailInfo
{
    public string id;
    public string title;
    public string name;
    public string sender;
    public string content;
    //附带的物品
    public List<OnhookGrid> items;
    //0 未读，1 已读，2 已领取物品，3 已删除
    public int state;
    //发出时间（服务器时间，秒）
    public int time;
}
