/*
 * Routes the game's ad requests to several ad network managers, picking networks from the settings
 * that AdmanReader exposes. When AdmanReader raises OnRead, Initialize finds the managers, sets up
 * the banner, preloads the AdsKraken ad, starts the wait timer, schedules the first interstitial
 * and may load the next scene. Interstitials are gated by waiterFlag, which WaitTime clears and
 * re-arms after AdmanReader.instance.time seconds, and which is reset after each shown ad.
 * ShowNetwork tries one network and reports success, and LoopMediation walks the mediation list
 * until one shows. Static events let other code hear of rewards and status messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Adman : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awoken instance, so other code can reach the manager
    /// without a scene reference.
    /// </summary>
    public static Adman instance;

    [Range(0.5f, 5f)]
    public float firstAdDelay = 2f;
    /// <summary>
    /// When false, an Admob banner is created and then hidden, and Audience Network banners are not
    /// loaded at start.
    /// </summary>
    public bool autoShowBanner = true;
    /// <summary>
    /// When true, Initialize loads the scene named by nextScene right after scheduling the first
    /// ad.
    /// </summary>
    public bool loadNextScene = true;
    public string nextScene;

    /// <summary>
    /// True only once the wait time since the last WaitTime call has passed; ShowInterstitial
    /// returns silently while it is false unless ignoreWait is set.
    /// </summary>
    bool waiterFlag;
    AdmobManager admobManager;
    /// <summary>
    /// Two separate Audience Network managers, one per optimization, looked up by GameObject name
    /// in Initialize.
    /// </summary>
    AudienceNetworkManager audienceNetworkManager_fillRate;
    AudienceNetworkManager audienceNetworkManager_eCPM;
    UnityAdsManager unityAdsManager;
    AdsKrakenManager adsKrakenManager;

    public delegate void EventHandler();
    public static event EventHandler OnGetReward;
    /// <summary>
    /// Call this method to send a reward to the player
    /// </summary>
    public static void CastGetReward()
    {
        // The null check skips the call when no handler is subscribed, which would otherwise throw
        // a NullReferenceException.
        if(OnGetReward != null)
        {
            OnGetReward();
        }
    }

    public delegate void EventHandlerString(string s);
    public static event EventHandlerString OnSendMsg;
    /// <summary>
    /// Broadcasts a status text, such as the start message in Initialize, to OnSendMsg subscribers
    /// and does nothing when there are none.
    /// </summary>
    public static void SendMsg(string text)
    {
        if(OnSendMsg != null)
        {
            OnSendMsg(text);
        }
    }

    private void OnEnable()
    {
        // Initialize runs only when AdmanReader raises OnRead, so the managers and the banner stay
        // unset until the reader has loaded its settings.
        AdmanReader.OnRead += Initialize;
    }
    private void OnDisable()
    {
        AdmanReader.OnRead -= Initialize;
    }

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Keeps this object and its child ad managers alive across scene loads such as the one
        // Initialize starts.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Order matters here: the managers must be fetched before InitBanner and the preload use them,
    /// and if a named object is absent, GameObject.Find returns null and the GetComponent call
    /// throws.
    /// </summary>
    private void Initialize()
    {
        //GET COMPONENTS
        admobManager = gameObject.GetComponentInChildren<AdmobManager>();
        unityAdsManager = gameObject.GetComponentInChildren<UnityAdsManager>();
        adsKrakenManager = gameObject.GetComponentInChildren<AdsKrakenManager>();
        audienceNetworkManager_fillRate = GameObject.Find("AudienceNetworkManager_FillRate").GetComponent<AudienceNetworkManager>();
        audienceNetworkManager_eCPM = GameObject.Find("AudienceNetworkManager_eCPM").GetComponent<AudienceNetworkManager>();

        InitBanner(GetCurrentBannerNetwork());

        adsKrakenManager.PreLoadAd();

        SendMsg("Starting the game...");

        // Starts the wait timer so regular interstitials stay blocked for
        // AdmanReader.instance.time seconds; the first ad gets past it through ignoreWait.
        WaitTime();
        // Invoke takes the method name as a string, so renaming ShowFirstAd breaks this call only
        // at run time; with firstAdDelay at 2 it runs two seconds later.
        Invoke("ShowFirstAd", firstAdDelay);

        if (loadNextScene)
        {
            SceneManager.LoadScene(nextScene);
        }
    }
    void ShowFirstAd()
    {
        // A stored true under the key topsecret suppresses the first ad entirely.
        if (SerializationManager.ReadFileBool("topsecret", false) == true)
        {
            return;
        }

        // Passes ignoreWait as true because WaitTime was only just started in Initialize; if
        // AdsKraken is not ready, ShowInterstitial falls back to the mediation list.
        ShowInterstitial(AdmanReader.networks.adsKraken, true);
    }


    #region WaitTime
    private void WaitTime()
    {
        // Clears the flag and cancels any pending ActiveWaiterFlag so only one timer runs; without
        // CancelInvoke, an older timer could reopen the gate early.
        waiterFlag = false;
        CancelInvoke("ActiveWaiterFlag");
        Invoke("ActiveWaiterFlag", AdmanReader.instance.time);
    }
    private void ActiveWaiterFlag()
    {
        waiterFlag = true;
    }
    #endregion


    #region Banner
    /// <summary>
    /// ShowBanner runs two seconds later through Invoke and reads the network again from
    /// GetCurrentBannerNetwork instead of using this parameter; only Admob needs CreateBanner up
    /// front.
    /// </summary>
    void InitBanner(AdmanReader.networks network)
    {
        switch (network)
        {
            case AdmanReader.networks.admob:
                {
                    admobManager.CreateBanner();
                    if (autoShowBanner)
                    {
                        Invoke("ShowBanner", 2f);
                    }
                    else
                    {
                        admobManager.HideBanner();
                    }
                    break;
                }
            case AdmanReader.networks.audienceNetwork_fillRate:
                {
                    if (autoShowBanner)
                    {
                        Invoke("ShowBanner", 2f);
                    }
                    break;
                }
            case AdmanReader.networks.audienceNetwork_eCPM:
                {
                    if (autoShowBanner)
                    {
                        Invoke("ShowBanner", 2f);
                    }
                    break;
                }
            default:
                {
                    Debug.Log("No banner");
                    break;
                }
        }
    }
    /// <summary>
    /// Audience Network banners are loaded here rather than shown, and HideBanner destroys them, so
    /// a later ShowBanner loads a fresh one.
    /// </summary>
    public void ShowBanner()
    {
        switch (GetCurrentBannerNetwork())
        {
            case AdmanReader.networks.admob:
                {
                    admobManager.ShowBanner();
                    break;
                }
            case AdmanReader.networks.audienceNetwork_fillRate:
                {
                    audienceNetworkManager_fillRate.LoadBanner();
                    break;
                }
            case AdmanReader.networks.audienceNetwork_eCPM:
                {
                    audienceNetworkManager_eCPM.LoadBanner();
                    break;
                }
            default:
                {
                    Debug.Log("No banner");
                    break;
                }
        }
    }
    public void HideBanner()
    {
        switch (GetCurrentBannerNetwork())
        {
            case AdmanReader.networks.admob:
                {
                    admobManager.HideBanner();
                    break;
                }
            case AdmanReader.networks.audienceNetwork_fillRate:
                {
                    audienceNetworkManager_fillRate.DestroyBanner();
                    break;
                }
            case AdmanReader.networks.audienceNetwork_eCPM:
                {
                    audienceNetworkManager_eCPM.DestroyBanner();
                    break;
                }
            default:
                {
                    Debug.Log("No banner");
                    break;
                }
        }
    }
    /// <summary>
    /// Always returns the androidBanner setting, whatever the platform, and reads it on each call
    /// so a changed setting applies at the next call.
    /// </summary>
    private AdmanReader.networks GetCurrentBannerNetwork()
    {
        return AdmanReader.instance.androidBanner;
    }
    #endregion


    #region Interstitial
    /// <summary>
    /// Tries the requested network first, then the whole androidMediation list, which may check the
    /// same network again; for example, with admob not loaded and a list of unityAds then admob,
    /// Unity Ads shows if ready, otherwise admob is checked once more.
    /// </summary>
    public void ShowInterstitial(AdmanReader.networks network, bool ignoreWait = false)
    {
        if(ignoreWait == false)
        {
            if (waiterFlag == false)
            {
                return;
            }
        }

        if (ShowNetwork(network))
        {
            return;
        }

        LoopMediation(AdmanReader.instance.androidMediation);
    }
    /// <summary>
    /// Unlike the overload above, this checks the topsecret value, always respects the wait timer
    /// and goes straight to the mediation order.
    /// </summary>
    public void ShowInterstitial()
    {
        if (SerializationManager.ReadFileBool("topsecret", false) == true)
        {
            return;
        }

        if (waiterFlag == false)
        {
            return;
        }
        LoopMediation(AdmanReader.instance.androidMediation);
    }
    /// <summary>
    /// Stops at the first network that shows; on an empty list, or when none is ready, nothing
    /// shows and the wait timer is left unchanged.
    /// </summary>
    void LoopMediation(List<AdmanReader.networks> mediationList)
    {
        for(int i = 0; i < mediationList.Count; i++)
        {
            if(ShowNetwork(mediationList[i]))
            {
                break;
            }
        }
    }
    /// <summary>
    /// Returns true only when the chosen network reported a loaded ad and was told to show it;
    /// success restarts the wait timer, which spaces out the interstitials.
    /// </summary>
    bool ShowNetwork(AdmanReader.networks network)
    {
        bool isNetworkActive = false;

        switch (network)
        {
            case AdmanReader.networks.admob:
                {
                    if (admobManager.interstitialIsLoaded)
                    {
                        isNetworkActive = true;
                        admobManager.ShowInterstitial();
                        AnalyticsManager.instance.SendEvent("Adman", "Show Interstitial", "Admob", -1);
                    }
                    break;
                }
            case AdmanReader.networks.audienceNetwork_eCPM:
                {
                    if (audienceNetworkManager_eCPM.interstitialIsLoaded)
                    {
                        isNetworkActive = true;
                        audienceNetworkManager_eCPM.ShowInterstitial();
                        AnalyticsManager.instance.SendEvent("Adman", "Show Interstitial", "Audience Network eCPM", -1);
                    }
                    break;
                }
            case AdmanReader.networks.audienceNetwork_fillRate:
                {
                    if (audienceNetworkManager_fillRate.interstitialIsLoaded)
                    {
                        isNetworkActive = true;
                        audienceNetworkManager_fillRate.ShowInterstitial();
                        AnalyticsManager.instance.SendEvent("Adman", "Show Interstitial", "Audience Network fill rate", -1);
                    }
                    break;
                }
            case AdmanReader.networks.unityAds:
                {
                    if (unityAdsManager.IsReady())
                    {
                        isNetworkActive = true;
                        unityAdsManager.ShowSimpleAd();
                        AnalyticsManager.instance.SendEvent("Adman", "Show Interstitial", "UnityAds", -1);
                    }
                    break;
                }
            // Any network value without its own case, adsKraken included, lands here, and no
            // analytics event is sent for it.
            default:
                {
                    if (adsKrakenManager.IsReady())
                    {
                        isNetworkActive = true;
                        adsKrakenManager.ShowInterstitial();
                    }
                    break;
                }
        }

        if(isNetworkActive)
            WaitTime();

        return isNetworkActive;
    }
    #endregion


    #region Rewarded Ad
    /// <summary>
    /// Rewarded ads go through Unity Ads alone, with no mediation list and no wait timer check.
    /// </summary>
    public bool CheckRewardedAdIsReady()
    {
        return unityAdsManager.IsReady();
    }
    /// <summary>
    /// Does nothing when Unity Ads is not ready, and the caller gets no signal that nothing was
    /// shown.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (unityAdsManager.IsReady())
        {
            unityAdsManager.ShowRewardedAd();
            AnalyticsManager.instance.SendEvent("Adman", "Show Rewarded Ad", "UnityAds", -1);
        }
    }
    #endregion
}
