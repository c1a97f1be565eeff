using UnityEngine;

/// <summary>
/// Opens the game's store page so the player can rate it; each Awake overwrites instance, like
/// AnalyticsManager.
/// </summary>
public class RateMeManager : MonoBehaviour {
	public static RateMeManager instance;

	public string url;

	void Awake(){
		instance = this;
	}

	public void ShowRate(){
		Application.OpenURL(url);
	}
}
