/*
 * Derives from Structure and adds only an empty Start method.
 */
using DragonBones;
using UnityEngine;

public class SteamBuilding : Structure
{

    void Start()
    {
  
    }

}
