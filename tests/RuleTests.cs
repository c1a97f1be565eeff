/*
 * Checks the rules the features depend on, each through the same Game.Fresh and Game.Start setup
 * as the feature tests: how stored mediation lists end, the interstitial cool-down and topsecret
 * gate, fall-through between networks, GoSheets cell bounds, and purchases made before billing
 * connects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the features rest on, where one can break.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Version 1 stores three Android entries. Version 2 downloads "unityAds none", and a third
    /// start on version 2 loads the stored list, which must give just unityAds rather than the
    /// older entries left at indexes 1 and 2.
    /// </summary>
    [Fact]
    public void ANewerSheetsShorterMediationEndsTheStoredOne()
    {
        string folder = Game.Fresh();
        Game.Start(Game.Sheet(1));
        Game.Fresh(folder);
        Game.Start(Game.Sheet(2, "admob", "unityAds none"));
        Game.Fresh(folder);
        Game.Start(Game.Sheet(2, "admob", "unityAds none"));
        Assert.Equal(new[] { AdmanReader.networks.unityAds }, AdmanReader.instance.androidMediation);
    }

    /// <summary>
    /// After a shown interstitial, calls made 0 and 4.9 seconds later show nothing, and a call at
    /// 5.1 seconds shows. A topsecret file then blocks a call even after another 5.1 seconds.
    /// </summary>
    [Fact]
    public void InterstitialsWaitOutTheCoolDownAndTopsecret()
    {
        string folder = Game.Fresh();
        Game.Start(Game.Sheet(1), 8);
        AdmanButtons panel = Game.Named<AdmanButtons>("Panel");
        panel.ShowInterstitial();
        Assert.Contains("GoogleMobileAd: interstitial shown", Game.TakeLog());
        panel.ShowInterstitial();
        Engine.Run(4.9f);
        panel.ShowInterstitial();
        Assert.DoesNotContain("interstitial shown", Game.TakeLog());
        Engine.Run(0.2f);
        panel.ShowInterstitial();
        Assert.Contains("GoogleMobileAd: interstitial shown", Game.TakeLog());
        Engine.Run(5.1f);
        File.WriteAllText(Path.Combine(folder, "topsecret"), "True");
        panel.ShowInterstitial();
        Assert.DoesNotContain("interstitial shown", Game.TakeLog());
    }

    /// <summary>
    /// With admob's interstitial marked not loaded, the eCPM Audience Network shows and is tracked,
    /// and unityAds further down the list is not touched.
    /// </summary>
    [Fact]
    public void MediationFallsThroughToTheNextReadyNetworkOnly()
    {
        Game.Fresh();
        Game.Start(Game.Sheet(1), 8);
        Game.Named<AdmobManager>("Adman").interstitialIsLoaded = false;
        Game.TakeLog();
        Game.Named<AdmanButtons>("Panel").ShowInterstitial();
        string log = Game.TakeLog();
        Assert.Contains("AudienceNetwork: interstitial YOUR_INTERSTITIAL_ECPM_PLACEMENT_ID shown", log);
        Assert.Contains("Analytics: event Adman | Show Interstitial | Audience Network eCPM | -1", log);
        Assert.DoesNotContain("UnityAds", log);
    }

    /// <summary>
    /// The file holds rows "a b", "c d" and "e", and positions are 1-based. (2,2) gives d, while
    /// (3,1), (1,4) and (2,3) lie outside the cells present and give an empty string.
    /// </summary>
    [Fact]
    public void GoSheetsGivesAnEmptyCellOutsideTheSheet()
    {
        string folder = Game.Fresh();
        string path = Path.Combine(folder, "cells.tsv");
        File.WriteAllText(path, "a\tb\nc\td\ne");
        GoSheets sheets = new GameObject("Sheets").AddComponent<GoSheets>();
        List<string> cells = new List<string>();
        foreach ((int column, int row) in new[] { (2, 2), (3, 1), (1, 4), (2, 3) })
            sheets.GetCell(new Uri(path).AbsoluteUri, column, row, (url, c, r, value) => cells.Add(value));
        Engine.Run(0.1f);
        Assert.Equal(new[] { "d", "", "", "" }, cells);
    }

    /// <summary>
    /// Of two purchases, one made before any frame runs and one after 0.1 seconds, only one reaches
    /// OnFinishedPurchase.
    /// </summary>
    [Fact]
    public void APurchaseIsDroppedWhileBillingIsNotConnected()
    {
        Game.Fresh();
        InAppPurchaseManager manager = new GameObject("InAppPurchase").AddComponent<InAppPurchaseManager>();
        int heard = 0;
        InAppPurchaseManager.OnFinishedPurchase += (success, id) => heard++;
        manager.Purchase("no_ads");
        Engine.Run(0.1f);
        manager.Purchase("no_ads");
        Assert.Equal(1, heard);
    }
}
