// Stand-in for the Chartboost interstitial ad SDK: an interstitial is ready unless a test says otherwise, and a
// shown one closes at once; the ads shown are counted.
public static class Chartboost
{
	// whether an interstitial is loaded (a test may set it)
	public static bool interstitialReady = true;
	public static int shownCount;

	public static bool hasInterstitial()
	{
		return interstitialReady;
	}

	public static void showInterstitial()
	{
		shownCount++;
	}
}
