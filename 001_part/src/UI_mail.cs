/*
 * Shows the player's mailbox from LocalDataManager.mails: a list of rows and, for the selected
 * mail, its text, attached items, and claim and delete buttons. ClickMail, ClickGet and
 * ClickDelete change a mail only through MailManager.SetMailState and count on the MailRedPoint
 * event to redraw, except when nothing changed. Row and item objects are cloned from hidden
 * templates and kept for reuse. Refresh and ShowMail create objects only when the count grows, and
 * otherwise hide the surplus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮件界面（UI_Folder_Right的邮件按钮打开）：列出LocalDataManager.mails，点一封显示它的内容和附带的物品，打开即已读。
/// 领取把物品放进背包，删除只删没有待领取物品的邮件；状态经MailManager存到本机并发给服务器
/// </summary>
public class UI_mail : UIBase
{
    public const string UINAME = "UI_mail";

    //打开的邮件，下面的文字、物品和按钮都在它里面
    public GameObject mailInfo;
    public Text txtMailName;
    public Text txtSender;
    public Text txtContent;
    public Transform itemList;
    //物品模板：0 图标，1 名称，2 数量
    public GameObject itemTemplate;
    public Button btnGet;
    public Button btnDelete;

    public Text txtTitle;
    public Text txtMailCount;
    public Text txtNoMail;
    public Transform mailList;
    //邮件行模板（点它打开）：0 标题，1 发件人，2 状态
    public GameObject mailItem;
    public Button btnClose;

    List<GameObject> mailItems = new List<GameObject>();
    List<GameObject> itemObjs = new List<GameObject>();
    /// <summary>
    /// The selected mail, matched by reference. Refresh drops it once it is no longer in the list,
    /// for example after deletion.
    /// </summary>
    MailInfo curMail;

    void Start()
    {
        mailItem.SetActive(false);
        itemTemplate.SetActive(false);
        SetText(txtTitle, TextConstant.folder_mailbtnlabel);
        SetText(btnGet.transform, 0, TextConstant.taskui_btnstate_get);
        SetText(btnDelete.transform, 0, TextConstant.DeletMail);
        btnGet.onClick.AddListener(ClickGet);
        btnDelete.onClick.AddListener(ClickDelete);
        btnClose.onClick.AddListener(ClickClose);
        btnClose_Back.onClick.AddListener(ClickClose);
        // 邮件有变化时MailManager.RefreshRedPoint广播红点，这里跟着刷新列表
        EventCenter.AddListener<int>(EventCenter.EventType.MailRedPoint, OnMailChanged);
        Refresh();
        // 兑换码的邮件在服务器上，取回来
        MailManager.GetAllMaillsByServer();
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventCenter.EventType.MailRedPoint, OnMailChanged);
    }

    void OnMailChanged(int redPoint)
    {
        Refresh();
    }

    void Refresh()
    {
        List<MailInfo> mails = LocalDataManager.mails;
        SetText(txtMailCount, TextConstant.mail_state_mailcountlabel + ": " + mails.Count);
        SetText(txtNoMail, mails.Count == 0 ? TextConstant.mail_hint : "");
        // 行按顺序复用，行名是下标
        for (int i = mailItems.Count; i < mails.Count; i++)
        {
            GameObject row = Instantiate(mailItem, mailList);
            row.name = i.ToString();
            mailItems.Add(row);
        }
        for (int i = 0; i < mailItems.Count; i++)
        {
            mailItems[i].SetActive(i < mails.Count);
            if (i < mails.Count)
            {
                // Copied to a local so that each row's click handler captures its own mail.
                MailInfo mail = mails[i];
                SetText(mailItems[i].transform, 0, mail.title);
                SetText(mailItems[i].transform, 1, mail.sender);
                SetText(mailItems[i].transform, 2, mail.state == MailManager.STATE_UNREAD ? TextConstant.mail_state_view : TextConstant.mail_state_readed);
                SetButton(mailItems[i].GetComponent<Button>(), () => ClickMail(mail));
            }
        }
        if (curMail != null && !mails.Contains(curMail))
        {
            curMail = null;
        }
        mailInfo.SetActive(curMail != null);
        if (curMail != null)
        {
            ShowMail();
        }
    }

    void ShowMail()
    {
        SetText(txtMailName, curMail.name);
        SetText(txtSender, curMail.sender);
        SetText(txtContent, curMail.content);
        int count = curMail.items == null ? 0 : curMail.items.Count;
        for (int i = itemObjs.Count; i < count; i++)
        {
            itemObjs.Add(Instantiate(itemTemplate, itemList));
        }
        for (int i = 0; i < itemObjs.Count; i++)
        {
            itemObjs[i].SetActive(i < count);
            if (i < count)
            {
                SetItem(itemObjs[i].transform, curMail.items[i]);
            }
        }
        // Claim is offered only while there are items and they have not yet been received.
        btnGet.gameObject.SetActive(count > 0 && curMail.state != MailManager.STATE_RECEIVED);
    }

    void SetItem(Transform item, OnhookGrid grid)
    {
        // 和PlayerData.AddBag一样先按物品找，再按装备找
        GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(grid.itemId);
        GameEquipTemplate equipTemplate = GameEquipTemplateManager.GetGameEquipTemplate(grid.itemId);
        string name = itemTemplate != null ? itemTemplate.name : equipTemplate != null ? equipTemplate.name : "";
        string icon = itemTemplate != null ? itemTemplate.icon : equipTemplate != null ? equipTemplate.icon : "";
        SetImage(item, 0, ResourcesManager.LoadIconSprite(icon));
        SetText(item, 1, name);
        SetText(item, 2, "x" + grid.count);
    }

    void ClickMail(MailInfo mail)
    {
        curMail = mail;
        // Opening an unread mail changes its state and lets the change event redraw. An already
        // read mail changes nothing, so Refresh is called directly to show it.
        if (mail.state == MailManager.STATE_UNREAD)
        {
            MailManager.SetMailState(mail, MailManager.STATE_READED);
        }
        else
        {
            Refresh();
        }
    }

    void ClickGet()
    {
        if (curMail == null || curMail.state == MailManager.STATE_RECEIVED || curMail.items == null || curMail.items.Count == 0)
        {
            return;
        }
        // A false result from CheckBagIsFull stops the claim before any item is added. A true
        // result lets the claim proceed.
        if (!GameMain.player.bag.CheckBagIsFull(curMail.items))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFullForMail);
            return;
        }
        for (int i = 0; i < curMail.items.Count; i++)
        {
            // Items are added and saved before the state becomes received. The mail's items list
            // is left as it is, so ShowMail still lists the items after claiming.
            GameMain.player.AddBag(curMail.items[i].itemId, curMail.items[i].count, false, true);
        }
        GameDataManager.SavePlayerData();
        MailManager.SetMailState(curMail, MailManager.STATE_RECEIVED);
    }

    void ClickDelete()
    {
        if (curMail == null)
        {
            return;
        }
        // 还有没领取的物品时不能删
        if (curMail.state != MailManager.STATE_RECEIVED && curMail.items != null && curMail.items.Count > 0)
        {
            UIManager.Instance.ShowRemind(TextConstant.DeletMailDefault);
            return;
        }
        // Deletion is also a state change. Refresh clears curMail once the mail is no longer in
        // LocalDataManager.mails.
        MailManager.SetMailState(curMail, MailManager.STATE_DELETED);
        UIManager.Instance.ShowRemind(TextConstant.DeletMailSucceed);
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }
}
