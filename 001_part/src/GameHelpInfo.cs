/// <summary>
/// 游戏帮助的一条，gamehelpconfig.json 的一行；type 相同的归在一个分类 typeName 下
/// </summary>
public class GameHelpInfo
{
    public int id;
    public int type;
    public string typeName = "";
    public string typeName_cn = "";
    public string name = "";
    public string name_cn = "";
    public string contents = "";
    public string contents_cn = "";

    /// <summary>
    /// Passes the _cn text and the default text to LocalizationManager, which picks one for the
    /// current language. GetName and GetContents do the same with their own pairs.
    /// </summary>
    public string GetTypeName()
    {
        return LocalizationManager.GetInstance.GetValue(typeName_cn, typeName, typeName_cn);
    }

    public string GetName()
    {
        return LocalizationManager.GetInstance.GetValue(name_cn, name, name_cn);
    }

    public string GetContents()
    {
        return LocalizationManager.GetInstance.GetValue(contents_cn, contents, contents_cn);
    }
}
