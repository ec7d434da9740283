/*
 * Drives the prosperity gift button and the item shop through clicks, checking that each refuses
 * when its condition or currency is short and that a claimed gift cannot be taken twice. Both
 * tests start a fresh town and compare the player's balances before and after.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules left untried by the job tests: the prosperity gift and item shop refusals.</summary>
public class ExtraTests : GameTest
{
    [Fact]
    public void ProsperityGiftOpensAtItsValueAndPaysOnce()
    {
        StartTown();
        Play.Click("UI_HeadInfo/btnPropGift");   // below 50: only the next gift's hint
        Assert.Null(Play.Find("UI_prosperity_award(Clone)"));
        // Each home of this template adds 12 prosperity (see HomesAddProsperityAndResidents),
        // which is what lifts the town past the gift's threshold.
        Place(100259, 15, 19);
        Place(100259, 17, 19);
        // a road refreshes the prosperity shown, which opens the gift
        LayRoad(12, 13, 16);
        // Balances are read only after the homes and road, so the asserts below measure the gift
        // alone.
        int gold = GameMain.player.goldCoin, diamonds = GameMain.player.diamond;

        Play.Click("UI_HeadInfo/btnPropGift");
        Assert.Equal("x1000", Text("UI_prosperity_award(Clone)/itemCounts0"));
        Play.Click("UI_prosperity_award(Clone)/btnGet");
        Assert.Equal(gold + 1000, GameMain.player.goldCoin);
        Assert.Equal(diamonds + 10, GameMain.player.diamond);
        // A second tap after claiming opens no award panel and leaves gold as it was.
        Play.Click("UI_HeadInfo/btnPropGift");
        Assert.Null(Play.Find("UI_prosperity_award(Clone)"));
        Assert.Equal(gold + 1000, GameMain.player.goldCoin);
    }

    [Fact]
    public void ItemShopRefusesAGoodWithoutGoldAndABundleWithoutDiamonds()
    {
        StartTown();
        // Seeding Unity's random generator before the shop opens fixes which limited goods it
        // draws, so the same id is found on every run.
        UnityEngine.Random.InitState(7);   // a repeatable draw of the limited goods
        Play.Click("Btn_mall");
        // The first entry is skipped, then the first template with buyType 1 is taken; its gold is
        // set one short of its shopPrice below.
        int id = LocalDataManager.TimelimitedShop.Skip(1).First(i => ItemTemplateManager.GetGameItemTemplate(i) is GameItemTemplate t && t.buyType == 1);
        GameMain.player.goldCoin = ItemTemplateManager.GetGameItemTemplate(id).shopPrice - 1;
        Play.Click(id + "/child1");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Assert.Equal(TextConstant.NotEnoughCoin, Text("go_Remind/child0"));
        // Neither gold nor bag moves, and the good stays in the limited list.
        Assert.Equal(ItemTemplateManager.GetGameItemTemplate(id).shopPrice - 1, GameMain.player.goldCoin);
        Assert.Equal(0, GameMain.player.bag.GetItemCountByTemplateId(id));
        Assert.Contains(id, LocalDataManager.TimelimitedShop);

        Play.Click("arr_Toggle2");   // bundles for diamonds
        GameMain.player.diamond = 0;
        // The bundle's buy button is found by position and its path rebuilt with Play.PathOf so
        // Click can reach it.
        Play.Click(Play.PathOf(Play.Find("content_Grid/itemPanelTemplate(Clone)/child0").transform.GetChild(0).GetChild(1)));
        Play.Click("item_Buy_Diamond_Button");
        Assert.Equal(0, GameMain.player.diamond);
        Assert.Equal(0, GameMain.player.bag.GetHadItemGridsCount());
    }
}
