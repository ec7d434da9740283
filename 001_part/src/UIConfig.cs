/// <summary>
/// 界面预制体名称
/// </summary>
public class UIConfig
{
    public const string UI_Friends_visit = "UI_Friends_visit";
    /// <summary>
    /// UI_Notice.ClickClose closes its panel by this name.
    /// </summary>
    public const string UI_Notice = "UI_Notice";
}
