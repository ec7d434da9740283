using UnityEngine;


/// <summary>
/// 住宅
/// </summary>
public class House :Structure
{
    // Use this for initialization
    void Start ()
    {
	}
}
