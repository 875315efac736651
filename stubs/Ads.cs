// Stand-ins for the two ad services the game uses (not rebuilt): nothing is fetched or shown for
// real; what would be shown, and where, is printed. A caller sets whether a video ad is ready and
// how it ends; by default it is ready and watched to the end. Banner and interstitial loads
// succeed at once.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() => ready;

        public static void Show(string placementId)
        {
            Host.Print("video ad shown: " + placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Show(placementId);
            options.resultCallback(result);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        public AdPosition position;
        public bool shown;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            shown = true;
            Host.Print("banner shown at " + position);
        }

        public void Hide()
        {
            shown = false;
            Host.Print("banner hidden");
        }

        public void Destroy()
        {
            Host.Print("banner destroyed");
        }
    }

    public class InterstitialAd
    {
        private bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Host.Print("interstitial shown");
        }
    }
}
