/*
 * Copies the native ad data held by the base class into optional UI texts, images and materials
 * assigned in the Inspector. Any element left unassigned is skipped.
 */
using UnityEngine;
using UnityEngine.UI; 

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class AudienceNetworkNative : AudienceNetworkNativeBase {

	//Components for binding values. please assign components on Inspector in the Unity.
	[Header("Implementor")]
	public Text titleLab;
	public Text socialContextLab;
	public Text buttonLab;
	public Image iconImage;
	public Image coverImage;
	public Material iconMaterial;
	public Material coverMaterial;

	//-------------------------------------------------
	#region base Methods

	public override void AssignData() {
		//binding data to UI

		if (titleLab != null) {
			titleLab.text = title;
		}
		if (socialContextLab != null) {
			socialContextLab.text = socialContext;
		}
		if (buttonLab != null) {
			buttonLab.text = buttonText;
		}
		if (iconImage != null) {
			iconImage.sprite = icon;
		}
		if (coverImage != null) {
			coverImage.sprite = cover;
		}
		// The material branches read icon.texture and cover.texture, so the matching sprite must
		// be set whenever a material is assigned.
		if (iconMaterial) {
			iconMaterial.mainTexture = icon.texture;
		}
		if (coverMaterial) {
			coverMaterial.mainTexture = cover.texture;
		}
	}

	#endregion

}
