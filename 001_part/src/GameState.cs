/// <summary>
/// 城镇场景的操作状态：普通、铺路
/// </summary>
public enum GameState
{
    normal = 0,
    roadEdit_CreateRoadState = 1,
}
