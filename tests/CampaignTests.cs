/*
 * Plays the campaign map through Play: a full battle on level 1, an idle run on a level already
 * passed, and the refusals when a barracks, an open level, an army or enough hero strength is
 * missing. Army and Level.SetLockState set up the town directly instead of through the game's
 * screens. The clicks follow the menu order: BtnGoMap, map entry 1, a level, then the battle or
 * idle panel. The tests then read lockState and onhookState from MapCopyManager's level instances.
 */
using UnityEngine;
using Xunit;

public class CampaignTests : GameTest
{
    /// <summary>What the barracks and the tavern give a player: a barracks with trained infantry and
    /// resting heroes (added as UI_Guide hands a hero out).</summary>
    internal static void Army(int heroes, int soldiers, int strength = 60)
    {
        // The barracks is placed first; without it the battle is refused, as
        // BattleNeedsABarracksAnOpenLevelAndAnArmy shows.
        Place(100060, 24, 12);
        for (int i = 0; i < heroes; i++)
        {
            HeroData hero = ActorsManager.SpawnGuideHero(5001);
            // Each hero gets a fresh instance id before AddHero. The hero select list names its
            // items by this id, which the idle test clicks.
            hero.instanceId = ActorsManager.GetHeroNewInstanceId();
            ActorsManager.AddHero(hero);
            hero.SetHeroState(GameConfig.HeroWorkState.Rest);
            hero.strength = strength;
        }
        // The soldiers go to the first soldier upgrade instance. With 0 soldiers, the heroes alone
        // are not enough for a battle.
        GameMain.player.soldierUpgradeInstances[0].AddCount(soldiers);
    }

    static MapcopyLevelInstance Level(int id) { return MapCopyManager.Instance.GetMapcopy(id); }

    [Fact]
    public void CampaignBattleWinsTheLevelAndItsRewards()
    {
        StartTown();
        Army(2, 30);
        int gold = GameMain.player.goldCoin;
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level1");
        Play.Click("BtnEnter");
        Play.Click("BtnAutoGetHero");
        // BtnAutoGetHero picks both resting heroes, shown as 2 of 5 places.
        Assert.Equal(TextConstant.tuitu_herocountlabel + "2/5", Text("hero_title_panel/hero_count"));
        Play.Click("BtnStartCombat");
        // Waits up to 3000 steps for the win panel. A loss or a stalled battle fails the test with
        // this message.
        Assert.True(Play.WaitFor(() => Play.Find("ResultUI/panel_win/win") != null, 3000), "the battle did not end");

        Assert.Equal("X200", Text("ResultUI/panel_win/award_panel/child0/child2/child1"));
        Assert.Equal(gold + 200, GameMain.player.goldCoin);
        // Every hero loses 5 strength in the battle: 60 - 5 = 55.
        Assert.All(GameMain.player.herosData, h => Assert.Equal(60 - 5, h.strength));
        Assert.Equal((int)MapcopyState.Pass, Level(1).lockState);
        // Winning passes level 1 and moves level 2 to PassiveLock. The map shows that state in
        // level 2's label once it is reopened.
        Assert.Equal((int)MapcopyState.PassiveLock, Level(2).lockState);
        Play.Click("BtnEndQuit");
        Play.Click("UI_map(Clone)/1/child0");
        Assert.Equal(TextConstant.MapcopyState[(int)MapcopyState.PassiveLock], Text("LevelList/level2/child3"));
    }

    [Fact]
    public void IdleRunOnAPassedLevelBringsItsDrops()
    {
        StartTown();
        Army(2, 0);
        // Marked as passed directly, so clicking level1 opens the idle panel instead of the
        // battle.
        Level(1).SetLockState((int)MapcopyState.Pass);
        int diamonds = GameMain.player.diamond;
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level1");
        Play.Click("UI_pve_guaji_main1(Clone)/heroGrid/hero0");
        Play.Click("UI_pve_tuitu_hero_select(Clone)/ItemList/HeroItem(Clone)/" + GameMain.player.herosData[0].instanceId);
        Play.Click("UI_pve_tuitu_hero_select(Clone)/BtnOK");
        Play.Click("UI_pve_guaji_main1(Clone)/BtnStart");
        Assert.True(Play.WaitFor(() => Play.Find("UI_pve_guaji(Clone)") != null, 300), "the idle battle did not open");
        Assert.Equal((int)HookState.Hooking, Level(1).onhookState);
        // Starting an idle run takes 5 strength, as a battle does.
        Assert.Equal(60 - 5, GameMain.player.herosData[0].strength);

        Play.Click("UI_pve_guaji(Clone)/BtnClose");
        Play.Click("UI_map(Clone)/BtnOnhook");
        // Speeding up with diamonds costs 60 here and finishes the run at once, giving HookOK.
        Play.Click("OnhookItem(Clone)/ui_gps_sence_1/speedup_zuan");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Assert.Equal(diamonds - 60, GameMain.player.diamond);
        Assert.Equal((int)HookState.HookOK, Level(1).onhookState);
        // The reward for item 101 is read before collecting. Find gives null if the level lists no
        // such reward, and reading count would then throw.
        OnhookGrid wheat = Level(1).rewards.Find(g => g.itemId == 101);
        int had = GameMain.player.bag.GetItemCountByTemplateId(101);

        Play.Click("OnhookItem(Clone)/ui_gps_sence_1/stopAndcollect_Button");
        Play.Click("get_button_panel/obtainAnduse_button");
        Assert.Equal(had + wheat.count, GameMain.player.bag.GetItemCountByTemplateId(101));
        Assert.Equal((int)HookState.None, Level(1).onhookState);
    }

    [Fact]
    public void BattleNeedsABarracksAnOpenLevelAndAnArmy()
    {
        StartTown();
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        // A new town has level 2 still locked, so clicking it opens no monster panel.
        Play.Click("LevelList/level2");
        Assert.Null(Play.Find("UI_pve_tuitu_monster(Clone)"));
        Play.Click("LevelList/level1");
        Play.Click("BtnEnter");
        Assert.Contains(TextConstant.ArmyNeedBarracks, Play.Show());
        Assert.Null(Play.Find("UI_pve_tuitu_hero(Clone)"));

        // Now there is a hero but no soldiers: entering works, but starting the battle is refused
        // with CombatArmyIsNull.
        Army(1, 0);
        Play.Click("BtnEnter");
        Play.Click("BtnStartCombat");
        Assert.Contains(TextConstant.CombatArmyIsNull, Play.Show());
        Assert.Null(Play.Find("UI_pve_tuitu(Clone)"));
    }

    [Fact]
    public void IdleNeedsHeroesWithStrengthAboveTheLimit()
    {
        StartTown();
        // Strength exactly at Hong_Strength_Limit is not enough. Auto pick takes none (0/5), and
        // starting is refused with the hooking state left at None.
        Army(2, 0, GameConfig.Hong_Strength_Limit);
        Level(1).SetLockState((int)MapcopyState.Pass);
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level1");
        Play.Click("UI_pve_guaji_main1(Clone)/BtnAutoGetHero");
        Assert.Equal("0/5", Text("UI_pve_guaji_main1(Clone)/heroItemsCount_text"));
        Play.Click("UI_pve_guaji_main1(Clone)/BtnStart");
        Assert.Contains(TextConstant.HeroStrengthAllNoEnough, Play.Show());
        Assert.Equal((int)HookState.None, Level(1).onhookState);
    }
}
