using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The mail panel (btnMail) lists the mails, gives their items and deletes them.</summary>
public class MailTests : GameTest
{
    static bool RedPoint => Play.Find("Btn_mail/child1") != null;

    /// <summary>Fills every grid of the bag with wood.</summary>
    internal static void FillBag()
    {
        Bag bag = GameMain.player.bag;
        int max = ItemTemplateManager.GetGameItemTemplate(103).maxCount;
        bag.AddGameItem(103, bag.grids.Sum(g => g.item == null ? max : g.item.templateId == 103 ? max - g.count : 0), false);
    }

    [Fact]
    public void ARewardCodesMailIsTakenOnceAndDeletedAndStaysSoAfterARestart()
    {
        StartTown();
        int diamonds = GameMain.player.diamond;
        Play.Click("Btn_setting");
        Assert.Null(Play.Find("input_gamecode"));   // the code panel shows only after 兑换码
        Play.Click("兑换码/child3");
        Play.Type("input_gamecode", "WELCOME");
        Play.Click("btnGetReward");
        Play.Wait(5);
        Assert.True(RedPoint);
        Assert.Null(Play.Find("input_gamecode"));   // a good code closes it

        Play.Click("Btn_mail");
        Play.Wait(5);
        Assert.Equal("Town office", Text("mailList/0/child1"));
        Play.Click("mailList/0");
        Assert.Equal("x20", Text("itemList/itemTemplate(Clone)/child2"));
        Play.Click("btnGet");
        Assert.Equal(diamonds + 20, GameMain.player.diamond);
        Assert.Null(Play.Find("btnGet"));
        Assert.False(RedPoint);
        Play.Click("btnDelete");
        Assert.Equal(TextConstant.DeletMailSucceed, Text("go_Remind/child0"));
        Play.Wait(5);

        // the local save has no mail and the server's copy, marked deleted, is not taken back
        StartTown();
        Play.Click("Btn_mail");
        Play.Wait(5);
        Assert.Empty(LocalDataManager.mails);
        Assert.Equal(diamonds + 20, GameMain.player.diamond);
    }

    [Fact]
    public void AFullBagKeepsTheItemsInTheMailWhichCannotBeDeleted()
    {
        StartTown();
        Bag bag = GameMain.player.bag;
        FillBag();
        int wood = bag.GetItemCountByTemplateId(103);
        // a campaign reward that did not fit
        MailManager.AddMaillIByBagFull(new List<OnhookGrid> { new OnhookGrid { itemId = 103, count = 10 } });

        Play.Click("Btn_mail");
        Play.Click("mailList/0");
        Play.Click("btnGet");
        Assert.Equal(TextConstant.BagIsFullForMail, Text("go_Remind/child0"));
        Assert.Equal(wood, bag.GetItemCountByTemplateId(103));
        Play.Click("btnDelete");
        Assert.Equal(TextConstant.DeletMailDefault, Text("go_Remind/child0"));
        Assert.Equal(MailManager.STATE_READED, LocalDataManager.mails.Single().state);
    }
}
