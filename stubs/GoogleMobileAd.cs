// Stand-in for the Google Mobile Ad plugin: no ad service behind it. Each call writes one log line
// and answers at once; every load brings a placeholder ad.
using System;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public static class GoogleMobileAd
{
    public static bool IsInited;
    public static event Action OnInterstitialLoaded;
    public static event Action OnInterstitialFailedLoading;
    public static event Action OnInterstitialClosed;
    static int lastBannerId;

    public static void Init()
    {
        IsInited = true;
        Debug.Log("GoogleMobileAd: init");
    }

    public static void LoadInterstitialAd()
    {
        Debug.Log("GoogleMobileAd: interstitial loaded");
        if (OnInterstitialLoaded != null)
            OnInterstitialLoaded();
    }

    public static void ShowInterstitialAd()
    {
        Debug.Log("GoogleMobileAd: interstitial shown");
        if (OnInterstitialClosed != null)
            OnInterstitialClosed();
    }

    public static void StartInterstitialAd()
    {
        LoadInterstitialAd();
        ShowInterstitialAd();
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        Debug.Log("GoogleMobileAd: banner " + (lastBannerId + 1) + " created, " + size + " at " + anchor);
        return new GoogleMobileAdBanner(++lastBannerId);
    }

    public static void DestroyBanner(int id)
    {
        Debug.Log("GoogleMobileAd: banner " + id + " destroyed");
    }
}

/// <summary>
/// Loaded as soon as it is created, and then on screen when ShowOnLoad says so.
/// </summary>
public class GoogleMobileAdBanner
{
    public int id;
    public bool IsLoaded;
    public bool IsOnScreen;
    public bool ShowOnLoad = true;

    public GoogleMobileAdBanner(int id)
    {
        this.id = id;
        IsLoaded = true;
        IsOnScreen = ShowOnLoad;
    }

    public void Show()
    {
        IsOnScreen = true;
        Debug.Log("GoogleMobileAd: banner " + id + " shown");
    }

    public void Hide()
    {
        IsOnScreen = false;
        Debug.Log("GoogleMobileAd: banner " + id + " hidden");
    }

    public void Refresh()
    {
        Debug.Log("GoogleMobileAd: banner " + id + " refreshed");
    }
}
