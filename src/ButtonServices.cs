/*
 * Button handlers send login, logout, achievements, leaderboards and the store link through the
 * GameServicesManager singleton. Update shows the achievements and leaderboards buttons only while
 * the game service reports CONNECTED.
 */
using UnityEngine;

public class ButtonServices : MonoBehaviour {

	public GameObject achievementsButtton;
	public GameObject leaderboardsButton;

	/// <summary>
	/// Any state other than CONNECTED, including one still connecting, leads to Login.
	/// </summary>
	public void ButtonLogInOut () {
		if(UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED){
			GameServicesManager.instance.Login();	
		}
		else{
			GameServicesManager.instance.Logout();
		}
	}

	public void ButtonShowAchievements () {				
		GameServicesManager.instance.ShowAchievements();
	}

	public void ButtonShowLeaderboards () {
		GameServicesManager.instance.ShowLeaderboards();
	}	

	public void ButtonMoreGames () {
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
		GameServicesManager.instance.ReportAchievement("kraken");
	}

	void Update () {
		achievementsButtton.SetActive(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED);
		leaderboardsButton.SetActive(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED);
	}
}
