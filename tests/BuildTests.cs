/*
 * Drives the town's build screens through Play's clicks, taps and drags, then checks the game
 * state behind them: gold, diamonds, prosperity, the building and road lists, and which cells are
 * occupied. Every test starts from StartTown. Most tests read the values they compare before
 * acting and then assert on the change, so their numbers are deltas rather than absolute amounts.
 * Tap and DragRoad turn map cells into screen points through the main camera. FreeLine picks free
 * cells at run time instead of fixed ones, and Build and Remind depend on the panel and button
 * paths the UI uses.
 */
using UnityEngine;
using Xunit;

/// <summary>Build from the list, move, rotate, upgrade and destroy, lay and remove roads.</summary>
public class BuildTests : GameTest
{
    /// <summary>Taps the middle of a cell of the town.</summary>
    static void Tap(int x, int y)
    {
        // The cell's world position goes through the main camera to a screen point, so the tap
        // lands on whatever the camera shows at that cell. The wait afterwards lets the game react
        // before the next step reads any state.
        Vector3 p = Camera.main.WorldToScreenPoint(MapBuildingManager.Instance.GetWorldPosByMapXY(x, y));
        Play.Tap(p.x, p.y);
        Play.Wait(15);
    }

    /// <summary>
    /// Gives null when no structure covers the cell, which the destroy test checks for.
    /// </summary>
    static Structure At(int x, int y) => MapControl.Instance.FindStructure(new Vector2(x, y));

    /// <summary>
    /// The building record with id 100027. List.Find gives null when it is absent, and calling
    /// GetStructure on that throws, so a town without it fails the test here.
    /// </summary>
    static Structure House => GameDataManager.buildings.Find(b => b.id == 100027).GetStructure();

    /// <summary>The first free cell near the town hall with n free cells after it along y.</summary>
    static Vector2Int FreeLine(int n)
    {
        // x is the outer loop, so cells are tried column by column. With n = 2 and both (12, 12)
        // and (12, 13) buildable, (12, 12) comes back. Only the start cell is kept within 12..19;
        // the run it checks may reach y = 19 + n - 1.
        for (int x = 12; x < 20; x++)
            for (int y = 12; y < 20; y++)
            {
                // k counts consecutive buildable cells upward from (x, y) and stops at the first
                // blocked one.
                int k = 0;
                while (k < n && MapBuildingManager.Instance.CanBuild(new Vector2(x, y + k))) k++;
                if (k == n) return new Vector2Int(x, y);
            }
        // Reached when no start cell in the 8 by 8 block has n free cells in a row, which fails
        // the calling test.
        throw new System.InvalidOperationException("no free cells");
    }

    /// <summary>
    /// Play.Find gives null for a path that is not shown, and GetComponent on that throws, so a
    /// missing hint fails at this call rather than returning empty text.
    /// </summary>
    static string Remind(string path) => Play.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Picks the list's item, creates it, moves it to the cell and confirms; closes the placing panel if it stays.</summary>
    static void Build(int item, int x, int y)
    {
        Play.Click("btnStructure");
        // item is the index of the entry under housesParent in the open list; the tests use 0 for
        // the fountain and 1 for the statue, as their own notes say.
        Play.Click("housesParent/" + item + "/Button");
        Play.Click("BtnCreate");
        Play.Wait(15);
        Tap(x, y);
        Play.Click("UI_BuildingOption/btn_ok");
        // A refused placement leaves the placing panel open with its cancel button. Closing it
        // lets the test go on, so a refusal shows only in the state the test checks afterwards.
        if (Play.Find("UI_BuildingOption/btn_cancel") != null) Play.Click("UI_BuildingOption/btn_cancel");
        Play.Wait(15);
    }

