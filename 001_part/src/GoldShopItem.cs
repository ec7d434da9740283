/*
 * One gold shop entry: index, pay id, count, icon name and a price kept as text.
 */
using UnityEngine;

public struct GoldShopItem
{
	public int index;
    public string payId;
    public int count;
    public string iconName;
    public string price;
}
