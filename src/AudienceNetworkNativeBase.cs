using UnityEngine;
using AudienceNetwork;

/// <summary>
/// Loads one Audience Network native ad at start, keeps its texts and images, and hands them to
/// AssignData for binding into the UI.
/// </summary>
public abstract class AudienceNetworkNativeBase : MonoBehaviour {

	public AudienceNetworkIds.adOptimization optimization = AudienceNetworkIds.adOptimization.fillRate;

	[Header("Ad Data")]
	public string title;
	public string socialContext;
	public string buttonText;
	public Sprite icon;
	public Sprite cover;

	private NativeAd nativeAd;

	void Start() {
		LoadAd();
	}

	public void LoadAd() {
		nativeAd = new NativeAd(AudienceNetworkIds.GetId(AudienceNetworkIds.adType.native, optimization));
		nativeAd.NativeAdDidLoad = NativeAdDidLoad;
		nativeAd.LoadAd();
	}

	void NativeAdDidLoad() {
		title = nativeAd.Title;
		socialContext = nativeAd.SocialContext;
		buttonText = nativeAd.CallToAction;
		icon = CreateSprite(nativeAd.IconImage);
		cover = CreateSprite(nativeAd.CoverImage);
		AssignData();
	}

	Sprite CreateSprite(Texture2D texture) {
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	public abstract void AssignData();
}
