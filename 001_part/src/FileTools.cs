/*
 * Writes files, creating the parent directory first. Reads game data by a package name made from
 * the file name without its extension, lower-cased. Reads try the writable data folder and then
 * StreamingAssets; a file in neither place logs an error and yields an empty string.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 文件读写。游戏数据由 UI_GameInit 从 StreamingAssets（或服务器）复制到
/// GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform 下，文件名为去掉扩展名的小写名
/// </summary>
public class FileTools
{
    public static void CreateFile(string path, byte[] data)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllBytes(path, data);
    }

    public static void CreateFile(string path, string text)
    {
        CreateFile(path, System.Text.Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// 数据目录下是否有这个文件
    /// </summary>
    public static bool ExistFile(string fileName)
    {
        // Unlike LoadDataFromAB, this checks the name exactly as given, without the package-name
        // conversion.
        return File.Exists(GetDataPath(fileName));
    }

    /// <summary>
    /// 读数据文件：先读数据目录，没有的话（编辑器下不复制）读 StreamingAssets
    /// </summary>
    public static string LoadDataFromAB(string fileName)
    {
        string path = GetDataPath(PackageName(fileName));
        if (!File.Exists(path))
        {
            // For example, "GameConfig.json" is looked up as "gameconfig" in both places.
            path = Path.Combine(Application.streamingAssetsPath, PackageName(fileName));
        }
        if (!File.Exists(path))
        {
            Debug.LogError("LoadDataFromAB: no file " + fileName);
            return "";
        }
        return File.ReadAllText(path);
    }

    /// <summary>
    /// 读好友的城镇存档，和本地存档格式相同
    /// </summary>
    public static string LoadPlayerData3(string fileName)
    {
        return LoadDataFromAB(fileName);
    }

    //数据包名：去掉扩展名，小写
    static string PackageName(string fileName)
    {
        return Path.GetFileNameWithoutExtension(fileName).ToLower();
    }

    static string GetDataPath(string fileName)
    {
        // This is plain concatenation, so PackagePathByPlatform has to end with a separator for
        // the file to land inside that folder.
        return GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + fileName;
    }
}
