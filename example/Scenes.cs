// The game's two scenes, built in code as its scene files would hold them, and what the game sets
// in the editor. Scene 0 is "Loading", scene 1 is "Menu".
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Has to run before the first scene load. Builders are kept in the order added, so Loading is
    /// build index 0 and Menu index 1, and declaring no_ads here lets
    /// UM_InAppPurchaseManager.Purchase find that product instead of making a bare one.
    /// </summary>
    public static void Register(string urlSheet)
    {
        Advertisement.gameId = "1234567";
        UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct { id = "no_ads" });
        Engine.AddScene("Loading", () => Loading(urlSheet));
        Engine.AddScene("Menu", Menu);
    }

    /// <summary>
    /// The active state is set before AddComponent because on an inactive object the component gets
    /// no Awake or OnEnable until SetActive(true), for example from the host's enable command.
    /// </summary>
    static T Add<T>(string name, bool active = true) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject.AddComponent<T>();
    }

    static Text Label(string name, string text)
    {
        Text label = Add<Text>(name);
        label.text = text;
        return label;
    }

    static void Loading(string urlSheet)
    {
        // The ad components share this one object, and the two AudienceNetworkManager objects are
        // parented under it. All of them therefore have the same root, whose kept flag decides
        // whether a scene load destroys them.
        GameObject adman = new GameObject("Adman");
        adman.AddComponent<Adman>().nextScene = "Menu";
        adman.AddComponent<AdmanReader>().urlSheet = urlSheet;
        adman.AddComponent<AdmobManager>();
        adman.AddComponent<UnityAdsManager>();
        adman.AddComponent<AdsKrakenManager>().closeButton = new Texture2D(108, 108);
        adman.AddComponent<AudienceNetworkAddDev>();
        AudienceNetworkManager fillRate = Add<AudienceNetworkManager>("AudienceNetworkManager_FillRate");
        fillRate.gameObject.transform.parent = adman.transform;
        // Only this one changes its optimization; the other keeps the default fillRate, so each
        // asks AudienceNetworkIds.GetId with a different optimization.
        AudienceNetworkManager eCPM = Add<AudienceNetworkManager>("AudienceNetworkManager_eCPM");
        eCPM.optimization = AudienceNetworkIds.adOptimization.eCPM;
        eCPM.gameObject.transform.parent = adman.transform;
        Add<AnalyticsManager>("Analytics");
        Add<GameServicesManager>("GameServices");
        Add<InAppPurchaseManager>("InAppPurchase");
        Add<EventSystem>("EventSystem");
        Label("Message", string.Empty).gameObject.AddComponent<AdmanMsgSetter>();
    }

    static void Menu()
    {
        // Every scene adds its own EventSystem; its OnEnable makes it EventSystem.current, which
        // the host's click command checks.
        Add<EventSystem>("EventSystem");
        Add<AdmanChecker>("Checker");
        Add<AdmanButtons>("Panel").reward = Label("Reward", "0");
        ButtonServices services = Add<ButtonServices>("Services");
        services.achievementsButtton = new GameObject("Achievements");
        services.leaderboardsButton = new GameObject("Leaderboards");
        Add<Button>("Buy").gameObject.AddComponent<PurchaseButton>().productId = "no_ads";
        Add<Button>("Privacy").gameObject.AddComponent<PrivacyPolicyButton>();
        // Built inactive, so their OnEnable waits until the host enables these objects.
        Add<OnEnableShowAd>("AdOnEnable", false);
        Add<OnEnableShowRate>("RateOnEnable", false);
        AudienceNetworkNative native = Add<AudienceNetworkNative>("Native");
        native.titleLab = Label("Title", string.Empty);
        native.socialContextLab = Label("SocialContext", string.Empty);
        native.buttonLab = Label("ButtonText", string.Empty);
        native.iconImage = Add<Image>("Icon");
        native.coverImage = Add<Image>("Cover");
        LoadNext next = Add<LoadNext>("Next");
        next.auto = false;
        next.sceneName = "Menu";
        Add<RateMeManager>("RateMe").url = "https://play.google.com/store/apps/details?id=GAME_ID";
    }
}
