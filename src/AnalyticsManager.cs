/*
 * Wraps the SA Google Analytics client in a singleton that persists across scene loads. Awake
 * publishes the instance, and Start begins tracking and keeps the object alive. The Send methods
 * pass screens, events, transactions, items and social actions to the client unchanged.
 */
using UnityEngine;


public class AnalyticsManager : MonoBehaviour {
	public static AnalyticsManager instance;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		Init();
		DontDestroyOnLoad(gameObject);
	}

	public void Init(){

		SA.Analytics.Google.Manager.StartTracking();
	}

	public void SendScreen(string screen){
		SA.Analytics.Google.Manager.Client.SendScreenHit(screen);
	}

	/// <summary>
	/// When callers omit them, label defaults to empty and value to -1.
	/// </summary>
	public void SendEvent(string category, string action, string label = "", int value = -1){
		SA.Analytics.Google.Manager.Client.SendEventHit(category, action, label, value);
	}

	public void SendTransaction(string orderId, string orderName, string currency, float revenue){
		// The two amounts after revenue are always sent as zero.
		SA.Analytics.Google.Manager.Client.SendTransactionHit(orderId, orderName, currency, revenue, 0f, 0f);
	}

	public void SendItem(string itemId, string itemName, string type, float price){
		// Each item hit is sent with a fixed 1 and two empty strings after the price.
		SA.Analytics.Google.Manager.Client.SendItemHit(itemId, itemName, type, price, 1, string.Empty, string.Empty);
	}
	
	public void SendSocial(string action, string network, string target){
		SA.Analytics.Google.Manager.Client.SendSocialHit(action, network, target);
	}
}
