// Plain stand-ins for the plug-in services the game calls: Google Mobile Ads and Unity Monetization (an ad loads when
// requested and a shown ad is watched to the end), Google Play Games (leaderboard), NativeShare, Flurry analytics
// and Android's Java bridge. Each prints one line saying what it did.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Console.WriteLine("[admob] initialized"); }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { }
        /// <summary>
        /// Loading succeeds at once and raises OnAdLoaded inside this call, and OnAdFailedToLoad is
        /// never raised, unlike the real SDK, which loads over the network and reports back later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
        /// <summary>
        /// Opening and closing are both raised within this call, whereas a real interstitial closes
        /// only when the user dismisses it.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Console.WriteLine("[admob] interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        bool loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            Console.WriteLine("[admob] rewarded video watched");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        readonly string placementId;
        public ShowAdPlacementContent(string placementId) { this.placementId = placementId; }
        public void Show(ShowAdFinishCallback callback = null)
        {
            Console.WriteLine("[unity ads] " + placementId + " shown");
            callback?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        static bool initialized;
        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        /// <summary>
        /// Any placement id counts as ready once Initialize has run.
        /// </summary>
        public static bool IsReady(string placementId) => initialized;
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent(placementId);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => Instance;

        // the scores reported so far
        public void ShowLeaderboardUI()
        {
            var lines = new List<string>();
            foreach (var pair in UnityEngine.Social.scores) lines.Add(pair.Key + " " + pair.Value);
            Console.WriteLine("[leaderboard] " + (lines.Count == 0 ? "no scores" : string.Join(", ", lines)));
        }
    }
}

public class NativeShare
{
    string subject = "", text = "";
    readonly List<string> files = new List<string>();
    public NativeShare SetSubject(string subject) { this.subject = subject; return this; }
    public NativeShare SetText(string text) { this.text = text; return this; }
    public NativeShare AddFile(string filePath) { files.Add(filePath); return this; }
    public void Share()
    {
        Console.WriteLine("[share] subject \"" + subject + "\" text \"" + text + "\" file " + string.Join(", ", files));
    }
}

public static class FlurryAgent
{
    /// <summary>
    /// The key is ignored and no analytics session starts.
    /// </summary>
    public static void init(string apiKey, bool logEnabled) { }
}

namespace UnityEngine
{
    // Android's Java objects, as far as tryPraise uses them: an intent for the store, started by the activity
    public class AndroidJavaObject
    {
        internal string description;
        internal AndroidJavaObject(string description) { this.description = description; }
        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            if (methodName == "setPackage") description += " package " + args[0];
            return (T)this;
        }
        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + description + " " + methodName + " " + string.Join(" ", Array.ConvertAll(args, a => a is AndroidJavaObject o ? o.description : a.ToString())));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject
            => (T)new AndroidJavaObject("intent " + args[0]);
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
            => (T)new AndroidJavaObject(fieldName);
    }
}
