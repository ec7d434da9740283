/// <summary>
/// 看广告得到的生产加速buff：structureType 1..3 加快生产，1000..1002 缩短运输时间。
/// GameConfig.adsSpeedup 每两项一组：[加速百分比, 持续秒数]
/// </summary>
public class ProduceBuff
{
    public int structureType = -1;
    public int isRunning;
    public int SpeedupSeconds;

    int ConfigIndex()
    {
        // Maps types 1..3 and 1000..1002 to slots 0..2. For example, type 1001 gives slot 1, so
        // its percent is adsSpeedup[2] and its seconds are adsSpeedup[3].
        int index = structureType >= 1000 ? structureType - 1000 : structureType - 1;
        // Returns -1 for a type outside those ranges, for a missing config, or for a pair cut off
        // at the end of the array.
        if (index < 0 || GameConfig.adsSpeedup == null || index * 2 + 1 >= GameConfig.adsSpeedup.Length)
        {
            return -1;
        }
        return index * 2;
    }

    public void StartBuff(int _structureType)
    {
        structureType = _structureType;
        int index = ConfigIndex();
        if (index == -1)
        {
            return;
        }
        SpeedupSeconds = (int)GameConfig.adsSpeedup[index + 1];
        // A zero or negative duration in the config leaves the buff off.
        isRunning = SpeedupSeconds > 0 ? 1 : 0;
    }

    public float SpeedupRatio()
    {
        int index = ConfigIndex();
        if (index == -1 || isRunning == 0)
        {
            return 0f;
        }
        // A config percent of 50 becomes a ratio of 0.5.
        return GameConfig.adsSpeedup[index] / 100f;
    }

    /// <summary>
    /// 每秒调用一次
    /// </summary>
    public void Tick()
    {
        if (isRunning == 0)
        {
            return;
        }
        SpeedupSeconds--;
        // Clamps at zero so a finished buff never shows negative time.
        if (SpeedupSeconds <= 0)
        {
            SpeedupSeconds = 0;
            isRunning = 0;
        }
    }
}
