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

    protected void StartTown()
    {
        Play.Start(dataFolder);
        Assert.True(Play.WaitFor(TownLoaded, 6000), "the town did not load");
        Play.Wait(30);
    }

    static bool TownLoaded()
    {
        return SceneManager.GetActiveScene().buildIndex == 1 && GameMain.Instance != null
            && GameDataManager.gameData != null && GameDataManager.GetTownHall() != null;
    }
}
