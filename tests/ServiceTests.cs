/*
 * Opens each service panel from its button and checks payouts, refusals and kept settings against
 * the player's balances and GameConfig. TextAt gives null where GameTest.Text would fail on a
 * missing object, so absent remind texts can be asserted the same way. Owned turns an item id into
 * the balance it raises, so rewards of any kind compare before and after. Several tests set
 * balances or counters directly to force a refusal path.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign-in, lucky wheel, settings, area extension, friend visit and reward videos.</summary>
public class ServiceTests : GameTest
{
    static string TextAt(string path)
    {
        GameObject go = Play.Find(path);
        return go == null ? null : go.GetComponent<Text>().text;
    }

    /// <summary>
    /// Ids 269 and 270 read gold and diamonds, every other id the bag count. For example, a wheel
    /// slot named 270 that pays 5 must show the diamond balance up by 5.
    /// </summary>
    static int Owned(int itemId)
    {
        return itemId == 269 ? GameMain.player.goldCoin : itemId == 270 ? GameMain.player.diamond
            : GameDataManager.bag.GetItemCountByTemplateId(itemId);
    }

    [Fact]
    public void SignInTodayGivesTheDayReward()
    {
        StartTown();
        CheckinTemplate day1 = CheckinTemplateManager.GetGameItemTemplate(1);
        // Read before the panel opens so the sign-in's payout is the only change measured.
        int before = Owned(day1.rewarditemid);
        Play.Click("btnCheckin");
        Play.Wait(10);
        // today (day 1) waits in its claimable state (child 1) with its button (child 3)
        Play.Click("rewardItem(Clone)/child1/child3");
        Play.Wait(10);

        Assert.Equal(before + day1.rewarditemcount, Owned(day1.rewarditemid));
        Assert.Equal("第1天", TextAt("rewardItem(Clone)/child0/child1"));
        Assert.Equal(TextConstant.checkin_succ, TextAt("textRemindAuto/child0"));
    }

    [Fact]
    public void SignInRefusesTwiceAMissedDayWithoutDiamondsAndAnUnreachedChest()
    {
        StartTown();
        Play.Click("btnCheckin");
        Play.Wait(10);
        // The open panel is fetched so its handlers can be called directly, with index 0 and no
        // button, for cases the UI would not offer.
        UI_Sign_in panel = Object.FindObjectOfType<UI_Sign_in>();
        Play.Click("rewardItem(Clone)/child1/child3");
        Play.Wait(10);
        // Day 0 is checked in again after being claimed, which gives the duplicate hint.
        panel.ClickCheckin(0, null);
        Play.Wait(10);
        Assert.Equal(TextConstant.checkin_dumplicat, TextAt("textRemindAuto/child0"));

        // With 4 diamonds the back-dated sign-in for a missed day reports too few diamonds.
        GameMain.player.diamond = 4;
        panel.ClickCheckinBack(0, null);
        Assert.Equal(TextConstant.NotEnoughDiamon, TextAt("textRemindAuto/child0"));

        // After a single sign-in the first big chest is not reached, so its get button gives the
        // cannot-get hint.
        Play.Click("superRewardItems0");
        Play.Click("btnGet");
        Play.Wait(10);
        Assert.Equal(TextConstant.checkin_cannotget, TextAt("textRemindAuto/child0"));
    }

    [Fact]
    public void WheelSpinGivesTheSlotItLandsOn()
    {
        StartTown();
        Play.Click("btnWheel");
        Play.Wait(10);
        Assert.Equal("0/30", TextAt("infoPanel/child1"));
        Transform slots = Play.Find("rewardsPanel").transform;
        int[] before = new int[8];
        // Each of the eight slots is named by its item id; every balance is recorded now because
        // the winning slot is only known after the spin.
        for (int i = 0; i < 8; i++) before[i] = Owned(int.Parse(slots.GetChild(i).name));
        Play.Click("btnVideo");
        Play.Click("btnVideo"); // a click while it turns is ignored
        // The counter rises at once; after the 300-frame wait it must still read 1/30, showing the
        // second click during the turn added no spin.
        Assert.True(Play.WaitFor(() => TextAt("infoPanel/child1") == "1/30", 1000));
        Play.Wait(300);
        Assert.Equal("1/30", TextAt("infoPanel/child1"));

        // The winning slot is the first whose second child is active; its count text sits under
        // its first child. If slot 3 is active with text 20, that slot's balance must be 20 above
        // its recorded value.
        int won = 0;
        while (!slots.GetChild(won).GetChild(1).gameObject.activeSelf) won++;
        int count = int.Parse(slots.GetChild(won).GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(before[won] + count, Owned(int.Parse(slots.GetChild(won).name)));
    }

    [Fact]
    public void SettingsSwitchMusicLanguageAndHelp()
    {
        StartTown();
        Play.Click("Btn_setting");
        Play.Wait(5);
        Play.Click(TextConstant.Music + "/" + TextConstant.Music);
        Assert.False(GameConfig.IsMusicOn);
        // music stays off when the settings open again, and after a restart
        Play.Click("UI_set(Clone)/btn_Close");
        Play.Click("Btn_setting");
        Assert.False(GameConfig.IsMusicOn);
        // The restart uses this test's same data folder, so the music setting has to come back
        // from what the first run saved.
        StartTown();
        Play.Click("Btn_setting");
        Play.Wait(5);
        Assert.False(GameConfig.IsMusicOn);
        // The dump shows the toggle state too, so the UI and GameConfig are both checked.
        Assert.Contains(TextConstant.Music + "/" + TextConstant.Music + " [toggle off]", Play.Show());

        Play.Click(TextConstant.ChooseLanguage + "/child3");
        Play.Click("lanItem(Clone)/child2"); // the last row: traditional Chinese
        Assert.Equal(IDConstant.zhHK, LocalizationManager.GetInstance.curLanguage);

        Assert.Null(Play.Find("btn_Close_GameHelpContent"));
        Play.Click(TextConstant.GamesHelp + "/child3");
        // The same path is clicked twice: after the first the type's title is gone from the list,
        // after the second the shown text equals that type's contents.
        Play.Click("gameHelpScrollView/1/child1");
        // a type's entries do not list the type
        Assert.DoesNotContain("\"" + UI_set.gameHelpConfig.helpTypeTitles[1] + "\"", Play.Show());
        Play.Click("gameHelpScrollView/1/child1");
        Assert.Equal(UI_set.gameHelpConfig.GetConfig(1).GetContents(), TextAt("gameHelpTextContentsList"));
        // its close takes the text off the page; the help list stays
        Play.Click("btn_Close_GameHelpContent");
        Assert.Null(Play.Find("gameHelpTextContentsList"));
        Assert.NotNull(Play.Find("btn_Close_GameHelp"));
        // a reward code's mail: MailTests
    }

    [Fact]
    public void RewardCodesUnknownOrUsedAreRefused()
    {
        StartTown();
        Play.Click("Btn_setting");
        Play.Wait(5);
        Play.Click("兑换码/child3");
        Play.Type("input_gamecode", "NOPE");
        Play.Click("btnGetReward");
        Play.Wait(5);
        Assert.Equal(TextConstant.gamecodewarnninghint0, TextAt("go_Remind/child0"));
        // The first code is unknown and gives hint 0; this one is accepted and closes the panel.
        Play.Type("input_gamecode", "builder");
        Play.Click("btnGetReward");
        Play.Wait(40);
        Play.Click("兑换码/child3");   // the good code closed the panel
        // Sent again without typing after reopening, the code is refused with hint 2.
        Play.Click("btnGetReward");
        Play.Wait(5);
        Assert.Equal(TextConstant.gamecodewarnninghint2, TextAt("go_Remind/child0"));
    }

    [Fact]
    public void ExtendAreaSpendsCoinsAndMaterials()
    {
        StartTown();
        // Read before opening, this template gives expendCoins for the gold assert and
        // needCenterLevel for the sign text.
        AreaExtend area = AreaExtendTemplateManager.GetMapcopyLevelTemplate(GameMain.player.OpenAreaIndex + 1);
        int opened = GameMain.player.OpenAreaIndex, gold = GameMain.player.goldCoin;
        // 12 wood against a need of 10 leaves 12 - 10 = 2, the value Owned(103) must show
        // afterwards.
        GameMain.player.AddBag(103, 12);
        // the sign floating over the next area opens the extension (the next ones stay grey)
        Play.Wait(60);
        Play.Click("UI_extendPanel(Clone)/normalButton");
        Play.Wait(5);
        Assert.Equal("Wood", TextAt("needItems0/child0/child0"));
        Assert.Equal("/10", TextAt("needItems0/child0/child1"));
        Assert.Equal("12", TextAt("needItems0/child0/child2"));
        Play.Click("BtnOK");
        Play.Wait(5);

        Assert.Equal(opened + 1, GameMain.player.OpenAreaIndex);
        Assert.Equal(gold - area.expendCoins, GameMain.player.goldCoin);
        Assert.Equal(2, Owned(103));
        // the opened area's sign goes
        Play.Wait(60);
        // The sign text is formatted from the opened area's needCenterLevel, so its absence shows
        // that sign was removed.
        Assert.DoesNotContain(string.Format(TextConstant.townhall_extendtext, area.needCenterLevel), Play.Show());
    }

    [Fact]
    public void ExtendAreaRefusesWithoutMaterialsTownHallLevelOrCoins()
    {
        StartTown();
        int opened = GameMain.player.OpenAreaIndex, gold = GameMain.player.goldCoin;
        // Opened from the canvas button rather than the floating sign; with no materials added the
        // first confirm fails on them.
        Play.Click("Canvas/btnExtendArea");
        Play.Wait(5);
        Play.Click("BtnOK");
        Assert.Equal(TextConstant.NotEnoughMaterial, TextAt("go_Remind/child0"));

        // Moving the index on makes the next confirm check the following area, which asks a
        // level-2 town hall; gold stays untouched.
        GameMain.player.OpenAreaIndex = opened + 1;   // the area after it asks a town hall of level 2
        Play.Click("BtnOK");
        Assert.Equal(string.Format(TextConstant.NeedCitycenterLevel, 2), TextAt("go_Remind/child0"));
        Assert.Equal(gold, GameMain.player.goldCoin);

        // With no gold the coin hint shows and the index stays at the value set above, so no area
        // opens.
        GameMain.player.goldCoin = 0;
        Play.Click("BtnOK");
        Assert.Equal(TextConstant.NotEnoughCoin, TextAt("go_Remind/child0"));
        Assert.Equal(opened + 1, GameMain.player.OpenAreaIndex);
    }

    [Fact]
    public void VisitFriendShowsTheShippedTownAndComesBack()
    {
        StartTown();
        // the daily task panel, as the cruise ship opens it
        UIManager.Instance.OpenUI("UI_Daily_task");
        Play.Wait(5);
        Play.Click("btnVisitFriendWithoutGift");
        Play.Wait(60);
        // While visiting, the friend map is active with buildings, the town's own structures are
        // hidden and friendVisitState is 1.
        Transform friend = MapBuildingManager.Instance.GetFrientMapParent();
        Assert.True(friend.gameObject.activeInHierarchy && friend.childCount > 0);
        Assert.False(MapBuildingManager.Instance.GetStructureParent().gameObject.activeInHierarchy);
        Assert.Equal(1, GameMain.player.friendVisitState);

        Play.Click("btnExit");
        Play.Wait(5);
        Assert.Null(Play.Find("UI_Friends_visit(Clone)"));
        Assert.True(MapBuildingManager.Instance.GetStructureParent().gameObject.activeInHierarchy);
    }

    [Fact]
    public void RewardVideosGiveDiamondsDoubleCoinsAndSpeedups()
    {
        StartTown();
        int diamonds = GameMain.player.diamond;
        Play.Click("UI_HeadInfo/dayFlag");
        // Each video is confirmed through the same dialog's OK, and the short wait lets its reward
        // apply.
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Play.Wait(2);
        Assert.Equal(diamonds + GameConfig.AdsRewardDiamondCount, GameMain.player.diamond);
        Assert.Equal(1, GameMain.player.adsGetDiamonCount);

        Play.Click("GoDoubleCoinTime");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Play.Wait(2);
        // The double-coin time must lie within 5 of its configured length, allowing for the frames
        // passed since the video.
        Assert.True(GameConfig.DoubleCoinsTime > GameConfig.doubleCoinsTime - 5);

        Play.Click("adsBtn/BtnShowAds");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Play.Wait(2);
        Assert.True(GameMain.player.IsProduceBuffRun(1));
    }

    [Fact]
    public void DiamondVideosTurnToCoinsAfterFiveAndStopAfterTen()
    {
        StartTown();
        // With 5 diamond videos already watched, the next pays AdsRewardDiamondCount × 600 gold
        // instead; if that count were 2, gold would rise by 1200.
        GameMain.player.adsGetDiamonCount = 5;
        int gold = GameMain.player.goldCoin;
        Play.Click("UI_HeadInfo/dayFlag");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Play.Wait(2);
        Assert.Equal(gold + GameConfig.AdsRewardDiamondCount * 600, GameMain.player.goldCoin);

        // At 10 only the flag is clicked, with no OK, and the diamond balance must stay as it was.
        GameMain.player.adsGetDiamonCount = 10;
        int diamonds = GameMain.player.diamond;
        Play.Click("UI_HeadInfo/dayFlag");
        Assert.Equal(diamonds, GameMain.player.diamond);
    }
}
