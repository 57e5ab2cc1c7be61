/*
 * A lazily created singleton that owns one banner and one interstitial. showBVAdd creates and
 * loads the banner on first use and afterwards only shows or hides it. showIntAdd asks for a fresh
 * interstitial on each call, and HandleAdLoaded shows it once it loads.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAds {

	private InterstitialAd interstitial;
	BannerView bannerView;

	string adBannerID = "";
	string adInterstitialID = "";

	private static GoogleAds _instance = null;
	public static GoogleAds Instance{
		get{
			if (_instance == null) {
				_instance = new GoogleAds ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Setting _instance here means any direct construction replaces the shared instance.
	/// </summary>
	public GoogleAds(){
		_instance = this;
		adBannerID = "YOUR_BANNER_AD_UNIT_ID";
		adInterstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	}

	public void HandleAdLoaded(object sender, System.EventArgs args){
		if (interstitial.IsLoaded ()){
			interstitial.Show ();
		}
	}

	/// <summary>
	/// Any earlier interstitial is destroyed before being replaced, so only one is held.
	/// </summary>
	public void showIntAdd(){
		if (interstitial != null) {
			interstitial.Destroy ();
		}

		interstitial = new InterstitialAd (adInterstitialID);

		interstitial.OnAdLoaded += HandleAdLoaded;

		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}

	public void destroyIntAd(){
		if (interstitial != null) {
			interstitial.Destroy ();
		}
	}

	public void loadBVAdd(bool val){
		if (bannerView != null) {
			bannerView.Destroy ();
			bannerView = null;
		}

		bannerView = new BannerView (adBannerID, AdSize.Banner, AdPosition.Top);
		AdRequest request = new AdRequest.Builder ().Build ();

		bannerView.LoadAd (request);
		// The banner is loaded even when hidden, so a later Show needs no new request.
		if (!val) {
			bannerView.Hide ();
		}
	}

	public void showBVAdd(bool val){
		if (bannerView != null) {
			if (val) {
				bannerView.Show ();
			} else {
				bannerView.Hide ();
			}

		} else {
			loadBVAdd (val);
		}
	}

	public void destroyBVAd(){
		if (bannerView != null) {
			bannerView.Destroy ();
			bannerView = null;
		}
	}

}
