// Stand-in for the Ultimate Mobile plugin's game services, billing and local notifications: no
// sign-in, store or device behind it. Each call writes one log line. Billing answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public enum UM_TimeSpan { ALL_TIME }

public class UM_Score
{
    public long LongScore;
}

/// <summary>
/// Keeps the player's best score.
/// </summary>
public class UM_Leaderboard
{
    internal long best;

    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan)
    {
        return new UM_Score { LongScore = best };
    }
}

public class UM_Error
{
    public int Code;
    public string Description;
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded;
    public UM_Error Error;
    public UM_Leaderboard Leaderboard;
}

public class UM_GameServiceManager
{
    public static UM_GameServiceManager Instance = new UM_GameServiceManager();
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;
    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    public UM_ConnectionState ConnectionSate;
    Dictionary<string, UM_Leaderboard> leaderboards = new Dictionary<string, UM_Leaderboard>();

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Debug.Log("GameServices: connected");
        if (OnPlayerConnected != null)
            OnPlayerConnected();
    }

    public void Disconnect()
    {
        ConnectionSate = UM_ConnectionState.DISCONNECTED;
        Debug.Log("GameServices: disconnected");
        if (OnPlayerDisconnected != null)
            OnPlayerDisconnected();
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("GameServices: achievements shown");
    }

    public void UnlockAchievement(string id)
    {
        Debug.Log("GameServices: achievement " + id + " unlocked");
    }

    public void IncrementAchievement(string id, float percentages)
    {
        Debug.Log("GameServices: achievement " + id + " incremented by " + percentages + "%");
    }

    public void IncrementAchievementByCurrentSteps(string id, int steps)
    {
        Debug.Log("GameServices: achievement " + id + " at step " + steps);
    }

    public void ShowLeaderBoardsUI()
    {
        Debug.Log("GameServices: leaderboards shown");
    }

    public void ShowLeaderBoardUI(string id)
    {
        Debug.Log("GameServices: leaderboard " + id + " shown");
    }

    /// <summary>
    /// Succeeds only while connected.
    /// </summary>
    public void SubmitScore(string id, long score)
    {
        Debug.Log("GameServices: score " + score + " submitted to " + id);
        UM_LeaderboardResult result = new UM_LeaderboardResult();
        // No platform leaderboard stands behind this. The best score lives in memory per id and
        // keeps the larger value, so submitting 50 then 30 leaves 50; while disconnected nothing
        // is stored.
        if (ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            if (!leaderboards.ContainsKey(id))
                leaderboards[id] = new UM_Leaderboard();
            result.Leaderboard = leaderboards[id];
            result.Leaderboard.best = Math.Max(result.Leaderboard.best, score);
            result.IsSucceeded = true;
        }
        else
            result.Error = new UM_Error { Code = 1, Description = "player not connected" };
        if (ActionScoreSubmitted != null)
            ActionScoreSubmitted(result);
    }
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

/// <summary>
/// InAppProducts are the products the game declares (the host fills it). No purchase is paid:
/// only a test sets testPurchasesPay.
/// </summary>
public class UM_InAppPurchaseManager
{
    public static UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
    public static List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    public bool IsConnected;
    public bool testPurchasesPay;

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("Billing: connected");
        if (OnServiceConnected != null)
            OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true });
    }

    public void Purchase(string id)
    {
        UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = testPurchasesPay };
        // An id missing from InAppProducts still yields a product carrying that id, and the result
        // depends only on testPurchasesPay, never on the id.
        result.product = InAppProducts.Find(p => p.id == id) ?? new UM_InAppProduct { id = id };
        Debug.Log("Billing: purchase of " + id + (testPurchasesPay ? " paid" : " not paid"));
        if (OnPurchaseFinished != null)
            OnPurchaseFinished(result);
    }

    public void RestorePurchases()
    {
        Debug.Log("Billing: no purchases to restore");
    }
}

public class UM_NotificationController
{
    public static UM_NotificationController Instance = new UM_NotificationController();
    int lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        lastId++;
        Debug.Log("Notifications: " + lastId + " scheduled in " + seconds + " s: " + title + " | " + message);
        return lastId;
    }

    public void CancelLocalNotification(int id)
    {
        Debug.Log("Notifications: " + id + " cancelled");
    }

    public void CancelAllLocalNotifications()
    {
        Debug.Log("Notifications: all cancelled");
    }
}
