// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): no ad network is reached and nothing is shown
// but one line for a full-screen ad. Loads always succeed and every event comes on the next frame,
// never inside the call that causes it.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public enum Gender
    {
        Male
    }

    public enum AdPosition
    {
        Bottom,
        Center
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword) { return this; }
            public Builder SetGender(Gender gender) { return this; }
            public Builder SetBirthday(DateTime birthday) { return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { return this; }
            public Builder AddExtra(string key, string value) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>A banner or native ad: it loads, shows and hides with no events the game listens to.</summary>
    public class BannerView
    {
        /// <summary>
        /// Banners load, show and hide nothing here, and the size and position are ignored.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }

    public class NativeExpressAdView : BannerView
    {
        public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) : base(adUnitId, size, position)
        {
        }
    }

    public class InterstitialAd
    {
        bool loaded;
        bool destroyed;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            // IsLoaded is true as soon as LoadAd returns, before OnAdLoaded, while in the plug-in
            // it turns true only once the ad has loaded.
            loaded = true;
            UnityEngine.Engine.Later(() => { if (!destroyed) OnAdLoaded?.Invoke(this, EventArgs.Empty); });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            UnityEngine.Debug.Log("Ad: interstitial");
            UnityEngine.Engine.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                loaded = false;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    /// <summary>One for the run. A shown video opens and starts, then rewards and closes on the next frame.</summary>
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            UnityEngine.Engine.Later(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            UnityEngine.Debug.Log("Ad: rewarded video");
            loaded = false;
            UnityEngine.Engine.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                // The reward is always of type Hint and amount 1, whatever the ad unit's settings,
                // and OnAdFailedToLoad is never raised.
                OnAdRewarded?.Invoke(this, new Reward { Type = "Hint", Amount = 1 });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
