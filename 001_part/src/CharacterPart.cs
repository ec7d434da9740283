/// <summary>
/// 换装模型的一个部件：部件类型（ActorsManager.PartType）、骨骼文件名（如 hat01_ske）和文件里的骨架下标
/// </summary>
public class CharacterPart
{
    public int type;
    public string name = "";
    public int index;
}
