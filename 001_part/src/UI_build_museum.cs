/*
 * Builds the museum list: one row per museum entry in the player's data. Each row shows up to five
 * item slots with held counts, the entry's name, how many rewards have been claimed and a button
 * to claim diamonds. Start hides the templates, wires the close buttons and calls Init. Init seeds
 * the player's museum data from MuseumTemplateManager when it is empty, then clones a row per
 * entry and has SetItemInfo fill it. Rows are named by their index, so ClickGetReward can reach
 * the same entry in both items and GameMain.player.museumItems. Each claim raises hadGetCount and
 * pays firstRewardCount the first time, otherRewardCount after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_build_museum : UIBase{

    public static UI_build_museum Instance;
    public const string UINAME = "UI_build_museum";
    public Text TxtTitle;
    public Text TxtCount;
    public GameObject GoRemind;
    public GameObject GoNamePanel;

    public Button BtnClose;

    public GameObject GoList;
    public GameObject GoItem;

    public Button btnClose;

    

    // Use this for initialization
    void Start() {
        GoItem.SetActive(false);
        GoRemind.SetActive(false);
        GoNamePanel.SetActive(false);
        btnClose_Back.onClick.AddListener(ClickClose);
        btnClose.onClick.AddListener(ClickClose);
        // Cleared before Init so that row indices start at 0 and match museumItems.
        items.Clear();
        TxtTitle.text = TextConstant.museum_title;
        Init();
    }

    // Update is called once per frame
    void Update() {

    }
    /// <summary>
    /// Rows in creation order; the row at index i belongs to museumItems[i].
    /// </summary>
    List<GameObject> items = new List<GameObject>();
    public void Init()
    {
        //检查是否已初始化图鉴数据
        if (GameMain.player.museumItems.Count == 0)
        {
            //初始化图鉴数据
            Dictionary<int, GameMuseumTemplate> museumTemplates = MuseumTemplateManager.gameMuseumTemplates;
            foreach (GameMuseumTemplate museumTemplate in museumTemplates.Values)
            {
                int museumTemplateId = museumTemplate.id;
                int[] itemIds = museumTemplate.itemIds;
                GameMain.player.museumItems.Add(new MuseumItemData
                {
                    museumTemplateId = museumTemplateId,
                    itemHadCount =new  int[itemIds.Length]
                });
            }
        }
        int hadTypeCount = 0;
        // Counts entries whose HadGetAllCount is above zero. With 3 such entries out of 8,
        // museum_hadtypecounthint is filled with 3 and 8.
        int totalTypeCount = GameMain.player.museumItems.Count;
        for (int i = 0; i < GameMain.player.museumItems.Count; i++)
        {
            MuseumItemData museumItem = GameMain.player.museumItems[i];
            GameObject item = Instantiate(GoItem, GoList.transform);
            items.Add(item);
            item.SetActive(true);
            item.transform.localScale = Vector3.one;
            // The name is the row's index, parsed back in ClickGetReward.
            item.name = i.ToString();
            SetItemInfo(item, museumItem);
            if (museumItem.HadGetAllCount() > 0)
                hadTypeCount++;
        }

        SetText(TxtCount, string.Format(TextConstant.museum_hadtypecounthint, hadTypeCount, totalTypeCount));
    }

    public void SetItemInfo(GameObject item, MuseumItemData museumItem)
    {
        //根据持有数量刷新材料
        for (int i = 0; i < 5; i++)
        {
            Transform itemObj = item.transform.GetChild(i);
            Transform itemCountObj = item.transform.GetChild(i + 5);
            //先隐藏
            itemObj.gameObject.SetActive(i < museumItem.itemHadCount.Length);
            if (i < museumItem.itemHadCount.Length)
            {
                Button btnItem = item.transform.GetChild(i).GetComponent<Button>();
                GameItemTemplate itemTemplate = ItemTemplateManager.GetGameItemTemplate(museumItem.GetTemplate().itemIds[i]);
                Sprite iconSprite = ResourcesManager.LoadIconSprite(itemTemplate.icon);

                int hadCount = museumItem.itemHadCount[i];
                // A slot shows only once its item has been held, overriding the SetActive above.
                itemObj.gameObject.SetActive(hadCount>0);
                //设置图片
                SetImage(itemObj, 0, 0, iconSprite);
                //设置数量
                SetText(itemCountObj, 0, hadCount.ToString());
                //设置id
                btnItem.name = itemTemplate.id.ToString();
                //设置监听
                btnItem.onClick.AddListener(() => {
                    ClickItem(btnItem.gameObject);
                });
            }else
            {
                SetText(itemCountObj, 0, "-");
            }

        }
        //显示信息
        SetText(item.transform, 12, 0, museumItem.GetTemplate().name);
        SetText(item.transform, 12, 1, string.Format(TextConstant.museum_rewardedcounthint, museumItem.hadGetCount));
        // The shown reward is what the next claim pays: firstRewardCount until one claim is made,
        // then otherRewardCount.
        int rewardCount = museumItem.GetTemplate().firstRewardCount;
        if (museumItem.hadGetCount>0)
        {
            rewardCount = museumItem.GetTemplate().otherRewardCount;
        }
        SetText(item.transform, 10,0, rewardCount.ToString());
        SetText(item.transform, 11, TextConstant.museum_rewardtext);
        //设置领取按钮可否点击
        Button rewardBtn = item.transform.GetChild(10).GetComponent<Button>();
        Image rewardBtnImg = rewardBtn.image;
        Text rewardBtnTxt = item.transform.GetChild(10).GetChild(0).GetComponent<Text>();
        if (rewardBtnImg != null)
        {
            // The button looks active while claims made are fewer than HadGetAllCount and gray
            // otherwise. It stays clickable either way, and ClickGetReward checks again.
            if (museumItem.hadGetCount < museumItem.HadGetAllCount())
            {
                UIManager.Instance.SetImageNormal(rewardBtnImg);
                UIManager.Instance.SetTextNormal(rewardBtnTxt);
            }
            else
            {
                UIManager.Instance.SetImageGray(rewardBtnImg);
                UIManager.Instance.SetTextGray(rewardBtnTxt);
            }
        }
        rewardBtn.onClick.AddListener(() => {
            // The row itself is passed, so its index name identifies the entry.
            ClickGetReward(item);
        });
    }

    public void ClickGetReward(GameObject btn)
    {
        int index = int.Parse(btn.name);
        GameObject item = items[index];
        MuseumItemData itemData = GameMain.player.museumItems[index];
        // No claim is left once claims made reach HadGetAllCount; the player gets a reminder and
        // nothing changes.
        if (itemData.hadGetCount >= itemData.HadGetAllCount())
        {
            UIManager.Instance.ShowRemind(TextConstant.museum_norewardhint);
            return;
        }
        // The amount is picked before the increment. At hadGetCount 0 this pays firstRewardCount
        // and sets the count to 1, so every later claim pays otherRewardCount.
        int rewardCount = itemData.GetTemplate().firstRewardCount;
        if (itemData.hadGetCount > 0)
        {
            rewardCount = itemData.GetTemplate().otherRewardCount;
        }
        itemData.hadGetCount++;
        Image btnImg = btn.transform.GetChild(10).GetComponent<Button>().image;
        Text btnTxt = btn.transform.GetChild(10).GetChild(0).GetComponent<Text>();
        if (btnImg != null)
        {
            if (itemData.hadGetCount < itemData.HadGetAllCount())
            {
                UIManager.Instance.SetImageNormal(btnImg);
                UIManager.Instance.SetTextNormal(btnTxt);
            }else
            {
                UIManager.Instance.SetImageGray(btnImg);
                UIManager.Instance.SetTextGray(btnTxt);
            }
            // The button now shows otherRewardCount, the amount any later claim pays.
            btnTxt.text = itemData.GetTemplate().otherRewardCount.ToString();
        }

        GameMain.player.AddDiamond(rewardCount, true, false);
        MtaForGame.TrackDiamondGet("MuseumGet:",rewardCount);
        SetText(item.transform, 12, 1, string.Format(TextConstant.museum_rewardedcounthint, itemData.hadGetCount));
        Sprite icon = ResourcesManager.LoadIconSprite(ItemTemplateManager.GetGameItemTemplate(270).icon);
        List<string> hints = new List<string>();
        List<Sprite> icons = new List<Sprite>();
        List<int> hintsCount = new List<int>();
        hints.Add(TextConstant.common_hint_diamond);
        icons.Add(icon);
        hintsCount.Add(rewardCount);
        // Shows a one-line popup with the paid amount and the icon of item template 270.
        UI_hint_common.Instance.Show2(TextConstant.common_hint_gettitle, hints, icons, hintsCount);
        // Runs after the increment so the check sees the new claimed count.
        GameMain.player.CheckMuseumHadNotReward();
    }

    public void ClickClose()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    private void ClickItem(GameObject btn)
    {
        ShowItemName(btn.name, btn);
    }
    private void ShowItemName(string itemname, GameObject btn)
    {

        GameItemTemplate temp = ItemTemplateManager.GetGameItemTemplate(int.Parse(itemname));
        string itemdes = temp == null ? "" : temp.description;
        // The reminder sits 40 units to the right of the tapped slot.
        UIManager.Instance.ShowRemind_Produce(temp.name, null, itemdes, btn.gameObject.transform.position + new Vector3(40, 0, 0));
    }
    IEnumerator ShowHint()
    {
        GoNamePanel.SetActive(true);
        yield return new WaitForSeconds(1f);
        GoNamePanel.SetActive(false);
    }

    
}
