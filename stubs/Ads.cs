// Stand-ins for the Unity Ads SDK (UnityEngine.Advertisements) and the AdMob SDK (GoogleMobileAds.Api):
// no ads are fetched; what would be shown is printed.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions { }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }

        public static void Initialize(string gameId) => isInitialized = true;
        public static bool IsReady(string zone) => isInitialized;
        public static void Show(string zone, ShowOptions options) => Console.WriteLine("Unity Ads: " + zone);
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView
    {
        readonly string unitId;
        bool loaded;

        public BannerView(string unitId, AdSize size, AdPosition position) { this.unitId = unitId; }

        public void LoadAd(AdRequest request) => loaded = true;
        public void Hide() => Console.WriteLine("AdMob banner hidden: " + unitId);
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (loaded)
                Console.WriteLine("AdMob banner shown: " + unitId);
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded, destroyed;

        public InterstitialAd(string unitId) { this.unitId = unitId; }

        public void LoadAd(AdRequest request) => loaded = !destroyed;
        public bool IsLoaded() => loaded;

        public void Destroy()
        {
            loaded = false;
            destroyed = true;
        }

        public void Show()
        {
            loaded = false;
            Console.WriteLine("AdMob interstitial shown: " + unitId);
        }
    }
}
