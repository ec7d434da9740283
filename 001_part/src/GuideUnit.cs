using System.Xml;

/// <summary>
/// 新手引导的一步，由 GameDataManager.LoadGuideData 从 guides.xml 读出：
/// &lt;guide id="1" next="2" wait="click" param="0" text="..." /&gt;
/// wait 是这一步等待的事情：click 点击继续，ui 打开名为 ui 的界面，event 引导事件 param
/// （GameConfig.GUIDE_WAITEVENT_*），quest 任务 param 的子任务完成，reward 领取任务 param 的子任务奖励，
/// structure 建筑完成（UI_Guide.runNextStep），input 输入结束，gather 砍完树，depot 建筑能连到仓库。
/// 其余属性是这一步的限制：create/count 只能建造的建筑模板和个数，nearroad 要放到路边的建筑小类，
/// editmode 等待进入编辑模式的建筑小类，tree 能砍的树数，hero 送给玩家的英雄模板。
/// </summary>
public class GuideUnit
{
	public int id;
	//下一步 0 表示引导结束
	public int next;
	public string wait = "click";
	public int param;
	public string ui;
	public string text;
	public int create = -1;
	public int count;
	public int nearroad;
	public int editmode = -1;
	public int tree;
	public int hero;

	public void Load(XmlElement xe)
	{
		id = GetInt(xe, "id", 0);
		next = GetInt(xe, "next", 0);
		if (xe.HasAttribute("wait"))
		{
			wait = xe.GetAttribute("wait");
		}
		param = GetInt(xe, "param", 0);
		ui = xe.GetAttribute("ui");
		text = xe.HasAttribute("text") ? xe.GetAttribute("text") : xe.InnerText;
		create = GetInt(xe, "create", -1);
		count = GetInt(xe, "count", 0);
		nearroad = GetInt(xe, "nearroad", 0);
		editmode = GetInt(xe, "editmode", -1);
		tree = GetInt(xe, "tree", 0);
		hero = GetInt(xe, "hero", 0);
	}

	private static int GetInt(XmlElement xe, string name, int def)
	{
		int value;
		if (xe.HasAttribute(name) && int.TryParse(xe.GetAttribute(name), out value))
		{
			return value;
		}
		return def;
	}
}
