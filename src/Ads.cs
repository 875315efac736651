/*
 * Keeps one ad controller alive across scene loads and serves banner and full-screen ads through
 * Google Mobile Ads, with a Unity Ads video as the other choice. Awake enforces a single instance,
 * and when a later copy wakes it reloads the surviving instance's interstitial before the copy is
 * destroyed. Start loads the first interstitial. The show methods try one network, fall back to
 * the other, and request a new interstitial whenever none is loaded. Banners are built on demand
 * for a chosen position, and their load callbacks show or hide the current banner view.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    /// <summary>
    /// Set by the first Ads to wake. GetInstance returns null until then.
    /// </summary>
    private static Ads _instance = null;

    private BannerView bannerView;
    private InterstitialAd interstitial;

    public string adUnitIdBanner = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
    public string adUnitIdInterstitial = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";

    /// <summary>
    /// 0 places the banner at the bottom of the screen; any other value places it at the top.
    /// </summary>
    private int positionBanner;

    public static Ads GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        // The surviving instance's interstitial is created in its Start, so that Start must
        // already have run when a later copy wakes.
        if (_instance != null)
        {
            _instance.ReloadAds();
        }
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
    void Start()
    {
        RequestInterstitial();
    }

    private void ReloadAds()
    {
        interstitial.LoadAd(this.createAdRequest());
    }

    public void ChangeBannerPosition(int pos)
    {
        this.RequestBanner(pos);
    }

    /// <summary>
    /// Prefers a loaded interstitial, then a ready Unity Ads placement named video. Either way, an
    /// interstitial that is not loaded is requested again, which also covers the case where nothing
    /// was shown.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();

        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
        if (!interstitial.IsLoaded())
        {
            interstitial.LoadAd(this.createAdRequest());
        }
    }

    /// <summary>
    /// Same fallback as ShowInterstitial, but the video placement is tried before the interstitial.
    /// </summary>
    public void ShowVideoFirst()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("video");
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        if (!interstitial.IsLoaded())
        {
            interstitial.LoadAd(this.createAdRequest());
        }
    }
    /// <summary>
    /// Unhooking the handlers keeps a later load from showing this banner again. Unlike
    /// RequestBanner, this keeps the view instead of destroying it.
    /// </summary>
    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.OnAdLoaded -= this.HandleAdLoaded;
            bannerView.OnAdFailedToLoad -= this.HandleAdFailedToLoad;
        }
    }
    private void RequestBanner(int position)
    {
        this.positionBanner = position;
        // The old banner is hidden, unhooked and destroyed before being replaced, so its callbacks
        // cannot show or hide the new one and no old banner view is left behind.
        if (bannerView != null)
        {
            bannerView.Hide();
            bannerView.OnAdLoaded -= this.HandleAdLoaded;
            bannerView.OnAdFailedToLoad -= this.HandleAdFailedToLoad;
            bannerView.Destroy();
        }
        if (positionBanner == 0)
        {
            this.bannerView = new BannerView(adUnitIdBanner, AdSize.SmartBanner, AdPosition.Bottom);
        }
        else
        {
            this.bannerView = new BannerView(adUnitIdBanner, AdSize.SmartBanner, AdPosition.Top);
        }

        this.bannerView.OnAdLoaded += this.HandleAdLoaded;

        this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;

        this.bannerView.LoadAd(this.createAdRequest());
    }

    /// <summary>
    /// Detaching the handler from the old interstitial keeps its close event from reloading the
    /// replacement.
    /// </summary>
    private void RequestInterstitial()
    {
        if (interstitial != null)
        {
            this.interstitial.OnAdClosed -= this.HandleInterstitialClosed;
        }
        this.interstitial = new InterstitialAd(adUnitIdInterstitial);

        this.interstitial.OnAdClosed += this.HandleInterstitialClosed;

        this.interstitial.LoadAd(this.createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    #region Banner callback handlers

    /// <summary>
    /// Acts on the current bannerView, which RequestBanner assigns before it hooks this handler.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        bannerView.Show();
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        bannerView.Hide();
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        this.interstitial.LoadAd(createAdRequest());
    }

    #endregion
}
