using System;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartGoesFromTheLoadingScreenIntoTheTown()
    {
        StartTown();

        // the server's time, the player's coins on the head bar
        Assert.InRange((long)NetworkManager.GameStartTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        Assert.Equal(GameMain.player.goldCoin.ToString(), Text("Canvas/TxtCoin"));
        // The town hall from the map data and the starting buildings of GameConfig.
        Assert.Equal(1 + GameConfig.initStructures.Length / 3, GameDataManager.buildings.Count - CountTrees());
        Assert.Contains("UI_MainMenu_Bottom", Play.Show());
    }

    static int CountTrees()
    {
        int trees = 0;
        foreach (StructureData b in GameDataManager.buildings)
            if (b.GetBuildingTemplate().smallType == (int)GameConfig.SMALLTYPES.Gather) trees++;
        return trees;
    }
}
