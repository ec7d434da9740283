/*
 * Shows an idle-battle ("guaji") run for one map level. The run is a MapcopyLevelInstance fetched
 * by Init, which also instantiates the map prefab with up to four hero models and the level's
 * monsters. Update ticks about once a second to refresh the time text, the ad and speed-up
 * buttons, a random emoji over a hero and the reward grid from ins.rewards. The buttons lead to
 * stopping the run, collecting rewards (optionally doubled by an ad), speeding up with an ad or 60
 * diamonds, and viewing the drop list in UI_pve_guaji_Produce. Collecting ends in
 * EnterGetAllReward, which moves rewards to the bag, stops the run and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
using Transform = UnityEngine.Transform;


public class UI_pve_guaji : UIBase
{
    /// <summary>
    /// 共通部分
    /// </summary>
    public static UI_pve_guaji Instance;
    public const string UINAME = "UI_pve_guaji";

    /// <summary>
    /// 当前UI独有部分
    /// </summary>
    public Button BtnClose;
    public Button BtnStopOnhook;
    public Button BtnDoubleReward;
    public Button BtnShowDrop;
    public Text TextStopOnhookReward;
    public Text TxtTitle;
    public Text TxtOnhookTime;
    public Transform rewardsList;
    public GameObject rewardItem;
    public Transform MapParent;

    private Transform ItemParent;
    /// <summary>
    /// Caps the number of hero models drawn. It matches the length of heroTrans.
    /// </summary>
    private const int ShowHeroNum = 4;

    private Transform monstaerPos;
    private Transform heroPos;
    private Transform Effect;
    private Transform firstHeroTrans;

    private const string effectPath = "effect_onhook";

    private float countDownTime;
    private float EmojiTime;
    private MapcopyLevelInstance ins;
    /// <summary>
    /// 表情
    /// </summary>
    private const int Emoji_Show = 0;
    private const int Emoji_Hide = 1;
    /// <summary>
    /// Starts at Emoji_Hide, so the first emoji appears only after the hidden-time threshold in
    /// RandomShowEmoji.
    /// </summary>
    private int EmojiState = 1;
    private GameObject EmojiObj;
    private const string EmojiPath = "effect_emoticon";

    public GameObject AbsSpeedbtn;
    public GameObject DiamondSpeedbtn;
    private Transform[] heroTrans = new Transform[4];
    private string heroAttackName;
    public Text txtdroplabel;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // The template reward row is hidden. RefreshOnhookItems clones it when a slot is missing.
        rewardItem.SetActive(false);
    }

    void Start()
    {
        this.BtnClose.onClick.AddListener(ClickClose);
        this.BtnStopOnhook.onClick.AddListener(ClickStopOnhook);
        this.BtnDoubleReward.onClick.AddListener(ClickDoubleReward);
        SetText(BtnDoubleReward.transform, 0, TextConstant.adsdoublebtnname + " *2");
        // The double-reward button shows only when an ad is ready, a run is loaded and its time
        // has run out. RefreshOnhookItems later sets it from ad readiness alone.
        BtnDoubleReward.gameObject.SetActive(GameMain.Instance.IsAdsReady && ins != null && ins.time <= 0);
        this.BtnShowDrop.onClick.AddListener(ClickShowDrop);
        AbsSpeedbtn.GetComponent<Button>().onClick.AddListener(ClickAbsSpeedUpTime);
        DiamondSpeedbtn.GetComponent<Button>().onClick.AddListener(ClickDaimondSpeedUpTime);
        SetText(AbsSpeedbtn.transform, 0, TextConstant.common_speeduptext);
        SetText(BtnShowDrop.transform, 0, TextConstant.onhookmain_viewdropbtn);
        txtdroplabel.text = TextConstant.onhook_droplabel;
        // The diamond button shows the fixed price 60, or the free label while the guide is
        // active. The same 60 is checked and charged in ClickDaimondSpeedUpTime and
        // Speedup_Diamond.
        string text = 60.ToString();
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            text = TextConstant.common_buttonname_free;
        }
        SetText(DiamondSpeedbtn.transform, 0, text);

    }

    public void Init(int levelId, GameObject mapRes)
    {
        ins = MapCopyManager.Instance.GetMapcopy(levelId);

        // The title is "chapter-number name", for example "3-5 " followed by the level name.
        TxtTitle.text = string.Format("{0}-{1} {2}", ins.Template().ChapterNumber, ins.Template().mapcopyNum, ins.Template().name);
        countDownTimeShow();

        GameTools.ActiveChildren(rewardsList, false);
        RefreshOnhookItems(ins.rewards);

        GameObject go = GameObject.Instantiate(mapRes, MapParent);
        go.transform.localPosition = Vector3.zero;
        // The map prefab must contain "parent" with "monsterPos" and "heroPos" children. The model
        // code parents to and positions from these.
        ItemParent = go.transform.Find("parent");
        monstaerPos = ItemParent.Find("monsterPos");
        heroPos = ItemParent.Find("heroPos");

        FightAnimaStart();
    }
    public void DestoryMapDate()
    {
        // Destroy is deferred to the end of the frame, so childCount stays stable while this loop
        // runs.
        for (int i = 0; i < MapParent.childCount; i++)
        {
            Destroy(MapParent.GetChild(i).gameObject);
        }

    }
    public void RefreshOnhookItems(List<OnhookGrid> grids)
    {
        // A null or empty list returns early and leaves the slots and the double-reward button as
        // they were.
        if (grids == null || grids.Count == 0)
        {
            return;
        }

        for (int i = 0; i < grids.Count; i++)
        {

            // Existing slots are reused by index, and only missing ones are cloned. Init hides
            // every slot first, so slots beyond the list stay hidden.
            Transform trans = GameTools.GetChildTrans(rewardsList, i);
            if (trans == null)
            {
                trans = GameObject.Instantiate(rewardItem, rewardsList).transform;
                trans.localScale = Vector3.one;
            }
            trans.gameObject.SetActive(true);

            OnhookGrid grid = grids[i];
            int id = grid.itemId;
            int num = grid.count;
            GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(id);

            SetRewardItemInfo(trans.gameObject, item, num);
        }
        BtnDoubleReward.gameObject.SetActive(GameMain.Instance.IsAdsReady);
    }

    public void SetRewardItemInfo(GameObject goItem, GameItemTemplate item, int count)
    {

        Sprite sprite = ResourcesManager.LoadIconSprite(item.icon);
        Image img = goItem.transform.GetChild(1).GetComponent<Image>();
        SetImage(img, sprite);
        SetText(goItem.transform, 2, 0, item.name);
        SetText(goItem.transform, 2, 1, count.ToString());

        // Child 3 is the quality frame, set from item.quality.
        Transform trans = goItem.transform.GetChild(3);
        trans.gameObject.SetActive(true);
        SetQuality(trans, item.quality);
    }


    void Update()
    {
        // Accumulates frame time and runs the body once it passes one second, then resets to 0 and
        // drops the remainder. Before Init sets ItemParent, the tick does nothing.
        countDownTime += Time.deltaTime;
        if (countDownTime > 1f)
        {
            countDownTime = 0;
            if (MapParent == null || ItemParent == null)
            {
                return;
            }

            countDownTimeShow();


            RandomShowEmoji();

            RefreshOnhookItems(ins.rewards);
        }
    }

    public void countDownTimeShow()
    {
        if (ins != null)
        {
            TxtOnhookTime.text = TextConstant.onhook_timelabel + GetTime(ins.time);
            // onhookState 1 shows the stop label. Any other state shows the reward label.
            if (ins.onhookState == 1)
            {
                TextStopOnhookReward.text = TextConstant.onhook_stoponhook;
            }
            else
            {
                TextStopOnhookReward.text = TextConstant.onhook_reward;
            }
            if (GameConfig.ShowAds)
            {
                // Both speed-up buttons show only when GameConfig.ShowAds is on and the run
                // reports IsCanShowAbs.
                if (ins.IsCanShowAbs())
                {
                    AbsSpeedbtn.SetActive(true);
                    DiamondSpeedbtn.SetActive(true);
                }
                else
                {
                    AbsSpeedbtn.SetActive(false);
                    DiamondSpeedbtn.SetActive(false);
                }
            }
            else
            {
                AbsSpeedbtn.SetActive(false);
                DiamondSpeedbtn.SetActive(false);
            }
        }


    }


    public void FightAnimaStart()
    {
        List<int> heroIds = ins.heroIds;
        for (int i = 0; i < heroIds.Count; i++)
        {
            if (i < ShowHeroNum)
            {
                HeroData hero = ActorsManager.GetHeroData(heroIds[i]);

                // Heroes are spaced 70 units to the left per index from heroPos.
                Vector3 pos = new Vector3(heroPos.position.x - i * 70, heroPos.position.y, heroPos.position.z);
                Transform trans = CreateHeroModel(hero.roleModelId, 0.7f, pos);
                if (i == 0)
                {
                    firstHeroTrans = trans;
                }
                else
                {
                    // Heroes after the first are nudged vertically by 10 * (-1)^i: index 1 goes
                    // down 10, index 2 up 10, index 3 down 10.
                    trans.position = trans.position + Vector3.up * 10 * (int)Math.Pow(-1, i);
                }

                heroTrans[i] = trans;
            }
        }

        UpdateMonster();

    }




    public void RandomShowEmoji()
    {
        // EmojiTime counts Update ticks of about a second. While hidden, the emoji shows on the
        // tick where the count passes 3. While shown, it hides on the tick where the count passes
        // 4 and the count resets. For example, ticks 1–3 do nothing, tick 4 shows and tick 5
        // hides.
        EmojiTime++;
        if (EmojiTime > 3 && EmojiState == Emoji_Hide)
        {
            CreateEmoji();
        }
        else if (EmojiTime > 4 && EmojiState == Emoji_Show)
        {
            EmojiTime = 0;
            EmojiObj.SetActive(false);
            EmojiState = Emoji_Hide;
        }

    }

    public void CreateEmoji()
    {
        // The emoji object is loaded and instantiated once, then reused.
        if (EmojiObj == null)
        {
            GameObject prefab = ResourcesManager.LoadBullet(EmojiPath);
            EmojiObj = GameObject.Instantiate(prefab, ItemParent);
        }

        Transform emojiTrans = EmojiObj.transform;
        int heroIndex = MathTools.GetRandom(3);
        // If the chosen hero slot is empty, the method returns before EmojiState changes, so the
        // next tick tries again.
        if (heroTrans[heroIndex] == null)
            return;
        emojiTrans.position = heroTrans[heroIndex].position + new Vector3(1f, 110);
        EmojiObj.SetActive(true);

        //隐藏所有的表情
        GameTools.ActiveChildren(emojiTrans, false);
        //选择一个随机表情显示

        int emojiIndex = MathTools.GetRandom(3);
        Transform emojiRes = emojiTrans.GetChild(emojiIndex);

        UnityArmatureComponent component = emojiRes.GetComponent<UnityArmatureComponent>();
        if (component != null)
        {
            emojiRes.gameObject.SetActive(true);
            component.PlayDefaultAnimationOnce();
        }

        EmojiState = Emoji_Show;
    }

    public void UpdateMonster()
    {
        MapcopyLevelTemplate mapTemplate = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(ins.templateId);

        if (mapTemplate != null)
        {
            for (int i = 0; i < mapTemplate.Monsters.Count; i++)
            {
                SoldierData data = SoldierUpgradeTemplateManager.GetGameItemTemplate(mapTemplate.Monsters[i].id).GetSoldierData();

                // Monsters are spaced 150 units right of monsterPos. The boss uses index
                // Monsters.Count + 1, so two monsters sit at 0 and 150 and the boss at 450.
                Vector3 pos = monstaerPos.position + Vector3.right * 150 * i;
                CreateSoliderModel(0.7f, 180, pos, data);
            }

            if (mapTemplate.bossid != 0)
            {
                var template = SoldierUpgradeTemplateManager.GetGameItemTemplate(mapTemplate.bossid);
                if (template != null)
                {
                    int count = mapTemplate.Monsters.Count + 1;
                    SoldierData data = template.GetSoldierData();

                    Vector3 pos = monstaerPos.position + Vector3.right * 150 * count;
                    CreateSoliderModel(0.7f, 180, pos, data);
                }
            }


        }
    }

    public void CreateSoliderModel(float scale, int angle, Vector3 pos, SoldierData solider)
    {
        GameObject heroRes = ResourcesManager.CreateSoliderModle_UI(solider.model);

        Transform heroTransform = heroRes.transform;
        heroTransform.SetParent(ItemParent);
        heroTransform.position = pos;
        // Rotating 180 degrees on Y turns the soldier to face the other way from the heroes.
        heroTransform.localEulerAngles = new Vector3(0, angle, 0);
        heroTransform.localScale *= scale;


        UnityArmatureComponent component = heroRes.GetComponent<UnityArmatureComponent>();
        // Plays the soldier's action at index 13.
        string name = solider.actions[13];
        component.animation.Play(name);

        SetLayer(heroTransform, GameConfig.Layer_UI);

        SoliderHongScr soliderScr = heroRes.AddComponent<SoliderHongScr>();
        // Adds SoliderHongScr and passes it a point 100 units right of heroPos and the monsterPos
        // position.
        soliderScr.SetSolidrHongStart(heroPos.position + Vector3.right * 100, monstaerPos.position);
        Debug.Log("创建小兵");

    }

    public Transform CreateHeroModel(int roleModelId, float scale, Vector3 pos)
    {


        UnityArmatureComponent heroComponent = ActorsManager.SpawnActorModel(roleModelId);
        Transform heroTransform = heroComponent.transform;
        heroTransform.SetParent(ItemParent);
        heroTransform.localScale *= scale;
        heroTransform.position = pos;


        CharacterModelTemplate template = CharacterModelTemplateManager.GetTemplate(roleModelId);

        // Plays animation 13 now and stores animation 10 in heroAttackName. Each new hero
        // overwrites it, so the last one created wins.
        string name = template.animationNames[13];
        heroAttackName = template.animationNames[10];

        heroComponent.animation.Play(name);

        SetLayer(heroTransform, GameConfig.Layer_UI);

        Debug.Log("创建英雄");

        return heroTransform;





    }
    /// <summary>
    /// Sets the layer on the transform and its direct children only, not deeper descendants.
    /// </summary>
    public void SetLayer(Transform tran, int layer)
    {
        tran.gameObject.layer = layer;
        for (int i = 0; i < tran.childCount; i++)
        {
            tran.GetChild(i).gameObject.layer = layer;
        }
    }
    public void PlayEffect(Vector3 pos, bool IsStart)
    {
        // The effect is loaded and placed 55 units above the first hero only once. Later calls
        // just toggle it, so firstHeroTrans must be set beforehand.
        if (Effect == null)
        {

            GameObject prefab1 = Resources.Load<GameObject>(GameConfig.ResoucePath + GameConfig.EffectPath + effectPath);
            Effect = GameObject.Instantiate(prefab1, ItemParent).transform;
            Effect.localScale = Effect.localScale;
            Effect.position = new Vector3(firstHeroTrans.position.x, firstHeroTrans.position.y + 55, firstHeroTrans.position.z);

        }
        Effect.gameObject.SetActive(IsStart);

    }

    public void ClickClose()
    {
        DestoryMapDate();
        UIManager.Instance.CloseUI(UINAME);
    }

    // 点击停止离线挂机
    public void ClickStopOnhook()
    {
        // A run whose time is up is collected at once. A running one first shows a confirmation
        // dialog whose confirm action is EnterGetAllReward.
        if (ins != null)
        {
            string text = TextConstant.OnookCancel;
            if (ins.time <= 0)
            {
                EnterGetAllReward();
            }
            else
            {
                UI_build_hh_submenu_warm.Instance.Init(EnterGetAllReward, null, TextConstant.onhook_stop, text);
            }
        }
    }

    public void ClickDoubleReward()
    {
        // If the ad was already watched, this collects directly. Otherwise the dialog's confirm
        // plays an ad, and its cancel collects without doubling.
        if (ins.HadShowAds())
        {
            EnterGetAllReward();
        }
        else if (GameMain.Instance.IsAdsReady)
        {
            string text = TextConstant.onhookSucceedShowDoubleRewardsAbs;
            UI_build_hh_submenu_warm.Instance.Init(() => { AdsSuccFuc(); }, EnterGetAllReward, TextConstant.commonTip, text);
        }
        else
        {
            UIManager.Instance.ShowRemind(TextConstant.adsnotreadyhint);
        }
    }

    public void AdsSuccFuc()
    {
        GameMain.Instance.ShowAds(() =>
        {
            // After the ad, the run's rewards are doubled and then collected.
            ins?.AdsDoubleReward();
            EnterGetAllReward();
        }, -1);

    }

    /// <summary>
    /// 点击看完广告加速
    /// </summary>
    public void ClickAbsSpeedUpTime()
    {
        // 399 is passed both to the click tracking here and to ShowAds in EnterAbsSpeedUp.
        if (!GameMain.Instance.IsAdsReady)
        {
            UIManager.Instance.ShowRemind(TextConstant.adsnotreadyhint);
            return;
        }
        MtaForGame.TrackClickAdsButton(399);
        string text = TextConstant.OnhookSucceedShowAbs;
        UI_build_hh_submenu_warm.Instance.Init(EnterAbsSpeedUp, null, TextConstant.commonTip, text);
    }

    /// <summary>
    /// 点击金钱加速
    /// </summary>
    public void ClickDaimondSpeedUpTime()
    {
        // During the guide, the dialog offers the speed-up free. Otherwise it returns without a
        // message when the player has fewer than 60 diamonds.
        string text;
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            text = TextConstant.onhookspeedup_diamond_free;
            UI_build_hh_submenu_warm.Instance.Init(Speedup_Diamond, null, TextConstant.commonTip, text);
            return;
        }

        if (!GameMain.player.HadEnoughDiamond(60))
            return;
        text = string.Format(TextConstant.onhookspeedup_diamond, 60);
        UI_build_hh_submenu_warm.Instance.Init(Speedup_Diamond, null, TextConstant.commonTip, text);
    }
    public void Speedup_Diamond()
    {
        // Diamonds are deducted only outside the guide. A failed deduction shows a message and
        // skips the speed-up.
        if (UI_Guide.Instance == null || !UI_Guide.Instance.isGuide)
        {
            if (!GameMain.player.DelDiamond(60))
            {
                UIManager.Instance.ShowTextRemind(TextConstant.NotEnoughDiamon);
                return;
            }
        }
        ins.AbsSpeedUp(GameConfig.OnhookSpeedupTime);
        countDownTimeShow();
        RefreshOnhookItems(ins.rewards);
        UI_hint_common.Instance.Show(TextConstant.adshint_onhookspeeduphint);
        MtaForGame.TrackDiamondPrice("OnhookSpeedup", 60);
    }
    /// <summary>
    /// 看完广告
    /// </summary>
    public void EnterAbsSpeedUp()
    {
        if (GameMain.Instance.IsAdsReady)
        {
            // ShowAds gets no callback here. AbsAction holds the speed-up steps for the ad.
            GameMain.Instance.ShowAds(null, 399);
        }
        else
        {
            UIManager.Instance.ShowRemind("广告准备中，请稍后再试！");
        }


    }
    /// <summary>
    /// 广告结算
    /// </summary>
    public void AbsAction()
    {
        ins.AbsSpeedUp(GameConfig.OnhookSpeedupTime);
        countDownTimeShow();
        RefreshOnhookItems(ins.rewards);
        QuestionManager.Instance.AddWatchAdsCount(3);
    }


    public void ClickShowDrop()
    {
        if (ins != null)
        {
            MapcopyLevelTemplate mapTemplate = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(ins.templateId);
            // Init is reached through UI_pve_guaji_Produce.Instance, which that panel's Awake
            // assigns, so the panel is opened first. Type 0 is its TYPE_OK layout.
            UIManager.Instance.OpenUI("UI_pve_guaji_Produce");
            List<int> itemId = new List<int>();
            for (int i = 0; i < mapTemplate.HangupProduceItems.Count; i++)
            {
                itemId.Add(mapTemplate.HangupProduceItems[i].id);
            }
            UI_pve_guaji_Produce.Instance.Init(0, itemId);
        }
    }

    /// <summary>
    /// 点击全部领取
    /// </summary>
    public void EnterGetAllReward()
    {

        // On success, hasShowAds is reset to 0, the rewards are moved to the bag, the run is
        // stopped and the panel closes (which also destroys the map).
        List<OnhookGrid> rewards = ins.rewards;
        // Rewards go to the bag and the run stops only when CheckBagIsFull returns true. Rewards
        // are moved before the run is stopped. A run that stays keeps its ad flag, so its doubled
        // rewards are not doubled again.
        if (GameMain.player.bag.CheckBagIsFull(rewards))
        {
            ins.hasShowAds = 0;
            MapCopyManager.Instance.GetOnHookRewardToBag(ins.templateId);
            MapCopyManager.Instance.StopOnhook(ins.templateId);
            ClickClose();
        }
        else
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
        }
    }
}