    [Fact]
    public void BuildTwoFromTheListSpeedOneUpAndWaitForTheOther()
    {
        StartTown();
        // These are read before any build; the asserts below compare against them.
        int gold = GameMain.player.goldCoin, diamonds = GameMain.player.diamond, count = GameDataManager.buildings.Count;
        int prosperity = GameDataManager.ProsperityValue;
        Vector2Int c = FreeLine(2);

        Build(1, c.x, c.y);       // statue, 300 gold, +6
        Build(0, c.x, c.y + 1);   // fountain, 200 gold, +5
        Structure statue = At(c.x, c.y), fountain = At(c.x, c.y + 1);
        // 500 = 300 for the statue + 200 for the fountain. Both are charged when the builds are
        // placed, before either one finishes.
        Assert.Equal(gold - 500, GameMain.player.goldCoin);
        Assert.Equal(count + 2, GameDataManager.buildings.Count);
        Assert.True(statue.IsCreatingAnimState() && fountain.IsCreatingAnimState());
        Assert.Contains("UI_building_time(Clone)[0]/text_name: \"雕像\"", Play.Show());

        // Tapping a building that is still going up opens its speed-up panel, not the placing
        // panel.
        Tap(c.x, c.y);
        Assert.Contains("UI_build_SpeedupAndEnter/BtnSpeedUp/child1: \"1\"", Play.Show());   // its price
        Play.Click("BtnSpeedUp");
        Assert.Contains("UI_build_submenu_speedup/text_cost: \"1\"", Play.Show());
        Play.Click("UI_build_submenu_speedup/btn_ok");
        Assert.True(statue.IsNormalAnimState());
        Assert.Equal(diamonds - 1, GameMain.player.diamond);
        // Prosperity rises only when a building finishes: +6 once the statue is sped up, and the
        // fountain's +5 later brings it to +11.
        Assert.Equal(prosperity + 6, GameDataManager.ProsperityValue);

        Assert.True(fountain.IsCreatingAnimState());
        // Enough Play.Wait steps for the fountain's build to run out on its own; the next assert
        // checks that it has.
        Play.Wait(31 * 30);
        Assert.True(fountain.IsNormalAnimState());
        Assert.Equal(prosperity + 11, GameDataManager.ProsperityValue);

        // another tab's list creates its first building, whatever was picked before
        Play.Click("btnStructure");
        // Item 2 is picked on the first tab, then the tab changes before BtnCreate, so the created
        // building comes from the new tab's list.
        Play.Click("housesParent/2/Button");
        Play.Click("tabs1");
        Play.Click("BtnCreate");
        Assert.Equal(100011, MapControl.Instance.CurrentSelBuild.structureData.id);   // the farm
    }

    [Fact]
    public void BuildingIsRefusedAtTheLimitAndWithAFullQueueWithoutTakingGold()
    {
        StartTown();
        Vector2Int c = FreeLine(4);
        Build(1, c.x, c.y);
        Build(1, c.x, c.y + 1);   // the second statue reaches the limit of 2
        Build(0, c.x, c.y + 2);   // three in the building queue
        // Read after the third build, so the refused fourth build must leave both values exactly
        // as they are.
        int gold = GameMain.player.goldCoin, count = GameDataManager.buildings.Count;

        Build(0, c.x, c.y + 3);
        Assert.Equal(TextConstant.buildqueuefullhint, Remind("textRemindAuto/child0"));
        Assert.Equal(gold, GameMain.player.goldCoin);
        Assert.Equal(count, GameDataManager.buildings.Count);

        // A third statue is refused on BtnCreate itself, before any cell is picked, so the placing
        // panel never opens.
        Play.Click("btnStructure");
        Play.Click("housesParent/1/Button");
        Play.Click("BtnCreate");
        Assert.Equal(TextConstant.BuildingIsLimit, Remind("go_Remind/child0"));
        Assert.Null(Play.Find("UI_BuildingOption/btn_ok"));
    }

