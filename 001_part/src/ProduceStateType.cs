/// <summary>
/// 生产状态（与 Structure.PRODUCESTATE_* 相同）
/// </summary>
public enum ProduceStateType
{
    STOP = 0,
    RUN = 1,
}
