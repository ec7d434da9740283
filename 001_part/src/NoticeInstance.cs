/// <summary>
/// 一条公告，服务器返回的 JSON：{"title":"...","content":"...","iconname":"..."}。
/// iconname 非空时是要下载到本地的公告图片文件名。
/// </summary>
public class NoticeInstance
{
	public string title;
	public string content;
	public string iconname;
}