    [Fact]
    public void UpgradeTheTownHallThenMoveRotateAndDestroyAHouse()
    {
        StartTown();
        GameMain.player.bag.AddGameItem(103, 10, false);   // wood and stone the town hall's next level asks
        GameMain.player.bag.AddGameItem(104, 6, false);
        int gold = GameMain.player.goldCoin;
        Play.Click("btnGotoCenterUpgrade");
        Play.Click("UI_build_hh_update(Clone)/btn_Ok");
        Assert.True(GameDataManager.GetTownHall().IsUpgradingAnimState());
        // Starting the upgrade takes 6000 gold and all 10 of item 103 at once, not when the
        // upgrade ends.
        Assert.Equal(gold - 6000, GameMain.player.goldCoin);
        Assert.Equal(0, GameMain.player.bag.GetItemCountByTemplateId(103));

        Structure house = House;
        // to is found while the house still stands on from, so it is a free cell and never the
        // house's own.
        Vector2Int from = house.structureData.MapPosition(), to = FreeLine(1);
        int count = GameDataManager.buildings.Count, prosperity = GameDataManager.ProsperityValue;
        // The first tap picks the house up and the second moves it to the free cell. One rotate
        // before ok gives direction 1.
        Play.Click("UI_MainMenu_Bottom/btnExtendArea");
        Tap(from.x, from.y);
        Tap(to.x, to.y);
        Play.Click("UI_BuildingOption/btn_rotate");
        Play.Click("UI_BuildingOption/btn_ok");
        Assert.Equal((to.x, to.y, 1), (house.structureData.mapX, house.structureData.mapY, house.structureData.direction));
        // The move frees the old cell and takes the new one.
        Assert.True(MapBuildingManager.Instance.CanBuild(from));
        Assert.False(MapBuildingManager.Instance.CanBuild(to));

        Tap(to.x, to.y);
        Play.Click("UI_BuildingOption/BtnDestroy");
        // Destroying asks for confirmation in UI_build_hh_submenu_warm. The short wait lets the
        // removal finish before the counts are read.
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        Play.Wait(5);
        Assert.Equal(count - 1, GameDataManager.buildings.Count);
        // Prosperity falls by exactly the addProsperity of the destroyed building's template.
        Assert.Equal(prosperity - house.structureData.GetBuildingTemplate().addProsperity, GameDataManager.ProsperityValue);
        Assert.Null(At(to.x, to.y));
    }

    [Fact]
    public void UpgradeWantsMaterialsTheTownHallStaysAndABuildingIsNotPutOnAnother()
    {
        StartTown();
        int gold = GameMain.player.goldCoin;
        Play.Click("btnGotoCenterUpgrade");
        Play.Click("UI_build_hh_update(Clone)/btn_Ok");
        // With neither item 103 nor item 104 in the bag, the upgrade is refused: no gold is taken
        // and the town hall stays in its normal state.
        Assert.Equal(TextConstant.NotEnoughMaterial, Remind("go_Remind/child0"));
        Assert.Equal(gold, GameMain.player.goldCoin);
        Assert.True(GameDataManager.GetTownHall().IsNormalAnimState());
        Play.Click("UI_build_hh_update(Clone)/btn_Cancel");
        Play.Wait(15);

        Play.Click("UI_MainMenu_Bottom/btnExtendArea");
        // This picks the town hall, and its destroy button is refused.
        Tap(15, 15);
        Play.Click("UI_BuildingOption/BtnDestroy");
        Assert.Equal(TextConstant.common_cannotdestroybuilding, Remind("go_Remind/child0"));
        Play.Click("UI_BuildingOption/btn_cancel");
        Play.Wait(15);

        Structure house = House;
        Vector2Int from = house.structureData.MapPosition();
        Play.Click("UI_MainMenu_Bottom/btnExtendArea");
        Tap(from.x, from.y);
        Tap(15, 15);   // the town hall's cell
        Play.Click("UI_BuildingOption/btn_ok");
        // The house cannot be put down on an occupied cell. Cancelling then returns it to its old
        // cell, which the last assert checks.
        Assert.Equal(TextConstant.CanNotPutdown, Remind("go_Remind/child0"));
        Play.Click("UI_BuildingOption/btn_cancel");
        Assert.Equal(from, house.structureData.MapPosition());
    }

