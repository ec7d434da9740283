/*
 * Drives a quest panel that shows up to three child conditions of one quest, each with a head
 * icon, a progress row, a claim button and a detail panel. Init fills every row from the quest's
 * conditions through SetTaskInfo and SetHeadState, and can start a reveal sequence. That sequence
 * is a small state machine: SetState acts on QuestAnimationState, a DOTween slide callback
 * advances it after each head moves in, and Update polls the panel animators to move from show to
 * hide to the next head. Claiming a reward checks the condition state and bag space, marks the
 * child claimed, refreshes its row and then hands off to the quest instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class task_main_button : UIBase
{
    public const string UINAME = "task_main_button";    
    public static task_main_button Instance;
    /// <summary>
    /// Row background sprites chosen by GetBtnBacSprite: element 0 for state 1, element 1 for state
    /// 2, element 2 for any other value.
    /// </summary>
    public Sprite[] mainBtnSprites;
    /// <summary>
    /// Child rows indexed by condition index; SetTaskInfo takes the row from this array using
    /// qc.index.
    /// </summary>
    public GameObject[] Tasks;
    /// <summary>
    /// Detail panels, one per child; ShowChildOverviewContent and ShowQuestPanel keep at most one
    /// of them active.
    /// </summary>
    public GameObject[] TasksOverview;
    /// <summary>
    /// Reward preview panels, one per child, shown only while ShowRewardsPanel has one open.
    /// </summary>
    public GameObject[] Panel_Rewards;
    public GameObject backMask;
    /// <summary>
    /// Claim button animators per child; each one's second child holds the Button that SetTaskInfo
    /// wires to Click_GetReward.
    /// </summary>
    public Animator[] getBtnsAnimators;
    public Button[] Btns_ShowRewards;
    /// <summary>
    /// Detail panel animators per child; UpdateQuestState polls their normalized time to step the
    /// state machine.
    /// </summary>
    public Animator[] animators_questPanel;
    /// <summary>
    /// Head objects per child, hidden while openFirst is set and slid into view by PlayHeadAnim.
    /// </summary>
    public GameObject[] headObjs;
    /// <summary>
    /// Quest currently shown; every handler reads its conditions, so Init must run before any click
    /// or state change.
    /// </summary>
    private QuestionInstance ins;

    //******animation
    private string btnget_animatorname_normal = "get_btn_normal";
    /// <summary>
    /// Clip names passed to CrossFade; they must match state names in the Animator controllers.
    /// </summary>
    private string btnget_animatorname_appear = "get_btn_appear";
    private string btnget_animatorname_goback = "get_btn_back";
    //childquest animation
    private string anim_showchildquestpanel_unfinished = "task_bg_appear";
    private string anim_showchildquestpanel_finished = "complete_appear";
    private string anim_hidechildquestpanel_finished = "task_bg_disappear";

    /// <summary>
    /// Log labels indexed by state number, used only in the SetState debug output.
    /// </summary>
    private string[] statenames = new string[]{"无状态", "显示头像1动画", "显示头像2动画", "显示头像3动画",
                                                                "显示任务详情1动画", "隐藏任务详情1动画", "显示任务详情2动画", "隐藏任务详情2动画",
                                                                "显示任务详情3动画", "隐藏任务详情3动画"};
    /// <summary>
    /// Current step of the reveal sequence; SetState writes it and both the slide callback and
    /// Update branch on it.
    /// </summary>
    private int QuestAnimationState;
    /// <summary>
    /// While true, SetTaskInfo and SetHeadState hide the claim buttons and heads so the reveal
    /// sequence can bring them in.
    /// </summary>
    public bool openFirst = true;//控制第一次加载的时候不要播任务动画

    /// <summary>
    /// State numbers: 1 to 3 slide in a head, and each child n (0 to 2) uses 4 + 2n to show its
    /// detail panel and 5 + 2n to hide it.
    /// </summary>
    private const int STATE_SHOWHAED1 = 1;
    private const int STATE_SHOWHAED2 = 2;
    private const int STATE_SHOWHAED3 = 3;
    private const int STATE_SHOW_CHILDPANEL_1 = 4;
    private const int STATE_HIDE_CHILDPANEL_1 = 5;
    private const int STATE_SHOW_CHILDPANEL_2 = 6;
    private const int STATE_HIDE_CHILDPANEL_2 = 7;
    private const int STATE_SHOW_CHILDPANEL_3 = 8;
    private const int STATE_HIDE_CHILDPANEL_3 = 9;


    /// <summary>
    /// Only the first instance is kept as Instance; a later one leaves the existing reference
    /// untouched.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    /// <summary>
    /// Resets every claim button to its normal clip and hides all reward and detail panels before
    /// the first Init fills them.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < getBtnsAnimators.Length; i++)
        {
            getBtnsAnimators[i].CrossFade(btnget_animatorname_normal, 0, 0);
        }
        for (int i = 0; i < Panel_Rewards.Length; i++)
        {
            Panel_Rewards[i].SetActive(false);
        }
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            TasksOverview[i].SetActive(false);
        }


        // The close button ends a detail view by hiding the mask and the open panel.
        btnClose_Back.onClick.AddListener(this.Click_CloseOverviewPanel);
    }

    /// <summary>
    /// Sets openFirst first so the rows are built with heads and claim buttons hidden, ready to be
    /// revealed by the animation.
    /// </summary>
    public void InitNextQuest(QuestionInstance questIns, bool autoPlayAnim = false)
    {
        // Init clears this flag again on its way out, so the hiding applies only during this
        // rebuild.
        openFirst = true;
        Init(questIns, autoPlayAnim);
    }
    /// <summary>
    /// Rebuilds every row from questIns; rows beyond the condition count are switched off, and with
    /// autoPlayAnim the reveal starts at head 1.
    /// </summary>
    public void Init(QuestionInstance questIns, bool autoPlayAnim = false)
    {
        // Stored before the loop because SetTaskInfo reads ins to look up prerequisite conditions
        // and the quest template.
        ins = questIns;
        List<QuestCondition> conditions = questIns.questConditions;
        int size = conditions.Count;
        // Loops over the row objects, not the conditions, so a quest with two conditions leaves
        // row 2 inactive.
        for (int i = 0; i < Tasks.Length; i++)
        {
            Tasks[i].SetActive(i < size ? true : false);
            if (i < size)
            {
                SetTaskInfo(conditions[i]);
            }
        }
        // The sequence starts only after all rows are filled, because PlayHeadAnim and
        // ShowQuestPanel read the state those rows were given.
        if (autoPlayAnim)
        {
            SetState(STATE_SHOWHAED1);
        }
        // Later refreshes, such as from a claim or a progress update, show claim buttons directly
        // instead of hiding them.
        openFirst = false;
    }

    /// <summary>
    /// Works out whether the row may be visible from its prerequisite chain, then fills head,
    /// new-marker, claim buttons, name, icons, progress text and finish marker.
    /// </summary>
    public void SetTaskInfo(QuestCondition qc)
    {
        // Captured in a local so the click lambdas below keep this child's index rather than
        // reading qc later.
        int childQuestIndex = qc.index;
        GameObject QuestPanel = Tasks[childQuestIndex];
        bool canshow = false;
        // Only looked up for children after the first; for child 0 with a prerequisite, preQC
        // stays null and the row cannot show.
        QuestCondition preQC = null;
        if (qc.index > 0 && qc.preChildIndex > -1)
        {
            preQC = ins.questConditions[qc.preChildIndex];
        }

        // Children 0 and 1 show with no prerequisite (-1) or once their prerequisite has been
        // claimed.
        if (qc.index == 0 || qc.index == 1)
        {
            if (qc.preChildIndex == -1)
            {
                canshow = true;
            }
            else if (qc.index > 0 && qc.preChildIndex > -1 && preQC != null && preQC.isGotReward())
            {
                canshow = true;
            }
        }
        else if (qc.index == 2)
        {
            // Child 2 checks the whole chain: with prerequisite 1 it needs child 1 claimed, and
            // child 0 claimed too when child 1 itself depends on child 0. Example: child 1 depends
            // on 0, child 0 claimed, child 1 not yet, so child 2 stays hidden.
            QuestCondition childquest1 = ins.questConditions[0];
            QuestCondition childquest2 = ins.questConditions[1];
            if (qc.preChildIndex == 1)
            {
                if (childquest2.preChildIndex == -1)
                {
                    if (childquest2.isGotReward())
                    {
                        canshow = true;
                    }
                }
                else if (childquest2.preChildIndex == 0 && childquest1.isGotReward() && childquest2.isGotReward())
                {
                    canshow = true;
                }
            }
            else if (qc.preChildIndex == 0)
            {
                if (childquest1.isGotReward())
                {
                    canshow = true;
                }
            }
            else if (qc.preChildIndex == -1)
            {
                canshow = true;
            }
        }

        Debug.Log(">>>>>>>>>>>>>>>>>>>>ChildIndex=" + qc.index + " rewarded= " + (!qc.isGotReward()) + "  canshow = " + canshow);

        // A claimed child is hidden even when its prerequisites allow showing it.
        QuestPanel.SetActive(!qc.isGotReward() && canshow);

        // Template for the whole quest; its per-child arrays are indexed by childQuestIndex below.
        GameQuestTemplate questData = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);
        SetHeadState(qc);
        // The marker under child 2 / child 3 of the row is on only for a new quest that is still
        // unfinished; ClickChildHead clears the new flag.
        QuestPanel.transform.GetChild(2).GetChild(3).gameObject.SetActive(qc.isNewQuest() && qc.isUnFinished());
        // Listeners are removed before adding because SetTaskInfo runs on every refresh and would
        // otherwise stack duplicate claim calls.
        getBtnsAnimators[childQuestIndex].transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
        getBtnsAnimators[childQuestIndex].transform.GetChild(1).GetComponent<Button>().onClick.AddListener(()=>
        {
            Click_GetReward(childQuestIndex);
        });        
        // When openFirst is set the claim button is hidden; CheckGetBtnState reveals it later in
        // the sequence.
        if (openFirst)
        {
            getBtnsAnimators[childQuestIndex].gameObject.SetActive(false);
        }
        else
        {
            // Finished children play the appear clip and all others stay on the normal clip.
            string btnAnimatorName = btnget_animatorname_normal;
            if (qc.isFinished())
            {
                btnAnimatorName = btnget_animatorname_appear;
            }
            else
            {
                btnAnimatorName = btnget_animatorname_normal;
            }
            getBtnsAnimators[childQuestIndex].CrossFade(btnAnimatorName, 0, 0);
        }

        // Two name labels hold the same text; the first is visible when finished and the second
        // otherwise.
        Text childnametext1 = QuestPanel.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>();
        Text childnametext2 = QuestPanel.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Text>();
        childnametext1.gameObject.SetActive(qc.isFinished());
        childnametext2.gameObject.SetActive(!qc.isFinished());
        childnametext1.text = qc.name;
        childnametext2.text = qc.name;

        #region 显示图标和数量
        //显示图标和数量
        string childid = questData.childTargetItemIcons == null ? null : questData.childTargetItemIcons[childQuestIndex];
        // A null or empty item icon id means the plain count layout is shown; otherwise the icon
        // layout with a second item image is used.
        bool hasChild = (childid != null && !childid.Equals(""));
        // Both layouts get the target icon, so switching between them never leaves an empty image.
        Sprite sprite = ResourcesManager.LoadIconSprite(questData.childTargetIcons[childQuestIndex]);
        Transform IconTrans = QuestPanel.transform.GetChild(1).GetChild(0).GetChild(2);
        Transform CountTrans = QuestPanel.transform.GetChild(1).GetChild(0).GetChild(3);
        SetImage(IconTrans, 0, sprite);
        SetImage(CountTrans, 0, sprite);
        IconTrans.gameObject.SetActive(hasChild);
        CountTrans.gameObject.SetActive(!hasChild);
        // Progress text as current over target, for example 3 of 10 gives "3/10"; it is written
        // into both layouts.
        string text = string.Format("{0}/{1}", qc.GetNowAmount(), qc.GetTargetAmount());
        SetText(IconTrans, 3, text);
        SetText(CountTrans, 1, text);
        // Only the icon layout loads the extra item sprite, and only when an id exists.
        if (hasChild)
        {
            Sprite childSprite = ResourcesManager.LoadIconSprite(childid);
            SetImage(IconTrans, 2, childSprite);
        }
        #endregion
        Button button_showRewards = Btns_ShowRewards[childQuestIndex];

        // A second claim button inside the row, rebound on each refresh for the same reason as the
        // one above.
        Button button_GetReward = QuestPanel.transform.GetChild(1).GetChild(0).GetChild(5).GetComponent<Button>();
        button_GetReward.onClick.RemoveAllListeners();
        button_GetReward.onClick.AddListener(()=>
        {
            Click_GetReward(childQuestIndex);//可以直接领取
        });        
        // Both this claim button and the child 6 marker below appear only while the condition is
        // finished.
        button_GetReward.gameObject.SetActive(qc.isFinished());

        // ShowQuestPanel also turns this same marker on when it plays the finished clip.
        QuestPanel.transform.GetChild(1).GetChild(0).GetChild(6).gameObject.SetActive(qc.isFinished());
    }
    /// <summary>
    /// Sets the row background from the numeric isFinish state and the NPC head sprite, and binds
    /// the head to ClickChildHead.
    /// </summary>
    public void SetHeadState(QuestCondition qc)//设置整个条的状态
    {
        int childQuestIndex = qc.index;
        GameObject QuestPanel = Tasks[childQuestIndex];
        GameQuestTemplate questData = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);
        // For example isFinish 3 after a claim falls to the else branch and picks
        // mainBtnSprites[2].
        Sprite bls = GetBtnBacSprite(qc.isFinish);
        SetImage(QuestPanel.transform, 2, 1, bls);
        // The head sprite is replaced only when the template has an entry for this index;
        // otherwise the earlier sprite stays.
        if (questData.childNpcIcons != null && questData.childNpcIcons.Length > childQuestIndex)
        {
            Sprite childSprite = ResourcesManager.LoadIconSprite(questData.childNpcIcons[childQuestIndex]);
            SetImage(QuestPanel.transform, 2, 1, 0, childSprite);
        }
        // Rebound on every call so repeated refreshes leave exactly one handler.
        Button button = QuestPanel.transform.GetChild(2).GetChild(1).GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(()=>
        {
            ClickChildHead(childQuestIndex);
        });
        // With openFirst set the head starts hidden; PlayHeadAnim moves it into place and turns it
        // on.
        if (openFirst)
        {
            headObjs[childQuestIndex].SetActive(false);
        }
    }

    // 点击宝箱展示任务奖励
    public void ShowRewardsPanel(int childIndex)
    {
        // Shows only the chosen child's reward panel and hides the rest.
        for (int i = 0; i < Panel_Rewards.Length; i++)
        {
            Panel_Rewards[i].SetActive(i == childIndex);
        }
        SetText(Panel_Rewards[childIndex].transform, 1, 0, "完成任务将获得:");
        // Rewards come from the template, not the instance, so they show even before the child is
        // finished.
        List<QuestReward> childQuestRewards = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId).childQuestReward[childIndex];
        // The panel has two reward slots; a reward list longer than two shows only its first two
        // entries, and unused slots are hidden.
        for (int i = 0; i < 2; i++)
        {
            GameObject childRewardObj = Panel_Rewards[childIndex].transform.GetChild(1).GetChild(1).GetChild(i).gameObject;
            childRewardObj.SetActive(i < childQuestRewards.Count);
            if (i < childQuestRewards.Count)
            {
                QuestReward qr = childQuestRewards[i];
                GameItemTemplate gitl = ItemTemplateManager.GetGameItemTemplate(qr.id);
                Text tt = childRewardObj.transform.GetChild(2).GetComponent<Text>();
                // The quality entry is a format string that wraps the item name, giving the
                // rich-text colour.
                string n = string.Format(GameConfig.QualityColor[(int)gitl.quality], gitl.name);
                tt.text = n;//物品名
                // The outline tint is only set when the label has an Outline component.
                Outline outline = tt.GetComponent<Outline>();
                if (outline)
                {
                    Color tmpcolor;
                    ColorUtility.TryParseHtmlString(GameConfig.QualityOutlineColor[(int)gitl.quality], out tmpcolor);
                    outline.effectColor = tmpcolor;
                }
                
                // Amount label reads "x" then the count, for example "x5".
                childRewardObj.transform.GetChild(1).GetComponent<Text>().text = "x" + qr.amount;//奖励数量
                childRewardObj.transform.GetChild(0).GetComponent<Image>().sprite = ResourcesManager.LoadIconSprite(gitl.icon);//奖励图标
            }                                                                                                       
        }
    }
    /// <summary>
    /// Paired with PointerDown_ShowRewardPanel: the preview stays open only while the press lasts,
    /// and release hides all reward panels.
    /// </summary>
    public void PointerUp_ShowChildRewardsInfo()
    {
        for (int i = 0; i < Panel_Rewards.Length; i++)
        {
            Panel_Rewards[i].SetActive(false);
        }
    }

    private Sprite GetBtnBacSprite(int state)
    {
        if (state == 1)
            return mainBtnSprites[0];
        else if (state == 2)
            return mainBtnSprites[1];
        else
            return mainBtnSprites[2];
    }

    /// <summary>
    /// Clicking a head clears its new flag, rebuilds all rows so the new-marker goes away, then
    /// opens that child's detail panel behind a mask.
    /// </summary>
    public void ClickChildHead(int index)//点击子任务
    {
        Debug.Log(">>>>>>>>>>>>>>>>>:" + index);
        ins.questConditions[index]?.SetNewQuestFalse();
        // Init is called without autoPlayAnim, so it refreshes the rows without starting the
        // reveal.
        Init(ins);
        ShowChildOverviewContent(index);
        backMask.SetActive(true);//点开子任务面板背景的遮罩
    }
    /// <summary>
    /// Opens one detail panel and plays its unfinished clip, whatever the child's state.
    /// </summary>
    public void ShowChildOverviewContent(int index)
    {
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            TasksOverview[i].SetActive(i == index);
        }
        animators_questPanel[index].CrossFade(anim_showchildquestpanel_unfinished, 0, 0);
    }
    /// <summary>
    /// Closes whichever detail panel is open and sets that child's claim button to the clip
    /// matching its state.
    /// </summary>
    public void Click_CloseOverviewPanel()
    {
        backMask.SetActive(false);
        // Defaults to 0, so with no panel open child 0's button is the one updated; if several
        // were open, the last active one wins.
        int showPanelIndex = 0;
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            if (TasksOverview[i].activeSelf)
            {
                showPanelIndex = i;
            }
            TasksOverview[i].SetActive(false);            
        }
        // Only the appear or normal clip is chosen here; the button's active flag is left as it
        // was.
        QuestCondition qc = ins.questConditions[showPanelIndex];        
        string btnAnimatorName = btnget_animatorname_normal;
        if (qc.isFinished())
        {
            btnAnimatorName = btnget_animatorname_appear;
        }
        getBtnsAnimators[showPanelIndex].CrossFade(btnAnimatorName, 0, 0);
    }

    /// <summary>
    /// Claims one child's reward after three guards: not accepted shows a prerequisite hint,
    /// already claimed does nothing, and a failed bag check shows a bag-full notice.
    /// </summary>
    public void Click_GetReward(int childIndex)
    {
        Debug.Log("Click_GetReward----------------:" + childIndex);
        QuestCondition qc = ins.questConditions[childIndex];
        //检测玩家是否已经领取过任务或者不符合领取任务条件
        if (qc.isUnAccept())
        {
            // The hint shows the prerequisite as a 1-based number, so preChildIndex 0 appears as
            // 1.
            UIManager.Instance.ShowRemind(string.Format(TextConstant.QuestNeedFinishPreQuestHint, qc.preChildIndex+1));
            return;
        }
        if (qc.isGotReward())
        {
            return;
        }
        // Builds the list of items the bag must hold before anything changes.
        List<QuestReward> childQuestRewards = GameQuestTemplateManager.GetGameQuestTemplate(ins.questId).childQuestReward[childIndex];
        List<OnhookGrid> elements = new List<OnhookGrid>();
        for (int i = 0; i < childQuestRewards.Count; i++)
        {
            QuestReward qr = childQuestRewards[i];
            GameItemTemplate gitl = ItemTemplateManager.GetGameItemTemplate(qr.id);
            // Rewards with id 270 or 269, or with item type 10, are left out of the list passed to
            // the bag check.
            if (qr.id != 270 && qr.id != 269 && gitl.itemType != 10)
            {
                OnhookGrid o = new OnhookGrid();
                o.itemId = qr.id;
                o.count = qr.amount;
                elements.Add(o);
            }
        }
        // A false result from CheckBagIsFull is treated as no room, and the claim stops before any
        // state changes.
        if (!GameMain.player.bag.CheckBagIsFull(elements))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }


        //播放动画需要更改状态 1未完成 2完成 3已领取
        qc.isFinish = 3;
        // The state is set to 3 before this refresh so SetTaskInfo and SetHeadState build the row
        // as claimed; the next line then hides it.
        RefreshChildItemState(childIndex);
        //领完之后隐藏该子任务
        Tasks[childIndex].SetActive(false);

        // During a guide, it is told which quest and child were claimed so it can continue.
        if (UI_Guide.Instance != null && UI_Guide.Instance.isGuide)
        {
            int[] questNeedInfo = new int[] { ins.questId, qc.index };

            EventCenter.Broadcast(EventCenter.EventType.WaitChildQuestRewarded, questNeedInfo);
        }
        // The instance is told about the claim last, after the UI already shows the child as
        // claimed.
        ins.RewardChild(childIndex);
    }

    /// <summary>
    /// Pointer-down half of the reward preview; PointerUp_ShowChildRewardsInfo closes it.
    /// </summary>
    public void PointerDown_ShowRewardPanel(int index)
    {
        Debug.Log("ClickShowRewardPanel====:" + index);
        ShowRewardsPanel(index);
    }
    //刷新指定子任务状态
    public void RefreshChildItemState(int childIndex)
    {
        // Rebuilds one row from the instance's current condition, so the row reflects progress or
        // state changes made elsewhere.
        QuestCondition qc = ins.questConditions[childIndex];
        //更新完毕子任务面板
        SetTaskInfo(qc);
    }
    /// <summary>
    /// Refreshes every child whose condition id matches, so one id shared by two children updates
    /// both rows.
    /// </summary>
    public void Modify(int id, int amount)
    {
        //刷新这个条件所在子任务的进度
        for (int i = 0; i < ins.questConditions.Count; i++)
        {
            if (ins.questConditions[i].id == id)
            {
                RefreshChildItemState(i);
            }
        }
    }
    /// <summary>
    /// Refreshes the child's row in the same way as RefreshChildItemState.
    /// </summary>
    public void RefreshChildTaskPanel(int childIndex, int isFinish)
    {
        RefreshChildItemState(childIndex);
    }
    /// <summary>
    /// Rebuilds the panel for the current instance and replays the reveal from head 1; nothing
    /// happens before any quest was set.
    /// </summary>
    public void RfreshMainQuestPanel()//完成任务后刷新下一个任务
    {
        Debug.Log(">>>>>>>>>>>>>:RfreshMainQuestPanel");
        // Guards against a call before Init has set a quest.
        if (ins == null)
        {
            return;
        }
        //刷新任务面板
        InitNextQuest(ins, true);
    }
    public void SetMainTaskContent(QuestionInstance quest)
    {
    }

    /// <summary>
    /// Updates the head at once, and only for a child now in state 2 refreshes the row and jumps
    /// straight to its show-panel state.
    /// </summary>
    public void FinishedChild(int childIndex)
    {
        GameQuestTemplateManager.GetGameQuestTemplate(ins.questId);
        QuestCondition qc = ins.questConditions[childIndex];
        //播放完成动画
        SetHeadState(qc);
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>FinishChild<<<<childIndex = " + childIndex + "  isFinish = " + qc.isFinish);
        // Any state other than 2 stops here, so unfinished or claimed children get no panel
        // animation.
        if (qc.isFinish != 2)
        {
            return;
        }

        //更新面板数据
        SetTaskInfo(qc);

        // Each child has a show state two above the previous one: child 0 gives 4, child 1 gives
        // 6, child 2 gives 8.
        SetState(STATE_SHOW_CHILDPANEL_1 + childIndex * 2);
    }

    //根据子任务完成状态显示子面板
    public void ShowQuestPanel(int childIndex, int finishedState)
    {
        // Keeps only this child's detail panel active.
        for (int i = 0; i < TasksOverview.Length; i++)
        {
            TasksOverview[i].SetActive((i == childIndex));
        }
        // The animator's object is switched on first so the CrossFade below has an active Animator
        // to play.
        if (!animators_questPanel[childIndex].gameObject.activeSelf)
        {
            animators_questPanel[childIndex].gameObject.SetActive(true);
        }
        // State 2 picks the finished clip and turns on the row's finished marker; any other value
        // plays the unfinished clip.
        string anim_childpanel = anim_showchildquestpanel_unfinished;
        //检测完成任务
        if (finishedState == 2)
        {
            // This is the same marker SetTaskInfo toggles with isFinished.
            anim_childpanel = anim_showchildquestpanel_finished;
            Tasks[childIndex].transform.GetChild(1).GetChild(0).GetChild(6).gameObject.SetActive(true);
        }
        //动画方式刷新任务进度
        animators_questPanel[childIndex].CrossFade(anim_childpanel, 0, 0);
    }

    /// <summary>
    /// Polls every frame so show and hide clips can move the state machine on once they have played
    /// through.
    /// </summary>
    public void Update()
    {
        UpdateQuestState();
    }

    /// <summary>
    /// 检测领取按钮是否显示 完成所有前置任务且达成目标条件时出现
    /// </summary>
    /// <param name="qc"></param>
    public void CheckGetBtnState(QuestCondition qc)
    {
        // Finished children get a visible button with the appear clip; all others are hidden and
        // reset to the normal clip.
        GameObject btn = getBtnsAnimators[qc.index].gameObject;
        string btnAnimatorName = "";
        if (qc.isFinished())
        {
            btn.SetActive(true);
            btnAnimatorName = btnget_animatorname_appear;
        }
        else
        {
            btn.SetActive(false);
            btnAnimatorName = btnget_animatorname_normal;
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>animname=:" + qc.index + "  " + btnAnimatorName);
        getBtnsAnimators[qc.index].CrossFade(btnAnimatorName, 0, 0);
    }
    //播放任务系列2动画
    public void PlayHeadAnim(QuestCondition qc)
    {
        // Handles one head step: if the child may show and is unfinished or finished, it slides
        // the head in and waits; otherwise it moves on to the next head or finishes.
        int index = qc.index;
        int preIndex = qc.preChildIndex;
        QuestCondition preQC = null;
        // A value of -1 means no prerequisite, so preQC stays null.
        if (preIndex > -1)
        {
            preQC = ins.questConditions[preIndex];
        }
        // The row is active only while the condition is unfinished or finished, which leaves
        // claimed rows hidden.
        Tasks[index].SetActive((qc.isUnFinished()||qc.isFinished()));//未完成或已完成
        GameObject head = headObjs[index];
        //检测是否可以播放动画
        if (preIndex == -1 || (preQC != null && preQC.isGotReward()))
        {
            // Only heads with something left to do are animated; a claimed child falls through to
            // the next head.
            if (qc.isFinished() || qc.isUnFinished())
            {
                // The head starts at x -460 and slides to -312 over half a second, keeping its y
                // and z.
                head.transform.localPosition = new Vector3(-460,head.transform.localPosition.y, head.transform.localPosition.z);
                head.SetActive(true);
                // The callback reads the state when the slide ends and moves to the matching
                // show-panel state, for example head 2 leads to state 6.
                head.transform.DOLocalMoveX(-312, 0.5f, false).OnComplete(() =>
                {
                    if (QuestAnimationState == STATE_SHOWHAED1)
                    {
                        SetState(STATE_SHOW_CHILDPANEL_1);
                    }
                    else if (QuestAnimationState == STATE_SHOWHAED2)
                    {
                        SetState(STATE_SHOW_CHILDPANEL_2);
                    }
                    else if (QuestAnimationState == STATE_SHOWHAED3)
                    {
                        SetState(STATE_SHOW_CHILDPANEL_3);
                    }
                });
                // Returns so the skip-to-next-head logic below does not also run while the slide
                // is playing.
                return;
            }
        }
        //播放下一个头像动画
        if (QuestAnimationState == STATE_SHOWHAED1)
        {
            // Skipping head 1 goes straight on to head 2, without showing child 0's panel.
            SetState(STATE_SHOWHAED2);
        }
        else if (QuestAnimationState == STATE_SHOWHAED2)
        {
            // Before moving to head 3, runs the same prerequisite rules as SetTaskInfo to decide
            // whether the third step is worth starting or the sequence ends.
            bool canshow = false;
            if (qc.index == 0 || qc.index == 1)
            {
                if (qc.preChildIndex == -1)
                {
                    canshow = true;
                }
                else if (qc.index > 0 && qc.preChildIndex > -1 && preQC != null && preQC.isGotReward())
                {
                    canshow = true;
                }
            }
            else if (qc.index == 2)
            {
                QuestCondition childquest1 = ins.questConditions[0];
                QuestCondition childquest2 = ins.questConditions[1];
                if (qc.preChildIndex == 1)
                {
                    if (childquest2.preChildIndex == -1)
                    {
                        if (childquest2.isGotReward())
                        {
                            canshow = true;
                        }
                    }
                    else if (childquest2.preChildIndex == 0 && childquest1.isGotReward() && childquest2.isGotReward())
                    {
                        canshow = true;
                    }
                }
                else if (qc.preChildIndex == 0)
                {
                    if (childquest1.isGotReward())
                    {
                        canshow = true;
                    }
                }
                else if (qc.preChildIndex == -1)
                {
                    canshow = true;
                }
            }

            Debug.Log("---------------------------PlayHeadAnim=" + (qc.index + 1) + " rewarded= " + (!qc.isGotReward()) + "  canshow = " + canshow);
            if (canshow)
            {
                SetState(STATE_SHOWHAED3);
            }
            else
            {
                SetState(STATE_SHOWHAED_FINISHED);
            }
        }
        else if (QuestAnimationState == STATE_SHOWHAED3)
        {
            // Head 3 is the last step, so skipping it ends the sequence.
            SetState(STATE_SHOWHAED_FINISHED);
        }
    }

    /// <summary>
    /// 根据状态来控制动画播放
    /// </summary>
    /// <param name="state"></param>
    public void SetState(int state)
    {
        // Written before the switch because the recursive SetState calls and the slide callback
        // both read this field.
        QuestAnimationState = state;
        Debug.Log("setstate>>>>>>>>>>>>>>>>>>>>>>: " + QuestAnimationState +"  "+ statenames[state]);
        // Each head state animates its child, or ends the sequence when the quest has fewer
        // conditions; show states set the claim button and open the panel, and hide states play
        // the hide clip.
        switch (QuestAnimationState)
        {
            // Ending the sequence closes every detail panel.
            case STATE_SHOWHAED_FINISHED:
                for (int i = 0; i < TasksOverview.Length; i++)
                {
                    TasksOverview[i].SetActive(false);
                }
                // During a guide, it is told that the task animation has finished so it can
                // continue.
                if (UI_Guide.Instance && UI_Guide.Instance.isGuide)
                {
                    EventCenter.Broadcast(EventCenter.EventType.ChooseSoldierForGuide,
                        new int[] { GameConfig.GUIDE_WAITEVETN_WaitTaskAnimatioFinished, 1 });
                }
                break;
            // Head 1 always reads condition 0, so a quest needs at least one condition before the
            // sequence starts.
            case STATE_SHOWHAED1:
                PlayHeadAnim(ins.questConditions[0]);
                break;
            case STATE_SHOWHAED2:
                // With only one condition, the second and third steps end the sequence at once.
                if (ins.questConditions.Count > 1)
                {
                    PlayHeadAnim(ins.questConditions[1]);
                }
                else
                {
                    SetState(STATE_SHOWHAED_FINISHED);
                }
                break;
            case STATE_SHOWHAED3:
                if (ins.questConditions.Count > 2)
                {
                    PlayHeadAnim(ins.questConditions[2]);
                }
                else
                {
                    SetState(STATE_SHOWHAED_FINISHED);
                }
                break;
            // The claim button is set before the panel opens, so both appear in the same frame.
            case STATE_SHOW_CHILDPANEL_1:
                CheckGetBtnState(ins.questConditions[0]);
                ShowQuestPanel(0, ins.questConditions[0].isFinish);
                break;
            // The hide clip starts here, and UpdateQuestState waits for it to finish before moving
            // to the next head.
            case STATE_HIDE_CHILDPANEL_1:
                animators_questPanel[0].CrossFade(anim_hidechildquestpanel_finished, 0, 0);
                break;
            case STATE_SHOW_CHILDPANEL_2:
                CheckGetBtnState(ins.questConditions[1]);
                ShowQuestPanel(1, ins.questConditions[1].isFinish);
                break;
            case STATE_HIDE_CHILDPANEL_2:
                animators_questPanel[1].CrossFade(anim_hidechildquestpanel_finished, 0, 0);
                break;
            case STATE_SHOW_CHILDPANEL_3:
                CheckGetBtnState(ins.questConditions[2]);
                ShowQuestPanel(2, ins.questConditions[2].isFinish);
                break;
            case STATE_HIDE_CHILDPANEL_3:
                animators_questPanel[2].CrossFade(anim_hidechildquestpanel_finished, 0, 0);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Moves from show to hide once a show clip has played through, and from hide to the next head
    /// once a hide clip has.
    /// </summary>
    public void UpdateQuestState()
    {
        // A normalizedTime above 1 means the current clip has passed one full play of its length.
        AnimatorStateInfo asi;
        // Only show and hide states are polled; head states move on through the DOTween callback
        // instead, and other states are left alone.
        switch (QuestAnimationState)
        {
            // Child 0's show clip leads to its hide state, state 5.
            case STATE_SHOW_CHILDPANEL_1:
                asi = animators_questPanel[0].GetCurrentAnimatorStateInfo(0);
                if (asi.normalizedTime > 1)
                {
                    SetState(STATE_HIDE_CHILDPANEL_1);
                }
                break;
            // After child 0's panel hides, the sequence moves to head 2.
            case STATE_HIDE_CHILDPANEL_1:
                asi = animators_questPanel[0].GetCurrentAnimatorStateInfo(0);
                if (asi.normalizedTime > 1)
                {
                    SetState(STATE_SHOWHAED2);
                }
                break;

            case STATE_SHOW_CHILDPANEL_2:
                asi = animators_questPanel[1].GetCurrentAnimatorStateInfo(0);
                if (asi.normalizedTime > 1.0f)
                {
                    SetState(STATE_HIDE_CHILDPANEL_2);
                }
                break;
            case STATE_HIDE_CHILDPANEL_2:
                asi = animators_questPanel[1].GetCurrentAnimatorStateInfo(0);
                if (asi.normalizedTime > 1.0f)
                {
                    SetState(STATE_SHOWHAED3);
                }
                break;

            case STATE_SHOW_CHILDPANEL_3:
                asi = animators_questPanel[2].GetCurrentAnimatorStateInfo(0);
                if (asi.normalizedTime > 1.0f)
                {
                    SetState(STATE_HIDE_CHILDPANEL_3);
                }
                break;
            // Child 2's hide state is the end of the chain and closes the sequence.
            case STATE_HIDE_CHILDPANEL_3:
                asi = animators_questPanel[2].GetCurrentAnimatorStateInfo(0);
                if (asi.normalizedTime > 1.0f)
                {
                    SetState(STATE_SHOWHAED_FINISHED);
                }
                break;
        }
    }
}
