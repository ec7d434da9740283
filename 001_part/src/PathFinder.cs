/// <summary>
/// 寻路格子状态
/// </summary>
public class PathFinder
{
    public enum GridStateType
    {
        GRID_UNUSED = 0,
        GRID_ROAD = 1,
        GRID_USED = 2,
    }
}
