/// <summary>
/// 寻路结果中的一个格子
/// </summary>
public class GridNode
{
}
