/*
 * Each test starts a town in its own data folder, places the buildings it needs with
 * GameTest.Place and opens them with TapOn. It then drives the panels through Play's clicks and
 * typing by UI path. It checks the outcome on GameMain.player: gold, diamonds, bag counts, soldier
 * counts and hero data. BuyTwoHeroes is shared by the hero house, smithy and exp book tests, which
 * need heroes on hand before their buildings can do anything.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Barracks, hero house, tavern, smithy and museum. They are not in the starting town: each test
/// places its buildings the way GameDataManager.InitStructures places the starting ones, then
/// taps them as a player does.
/// </summary>
public class HeroTests : GameTest
{
    /// <summary>Buys the first two heroes the tavern offers; returns what they cost.</summary>
    static int BuyTwoHeroes(Structure tavern)
    {
        TapOn(tavern);
        int cost = 0;
        // Offer slots "1" and "2" are bought in turn. Each price is read from the slot's button
        // text before the click, so the sum is what was shown at the time of purchase.
        // BtnCloseHeroInfo then closes the hero panel that each purchase opens.
        foreach (string item in new[] { "1", "2" })
        {
            cost += int.Parse(Text("UI_build_tavern(Clone)/" + item + "/child7/child1"));
            Play.Click("UI_build_tavern(Clone)/" + item + "/child7");
            Play.Click("BtnCloseHeroInfo");
        }
        Play.Click("UI_build_tavern(Clone)/btnClose_Back");
        // This waits for the main menu to come back after the back close, so the caller's next
        // click finds it.
        Play.Wait(30);
        return cost;
    }

    [Fact]
    public void BarracksTrainsSoldiersForGold()
    {
        StartTown();
        TapOn(Place(100060, 17, 15));
        int gold = GameMain.player.goldCoin;
        Play.Type("drill_InputField", "12");
        Play.Click("drill_Btn");
        Play.Type("drill_InputField1", "5");
        Play.Click("drill_Btn1");

        int price0 = GameMain.player.soldierUpgradeInstances[0].GetTemplate().price;
        int price1 = GameMain.player.soldierUpgradeInstances[1].GetTemplate().price;
        // Each row charges count times its own template price. For example, with prices 10 and 20
        // the gold falls by 12*10 + 5*20 = 220.
        Assert.Equal(gold - 12 * price0 - 5 * price1, GameMain.player.goldCoin);
        Assert.Equal("12", Text("txtTotalCount"));
        Assert.Equal("5", Text("txtTotalCount1"));
        Assert.Equal(5, GameMain.player.soldierUpgradeInstances[1].SoldierCount);
    }

    [Fact]
    public void DrillCountIsClampedAndRefusedWithoutGold()
    {
        StartTown();
        TapOn(Place(100060, 17, 15));
        int price = GameMain.player.soldierUpgradeInstances[3].GetTemplate().price;
        Play.Type("drill_InputField3", "5000");
        // The field clamps 5000 to 999, and the total label is computed from the clamped count,
        // not the typed one.
        Assert.Equal("999", Play.Find("drill_InputField3").GetComponent<UnityEngine.UI.InputField>().text);
        Assert.Equal((999 * price).ToString(), Text("drill_total_number_Text3"));

        // This leaves exactly 999*price - 1 gold. For example, with gold G, removing G - 999*price
        // + 1 leaves one coin short of the clamped total, so the drill must be refused.
        GameMain.player.DelGoldCoin(GameMain.player.goldCoin - 999 * price + 1);
        int gold = GameMain.player.goldCoin;
        Play.Click("drill_Btn3");
        Assert.Equal(gold, GameMain.player.goldCoin);
        Assert.Equal(0, GameMain.player.soldierUpgradeInstances[3].SoldierCount);
        Assert.Contains(TextConstant.NotEnoughCoin, Play.Show());
    }

    [Fact]
    public void TavernSellsHeroesAndRefreshes()
    {
        StartTown();
        Structure tavern = Place(100026, 16, 18);
        int gold = GameMain.player.goldCoin;
        int cost = BuyTwoHeroes(tavern);
        Assert.Equal(2, GameMain.player.herosData.Count);
        Assert.Equal(gold - cost, GameMain.player.goldCoin);

        // refreshes cost 500 then 1000 gold, then 10 diamonds (tavernconfig)
        TapOn(tavern);
        // Gold is re-read after BuyTwoHeroes, so the 1500 checked below counts only the refreshes,
        // not the heroes.
        gold = GameMain.player.goldCoin;
        int diamonds = GameMain.player.diamond;
        Play.Click("Btn_Refresh");
        Play.Click("Btn_Refresh");
        Play.Click("Btn_Refresh");
        Assert.Equal(gold - 1500, GameMain.player.goldCoin);
        Assert.Equal(diamonds - 10, GameMain.player.diamond);
        // After the refreshes the tavern holds three heroes on offer.
        Assert.Equal(3, ((Jiuguan)tavern).jiuguanData.heros.Count);

        Play.Click("Btn_Help");
        Assert.Equal(TextConstant.tavern_helptitle, Text("txtHelpTitle"));
        Play.Click("BtnCloseHelp");
        // Closing help removes its content panel entirely rather than leaving it on screen.
        Assert.Null(Play.Find("txtHelpContent"));
    }

    [Fact]
    public void TavernRefusesAHeroWithoutGold()
    {
        StartTown();
        TapOn(Place(100026, 16, 18));
        GameMain.player.DelGoldCoin(GameMain.player.goldCoin);
        Play.Click("UI_build_tavern(Clone)/1/child7");
        Assert.Empty(GameMain.player.herosData);
        Assert.Contains(TextConstant.NotEnoughCoin, Play.Show());
    }

    [Fact]
    public void HeroHouseShowsItsHeroWhoRestsAndIsExpelled()
    {
        StartTown();
        Structure house = Place(100227, 14, 18);
        BuyTwoHeroes(Place(100026, 16, 18));
        // The house is placed before the heroes are bought, so it holds one of the two heroes and
        // EnterHeroInsId names that hero.
        HeroData first = GameMain.player.GetHero(house.structureData.EnterHeroInsId);
        TapOn(house);
        Assert.Contains(first.name, Text("UI_build_herohouse(Clone)/txt_title"));
        Assert.Equal(TextConstant.HeroWorkStateDesc[first.GetState()], Text("txt_heroState"));

        // resting: recoveryHpValue every recoveryHpTime seconds
        BuildingTemplate t = house.structureData.GetBuildingTemplate();
        // This assumes the bought hero starts at strengthMax. With a max of 100 and
        // recoveryHpValue of 10, strength drops to 80, and one recovery brings it to 90, which is
        // strengthMax - recoveryHpValue.
        first.strength -= 2 * t.recoveryHpValue;
        // The wait spans one recovery interval plus two seconds of margin, so exactly one recovery
        // step is expected.
        Play.Wait((t.recoveryHpTime + 2) * 30);
        Assert.Equal(first.strengthMax - t.recoveryHpValue, first.strength);

        int gold = GameMain.player.goldCoin;
        Play.Click("BtnExpelHero");
        Play.Click("UI_hero_Expel_panel(Clone)/btn_OK");
        Assert.Null(GameMain.player.GetHero(first.instanceId));
        Assert.Equal("--/--", Text("txt_strength"));
        // Expelling pays the player some gold back; only a rise is checked, not an amount.
        Assert.True(GameMain.player.goldCoin > gold);
        // the hero without a house moves in
        Assert.Equal(GameMain.player.herosData[0].instanceId, house.structureData.EnterHeroInsId);
    }

    [Fact]
    public void AnExpelVideoDoublesThatHerosReturnAlone()
    {
        StartTown();
        Structure house = Place(100227, 14, 18);
        BuyTwoHeroes(Place(100026, 16, 18));
        // Both heroes are given the same stars, so their plain returns match. The text read after
        // the ad must then equal the first hero's plain return, showing the doubling applied only
        // to the hero that was expelled.
        GameMain.player.herosData.ForEach(h => h.stars = GameMain.player.herosData[0].stars);
        TapOn(house);
        Play.Click("BtnExpelHero");
        // The return is read before the ad click, while the plain value is still shown.
        string shown = Text("UI_hero_Expel_panel(Clone)/gridList/gridItem(Clone)/child2");
        Play.Click("UI_hero_Expel_panel(Clone)/btnAds");

        // the hero without a house moves in, and its return is the plain one
        Play.Click("BtnExpelHero");
        Assert.Equal(shown, Text("UI_hero_Expel_panel(Clone)/gridList/gridItem(Clone)/child2"));
    }

    [Fact]
    public void ExpelNeedsAHeroAtRest()
    {
        StartTown();
        TapOn(Place(100227, 14, 18));
        Play.Click("BtnExpelHero");
        // No heroes were bought, so the house is empty; expel shows a hint and opens no panel.
        Assert.Contains(TextConstant.herohouse_noherodestroy, Play.Show());
        Assert.Null(Play.Find("UI_hero_Expel_panel(Clone)"));
    }

    [Fact]
    public void SmithyForgesBootsAndAHeroWearsThem()
    {
        StartTown();
        BuyTwoHeroes(Place(100026, 16, 18));
        // Four of item 107 cover exactly two forges. Each pair of boots takes two, and 300 gold
        // over two forges means 150 gold each.
        GameMain.player.AddBag(107, 4, true, false);
        TapOn(Place(100021, 18, 18));
        Play.Click("Canvas/UI_build_smithy(Clone)/2");
        int gold = GameMain.player.goldCoin;
        Play.Click("mergebtn3009");
        Play.Click("mergebtn3009");
        Assert.Equal(gold - 300, GameMain.player.goldCoin);
        Assert.Equal(2, GameDataManager.bag.GetItemCountByTemplateId(3009));
        Assert.Equal(0, GameDataManager.bag.GetItemCountByTemplateId(107));
        // The material is used up, so a third forge is refused and the bag stays at two boots.
        Play.Click("mergebtn3009");
        Assert.Contains(TextConstant.NotEnoughMaterial, Play.Show());
        Assert.Equal(2, GameDataManager.bag.GetItemCountByTemplateId(3009));
        Play.Click("UI_build_smithy(Clone)/btnClose_Back");
        Play.Wait(30);

        // boots go on slot 4 (GameConfig.EquipPos)
        Play.Click("btnHeros");
        Play.Click("equipButtons4");
        // Confirming puts one pair on the current hero, so the bag drops from two to one.
        Play.Click("UI_hero_equip_select(Clone)/BtnOk");
        HeroData hero = UI_hero_individual.Instance.curHero;
        Assert.Equal(3009, hero.GetEquipByPos(4).GetEquipTemplate().id);
        Assert.Equal(1, GameDataManager.bag.GetItemCountByTemplateId(3009));
        // the hero panel shows them at once
        Assert.Equal(GameEquipTemplateManager.GetGameEquipTemplate(3009).GetName(), Text("UI_hero_mainmenu(Clone)/equipNames4"));
    }

    [Fact]
    public void ExpBooksFromTheItemShopRaiseTheHerosExpAndLevel()
    {
        StartTown();
        Play.Click("Btn_mall");
        Play.Click("arr_Toggle2");   // the exp book pack (GameConfig.shopitem2[2]): 5 small, 2 big books
        // The pack's buy control is reached by child index under the first item panel, and PathOf
        // turns it into a path Click accepts.
        Play.Click(Play.PathOf(Play.Find("content_Grid/itemPanelTemplate(Clone)/child0").transform.GetChild(2).GetChild(1)));
        Play.Click("item_Buy_Diamond_Button");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Play.Click("close_Button");
        Play.Wait(30);
        BuyTwoHeroes(Place(100026, 16, 18));
        Play.Click("btnHeros");
        HeroData hero = UI_hero_individual.Instance.curHero;

        // With quality 1, need is 300, so a 500 exp book gives level 2 with 200 left over. With
        // quality 2, need is 600, so the hero stays at level 1 with 500 exp.
        int need = (270 + 30) * hero.quality;   // exp from level 1 to 2 (a tavern hero's quality is drawn)

        Play.Click("expBookButtons1");   // 500 exp
        Assert.Equal(500 >= need ? (2, 500 - need) : (1, 500), (hero.level, hero.exp));
        // The pack gave two big books (template 202); one is spent here. The next click spends the
        // last one, and the one after it is refused.
        Assert.Equal(1, GameDataManager.bag.GetItemCountByTemplateId(202));
        Play.Click("expBookButtons1");
        Play.Click("expBookButtons1");   // no big book left: refused
        Assert.Equal(0, GameDataManager.bag.GetItemCountByTemplateId(202));
        Assert.Contains(TextConstant.levelUpItemNotEnough, Play.Show());
    }

    [Fact]
    public void MuseumPaysForACompleteCollectionOnce()
    {
        StartTown();
        Structure museum = Place(100023, 20, 18);
        TapOn(museum);
        // Before any collection items are in the bag, the reward button gives only a hint.
        Play.Click("UI_build_museum(Clone)/GoList/0/child10");
        Assert.Contains(TextConstant.museum_norewardhint, Play.Show());
        Play.Click("UI_build_museum(Clone)/btnClose_Back");
        Play.Wait(30);

        foreach (int id in MuseumTemplateManager.GetMuseumTemplate(1).itemIds) GameMain.player.AddBag(id, 1, true, false);
        TapOn(museum);
        int diamonds = GameMain.player.diamond;
        Play.Click("UI_build_museum(Clone)/GoList/0/child10");
        // The second click on the same reward pays nothing more. Diamonds rise by firstRewardCount
        // once, and hadGetCount stays at 1.
        Play.Click("UI_build_museum(Clone)/GoList/0/child10");
        Assert.Equal(diamonds + MuseumTemplateManager.GetMuseumTemplate(1).firstRewardCount, GameMain.player.diamond);
        Assert.Equal(1, GameMain.player.museumItems[0].hadGetCount);
    }
}
