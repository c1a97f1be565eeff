/*
 * Keeps a singleton around the UM game service that persists across scene loads. Awake publishes
 * the instance, and OnEnable and OnDisable pair the event subscriptions. Start reconnects
 * automatically unless the player last logged out, a choice carried across sessions by the GSLogin
 * PlayerPrefs flag. The other public methods pass achievement and leaderboard calls straight to
 * UM_GameServiceManager.Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameServicesManager : MonoBehaviour {
	public static GameServicesManager instance;

	public List<string> achievementsIds;
	public List<string> leaderboardsIds;

	void OnEnable () {
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
	}

	void OnDisable () {
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
	}

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
		// A missing GSLogin key defaults to 1, so the first launch logs in automatically. Only an
		// explicit Logout stores 0.
		if (PlayerPrefs.GetInt("GSLogin",1) == 1) {		
			Login();
		}
	}

	void OnPlayerConnected(){
		Debug.Log("Player Connected");
	}

	void OnPlayerDisconnected(){
		Debug.Log("Player Disconnected");
	}

	public  void Login () {
		if(UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED){
			UM_GameServiceManager.Instance.Connect();
		}
		// Records the wish to stay logged in even when already connected, so the next launch
		// reconnects.
		PlayerPrefs.SetInt("GSLogin",1);
	}

	public  void Logout () {
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED){
			UM_GameServiceManager.Instance.Disconnect();
		}
		// Storing 0 stops Start from calling Login on later launches.
		PlayerPrefs.SetInt("GSLogin",0);
	}	

	public void ShowAchievements () {
		UM_GameServiceManager.Instance.ShowAchievementsUI();
	}	

	public void ReportAchievement(string id) {
		UM_GameServiceManager.Instance.UnlockAchievement (id);
	}

	public void ReportAchievement(string id, float percentage) {
		UM_GameServiceManager.Instance.IncrementAchievement(id, percentage);
	}

	public void ReportAchievementByStep(string id, int step) {
		UM_GameServiceManager.Instance.IncrementAchievementByCurrentSteps (id, step);
	}

	public void ShowLeaderboards () {
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
	}

	public void ShowLeaderboards (string id) {
		UM_GameServiceManager.Instance.ShowLeaderBoardUI(id);
	}

	public void SubmitScore (string id, int score) {
		UM_GameServiceManager.Instance.SubmitScore(id, score);
	}


	/// <summary>
	/// On success, reads the player's all-time score back from the result's leaderboard for
	/// logging.
	/// </summary>
	private void HandleActionScoreSubmitted (UM_LeaderboardResult res) {
		if(res.IsSucceeded) {
            UM_Score curent = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME);
            Debug.Log("Score submitted, new player high score: " + curent.LongScore);
		} else {
			Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
		}
	}	
}
