using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

#if UNITY_IOS
using UnityEngine.iOS;
#endif
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

public class UI_GameInit : MonoBehaviour
{

    public static UI_GameInit Instance;

    static int STATE_ERROR = -1;
    static int STATE_LOADBUILTIN = 0;
    static int STATE_CHECKUPDATE = 1;
    static int STATE_UPDATECONFIRM = 2;
    static int STATE_DOWNLOADING = 3;
    static int STATE_APPLYING = 4;
    static int STATE_UPDATEFINISH = 5;
    static int STATE_LOADINGSCENE = 6;
    static int STATE_DOWNLOADFILELIST = 7;
    static int STATE_GETSERVERTIME = 8;
    static int STATE_WAITLOGOANIMATION = 9;

    int status = STATE_DOWNLOADFILELIST;

    public Image progressBar;
    public Text warningtxt;
    public Button btnCancel;
    public Button btnRetry;
    public GameObject retryConfirm;
    public Text loadTxt;
    public Text txtTip;
    public GameObject progressObj;
    public bool statusChanged = false;

    private List<string> filesName = new List<string>();

    private int oldVersion;

    //下载游戏名
    public Image logoTextImg;
    public Sprite gameNameCn;
    public Sprite gameNameEn;

    private float loadSceneStartRatio = 0;
    private int loadScenProgressValue = 0;

    private AsyncOperation operation;

    //是不是加载完了相关数据
    private bool isLoadTemplateDataFinish = false;

