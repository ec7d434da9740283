/*
 * Shows a confirmation panel for expelling a hero and lists the items returned for it, chosen by
 * the hero's star count. Init must run before any button is used, because it stores the callback
 * and builds the grids list that the return methods read. OK returns the listed counts; the ads
 * button plays an ad whose completion handler doubles every count before returning them. Both
 * paths go through ReturnItems, which either mails the items as a gift package or adds them to the
 * bag and saves, then closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_hero_Expel_panel : UIBase
{
    public static UI_hero_Expel_panel Instance;
    public const string UINAME = "UI_hero_Expel_panel";

    public Text txt_UITitle;
    public Text txt_Description;

    public Button btn_OK;
    public Button btn_Cancel;
    public Button btnAds;

    public Text txtBtnOK;
    public Text txtBtnCancel;

    public Transform gridList;
    public GameObject gridItem;
    private GameItemTemplate giftItem;
    private List<OnhookGrid> grids;
    private Action callback;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        this.SetText(txtBtnOK, TextConstant.commonbtn_ok);
        this.SetText(txtBtnCancel, TextConstant.commonbtn_cancel);
        this.SetText(txt_UITitle, TextConstant.herohouse_expelherobtnlabel);
        // The row template stays hidden; Init activates only the clones it creates.
        this.gridItem.SetActive(false);
    }

    void Start()
    {
        SetButton(this.btn_OK, ClickOK);
        SetButton(this.btn_Cancel, ClickCancel);
        SetButton(this.btnClose_Back, ClickClose);
        SetButton(this.btnAds, ClickAds);
    }

    public void Init(int heroInsId, Action _callback)
    {
        this.callback = _callback;
        bool isAdds = GameMain.Instance.IsAdsReady;
        // The highlighted ad hint is appended only when an ad is ready; otherwise the description
        // ends with a bare newline.
        string txt = TextConstant.herohouse_destroyherohint + "\n" + (isAdds ? "<color=#ffe400>" + TextConstant.destroyhero_returnitem_ads + "</color>" : "");
        this.btnAds.gameObject.SetActive(isAdds);
        this.SetText(txt_Description, txt);

        int instanceID = heroInsId;
        HeroData heroData = GameMain.player.GetHero(instanceID);
        if (heroData == null)
        {
            this.ClickClose(); return;
        }
        // Stars are one-based while the table is zero-based, so a 3-star hero reads
        // heroRetrunItemIds[2].
        int stars = heroData.stars - 1;
        int giftId = GameConfig.heroRetrunItemIds[stars];
        this.giftItem = ItemTemplateManager.GetGameItemTemplate(giftId);
        // A copy of each grid, so the ad's doubling leaves the template as it is.
        this.grids = this.giftItem.useValueItems.ConvertAll(g => new OnhookGrid { itemtype = g.itemtype, itemId = g.itemId, count = g.count });
        for (int i = 0; i < this.grids.Count; i++)
        {
            // Each clone is parented under gridList and expects child 0 to hold the icon image,
            // child 1 the name and child 2 the count.
            var item = GameObject.Instantiate(this.gridItem, this.gridList);
            item.transform.localScale = Vector3.one;
            int itemId = this.grids[i].itemId;
            int count = this.grids[i].count;
            GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(itemId);
            Sprite itemSprite = ResourcesManager.LoadIconSprite(itemTemplate.icon);
            int quality = itemTemplate.quality;
            // QualityColor holds one format string per quality level, indexed by the item's
            // quality, that wraps the item name.
            string itemName = string.Format(GameConfig.QualityColor[quality], itemTemplate.name);
            this.SetImage(item.transform.GetChild(0), itemSprite);
            this.SetText(item.transform.GetChild(1), itemName);
            this.SetText(item.transform.GetChild(2), "x" + count);
            item.SetActive(true);
        }

    }

    void Update()
    {

    }

    public void ClickAds()
    {
        // The handler is passed rather than called here, so the doubling in ReturnItemsAds happens
        // only when the ad system invokes it.
        GameMain.Instance.ShowAds(ReturnItemsAds, -1);
        if (this.callback != null)
            this.callback();
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickCancel()
    {
        ClickClose();
    }

    public void ClickOK()
    {
        this.ReturnItemsNormal();
        if (this.callback != null)
            this.callback();
    }

    public void ReturnItemsAds()
    {
        for (int i = 0; i < this.grids.Count; i++)
        {
            // A count of 5 becomes 10; the change is made in place, so later reads of grids see
            // the doubled values.
            this.grids[i].count *= 2;
        }
        this.ReturnItems();
    }

    public void ReturnItemsNormal()
    {
        this.ReturnItems();
    }

    public void ReturnItems()
    {
        bool isFull = GameMain.player.bag.CheckBagIsFull(this.grids);
        if (!isFull)
        {
            MailManager.AddMaill_GiftPackage(this.giftItem.name, this.giftItem.description, this.grids);
            this.ClickClose();
            return;
        }
        else
        {
            for (int i = 0; i < this.grids.Count; i++)
            {
                OnhookGrid grid = this.grids[i];
                int id = grid.itemId;
                int count = grid.count;
                GameMain.player.AddBag(id, count, false, true);
            }
            // Saving follows only the bag branch; the mail branch leaves persistence to
            // MailManager.
            GameDataManager.SavePlayerData();
        }
        this.ClickClose();
    }
}
