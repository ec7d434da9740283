using System.Collections.Generic;

/// <summary>
/// 物品模板，itemtemplate.json 的一行
/// itemType：4 原料，7 道具，8 博物馆收藏，10 头像，12 成品，14 商店商品
/// </summary>
public class GameItemTemplate
{
    public int id;
    public string name = "";
    public string description = "";
    public string icon = "";
    public int itemType;
    public int quality;
    public int stars;
    public int maxCount = 1;
    //出售价格
    public int price_Coin;
    //商店价格和货币类型（MoneyType）
    public int shopPrice;
    public int buyType;
    //是否在限时商店出现
    public int limitShop;
    public string itemFrom = "";
    public GameConfig.ItemUseEffect useEffect;
    //使用效果的参数；礼包为 [类型, id, 数量...]，类型 0 物品 1 装备 2 英雄
    public int[] useValues = new int[0];
    public List<OnhookGrid> useValueItems = new List<OnhookGrid>();

    public bool CanShowQuality
    {
        get { return quality > 0; }
    }

    public bool CanShowStars
    {
        get { return stars > 0; }
    }

    public void Init()
    {
        useValueItems = new List<OnhookGrid>();
        if (useEffect == GameConfig.ItemUseEffect.AddHeroExp)
        {
            return;
        }
        for (int i = 0; i + 2 < useValues.Length; i += 3)
        {
            useValueItems.Add(new OnhookGrid { itemtype = useValues[i], itemId = useValues[i + 1], count = useValues[i + 2] });
        }
    }
}

/// <summary>
/// 物品表 itemType 的取值：4 原料，12 成品（仓库和工厂的分页）
/// </summary>
public static class ItemType
{
    public const int Item = 12;
    public const int Material = 4;
}
