/*
 * Loads and plays a GDT reward video ad, with a nested listener handling the SDK callbacks.
 * `LoadRewardVideoAd` creates a fresh ad and listener each time and clears `isLoaded`. The
 * listener sets `isLoaded` again in `OnAdLoaded`, and `ShowRewardVideoAd` plays only when it is
 * set. A completed video runs GameMain's callback, broadcasts the close and loads the next ad. An
 * error makes GameMain request ads again.
 */
using UnityEngine;
using Tencent.GDT;

public class RewardVideo : MonoBehaviour
{

    public static RewardVideo Instance;
    /// <summary>
    /// Only the first instance becomes `Instance`, but every instance is marked to survive scene
    /// loads.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
    }

    RewardVideoAd rewardVideoAd = null;

    public static bool isLoaded = false;
    /// <summary>
    /// Ads load unmuted while this is true, since `SetVideoMuted` receives its negation.
    /// </summary>
    private bool volumeOn = true;
    public void LoadRewardVideoAd()
    {
        // Cleared before loading, so a show request between this call and `OnAdLoaded` only logs.
        isLoaded = false;
        rewardVideoAd = new RewardVideoAd(Constants.rewardVideoPosId);
        rewardVideoAd.SetListener(new ExampleRewardVideoADListener());
        rewardVideoAd.SetVideoMuted(!volumeOn);
        rewardVideoAd.LoadAd();
    }

    public void ShowRewardVideoAd()
    {
        if (rewardVideoAd != null && isLoaded)
        {
            Debug.unityLogger.Log(Constants.tagForLog, "rewardad ecpmlevel=" + rewardVideoAd.GetECPMLevel());
            rewardVideoAd.ShowAD();
        }
        else
        {
            // The second message replaces the first whenever `isLoaded` is false, so the first is
            // logged only when `isLoaded` is set but no ad object exists.
            string log = "请先加载广告";
            if (!isLoaded)
            {
                log = "等待广告加载完成";
            }
            Debug.unityLogger.Log(Constants.tagForLog, log);
        }
    }




    class ExampleRewardVideoADListener : IRewardVideoAdListener
    {
        public void OnAdLoaded()
        {
            RewardVideo.isLoaded = true;
            string text = "OnAdLoaded";
            Debug.unityLogger.Log(Constants.tagForLog, text);
            EventCenter.Broadcast(EventCenter.EventType.RewardAdsLoaded, 1);
        }

        public void OnVideoCached()
        {
            string text = "OnVideoCached";
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        public void OnAdShown()
        {
            string text = "OnAdShown";
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        public void OnAdExposured()
        {
            string text = "OnAdExposured";
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        public void OnRewarded()
        {
            string text = "OnRewarded";
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        public void OnAdClicked()
        {
            string text = "OnAdClicked";
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        /// <summary>
        /// Each load creates a new listener, so this starts false for every ad.
        /// </summary>
        private bool completed = false;

        public void OnVideoCompleted()
        {
            completed = true;
            string text = "OnVideoCompleted";
            GameMain.Instance.adsCallback?.Invoke();
            // The next ad is loaded here, so `OnAdClosed` sees `completed` and does not load a
            // second time.
            RewardVideo.Instance.LoadRewardVideoAd();
            EventCenter.Broadcast(EventCenter.EventType.RewardedAdClosed, GameMain.Instance.adsType);
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        public void OnAdClosed()
        {
            string text = "OnAdClosed";
            // An ad closed before its end is spent; the next one is loaded, and no reward is given.
            if (!completed)
            {
                RewardVideo.Instance.LoadRewardVideoAd();
            }
            Debug.unityLogger.Log(Constants.tagForLog, text);
        }

        public void OnError(AdError error)
        {
            error.GetErrorCode();
            string errorMsg = error.GetErrorMsg();
            string text = "OnError" + errorMsg;
            Debug.unityLogger.Log(Constants.tagForLog, text);
            // Asks GameMain, through a coroutine on its instance, to request ads again after an
            // error.
            GameMain.Instance.StartCoroutine(GameMain.Instance.StartRequestAds());
        }
    }
}
