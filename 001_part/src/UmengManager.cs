/*
 * Starts Umeng analytics in Start with an app key and the "TapTap" channel and keeps this object
 * alive across scene loads. It opens a "GameInit" GA level that is finished when Escape quits the
 * app, and it forwards pause, resume and quit to Analytics.
 */
using Umeng;
using UnityEngine;

public class UmengManager : MonoBehaviour {  

    private static string appkey;
    private static string channel;

    void Awake()
    {  
        DontDestroyOnLoad(transform.gameObject);
    }
	// Use this for initialization
	void Start () {
        appkey = "YOUR_UMENG_APPKEY"; // 请填入你在友盟申请的 AppKey  
        channel = "TapTap";// 请填入渠道名称   channel=null; 表示不需要分渠道统计。  
        Analytics.StartWithAppKeyAndChannelId(appkey, channel);
                  
        Analytics.SetLogEnabled(true);//Log debug mode on.  

        GA.StartLevel("GameInit");
    }

    // Update is called once per frame
    void Update()
    {
        //点击ESC键退出游戏
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Finishes the "GameInit" level opened in Start before the app exits on Escape.
            GA.FinishLevel("GameInit");
            Application.Quit();
        }
    }
     
    void OnApplicationPause(bool isPause)
    {  
        if (isPause)  
        {  
            Analytics.onPause();  
        }  
        else   
        {   
            Analytics.onResume();  
        }  
    }  
      
    void OnApplicationQuit()  
    {  
        Analytics.onKillProcess();  
    }  
}
