/*
 * Runs the tutorial as a linked chain of GuideUnit steps. Start either resumes the saved step, or
 * closes the panel when guiding is off or already done. It then subscribes to four EventCenter
 * events and enters the step. Each step copies its limits into public fields and names in wait
 * what ends it, such as a click, a tree cut, a panel opening, name input, a game event, a quest, a
 * reward or a depot link. Every advance goes through runNextStep, which saves progress before
 * entering the next step. FinishGuide clears the limits, unsubscribes and marks the guide done.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导面板。按 GameDataManager.guideUnits 一步步进行，进度记在 PlayerData（currentGuideId 当前步，
/// currentGuideStepIndex 已完成的步数，isGuided 引导完成）。每一步显示提示文字，设置建造、砍树、放置等限制，
/// 等到这一步要的事情发生后进入下一步（见 GuideUnit）。GameConfig.OpenGuide 为 false 时不引导。
/// </summary>
public class UI_Guide : UIBase
{
	public const string UINAME = "UI_Guide";
	public static UI_Guide Instance;

	public GameObject talkPanel;
	public Text txtTalk;
	public Button btnNext;
	//提示点击的手指动画
	public GameObject teachHand;

	/// <summary>
	/// True only between a successful Start and FinishGuide. runNextStep and most wait checks test
	/// it before advancing.
	/// </summary>
	public bool isGuide;
	/// <summary>
	/// Progress is kept on GameMain.player and written out through GameDataManager.SavePlayerData.
	/// </summary>
	public PlayerData guideProgress;
	public GuideUnit currentUnit;

	//引导中选中的建筑
	public Structure curStructure;
	//引导中只能建造的建筑模板和剩余个数
	public int needCreateStructureTemplateId = -1;
	public int needCreateStructureTemplateCount;
	//引导中能砍的树，0 不能砍
	public int canGatherTreeCount;
	//引导要求放到路边的建筑小类
	public int currentSmalltypeForPutNearRoad;
	//等待进入编辑模式的建筑小类
	public int limitEditModeWaitBuildSmalltype = -1;
	//等待建筑完成（此时建造计时暂停，需要加速）
	public bool waitStructureComplate;

	/// <summary>
	/// Makes RemoveListeners unsubscribe only once, whether FinishGuide or OnDestroy runs first.
	/// </summary>
	private bool listening;

	void Awake()
	{
		Instance = this;
		btnNext.onClick.AddListener(ClickNext);
	}

	void Start()
	{
		guideProgress = GameMain.player;
		// In each of these cases the panel closes itself without ever subscribing to events.
		if (!GameConfig.OpenGuide || guideProgress == null || guideProgress.isGuided == 1 || GameDataManager.guideUnits.Count == 0)
		{
			isGuide = false;
			UIManager.Instance.CloseUI(UINAME);
			return;
		}
		GuideUnit unit;
		// A saved id that is no longer in the table ends the guide instead of leaving it stuck.
		if (!GameDataManager.guideUnits.TryGetValue(guideProgress.currentGuideId, out unit))
		{
			FinishGuide();
			return;
		}
		isGuide = true;
		// A negative step index marks a brand-new guide. Resuming keeps the saved index and skips
		// MtaForGame.TrackBeginGuide.
		bool fresh = guideProgress.currentGuideStepIndex < 0;
		if (fresh)
		{
			guideProgress.currentGuideStepIndex = 0;
			MtaForGame.TrackBeginGuide(0);
		}
		EventCenter.AddListener<int[]>(EventCenter.EventType.ChooseSoldierForGuide, OnGuideEvent);
		EventCenter.AddListener<int[]>(EventCenter.EventType.WaitQuestFinished, OnQuestFinished);
		EventCenter.AddListener<int[]>(EventCenter.EventType.WaitChildQuestRewarded, OnChildQuestRewarded);
		EventCenter.AddListener<int[]>(EventCenter.EventType.StructureCanReachDepot, OnReachDepot);
		listening = true;
		EnterStep(unit, fresh);
	}

	void OnDestroy()
	{
		RemoveListeners();
		if (Instance == this)
		{
			Instance = null;
		}
	}

	private void RemoveListeners()
	{
		if (!listening)
		{
			return;
		}
		listening = false;
		EventCenter.RemoveListener<int[]>(EventCenter.EventType.ChooseSoldierForGuide, OnGuideEvent);
		EventCenter.RemoveListener<int[]>(EventCenter.EventType.WaitQuestFinished, OnQuestFinished);
		EventCenter.RemoveListener<int[]>(EventCenter.EventType.WaitChildQuestRewarded, OnChildQuestRewarded);
		EventCenter.RemoveListener<int[]>(EventCenter.EventType.StructureCanReachDepot, OnReachDepot);
	}

	void Update()
	{
		// Gather_Tree sets the count back to 0 when the allowed tree is cut.
		if (isGuide && currentUnit != null && currentUnit.wait == "gather" && canGatherTreeCount == 0)
		{
			// Polled every frame. The wait check keeps other steps from advancing while the count
			// happens to be 0.
			runNextStep();
		}
	}

	/// <summary>
	/// fresh is false when a saved guide resumes at this step, so its gift is not given twice.
	/// </summary>
	private void EnterStep(GuideUnit unit, bool fresh)
	{
		currentUnit = unit;
		needCreateStructureTemplateId = unit.create;
		// The count matters only when a template is set. A create value of -1 leaves no building
		// limit and a count of 0.
		needCreateStructureTemplateCount = unit.create > -1 ? unit.count : 0;
		currentSmalltypeForPutNearRoad = unit.nearroad;
		limitEditModeWaitBuildSmalltype = unit.editmode;
		canGatherTreeCount = unit.tree;
		waitStructureComplate = unit.wait == "structure";

		if (fresh)
		{
			MtaForGame.TrackGuide(unit.id, guideProgress.currentGuideStepIndex);
		}
		if (fresh && unit.hero > 0)
		{
			// The spawned guide hero gets a new instance id before it is registered.
			HeroData hero = ActorsManager.SpawnGuideHero(unit.hero);
			hero.instanceId = ActorsManager.GetHeroNewInstanceId();
			ActorsManager.AddHero(hero);
		}

		string text = unit.text == null ? "" : unit.text.Replace("\\n", "\n");
		txtTalk.text = text;
		// The talk box is hidden when the step has no text.
		talkPanel.SetActive(text.Length > 0);
		// Only click steps show the Next button; every other kind of step shows the pointing hand
		// instead.
		btnNext.gameObject.SetActive(unit.wait == "click");
		teachHand.SetActive(unit.wait != "click");
		// Moving to the last sibling draws the guide above other panels; RefreshOpenUIState does
		// the same each time a panel opens.
		transform.SetAsLastSibling();
	}

	/// <summary>
	/// 进入下一步；没有下一步时引导结束。
	/// </summary>
	public void runNextStep()
	{
		if (!isGuide || currentUnit == null)
		{
			return;
		}
		GuideUnit next;
		// A next value of 0, or an id missing from the table, ends the guide.
		if (currentUnit.next == 0 || !GameDataManager.guideUnits.TryGetValue(currentUnit.next, out next))
		{
			FinishGuide();
			return;
		}
		guideProgress.currentGuideId = next.id;
		// The index counts steps taken, not step ids. Progress is saved before the new step is
		// entered, so a restart resumes at that step.
		guideProgress.currentGuideStepIndex++;
		GameDataManager.SavePlayerData();
		EnterStep(next, true);
	}

	private void FinishGuide()
	{
		isGuide = false;
		currentUnit = null;
		needCreateStructureTemplateId = -1;
		needCreateStructureTemplateCount = 0;
		currentSmalltypeForPutNearRoad = 0;
		limitEditModeWaitBuildSmalltype = -1;
		waitStructureComplate = false;
		RemoveListeners();
		if (guideProgress != null)
		{
			MtaForGame.TrackEndGuide(0);
			guideProgress.isGuided = 1;
			GameDataManager.SavePlayerData();
		}
		UIManager.Instance.CloseUI(UINAME);
		UIManager.Instance.SetBattleNeedHideUI(true);
	}

	public void ClickNext()
	{
		if (currentUnit != null && currentUnit.wait == "click")
		{
			runNextStep();
		}
	}

	/// <summary>
	/// UIManager reports every panel it opens; the smithy reports itself with its object name.
	/// </summary>
	public void RefreshOpenUIState(string uiName)
	{
		if (!isGuide || currentUnit == null)
		{
			return;
		}
		transform.SetAsLastSibling();
		// "(Clone)" is stripped because Unity adds it to instantiated objects. For example,
		// "UI_Friends_visit(Clone)" matches a ui value of "UI_Friends_visit".
		if (currentUnit.wait == "ui" && uiName != null && uiName.Replace("(Clone)", "") == currentUnit.ui)
		{
			runNextStep();
		}
	}

	//改名输入结束
	public void InputExit()
	{
		if (isGuide && currentUnit != null && currentUnit.wait == "input")
		{
			runNextStep();
		}
	}

	public bool IsWaitPutStructureNearRoadFinished()
	{
		// This only reports whether the current step waits for that event; it does not advance the
		// guide.
		return isGuide && currentUnit != null && currentUnit.wait == "event" && currentUnit.param == GameConfig.GUIDE_WAITEVENT_WaitPutSmallTypeBuildNearRoad;
	}

	public void StopRepeatTeachAnimation()
	{
		teachHand.SetActive(false);
	}

	/// <summary>
	/// Event data is {event id, values...}; a last value of 0 reports a failure (a lost fight, a
	/// building put away from the road) and the step keeps waiting.
	/// </summary>
	private void OnGuideEvent(int[] data)
	{
		if (currentUnit == null || currentUnit.wait != "event" || data == null || data.Length == 0 || data[0] != currentUnit.param)
		{
			return;
		}
		if (data.Length > 1 && data[data.Length - 1] == 0)
		{
			return;
		}
		if (data[0] == GameConfig.GUIDE_WAITEVENT_PVESUCC)
		{
			// A won guided fight also sets isFightGuided before the step advances.
			guideProgress.isFightGuided = 1;
		}
		runNextStep();
	}

	private void OnQuestFinished(int[] data)
	{
		// The quest, reward and depot handlers follow the same rule: they advance when the wait
		// kind matches and the first value equals the step's param.
		if (currentUnit != null && currentUnit.wait == "quest" && data != null && data.Length > 0 && data[0] == currentUnit.param)
		{
			runNextStep();
		}
	}

	private void OnChildQuestRewarded(int[] data)
	{
		if (currentUnit != null && currentUnit.wait == "reward" && data != null && data.Length > 0 && data[0] == currentUnit.param)
		{
			runNextStep();
		}
	}

	private void OnReachDepot(int[] data)
	{
		if (currentUnit != null && currentUnit.wait == "depot" && data != null && data.Length > 0 && data[0] == currentUnit.param)
		{
			runNextStep();
		}
	}
}
