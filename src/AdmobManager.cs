/*
 * Wraps the GoogleMobileAd plugin for one banner and the interstitial. If the plugin isn't
 * initialised yet, Start initialises it and requests an interstitial after two seconds. Plugin
 * events then keep interstitialIsLoaded up to date, and closing an interstitial requests the next
 * one. CreateBanner must run before any other banner method, since all of them use the banner it
 * stores.
 */
using UnityEngine;
using System.Collections;

public class AdmobManager : MonoBehaviour
{
    private GoogleMobileAdBanner banner;

    public bool interstitialIsLoaded = false;

    public GADBannerSize size = GADBannerSize.SMART_BANNER;
    public TextAnchor anchor = TextAnchor.LowerCenter;

    /// <summary>
    /// Handlers are attached only while enabled, so load and close results that arrive while
    /// disabled never update interstitialIsLoaded.
    /// </summary>
    void OnEnable()
    {
        GoogleMobileAd.OnInterstitialLoaded += HandleOnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialFailedLoading += HandleOnInterstitialLoadFail;
        GoogleMobileAd.OnInterstitialClosed += HandleOnInterstitialClosed;
    }
    void OnDisable()
    {
        GoogleMobileAd.OnInterstitialLoaded -= HandleOnInterstitialLoaded;
        GoogleMobileAd.OnInterstitialFailedLoading -= HandleOnInterstitialLoadFail;
        GoogleMobileAd.OnInterstitialClosed -= HandleOnInterstitialClosed;
    }
    void Start()
    {
        // When the plugin is already initialised, both Init and the delayed preload are skipped,
        // so no interstitial is requested here.
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
            AntePreLoadAd();
        }
    }
    public void AntePreLoadAd()
    {
        StartCoroutine(preLoad());
    }
    IEnumerator preLoad()
    {
        yield return new WaitForSeconds(2f);
        LoadInterstitial();
    }
    public void CreateBanner()
    {
        banner = GoogleMobileAd.CreateAdBanner(
                        anchor,
                        size);
        Debug.Log("Button: Create Banner");
    }
    /// <summary>
    /// Show is called only for a loaded banner that is off screen; an unloaded banner is left
    /// unchanged.
    /// </summary>
    public void ShowBanner()
    {
        if (banner.IsLoaded)
        {
            if (!banner.IsOnScreen)
                banner.Show();

        }
        Debug.Log("Button: Show Banner");
    }
    /// <summary>
    /// A loaded banner is hidden only if it is on screen; a banner still loading gets ShowOnLoad
    /// cleared instead.
    /// </summary>
    public void HideBanner()
    {
        if (banner.IsLoaded)
        {
            if (banner.IsOnScreen)
                banner.Hide();
        }
        else
            banner.ShowOnLoad = false;
        Debug.Log("Button: Hide Banner");
    }
    public void RefreshBanner()
    {
        banner.Refresh();
        Debug.Log("Button: Refresh Banner");
    }
    public void DestroyBanner()
    {
        GoogleMobileAd.DestroyBanner(banner.id);
        Debug.Log("Button: Destroy Banner");
    }
    public bool CheckIsBannerLoaded()
    {
        return banner.IsLoaded;
    }
    public bool CheckIsBannerOnScreen()
    {
        return banner.IsOnScreen;
    }

    public void StartInterstitial()
    {
        GoogleMobileAd.StartInterstitialAd();
        Debug.Log("Button: Start Interstitial");
    }
    void HandleOnInterstitialClosed()
    {
        Debug.Log("Event: Interstitial Ad was closed");
        interstitialIsLoaded = false;
        LoadInterstitial();
    }
    void HandleOnInterstitialLoadFail()
    {
        Debug.Log("Event: Interstitial is failed to load");
        interstitialIsLoaded = false;
    }
    void HandleOnInterstitialLoaded()
    {
        Debug.Log("Event: Interstitial ad content ready");
        interstitialIsLoaded = true;
    }
    public void LoadInterstitial()
    {
        GoogleMobileAd.LoadInterstitialAd();
        Debug.Log("Button: Load Interstitial");
    }
    /// <summary>
    /// Without a loaded ad this only requests one, so the caller must call again after
    /// HandleOnInterstitialLoaded sets the flag.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitialIsLoaded)
        {
            GoogleMobileAd.ShowInterstitialAd();
        }
        else
            LoadInterstitial();
        Debug.Log("Button: Show Interstitial");
    }
}
