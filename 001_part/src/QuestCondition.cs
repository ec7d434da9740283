/*
 * Holds one step of a quest: its progress, its target and its state, kept as an int
 * `QuestConstant.QuestState` value in `isFinish`. The constructor and `ResetCondition` choose the
 * starting state, and the predicate methods read it back. `CanGoToUI` and
 * `CanGotoUISingleStructure` look up the quest template, so `mainQuestId` and `index` must be set
 * before either is called. `mainQuestId` is not set by either constructor.
 */
using System;
using UnityEngine;

public class QuestCondition {
    public int mainQuestId;
    public int id;
    public int index;
    public string name;
    public int nowAmount;
    public int targetAmount;
    public int isFinish;

    /// <summary>
    /// Starts at 0, so a condition counts as new until `SetNewQuestFalse` sets 1; `ResetCondition`
    /// leaves this value unchanged.
    /// </summary>
    private int isNewQuestState = 0;


    public bool isFinished()
    {
        return this.isFinish == (int)QuestConstant.QuestState.canGet;
    }
    public bool isGotReward()
    {
        return this.isFinish == (int)QuestConstant.QuestState.Geted;
    }
    public bool isUnFinished()
    {
        return this.isFinish == (int)QuestConstant.QuestState.Nor;
    }

    public bool isUnAccept()
    {
        return this.isFinish == (int)QuestConstant.QuestState.UnAccept;
    }

    public bool isNewQuest()
    {
        return this.isNewQuestState == 0;
    }
    public void SetNewQuestFalse()
    {
        this.isNewQuestState = 1;
    }

    /// <summary>
    /// Reads this step's trigger from `triggers[index]` of the parent quest's template and reports
    /// whether it is one of the triggers that have a screen to jump to. Trigger value 0 also
    /// counts.
    /// </summary>
    public bool CanGoToUI()
    {
        GameQuestTemplate template = GameQuestTemplateManager.GetGameQuestTemplate(this.mainQuestId);
        GameConfig.QuestTrigger trigger = (GameConfig.QuestTrigger)template.triggers[this.index];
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
            || trigger == GameConfig.QuestTrigger.BankGetCount
            || trigger == GameConfig.QuestTrigger.BankGetGoldCoin
            ||trigger==GameConfig.QuestTrigger.TechStudiedCount;
    }

    /// <summary>
    /// True only for a `StructureUpgrade` step whose template parameter is one of the six listed
    /// values; the same test appears in `QuestUIItemMain`.
    /// </summary>
    public bool CanGotoUISingleStructure()
    {
        GameQuestTemplate template = GameQuestTemplateManager.GetGameQuestTemplate(this.mainQuestId);

        int trigger = template.triggers[this.index];
        int param = template.childQuestParams[this.index];

        return (  trigger == (int)GameConfig.QuestTrigger.StructureUpgrade)
            && (param == 13 || param == 14 || param == 11 || param == 16 || param == 26 || param == 15);
    }

    /// <summary>
    /// -1 means the step has no prerequisite step; any other value makes it start as `UnAccept`.
    /// </summary>
    public int preChildIndex = -1;
    public QuestCondition()
	{
	}
    /// <summary>
    /// Unlike the constructor, this never yields `canGet`: with `targetAmount` 0 the constructor
    /// gives `canGet` (0 &gt;= 0), but a reset gives `Nor` or `UnAccept`.
    /// </summary>
    public void ResetCondition()
    {
        nowAmount = 0;
        if (preChildIndex == -1)
        {
            isFinish = (int)QuestConstant.QuestState.Nor;
        }
        else
        {
            isFinish = (int)QuestConstant.QuestState.UnAccept;
        }
    }
    public QuestCondition(int id, string name, int nowAmount, int targetAmount,int childIndex,int _preChildIndex)
    {
        this.id = id;
        this.name = name;
        this.nowAmount = nowAmount;
        this.targetAmount = targetAmount;
        this.preChildIndex = _preChildIndex;
        this.index = childIndex;


        // Completion is checked before the prerequisite, so a step with `preChildIndex` 2 and
        // progress 5/5 starts as `canGet`, not `UnAccept`.
        if (this.nowAmount >= targetAmount)
        {
            this.isFinish = (int)QuestConstant.QuestState.canGet;
        }else if (preChildIndex == -1)
        {
            this.isFinish = (int)QuestConstant.QuestState.Nor;
        }
        else
        {
            this.isFinish = (int)QuestConstant.QuestState.UnAccept;
        }



    }

    /// <summary>
    /// Amounts above 10000 are scaled and suffixed with the unit text. With 25000, a unit without
    /// "K" gives 2.5 plus the unit, and a unit containing "K" gives 25 plus the unit. Exactly 10000
    /// is printed in full. The "0.#" format keeps at most one decimal, so 12345 gives 1.2 plus the
    /// unit.
    /// </summary>
    public string GetNowAmount()
    {
        string _nowAmount = nowAmount.ToString();
        if(nowAmount > 10000)
        {
            float f = (float)nowAmount / 10000;
            if (TextConstant.common_valueunity.Contains("K")) {
                f = (float)nowAmount / 1000;
            }
            _nowAmount = f.ToString("0.#") + TextConstant.common_valueunity;
        }
        return _nowAmount;
    }
    /// <summary>
    /// Formats `targetAmount` by the same rule as `GetNowAmount`.
    /// </summary>
    public string GetTargetAmount()
    {
        string _targetAmount = targetAmount.ToString();
        if (targetAmount > 10000)
        {
            float f = (float)targetAmount / 10000;
            if (TextConstant.common_valueunity.Contains("K")) {
                f = (float)targetAmount / 1000;
            }
            _targetAmount = f.ToString("0.#") + TextConstant.common_valueunity;
        }
        return _targetAmount;
    }
}
