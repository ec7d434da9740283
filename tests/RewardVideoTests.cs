/*
 * The tests drive the game through UI clicks and check what each reward video pays: a won battle's
 * rewards again, a lost battle's hero strength back, and time off or doubled rewards for an idle
 * run. Fight and StartIdleRun set up the battle or idle run that each video acts on. One test
 * restarts the town to check that the save keeps the tenth diamond video and the played time.
 * Another reads the guide's analytics events as recorded strings.
 */
using System;
using System.Threading;
using Xunit;

/// <summary>Reward videos that pay through GameMain, the save's time and the guide's analytics.</summary>
public class RewardVideoTests : GameTest
{
    /// <summary>
    /// Enters the given level of the first map area with an auto-picked army and waits up to 3000
    /// for panel_win, which appears for a loss too, since the lost-fight test finds "lose" under
    /// it.
    /// </summary>
    static void Fight(int level)
    {
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level" + level);
        Play.Click("BtnEnter");
        Play.Click("BtnAutoGetHero");
        Play.Click("BtnStartCombat");
        Assert.True(Play.WaitFor(() => Play.Find("ResultUI/panel_win") != null, 3000), "the battle did not end");
    }

    [Fact]
    public void AWonFightsVideoPaysTheLevelsRewardsAgain()
    {
        StartTown();
        CampaignTests.Army(2, 30);
        Fight(1);
        // Gold and item 101 are read after the battle has paid, so the asserts below measure only
        // the video's extra 200 gold and 5 items.
        int gold = GameMain.player.goldCoin, wheat = GameMain.player.bag.GetItemCountByTemplateId(101);
        Play.Click("ResultUI/Button_video");
        Assert.Equal(gold + 200, GameMain.player.goldCoin);
        Assert.Equal(wheat + 5, GameMain.player.bag.GetItemCountByTemplateId(101));
        // The button is gone after one use, so the video pays once per result.
        Assert.Null(Play.Find("ResultUI/Button_video"));
    }

    [Fact]
    public void ALostFightsVideoGivesTheHeroesTheirStrengthBack()
    {
        StartTown();
        CampaignTests.Army(1, 1, 30);
        MapCopyManager.Instance.GetMapcopy(3).SetLockState((int)MapcopyState.PassiveLock);
        Fight(3);
        Assert.NotNull(Play.Find("ResultUI/panel_win/lose"));
        // The lost battle took 7 of the first hero's 30 strength, leaving 23; the video restores
        // it to 30.
        Assert.Equal(30 - 7, GameMain.player.herosData[0].strength);
        Play.Click("ResultUI/Button_video");
        Assert.Equal(30, GameMain.player.herosData[0].strength);
    }

    /// <summary>Starts an idle run on the passed level 1 with one hero; four hours or the first duration.</summary>
    void StartIdleRun(bool fourHours)
    {
        StartTown();
        CampaignTests.Army(1, 0);
        MapCopyManager.Instance.GetMapcopy(1).SetLockState((int)MapcopyState.Pass);
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level1");
        Play.Click("UI_pve_guaji_main1(Clone)/BtnAutoGetHero");
        // Child 1 picks the four-hour duration; otherwise the first duration stays selected.
        if (fourHours) Play.Click("UI_pve_guaji_main1(Clone)/1");
        Play.Click("UI_pve_guaji_main1(Clone)/BtnStart");
        Assert.True(Play.WaitFor(() => Play.Find("UI_pve_guaji(Clone)") != null, 300), "the idle battle did not open");
        Play.Wait(5);
    }

    [Fact]
    public void TheIdleVideoTakesTheSpeedUpOffTheTimer()
    {
        StartIdleRun(fourHours: true);
        int time = MapCopyManager.Instance.GetMapcopy(1).time;
        Play.Click("UI_pve_guaji(Clone)/AbsSpeedbtn");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        // The video takes exactly one GameConfig.OnhookSpeedupTime off the run's remaining time.
        Assert.Equal(time - GameConfig.OnhookSpeedupTime, MapCopyManager.Instance.GetMapcopy(1).time);
    }

    [Fact]
    public void TheIdleDoublingVideoDoublesOnceWhileTheBagIsFull()
    {
        StartIdleRun(fourHours: false);   // half an hour, which the diamond speed-up ends
        Play.Click("UI_pve_guaji(Clone)/DiamondSpeedbtn");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        MapcopyLevelInstance run = MapCopyManager.Instance.GetMapcopy(1);
        int[] counts = run.rewards.ConvertAll(g => g.count).ToArray();
        // The bag is filled only after the counts are read, so collecting fails with BagIsFull
        // while the run still holds its rewards.
        MailTests.FillBag();

        Play.Click("UI_pve_guaji(Clone)/BtnDoubleReward");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Assert.Equal(TextConstant.BagIsFull, Text("go_Remind/child0"));
        // the run keeps its doubled rewards, and the button collects them with no second video
        Play.Click("UI_pve_guaji(Clone)/BtnDoubleReward");
        Assert.Null(Play.Find("UI_build_hh_submenu_warm/btn_ok"));
        // Each count is doubled only once, so a count of 3 must read 6, not 12.
        Assert.Equal(Array.ConvertAll(counts, c => 2 * c), run.rewards.ConvertAll(g => g.count).ToArray());
    }

    [Fact]
    public void ASaveHoldsTheTenthDiamondVideoAndThePlayedTime()
    {
        StartTown();
        int start = NetworkManager.GameStartTime;
        Play.Wait(150);
        for (int i = 0; i < 10; i++)
        {
            Play.Click("UI_HeadInfo/dayFlag");
            Play.Click("UI_build_hh_submenu_warm/btn_ok");
            Play.Wait(2);
        }
        // The tenth video saves the game, and lastSaveTime must land 5 to 8 seconds past the
        // server start time, counting the time played.
        Assert.InRange(GameMain.player.lastSaveTime - start, 5, 8);

        // the server's clock catches up with the seconds played, and the game starts again
        while (DateTimeOffset.UtcNow.ToUnixTimeSeconds() < start + 5) Thread.Sleep(50);
        StartTown();
        Assert.Equal(10, GameMain.player.adsGetDiamonCount);
        // The restart comes right after the save, so the town hall's offline time stays within -3
        // to 2.
        Assert.InRange(GameDataManager.GetTownHall().structureData.GetOfflineTime(), -3, 2);
    }

    [Fact]
    public void TheGuidesBeginStepsAndEndReachTheAnalytics()
    {
        StartTown(guide: true);
        // Starting with the guide logs guide 1 at step 0; the two clicks below move it to guide 3
        // at step 2.
        Assert.Contains("Event GuideStart, 0", Umeng.Analytics.Recorded);
        Assert.Contains("Event Guide, {引导ID: 1, 当前引导第几步: 0}", Umeng.Analytics.Recorded);
        Play.Click("btnNext");
        Play.Click("btnStructure");
        Assert.Contains("Event Guide, {引导ID: 3, 当前引导第几步: 2}", Umeng.Analytics.Recorded);
        Play.Click("housesParent/0/Button");
        Play.Click("BtnCreate");
        Play.Tap(540, 1082);
        Play.Wait(15);
        Play.Click("UI_BuildingOption/btn_ok");
        Play.Wait(15);
        Play.Tap(540, 1082);
        Play.Wait(15);
        Play.Click("BtnSpeedUp");
        Play.Click("BtnGoMap");
        Play.Wait(30);
        Play.Click("btnNext");
        // GuideFinished is recorded only after the whole build, speed-up and map sequence.
        Assert.Contains("Event GuideFinished, 0", Umeng.Analytics.Recorded);
    }
}
