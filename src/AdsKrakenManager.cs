/*
 * Shows a full-screen image ad with IMGUI. ShowInterstitial turns it on and OnGUI draws the
 * texture with a close button. A tap on the close button hides the ad, and a tap elsewhere opens
 * url and hides it. PreLoadAd fills url and the texture from AdmanReader's Android values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class AdsKrakenManager : MonoBehaviour
{
    #region url
    [Header("Link")]
    public string url = "www.google.com";
    #endregion

    bool isReady = false;

    #region pics
    [Header("Textures")]
    public Texture interstitial;
    public Texture closeButton;
    #endregion

    #region rects
    private Rect interstitialCords;
    private Rect closeButtonCords;
    #endregion

    #region bool
    private bool isVisible = false;
    #endregion
    private EventSystem currentEventSystem;
    private bool esState = true;

    // Use this for initialization
    void Start()
    {
        interstitialCords = new Rect(0, 0, Screen.width, Screen.height);
        // The close button is a square one tenth of the screen width at the top-left, for example
        // 108 by 108 pixels on a 1080-wide screen.
        closeButtonCords = new Rect(0, 0, Screen.width / 10, Screen.width / 10);
        isReady = true;
    }

    void OnGUI()
    {
        if (!isVisible)
            return;
        // The uGUI EventSystem is disabled while the ad shows, so clicks don't reach controls
        // underneath.
        OnOffEventSystem(false);
        GUI.DrawTexture(interstitialCords, interstitial);
        // The close button is checked before the full-screen button, so a tap on it is taken by
        // the close button and does not open the link.
        if (GUI.Button(closeButtonCords, closeButton, new GUIStyle()))
        {
            Debug.Log("Close Ad");
            OnOffEventSystem(true);
            isVisible = false;
        }
        if (GUI.Button(interstitialCords, string.Empty, new GUIStyle()))
        {
            Debug.Log("Click Ad");
            OnOffEventSystem(true);
            Application.OpenURL(url);
            isVisible = false;
        }
    }

    void OnOffEventSystem(bool onOff)
    {
        if (currentEventSystem == null)
            currentEventSystem = EventSystem.current;
        // EventSystem.current is cached on first use, and enabled changes only when the requested
        // state differs from esState.
        if (esState != onOff)
        {
            currentEventSystem.enabled = onOff;
            esState = onOff;
        }
    }

    public void PreLoadAd()
    {
        url = AdmanReader.instance.androidAdsKrakenUrl;
        StartCoroutine(GetTexture(AdmanReader.instance.androidAdsKrakenTexture));
    }

    IEnumerator GetTexture(string textureUrl)
    {
        WWW www = new WWW(textureUrl);
        yield return www;
        // If the download fails or is no image the previous or inspector texture is kept.
        Texture2D texture = new Texture2D(2, 2);
        if (texture.LoadImage(www.bytes))
        {
            interstitial = texture;
        }
        www.Dispose();
        yield return new WaitForEndOfFrame();
    }

    public void ShowInterstitial()
    {
        isVisible = true;
    }

    /// <summary>
    /// Reports only that Start has set up the rectangles, not that a texture has been downloaded.
    /// </summary>
    public bool IsReady()
    {
        return isReady;
    }
}
