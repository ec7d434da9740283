using System;
using System.IO;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartGoesFromTheLoadingScreenIntoTheTown()
    {
        StartTown();

        // A second start whose file list is older than the server's asks to update, downloads the files and goes on.
        string filelist = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt";
        string[] lines = File.ReadAllLines(filelist);
        string version = lines[0];
        lines[0] = "-1";
        File.WriteAllLines(filelist, lines);
        Play.Start(dataFolder);
        GameConfig.OpenGuide = false;
        Assert.True(Play.WaitFor(() => Play.Find("retryConfirm/warningtxt") != null, 600), "no update prompt");
        Assert.Equal(TextConstant.gameinit_newrestitle, Text("retryConfirm/warningtxt"));
        Assert.Equal(TextConstant.commonbtn_ok, Text("btnRetry"));
        Assert.Equal(TextConstant.commonbtn_cancel, Text("btnCancel"));
        Play.Click("btnRetry");
        Assert.True(Play.WaitFor(TownLoaded, 6000), "the town did not load");
        Assert.Equal(version, File.ReadAllLines(filelist)[0]);

        // the server's time, the player's coins on the head bar
        Assert.InRange((long)NetworkManager.GameStartTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        Play.Wait(30);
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
