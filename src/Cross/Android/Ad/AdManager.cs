namespace Cross.Android.Ad
{
	/// <summary>
	/// The interstitial ad service. The stand-in ad loads at once (a test may set IsLoaded) and a shown
	/// ad closes at once; playCount counts the ads shown.
	/// </summary>
	public static class AdManager
	{
		public static bool IsLoaded { get; set; } = true;

		public static int playCount;

		public static void Show()
		{
			if (!IsLoaded)
			{
				return;
			}
			playCount++;
			UnityEngine.Debug.Log("AdManager: interstitial shown");
		}
	}
}
