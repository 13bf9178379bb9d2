/*
 * Creates an interstitial ad for a given ad unit id; CustomBuild starts loading it with a default
 * request and returns the same ad for chaining.
 */
using Android.Content;
using Android.Gms.Ads;

namespace admobDemo.AndroidPhone.ad
{
	public static class AdWrapper
	{
		public static InterstitialAd ConstructFullPageAdd(Context con, string UnitID)
		{						
			var interstitial = new InterstitialAd (con) {
				AdUnitId = UnitID
			};			
			
			return interstitial;
		}		
		
		public static InterstitialAd CustomBuild(this InterstitialAd ad)
		{
			AdRequest.Builder builder = new AdRequest.Builder ();
			
			ad.LoadAd (builder.Build ());
			
			return ad;

		}
		
	}
}
