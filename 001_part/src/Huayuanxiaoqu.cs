using UnityEngine;

/// <summary>
/// 花园小区
/// </summary>
public class Huayuanxiaoqu: Structure 
{
    // Use this for initialization
    void Start ()
    {
		
	}
}
