// Stand-in for the ad services Unity Ads (UnityEngine.Advertisements) and AdMob
// (GoogleMobileAds.Api). Not the services: a shown video simply reports that it was watched to the
// end. Tests may change the public static values to report a skipped or failed video, or not ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Whether a video is ready to show.</summary>
        public static bool ready = true;
        /// <summary>What a shown video reports.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady() => ready;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(result);

        internal static void Reset()
        {
            ready = true;
            result = ShowResult.Finished;
            isInitialized = false;
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    /// <summary>Loads at once; a shown video raises OnAdRewarded, then OnAdClosed.</summary>
    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
                return;
            }
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        internal static void Reset() => Instance = new RewardBasedVideoAd();
    }
}
