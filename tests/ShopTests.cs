/*
 * Tests the shop, the bag and store purchases by clicking through the UI of a started town and
 * then checking balances, bag counts and the limited-goods list. Most tests read the player's gold
 * or diamonds first, drive the screens through Play, then compare the new values with prices taken
 * from the templates or GameConfig. BuyFirstGoldGood is shared by two tests. It seeds the random
 * generator before the shop opens, so the same limited goods are drawn on every run.
 */
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>Opens the item shop and buys the first limited good priced in gold; gives its id and price.</summary>
    (int id, int price) BuyFirstGoldGood()
    {
        UnityEngine.Random.InitState(7);   // a repeatable draw of the limited goods
        Play.Click("Btn_mall");
        // Entry 0 of the list is skipped. An id with an item template is matched on buyType 1, and
        // any other id is looked up as equipment and matched on coinType 1.
        int id = LocalDataManager.TimelimitedShop.Skip(1).First(i =>
            ItemTemplateManager.GetGameItemTemplate(i) is GameItemTemplate t ? t.buyType == 1 : GameEquipTemplateManager.GetGameEquipTemplate(i).coinType == 1);
        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(id);
        // The price follows the same fallback: the item template's shopPrice, or else the
        // equipment's shopPrice.
        int price = item != null ? item.shopPrice : GameEquipTemplateManager.GetGameEquipTemplate(id).shopPrice;
        // Clicks the chosen good's slot button, then confirms in the dialog that opens.
        Play.Click(id + "/child1");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");
        return (id, price);
    }

    [Fact]
    public void ItemShopSellsALimitedGoodForGold()
    {
        StartTown();
        int gold = GameMain.player.goldCoin;

        var (id, price) = BuyFirstGoldGood();

        Assert.Equal(gold - price, GameMain.player.goldCoin);
        Assert.Equal(1, GameMain.player.bag.GetItemCountByTemplateId(id));
        // The sold slot becomes -1 in the list, and its button leaves the screen.
        Assert.Contains(-1, LocalDataManager.TimelimitedShop);
        Assert.DoesNotContain(id, LocalDataManager.TimelimitedShop);
        Assert.DoesNotContain("/" + id + "/child1 [button]", Play.Show());
    }

    [Fact]
    public void LimitedTabFillsEveryGoodWhenTheRarestQualityIsDrawn()
    {
        StartTown();
        UnityEngine.Random.InitState(1);   // a draw that holds the quality-6 equipment
        Play.Click("Btn_mall");

        // With seed 1 the draw includes 3011, the rarest-quality equipment.
        Assert.Contains(3011, LocalDataManager.TimelimitedShop);
        string shown = Play.Show();
        // Each drawn good, again skipping entry 0, must show a colour-tagged label ending in its
        // item or equipment name.
        foreach (int id in LocalDataManager.TimelimitedShop.Skip(1))
        {
            string name = ItemTemplateManager.GetGameItemTemplate(id)?.name ?? GameEquipTemplateManager.GetGameEquipTemplate(id).GetName();
            Assert.Contains("/" + id + "/child0: \"<color=", shown);
            Assert.Contains(name + "</color>\"", shown);
        }
    }

    [Fact]
    public void AMaterialsPackBoughtForDiamondsPutsItsMaterialsInTheBag()
    {
        StartTown();
        int diamonds = GameMain.player.diamond;
        Play.Click("Btn_mall");
        Play.Click("arr_Toggle1");
        // the pooled row keeps the names the limited tab gave its slots
        Play.Click("child0/" + LocalDataManager.TimelimitedShop[1] + "/child1");
        Play.Click("item_Buy_Diamond_Button");
        Play.Click("UI_build_hh_submenu_warm/btn_ok");

        // The pack is the first id in shopitem1. Its useValues[1] is the material's template id
        // and useValues[2] is the count expected in the bag.
        GameItemTemplate pack = ItemTemplateManager.GetGameItemTemplate(GameConfig.shopitem1[0]);
        Assert.Equal(diamonds - pack.shopPrice, GameMain.player.diamond);
        Assert.Equal(pack.useValues[2], GameMain.player.bag.GetItemCountByTemplateId(pack.useValues[1]));
    }

    [Fact]
    public void BagShowsTheItemAndSellsIt()
    {
        StartTown();
        var (id, _) = BuyFirstGoldGood();
        Play.Click("close_Button");
        Play.Click("showBagBtn");
        Assert.Contains("Canvas/UI_bag(Clone)/GoList/0/child0/child4: \"X1\"", Play.Show());
        int gold = GameMain.player.goldCoin;

        Play.Click("GoList/0/child0");
        Play.Type("UI_BuyorSell_other(Clone)/Input", "5");   // more than the bag holds: refused
        Play.Click("UI_BuyorSell_other(Clone)/BtnOk");
        Assert.Equal(1, GameMain.player.bag.GetItemCountByTemplateId(id));
        // After BtnSubMin lowers the quantity, the same OK button completes the sale of the single
        // item.
        Play.Click("UI_BuyorSell_other(Clone)/BtnSubMin");
        Play.Click("UI_BuyorSell_other(Clone)/BtnOk");

        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(id);
        // An item sells for price_Coin and equipment for sellingPrice.
        int sold = item != null ? item.price_Coin : GameEquipTemplateManager.GetGameEquipTemplate(id).sellingPrice;
        Assert.Equal(gold + sold, GameMain.player.goldCoin);
        Assert.Equal(0, GameMain.player.bag.GetItemCountByTemplateId(id));
        // The bag's capacity label then reads zero used out of 30.
        Assert.Contains("0/30\"", Play.Show());
    }

    [Fact]
    public void BagExtensionCostsDiamondsAndAddsGrids()
    {
        StartTown();
        int diamonds = GameMain.player.diamond;
        Play.Click("showBagBtn");
        Play.Click("BtnAddGrid");
        Play.Click("UI_build_submenu_speedup/btn_ok");

        // Index 1 is the first upgrade tier above the starting bag. Its pricecount is charged in
        // diamonds, and its gridcount becomes the new grid total.
        BagUpgrade next = TemplateDataManager.bagConfig.grids[1];
        Assert.Equal(diamonds - next.pricecount, GameMain.player.diamond);
        Assert.Equal(next.gridcount, GameMain.player.bag.grids.Count);
    }

    [Fact]
    public void CoinShopPurchaseGrantsNothingUnpaidOrWithAnUnverifiedReceipt()
    {
        StartTown();
        int gold = GameMain.player.goldCoin;
        Play.Click("BtnAddCoins");
        // The waits give the store time to answer between clicks.
        Play.Wait(2);
        Assert.Contains("goldItems1/child0: \"$" + GameConfig.goldShop[1].price + "\"", Play.Show());

        // This first attempt runs while TestPurchaseSucceeds has not been set in this test.
        Play.Click("goldItems1");
        Play.Wait(2);
        UnityPurchasing.TestPurchaseSucceeds = true;   // paid, but the receipt is not verified
        Play.Click("goldItems1");
        Play.Wait(2);

        // Both attempts send a request for the same product, yet neither one changes the gold.
        Assert.Equal(new[] { "buy_gold_002", "buy_gold_002" }, UnityPurchasing.PurchaseRequests);
        Assert.Equal(gold, GameMain.player.goldCoin);
    }

    [Fact]
    public void GiftPackPurchaseUnpaidGrantsNothing()
    {
        StartTown();
        Play.Click("BtnNoviceGift");
        Play.Wait(2);
        GiftForActivity gift = GameDataManager.giftList.Last();   // the path ends at the last pack's button
        Assert.Contains("listItem(Clone)[0]/child8 [button] \"$0.99\"", Play.Show());

        Play.Click("UI_gift(Clone)/listTrans/listItem(Clone)/child8");
        Play.Wait(2);

        // Exactly one request goes out, for the pack's payid. The pack's bought count stays at
        // zero.
        Assert.Equal(new[] { gift.payid }, UnityPurchasing.PurchaseRequests);
        Assert.Equal(0, LocalDataManager.GetGiftCount(gift.giftid));
    }
}
