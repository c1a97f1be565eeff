/*
 * Loads build scene 0 on Awake whenever Adman.instance is still null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdmanChecker : MonoBehaviour {

	// Use this for initialization
	void Awake() {
		CheckAdmanInstance();
	}

	void CheckAdmanInstance(){
		if(Adman.instance != null){
			return;
		}
		SceneManager.LoadScene(0);
	}
}
