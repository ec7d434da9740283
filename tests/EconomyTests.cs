using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Production, warehouse, bank, homes, town hall, tech center. Buildings not in the
/// first town are placed with the calls the game's own start makes for its first buildings.
/// </summary>
public class EconomyTests : GameTest
{
    [Fact]
    public void FarmProducesGoodsIntoItsStockShownOnItsPanel()
    {
        StartTown();
        Structure farm = Place(100011, 14, 18);
        Play.Wait(30 * 70);
        PanAndTap(farm);

        string wheat = ItemTemplateManager.GetGameItemTemplate(101).name;
        Assert.Equal(2, farm.structureData.depot.GetItemCount(101));
        Assert.Contains(string.Format(TextConstant.stockhint, wheat, 2), Play.Show());
        // its depot view lists the same rows on every open, after OK and after its back close
        foreach (string close in new[] { "btn_Ok", "btnClose_Back", "btn_Ok" })
        {
            Play.Click("btn_ViewDepot");
            Assert.Single(Play.Find("UI_build_inventory_common/grid").GetComponentsInChildren<UnityEngine.UI.Button>());
            Play.Click("UI_build_inventory_common/" + close);
            Play.Wait(2);
            PanAndTap(farm);
        }
        // choosing the product already in work is refused with a hint
        Play.Click("scrollView/item(Clone)/child1/0");
        Assert.True(Play.Find("UI_build_production(Clone)/go_Remind").activeSelf);
    }

    [Fact]
    public void WarehouseListsItsStockAndOpensItsUpgrade()
    {
        StartTown();
        // what a car unloads (Structure.putCarItem2WareDepot): wood, a raw material, and flour, a product
        GameMain.player.wareHouseDepot.Add(103, 7);
        GameMain.player.wareHouseDepot.Add(113, 3);
        PanAndTap(Building(100022));

        Assert.Equal(string.Format(TextConstant.depot_capacitylabel, GameDataManager.GetWareHouseLimitCout()), Text("UI_build_warehouse(Clone)/TxtHint"));
        Assert.Contains("\"x7\"", Play.Show());
        Play.Click("UI_build_warehouse(Clone)/Toggles1");   // raw materials
        Assert.Contains("\"x7\"", Play.Show());
        Assert.DoesNotContain("\"x3\"", Play.Show());
        Play.Click("UI_build_warehouse(Clone)/Toggles2");   // products
        Assert.Contains("\"x3\"", Play.Show());
        Assert.DoesNotContain("\"x7\"", Play.Show());
        Play.Click("UI_build_warehouse(Clone)/BtnUpgrade");
        Assert.True(UIManager.Instance.IsUIOpenByName("UI_build_hh_update"));
        // the panel stays on screen when it asks for a town hall level
        Assert.NotNull(Play.Find("UI_build_hh_update(Clone)"));
    }

    [Fact]
    public void BankTakeOutMovesStoredCoinsToThePlayerOnce()
    {
        StartTown();
        Bank bank = (Bank)Building(100025);
        int stored = bank.TempCoinCount, gold = GameMain.player.goldCoin;
        Assert.True(stored > 0);
        PanAndTap(bank);

        Play.Click("BtnTackout");
        Assert.Equal(gold + stored, GameMain.player.goldCoin);
        Assert.Equal("0", Text("UI_build_bank(Clone)/TxtMoney"));
        // an empty bank gives nothing
        Play.Click("BtnTackout");
        Assert.Equal(gold + stored, GameMain.player.goldCoin);

        // a start sooner than the time played brings no offline gold, whatever the gold average
        Play.Wait(300);
        GameMain.player.GoldcoinAverageValue = 5;
        GameDataManager.SavePlayerData();
        StartTown();
        Assert.DoesNotContain(TextConstant.commonbtn_offlinerewardtitle, Play.Show());
    }

    [Fact]
    public void HomesAddProsperityAndResidents()
    {
        StartTown();
        int prosperity = GameDataManager.ProsperityValue, residents = GameDataManager.GetSoldiersLimitCount_House();
        PanAndTap(Building(100027));
        Assert.Equal("+5", Text("UI_build_ViewInformation/item0/child0"));

        Place(100259, 15, 19);
        Assert.Equal(prosperity + 12, GameDataManager.ProsperityValue);
        Assert.Equal(residents + 10, GameDataManager.GetSoldiersLimitCount_House());
    }

    [Fact]
    public void TownHallRenameCostsDiamondsAndRefusesAnEmptyName()
    {
        StartTown();
        Shizhengting hall = GameDataManager.GetTownHall();
        PanAndTap(hall);
        Assert.Equal(GameDataManager.ProsperityValue.ToString(), Text("Grid_CityInfos/child0/child2"));
        int diamonds = GameMain.player.diamond;

        Play.Click("Btn_EditCityName");
        Play.Type("Input", "  ");
        Play.Click("BtnOK");
        Assert.Equal(diamonds, GameMain.player.diamond);

        Play.Type("Input", "Riverside");
        Play.Click("BtnOK");
        Play.Click("UI_build_submenu_speedup/btn_ok");
        Assert.Equal("Riverside", hall.structureData.StructurName);
        Assert.Equal("Riverside", Text("Txt_CityName"));
        Assert.Equal(diamonds - 5, GameMain.player.diamond);
    }

    [Fact]
    public void TechCenterStudyCostsGold()
    {
        StartTown();
        Structure center = Place(100024, 15, 19);
        PanAndTap(center);
        Play.Click("BuildItem(Clone)/0");
        TechCenter tc = (TechCenter)center;
        int price = TechnologyTemplateManager.GetGameItemTemplate(tc.GetTechnologyInstance(100).templateId).pricecount;
        int gold = GameMain.player.goldCoin;
        // not enough gold: refused
        GameMain.player.goldCoin = price - 1;
        Play.Click("Teches0/100");
        Assert.Equal(0, tc.GetTechnologyInstance(100).upgradeSeconds);

        GameMain.player.goldCoin = gold;
        Play.Click("Teches0/100");
        Assert.Equal(gold - price, GameMain.player.goldCoin);
        Assert.True(tc.GetTechnologyInstance(100).upgradeSeconds > 0);
        // one study at a time: the other gold buttons are hidden
        Assert.Null(Play.Find("Teches1/200"));
    }

    [Fact]
    public void AFarmJoinedByARoadSendsItsWheatToTheWarehouseByCar()
    {
        StartTown();
        Place(100011, 14, 18);
        // the player joins the warehouse (12,12) to the first road (y 17) with a road of its own
        LayRoad(12, 13, 16);
        Assert.Equal(0, GameMain.player.wareHouseDepot.GetItemCount(101));

        // once the road counts (a second on), a look over the town brings the farm's car out on it:
        // it drives to the warehouse and back
        Play.Wait(60);
        Play.Drag(540, 960, -200, 0);
        Play.Wait(5);
        CarPathFinding car = GameDataManager.cars.Single();
        Vector2 start = car.transform.position;
        Assert.True(Play.WaitFor(() => Vector2.Distance(car.transform.position, start) > 2, 30 * 20), "the car did not drive off");
        Assert.True(Play.WaitFor(() => Vector2.Distance(car.transform.position, start) < 0.01f, 30 * 20), "the car did not come back");
        Assert.True(Play.WaitFor(() => GameMain.player.wareHouseDepot.GetItemCount(101) > 0, 30 * 180), "no wheat reached the warehouse");
    }
}