    [Fact]
    public void AnIdleTechCenterShowsItsHintUntilItsPanelOpens()
    {
        StartTown();
        // Place puts building 100024 straight onto (15, 19), without going through the build list.
        Structure center = Place(100024, 15, 19);
        PanAndTap(center);
        Play.Click("UI_build_TechCenter(Clone)/btnClose_Back");   // nothing studied: the hint goes up
        // The hint sits under the tech center's timerPos and shows sprites[1]. Its x must match
        // timerPos to two decimal places.
        BuildingHintFullTechDiamond hint = center.timerPos.GetComponentInChildren<BuildingHintFullTechDiamond>();
        Assert.Same(hint.sprites[1], hint.icon.sprite);
        Assert.Equal(center.timerPos.position.x, hint.transform.position.x, 2);

        TapOn(center);   // the panel's ChangeStructureState 11 reaches the tech center
        // Once the panel opens, the hint is parked at x = -999, which the test takes as the hint
        // being gone.
        Assert.Equal(-999f, hint.transform.position.x);
    }

    /// <summary>Drags a road over the cells (x, y0) .. (x, y1) of the town.</summary>
    static void DragRoad(int x, int y0, int y1)
    {
        // Play.Drag takes a start point and a screen offset, so the offset is b - a. The drag may
        // run toward lower y, as the road tests drag from c.y + 2 down to c.y.
        Vector3 a = Camera.main.WorldToScreenPoint(MapBuildingManager.Instance.GetWorldPosByMapXY(x, y0));
        Vector3 b = Camera.main.WorldToScreenPoint(MapBuildingManager.Instance.GetWorldPosByMapXY(x, y1));
        Play.Drag(a.x, a.y, b.x - a.x, b.y - a.y);
    }

    [Fact]
    public void LayThreeRoadsThenRemoveTwo()
    {
        StartTown();
        int gold = GameMain.player.goldCoin, roads = GameDataManager.roadList.Count, prosperity = GameDataManager.ProsperityValue;
        Play.Click("btnRoad");
        Play.Click("roadBtnItem0");
        Play.Wait(30);
        Vector2Int c = FreeLine(3);
        // Dragging over three cells shows a cost of 30 in the hint. After ok, 30 gold is taken,
        // three roads are added and prosperity rises by 3.
        DragRoad(c.x, c.y + 2, c.y);
        Assert.Contains("createroad_hint/child0/child4: \"30\"", Play.Show());
        Play.Click("btn_createroad_ok");
        Assert.Equal(gold - 30, GameMain.player.goldCoin);
        Assert.Equal(roads + 3, GameDataManager.roadList.Count);
        Assert.Equal(prosperity + 3, GameDataManager.ProsperityValue);

        Play.Click("btn_buildroad");
        Play.Wait(30);
        // Tapping two laid cells marks them for removal, and the panel shows -2 before ok.
        Tap(c.x, c.y + 1);
        Tap(c.x, c.y);
        Assert.Contains("deleteRoadPanel/child4: \"-2\"", Play.Show());
        Play.Click("btn_createroad_ok");
        Assert.Equal(roads + 1, GameDataManager.roadList.Count);
        Assert.Equal(prosperity + 1, GameDataManager.ProsperityValue);
        // c itself was one of the removed cells, so it is buildable again; only the road at c.y +
        // 2 is left.
        Assert.True(MapBuildingManager.Instance.CanBuild(c));
    }

    [Fact]
    public void RoadsAreRefusedAtALockedLevelAndWithoutGold()
    {
        StartTown();
        Play.Click("btnRoad");
        Play.Click("roadBtnItem1");
        // roadBtnItem1 is refused until the town hall reaches GameConfig.RoadLevelLimit1, which
        // the starting town has not.
        Assert.Equal(string.Format(TextConstant.NeedCitycenterLevel, GameConfig.RoadLevelLimit1), Remind("go_Remind/child0"));

        // 20 gold is less than the 30 that three cells cost, so ok is refused, nothing is charged
        // and no road is laid.
        GameMain.player.goldCoin = 20;
        int roads = GameDataManager.roadList.Count;
        Play.Click("roadBtnItem0");
        Play.Wait(30);
        Vector2Int c = FreeLine(3);
        DragRoad(c.x, c.y + 2, c.y);   // three cells cost 30
        Play.Click("btn_createroad_ok");
        Assert.Equal(TextConstant.NotEnoughCoin, Remind("go_Remind/child0"));
        Assert.Equal(20, GameMain.player.goldCoin);
        Assert.Equal(roads, GameDataManager.roadList.Count);
    }
}
