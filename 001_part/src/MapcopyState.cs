/// <summary>
/// 关卡解锁状态，MapcopyLevelInstance.lockState 的取值，也是 TextConstant.MapcopyState 的下标。
/// </summary>
public enum MapcopyState
{
	//未解锁
	Lock = 0,
	//已解锁，需要战斗通关
	PassiveLock = 1,
	//已通关，可以挂机
	Pass = 2
}
