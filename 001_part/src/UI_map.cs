/*
 * Runs a map screen with chapter buttons, a level list for each chapter, an onhook list and a
 * reward panel. Awake sets the singleton, fills labels, wires the reward panel and hides the
 * panels; Start wires the buttons, builds the chapter buttons and subscribes to ad events. Opening
 * a chapter fills insItems and insLevels in matching order, and Update reads both once a second to
 * refresh each row's state and time text. Choosing an onhook entry stores currSelectIns, which the
 * reward panel's buttons use to claim rewards and stop that run. A level that is hooking or
 * finished loads its map prefab behind a loading window, then opens UI_pve_guaji with it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_map :UIBase
{
    /// <summary>
    /// Only the first Awake sets this, so a later copy of the screen leaves it pointing at the
    /// earlier one.
    /// </summary>
    public static UI_map Instance;

    public const string UINAME = "UI_map";

    public GameObject  Go_OnhookPanel;
    public GameObject Reward_ListPanel;
    
    /// <summary>
    /// The reward row template and its container are found by path in InitUI, which Awake runs
    /// before any reward panel can open.
    /// </summary>
    private GameObject RewardItem;
    private Transform RewardContent;
    public GameObject Go_GameInstancePanel;
    /// <summary>
    /// Each slot is paired with a chapter config by enumeration order, and SetSceneInfo overwrites
    /// the slot's name with that chapter's id.
    /// </summary>
    public GameObject[] GoChapters;

    public GameObject guajiRedTip;

    public Button BtnReturn;
    public Button BtnOnhook;
    public Button BtnCloseOnhook;

    /// <summary>
    /// Filled in Init from the first child of each chapter object, in GoChapters order.
    /// </summary>
    [HideInInspector]
    public Button[] BtnsChapter;
    
    public Button BtnCloseInstancePanel;

    public Transform LevelList;
    public GameObject LevelItem;
    public Transform OnHookList;
    public GameObject OnhookItem;

    
    private List<GameObject> hookItems = new List<GameObject>();
    /// <summary>
    /// insItems and insLevels are parallel: index i of both lists belongs to the same level row,
    /// which Update relies on.
    /// </summary>
    private List<GameObject> insItems = new List<GameObject>();
    private List<MapcopyLevelInstance> insLevels = new List<MapcopyLevelInstance>();
    
    /// <summary>
    /// Set by ClickStopHook and cleared when the reward panel is closed through
    /// ShowHookReward(false); the claim paths act on it.
    /// </summary>
    MapcopyLevelInstance currSelectIns;
    /// <summary>
    /// Accumulates frame time so the level rows are refreshed about once per second rather than
    /// every frame.
    /// </summary>
    private float checkTime = 0;

     void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        txtExplorTitle.text = TextConstant.onhook_searching;
        txtAdsSpeedup.text = TextConstant.common_speeduptext;
        txtDropTitle.text = TextConstant.onhookmain_droptitle;
        InitUI();

        // Hides the templates and panels and sets up chapter slots before Start runs Init.
        ResetFunc();
        // The int sent with the event arrives as id, which CheckHookRewardRedTip does not use; the
        // check always rescans all levels.
        EventCenter.AddListener<int>(EventCenter.EventType.OnhookFinish, CheckHookRewardRedTip);
        
        
    }

    public Text txtExplorTitle;
    public Text txtAdsSpeedup;
    public Text txtDropTitle;

    public GameObject mapRes; //地图资源
    void Start()
    {

        BtnReturn.onClick.AddListener(ClickReturn);
        BtnOnhook.onClick.AddListener(ClickOnhook);
        BtnCloseOnhook.onClick.AddListener(ClickCloseOnhook);
        BtnCloseInstancePanel.onClick.AddListener(ClickCloseInstancePanel);

        // The back button and BtnReturn both close this screen.
        SetButton(btnClose_Back,ClickReturn);
        
        // Init renames each chapter object to its index and then SetSceneInfo renames it to the
        // chapter id. For example slot 0 becomes "0", then "1" if its chapter id is 1, and
        // ClickOpenLevels later parses "1".
        Init();
        
        EventCenter.AddListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.AddListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
    }

    /// <summary>
    /// Refreshing on ad load lets the speedup buttons appear once IsAdsReady turns true.
    /// </summary>
    public void RewardAdsLoaded(int _e)
    {
        UpdateOnHookList();
    }

    public void RewardAdsClose(int _e)
    {
        UpdateOnHookList(); //还是要更新状态
    }

    public void ResetFunc()
    {
        LevelItem.SetActive(false);
        Go_OnhookPanel.SetActive(false);
        Go_GameInstancePanel.SetActive(false);
        Reward_ListPanel.SetActive(false);
        OnhookItem.SetActive(false);
        // Chapter at enumeration position i goes to slot i. Chapters beyond GoChapters.Length are
        // skipped, and visibility is asked by position i, not by chapter id.
        Dictionary<int, ChapterConfig>.ValueCollection mapcopyChapters = MapcopyLevelTemplateManager.mapcopyChapters.Values;
        int i = 0;
        foreach (ChapterConfig item in mapcopyChapters)
        {
            if (i < GoChapters.Length)
            {
                SetSceneInfo(GoChapters[i], item, name);
                GoChapters[i].SetActive(GameMain.player.MapcopyCanShow(i));
            }

            i++;
        }
    }

    void OnDestroy()
    {
        // Closing the map screen switches the background music back.
        AudioManager.PlayBackground("cityday");
        StopAllCoroutines();
        // The event listeners added in Awake and Start are removed here.
        EventCenter.RemoveListener<int>(EventCenter.EventType.OnhookFinish, CheckHookRewardRedTip);
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardAdsLoaded, RewardAdsLoaded);
        EventCenter.RemoveListener<int>(EventCenter.EventType.RewardedAdClosed, RewardAdsClose);
        
    }

    // Update is called once per frame
    void Update()
    {
        // The counter resets to zero instead of subtracting one second, so the leftover fraction
        // of each second is dropped.
        checkTime += Time.deltaTime;
        if (checkTime>=1.0f)
        {
            checkTime = 0;
            if (insLevels.Count >0)
            {
                for (int index = 0; index < insLevels.Count; index++)
                {
                    // Assumes insItems has at least as many entries as insLevels, which holds
                    // because SetCurrentChapterLevels adds to both together.
                    GameObject go = insItems[index];
                    MapcopyLevelInstance ins = insLevels[index];
                    // Child 4 of a level row is its onhook state text, the same index
                    // SetCurrentChapterLevels writes.
                    Text time = go.transform.GetChild(4).GetComponent<Text>();//更优化
                    // State 0 hides the text; any other state picks its label by indexing
                    // OnookState with the state value, followed by the formatted time.
                    time.gameObject.SetActive(ins.onhookState!=0);
                    time.text = TextConstant.OnookState[ins.onhookState] + " " + GetTime(ins.time);
                    
                }
            }
        }
    }

    public void Init()
    {
        BtnsChapter = new Button[GoChapters.Length];
        for (int i = 0; i < GoChapters.Length; i++)
        {
            GameObject goBtn = GoChapters[i];
            goBtn.name = i.ToString();
            // The lambda captures goBtn rather than i, so it reads the object's name at click
            // time, after SetSceneInfo has set it to the chapter id.
            BtnsChapter[i] = goBtn.transform.GetChild(0).GetComponent<Button>();
            BtnsChapter[i].onClick.AddListener(() =>
            {
                ClickOpenLevels(goBtn);
            });
        }

        var mapcopyChapters = MapcopyLevelTemplateManager.mapcopyChapters;
        int index = 0;
        // Same slot pairing as ResetFunc. Slots with no matching chapter keep their index name and
        // their click would open whatever chapter has that id.
        foreach (var item in mapcopyChapters.Values )
        {
            if (index < GoChapters.Length)
            {
                var tran = GoChapters[index];
                SetSceneInfo(tran,item,name);
                GoChapters[index].SetActive(GameMain.player.MapcopyCanShow(index));
            }
            index++;
        }
        
        // Sets the red tip from current data at start, before any OnhookFinish event arrives.
        CheckHookRewardRedTip();
    }
    
    private void InitUI()
    {
        //左下角挂机界面
        RewardItem = Reward_ListPanel.transform.Find("panel/ScrollView/Viewport/item").gameObject;
        // These lookups follow the prefab's fixed child paths, so a renamed child makes Find
        // return null and the chained call throws.
        RewardContent = Reward_ListPanel.transform.Find("panel/ScrollView/Viewport/Content");
        Button btn_getAll = Reward_ListPanel.transform.Find("btnCancelGet/get_button_panel/obtainAnduse_button")
            .GetComponent<Button>();
        Button btn_cancel = Reward_ListPanel.transform.Find("btnCancelGet/cancel_button").GetComponent<Button>();
        Button btn_videoGetAll = Reward_ListPanel.transform.Find("btnCancelGet/get_button_panel/video_button")
            .GetComponent<Button>();
        btn_videoGetAll.onClick.AddListener(() =>
        {
            Click_AdsDoubleReward();
        });
        // Label is the ads double text followed by " *2".
        btn_videoGetAll.transform.GetChild(0).GetComponent<Text>().text = TextConstant.adsdoublebtnname+" *2"; //可领取双倍
        
        
        btn_getAll.onClick.AddListener(EnterBtnOK);
        btn_cancel.onClick.AddListener(EnterBtnCancel);
        
        
        
        SetText(btn_getAll.transform, 0, TextConstant.onhookmain_getrewardbtn);
        SetText(btn_cancel.transform,0,TextConstant.commonbtn_cancel);
    }

    void SetSceneInfo(GameObject goChapter, ChapterConfig chapter, string name)
    {
        // The name is parsed back to an int by ClickOpenLevels, so it must stay numeric.
        goChapter.name = chapter.id.ToString();
        int id = chapter.id;
        chapter.GetLevelIds();
        string chapterName = chapter.mapcopyName;
        // Layout: child 0 of a chapter object holds the number text as its child 0 and the name
        // text as its child 1.
        var text_number = goChapter.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        var text_chaptername = goChapter.transform.GetChild(0).GetChild(1).GetComponent<Text>();
        SetText(text_number, id.ToString());
        SetText(text_chaptername,chapterName);
    }

    public void ClickOnhook()
    {
        Go_OnhookPanel.SetActive(true);
        UpdateOnHookList();
    }

    public void ClickCloseOnhook()
    {
        Go_OnhookPanel.SetActive(false);
    }

    public void UpdateOnHookList()
    {
        // Rows are reused: all children are hidden, the first count are reshown, and new rows are
        // instantiated only past the existing ones. With 3 children and 5 entries, 2 are created.
        GameTools.ActiveChildren(OnHookList,false);
        List<MapcopyLevelInstance> hookListAndSort = GetHookListAndSort();
        int count = hookListAndSort.Count;
        for (int i = 0; i < count; i++)
        {
            if (OnHookList==null)
            {
                continue;;
            }

            Transform item = GameTools.GetChildTrans(OnHookList, i);
            if (item==null)
            {
                GameObject go = Instantiate(OnhookItem, OnHookList);
                item = go.transform;
            }
            item.gameObject.SetActive(true);
            item.localScale = Vector3.one;
            // A new local for each iteration, so each row's lambdas act on that row's own
            // instance.
            MapcopyLevelInstance ins = hookListAndSort[i];
            item.GetComponent<OnHookItemScr>().InitDate(ins);
            
            Button btn_stop = item.Find("ui_gps_sence_1/stopAndcollect_Button").GetComponent<Button>();// 停止按钮必有
            // Reused rows keep old listeners, so without clearing them one click would also run
            // for the level previously shown in that row.
            btn_stop.onClick.RemoveAllListeners();
            btn_stop.onClick.AddListener(() =>
            {
                ClickStopHook(ins);
            });
            GameObject go_btnAbs = item.Find("ui_gps_sence_1/abs_speedup_button").gameObject;
            Button btn_abs = go_btnAbs.GetComponent<Button>(); //加速按钮
            btn_abs.onClick.RemoveAllListeners();
            btn_abs.onClick.AddListener(() =>
            {
                ClickAbsSpeedUpTime(ins);
            });
            // The speedup button shows only when ads are enabled in config, an ad is ready and the
            // instance allows it.
            if (GameConfig.ShowAds)
            {
                if (GameMain.Instance.IsAdsReady && ins.IsCanShowAbs())
                {
                    go_btnAbs.SetActive(true);
                    
                }
                else
                {
                    go_btnAbs.SetActive(false);
                }
            
            }
            else
            {
                go_btnAbs.SetActive(false);
            }
            
            
            
            
        }
        
    }

    public void ClickAbsSpeedUpTime(MapcopyLevelInstance ins)
    {
        
        string content = TextConstant.OnhookSucceedShowAbs;
        // The confirm callback runs the ad flow; no second callback is given.
        UI_build_hh_submenu_warm.Instance.Init(() =>
        {
            EnterAbsSpeedUp(ins);
        }, null, TextConstant.commonTip, content);
    }
    public void EnterAbsSpeedUp(MapcopyLevelInstance ins)
    {
        //统计加速
        if (GameMain.Instance.IsAdsReady)
        {
            // Tracking happens only when an ad is ready, but ShowAds is called either way.
            MtaForGame.TrackOnhookAdsSpeedup(ins.templateId);
        }
        GameMain.Instance.ShowAds(() =>
        {
            // After the ad the instance is sped up by GameConfig.OnhookSpeedupTime and the list is
            // rebuilt to reflect new times and buttons.
            ins.AbsSpeedUp(GameConfig.OnhookSpeedupTime);
            UpdateOnHookList();
            
        },-1);
       
    }
    
    
    
    /// <summary>
    /// 获取挂机地图列表，并排序（优先展示可挂机，正在挂机中）
    /// </summary>
    /// <returns></returns>
    public List<MapcopyLevelInstance> GetHookListAndSort()
    {
        List<MapcopyLevelInstance> list = new List<MapcopyLevelInstance>();
        if (GameMain.player.mapcopylevels==null || GameMain.player.mapcopylevels.Count<=0)
        {
            return list;
        }
        
        foreach (var ins in GameMain.player.mapcopylevels)
        {
            // Only levels that are hooking or finished are listed; every other state is left out.
            if (ins.onhookState == (int) HookState.Hooking || ins.onhookState == (int) HookState.HookOK)
            {
                list.Add(ins);
            }
        }
        list.Sort((a, b) =>
        {
            // Key is templateId minus state times 100000, so each step up in state lowers the key
            // by 100000 and sorts that level earlier, as long as template ids differ by less than
            // 100000; within one state, lower ids come first.
            int temA = a.templateId - a.onhookState * 100000;
            int temB = b.templateId - b.onhookState * 100000;
            if (temA >= temB)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });
        return list;
    }

    /// <summary>
    /// The default argument lets Init call this without an event value.
    /// </summary>
    public void CheckHookRewardRedTip(int id = 0)
	{
		bool isShow = false;
		
		// No levels means nothing to claim, so the tip is hidden.
		if (GameMain.player.mapcopylevels==null || GameMain.player.mapcopylevels.Count<=0)
		{
			SetRedState(false);
			return;
		}
		foreach (var ins in  GameMain.player.mapcopylevels)
		{
			// One finished level is enough to show the tip, so the scan stops at the first.
			if (ins.onhookState == (int) HookState.HookOK)
			{
				isShow = true;
				break;
			}
		}
		SetRedState(isShow);
	}

    public void SetRedState(bool isShow)
    {
        // Compares against activeInHierarchy, which is also false while a parent is hidden, so
        // SetActive may be called again in that case.
        if (guajiRedTip.activeInHierarchy != isShow)
        {
            guajiRedTip.SetActive(isShow);
        }
    }

    public void ClickStopHook(MapcopyLevelInstance ins)
    {
        currSelectIns = ins;
        // Time left above zero means the run is still going, so the player is asked to stop it;
        // otherwise its rewards are shown for claiming.
        if (currSelectIns.time>0)
        {
            //停止挂机
            string content = TextConstant.OnookCancel;
            // StopOnhook reads currSelectIns when confirmed, so the selection set just above must
            // still be in place.
            UI_build_hh_submenu_warm.Instance.Init(StopOnhook, null, TextConstant.onhook_stop, content);
        }
        else
        {
            //领取奖励
            List<OnhookGrid> rewards = currSelectIns.rewards;
            ShowHookReward(true, rewards);
        }
    }

    public void StopOnhook()
    {
        MapCopyManager.Instance.StopOnhook(currSelectIns.templateId);
        // Hides the reward panel directly, without clearing currSelectIns.
        Reward_ListPanel.SetActive(false);
        UpdateOnHookList();
    }

    public void ShowHookReward(bool isOpen,  List<OnhookGrid> rewards = null) 
    {
        //这里设置看视频
        //是否开放广告
        
        Button btn_VideoGetAll = Reward_ListPanel.transform.Find("btnCancelGet/get_button_panel/video_button")
            .GetComponent<Button>();
        // Runs before the open or close branch, so the video button is updated even when closing.
        btn_VideoGetAll.gameObject.SetActive(GameMain.Instance.IsAdsReady);
        
        Reward_ListPanel.SetActive(isOpen);
        
        if (!isOpen)
        {
            // Clearing the selection makes EnterBtnOK do nothing until another entry is chosen.
            currSelectIns = null;
            return;
        }
        // Same reuse pattern as UpdateOnHookList; rewards must be non-null whenever isOpen is
        // true.
        GameTools.ActiveChildren(RewardContent,false);
        for (int i = 0; i < rewards.Count ; i++)
        {
            if (RewardContent==null)
            {
                continue;
            }
            Transform tran = GameTools.GetChildTrans(RewardContent, i);
            if (tran==null)
            {
                GameObject go = Instantiate(RewardItem, RewardContent);
                tran = go.transform;    
            }
            tran.gameObject.SetActive(true);
            tran.localScale = Vector3.one;
            SetRewardItemInfo(rewards[i], tran);
        }

    }
    
    private void SetRewardItemInfo( OnhookGrid info, Transform tans)
    {
        int itemId = info.itemId; //怪物奖励
        int count = info.count;
        GameItemTemplate template = ItemTemplateManager.GetGameItemTemplate(itemId);
        // The icon, name and quality badge all come from the item template looked up by itemId.
        Sprite sprite = ResourcesManager.LoadIconSprite(template.icon);
        Image icon = tans.Find("obtiain_icon").GetComponent<Image>();
        icon.sprite = sprite;

        Text goName = tans.Find("name_panel/name_text").GetComponent<Text>();
        Text goNumber = tans.Find("name_panel/icon_number").GetComponent<Text>();
        goName.text = template.name;
        // A count of 3 is shown as "x 3".
        goNumber.text = "x " + count;

        Transform flag = tans.Find("ui_level_Panel");
        flag.gameObject.SetActive(true);
        SetQuality(flag, template.quality);

    }
    public void EnterBtnOK()
    {
        if(currSelectIns!=null)
            EnterGetAllReward();
    }

    public void Click_AdsDoubleReward()
    {
        // If an ad was already shown for this instance, rewards are claimed directly without
        // another ad.
        if(currSelectIns!=null && currSelectIns.HadShowAds())
        {
            EnterGetAllReward();
        }
        else
        {
            if (GameMain.Instance.IsAdsReady)
            {
                string content = TextConstant.onhookSucceedShowDoubleRewardsAbs;
                // Confirming plays the ad through AdsSuccFuc; EnterGetAllReward is passed as the
                // dialog's second callback.
                UI_build_hh_submenu_warm.Instance.Init( () =>
                {
                    AdsSuccFuc();
                }, EnterGetAllReward, TextConstant.commonTip, content);
            }
            else
            {
                // With no ad ready, only a hint is shown and the panel stays open.
                UIManager.Instance.ShowRemind(TextConstant.adsnotreadyhint);
            }
            
        }
        
    }

    public void AdsSuccFuc()
    {
        GameMain.Instance.ShowAds(() =>
        {
            // Called before the rewards are read, so the check and transfer below see the instance
            // after AdsDoubleReward.
            currSelectIns?.AdsDoubleReward();
            List<OnhookGrid> rewards = currSelectIns.rewards;
            if (GameMain.player.bag.CheckBagIsFull(rewards))
            {
                // Rewards go to the bag before StopOnhook, the same order as EnterGetAllReward.
                MapCopyManager.Instance.GetOnHookRewardToBag(currSelectIns.templateId);
                MapCopyManager.Instance.StopOnhook(currSelectIns.templateId);
                Reward_ListPanel.SetActive(false);
                UpdateOnHookList();
            }
            else
            {
                UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            }
        }, -1);
    }


    public void EnterBtnCancel()
    {
        ShowHookReward(false);
    }

    public void EnterGetAllReward()
    {
        List<OnhookGrid> rewards = currSelectIns.rewards;
        // Rewards move only when CheckBagIsFull returns true; otherwise a hint is shown and the
        // panel and selection stay as they are.
        if (GameMain.player.bag.CheckBagIsFull(rewards))
        {
            MapCopyManager.Instance.GetOnHookRewardToBag(currSelectIns.templateId);
            MapCopyManager.Instance.StopOnhook(currSelectIns.templateId);
            Reward_ListPanel.SetActive(false);
            UpdateOnHookList();
        }
        else
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
        }
    }
    
    /// <summary>
    /// 点开副本
    /// </summary>
    /// <param name="btn"></param>
    public void ClickOpenLevels(GameObject btn)
    {
        // Clearing the parallel lists first keeps Update from touching rows of the previous
        // chapter; the row objects themselves are reused.
        insItems.Clear();
        insLevels.Clear();
        // The name is the chapter id written by SetSceneInfo; a non-numeric name makes int.Parse
        // throw.
        int id = int.Parse(btn.name);
        Debug.Log("clickopeninstance = "+id);
        OpenLevels(id);
    }

    public void OpenLevels(int chapterId)
    {
        var mapcopyChapters = MapcopyLevelTemplateManager.mapcopyChapters;
        ChapterConfig tem =null;
        // An unknown chapter id opens nothing and sets no title.
        if (mapcopyChapters.TryGetValue(chapterId, out tem))
        {
            string txt = tem.mapcopyName;
            UIManager.Instance.ShowTitle(txt);//标题
            SetCurrentChapterLevels(tem);
           
        }
        
       
    }

    void SetCurrentChapterLevels(ChapterConfig chapter)
    {
        
       string des = chapter.description;
       // The description goes to child 1 of child 5 of the panel.
       SetText(Go_GameInstancePanel.transform, 5, 1, des);//编辑信息
       GameTools.ActiveChildren(LevelList, false);
       
       int[] chapterLevelIds = chapter.GetLevelIds();
       for (int i = 0; i < chapterLevelIds.Length; i++)
       {
          Transform item = GameTools.GetChildTrans( LevelList, i);
          if (item==null)
          {
              GameObject go = Instantiate(LevelItem, LevelList);
              item = go.transform;
          }
          item.localScale = Vector3.one;
          item.gameObject.SetActive(true);
          insItems.Add(item.gameObject);
          
          // The instance and template are both looked up by the same level id from GetLevelIds.
          MapcopyLevelInstance ins = MapCopyManager.Instance.GetMapcopy(chapterLevelIds[i]);
          insLevels.Add(ins);
          MapcopyLevelTemplate template = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(chapterLevelIds[i]);
          
          Transform bg = item.transform.Find("bg");
          GameTools.ActiveChildren(bg,false);
          // The mask marks locked levels; only the background child named after the chapter number
          // is shown, if it exists.
          bg.Find("bg_mask").gameObject.SetActive(ins.lockState==(int) MapcopyState.Lock);
         Transform goBg = bg.Find("bg_"+template.ChapterNumber);
          if (goBg!=null)
          {
              goBg.gameObject.SetActive(true);
          }

          item.name = "level" + template.mapcopyNum;
          int levelNumber = i + 1;
          // Label is chapter number and position in the list. The third level of chapter 2 reads
          // "2-3", counted from GetLevelIds order rather than mapcopyNum.
          SetText(item.transform, 1, template.ChapterNumber + "-" + levelNumber);
          SetText(item.transform, 2, template.name);
          item.transform.GetChild(3).GetComponent<Text>().text = TextConstant.MapcopyState[ins.lockState];
          Text onhookState = item.transform.GetChild(4).GetComponent<Text>();
          onhookState.gameObject.SetActive(ins.onhookState!=0);
          onhookState.text = TextConstant.OnookState[ins.onhookState] + " " + GetTime(ins.time);
          
          // Copied to a local so each row's lambda keeps its own level id.
          int levelId = template.id;
          Button btn = item.GetComponent<Button>();
          btn.onClick.RemoveAllListeners();
          btn.onClick.AddListener(() =>
          {
            ClickLevelInstance(levelId);
          });
       }
       
        Go_GameInstancePanel.SetActive(true);
        // Resets the description scroll to the top, since 1 is the top in ScrollRect.
        Go_GameInstancePanel.transform.Find("ui_intro_ScrollView").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
       
    }

    public void ClickLevelInstance(int _levelId)
    {
        int levelId = _levelId;
        MapcopyLevelInstance ins = MapCopyManager.Instance.GetMapcopy(levelId);
        // Lock checks run first, so a locked level never reaches the onhook branches below.
        if (ins.lockState == (int) MapcopyState.Lock)
        {
            return;
        }

        if (ins.lockState == (int) MapcopyState.PassiveLock)
        {
            UIManager.Instance.OpenUI("UI_pve_tuitu_monster");
            var template = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
            UI_pve_tuitu_monster.Instance.Init(template);
            return;
        }

        if (ins.CanOnhook())
        {
            UIManager.Instance.OpenUI("UI_pve_guaji_main1");
            var template = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(levelId);
            UI_pve_guaji_main.Instance.Init(template);

            return;
        }

        // Running or finished levels go through the map load and then open UI_pve_guaji.
        if (ins.onhookState == (int) HookState.Hooking ||
            ins.onhookState == (int) HookState.HookOK)
        {
            Init(levelId);
            return;
        }
        
    }

    //进入挂机界面
    private IEnumerator LoadMap(string mapName)
    {
        // Polled each frame until done; the asset is cast with as, so a non-GameObject result
        // leaves mapRes null.
        ResourceRequest r = Resources.LoadAsync(mapName, typeof(GameObject));
        while (!r.isDone)
            yield return null;
        mapRes = r.asset as GameObject;
        // mapRes is set just before the loading window is updated, so OpenOnhookUI can read it.
        UIManager.Instance.UpdateLoadingWindow();
    }
    /// <summary>
    /// Stored so OpenOnhookUI, called later by the loading window, knows which level to open.
    /// </summary>
    int currentLevelId;
    public void Init(int levelId)
    {
        currentLevelId = levelId;
        // OpenOnhookUI is handed to the loading window as its callback, and the map load starts
        // right after.
        UIManager.Instance.ShowLoadingWindow(1, OpenOnhookUI);
        MapcopyLevelInstance ins = MapCopyManager.Instance.GetMapcopy(levelId);
        LoadMapDate(ins);
    }

    public void LoadMapDate(MapcopyLevelInstance ins)
    {
        int chapter = ins.Template().ChapterNumber;
        // Chapter 3 gives "Prefabs/UI/ui_fight_map_3_guaji".
        string mapName = "Prefabs/UI/ui_fight_map_" + chapter +"_guaji"; 
        StartCoroutine(LoadMap(mapName));
    }
    
    public void OpenOnhookUI()
    {
        UIManager.Instance.OpenUI("UI_pve_guaji");
        UI_pve_guaji.Instance.Init(currentLevelId, mapRes);
    }
    

    public void ClickReturn()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    
    public void ClickCloseInstancePanel()
    {
        // Also hides the title that OpenLevels showed.
        Go_GameInstancePanel.SetActive(false);
        UIManager.Instance.HideTitle();

    }

}
