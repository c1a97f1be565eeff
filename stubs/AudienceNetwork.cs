// Stand-in for the Audience Network SDK (namespace AudienceNetwork): no ad service behind it. Each
// call writes one log line and answers at once; every load brings a placeholder ad.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public static class AdSettings
    {
        public static void AddTestDevice(string deviceIdHash)
        {
            Debug.Log("AudienceNetwork: test device " + deviceIdHash);
        }
    }

    public class AdView
    {
        string placementId;
        public Action AdViewDidLoad;

        public AdView(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            Debug.Log("AudienceNetwork: banner " + placementId + " loaded");
            AdViewDidLoad();
        }

        public void Show()
        {
            Debug.Log("AudienceNetwork: banner " + placementId + " shown");
        }

        public void Dispose()
        {
            Debug.Log("AudienceNetwork: banner " + placementId + " disposed");
        }
    }

    /// <summary>
    /// Show shows the ad, then the viewer closes it.
    /// </summary>
    public class InterstitialAd
    {
        string placementId;
        public Action InterstitialAdDidLoad;
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            Debug.Log("AudienceNetwork: interstitial " + placementId + " loaded");
            InterstitialAdDidLoad();
        }

        public void Show()
        {
            Debug.Log("AudienceNetwork: interstitial " + placementId + " shown");
            InterstitialAdDidClose();
        }
    }

    /// <summary>
    /// The placeholder has texts and blank icon and cover images.
    /// </summary>
    public class NativeAd
    {
        string placementId;
        public Action NativeAdDidLoad;
        public string Title;
        public string SocialContext;
        public string CallToAction;
        public Texture2D IconImage;
        public Texture2D CoverImage;

        public NativeAd(string placementId)
        {
            this.placementId = placementId;
        }

        public void LoadAd()
        {
            Title = "Placeholder ad";
            SocialContext = placementId;
            CallToAction = "Install";
            IconImage = new Texture2D(128, 128);
            CoverImage = new Texture2D(1200, 627);
            Debug.Log("AudienceNetwork: native ad " + placementId + " loaded");
            NativeAdDidLoad();
        }
    }
}
