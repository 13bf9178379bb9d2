using System;
using Android.Gms.Ads;

namespace admobDemo.AndroidPhone.ad
{
	/// <summary>
	/// Raises AdLoaded when the ad SDK reports that the ad has loaded.
	/// </summary>
	public class AdListenWrapper : AdListener
	{
		public event Action AdLoaded;

		public override void OnAdLoaded()
		{
			AdLoaded?.Invoke();
		}
	}
}
