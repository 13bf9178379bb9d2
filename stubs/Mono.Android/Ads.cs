// Stand-in for the Google Mobile Ads SDK (Android.Gms.Ads), not the SDK: no ad service is reached.
// Every request loads at once, and showing an interstitial is recorded by the phone.
using Android.Content;

namespace Android.Gms.Ads
{
	public abstract class AdListener
	{
		public virtual void OnAdLoaded() { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly StandIn.Phone phone;

		public InterstitialAd(Context context)
		{
			phone = context.phone;
		}

		public string AdUnitId { get; set; }
		public AdListener AdListener { get; set; }
		public bool IsLoaded { get; private set; }

		/// <summary>
		/// Marks the ad loaded and calls the listener's OnAdLoaded on the main thread.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			IsLoaded = true;
			phone.Post(() => AdListener?.OnAdLoaded(), 0);
		}

		public void Show() => phone.Record("ad shown: " + AdUnitId);
	}
}