    private string newFilelistContext;


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        GameConfig.loadingTipStr = ResourcesManager.LoadText(GameConfig.tipsfile).Split('\n');
    }
    void InitMta()
    {
    }

	private void Start () 
    {
        NetworkManager.LoadUUID();

        if (retryConfirm != null)
        {
            retryConfirm.SetActive(false);
        }

        if (progressBar != null)
        {
            progressBar.fillAmount = 0.0f;
        }
        btnRetry.onClick.AddListener(ClickRetry);
        btnCancel.onClick.AddListener(ClickCancel);

        // 更新指定语言logo
        logoTextImg.sprite = LocalizationManager.GetInstance.GetSprite(gameNameCn, gameNameEn);
        logoTextImg.SetNativeSize();

        progressBar.fillAmount = 0;
        progressObj.SetActive(false);
        loadTxt.text = TextConstant.common_loadinglabel;

        string giftSave_json_string = LocalDataManager.ReadFile(LocalDataManager.giftSaveFileName);
        if(!giftSave_json_string.Equals(""))
            LocalDataManager.giftSaves = LitJson.JsonMapper.ToObject<List<GiftSaveStruct>>(giftSave_json_string);

        status = STATE_WAITLOGOANIMATION;
        statusChanged = false;

        InitMta();
    }

    int GetOldVersion()
    {
        int old = 0;

        string filePath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt";

        if (File.Exists(filePath))
        {
            FileStream fs = File.Open(filePath, FileMode.Open);

            StreamReader sr = new StreamReader(fs);

            string firstLine = sr.ReadLine();

            if (firstLine != null && !firstLine.Equals(""))
                old = int.Parse(firstLine);

            fs.Close();
            sr.Close();
        }
        return old;
    }

    void Update () 
    {
        while (statusChanged)
        {
            statusChanged = false;
            OnStateFirstEnter();
        }

        if (progressBar != null && status != STATE_WAITLOGOANIMATION)
        {
            float value = 0.0f; 

            if (status == STATE_DOWNLOADING)
            {
                value = progressBar.fillAmount + 0.1f * Time.deltaTime;
            }else if (status == STATE_LOADINGSCENE)
            {
                if (loadScenProgressValue < 100)
                    loadScenProgressValue++;
                value = loadSceneStartRatio + loadScenProgressValue / 100f * (1.0f - loadSceneStartRatio);
            }else if (status == STATE_GETSERVERTIME)
            {
                value = 1.0f;
            }
           
            progressBar.fillAmount = value;
        }

        if (status == STATE_LOADINGSCENE && loadScenProgressValue == 100 && isLoadTemplateDataFinish)
        {
            status = STATE_GETSERVERTIME;
            statusChanged = true;
        }
    }

    void OnStateFirstEnter()
    {
        Debug.LogWarning("-----------------------------------status:" + status);

        if (status == STATE_ERROR)
        {
            ShowWarningPanel(TextConstant.gameinit_retrytitle, TextConstant.gameinit_retrybtn, TextConstant.gameinit_retrycancel);
        }
        else if (status == STATE_LOADBUILTIN)
        {
        }
        else if (status == STATE_DOWNLOADFILELIST)
        {
            if (oldVersion == 0)
            {
                StartCoroutine(StartCopyFilelist());
            }
            else
            {
                StartCoroutine(StartDownloadFilelist());
            }

        }
        else if (status == STATE_CHECKUPDATE)
        {
        }
        else if (status == STATE_DOWNLOADING)
        {
            StartDownloadFiles();

            //进度条有变化时再显示进度条
            progressObj.SetActive(true);
            progressBar.fillAmount = 0.0f;
        }
        else if (status == STATE_UPDATECONFIRM)
        {
            ShowWarningPanel(TextConstant.gameinit_newrestitle, TextConstant.commonbtn_ok, TextConstant.commonbtn_cancel);
        }
        else if (status == STATE_APPLYING)
        {

        }
        else if (status == STATE_UPDATEFINISH)
        {
            progressObj.SetActive(true);
            //将下载文件阶段的进度调至完成
            progressBar.fillAmount = loadSceneStartRatio;
            status = STATE_LOADINGSCENE;
            statusChanged = true;

            txtTip.text = TextConstant.gameinit_loadingtip;
        }
        else if (status == STATE_LOADINGSCENE)
        {
            GameDataManager.RequestGiftList();
            StartCoroutine(LoadTemplateData());
            StartCoroutine(AsyncLoadingScene());
        }
        else if(status == STATE_GETSERVERTIME)
        {
            NetworkManager.GetServerTime(GetServerTimeOver);
        }
        else if (status == STATE_WAITLOGOANIMATION)
        {
            if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            {
                status = STATE_DOWNLOADFILELIST;

            }
            else
            {
                status = STATE_UPDATEFINISH;
            }

            statusChanged = true;

            oldVersion = GetOldVersion();

            Debug.Log("oldVersion =============== " + oldVersion);
        }
    }

    void GetServerTimeOver()
    {
        operation.allowSceneActivation = true;
    }

    IEnumerator AsyncLoadingScene()
    {
        operation = SceneManager.LoadSceneAsync(1);

        operation.allowSceneActivation = false;

        yield return operation;
    }

    //加载数据
    IEnumerator LoadTemplateData()
    {
        yield return new WaitForEndOfFrame();

        //数据加载
        TemplateDataManager.LoadAllTemplateData();
        MtaForGame.TrackLoadResources("TemplateDataLoadOK");

        ResourcesManager.LoadResources();
        MtaForGame.TrackLoadResources("LoadResourcesOK");

        GameConfig.LoadConfig();
        MtaForGame.TrackLoadResources("LoadConfigOK");

        ResourcesManager.LoadMapInitData();
        MtaForGame.TrackLoadResources("LoadMapInitDataOK");

        //生成background和tutorialtree
        MapBuildingManager.Instance.CreateMapParent();
        MtaForGame.TrackLoadResources("CreateMapParentOK");

        //加载地图配置数据
        MapBuildingManager.Instance.LoadMapEditorData();
        MtaForGame.TrackLoadResources("LoadMapEditorDataOK");

        //生成地图瓦片
        MapBuildingManager.Instance.GenerateTileMap();
        MtaForGame.TrackLoadResources("GenerateTileMapOK");
        
        //先更新一下飘浮宝箱，要不然场景跳转过去就偏了
        PiaoFuXiangZiManager.UpdatePiaoFuBoxList();
        MtaForGame.TrackLoadResources("UpdatePiaoFuBoxListOK");

        //新手引导数据加载
        if (GameConfig.OpenGuide)
        {
            GameDataManager.LoadGuideData();
            MtaForGame.TrackLoadResources("LoadGuideDataOK");
        }

        isLoadTemplateDataFinish = true;
    }


    void StartDownloadFiles()
    {
        StopAllCoroutines();

        List<string> allFiles = newFilelistContext != null ? GetServerFilelist(newFilelistContext) : GetUpdateFilelist();

        m_DownloadFileCount = 0;
        m_TotalDownloadFileCount = allFiles.Count;

        for (int i = 0; i < allFiles.Count; i++)
        {
            string filename = allFiles[i];

            string pakagename = Path.GetFileNameWithoutExtension(filename);

            string fileurl = GlobalSetting.FileServerURL + "/hanggamedata/shawgame/" + GlobalSetting.PackagePathByPlatform + pakagename.ToLower();

            StartCoroutine(downloadAndWriteFile(fileurl, filename));

        }

        StartCoroutine(CheckDownloadFinish());
    }

    /// <summary>
    /// The server's file list as GetUpdateFilelist reads the local one: the version line is
    /// skipped, and each other non-empty line names a file.
    /// </summary>
    private List<string> GetServerFilelist(string data)
    {
        return data.Replace("\r", "").Split('\n').Skip(1).Where(line => line != "").ToList();
    }

    IEnumerator CheckDownloadFinish()
    {
        while (m_DownloadFileCount < m_TotalDownloadFileCount)
        {
            yield return null;
        }
        status = STATE_LOADINGSCENE;
        statusChanged = true;

        WriteNewVersion();
    }

    int m_DownloadFileCount;
    int m_TotalDownloadFileCount;


    IEnumerator downloadAndWriteFile(string url, string fileName)
    {

        string pakagename = Path.GetFileNameWithoutExtension(fileName);

        string filePath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + pakagename.ToLower();
        Debug.Log("downloadFile urlurlurlurlurlurlurl=== " + url);

        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            if (www.error != null)
            {
                Debug.Log(www.error);

                status = STATE_ERROR;
                statusChanged = true;
                yield break;
            }
            else
            {
                int code = (int)www.responseCode;
                if (code == 200)
                {
                    string strText = www.downloadHandler.text;
                    byte[] results = www.downloadHandler.data;

                    FileTools.CreateFile(filePath, results);

                    m_DownloadFileCount++;

                    MtaForGame.TrackUpdateResources(fileName);
                }
                else
                {
                    status = STATE_ERROR;
                    statusChanged = true;
                }
            }
        }
    }

    public void WriteNewVersion()
    {
        if (newFilelistContext == null) return;

        string file_data = newFilelistContext;

        Debug.Log("WriteNewVersion>>>>>>>>>>>>>>>>>>>: " + file_data);

        StreamReader sr = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(file_data)));

        string firstLine = sr.ReadLine();

        if (firstLine != null && !firstLine.Equals(""))
        {
            if (int.Parse(firstLine) > oldVersion)
            {
                FileStream fs = File.Open(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt", FileMode.Create);

                StreamWriter sw = new StreamWriter(fs);

                sw.WriteLine(firstLine);

                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<writeversionline<<<<<<<<<<<<<<: " + line);

                    sw.WriteLine(line);
                }

                sw.Close();
                sw.Dispose();
                fs.Close();
                fs.Dispose();
            }
        }
        else
        {
            status = STATE_UPDATEFINISH;
            statusChanged = true;
        }
        sr.Close();
    }

    public IEnumerator StartCopyFilelist()
    {
        if (!Directory.Exists(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform))
        {
            Directory.CreateDirectory(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform);
        }

        Debug.Log("StartCopyFilelist================ ");

        string p = GlobalSetting.PATH_STREAMASSET + "datafilelist.txt";

        using (UnityWebRequest uwr2 = UnityWebRequest.Get(p))
        {

            yield return uwr2.SendWebRequest();

            while (!uwr2.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            string ret = uwr2.downloadHandler.text;
            FileTools.CreateFile(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt", ret);

            yield return new WaitForEndOfFrame();
        }

        filesName = GetUpdateFilelist();
        m_TotalDownloadFileCount = filesName.Count;
        m_DownloadFileCount = 0;
        DownLoadRes();
    }


    public void DownLoadRes()
    {
        if (filesName.Count == 0)
        {
            Debug.Log("Version Update Finish!!!  count = " + m_DownloadFileCount);

            status = STATE_LOADINGSCENE;
            statusChanged = true;

            return;
        }
        string file = filesName[0];

        filesName.RemoveAt(0);

        StartCoroutine(LoadFile(file, (w) =>
        {
            m_DownloadFileCount++;
            ReplaceLocalRes(file, w.downloadHandler.data);
            DownLoadRes();
        }));
    }

    IEnumerator LoadFile(string filename, System.Action<UnityWebRequest> p)
    {
        string pakagename = Path.GetFileNameWithoutExtension(filename);

        string readPATH = GlobalSetting.PATH_STREAMASSET + pakagename.ToLower();

        using (UnityWebRequest www = UnityWebRequest.Get(readPATH))
        {

            yield return www.SendWebRequest();

            p?.Invoke(www);
        }
    }

    void ReplaceLocalRes(string file, byte[] data)
    {
        string pakagename = Path.GetFileNameWithoutExtension(file);
        FileTools.CreateFile(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + pakagename.ToLower(), data);
    }
   
    //从服务器更新文件列表到Resource文件中
    IEnumerator StartDownloadFilelist()
    {
        if (!Directory.Exists(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform))
        {
            Directory.CreateDirectory(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform);
        }

        string p = GlobalSetting.FileServerURL + "/hanggamedata/shawgame/" + GlobalSetting.PackagePathByPlatform + "datafilelist.txt";

        Debug.Log("StartDownloadFilelist>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>: " + p);

        using (UnityWebRequest www = UnityWebRequest.Get(p))
        {
            yield return www.SendWebRequest();

            if (www.error != null)
            {
                Debug.Log(www.error);

                status = STATE_ERROR;
                statusChanged = true;
            }
            else
            {
                int code = (int)www.responseCode;
                if (code == 200)
                {
                    string file_data = www.downloadHandler.text;

                    newFilelistContext = file_data;

                    StreamReader sr = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(file_data)));
                    
                    string firstLine = sr.ReadLine();

                    if (firstLine != null && !firstLine.Equals(""))
                    {
                        if (int.Parse(firstLine) > oldVersion)
                        {

                            if (oldVersion == 0)
                            {
                                FileStream fs = File.Open(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt", FileMode.OpenOrCreate);

                                StreamWriter sw = new StreamWriter(fs);

                                sw.WriteLine(firstLine);

                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    sw.WriteLine(line);
                                }

                                sw.Close();
                                sw.Dispose();
                                fs.Close();
                                fs.Dispose();
                            }

                            status = STATE_UPDATECONFIRM;
                            statusChanged = true;
                        }
                        else
                        {
                            status = STATE_UPDATEFINISH;
                            statusChanged = true;
                        }
                    }
                    else
                    {
                        status = STATE_UPDATEFINISH;
                        statusChanged = true;
                    }
                    sr.Close();
                }
                else
                {
                    status = STATE_ERROR;
                    statusChanged = true;
                }
            }
        }
    }

    //显示弹框
    void ShowWarningPanel(string title, string okText, string cancelText)
    {
  
        retryConfirm.transform.GetChild(1).GetComponent<Text>().text = TextConstant.gameinit_warningpaneltitle;

        warningtxt.text = title;

        btnCancel.GetComponentInChildren<Text>().text = cancelText;
        btnRetry.GetComponentInChildren<Text>().text = okText;
        retryConfirm.SetActive(true);
    }

    List<string> GetUpdateFilelist()
    {
        string filePath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt";
        List<string> list = new List<string>();

        FileStream fs = File.Open(filePath, FileMode.Open);
        StreamReader sr = new StreamReader(fs);
        sr.ReadLine();

        string line;

        //一行一行的读取
        while ((line = sr.ReadLine()) != null)
        {
            if (!line.Equals(""))
            {
                list.Add(line);
            }
        }

        sr.Close();
        sr.Dispose();
        fs.Close();
        fs.Dispose();

        return list;
    }

    void ClickCancel()
    {
        MtaForGame.TrackExitGame();

        Application.Quit();
    }

    void ClickRetry()
    {
        retryConfirm.SetActive(false);

        if (status == STATE_UPDATECONFIRM)
        {
            status = STATE_DOWNLOADING;
            statusChanged = true;
            loadSceneStartRatio = 0.5f;
            txtTip.text = TextConstant.gameinit_loadingwarning;
        }
        else if( status == STATE_ERROR)
        {
            status = STATE_DOWNLOADFILELIST;
            statusChanged = true;
        }

    }

}
