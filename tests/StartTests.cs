using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartGoesFromTheLoadingScreenIntoTheTown()
    {
        StartTown();

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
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
