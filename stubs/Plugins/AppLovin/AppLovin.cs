// Stands in for the AppLovin ad SDK's Unity class: a load request is only recorded (no ad is
// fetched), so tests can see that the game asked for the next rewarded video.
public class AppLovin
{
	// Number of rewarded-video loads asked for (a test may reset it).
	public static int rewardedInterstitialLoadCount = 0;

	public static void LoadRewardedInterstitial()
	{
		rewardedInterstitialLoadCount++;
	}
}
