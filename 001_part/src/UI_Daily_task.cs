/*
 * Shows the daily quest window: one row per daily quest, cloned from a hidden template row, with
 * the quest's progress, its first reward and claim buttons chosen by its isFinish state. It also
 * shows a completion counter and a set of step-reward slots. Start sets labels, wires buttons,
 * picks the visit-friend button from friendVisitState and refreshes the step states before Init
 * builds the rows. Claiming a quest checks bag space, marks the quest as 3, grants the rewards,
 * redraws the rows through Init and saves. Claiming a step reward adds diamonds and redraws the
 * progress and the step slots.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


public class UI_Daily_task : UIBase
{
    public const string UINAME = "UI_Daily_task";

    public Button      btnClose;
    public Button      btnVisitFriendWithoutGift;
    public Button      btnVisitFriendWithGift;
	public Text txtFrientTitle;
	public Text txtFrientContent;
	public Text txtFrientSender;
	public Text txtDailyTitle;
	public Text txtComplateProgressLabel;
	public Text txtComplateProgress;
	public Text txtResetQuestHint;

    public Transform taskList;
    public GameObject taskItem;
	public GameObject [] stepQuestObjs;

    /// <summary>
    /// Rows are created on the first Init and reused by index afterwards. The quest count must
    /// therefore not exceed the rows created first.
    /// </summary>
    List<GameObject> questItems = new List<GameObject>();

    void Start()
    {
		SetText(taskItem.transform, 2,TextConstant.taskui_other_rewardlabel);
		SetText(taskItem.transform,4,0,TextConstant.taskui_btnstate_get);
		SetText(taskItem.transform,5,0,TextConstant.taskui_btnstate_get);
		SetText(taskItem.transform,6,TextConstant.taskui_btnstate_geted);
        taskItem.SetActive(false);
        btnClose.onClick.AddListener(ClickClose);
        btnClose_Back.onClick.AddListener(ClickClose);
        btnVisitFriendWithGift.onClick.AddListener(Click_VisitFriend);
        btnVisitFriendWithoutGift.onClick.AddListener(Click_VisitFriend);

        // State 1 shows the with-gift button, and states 0 or 2 show the without-gift one. Both
        // buttons lead to Click_VisitFriend, and any other value shows neither.
        btnVisitFriendWithGift.gameObject.SetActive(GameMain.player.friendVisitState == 1);
        btnVisitFriendWithoutGift.gameObject.SetActive(GameMain.player.friendVisitState == 0 || GameMain.player.friendVisitState==2);

        RefreshStepQuestState();


        Init();
    }

    public void Init()
    {
		// The first call instantiates the rows; later calls only refresh them.
		if (questItems.Count == 0)
		{
			for (int i=0;i<GameMain.player.dailyQuests.Count;i++)
			{
				QuestionInstance quest = GameMain.player.dailyQuests[i];
				GameObject taskObj = GameObject.Instantiate(taskItem,taskList);
				questItems.Add(taskObj);
				// Scale is reset to one after parenting under taskList.
				taskObj.transform.localScale = Vector3.one;
				taskObj.SetActive(true);
				SetQuestionInstanceInfo(taskObj,quest);
			}
		}
		else
		{
			for (int i=0;i<GameMain.player.dailyQuests.Count;i++)
			{
				QuestionInstance quest = GameMain.player.dailyQuests[i];
				GameObject taskObj = questItems[i];
				SetQuestionInstanceInfo(taskObj,quest);
			}
		}
		RefreshFinishProgress();
    }

    /// <summary>
    /// Quests with isFinish 2 or 3 count as finished. For example, two such quests out of five show
    /// "2/5".
    /// </summary>
    private void RefreshFinishProgress()
    {
        int maxQuestNum = GameMain.player.dailyQuests.Count;
        int finishNum = 0;
        for (int i = 0; i < GameMain.player.dailyQuests.Count; i++)
        {
            if (GameMain.player.dailyQuests[i].isFinish >= 2)
            {
                finishNum++;
            }
        }

        txtComplateProgress.text = string.Format("{0}/{1}", finishNum, maxQuestNum);

    }

    /// <summary>
    /// Progress uses only the first condition, and the reward display uses only the first reward.
    /// Listeners are removed before being added, so a reused row never stacks handlers.
    /// </summary>
    private void SetQuestionInstanceInfo(GameObject _item,QuestionInstance _ins)
	{
		Text txtName = _item.transform.GetChild(0).GetComponent<Text>();

		txtName.text = _ins.questName;

		Text txtProgress = _item.transform.GetChild (1).GetComponent<Text>();

		QuestCondition questCondi = _ins.questConditions [0];

		txtProgress.text = string.Format ("{0}/{1}", questCondi.GetNowAmount(),questCondi.GetTargetAmount());

		Button itemBtn = _item.transform.GetChild (3).GetComponent<Button> ();

		int rewardItemId = _ins.questRewards[0].id;

		itemBtn.onClick.RemoveAllListeners ();
		itemBtn.onClick.AddListener (delegate() {
			ClickRewardItem(rewardItemId);
		});

		Image rewardItemIcon = _item.transform.GetChild (3).GetChild (0).GetComponent<Image> ();

		Sprite itemSp =  ResourcesManager.LoadIconSprite (ItemTemplateManager.GetGameItemTemplate (_ins.questRewards[0].id).icon);

		rewardItemIcon.sprite = itemSp;

		Text txtItemCount = _item.transform.GetChild (3).GetChild (1).GetComponent<Text>();

		txtItemCount.text = string.Format("x{0}",_ins.questRewards[0].amount);

		QuestionInstance tempIns = _ins;

		Button btnGet = _item.transform.GetChild (4).GetComponent<Button>();
		btnGet.onClick.RemoveAllListeners ();
		btnGet.onClick.AddListener (delegate() {
			ClickGet(tempIns);
		});
		Button btnGetTwo = _item.transform.GetChild (5).GetComponent<Button>();
		btnGetTwo.onClick.RemoveAllListeners ();
		btnGetTwo.onClick.AddListener (delegate() {
			ClickGet(tempIns);
		});

		GameObject btnGeted = _item.transform.GetChild (6).gameObject;

		// Exactly one of the three children shows for isFinish 1, 2 or 3: child 5, child 4 or the
		// claimed marker, child 6.
		btnGetTwo.gameObject.SetActive (_ins.isFinish == 1);
		btnGet.gameObject.SetActive (_ins.isFinish == 2);
		btnGeted.SetActive (_ins.isFinish == 3);
	}

    private void RefreshStepQuestState()
    {
        // The player's step states are recomputed before they are read.
        GameMain.player.RefreshDailyQuestStepState();
        for (int i = 0; i < GameMain.player.dailyQuestStepState.Length; i++)
        {
            int state =GameMain.player.dailyQuestStepState[i];
            // The loop variable is copied so that each closure keeps its own slot index; capturing
            // i directly would give every button the final value.
            int index = i;
            Button btnGetStepReward = stepQuestObjs[i].transform.GetChild(2).GetComponent<Button>();
            // State 1 shows the claim button, 0 shows the not-reached button, and 2 shows child 4.
            btnGetStepReward.gameObject.SetActive(state == 1);
            btnGetStepReward.onClick.RemoveAllListeners();
            btnGetStepReward.onClick.AddListener(delegate ()
            {
                ClickGetStepReward(index);
            });

            Button btnNotGetStepReward = stepQuestObjs[i].transform.GetChild(3).GetComponent<Button>();
            btnNotGetStepReward.gameObject.SetActive(state == 0);
            btnNotGetStepReward.onClick.RemoveAllListeners();
            btnNotGetStepReward.onClick.AddListener(delegate ()
            {
                ClickGetStepReward(index);
            });

            stepQuestObjs[i].transform.GetChild(4).gameObject.SetActive(state == 2);
        }
    }

    private void ClickRewardItem(int _itemId)
	{

	}

    /// <summary>
    /// State 1 shows the not-finished hint and state 3 the already-claimed hint. Every other state
    /// goes on to the claim.
    /// </summary>
    private void ClickGet(QuestionInstance questIns)
    {
        int state = questIns.isFinish;

        if (state == 1)
        {
            UIManager.Instance.ShowRemind(TextConstant.NotFinishHint);
        }
        else if(state == 3)
        {

            UIManager.Instance.ShowRemind(TextConstant.QuestHaveGetHint);
        }
        else
        {

            //检查奖励物品
            List<OnhookGrid> lstTempOnhookGrid = new List<OnhookGrid>();

            QuestionInstance  _ins=questIns;
            for (int i=0;i<_ins.questRewards.Count;i++)
            {
                int itemId = _ins.questRewards[i].id;
                int itemNum = _ins.questRewards[i].amount;
                GameItemTemplate gameItemTemplate = ItemTemplateManager.GetGameItemTemplate(itemId);
                // Rewards with id 270 or 269, or whose template itemType is 10, are left out of
                // the bag-space check.
                if (itemId != 270 && itemId != 269 && gameItemTemplate.itemType != 10)
                {
                    OnhookGrid tempOthookGrid = new OnhookGrid();
                    tempOthookGrid.itemId = itemId;
                    tempOthookGrid.count = itemNum;
                    lstTempOnhookGrid.Add(tempOthookGrid);
                }
            }

            if (lstTempOnhookGrid.Count > 0)
            {
                // A false result stops the claim with the bag-full hint before any state or reward
                // changes.
                if (!GameMain.player.bag.CheckBagIsFull(lstTempOnhookGrid))
                {
                    UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
                    return;
                }
            }


            // The quest and its first condition are marked 3 before the rewards are granted.
            _ins.isFinish = 3;               //任务领取完毕
            _ins.questConditions[0].isFinish = 3;

            _ins.RewardForDaily();


            // Redraws every row and the completion counter, then saves the player data.
            Init();

            GameDataManager.SavePlayerData();//保存玩家数据
        }
    }

    /// <summary>
    /// State 0 shows a hint. State 1 adds the diamonds configured for that slot and marks the slot
    /// 2. State 2 changes nothing, and every path still redraws.
    /// </summary>
    private void ClickGetStepReward(int _index)
    {
        Debug.Log("ClickGetStepReward>>"+_index);
        int state = GameMain.player.dailyQuestStepState[_index];
        if (state == 0)//未达成
        {
            UIManager.Instance.ShowTextRemind(TextConstant.NotFinishHint,1);
        }
        else if(state == 1)//已达成  未领取
        {
            int rewardDiamond = GameConfig.dailyQuestStepReward[_index];
            GameMain.player.AddDiamond(rewardDiamond, true, false);
            GameMain.player.dailyQuestStepState[_index] = 2;
        }

        RefreshFinishProgress();
        RefreshStepQuestState();
    }


   

    /// <summary>
    /// Hides the current map scene, loads the friend scene, then closes this window.
    /// </summary>
    public void Click_VisitFriend()
    {
        MapBuildingManager.Instance.HideMyScene();
        GameDataManager.LoadFriendScene();
        ClickClose();
    }

    /// <summary>
    /// Refreshes the ship state of GameDataManager._youlun when it exists, then closes the UI.
    /// </summary>
    private void ClickClose()
    {
        //刷新船只的状态
        if (GameDataManager._youlun!=null)
        {
            GameDataManager._youlun.RefreshShipState();
        }
        UIManager.Instance.CloseUI(UINAME);
    }
}
