using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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

    /// <summary>Places a building with the calls the game's start uses for its first buildings.</summary>
    protected static Structure Place(int templateId, int x, int y)
    {
        Structure s = ResourcesManager.LoadBuilding_Map(StructureTemplateManager.GetBuildingData(templateId).sceneModel).GetComponent<Structure>();
        s.InitBuildData(templateId);
        s.transform.position = MapBuildingManager.Instance.GetWorldPosByMapXY(x, y);
        s.transform.SetParent(MapBuildingManager.Instance.GetStructureParent());
        s.structureData.SetStructureData(new Vector2(x, y), s.transform.position, s.BuildingName);
        MapBuildingManager.Instance.SetBuildingGridFlag(s.GetGridsMapPosition());
        GameDataManager.AddBuilding(s);
        s.SetControlState_Normal();
        s.SetBuildingState((int)GameConfig.BUILDING_STATE.NONE);
        s.SetFocus(false);
        return s;
    }

    protected static Structure Building(int templateId) =>
        GameDataManager.buildings.Find(b => b.id == templateId).GetStructure();

    /// <summary>Taps the town where a building stands on screen.</summary>
    protected static void TapOn(Structure s)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(s.transform.position);
        Play.Tap(p.x, p.y);
        Play.Wait(5);
    }

    /// <summary>Drags the town until the building is at the screen centre and taps it.</summary>
    protected static void PanAndTap(Structure s)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(s.transform.position);
        Play.Drag(540, 960, 540 - p.x, 960 - p.y);
        TapOn(s);
    }

    /// <summary>Lays a level-1 road over the cells (x, y0) .. (x, y1) with a drag, confirms it and leaves road mode.</summary>
    protected static void LayRoad(int x, int y0, int y1)
    {
        Play.Click("btnRoad");
        Play.Click("roadBtnItem0");
        Play.Wait(30);
        Vector3 a = Camera.main.WorldToScreenPoint(MapBuildingManager.Instance.GetWorldPosByMapXY(x, y0));
        Vector3 b = Camera.main.WorldToScreenPoint(MapBuildingManager.Instance.GetWorldPosByMapXY(x, y1));
        Play.Drag(a.x, a.y, b.x - a.x, b.y - a.y);
        Play.Click("btn_createroad_ok");
        Play.Click("btn_cancelbuildroad");
        Play.Wait(30);   // the main menu comes back
    }

    protected static string Text(string path) => Play.Find(path).GetComponent<Text>().text;

    protected static bool TownLoaded()
    {
        return SceneManager.GetActiveScene().buildIndex == 1 && GameMain.Instance != null
            && GameDataManager.gameData != null && GameDataManager.GetTownHall() != null;
    }
}
