/// <summary>
/// 音频文件名称（Resources/Audio下）
/// </summary>
public class AudioConfig
{
    //城市白天背景音乐
    public const string CITYDAY = "cityday";
}
