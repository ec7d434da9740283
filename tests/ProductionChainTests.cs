using UnityEngine;
using Xunit;

/// <summary>The town's chain: a factory built from the list turns warehouse goods into products its car brings back.</summary>
public class ProductionChainTests : GameTest
{
    static Vector3 Cell(int x, int y) => Camera.main.WorldToScreenPoint(MapBuildingManager.Instance.GetWorldPosByMapXY(x, y));

    [Fact]
    public void AFoodFactoryBuiltFromTheListSendsFlourToTheWarehouse()
    {
        StartTown();
        GameMain.player.wareHouseDepot.Add(101, 10);   // wheat a farm's car unloaded
        // a road joins the warehouse (12,12) to the first road (y 17)
        LayRoad(12, 13, 16);
        Play.Wait(30);

        Play.Click("btnStructure");
        Play.Click("tabs6");
        Play.Wait(10);
        Play.Click("housesParent/2/Button");   // food factory: 2 wheat make a flour
        Play.Click("BtnCreate");
        Play.Wait(15);
        Vector3 c = Cell(18, 18);
        Play.Tap(c.x, c.y);
        Play.Click("UI_BuildingOption/btn_ok");
        Play.Wait(15);
        Play.Tap(c.x, c.y);
        Play.Click("BtnSpeedUp");
        Play.Click("UI_build_submenu_speedup/btn_ok");

        Assert.True(Play.WaitFor(() => GameMain.player.wareHouseDepot.GetItemCount(113) > 0, 30 * 600), "no flour reached the warehouse");
        Assert.True(GameMain.player.wareHouseDepot.GetItemCount(101) < 10);
    }
}
