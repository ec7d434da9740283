
/// <summary>
/// Serializable pair of a sprite name and a flip flag, where FLIP_NONE is 0 and FLIP_X is 1.
/// </summary>
[System.Serializable]
public class TileInfo 
{
	public string spriteName;
	public int flip;
	public const int FLIP_NONE = 0;
	public const int FLIP_X = 1;

	public TileInfo()
	{
	}

	public TileInfo(string sname,int tmpFlip)
	{
		spriteName = sname;
		flip = tmpFlip;
	}
};
