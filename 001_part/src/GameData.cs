using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Both lists start empty, so a freshly constructed instance can be filled without null checks.
    /// </summary>
    public List<StructureData> buildings = new List<StructureData>();
    public List<RoadNodeSerialize> roadList = new List<RoadNodeSerialize>();
}
