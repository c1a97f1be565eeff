/*
 * Exercises the kit end to end through its example scenes. Each test calls Game.Fresh to reset
 * every static, point persistent data at a new temporary folder and capture the console, then
 * usually calls Game.Start, which registers the scenes with a sheet URL, loads scene zero and runs
 * the engine for the given seconds (one by default). Assertions read AdmanReader's fields,
 * PlayerPrefs, the active scene, named UI objects and the captured log. Game.TakeLog empties the
 * log, so a check after it sees only new output. Tests that restart pass the earlier folder back
 * to Game.Fresh so the stored settings survive.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static AdmanReader.networks;

/// <summary>
/// One test for each thing the kit does, through the scenes the example builds.
/// </summary>
public class FeatureTests
{
    /// <summary>
    /// A first start on a version 1 sheet must raise OnRead once, copy every field from the sheet
    /// and store the version and the mediation entries in PlayerPrefs under indexed keys.
    /// </summary>
    [Fact]
    public void ANewerSheetIsReadInFullStoredAndAnnounced()
    {
        Game.Fresh();
        int reads = 0;
        // Subscribing after Game.Fresh matters: Fresh nulls static fields, which drops handlers
        // left by earlier tests, so reads counts only this start.
        AdmanReader.OnRead += () => reads++;
        Game.Start(Game.Sheet(1));
        AdmanReader reader = AdmanReader.instance;
        Assert.Equal(1, reads);
        Assert.Equal(5f, reader.time);
        Assert.Equal(admob, reader.androidBanner);
        // The sheet's Android mediation is "admob audienceNetwork_eCPM unityAds VIH", yet only
        // three networks are expected, so the fourth word does not become an entry.
        Assert.Equal(new[] { admob, audienceNetwork_eCPM, unityAds }, reader.androidMediation);
        Assert.Equal(audienceNetwork_fillRate, reader.iosBanner);
        Assert.Equal(new[] { adsKraken }, reader.iosMediation);
        Assert.EndsWith("kraken.png", reader.androidAdsKrakenTexture);
        Assert.Equal("https://example.com/kraken", reader.iosAdsKrakenUrl);
        // Keys are the platform list name plus a zero-based index, so the third Android entry,
        // unityAds, is stored under androidMediation2.
        Assert.Equal(1, PlayerPrefs.GetInt("sheetVersion"));
        Assert.Equal("unityAds", PlayerPrefs.GetString("androidMediation2"));
        Assert.Equal("adsKraken", PlayerPrefs.GetString("iosMediation0"));
    }

    /// <summary>
    /// A second start on the first start's folder downloads only when the new sheet's version is
    /// above the stored 1. Version 2 gives time 9 and the new Android settings, while versions 1
    /// and 0 keep time 5 and the stored admob settings.
    /// </summary>
    [Theory]
    [InlineData(2, 9f)]
    [InlineData(1, 5f)]
    [InlineData(0, 5f)]
    public void ALaterStartDownloadsOnlyAHigherVersionElseLoadsTheStoredSettings(int version, float time)
    {
        string folder = Game.Fresh();
        Game.Start(Game.Sheet(1));
        Game.Fresh(folder);
        // "unityAds VIH" reads as the single entry unityAds when it is downloaded.
        Game.Start(Game.Sheet(version, "audienceNetwork_eCPM", "unityAds VIH", 9));
        AdmanReader reader = AdmanReader.instance;
        Assert.Equal(time, reader.time);
        Assert.Equal(version > 1 ? audienceNetwork_eCPM : admob, reader.androidBanner);
        Assert.Equal(version > 1 ? new[] { unityAds } : new[] { admob, audienceNetwork_eCPM, unityAds }, reader.androidMediation);
        // iOS mediation stays adsKraken either way, because every sheet Game.Sheet builds holds
        // the same iOS columns.
        Assert.Equal(new[] { adsKraken }, reader.iosMediation);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Without a network, start-up stays on Loading and shows the no-connection message. It moves
    /// on by itself once the network is reachable again.
    /// </summary>
    [Fact]
    public void AnOfflineStartRetriesUntilTheNetworkIsBack()
    {
        Game.Fresh();
        Application.internetReachability = NetworkReachability.NotReachable;
        Game.Start(Game.Sheet(1), 0.1f);
        Assert.Equal("You cannot play without an internet connection.", Game.Named<Text>("Message").text);
        // Five seconds offline must not leave Loading; after reachability returns, three more
        // seconds are enough to reach Menu.
        Engine.Run(5);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Engine.Run(3);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// After start-up the Menu scene is active, the house ad texture is loaded and input is on. Two
    /// seconds later input is off while the house ad shows, unless a topsecret file in the data
    /// folder suppresses it.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StartUpLoadsTheNextSceneAndShowsTheHouseAdUnlessTopsecret(bool topsecret)
    {
        string folder = Game.Fresh();
        // The file is written before Game.Start, so the start-up path already sees it.
        if (topsecret)
            File.WriteAllText(Path.Combine(folder, "topsecret"), "true");
        Game.Start(Game.Sheet(1));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains("Button: Create Banner", Game.log.ToString());
        Assert.NotNull(Game.Named<AdsKrakenManager>("Adman").interstitial);
        Assert.True(EventSystem.current.enabled);
        Engine.Run(2);
        Assert.Equal(topsecret, EventSystem.current.enabled);
        AdsKrakenManager kraken = Game.Named<AdsKrakenManager>("Adman");
        Texture shown = kraken.interstitial;
        // Pointing the texture address at the sheet's text file and preloading again must leave
        // the texture already loaded in place.
        AdmanReader.instance.androidAdsKrakenTexture = AdmanReader.instance.urlSheet;
        kraken.PreLoadAd();
        Engine.Run(0.1f);
        Assert.Same(shown, kraken.interstitial);
    }

    /// <summary>
    /// Each row pairs an Android banner network with the log lines its show and hide calls produce.
    /// </summary>
    [Theory]
    [InlineData("admob", "GoogleMobileAd: banner 1 shown", "GoogleMobileAd: banner 1 hidden")]
    [InlineData("audienceNetwork_eCPM", "banner YOUR_BANNER_ECPM_PLACEMENT_ID shown", "banner YOUR_BANNER_ECPM_PLACEMENT_ID disposed")]
    public void TheBannerShowsAndHidesOnTheNetworkOfTheSetting(string network, string shown, string hidden)
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1, network));
        AdmanButtons panel = Game.Named<AdmanButtons>("Panel");
        // Hiding first and discarding the log leaves only the output of the ShowBanner and
        // HideBanner calls that follow.
        panel.HideBanner();
        Game.TakeLog();
        panel.ShowBanner();
        Assert.Contains(shown, Game.TakeLog());
        panel.HideBanner();
        Assert.Contains(hidden, Game.TakeLog());
    }

    /// <summary>
    /// Activating the AdOnEnable object shows an interstitial on admob, the first network in the
    /// mediation list, and sends an analytics event labelled Admob with value -1. The next network
    /// in the list is not used.
    /// </summary>
    [Fact]
    public void AnInterstitialShowsOnTheFirstReadyNetworkAndIsTracked()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1), 8);
        Game.TakeLog();
        Game.Named("AdOnEnable").SetActive(true);
        string log = Game.TakeLog();
        Assert.Contains("GoogleMobileAd: interstitial shown", log);
        Assert.Contains("Analytics: event Adman | Show Interstitial | Admob | -1", log);
        Assert.DoesNotContain("AudienceNetwork: interstitial YOUR_INTERSTITIAL_ECPM_PLACEMENT_ID shown", log);
    }

    /// <summary>
    /// Advertisement.viewerResult sets the result the rewarded video returns. Finished raises the
    /// Reward text to "1", while Skipped leaves it at "0".
    /// </summary>
    [Theory]
    [InlineData(ShowResult.Finished, "1")]
    [InlineData(ShowResult.Skipped, "0")]
    public void OnlyAFinishedRewardedVideoCountsUp(ShowResult result, string reward)
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        Advertisement.viewerResult = result;
        Game.Named<AdmanButtons>("Panel").ShowRewardedVideo();
        Assert.Equal(reward, Game.Named<Text>("Reward").text);
    }

    /// <summary>
    /// Three seconds after start the house ad is up and input is disabled. A tap at (50, 50) closes
    /// it without opening a link. A tap at (540, 960) on a shown ad opens its URL from the sheet,
    /// and input is back on in both cases.
    /// </summary>
    [Fact]
    public void TheHouseAdClosesOnItsSquareAndOpensItsLinkElsewhere()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1), 3);
        Assert.False(EventSystem.current.enabled);
        Engine.Tap(50, 50);
        Engine.Run(0.1f);
        Assert.True(EventSystem.current.enabled);
        Assert.DoesNotContain("OpenURL", Game.TakeLog());
        Game.Named<AdsKrakenManager>("Adman").ShowInterstitial();
        Engine.Tap(540, 960);
        Engine.Run(0.1f);
        Assert.True(EventSystem.current.enabled);
        Assert.Contains("OpenURL: https://example.com/kraken", Game.TakeLog());
    }

    /// <summary>
    /// The loading message reads "Downloading data..." after 0.1 seconds and "Starting the game..."
    /// after another 0.1.
    /// </summary>
    [Fact]
    public void StatusMessagesShowInTheText()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1), 0.1f);
        Text message = Game.Named<Text>("Message");
        Assert.Equal("Downloading data...", message.text);
        Engine.Run(0.1f);
        Assert.Equal("Starting the game...", message.text);
    }

    /// <summary>
    /// Loading Menu directly, with scenes registered but no start-up run, lands on Loading within
    /// 0.1 seconds.
    /// </summary>
    [Fact]
    public void AMenuOpenedWithNoAdmanGoesBackToSceneZero()
    {
        Game.Fresh();
        Scenes.Register(Game.Sheet(1));
        SceneManager.LoadScene("Menu");
        Engine.Run(0.1f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// LoadNext reloads Menu. The Checker found before becomes a destroyed object, whose Unity bool
    /// is false, while a new Checker exists.
    /// </summary>
    [Fact]
    public void LoadNextLoadsItsScene()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        GameObject checker = GameObject.Find("Checker");
        Game.Named<LoadNext>("Next").Load();
        Engine.Run(0.1f);
        Assert.False(checker);
        Assert.True(GameObject.Find("Checker"));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Analytics logs each hit in one pipe-separated format. Arguments that are not given show up
    /// as fixed trailing values: an event with two strings ends in an empty label and -1, a
    /// transaction in "0 | 0", and an item in "1 |  | ".
    /// </summary>
    [Fact]
    public void AnalyticsTracksAndSendsEachHit()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        AnalyticsManager analytics = Game.Named<AnalyticsManager>("Analytics");
        analytics.SendScreen("Menu");
        analytics.SendEvent("Game", "Start");
        analytics.SendTransaction("order1", "Shop", "EUR", 2);
        analytics.SendItem("order1", "No ads", "Upgrade", 2);
        analytics.SendSocial("like", "facebook", "page");
        string log = Game.log.ToString();
        Assert.Contains("Analytics: tracking started", log);
        Assert.Contains("Analytics: screen Menu", log);
        Assert.Contains("Analytics: event Game | Start |  | -1", log);
        Assert.Contains("Analytics: transaction order1 | Shop | EUR | 2 | 0 | 0", log);
        Assert.Contains("Analytics: item order1 | No ads | Upgrade | 2 | 1 |  | ", log);
        Assert.Contains("Analytics: social like | facebook | page", log);
    }

    /// <summary>
    /// Game services calls are logged while signed in. After ButtonLogInOut the Leaderboards object
    /// is removed and score submission fails with "1 / player not connected". A restart on the same
    /// folder starts DISCONNECTED, so the logout is kept.
    /// </summary>
    [Fact]
    public void GameServicesFollowTheLoginAndReportToIt()
    {
        string folder = Game.Fresh();
        Game.Start(Game.Sheet(1));
        ButtonServices services = Game.Named<ButtonServices>("Services");
        GameServicesManager manager = GameServicesManager.instance;
        Assert.NotNull(GameObject.Find("Achievements"));
        services.ButtonShowAchievements();
        services.ButtonShowLeaderboards();
        services.ButtonMoreGames();
        manager.ReportAchievement("half", 50f);
        manager.ReportAchievementByStep("steps", 3);
        manager.ShowLeaderboards("best");
        manager.SubmitScore("best", 10);
        string log = Game.TakeLog();
        Assert.Contains("GameServices: achievements shown", log);
        Assert.Contains("GameServices: leaderboards shown", log);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=DEVELOPER_ID", log);
        Assert.Contains("GameServices: achievement kraken unlocked", log);
        Assert.Contains("GameServices: achievement half incremented by 50%", log);
        Assert.Contains("GameServices: achievement steps at step 3", log);
        Assert.Contains("GameServices: leaderboard best shown", log);
        Assert.Contains("Score submitted, new player high score: 10", log);
        services.ButtonLogInOut();
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("Leaderboards"));
        manager.SubmitScore("best", 20);
        Assert.Contains("Score submission failed: 1 / player not connected", Game.TakeLog());
        // Reusing the folder keeps the PlayerPrefs written by the logout.
        Game.Fresh(folder);
        Game.Start(Game.Sheet(1));
        Assert.Equal(UM_ConnectionState.DISCONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
    }

    /// <summary>
    /// Every purchase raises OnFinishedPurchase with its success flag. Only a paid one logs the
    /// Purchased analytics event.
    /// </summary>
    [Fact]
    public void APurchaseFinishesUnpaidAndOnlyAPaidOneIsTracked()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        List<string> heard = new List<string>();
        InAppPurchaseManager.OnFinishedPurchase += (success, id) => heard.Add(success + " " + id);
        Button buy = Game.Named<Button>("Buy");
        buy.onClick.Invoke();
        Assert.DoesNotContain("Purchased", Game.TakeLog());
        // testPurchasesPay decides whether the billing client's test purchase succeeds; before it
        // is set the first click reports False.
        UM_InAppPurchaseManager.Client.testPurchasesPay = true;
        buy.onClick.Invoke();
        Assert.Contains("Analytics: event InAppPurchase | Purchased no_ads |  | -1", Game.TakeLog());
        Assert.Equal(new[] { "False no_ads", "True no_ads" }, heard);
        InAppPurchaseManager manager = InAppPurchaseManager.instance;
        manager.RestorePurchases();
        Assert.Contains("Billing: no purchases to restore", Game.TakeLog());
        // GetProductById returns the same object as the product list entry, and null for an id
        // that is not in the list.
        Assert.Same(manager.GetInAppProducts()[0], manager.GetProductById("no_ads"));
        Assert.Null(manager.GetProductById("coins"));
    }

    /// <summary>
    /// Needs no Game.Start, since the notification calls are static. Cancelling "daily" logs "2
    /// cancelled", an unknown key logs no cancellation, and cancelling all logs its own line.
    /// </summary>
    [Fact]
    public void NotificationsAreCancelledByTheirKey()
    {
        Game.Fresh();
        NotificationsManager.CreateNotification("first", "Hi", "One", 60);
        NotificationsManager.CreateNotification("daily", "Come back", "We miss you", 86400);
        NotificationsManager.CancelNotification("daily");
        Assert.Contains("Notifications: 2 cancelled", Game.TakeLog());
        NotificationsManager.CancelNotification("never");
        Assert.DoesNotContain("cancelled", Game.TakeLog());
        NotificationsManager.CancelAllNotifications();
        Assert.Contains("Notifications: all cancelled", Game.TakeLog());
    }

    /// <summary>
    /// The first activation of RateOnEnable opens nothing within 0.6 seconds. After it is
    /// deactivated and activated again, the store page opens.
    /// </summary>
    [Fact]
    public void TheRatePromptOpensFromTheSecondEnableOn()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        GameObject rate = Game.Named("RateOnEnable");
        rate.SetActive(true);
        Engine.Run(0.6f);
        Assert.DoesNotContain("OpenURL", Game.TakeLog());
        rate.SetActive(false);
        rate.SetActive(true);
        Engine.Run(0.6f);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=GAME_ID", Game.TakeLog());
    }

    [Fact]
    public void PrivacyOpensThePolicyPage()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        Game.TakeLog();
        Game.Named<Button>("Privacy").onClick.Invoke();
        Assert.Contains("terms-and-privacy-policy", Game.TakeLog());
    }

    /// <summary>
    /// Both test device hashes are registered within the first 0.1 seconds of start-up.
    /// </summary>
    [Fact]
    public void TestDevicesAreRegisteredOnWake()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1), 0.1f);
        Assert.Contains("AudienceNetwork: test device TEST_DEVICE_HASH_1", Game.log.ToString());
        Assert.Contains("AudienceNetwork: test device TEST_DEVICE_HASH_2", Game.log.ToString());
    }

    /// <summary>
    /// With audienceNetwork_fillRate as the Android banner, interstitials load on both the fillRate
    /// and eCPM placements, and the banner uses the fillRate placement.
    /// </summary>
    [Fact]
    public void EachAudienceNetworkManagerUsesThePlacementsOfItsOptimization()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1, "audienceNetwork_fillRate"));
        Game.Named<AdmanButtons>("Panel").ShowBanner();
        string log = Game.log.ToString();
        Assert.Contains("interstitial YOUR_INTERSTITIAL_FILLRATE_PLACEMENT_ID loaded", log);
        Assert.Contains("interstitial YOUR_INTERSTITIAL_ECPM_PLACEMENT_ID loaded", log);
        Assert.Contains("banner YOUR_BANNER_FILLRATE_PLACEMENT_ID shown", log);
    }

    /// <summary>
    /// The native ad loaded at start fills the title, social context, button text, a 128-pixel-wide
    /// icon and a 1200-pixel-wide cover.
    /// </summary>
    [Fact]
    public void ALoadedNativeAdIsBoundIntoTheUI()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1));
        Assert.Equal("Placeholder ad", Game.Named<Text>("Title").text);
        Assert.Equal("YOUR_NATIVE_FILLRATE_PLACEMENT_ID", Game.Named<Text>("SocialContext").text);
        Assert.Equal("Install", Game.Named<Text>("ButtonText").text);
        Assert.Equal(128, Game.Named<Image>("Icon").sprite.texture.width);
        Assert.Equal(1200, Game.Named<Image>("Cover").sprite.texture.width);
    }
}
