/*
 * Forwards UI button presses to Adman.instance's banner, interstitial and rewarded-ad calls, and
 * while enabled adds one to the reward label each time Adman.OnGetReward fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdmanButtons : MonoBehaviour
{
    public Text reward;

    private void OnEnable()
    {
        Adman.OnGetReward += GetReward;
    }

    private void OnDisable()
    {
        Adman.OnGetReward -= GetReward;
    }

    private void GetReward()
    {
        // The label must hold integer text, or Convert.ToInt32 throws.
        reward.text = (System.Convert.ToInt32(reward.text) + 1).ToString();
    }

    public void ShowBanner()
    {
        Adman.instance.ShowBanner();
    }

    public void HideBanner()
    {
        Adman.instance.HideBanner();
    }

    public void ShowInterstitial()
    {
        Adman.instance.ShowInterstitial();
    }

    public void ShowRewardedVideo()
    {
        Adman.instance.ShowRewardedAd();
    }
}
