/*
 * Runs the battle screen for one stage. OnWindowOpen receives the player's heroes, the stage
 * template and the troop count for each soldier type. From these it builds battle records for own
 * troops, enemy troops, the boss and the heroes. It then fills the army, hero and boss widgets and
 * passes the same records to CombatSceneManager to start the fight. The UI step attaches HP tween
 * scripts, buff grids and effect objects to those records, so the combat scene and later refreshes
 * work on the same objects. Leaving goes through EndQuit, which closes this window, resets the map
 * and closes the combat scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class UI_pve_tuitu : UIBase
{
    public const string UINAME = "UI_pve_tuitu";
    /// <summary>
    /// Sprite name loaded from GameConfig.UIPath + "ui_fight/" by UpdateBossUI when the stage has
    /// no boss.
    /// </summary>
    public const string NoBossIcon = "ui_fight_image_noboss";

    /// <summary>
    /// Set only by the first Awake; a later instance does not replace it.
    /// </summary>
    public static UI_pve_tuitu Instance;
    public GameObject effect_Screen;
    public Animator effectScreen_Animator;

    public Text TxtRound;

    public Button BtnQuit;
    public Button BtnEndQuit;
    public Slider BattleSlider;
    public Transform ArmyGrid;
    public Transform heroGrid;

    public Image BossIconImage;
    public Transform BossHpNum;
    public Image BossHpImage;
    public Image BossHpImageMask;

    public Slider attackPowerSlider;

    /// <summary>
    /// Keyed by (int)SoldierType, with the number of troops brought as the value. OnWindowOpen
    /// replaces it, and InitArmyLocalData reads it for every SoldierType value, so a missing key
    /// throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, int> SoliderCostDic = new Dictionary<int, int>();
    public List<HeroData> PlayerHeroList;
    public MapcopyLevelTemplate PlayerLevelTemplate;


    //士兵数据
    public Dictionary<int, ArmyInfoData> EenemyArmyDic = new Dictionary<int, ArmyInfoData>();
    /// <summary>
    /// Both army dictionaries are keyed by (int)SoldierType, and that key is also the child index
    /// of the row in ArmyGrid.
    /// </summary>
    public Dictionary<int, ArmyInfoData> SelfArmyDic = new Dictionary<int, ArmyInfoData>();
    //英雄数据
    public List<LocalRoleInfo> heroInfoList = new List<LocalRoleInfo>();

    public Transform Go_BingYingTrans;
    public Transform Go_TieJiangTrans;
    public Transform Go_JiuGuanTrans;

    public Text fight_tip_Text;

    public GameObject panel_Buttons;

    /// <summary>
    /// A templateId of 0 means the stage has no boss; UpdateBossUI switches to the no-boss display
    /// in that case.
    /// </summary>
    public LocalRoleInfo BossInfo;

    public Text txtWin;
    public Text txtLose;
    public Text txtrewardLabel;
    public Text txtjiesuan;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Wires the buttons and fills the fixed labels once per component lifetime, independent of how
    /// often OnWindowOpen is called.
    /// </summary>
    void Start()
    {
        BtnQuit.onClick.AddListener(StopQuit);
        BtnEndQuit.onClick.AddListener(EndQuit);

        SetText(BtnQuit.transform, 0, TextConstant.tuitu_go);
        SetText(this.transform, 6, 2, 0, TextConstant.tuitu_ownname);
        SetText(this.transform, 6, 3, 0, TextConstant.tuitu_enemyname);
        txtWin.text = TextConstant.tuitu_wintext;
        txtLose.text = TextConstant.tuitu_losetext;
        txtrewardLabel.text = TextConstant.tuitu_rewardlabel;
        txtjiesuan.text = TextConstant.tuitu_resultlabel;

        SetText(Go_BingYingTrans, 0, TextConstant.fightTip_4);
        SetText(Go_JiuGuanTrans, 0, TextConstant.fightTip_3);
        SetText(Go_TieJiangTrans, 0, TextConstant.fightTip_2);
        fight_tip_Text.text = TextConstant.fightTip_1;

        Go_BingYingTrans.GetComponent<Button>().onClick.AddListener(OnClickGo_BingYingBtn);
        Go_JiuGuanTrans.GetComponent<Button>().onClick.AddListener(OnClickGo_JiuGuanBtn);
        Go_TieJiangTrans.GetComponent<Button>().onClick.AddListener(OnClickGo_TieJiangBtn);

    }

    /// <summary>
    /// The order matters. FormatInitLocalData must fill the records before the UI methods read
    /// them. The UI methods store hpScr, buffGrid and HpHandEffectObj on those records, so
    /// InitCombatScene runs afterwards and the scene gets records that already point at their
    /// widgets.
    /// </summary>
    public void OnWindowOpen(List<HeroData> heroInfos, MapcopyLevelTemplate template, Dictionary<int, int> SoliderCost)
    {
        PlayerHeroList = heroInfos;
        PlayerLevelTemplate = template;
        SoliderCostDic = SoliderCost;


        FormatInitLocalData();
        UpdateArmyUI();
        InitHeroUI();
        UpdateWindow();
        InitCombatScene();
        AudioManager.PlayBackground("fight_bg");
        MtaForGame.TrackBeginFight(template.id);
    }

    /// <summary>
    /// Refreshes heroes and boss only; army rows are updated through the hpScr attached to each
    /// army record.
    /// </summary>
    public void UpdateWindow()
    {
        UpdateHeroUI();
        UpdateBossUI();
    }


    //格式化运营数据=====================================================
    public void InitCombatScene()
    {
        // Passes the live dictionaries, list and boss record, not copies, so the scene and this
        // window read and write the same objects.
        CombatSceneManager.Instance.InitBatScene(this.SelfArmyDic, EenemyArmyDic, heroInfoList, BossInfo);
    }

    public void FormatInitLocalData()
    {
        //敌方
        EenemyArmyDic = InitArmyLocalData(GameConfig.RoleType.Monster);
        SelfArmyDic = InitArmyLocalData(GameConfig.RoleType.Soldier);


        //Boss数据
        BossInfo = InitBossLocalData();

        //英雄数据
        heroInfoList = InitHeroLocalData();

    }

    /// <summary>
    /// Builds one ArmyInfoData per SoldierType value. For own soldiers, the data comes from the
    /// player's upgrade instance and SoliderCostDic. For monsters, it comes from the stage
    /// template's Monsters entry at the same index. HP is scaled by troop count: count 5 with unit
    /// hp 120 gives Hp = MaxHp = 600 and oneMonsterHp = 120.
    /// </summary>
    public Dictionary<int, ArmyInfoData> InitArmyLocalData(GameConfig.RoleType targetType)
    {
        Dictionary<int, ArmyInfoData> lData = new Dictionary<int, ArmyInfoData>();

        //士兵数据
        foreach (GameConfig.SoldierType type in System.Enum.GetValues(typeof(GameConfig.SoldierType)))
        {
            SoldierData soldierData = null;
            int count = 0;
            int level = 0;
            int ss_type = (int)type;
            if (targetType == GameConfig.RoleType.Soldier)
            {
                // Indexes both the player's upgrade instances and the template's Monsters by the
                // enum's int value, so those lists must follow SoldierType order.
                SoldierUpgradeInstance upgradeIns = GameMain.player.soldierUpgradeInstances[ss_type];
                soldierData = upgradeIns.GetTemplate().GetSoldierData();
                count = SoliderCostDic[ss_type];
                level = upgradeIns.Level;
            }
            else
            {
                GameSoldierUpgradeTemplate upgradeIns = SoldierUpgradeTemplateManager.GetGameItemTemplate(PlayerLevelTemplate.Monsters[ss_type].id);
                soldierData = upgradeIns.GetSoldierData();
                count = PlayerLevelTemplate.Monsters[ss_type].count;
                level = upgradeIns.level;
            }

            // A type with zero troops is still added, but marked notBattle; SetArmyUIInfo then
            // hides its row.
            var notBattleFlag = count != 0 ? 0 : 1;
            ArmyInfoData sData = new ArmyInfoData()
            {
                templateId = soldierData.templateId,
                instanceId = soldierData.instanceId,
                count = count,
                oldCount = count,
                maxcount = count,
                level = level,
                model = soldierData.model,
                Hp = count * soldierData.hp,
                MaxHp = count * soldierData.hp,
                type = targetType,
                name = soldierData.name,
                icon = soldierData.icon,
                actions = soldierData.actions,
                clazz = soldierData.clazz,
                oneMonsterHp = soldierData.hp,
                property = soldierData.GetAllPropertyValue(),
                notBattle = notBattleFlag == 1,

                buffGainIns = new BuffGainIns()
            };

            // Only a second enum member with the same numeric value reaches the else branch; the
            // first record is kept and the duplicate is only logged.
            if (!lData.ContainsKey(ss_type))
            {
                lData.Add(ss_type, sData);
            }
            else
            {
                Debug.LogError("职业重复  name=" + soldierData.name);
            }

        }
        return lData;
    }

    /// <summary>
    /// Returns the record with no field set when the stage's bossid is 0; otherwise copies the boss
    /// template's soldier data into a single-unit record.
    /// </summary>
    public LocalRoleInfo InitBossLocalData()
    {
        LocalRoleInfo tBossInfo = new LocalRoleInfo();

        int bossId = PlayerLevelTemplate.bossid;

        if (bossId == 0)
        {
            return tBossInfo;
        }

        GameSoldierUpgradeTemplate template = SoldierUpgradeTemplateManager.GetGameItemTemplate(bossId);
        SoldierData bossData = template.GetSoldierData();

        // The boss's skill instance is built from skill3 only; skill1 and skill2 are copied as
        // plain values.
        SkillInsInfo skillInfoTemp = new SkillInsInfo(bossData.skill3);
        tBossInfo.templateId = bossData.templateId;
        tBossInfo.instanceId = bossData.instanceId;
        tBossInfo.type = (GameConfig.RoleType)bossData.type;
        tBossInfo.clazz = bossData.clazz;
        tBossInfo.name = bossData.name;
        tBossInfo.model = bossData.model;
        tBossInfo.level = bossData.level;
        tBossInfo.Hp = bossData.hp;
        tBossInfo.MaxHp = bossData.hp;
        tBossInfo.icon = bossData.icon;
        tBossInfo.actions = bossData.actions;
        tBossInfo.skill1 = bossData.skill1;
        tBossInfo.skill2 = bossData.skill2;
        tBossInfo.skill3 = bossData.skill3;
        tBossInfo.skillIns = skillInfoTemp;
        // Bosses and heroes count as one unit, so their count fields stay at 1 and HP is not
        // scaled as it is for troops.
        tBossInfo.count = 1;
        tBossInfo.oldCount = 1;
        tBossInfo.maxcount = 1;
        tBossInfo.property = bossData.GetAllPropertyValue();
        tBossInfo.buffGainIns = new BuffGainIns();
        tBossInfo.normalAttackEffect = template.attackEffect;

        return tBossInfo;
    }

    /// <summary>
    /// Keeps the order of PlayerHeroList; InitHeroUI and UpdateHeroUI pair list index i with
    /// heroGrid child i.
    /// </summary>
    public List<LocalRoleInfo> InitHeroLocalData()
    {
        List<LocalRoleInfo> heroInfoList = new List<LocalRoleInfo>();

        for (int i = 0; i < PlayerHeroList.Count; i++)
        {
            HeroData heroData = PlayerHeroList[i];

            SkillInsInfo skillInfoTemp = new SkillInsInfo(heroData.skill3);

            LocalRoleInfo heroInfo = new LocalRoleInfo
            {
                templateId = heroData.templateId,
                instanceId = heroData.instanceId,
                type = (GameConfig.RoleType)heroData.type,
                clazz = heroData.clazz,
                name = heroData.name,
                model = heroData.model,
                level = heroData.level,
                Hp = heroData.hp,
                MaxHp = heroData.hp,
                roleModeId = heroData.roleModelId,
                icon = heroData.icon,
                stars = heroData.stars,
                quality = heroData.quality,
                skill1 = heroData.skill1,
                skill2 = heroData.skill2,
                skill3 = heroData.skill3,
                skillIns = skillInfoTemp,
                count = 1,
                oldCount = 1,
                maxcount = 1,
                property = heroData.GetAllPropertyValue(),
                buffGainIns = new BuffGainIns(),
                normalAttackEffect = heroData.attackEffect
            };
            heroInfoList.Add(heroInfo);
        }

        return heroInfoList;
    }


    /// <summary>
    /// Hides every slot first, so slots left over from an earlier, larger team stay hidden. Heroes
    /// beyond the number of child slots are skipped.
    /// </summary>
    public void InitHeroUI()
    {
        GameTools.ActiveChildren(heroGrid, false);

        for (int i = 0; i < heroInfoList.Count; i++)
        {
            Transform heroTrans = GameTools.GetChildTrans(heroGrid, i);
            if (heroTrans != null)
            {
                this.SetHeroUIInfo(heroTrans, heroInfoList[i]);
            }
        }
    }

    /// <summary>
    /// Only refreshes gray state and HP fill; icons, stars and quality are set once by
    /// SetHeroUIInfo.
    /// </summary>
    public void UpdateHeroUI()
    {
        for (int i = 0; i < heroInfoList.Count; i++)
        {
            Transform heroTrans = GameTools.GetChildTrans(heroGrid, i);
            if (heroTrans != null)
            {
                UpdateHeroUIInfo(heroTrans, heroInfoList[i]);
            }
        }
    }

    /// <summary>
    /// The fill is the HP ratio, for example Hp 300 of MaxHp 1200 gives 0.25. An icon is grayed
    /// only when Hp is exactly 0.
    /// </summary>
    public void UpdateHeroUIInfo(Transform trans, LocalRoleInfo heroInfo)
    {
        Image iconImage = trans.Find("hero_panel_1/hero_act").GetComponent<Image>();
        Image hpImageMask = trans.Find("hp_panel/Image_fill").GetComponent<Image>();
        if (heroInfo.Hp == 0)
        {
            UIManager.Instance.SetImageGray(iconImage);
        }
        else
        {
            UIManager.Instance.SetImageNormal(iconImage);
        }
        hpImageMask.fillAmount = (float)heroInfo.Hp / (float)heroInfo.MaxHp;
    }

    /// <summary>
    /// Besides the display, stores the slot's hidden skill-effect object on the hero record as
    /// HpHandEffectObj, so later code can toggle it through the record.
    /// </summary>
    public void SetHeroUIInfo(Transform trans, LocalRoleInfo heroInfo)
    {
        trans.gameObject.SetActive(true);
        Transform stars_Panel = trans.Find("ui_level_star_Panel");
        Transform level_Panel = trans.Find("ui_level_Panel");
        Image iconImage = trans.Find("hero_panel_1/hero_act").GetComponent<Image>();
        Image hpImageMask = trans.Find("hp_panel/Image_fill").GetComponent<Image>();

        SetStars(stars_Panel, heroInfo.stars);
        SetQuality(level_Panel, heroInfo.quality);
        var iconSprite = ResourcesManager.LoadIconSprite(heroInfo.icon);

        iconImage.sprite = iconSprite;
        if (heroInfo.Hp == 0)
        {
            UIManager.Instance.SetImageGray(iconImage);
        }
        else
        {
            UIManager.Instance.SetImageNormal(iconImage);
        }
        hpImageMask.fillAmount = (float)heroInfo.Hp / (float)heroInfo.MaxHp;

        // Starts inactive so no effect shows until something switches it on through
        // heroInfo.HpHandEffectObj.
        GameObject hpChangeEffect = trans.Find("ui_fight_effect_skill_hero").gameObject;
        hpChangeEffect.SetActive(false);
        heroInfo.HpHandEffectObj = hpChangeEffect;
    }

    //设置战斗边框显示
    public void SetFightMarkUIState(int soliderType, bool bSelf = false, bool bEnemy = false)
    {
        for (int i = 0; i < ArmyGrid.childCount; i++)
        {
			Transform soliderTrans = GameTools.GetChildTrans (ArmyGrid, i);
			if (soliderTrans != null) {
				if (i == soliderType) {
					soliderTrans.Find ("enemy_panel/fight").gameObject.SetActive (bEnemy);
					soliderTrans.Find ("my_panel/fight").gameObject.SetActive (bSelf);
				} else {
					soliderTrans.Find ("enemy_panel/fight").gameObject.SetActive (false);
					soliderTrans.Find ("my_panel/fight").gameObject.SetActive (false);
				}
			}
        }
    }

    /// <summary>
    /// Each row is fetched by the type's int value and made visible. A missing enemy record hides
    /// only enemy_panel/info, while a missing own record hides the whole my_panel.
    /// </summary>
    public void UpdateArmyUI()
    {
        foreach (GameConfig.SoldierType type in System.Enum.GetValues(typeof(GameConfig.SoldierType)))
        {
            int ss_type = (int)type;
            Transform soliderTrans = GameTools.GetChildTrans(ArmyGrid, ss_type);
            soliderTrans.gameObject.SetActive(true);

            //敌方部队	
            ArmyInfoData eSolider;
            if (EenemyArmyDic.TryGetValue(ss_type, out eSolider))
            {
                soliderTrans.Find("enemy_panel/info").gameObject.SetActive(true);
                SetArmyUIInfo(soliderTrans.Find("enemy_panel/info"), eSolider);
            }
            else
            {
                soliderTrans.Find("enemy_panel/info").gameObject.SetActive(false);
            }

            //自己部队
            ArmyInfoData solider;
            if (SelfArmyDic.TryGetValue(ss_type, out solider))
            {
                soliderTrans.Find("my_panel/info").gameObject.SetActive(true);
                SetArmyUIInfo(soliderTrans.Find("my_panel/info"), solider);
            }
            else
            {
                soliderTrans.Find("my_panel").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the panel for an empty template or a type not in battle; otherwise binds the panel's
    /// SoliderHpTweenScr and buff grid onto the record, so later HP and buff updates reach this
    /// row.
    /// </summary>
    public void SetArmyUIInfo(Transform trans, ArmyInfoData solider)
    {
        if(solider.templateId == 0 || solider.notBattle)
        {
            trans.gameObject.SetActive(false);
            return;
        }

        trans.gameObject.SetActive(true);

        Text nameText = trans.Find("name_text").GetComponent<Text>();
        Text lvText = trans.Find("lv_text").GetComponent<Text>();
        Image iconImage = trans.Find("troops_act").GetComponent<Image>();

        nameText.text = solider.name;

        SoliderHpTweenScr hpScr = trans.Find("hp_panel").GetComponent<SoliderHpTweenScr>();
        hpScr.SetDelf(iconImage);
        solider.hpScr = hpScr;

        // Monsters and bosses show no level text; other types use the tuitu_xlevel format.
        if (solider.type == GameConfig.RoleType.Boss || solider.type == GameConfig.RoleType.Monster)
        {
            lvText.text = "";
        }
        else
        {
            lvText.text = string.Format(TextConstant.tuitu_xlevel, solider.level);
        }

        var iconSprite = ResourcesManager.LoadIconSprite(solider.icon);
        iconImage.sprite = iconSprite;

        solider.buffGrid = trans.Find("grid_buff");
    }

    /// <summary>
    /// Only records bound to a panel by SetArmyUIInfo have hpScr set, so hidden or not-in-battle
    /// types are skipped here.
    /// </summary>
    public void InitAllSoliderHp()
    {
        foreach (ArmyInfoData enemy in EenemyArmyDic.Values)
        {
            if (enemy.hpScr != null)
            {
                enemy.hpScr.InitHp(enemy.Hp);
            }
        }
        foreach (ArmyInfoData solider in SelfArmyDic.Values)
        {
            if (solider.hpScr != null)
            {
                solider.hpScr.InitHp(solider.Hp);
            }
        }
    }

    /// <summary>
    /// Shows HP as text like "450/ 900" with fill 0.5. Without a boss it loads the no-boss sprite,
    /// hides the number, fills the bar fully and grays the mask.
    /// </summary>
    public void UpdateBossUI()
    {
        if (BossInfo.templateId == 0)
        {
            Sprite nobossSprite = Resources.Load<Sprite>(GameConfig.UIPath + "ui_fight/" + NoBossIcon);
            BossIconImage.sprite = nobossSprite;
            BossHpNum.gameObject.SetActive(false);
            BossHpImage.fillAmount = 1;
            UIManager.Instance.SetImageGray(BossHpImageMask);
            return;
        }
        var iconSprite = ResourcesManager.LoadIconSprite(BossInfo.icon);
        BossIconImage.sprite = iconSprite;
        BossHpNum.gameObject.SetActive(true);
        UIManager.Instance.SetImageNormal(BossHpImageMask);
        BossHpImage.fillAmount = (float)BossInfo.Hp / (float)BossInfo.MaxHp;
        BossHpNum.GetComponent<Text>().text = BossInfo.Hp + "/ " + BossInfo.MaxHp;
    }

    public void UpdateAttackPowerUI(float selfAttackPower, float enemyAttackPower)
    {
        // The slider shows the own share of total attack power: 300 own and 100 enemy gives 0.75.
        attackPowerSlider.value = selfAttackPower / (selfAttackPower + enemyAttackPower);
    }

    public void EndQuit()
    {
        // When the last map-copy level's lockState is 2, shows the all-stages-complete hint before
        // closing.
        if (GameMain.player.mapcopylevels[GameMain.player.mapcopylevels.Count - 1].lockState == 2)
        {
            UI_hint_common.Instance.Show2(TextConstant.allmapcopycomplete, null,null,null);
        }
        AudioManager.StopPlayAudioBackGround();
        // Stopping coroutines here cancels any delayed actions queued by TimeStart that have not
        // fired yet.
        this.StopAllCoroutines();
        UIManager.Instance.CloseUI(UINAME);

        UI_map.Instance.ResetFunc();
        // Restores the scene UI that was hidden during battle, before the combat scene itself is
        // closed.
        UIManager.Instance.SetBattleNeedHideUI(true);   //战斗完毕的时候需要刷新场景中隐藏ui
        CombatSceneManager.Instance.CloseBatScene();
    }

    public void StopQuit()
    {
        // Ignored while the guide runs; otherwise opens a confirmation dialog whose confirm
        // callback is EndQuit.
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        { return; }


        string strRect = TextConstant.StopFightStr;

        UI_build_hh_submenu_warm.Instance.Init(EndQuit, null, TextConstant.tuitu_hinttitle, strRect);
    }

    /// <summary>
    /// The shortcut buttons first end the battle through EndQuit, then close the map and open the
    /// matching building window with its data.
    /// </summary>
    public void OnClickGo_TieJiangBtn()
    {
        EndQuit();
        UIManager.Instance.CloseUI("UI_map");
        UIManager.Instance.OpenUI("UI_build_smithy");
        UI_build_smithy.Instance.Init(GameDataManager.GetTiejiangpu());
    }

    public void SetButtonSate(bool state)
    {
        panel_Buttons.SetActive(state);
    }

    public void OnClickGo_BingYingBtn()
    {
        EndQuit();
        UIManager.Instance.CloseUI("UI_map");
        UIManager.Instance.OpenUI("UI_build_barracks");
        UI_build_barracks.Instance.Init(GameDataManager.GetJunying());
    }

    public void OnClickGo_JiuGuanBtn()
    {
        EndQuit();
        UIManager.Instance.CloseUI("UI_map");
        UIManager.Instance.OpenUI("UI_build_tavern");
        UI_build_tavern.Instance.Init(GameDataManager.GetJiuguan());
    }

    /// <summary>
    /// Toggles the item's fourth child (index 3), so the item's layout must keep the effect at that
    /// position.
    /// </summary>
    public void SetHeroEffect(GameObject item, bool show)
    {
        item.transform.GetChild(3).gameObject.SetActive(show);
    }

    #region 协程UI异步逻辑
    /// <summary>
    /// Runs the action after the given number of seconds on this component's coroutine runner.
    /// EndQuit's StopAllCoroutines, or disabling this object, drops it before it fires.
    /// </summary>
    public void TimeStart(float time, System.Action action = null)
    {
        StartCoroutine(ITimeAction(time, action));
    }

    /// <summary>
    /// A null action just waits and ends; the action is invoked once, after WaitForSeconds, which
    /// uses scaled game time.
    /// </summary>
    public IEnumerator ITimeAction(float time, System.Action action = null)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
        {
            action ();
        }
    }
    #endregion
}
