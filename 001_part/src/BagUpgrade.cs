/*
 * Holds one bag upgrade step: its level, grid count, price type and price count.
 */
using UnityEngine;

public struct BagUpgrade{
	public int level;
	public int gridcount;
	public int pricetype;
	public int pricecount;
}
