/// <summary>
/// 挂机状态，MapcopyLevelInstance.onhookState 的取值，也是 TextConstant.OnookState 的下标。
/// </summary>
public enum HookState
{
	None = 0,
	//挂机中
	Hooking = 1,
	//挂机完成，奖励待领取
	HookOK = 2
}
