/*
 * Shows a promo image in the attached UITexture and opens a link when it is clicked. Start
 * requests promo data keyed by platform and app id, and expects a text reply of exactly two
 * semicolon-separated parts: an image URL and a link URL. Only when it gets that does it start a
 * second coroutine that downloads the image. OnClick does nothing until that download finishes,
 * then sends a tracking request and opens the link.
 */
using System;
using System.Collections;
using UnityEngine;

public class PromoGame : MonoBehaviour
{
	public bool Debugging = false;

	public string promoImageBaseUrl = "http://api.publisher.example/promoGame/getPromo.php";
	public string promoTrackBaseUrl = "http://api.publisher.example/promoGame/trackPromo.php";
	public float width = 128;
	public float height = 128;

	private UITexture _texture;

	private string _promoImageUrl;
	private string _promoTrackUrl;

	private	WWW _wwwPromoData;
	private	WWW _wwwPromoImage;
	private	bool _promoImageReady;

	private string _imageUrl;
	private string _linkUrl;

	private string _platform;

	IEnumerator Start()
	{
		_texture = GetComponent<UITexture> ();
		_texture.mainTexture = null;

		_platform = CLSingleton.sharedInstance.currentPlatform.ToString();
		_promoImageUrl = promoImageBaseUrl + "?platform=" + _platform + "&appId=" + CLSingleton.sharedInstance.appId;
		_promoTrackUrl = promoTrackBaseUrl + "?platform=" + _platform + "&appId=" + CLSingleton.sharedInstance.appId;

		_wwwPromoData = new WWW (_promoImageUrl);
		yield return _wwwPromoData;

		log ("Promo data: " + _wwwPromoData.text);

		if (_wwwPromoData != null && _wwwPromoData.error == null) {
			log ("Trying to set image and track URLs");
			string[] urls = _wwwPromoData.text.Split(';');
			// Any other reply, such as one with no semicolon or with three parts, leaves the image
			// empty and clicks ignored.
			if (urls.Length == 2) {
				_imageUrl = urls [0];
				_linkUrl = urls [1];
				log ("Image URL: " + _imageUrl);
				log ("Track URL: " + _linkUrl);
				StartCoroutine (loadPromoImageFromUrl ());
			}
		}
	}

	IEnumerator loadPromoImageFromUrl()
	{
		_wwwPromoImage = new WWW(_imageUrl);
		yield return _wwwPromoImage;

		_promoImageReady = true;

		_texture.mainTexture = _wwwPromoImage.texture;
	}

	void OnClick() 
	{
		log ("Click");
		if (_promoImageReady && _linkUrl != null) {

			log ("Async WWW: " + _promoTrackUrl);
			log ("OpenURL: " + _linkUrl);

			// The tracking request is started without waiting for its result.
			new WWW (_promoTrackUrl);
			Application.OpenURL (_linkUrl);
		}
	}

	private void log(System.Object message)
	{
		if (Debugging) {
			Debug.Log (message);
		}
	}
}
