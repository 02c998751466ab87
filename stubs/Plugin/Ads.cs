// Stand-in for the Android plugin's ads: no ad network is reached (see README.md). Banners and the
// interstitial load on a later frame; what would be on screen is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER, MEDIUM_RECTANGLE }

public class GoogleMobileAdBanner
{
    static int lastId;

    public readonly int id = ++lastId;
    public bool ShowOnLoad = true;
    public bool IsLoaded;
    public bool IsOnScreen;
    public event Action<GoogleMobileAdBanner> OnLoadedAction;

    internal void Loaded()
    {
        IsLoaded = true;
        OnLoadedAction?.Invoke(this);
        if (ShowOnLoad) Show();
    }

    public void Show()
    {
        if (IsOnScreen) return;
        IsOnScreen = true;
        Engine.Say("ad: banner shown");
    }

    public void Hide()
    {
        if (!IsOnScreen) return;
        IsOnScreen = false;
        Engine.Say("ad: banner hidden");
    }

    /// <summary>
    /// Both bodies are empty in this stub, whereas the plugin moves the banner to the given place
    /// or reloads its ad.
    /// </summary>
    public void SetBannerPosition(int x, int y) { }
    public void Refresh() { }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public event Action OnInterstitialLoaded;
    public event Action OnInterstitialOpened;
    public event Action OnInterstitialClosed;

    bool interstitialReady;
    readonly Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();

    /// <summary>
    /// The unit ids are ignored here, while the plugin hands them to the ad network.
    /// </summary>
    public void Init(string bannerUnitId) { }
    public void SetInterstisialsUnitID(string unitId) { }

    public void LoadInterstitialAd()
    {
        Later(() =>
        {
            interstitialReady = true;
            OnInterstitialLoaded?.Invoke();
        });
    }

    /// <summary>Opens the loaded interstitial; it closes on a later frame.</summary>
    public void ShowInterstitialAd()
    {
        if (!interstitialReady) return;
        interstitialReady = false;
        Engine.Say("ad: interstitial shown");
        OnInterstitialOpened?.Invoke();
        Later(() =>
        {
            Engine.Say("ad: interstitial closed");
            OnInterstitialClosed?.Invoke();
        });
    }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return Create(); }
    public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size) { return Create(); }

    GoogleMobileAdBanner Create()
    {
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
        banners[banner.id] = banner;
        Later(banner.Loaded);
        return banner;
    }

    public void DestroyBanner(int id)
    {
        if (banners.Remove(id, out GoogleMobileAdBanner banner)) banner.Hide();
    }
}
