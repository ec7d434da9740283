/*
 * Builds every local path and server URL fresh on each read. ServerURL reads the GAME_SERVER_URL
 * environment variable, falls back to DefaultServerURL when it is missing or empty, and ensures a
 * trailing slash. Each endpoint property appends its route to that base. Nothing is cached, so a
 * change to the variable shows up on the next read. Placeholders stay in the returned strings for
 * callers to fill.
 */
using System;
using UnityEngine;

/// <summary>
/// 本地路径和服务器地址。
/// 所有服务器地址都由一个基地址拼成：环境变量GAME_SERVER_URL，没有设置时是本机的服务器 http://127.0.0.1:8642/
/// 带{0}{1}{2}的地址由调用方string.Format填入uuid等参数
/// </summary>
public class GlobalSetting
{
    public const string DefaultServerURL = "http://127.0.0.1:8642/";

    /// <summary>
    /// 服务器基地址，以/结尾
    /// </summary>
    public static string ServerURL
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                url = DefaultServerURL;
            }
            // A base that already ends in / is returned unchanged; otherwise one slash is added so
            // routes can be appended directly.
            return url.EndsWith("/") ? url : url + "/";
        }
    }

    #region 本地路径
    /// <summary>
    /// 可写目录，以/结尾
    /// </summary>
    public static string PATH_LOCAL_WRITE
    {
        // persistentDataPath has no trailing slash, so one is added.
        get { return Application.persistentDataPath + "/"; }
    }

    /// <summary>
    /// 包内只读数据目录，用UnityWebRequest读取，所以是file://地址，以/结尾
    /// </summary>
    public static string PATH_STREAMASSET
    {
        get { return "file://" + Application.streamingAssetsPath + "/"; }
    }

    /// <summary>
    /// 各平台数据包所在的子目录（本地可写目录和文件服务器上都用它），以/结尾
    /// </summary>
    public static string PackagePathByPlatform
    {
        get
        {
            // Any platform other than Android and iOS, including the editor, uses the pc folder.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "android/";
                case RuntimePlatform.IPhonePlayer:
                    return "ios/";
                default:
                    return "pc/";
            }
        }
    }
    #endregion

    #region 服务器地址
    //文件服务器，调用方在后面接"/目录/"+PackagePathByPlatform+文件名
    public static string FileServerURL { get { return ServerURL + "files"; } }
    //服务器时间
    public static string SERVERTIMEURL { get { return ServerURL + "servertime"; } }
    //{0}:uuid
    public static string Url_GetServerRecord { get { return ServerURL + "record?uuid={0}"; } }
    /// <summary>
    /// The map data and player data URLs take only the uuid as {0}.
    /// </summary>
    public static string MAPDATAURL { get { return ServerURL + "mapdata?uuid={0}"; } }
    public static string PLAYERDATAPOSTURL { get { return ServerURL + "playerdata?uuid={0}"; } }
    //{0}:uuid {1}:第三方id
    public static string URL_LOGIN { get { return ServerURL + "login?uuid={0}&thid={1}"; } }
    //邮件 {0}:uuid
    public static string URL_GETMAILLIST { get { return ServerURL + "mail/list?uuid={0}"; } }
    public static string URL_POSTMAIL { get { return ServerURL + "mail/post?uuid={0}"; } }
    public static string URL_POSTMAILSTATE { get { return ServerURL + "mail/state?uuid={0}"; } }
    //签到 {0}:1当天签到 2补签 {1}:uuid {2}:第几天(从0开始)
    public static string Url_Checkin { get { return ServerURL + "checkin?type={0}&uuid={1}&day={2}"; } }
    //累计签到奖励 {0}:uuid {1}:奖励序号
    public static string Url_CheckinTotal { get { return ServerURL + "checkin/total?uuid={0}&index={1}"; } }
    /// <summary>
    /// Takes only the uuid, unlike the two check-in URLs above, which need more arguments.
    /// </summary>
    public static string Url_Checkin_Getlist { get { return ServerURL + "checkin/list?uuid={0}"; } }
    //转盘 {0}:uuid
    public static string Url_GetWheelData { get { return ServerURL + "wheel/data?uuid={0}"; } }
    /// <summary>
    /// Takes only the uuid, like the wheel data URL.
    /// </summary>
    public static string Url_GetWheelResult { get { return ServerURL + "wheel/result?uuid={0}"; } }
    //公告 {0}:uuid
    public static string noticeUrl { get { return ServerURL + "notice?uuid={0}"; } }
    //兑换码 {0}:uuid {1}:兑换码
    public static string rewardcodeurl { get { return ServerURL + "rewardcode?uuid={0}&code={1}"; } }
    //礼包列表
    public static string url_gift { get { return ServerURL + "gift"; } }
    #endregion
}
