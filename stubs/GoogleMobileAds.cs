// Stand-in for the mobile ads service (GoogleMobileAds.Api). No ad is fetched: a load succeeds at
// once, Show prints the ad and closes it, a rewarded video pays the reward it is set to before it
// closes. The position enum and the client interfaces live in src/.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device id is dropped, and Build gives the same empty request whatever was added;
            /// the real builder records test devices.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        private readonly string name;

        private AdSize(string name) => this.name = name;

        public static AdSize SmartBanner => new AdSize("SmartBanner");

        public override string ToString() => name;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// Never raised in this stub, where the real ad raises it when a load fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] interstitial " + adUnitId);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only clears the loaded flag; the real Destroy releases the ad.
        /// </summary>
        public void Destroy() => loaded = false;
    }

    public class BannerView
    {
        private readonly string adUnitId;

        /// <summary>The position is the game's own AdPosition enum.</summary>
        public BannerView(string adUnitId, AdSize adSize, Enum position) => this.adUnitId = adUnitId + " (" + adSize + ", " + position + ")";

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);

        public void Show() => Console.WriteLine("[ad] banner shown: " + adUnitId);

        public void Hide() => Console.WriteLine("[ad] banner hidden");

        /// <summary>
        /// Does nothing here; the real banner is removed and released.
        /// </summary>
        public void Destroy() { }
    }

    public class RewardBasedVideoAd
    {
        private string adUnitId;
        private bool loaded;

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        /// <summary>What a watched video pays.</summary>
        public Reward reward = new Reward { Type = "coins", Amount = 10 };

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] rewarded video " + adUnitId + " pays " + reward.Amount + " " + reward.Type);
            OnAdRewarded?.Invoke(this, reward);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
