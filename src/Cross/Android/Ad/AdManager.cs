namespace Cross.Android.Ad
{
	/// <summary>
	/// The interstitial ad service (Chartboost).
	/// </summary>
	public static class AdManager
	{
		public static bool IsLoaded
		{
			get { return Chartboost.hasInterstitial(); }
		}

		public static void Show()
		{
			if (!IsLoaded)
			{
				return;
			}
			Chartboost.showInterstitial();
		}
	}
}
