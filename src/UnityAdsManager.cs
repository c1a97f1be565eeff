/*
 * Initializes Unity Ads on Start and shows either a plain ad or a rewarded video. Each show
 * initializes again first if needed and skips the request when no ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {

	// Use this for initialization
	void Start(){
		Initialize();
	}

	public void Initialize(){
		// The second argument is test mode, turned off here.
		Advertisement.Initialize(Advertisement.gameId, false);
	}

	public bool IsReady(){
		return Advertisement.IsReady();
	}

	public void ShowSimpleAd(){
		Debug.Log("Simple ADs");
		if (!Advertisement.isInitialized) {
			Initialize();
		}
		if (Advertisement.IsReady()) {
			Advertisement.Show();
		}
	}

	public void ShowRewardedAd(){
		Debug.Log("Rewarded ADs");
		if (!Advertisement.isInitialized) {
			Initialize();
		}
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			Advertisement.Show("rewardedVideo",options);
		}
	}

	/// <summary>
	/// Only a rewarded video watched to the end grants the reward through Adman.CastGetReward.
	/// Skips and failures are only logged.
	/// </summary>
	private void HandleShowResult(ShowResult result){
		switch (result){
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			Adman.CastGetReward();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
