/*
 * Shows one quest: its name, one row per step cloned from a template object, and a main reward
 * button. `Init` fetches the quest by id from `QuestionManager`, builds any missing rows and
 * styles every row and the main button from the stored states. A row click pays a `canGet` step,
 * opens the screen where a `Nor` step can be done, or shows a hint. The main button checks bag
 * room before paying the whole quest. `Modify` and the click handlers rely on `Init` having set
 * `quest` and built the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class QuestUIItemMain : MonoBehaviour {

    public QuestionInstance quest;

    public Text questName_Main;
    public Text awarded;
    public Button[] rewardBtns_Main;
    public Button btnGetMain;
    

    public GameObject childQuestItem;

    public Transform childQuestGrid;

    /// <summary>
    /// Rows built so far, indexed like `quest.questConditions`. The list only grows, and rows
    /// beyond the current quest's steps are hidden rather than destroyed.
    /// </summary>
    List<GameObject> childQuestItems = new List<GameObject>();

    List<Button> btnsChildGetReward = new List<Button>();


    public GameObject AwardPanel;

    /// <summary>
    /// Hides the panel until `Init` shows it, and hides the template row so only its clones appear.
    /// </summary>
    void Start()
    {
        AwardPanel.SetActive(false);
        childQuestItem.SetActive(false);
        btnGetMain.onClick.AddListener(ClickGetReward);
        for(int i=0;i< rewardBtns_Main.Length; i++)
        {
            Button btn = rewardBtns_Main[i];
            // Copying `i` gives each lambda its own value. The lambdas capturing the loop variable
            // `i` itself would all see its final value, `rewardBtns_Main.Length`.
            int index = i;
            btn.onClick.AddListener(() => { ClickRewardItem(index, btn.gameObject); });
        }  
    }

    public void Init(QuestEventArgs e)
    {
        this.quest = MonoSingletion<QuestionManager>.Instance.dictionary[e.questID];

        GameQuestTemplate template = GameQuestTemplateManager.GetGameQuestTemplate(quest.questId);
        questName_Main.text = template.name;

        int qc = quest.questConditions.Count;
        // `ci` is the grid's child count minus one, and only the shortfall is cloned. With 3 grid
        // children and 4 steps, `ci` is 2, so 2 rows are added with buttons named `btnMain2` and
        // `btnMain3`.
        int ci = childQuestGrid.childCount - 1;
        if (qc > ci)
        {
            for (int i = 0; i < qc - ci; i++)
            {
                GameObject child = Instantiate(childQuestItem, childQuestGrid);
                child.SetActive(true);
                child.transform.localScale = Vector3.one;

                // Child 4 of a row is its button. The button's child 0 is the go-to label, child 1
                // the get label and child 2 the hint or done label, as `SetChildItemState` uses
                // them.
                Transform btnTran = child.transform.GetChild(4);

                Button btn = btnTran.GetComponent<Button>();

                // Declared inside the loop, so each button's lambda keeps its own step index.
                int childIndex = ci + i;
                btn.gameObject.name = "btnMain" + childIndex;

                Text text1 = btnTran.GetChild(0).GetComponent<Text>();

                text1.text = TextConstant.taskui_btnstate_goto;

                btn.onClick.AddListener(() => { ClickGetChildReward(childIndex, btn.gameObject); });
                if (!btnsChildGetReward.Contains(btn)) {
                    btnsChildGetReward.Add(btn);
                }
                childQuestItems.Add(child);
            }
        }


        // Rows past the step count are hidden. Every shown row gets its text refilled and its
        // button restyled, so a reused row carries nothing from an earlier quest.
        for (int i = 0; i < childQuestItems.Count; i++)
        {
            childQuestItems[i].SetActive(i < quest.questConditions.Count);

            if (i < quest.questConditions.Count)
            {
                QuestCondition qc1 = quest.questConditions[i];
                SetChildQuest(childQuestItems[i], qc1, i);
                // `FinishChild` passes only the index on; `SetChildItemState` reads the state from
                // the condition itself.
                FinishChild(i, qc1.isFinish);
            }
        }


        AwardPanel.SetActive(true);
        Finish(quest.isFinish);

    }

    public void SetChildQuest(GameObject childQuestItem, QuestCondition qc,int childindex)
    {
        // Child 0 of a row is the step name; child 1 the progress text, as Modify writes it.
        childQuestItem.transform.GetChild(0).GetComponent<Text>().text = qc.name;
        childQuestItem.transform.GetChild(1).GetComponent<Text>().text = string.Format("({0}/{1})", qc.GetNowAmount(), qc.GetTargetAmount());
    }


    public void ClickChildRewardItem(int childIndex, GameObject btn)
    {
    }

    public void ClickRewardItem(int index, GameObject btn)
    {
    }
    /// <summary>
    /// Rewrites the progress text of every step from the conditions' current amounts. This needs at
    /// least as many rows as conditions, which `Init` ensures.
    /// </summary>
    public void Modify(int id, int amount)
    {
        for (int i = 0; i < quest.questConditions.Count; i++)
        {
            QuestCondition qc = quest.questConditions[i];
            childQuestItems[i].transform.GetChild(1).GetComponent<Text>().text = string.Format("({0}/{1})", qc.GetNowAmount(), qc.GetTargetAmount());
        }

    }
    public void FinishChild(int childIndex,int isFinish)
    {
        SetChildItemState(childIndex);
    }
    /// <summary>
    /// The main button is always shown, and is styled normal only in `canGet`; every other state,
    /// `Geted` included, is grayed.
    /// </summary>
    public void Finish(int isFinish)
    {
        btnGetMain.gameObject.SetActive(true);
        Text txtLabel =  btnGetMain.transform.GetChild(0).GetComponent<Text>();
        if ((int)QuestConstant.QuestState.canGet == isFinish)
        {
            UIManager.Instance.SetImageNormal(btnGetMain.image);
            UIManager.Instance.SetTextNormal(txtLabel);
        }
        else
        {
            UIManager.Instance.SetImageGray(btnGetMain.image);
            UIManager.Instance.SetTextGray(txtLabel);
        }
    }

    /// <summary>
    /// `Nor` shows a hint and `Geted` does nothing. Any other state goes on to the bag check and
    /// then pays out.
    /// </summary>
    public void ClickGetReward()
    {
        if (quest.isFinish == (int)QuestConstant.QuestState.Nor)
        {
            UIManager.Instance.ShowRemind(TextConstant.NotFinishHint);
            return;
        }
        if (quest.isFinish == (int)QuestConstant.QuestState.Geted) {
            return;
        }

        {
            // Collects only rewards that need bag room: ids 270 and 269 and items of `itemType` 10
            // are skipped. Rewards of 270 x50 and an item A of type 3 x2 yield a list holding only
            // A x2.
            List<OnhookGrid> grids = new List<OnhookGrid>();

            QuestionInstance thisFinishQuest = quest;

            for (int i = 0; i < thisFinishQuest.questRewards.Count; i++)
            {
                int id = thisFinishQuest.questRewards[i].id;
                int amount = thisFinishQuest.questRewards[i].amount;
                GameItemTemplate template = ItemTemplateManager.GetGameItemTemplate(id);
                if (id == 270 || id == 269 || template.itemType == 10) {
                    continue;
                }
                if (template.itemType != 10)
                {
                    OnhookGrid og = new OnhookGrid();
                    og.itemId = id;
                    og.count = amount;
                    grids.Add(og);
                }

            }

            // When `CheckBagIsFull` returns false, the full-bag hint is shown and nothing is paid
            // or saved.
            if (GameMain.player.bag.CheckBagIsFull(grids) == false)
            {
                UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
                return;
            }


        }



        // The button is hidden and the state set to `Geted` before `Reward` runs, so a second
        // click returns at the `Geted` check. The save then stores the new state.
        btnGetMain.gameObject.SetActive(false);
        quest.isFinish = (int)QuestConstant.QuestState.Geted;
        this.quest.Reward();

		GameDataManager.SavePlayerData ();

    
    }

    /// <summary>
    /// The checks run in order: a missing condition, a locked step, an already paid step, then an
    /// unfinished step that either jumps to a screen or shows a hint. Only `canGet` reaches the
    /// payout.
    /// </summary>
    public void ClickGetChildReward(int childIndex, GameObject btn)
    {
        QuestCondition qc = this.quest.questConditions[childIndex];
        if (qc == null)
        {
            return;
        }
        if (qc.isFinish == (int)QuestConstant.QuestState.UnAccept)
        {
            // `preChildIndex` is zero-based, so the hint shows it plus one: `preChildIndex` 0 is
            // shown as step 1.
            UIManager.Instance.ShowRemind(string.Format(TextConstant.QuestNeedFinishPreQuestHint, qc.preChildIndex+1));
            return;
        }
        if (qc.isFinish == (int)QuestConstant.QuestState.Geted) {
            return;
        }
        if (qc.isFinish == (int)QuestConstant.QuestState.Nor)
        {
            GameQuestTemplate template = GameQuestTemplateManager.GetGameQuestTemplate(this.quest.questId);
            int trigger = template.triggers[childIndex];
            int param = template.childQuestParams[childIndex];
            if (CanGoToUI(trigger) || CanGotoUISingleStructure(trigger, param))
            {
                this.ProcessChildGotoUI(childIndex);
                return;
            }
            else
            {
                UIManager.Instance.ShowRemind(TextConstant.NotFinishHint);
                return;
            }
        }


        // The step is marked `Geted` and its row redrawn before `RewardChild` runs, so its button
        // turns into the done label at once.
        qc.isFinish = (int)QuestConstant.QuestState.Geted;
        SetChildItemState(childIndex);
        this.quest.RewardChild(childIndex);
    }

    /// <summary>
    /// Same trigger set as `QuestCondition.CanGoToUI`, but it takes the raw trigger id from the
    /// template instead of looking it up.
    /// </summary>
    bool CanGoToUI(int triggerId)
    {
        GameConfig.QuestTrigger trigger = (GameConfig.QuestTrigger)triggerId;
        return trigger == GameConfig.QuestTrigger.CreateStructure
            || trigger == GameConfig.QuestTrigger.MakeWeapon
            || trigger == GameConfig.QuestTrigger.HaveWeaponCount
            || trigger == GameConfig.QuestTrigger.MakeArmor
            || trigger == GameConfig.QuestTrigger.MakeHat
            || trigger == GameConfig.QuestTrigger.MakeShoes
            || trigger == GameConfig.QuestTrigger.WearEquip
            || trigger == GameConfig.QuestTrigger.GetHeroCount
            || trigger == GameConfig.QuestTrigger.HaveHeroCount_Quality
            || trigger == GameConfig.QuestTrigger.HaveHeroCount_Stars
            || (int)trigger == 0
            || trigger == GameConfig.QuestTrigger.DrillSoldierCount
            || trigger == GameConfig.QuestTrigger.DrillCount
            ||trigger==GameConfig.QuestTrigger.BankGetCount
            || trigger == GameConfig.QuestTrigger.BankGetGoldCoin
            || trigger == GameConfig.QuestTrigger.TechStudiedCount;
    }

    bool CanGotoUISingleStructure(int triggerId, int param)
    {
        return (triggerId == (int)GameConfig.QuestTrigger.StructureUpgrade)
            && (param == 13 || param == 14 || param == 11 || param == 16 || param == 26 || param == 15);
    }

    /// <summary>
    /// Opens the screen that matches the step's trigger, using the step's template parameter where
    /// one is needed. For `CreateStructure` the parameter is a structure small type, mapped to its
    /// category in the building list. For `StructureUpgrade` it is one of the six values, and any
    /// other value does nothing. For map triggers it is a level id, whose chapter is opened.
    /// Trigger 0 opens the hero menu, as `WearEquip` does.
    /// </summary>
    void ProcessChildGotoUI(int childIndex)
    {
        GameQuestTemplate template = GameQuestTemplateManager.GetGameQuestTemplate(this.quest.questId);
        if (template == null)
        {
            return;
        }
        GameConfig.QuestTrigger trigger = (GameConfig.QuestTrigger)template.triggers[childIndex];
        if (trigger == GameConfig.QuestTrigger.CreateStructure)
        {
            UI_MainMenu_Bottom.Instance.Click_Building();
            int structureTypeSmallType = template.childQuestParams[childIndex];
            int type = UI_BuildingList.Instance.GetTypeById(structureTypeSmallType);
            UI_BuildingList.Instance.ChooseTypeForQuestUI(type);
        }
        else if (trigger == GameConfig.QuestTrigger.StructureUpgrade)
        {
            int param = template.childQuestParams[childIndex];
            if (param == 13 || param == 14 || param == 11 || param == 16 || param == 26 || param == 15)
            {
                Structure s = GameDataManager.GetStructureBySmallType(param);
                UIManager.Instance.OpenUI("UI_build_hh_update");
                UI_build_hh_update.Instance.Init(s.structureData);
            }
        }
        else if (trigger == GameConfig.QuestTrigger.MakeWeapon || trigger == GameConfig.QuestTrigger.HaveWeaponCount
              || trigger == GameConfig.QuestTrigger.MakeArmor || trigger == GameConfig.QuestTrigger.MakeHat || trigger == GameConfig.QuestTrigger.MakeShoes)
        {
            UIManager.Instance.OpenUI("UI_build_smithy");
            UI_build_smithy.Instance.Init((Structure)GameDataManager.GetTiejiangpu());
        }
        else if (trigger == GameConfig.QuestTrigger.WearEquip)
        {
            UIManager.Instance.OpenUI("UI_hero_mainmenu");
        }
        else if (trigger == GameConfig.QuestTrigger.MapcopyFightSucc || trigger == GameConfig.QuestTrigger.StartOnhook)
        {
            UIManager.Instance.OpenUI("UI_map");
            int ChapterNumber = MapcopyLevelTemplateManager.GetMapcopyLevelTemplate(template.childQuestParams[childIndex]).ChapterNumber;
            UI_map.Instance.OpenLevels(ChapterNumber);
        }
        else if (trigger == GameConfig.QuestTrigger.GetHeroCount
           || trigger == GameConfig.QuestTrigger.HaveHeroCount_Quality
           || trigger == GameConfig.QuestTrigger.HaveHeroCount_Stars)
        {
            UIManager.Instance.OpenUI("UI_build_tavern");
            UI_build_tavern.Instance.Init(GameDataManager.GetJiuguan());
        }
        else if (trigger == GameConfig.QuestTrigger.DrillSoldierCount || trigger == GameConfig.QuestTrigger.DrillCount)
        {
            UIManager.Instance.OpenUI("UI_build_barracks");
            UI_build_barracks.Instance.Init(GameDataManager.GetJunying());
        }
        else if (trigger == GameConfig.QuestTrigger.BankGetCount || trigger == GameConfig.QuestTrigger.BankGetGoldCoin )
        {
            UIManager.Instance.OpenUI("UI_build_bank");
            UI_build_bank.Instance.Init(GameDataManager.GetBank());
        }
        else if (trigger == GameConfig.QuestTrigger.TechStudiedCount)
        {
            UIManager.Instance.OpenUI("UI_build_TechCenter");
            UI_build_TechCenter.Instance.Init(GameDataManager.GetTechCenter());
        }
        else if ((int)trigger == 0)
        {
            UIManager.Instance.OpenUI("UI_hero_mainmenu");
        }
    }

    /// <summary>
    /// Styles a row's button from the step state and whether the step has a screen to jump to. The
    /// image is normal for `canGet` and for a `Nor` step with a screen, and gray for a `Nor` step
    /// without one. Of the three labels, exactly one is made visible: go-to, get or hint/done.
    /// </summary>
    void SetChildItemState(int childIndex)
    {
        QuestCondition childCondition = this.quest.questConditions[childIndex];
        Transform tran = this.childQuestItems[childIndex].transform.GetChild(4);

        Image img = tran.GetComponent<Image>();
        GameQuestTemplate template = GameQuestTemplateManager.GetGameQuestTemplate(this.quest.questId);
        int trigger = template.triggers[childIndex];
        int param = template.childQuestParams[childIndex];
        bool canGoToUI = CanGoToUI(trigger) || CanGotoUISingleStructure(trigger, param);
        if (img)
        {
            if (childCondition.isFinish != (int)QuestConstant.QuestState.UnAccept)
            {
                if (childCondition.isFinish == (int)QuestConstant.QuestState.Nor)
                {
                    if (canGoToUI)
                    {
                        UIManager.Instance.SetImageNormal(img);
                    }
                    else
                    {
                        UIManager.Instance.SetImageGray(img);
                    }
                }
                else if (childCondition.isFinish == (int)QuestConstant.QuestState.canGet)
                {
                    UIManager.Instance.SetImageNormal(img);
                }
            }
            // The image is hidden for `Geted` and `UnAccept`, so those states show only a label.
            img.enabled = childCondition.isFinish != (int)QuestConstant.QuestState.Geted && childCondition.isFinish != (int)QuestConstant.QuestState.UnAccept;
        }

        Text txt = tran.GetChild(0).GetComponent<Text>();
        Text txt1 = tran.GetChild(1).GetComponent<Text>();
        Text txt2 = tran.GetChild(2).GetComponent<Text>();
        // A locked step shows the need-finish hint with the one-based prerequisite number. The
        // go-to text is restored for when the step unlocks.
        if (childCondition.isFinish == (int)QuestConstant.QuestState.UnAccept)
        {
            txt2.text = string.Format(TextConstant.taskui_needfinishlabel, childCondition.preChildIndex+1);
            txt1.gameObject.SetActive(false);
            txt.gameObject.SetActive(false);
            txt2.gameObject.SetActive(true);
            txt.text = TextConstant.taskui_btnstate_goto;
        }
        else if (childCondition.isFinish == (int)QuestConstant.QuestState.Nor)
        {
            if (canGoToUI)
            {
                UIManager.Instance.SetTextNormal(txt);
                UIManager.Instance.SetTextNormal(txt1);
                txt.gameObject.SetActive(true);
                txt1.gameObject.SetActive(false);
                txt2.gameObject.SetActive(false);
            }
            else
            {
                // A `Nor` step with no screen to jump to shows a grayed get label instead of the
                // go-to label.
                txt1.text = TextConstant.taskui_btnstate_get;
                UIManager.Instance.SetTextGray(txt1);
                UIManager.Instance.SetTextGray(txt);
                txt.gameObject.SetActive(false);
                txt1.gameObject.SetActive(true);
                txt2.gameObject.SetActive(false);
            }
        }
        else if (childCondition.isFinish == (int)QuestConstant.QuestState.canGet)
        {
            UIManager.Instance.SetTextNormal(txt);
            UIManager.Instance.SetTextNormal(txt1);
            txt.gameObject.SetActive(false);
            txt1.text = TextConstant.taskui_btnstate_get;
            txt1.gameObject.SetActive(true);
            txt2.gameObject.SetActive(false);
        }
        else if (childCondition.isFinish == (int)QuestConstant.QuestState.Geted)
        {
            txt2.text = TextConstant.taskui_btnstate_geted;
            UIManager.Instance.SetTextNormal(txt);
            UIManager.Instance.SetTextNormal(txt1);
            txt.gameObject.SetActive(false);
            txt1.gameObject.SetActive(false);
            txt2.gameObject.SetActive(true);
        }
    }
}
