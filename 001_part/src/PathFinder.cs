/// <summary>
/// 寻路格子状态
/// </summary>
public class PathFinder
{
    public enum GridStateType
    {
        GRID_UNUSED = 0,
    }
}
