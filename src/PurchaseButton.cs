/*
 * Buys productId through the InAppPurchaseManager singleton when the Button on this object is
 * clicked or PurchaseProduct is called.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour {

	public string productId;
	private UnityEngine.UI.Button button;

	// Use this for initialization
	void Start () {
		button = GetComponent<UnityEngine.UI.Button>();
		if (button != null) {
			button.onClick.AddListener(PurchaseProduct);
		}
	}

	public void PurchaseProduct () {
		InAppPurchaseManager.instance.Purchase(productId);
	}

}
