using UnityEngine;
using AudienceNetwork;

/// <summary>
/// Wraps the Audience Network banner and interstitial calls for one optimization and tracks whether
/// an interstitial is ready.
/// </summary>
public class AudienceNetworkManager : MonoBehaviour
{
    private AdView banner;
    private InterstitialAd interstitial;

    public bool interstitialIsLoaded = false;

    /// <summary>
    /// Picks the placements through AudienceNetworkIds.GetId.
    /// </summary>
    public AudienceNetworkIds.adOptimization optimization = AudienceNetworkIds.adOptimization.fillRate;

    void Start()
    {
        LoadInterstitial();
    }
    /// <summary>
    /// The banner is shown as soon as it has loaded.
    /// </summary>
    public void LoadBanner()
    {
        banner = new AdView(AudienceNetworkIds.GetId(AudienceNetworkIds.adType.banner, optimization));
        banner.AdViewDidLoad = HandleOnBannerLoaded;
        banner.LoadAd();
        Debug.Log("Button: Load Banner");
    }
    void HandleOnBannerLoaded()
    {
        Debug.Log("Event: Banner ad content ready");
        banner.Show();
    }
    public void DestroyBanner()
    {
        if (banner != null)
        {
            banner.Dispose();
            banner = null;
        }
        Debug.Log("Button: Destroy Banner");
    }

    public void LoadInterstitial()
    {
        interstitial = new InterstitialAd(AudienceNetworkIds.GetId(AudienceNetworkIds.adType.insterstitial, optimization));
        interstitial.InterstitialAdDidLoad = HandleOnInterstitialLoaded;
        interstitial.InterstitialAdDidClose = HandleOnInterstitialClosed;
        interstitial.LoadAd();
        Debug.Log("Button: Load Interstitial");
    }
    void HandleOnInterstitialLoaded()
    {
        Debug.Log("Event: Interstitial ad content ready");
        interstitialIsLoaded = true;
    }
    void HandleOnInterstitialClosed()
    {
        Debug.Log("Event: Interstitial Ad was closed");
        // A shown interstitial is used up; the next one starts loading right away.
        interstitialIsLoaded = false;
        LoadInterstitial();
    }
    /// <summary>
    /// When nothing is loaded this requests a load and shows nothing on this call.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitialIsLoaded)
        {
            interstitial.Show();
        }
        else
            LoadInterstitial();
        Debug.Log("Button: Show Interstitial");
    }
}
