/// <summary>
/// 市政厅升级后提示面板的一行
/// </summary>
public class TownHallUpgradeHint
{
    /// <summary>
    /// Plain data holder. No field has a default, so any string that is not set stays null.
    /// </summary>
    public string name;
    public string content;
    public string sprite_Build;
    public string sprite_Prop;
}
