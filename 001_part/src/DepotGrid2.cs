/*
 * An internal pair of an id and a count, usable only within this assembly.
 */
using UnityEngine;
internal struct DepotGrid2 {
	public int id;
	public int count;
}
