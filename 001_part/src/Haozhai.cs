using UnityEngine;

/// <summary>
/// This structure adds no behaviour of its own to Structure.
/// </summary>
public class Haozhai : Structure
{
    // Use this for initialization
    void Start ()
    {
		
	}
}
