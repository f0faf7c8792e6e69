// Stand-in for the mobile ads service (the GoogleMobileAds.Api types the game's copy of the plug-in
// lacks). No ad is fetched or shown: loads succeed at once (an interstitial's fails while a test sets
// noFill), a banner's height comes from its size and Screen.dpi, and showing a rewarded video raises
// started, rewarded and closed.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Empty body, so nothing starts here. The real plug-in initializes the Mobile Ads SDK with
        /// this app id.
        /// </summary>
        public static void Initialize(string appId)
        {
        }

        internal static void Reset()
        {
            BannerView.all.Clear();
            InterstitialAd.shownCount = 0;
            InterstitialAd.noFill = false;
            RewardBasedVideoAd.instance = null;
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public int Width { get; }
        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is ignored and the same builder comes back unchanged. The real builder
            /// records the id so that device is served test ads.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public static readonly List<BannerView> all = new List<BannerView>();
        public readonly AdSize size;
        public bool visible { get; private set; } = true;
        public bool destroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            size = adSize;
            all.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
        }

        public float GetHeightInPixels() => size.Height * UnityEngine.Screen.dpi / 160f;
        public void Show() => visible = true;
        public void Hide() => visible = false;

        public void Destroy()
        {
            destroyed = true;
            all.Remove(this);
        }
    }

    public class InterstitialAd
    {
        public static int shownCount;
        public static bool noFill;
        private bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (noFill) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            else loaded = true;
        }

        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            loaded = false;
            shownCount++;
            UnityEngine.Debug.Log("[ads] interstitial shown");
        }
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        private bool loaded;

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            // The reward is always type "video" and amount 1 here. The real ad reports the reward
            // configured for its ad unit.
            OnAdRewarded?.Invoke(this, new Reward { Type = "video", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
