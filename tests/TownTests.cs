using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Save and resume, town life, the guide, the town camera and analytics.</summary>
public class TownTests : GameTest
{
    static Camera Cam => Camera.main;

    /// <summary>Drags the town so that a world point comes to the screen centre.</summary>
    static void PanTo(Vector3 world)
    {
        float pixels = Screen.height / (2 * Cam.orthographicSize);
        Vector3 p = Cam.transform.position;
        Play.Drag(540, 960, (p.x - world.x) * pixels, (p.y - world.y) * pixels);
    }

    /// <summary>A tap a little above a structure's foot, inside its cell.</summary>
    static void TapOn(Component c)
    {
        Vector3 s = Cam.WorldToScreenPoint(c.transform.position);
        Play.Tap(s.x, s.y + 40);
    }

    static Gather_Tree Tree(int level)
    {
        return Object.FindObjectsOfType<Gather_Tree>().First(t => t.structureData.GetBuildingTemplate().Level == level);
    }

    static int Wood => GameMain.player.bag.grids.Where(g => g.item != null && g.item.templateId == 103).Sum(g => g.count);

    [Fact]
    public void AGatheredTreeStaysGatheredFromTheLocalSaveAndTheServerRecord()
    {
        StartTown();
        int count = GameDataManager.buildings.Count;
        // a tree of the first area is cut in its five seconds
        Gather_Tree tree = Tree(0);
        PanTo(tree.transform.position);
        TapOn(tree);
        Play.Wait(3);
        Assert.Contains("child3: \"00:05\"", Play.Show());
        Play.Wait(60);
        Assert.Equal(0, Wood);
        Play.Wait(100);
        Assert.Equal(5, Wood);
        Play.Wait(60);
        Assert.False(tree);
        // a tree of the next area stays until that area is open
        TapOn(Tree(1));
        Play.Wait(3);
        Assert.DoesNotContain(TextConstant.collecting, Play.Show());

        StartTown();
        Assert.Equal(5, Wood);
        Assert.Equal(count - 1, GameDataManager.buildings.Count);

        // Without the local save the town comes from the server record, posted at the last start.
        File.Delete(Path.Combine(dataFolder, GameDataManager.GAMEDATAFILENAME));
        StartTown();
        Assert.Equal(5, Wood);
        Assert.Equal(count - 1, GameDataManager.buildings.Count);
    }

    [Fact]
    public void TownsfolkWalkOutOfHomesOnScreen()
    {
        StartTown();
        Structure house = Object.FindObjectsOfType<House>().First();
        Assert.Empty(GameDataManager.npcs);
        PanTo(house.transform.position);
        Assert.Single(GameDataManager.npcs);
    }

    [Fact]
    public void TheGuideLeadsANewPlayerStepByStepAndKeepsItsStep()
    {
        StartTown(guide: true);
        Assert.Contains("欢迎你，市长", Play.Show());

        // A tree cannot be cut while the guide step allows none.
        Gather_Tree tree = Tree(0);
        PanTo(tree.transform.position);
        TapOn(tree);
        Play.Wait(200);
        Assert.Equal(0, Wood);

        Play.Click("btnNext");
        Assert.Contains("打开建筑列表", Play.Show());
        Play.Click("btnStructure");
        Assert.Contains("选择一个建筑", Play.Show());
        Assert.Equal(3, GameMain.player.currentGuideId);

        StartTown(guide: true);
        Assert.Contains("选择一个建筑", Play.Show());
    }

