/*
 * Static network helpers for the game. A per-device id is loaded from or saved to a file under
 * GameConfig.RootPath, and the URL builders insert it into GlobalSetting templates, so LoadUUID
 * should run before any of them. Every request runs as a coroutine started on
 * CoroutineProvider.Instance(). The Send methods only log the outcome, while the get, download and
 * upload helpers pass the result to a callback from the caller. Server time is fetched once and
 * combined with realTime to give the current game time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkManager
{


    static readonly string uuidPath = "username";

    /// <summary>
    /// 游戏开始时间
    /// </summary>
    /// 
    public static int GameStartTime;
    /// <summary>
    /// 与服务器对比后的时间
    /// </summary>
    public static int ServerTimeNow;
    /// <summary>
    /// Holds the callback of the latest GetServerTime(Action) call; a second call made before the
    /// response arrives replaces the first callback.
    /// </summary>
    public static Action getTimeOverAction = null;

    /// <summary>
    /// 获取时间偏移差
    /// </summary>
    public static int realTime = 0;

    public static string bindstate;

    public static string thid = "";

    public static string uuid;


    public static void SaveUUID(string _uuid)
    {
        // Writes the id's UTF-8 bytes into the file, creating the file if needed.
        string path = GameConfig.RootPath + "/" + uuidPath;
        FileStream fs = new FileStream(path, FileMode.OpenOrCreate);


        var toBin = System.Text.Encoding.UTF8.GetBytes(_uuid);

        fs.Write(toBin, 0, toBin.Length);

        if (fs != null)
        {
            fs.Close();
        }

    }
    public static void LoadUUID()
    {
        string path = Path.Combine(GameConfig.RootPath, uuidPath);

        // On first run the device identifier from SystemInfo becomes the id and is saved; later
        // runs read the whole file back as the id.
        if (!File.Exists(path))
        {
            uuid = SystemInfo.deviceUniqueIdentifier;
            SaveUUID(uuid);
            return;
        }
        uuid = File.ReadAllText(path);
    }

    public static void GetServerTime(Action action)
    {
        getTimeOverAction = action;
        // The method group resolves to the UnityWebRequest overload below, which receives the
        // finished request.
        Get(GlobalSetting.SERVERTIMEURL, GetServerTime);
    }


    public static string Url_ServerRecord()
    {
        // string.Format puts an empty string in place of a null uuid.
        return string.Format(GlobalSetting.Url_GetServerRecord, uuid);
    }

    public static string Url_PostMapData()
    {
        return string.Format(GlobalSetting.MAPDATAURL, uuid);
    }

    public static string Url_PostPlayerData
    {
        get
        {
            return string.Format(GlobalSetting.PLAYERDATAPOSTURL, uuid);
        }
    }

    public static string getAllMailUrl =>  String.Format(GlobalSetting.URL_GETMAILLIST,NetworkManager.uuid);
    public static string playerAddNewlMailUrl => String.Format(GlobalSetting.URL_POSTMAIL,NetworkManager.uuid);
    public static string playerSetMailStateUrl => String.Format(GlobalSetting.URL_POSTMAILSTATE,NetworkManager.uuid);

    public static void GetServerTime(UnityWebRequest uwr)
    {
        // The body must be an integer. int.Parse throws on anything else, for example an empty
        // body after a failed request, and then neither the callback nor the tracking call runs.
        GameStartTime = int.Parse(uwr.downloadHandler.text);
        if (getTimeOverAction != null)
        {
            getTimeOverAction();
        }
        MtaForGame.TrackGetServerTime();
    }

    public static void GetServerTimeNow(UnityWebRequest uwr)
    {
        ServerTimeNow = int.Parse(uwr.downloadHandler.text);
    }


    /// <summary>
    /// 获取游戏运行时间
    /// </summary>
    public static int GetCurrentTime()
    {
        // Start time plus offset; for example, 1000 + 30 gives 1030.
        return GameStartTime + realTime;
    }

    public static string GetCurrentTimeString()
    {
        return GetCurrentTime().ToString();
    }

    public static void Login()
    {
    }

    /// <summary>
    /// 上传关卡数据
    /// </summary>
    public static void SendStructuresDataPost(string data)
    {
        CoroutineProvider.Instance().StartCoroutine(SendPost(Url_PostMapData(), data));
    }

    public static void SendPlayerDataPost(string data)
    {
        CoroutineProvider.Instance().StartCoroutine(SendPost(Url_PostPlayerData, data));
    }

    public static void SendPlayerDataPost(byte[] data)
    {
        CoroutineProvider.Instance().StartCoroutine(SendPost(Url_PostPlayerData, data));
    }

    public static void SendPalyerAddNewMail(string data)
    {
        CoroutineProvider.Instance().StartCoroutine(SendPost(playerAddNewlMailUrl,data));
    }
    
    public static void SendSetMailState(string data)
    {
        CoroutineProvider.Instance().StartCoroutine(SendPost(playerSetMailStateUrl,data));
    }

    /// <summary>
    /// POSTs the string as UTF-8 JSON. Only network errors are logged as errors; an HTTP error
    /// status falls through to the else branch, and its body is logged like a success.
    /// </summary>
    public static IEnumerator SendPost(string _url, string data)
    {
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(data);
        UnityWebRequest request = new UnityWebRequest(_url, "POST");
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        request.downloadHandler = new DownloadHandlerBuffer();
        yield return request.SendWebRequest();
        if (request.isNetworkError)
        {
            Debug.Log("http 请求错误:" + request.error);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
        }
    }
    /// <summary>
    /// Same as the string overload but with raw bytes, and nothing is logged on success.
    /// </summary>
    public static IEnumerator SendPost(string _url, byte[] bodyRaw)
    {
        UnityWebRequest request = new UnityWebRequest(_url, "POST");
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        request.downloadHandler = new DownloadHandlerBuffer();
        yield return request.SendWebRequest();
        if (request.isNetworkError)
        {
            Debug.Log("http 请求错误:" + request.error);
        }
    }

    /// <summary>
    /// Polls once per frame until the download finishes and logs progress as a floored percentage;
    /// for example, 0.456 gives 45%.
    /// </summary>
    IEnumerator GetStructureData()
    {
        using (UnityWebRequest uwr = UnityWebRequest.Get("https://api.example/test"))
        {
            uwr.SendWebRequest();
            while (!uwr.downloadHandler.isDone)
            {

                Debug.Log($"Progress >>>>>>>>>>>> = {Math.Floor(uwr.downloadProgress * 100f)}%   {uwr.downloadProgress}");
                yield return 1;
            }
            if (uwr.isDone)
            {
                Debug.Log($"Progress >>>>>>>>>>>> = {100}%  完成");
            }
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
            }
            else
            {
                Debug.Log(uwr.downloadHandler.text);
            }
        }

    }


    /// <summary>
    /// These three checks read Application.internetReachability, which reports the kind of
    /// connection available, not whether a server answers.
    /// </summary>
    public static bool NotReachable()
    {
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    public static bool IsWiFi()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;

    }
    public static bool IsMobileNet()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
    }

    #region 下载相关方法
    /// <summary>
    /// Each public wrapper only starts the matching coroutine and returns at once; results come
    /// later through the callback.
    /// </summary>
    public static void Get(string url, Action<UnityWebRequest> actionResult)
    {
        CoroutineProvider.Instance().StartCoroutine(_Get(url, actionResult));
    }

    public static void DownloadFile(string url, string downloadFilePathAndName, Action<UnityWebRequest, string> actionResult)
    {
        CoroutineProvider.Instance().StartCoroutine(_DownloadFile(url, downloadFilePathAndName, actionResult));
    }

    public static void GetTexture(string url, Action<Texture2D> actionResult)
    {
        CoroutineProvider.Instance().StartCoroutine(_GetTexture(url, actionResult));
    }

    public static void GetAssetBundle(string url, Action<AssetBundle> actionResult)
    {
        CoroutineProvider.Instance().StartCoroutine(_GetAssetBundle(url, actionResult));
    }

    public static void GetAudioClip(string url, Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        CoroutineProvider.Instance().StartCoroutine(_GetAudioClip(url, actionResult, audioType));
    }
    #endregion

    #region 上传
    public static void Post(string serverURL, List<IMultipartFormSection> lstformData, Action<UnityWebRequest> actionResult)
    {
        CoroutineProvider.Instance().StartCoroutine(_Post(serverURL, lstformData, actionResult));
    }

    #endregion

    #region  网络下载  
    public static IEnumerator _Get(string url, Action<UnityWebRequest> actionResult)
    {

        // The using block disposes the request right after the callback returns, so the callback
        // must read what it needs before then.
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();

            if (actionResult != null)
            {
                actionResult(uwr);
            }
        }

    }

    public static IEnumerator _DownloadFile(string url, string downloadFilePathAndName, Action<UnityWebRequest, string> actionResult)
    {
        Debug.Log("DownloadFile>>>>>:" + url);
        UnityWebRequest unityWebRequest = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET);

        // The callback runs before the request is sent and gets the unsent request with the target
        // path, so it can set a download handler. This constructor attaches none, so nothing is
        // stored unless the callback adds one.
        if (actionResult != null)
        {
            actionResult(unityWebRequest, downloadFilePathAndName);
        }

        yield return unityWebRequest.SendWebRequest();
    }

    public static IEnumerator _GetTexture(string url, Action<Texture2D> actionResult)
    {
        UnityWebRequest uwr = new UnityWebRequest(url);
        // true makes the texture readable from script.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        Texture2D texture = null;
        // On a network or HTTP error, the callback gets null.
        if (!uwr.isNetworkError && !uwr.isHttpError)
        {
            texture = downloadTexture.texture;
        }
        if (actionResult != null)
        {
            actionResult(texture);
        }
    }

    public static IEnumerator _GetAssetBundle(string url, Action<AssetBundle> actionResult)
    {
        var www = new UnityWebRequest(url);
        // A CRC of 0 skips the CRC check.
        var handler = new DownloadHandlerAssetBundle(www.url, 0);
        www.downloadHandler = handler;
        yield return www.SendWebRequest();
        AssetBundle assetBundle = null;
        if (!www.isNetworkError && !www.isHttpError)
        {
            assetBundle = handler.assetBundle;
        }

        if (actionResult != null)
        {
            actionResult(assetBundle);
        }
    }

    public static IEnumerator _GetAudioClip(string url, Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(url, audioType))
        {
            yield return uwr.SendWebRequest();

            // On failure the callback is not called at all, whereas the texture and bundle helpers
            // pass null.
            if (!uwr.isNetworkError && !uwr.isHttpError)
            {
                if (actionResult != null)
                {
                    actionResult(DownloadHandlerAudioClip.GetContent(uwr));
                }
            }
        }
    }

    public static IEnumerator _Post(string serverURL, List<IMultipartFormSection> lstformData, Action<UnityWebRequest> actionResult)
    {

        // Sends the sections as a multipart form; the callback gets the request whether or not it
        // succeeded.
        UnityWebRequest uwr = UnityWebRequest.Post(serverURL, lstformData);

        yield return uwr.SendWebRequest();

        if (actionResult != null)
        {
            actionResult(uwr);
        }
    }

    public static void UploadByPut(string url, byte[] contentBytes, Action<bool> actionResult)
    {
        // Passes an empty content type, which replaces the octet-stream default of _UploadByPut.
        CoroutineProvider.Instance().StartCoroutine(_UploadByPut(url, contentBytes, actionResult, ""));
    }

    public static IEnumerator _UploadByPut(string url, byte[] contentBytes, Action<bool> actionResult, string contentType = "application/octet-stream")
    {
        UnityWebRequest uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPUT);

        UploadHandler uploadHandlerRaw = new UploadHandlerRaw(contentBytes);
        uploadHandlerRaw.contentType = contentType;
        uwr.uploadHandler = uploadHandlerRaw;

        yield return uwr.SendWebRequest();

        // True unless a network or HTTP error occurred.
        bool bResult = true;
        if (uwr.isNetworkError || uwr.isHttpError)
        {
            bResult = false;
        }

        if (actionResult != null)
        {
            actionResult(bResult);
        }
    }


    #endregion
}
