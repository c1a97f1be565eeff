/*
 * Shows an Adman interstitial every time this object is enabled.
 */
using UnityEngine;

public class OnEnableShowAd : MonoBehaviour {

	void OnEnable()
	{
		Adman.instance.ShowInterstitial();
	}
}