    [Fact]
    public void TheCameraPansZoomsWithinLimitsAndFocusesABuildingFromTheNavigation()
    {
        StartTown();
        Vector3 start = Cam.transform.position;
        Play.Drag(540, 100, 0, 960);
        Assert.Equal(start.y - 960 / (Screen.height / (2 * Cam.orthographicSize)), Cam.transform.position.y, 2);
        Play.Pinch(100);
        Assert.Equal(4f, Cam.orthographicSize, 3);
        Play.Pinch(1000);
        Assert.Equal(2f, Cam.orthographicSize, 3);

        Play.Click("Btn_Nav");
        Play.Click("Canvas/UI_BuildingNav(Clone)/3");
        Assert.Contains("银行", Play.Find("Canvas/UI_BuildingNav(Clone)/List/2").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Play.Click("Canvas/UI_BuildingNav(Clone)/List/2");
        Play.Wait(30);
        Vector3 bank = GameDataManager.GetBank().transform.position;
        Assert.Equal(bank.x, Cam.transform.position.x, 2);
        Assert.Equal(bank.y, Cam.transform.position.y, 2);
        Assert.Null(Play.Find("UI_BuildingNav(Clone)"));
    }

    [Fact]
    public void ASalvagedBoxsWoodThatDoesNotFitTheBagComesByMail()
    {
        StartTown();
        MailTests.FillBag();
        int wood = Wood;
        PiaoFuXiangZi box = Object.FindObjectsOfType<PiaoFuXiangZi>().First();
        PanTo(box.transform.position);
        Vector3 s = Cam.WorldToScreenPoint(box.transform.position);
        UnityEngine.Random.InitState(3);   // a repeatable draw that holds wood
        Play.Tap(s.x, s.y);
        Play.Wait(180);

        Assert.Equal(wood, Wood);
        Assert.NotEmpty(LocalDataManager.mails);
        Assert.All(LocalDataManager.mails, m => Assert.Equal((103, 5), (m.items.Single().itemId, m.items.Single().count)));
    }

    [Fact]
    public void AnalyticsRecordTheLoadAndASalvagedBox()
    {
        StartTown();
        Assert.Contains("StartLevel GameInit", Umeng.Analytics.Recorded);
        Assert.Contains("Event loadresources, TemplateDataLoadOK", Umeng.Analytics.Recorded);
        int diamonds = GameMain.player.diamond, coins = GameMain.player.goldCoin;

        PiaoFuXiangZi box = Object.FindObjectsOfType<PiaoFuXiangZi>().First();
        PanTo(box.transform.position);
        Vector3 s = Cam.WorldToScreenPoint(box.transform.position);
        // a tap beside the box, where no other box floats, takes no slot
        Vector2 beside = new[] { new Vector2(300, 0), new Vector2(-300, 0), new Vector2(0, 300), new Vector2(0, -300) }
            .Select(d => new Vector2(s.x, s.y) + d)
            .First(p => Object.FindObjectsOfType<PiaoFuXiangZi>().All(b => Vector2.Distance(p, Cam.WorldToScreenPoint(b.transform.position)) > 200));
        Play.Tap(beside.x, beside.y);
        UnityEngine.Random.InitState(3);   // a repeatable draw (a museum piece would go to the museum)
        Play.Tap(s.x, s.y);
        Play.Wait(3);
        Assert.Equal(1, GameDataManager.limitPiaofuwuCount);
        Play.Wait(180);
        Assert.False(box.gameObject.activeSelf);
        Assert.Equal(3, LocalDataManager.PiaoFuBoxTodayGetNum);
        Assert.Contains("Event GetFloating", Umeng.Analytics.Recorded);
        // its three rolls, each one of the chapter's items with its count
        PiaoFuBoxRandomTemplate drops = PiaoFuBoxRandomTemplateManager.GetRandomTemplate(GameMain.player.GetPlayerCurrChapterID());
        int rolls = 0;
        for (int i = 0; i < drops.itemarrayList.Count; i++)
        {
            int id = drops.itemarrayList[i];
            int got = id == 270 ? GameMain.player.diamond - diamonds : id == 269 ? GameMain.player.goldCoin - coins : GameMain.player.bag.GetItemCountByTemplateId(id);
            Assert.Equal(0, got % drops.erveryitemcountLst[i]);
            rolls += got / drops.erveryitemcountLst[i];
        }
        Assert.Equal(3, rolls);

        // the player's quit is the engine's: UmengManager's quit handler runs
        Application.Quit();
        Assert.Contains("onKillProcess", Umeng.Analytics.Recorded);
    }
}
