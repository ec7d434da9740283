// Stand-in for the Tencent GDT (Guangdiantong) ads SDK's rewarded video (Tencent.GDT), written from
// the game's calls. There is no ad network: an ad loads at the end of the frame, as an answer from
// the network comes after the call (OnAdLoaded, OnVideoCached) and,
// when shown, plays through at once and calls the listener back as a finished ad would (OnAdShown,
// OnAdExposured, OnRewarded, OnVideoCompleted, OnAdClosed).

namespace Tencent.GDT
{
    public interface IRewardVideoAdListener
    {
        void OnAdLoaded();
        void OnVideoCached();
        void OnAdShown();
        void OnAdExposured();
        void OnRewarded();
        void OnVideoCompleted();
        void OnAdClosed();
        void OnError(AdError error);
    }

    public class AdError
    {
        readonly int code;
        readonly string message;

        public AdError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public int GetErrorCode() => code;
        public string GetErrorMsg() => message;
    }

    public class RewardVideoAd
    {
        IRewardVideoAdListener listener;
        bool loaded;

        public RewardVideoAd(string posId) { }

        public void SetListener(IRewardVideoAdListener listener) { this.listener = listener; }

        public void SetVideoMuted(bool muted) { }

        public void LoadAd()
        {
            UnityEngine.EngineHost.FrameEnd += Loaded;
            UnityEngine.EngineHost.Resetting += CancelLoad;
        }

        void CancelLoad()
        {
            UnityEngine.EngineHost.FrameEnd -= Loaded;
            UnityEngine.EngineHost.Resetting -= CancelLoad;
        }

        void Loaded()
        {
            CancelLoad();
            loaded = true;
            listener?.OnAdLoaded();
            listener?.OnVideoCached();
        }

        /// <summary>The price level the network gave the loaded ad (the stand-in has none: 0).</summary>
        public int GetECPMLevel() => 0;

        public void ShowAD()
        {
            if (!loaded)
            {
                listener?.OnError(new AdError(4014, "ad not loaded"));
                return;
            }
            loaded = false;
            var l = listener;
            if (l == null) return;
            l.OnAdShown();
            l.OnAdExposured();
            l.OnRewarded();
            l.OnVideoCompleted();
            l.OnAdClosed();
        }
    }
}
