using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way the player does, in a data folder of the test's own, and waits until the
/// town is up.
/// </summary>
public abstract class GameTest
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "town-tests", Guid.NewGuid().ToString("N"));

    /// <summary>The guide for a new player (GameConfig.OpenGuide) runs only when a test asks for it.</summary>
    protected void StartTown(bool guide = false)
    {
        Play.Start(dataFolder);
        GameConfig.OpenGuide = guide;
        Assert.True(Play.WaitFor(TownLoaded, 6000), "the town did not load");
        Play.Wait(30);
    }

    static bool TownLoaded()
    {
        return SceneManager.GetActiveScene().buildIndex == 1 && GameMain.Instance != null
            && GameDataManager.gameData != null && GameDataManager.GetTownHall() != null;
    }
}
