using Xunit;

public class QuestTests : GameTest
{
    [Fact]
    public void MainQuestShowsProgressAndPaysTheChildReward()
    {
        StartTown();
        Play.Wait(60);
        Assert.Contains("Tasks0/child1/child0/child3/child1: \"0/3\"", Play.Show());
        // the step's reward shows while its button is held
        Play.Press("Btns_ShowRewards0");
        Assert.Contains("Panel_Rewards0/child1/child1/child0/child1: \"x100\"", Play.Show());
        Play.Release("Btns_ShowRewards0");
        Assert.DoesNotContain("Panel_Rewards0", Play.Show());

        // each road confirm counts one, and the bar shows it at once
        LayRoad(12, 13, 13);
        Assert.Contains("Tasks0/child1/child0/child3/child1: \"1/3\"", Play.Show());
        LayRoad(12, 14, 14);
        LayRoad(12, 15, 15);
        Play.Wait(60);
        Assert.Contains("Tasks0/child1/child0/child3/child1: \"3/3\"", Play.Show());
        int gold = GameMain.player.goldCoin;
        Play.Click("Tasks0/child1/child0/child5");
        Play.Wait(60);

        QuestionInstance quest = GameMain.player.mainQuestInstance;
        Assert.Equal(gold + 100, GameMain.player.goldCoin);
        Assert.True(quest.questConditions[0].isGotReward());
        Assert.True(quest.questConditions[1].isUnFinished());
        Assert.Contains("\"Speed up a building\"", Play.Show());
    }

    [Fact]
    public void TheTaskButtonsPanelPaysTheQuestOnceEveryStepIsClaimed()
    {
        StartTown();
        for (int y = 13; y <= 15; y++) LayRoad(12, y, y);
        Play.Click("btnTask");
        int gold = GameMain.player.goldCoin, wood = GameMain.player.bag.GetItemCountByTemplateId(103);

        Play.Click("btnGetMain");   // its steps are not claimed yet: nothing paid
        Play.Click("btnMain0");
        Assert.Equal(gold + 100, GameMain.player.goldCoin);
        // a bag extension confirms a diamond cost: the "speed up" step
        Play.Click("showBagBtn");
        Play.Click("BtnAddGrid");
        Play.Click("UI_build_submenu_speedup/btn_ok");
        Play.Click("UI_bag(Clone)/btnClose_Back");
        Play.Click("btnMain1");
        Play.Click("btnGetMain");

        Assert.Equal(gold + 600, GameMain.player.goldCoin);
        Assert.Equal(wood + 10, GameMain.player.bag.GetItemCountByTemplateId(103));
        Assert.Contains("Tasks0/child1/child0/child1: \"Collect from the bank\"", Play.Show());
    }

    [Fact]
    public void ChildQuestWaitsForItsPredecessorAndCountsOnlyWhenOpen()
    {
        StartTown();
        QuestionInstance quest = GameMain.player.mainQuestInstance;
        int gold = GameMain.player.goldCoin;

        // speeding up (confirming a diamond cost) before child 0 is rewarded does not count for child 1
        Play.Click("showBagBtn");
        Play.Click("BtnAddGrid");
        Play.Click("UI_build_submenu_speedup/btn_ok");
        task_main_button.Instance.Click_GetReward(1);

        Assert.True(quest.questConditions[1].isUnAccept());
        Assert.Equal(0, quest.questConditions[1].nowAmount);
        Assert.Equal(gold, GameMain.player.goldCoin);
    }

    [Fact]
    public void TheShipOpensTheDailyTasksWithTheDoneStep()
    {
        StartTown();
        // a bag extension confirms a diamond cost: the daily "speed up" task
        Play.Click("showBagBtn");
        Play.Click("BtnAddGrid");
        Play.Click("UI_build_submenu_speedup/btn_ok");
        Play.Click("UI_bag(Clone)/btnClose_Back");

        PanAndTap(Building(100327));
        Assert.True(UIManager.Instance.IsUIOpenByName("UI_Daily_task"));
        Assert.Contains("\"1/1\"", Play.Show());
    }

    [Fact]
    public void TheFirstDailyChestPaysAfterFiveDailyTasks()
    {
        StartTown();
        Play.Click("showBagBtn");
        Play.Click("BtnAddGrid");
        Play.Click("UI_build_submenu_speedup/btn_ok");
        Play.Click("UI_bag(Clone)/btnClose_Back");
        // a road confirm, a bank take-out, a sign-in and a wheel spin raise these
        QuestionManager quests = MonoSingletion<QuestionManager>.Instance;
        quests.AddPutRoad(1);
        quests.AddBankGetcount(1);
        quests.AddCheckin(1);
        quests.AddChoujiang(1);

        PanAndTap(Building(100327));
        int diamonds = GameMain.player.diamond;
        Play.Click("stepQuestObjs0/child2");
        Assert.Equal(diamonds + GameConfig.dailyQuestStepReward[0], GameMain.player.diamond);
        Assert.Equal(new[] { 2, 0, 0 }, GameMain.player.dailyQuestStepState);
    }
}
