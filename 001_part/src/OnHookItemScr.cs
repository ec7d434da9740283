/*
 * Fills one idle-reward entry from a level instance and its template, and keeps the countdown and
 * buttons in step with the remaining idle time. InitDate must run first, since it stores the
 * instance that RefreshItems, Update and SetOnHookEnd read. Update refreshes the countdown once a
 * second, and when time runs out SetOnHookEnd switches to the finished look and redraws the
 * rewards. The diamond speed-up checks the balance, then asks for confirmation, and only the
 * confirmed callback spends diamonds.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnHookItemScr : UIBase
{
    private MapcopyLevelInstance ins;
    /// <summary>
    /// Starts as finished; InitDate sets the real state from the instance's remaining time.
    /// </summary>
    private int onhookState = OnHook_End;
    public Text Name;
    public Text Story;
    public GameObject endTime;
    public GameObject endBG;
    public Text doingTimeText;
    public GameObject doingBG;
    public GameObject BtnObj;

    private const int OnHook_Do = 0;//挂机中
    private const int OnHook_End = 1;//挂机结束
    /// <summary>
    /// Seconds accumulated since the last countdown refresh.
    /// </summary>
    private float theTime = 0f;

    public void InitDate(MapcopyLevelInstance date)
    {
        ins = date;
        MapcopyLevelTemplate temp = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(ins.templateId);
        Name.text = temp.name + " " + temp.ChapterNumber + "-" + temp.mapcopyNum;
        Story.text = temp.description;
        endBG.transform.GetChild(0).GetComponent<Text>().text = temp.mapcopyNum.ToString();
        doingBG.transform.GetChild(1).GetComponent<Text>().text = temp.mapcopyNum.ToString();
        // ins is assigned first because the not-finished branch reads ins.time.
        SetOnHookEnd(ins.time <= 0);
        Transform bgParent = base.transform.GetChild(0).Find("bg");
        // All chapter backgrounds are hidden, then the one named bg_ plus the chapter number is
        // shown along with the mask. A chapter without its own background shows only the mask.
        GameTools.ActiveChildren(bgParent, false);
        Transform bg = bgParent.Find("bg_" + temp.ChapterNumber);
        if (bg != null)
        {
            bg.gameObject.SetActive(true);
        }
        bgParent.Find("bg_mask").gameObject.SetActive(true);

        transform.Find("ui_gps_sence_1/speedup_zuan").GetComponent<Button>().onClick.AddListener(ClickDaimondSpeedUpTime);
        SetText(transform.Find("ui_gps_sence_1/speedup_zuan").GetChild(0), 60.ToString());
        RefreshItems();
    }

    public void RefreshItems()
    {
        MapcopyLevelTemplate temp = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(ins.templateId);
        var items = temp.HangupProduceItems;
        System.Collections.Generic.List<OnhookGrid> grids = new System.Collections.Generic.List<OnhookGrid>();
        // Actual rewards take priority over the template list; template entries carry only an item
        // id.
        if (ins.rewards.Count > 0)
        {
            grids.AddRange(ins.rewards);
        }
        else
        {
            foreach (var item in items)
            {
                grids.Add(new OnhookGrid() { itemId = item.id });
            }
        }
        int length = grids.Count;
        // Four fixed slots, ui_award_1 to ui_award_4, with slots past the grid count hidden; e.g.
        // two grids show slots 1 and 2 and hide 3 and 4. Grids beyond four are not shown.
        for (int i = 0; i < 4; i++)
        {
            Transform awardTrans = base.transform.GetChild(0).Find("ui_award_" + (i + 1));
            awardTrans.gameObject.SetActive(i < length);
            if (i < length)
            {
                GameItemTemplate itemTemp = ItemTemplateManager.GetGameItemTemplate(grids[i].itemId);
                Image icon = awardTrans.GetChild(1).GetComponent<Image>();
                Sprite tempSp = ResourcesManager.LoadIconSprite(itemTemp.icon);
                icon.sprite = tempSp;
                awardTrans.GetChild(2).GetChild(0).GetComponent<Text>().text = itemTemp.name;
                Transform qulityBg = awardTrans.GetChild(3);
                qulityBg.gameObject.SetActive(true);
                SetQuality(qulityBg, itemTemp.quality);
                Transform starTrans = awardTrans.GetChild(4);
                starTrans.gameObject.SetActive(true);
                SetStars(starTrans, itemTemp.stars);
            }

        }
    }

    public void ClickDaimondSpeedUpTime()
    {
        // This is only a balance check; nothing is spent until the dialog confirms and calls
        // Speedup_Diamond.
        if (!GameMain.player.HadEnoughDiamond(60))
            return;

        string content = string.Format(TextConstant.onhookspeedup_diamond, 60);
        UI_build_hh_submenu_warm.Instance.Init(Speedup_Diamond, null, TextConstant.commonTip, content);
    }

    public void Speedup_Diamond()
    {
        // When the deduction reports failure, the not-enough-diamonds notice is shown and the
        // speed-up is skipped.
        if (!GameMain.player.DelDiamond(60))
        {
            UIManager.Instance.ShowTextRemind(TextConstant.NotEnoughDiamon, 1);
            return;
        }
        
        MtaForGame.TrackDiamondPrice("OnhookSpeedup", 60);
        ins.AbsSpeedUp(GameConfig.OnhookSpeedupTime);

        UI_hint_common.Instance.Show(TextConstant.adshint_onhookspeeduphint);
    }

    private void Update()
    {
        theTime += Time.deltaTime;
        if (theTime >= 1)
        {
            // Reset to 0 rather than reduced by one, so any fraction past a second is dropped.
            theTime = 0;
            if (onhookState == OnHook_Do && ins != null) //判断升级时间是否结束	
            {
                if (ins.time > 0)
                {
                    doingTimeText.text = GetTime(ins.time);
                }
                else
                {
                    SetOnHookEnd(true);
                }
            }
        }
    }

    private void SetOnHookEnd(bool isEnd)
    {
        endBG.SetActive(isEnd);
        endTime.SetActive(isEnd);
        doingTimeText.gameObject.SetActive(!isEnd);
        doingBG.SetActive(!isEnd);
        Text btnText = BtnObj.transform.GetChild(0).GetComponent<Text>();
        // Finished: both speed-up buttons are hidden, the rewards are redrawn and the button
        // offers the reward.
        if (isEnd)
        {
            transform.Find("ui_gps_sence_1/speedup_zuan").gameObject.SetActive(!isEnd);
            transform.Find("ui_gps_sence_1/abs_speedup_button").gameObject.SetActive(!isEnd); 

            RefreshItems();
            btnText.text = TextConstant.onhook_reward;
            onhookState = OnHook_End;
        }
        else
        {
            doingTimeText.text = GetTime(ins.time);
            btnText.text = TextConstant.onhook_stoponhook;
            onhookState = OnHook_Do;
        }
    }

    private void OnBtnClick()
    {
        Debug.Log("=====================");
    }
}
