// Stand-in for the Mobile Ads plug-in (GoogleMobileAds.Api), an ad service that is not rebuilt: an
// ad loads at once, and what a player would see of it is one line on standard output.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		readonly string unit;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) => unit = "ad: banner " + adUnitId;

		public void LoadAd (AdRequest request) => Console.WriteLine (unit + " loaded");
		public void Show () => Console.WriteLine (unit + " shown");
		public void Hide () => Console.WriteLine (unit + " hidden");
		public void Destroy () => Console.WriteLine (unit + " destroyed");
	}

	public class InterstitialAd
	{
		readonly string unit;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;

		public InterstitialAd (string adUnitId) => unit = "ad: interstitial " + adUnitId;

		public void LoadAd (AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke (this, EventArgs.Empty);
		}

		public bool IsLoaded () => loaded;
		public void Show () => Console.WriteLine (unit + " shown");

		public void Destroy ()
		{
			loaded = false;
			Console.WriteLine (unit + " destroyed");
		}
	}
}
