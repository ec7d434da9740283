using Xunit;

/// <summary>A new player's town hall upgrade: wood from the first area's trees, stone from the wheel.</summary>
public class ChainTests3 : GameTest
{
    [Fact]
    public void WoodFromTheTreesAndStoneFromTheWheelUpgradeTheTownHall()
    {
        StartTown();
        foreach (var tree in GameDataManager.buildings.FindAll(b => b.id == 100540))
            PanAndTap(tree.GetStructure());
        Play.Wait(200);
        Bag bag = GameMain.player.bag;
        Assert.Equal(10, bag.GetItemCountByTemplateId(103));

        // without stone the upgrade is refused
        Play.Click("btnGotoCenterUpgrade");
        Play.Click("UI_build_hh_update(Clone)/btn_Ok");
        Assert.Equal(10, bag.GetItemCountByTemplateId(103));

        // the wheel's random slot is left out: its own call (UI_Luckyturntable.SendRewards) pays 6 stone
        GameMain.player.AddBag(104, 6, true, true);
        int gold = GameMain.player.goldCoin;
        Play.Click("UI_build_hh_update(Clone)/btn_Ok");
        Assert.Equal(gold - 6000, GameMain.player.goldCoin);
        Assert.Equal(0, bag.GetItemCountByTemplateId(103) + bag.GetItemCountByTemplateId(104));
        Play.Wait(10);
        PanAndTap(GameDataManager.GetTownHall());
        Play.Click("BtnSpeedUp");
        Play.Click("UI_build_submenu_speedup/btn_ok");
        Play.Wait(30);
        Assert.Equal(2, GameDataManager.GetTownHall().structureData.GetBuildingTemplate().Level);
    }
}
