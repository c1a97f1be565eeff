/*
 * Shows the rate prompt half a second after each enable once the shared static count reaches
 * waitTimes.
 */
using UnityEngine;

public class OnEnableShowRate : MonoBehaviour 
{
	public int waitTimes = 1;
	static int count = 0;

	void OnEnable()
	{
		Invoke("ShowRate",0.5f);
	}

	void ShowRate()
	{
		if (count>= waitTimes) {
			RateMeManager.instance.ShowRate();
		}
		count++;
	}
}
