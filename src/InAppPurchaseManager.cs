/*
 * Keeps a singleton around the UM billing client that persists across scene loads; Start connects.
 * Purchase forwards product ids only while connected. The purchase-finished handler logs the
 * result, reports successes to AnalyticsManager and rebroadcasts every outcome through the static
 * OnFinishedPurchase delegate. OnEnable and OnDisable pair the client event subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseManager : MonoBehaviour {
	public static InAppPurchaseManager instance;

	public delegate void EventHandlerResult (bool success, string id);
	/// <summary>
	/// Static, so listeners can subscribe without a reference to the instance.
	/// NotifyFinishedPurchase skips the call when it has no subscribers.
	/// </summary>
	public static EventHandlerResult OnFinishedPurchase;

	public static void NotifyFinishedPurchase (bool success, string id) {
		if (OnFinishedPurchase != null)
		{
			OnFinishedPurchase(success, id);
		}
	}

	void OnEnable () {
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
	}

	void OnDisable () {
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;
	}

	void Awake(){
		instance = this;
	}

	void Start () {
		DontDestroyOnLoad(gameObject);
		Connect();
	}

	public void Connect () {
		UM_InAppPurchaseManager.Client.Connect();
	}

	public void RestorePurchases () {
		UM_InAppPurchaseManager.Client.RestorePurchases();
	}

	/// <summary>
	/// Returns early while the billing client is not connected, so no purchase result or
	/// OnFinishedPurchase notification follows.
	/// </summary>
	public void Purchase (string id) {
		if (! IsConnected()) {
            return;
		}

		UM_InAppPurchaseManager.Client.Purchase(id);
	}

	void OnBillingConnectFinishedAction (UM_BillingConnectionResult result) {
		if(result.isSuccess) {
			Debug.Log("Connected");
		} else {
			Debug.Log ("Failed to connect");
		}
	}

	void OnPurchaseFlowFinishedAction (UM_PurchaseResult result) {
		if(result.isSuccess) {
			Debug.Log("Product " + result.product.id + " purchase Success");
			// Needs the AnalyticsManager singleton to be set before any purchase succeeds.
			AnalyticsManager.instance.SendEvent("InAppPurchase","Purchased "+result.product.id);
		} else {
			Debug.Log("Product " + result.product.id + " purchase Failed");
		}

		NotifyFinishedPurchase(result.isSuccess,result.product.id);
	}

	public bool IsConnected () {
		return UM_InAppPurchaseManager.Client.IsConnected;
	}

	public List<UM_InAppProduct> GetInAppProducts () {
		return UM_InAppPurchaseManager.InAppProducts;
	}

	/// <summary>
	/// Searches the client's product list in order and returns the first product whose id matches,
	/// or null when none does.
	/// </summary>
	public UM_InAppProduct GetProductById (string id) {
		
        UM_InAppProduct outProduct = null;		
		foreach(UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts) {
			if(product.id == id) {
                outProduct = product;
                break;
			}
		}

        return outProduct;
	}
}
