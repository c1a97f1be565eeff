/*
 * Opens the privacy policy page in the browser, wiring itself to a Button on the same object when
 * one exists.
 */
using UnityEngine;

public class PrivacyPolicyButton : MonoBehaviour {

	private UnityEngine.UI.Button button;

	void Awake()
	{
		button = GetComponent<UnityEngine.UI.Button>();
		if (button != null) {
			button.onClick.AddListener(PolicyPrivacy);
		}
	}	

	public void PolicyPrivacy () {
		Application.OpenURL ("http://bralato.example/terms-and-privacy-policy/");
	}
}
