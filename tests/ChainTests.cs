using UnityEngine;
using Xunit;

/// <summary>A new player from the first start, by input only: the guide, a barracks, a tavern and a
/// hero house from the building list, heroes, soldiers, campaign level 1, an idle battle on it.</summary>
public class ChainTests : GameTest
{
    static void Build(int tab, int item)
    {
        Play.Click("btnStructure");
        Play.Click("tabs" + tab);
        Play.Click("housesParent/" + item + "/Button");
        Play.Click("BtnCreate");
        Play.Click("UI_BuildingOption/btn_ok");
        Play.Wait(15);
    }

    [Fact]
    public void ANewPlayerGoesFromTheGuideToAnIdleBattle()
    {
        StartTown(guide: true);
        Play.Click("btnNext");
        Play.Click("btnStructure");
        Play.Click("housesParent/0/Button");
        Play.Click("BtnCreate");
        Play.Tap(540, 1082);   // a free cell beside the town hall at the screen centre
        Play.Wait(15);
        Play.Click("UI_BuildingOption/btn_ok");
        Play.Wait(15);
        Play.Tap(540, 1082);
        Play.Wait(15);
        Play.Click("BtnSpeedUp");
        Play.Click("BtnGoMap");
        Play.Wait(30);
        Play.Click("btnNext");
        Assert.Equal(1, GameMain.player.isGuided);
        Play.Click("BtnReturn");
        Play.Wait(30);

        int gold = GameMain.player.goldCoin;
        Build(2, 1);   // barracks
        Build(4, 1);   // tavern
        Build(4, 0);   // hero house
        Assert.Equal(gold - 2800, GameMain.player.goldCoin);
        Play.Wait(31 * 30);
        Play.Click("Btn_Nav");
        Play.Click("Canvas/UI_BuildingNav(Clone)/3");
        Play.Click("Canvas/UI_BuildingNav(Clone)/List/3");   // the tavern, to the screen centre
        Play.Wait(30);
        Play.Tap(540, 960);
        Play.Wait(15);
        Play.Click("UI_build_tavern(Clone)/1/child7");
        Play.Click("BtnCloseHeroInfo");
        Play.Click("UI_build_tavern(Clone)/2/child7");
        Play.Click("BtnCloseHeroInfo");
        Play.Click("UI_build_tavern(Clone)/btnClose_Back");
        Play.Wait(30);
        Assert.Equal(2, GameMain.player.herosData.Count);
        Play.Tap(540, 1082);   // the barracks, one cell below
        Play.Wait(15);
        Play.Type("drill_InputField", "30");
        Play.Click("drill_Btn");
        Assert.Equal(30, GameMain.player.soldierUpgradeInstances[0].SoldierCount);
        Play.Click("UI_build_barracks(Clone)/btnClose_Back");
        Play.Wait(30);

        gold = GameMain.player.goldCoin;
        Play.Click("BtnGoMap");
        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level1");
        Play.Click("BtnEnter");
        Play.Click("BtnAutoGetHero");   // only the hero with a home rests and may fight
        Play.Click("BtnStartCombat");
        Assert.True(Play.WaitFor(() => Play.Find("ResultUI/panel_win/win") != null, 3000), "the battle was not won");
        Assert.Equal(gold + 200, GameMain.player.goldCoin);
        Play.Click("BtnEndQuit");

        Play.Click("UI_map(Clone)/1/child0");
        Play.Click("LevelList/level1");
        Play.Click("UI_pve_guaji_main1(Clone)/heroGrid/hero0");
        Play.Click("UI_pve_tuitu_hero_select(Clone)/ItemList/HeroItem(Clone)/1");
        Play.Click("UI_pve_tuitu_hero_select(Clone)/BtnOK");
        Play.Click("UI_pve_guaji_main1(Clone)/BtnStart");
        Play.Wait(30);
        Play.Click("UI_pve_guaji(Clone)/BtnClose");
        Play.Click("UI_map(Clone)/BtnOnhook");
        Play.Click("OnhookItem(Clone)/ui_gps_sence_1/speedup_zuan");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        int wheat = GameMain.player.bag.GetItemCountByTemplateId(101);
        int drop = MapCopyManager.Instance.GetMapcopy(1).rewards.Find(g => g.itemId == 101).count;
        Play.Click("OnhookItem(Clone)/ui_gps_sence_1/stopAndcollect_Button");
        Play.Click("get_button_panel/obtainAnduse_button");
        Assert.Equal(wheat + drop, GameMain.player.bag.GetItemCountByTemplateId(101));
        Assert.Equal((int)HookState.None, MapCopyManager.Instance.GetMapcopy(1).onhookState);
    }
}
